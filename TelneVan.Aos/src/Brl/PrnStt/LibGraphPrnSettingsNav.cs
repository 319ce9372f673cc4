/*
 * The business component of the graphic print options. Insert and update hand on to 001's
 * LibGraphPrnSettingsNav (table GraphPrnSettings, one record); the record is read by the procedure
 * GraphPrnSettingsGET. The options that have no column keep the entity's values.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using TelneVan.Aos.Base;
using TelneVan.Aos.Ccl.PrnStt;
using TelneVan.Reportes;
using ReportesNav = TelneVan.Reportes.LibGraphPrnSettingsNav;

namespace TelneVan.Aos.Brl.PrnStt {
   /// <summary>
   /// Single-record component for the graphic print options, keyed by Consecutivo. Writes go
   /// through the TelneVan.Reportes navigator built without arguments, and reads go through
   /// GraphPrnSettingsGET or a direct table query.
   /// </summary>
   public class LibGraphPrnSettingsNav : ILibBusinessComponentWithSearch<IList<GraphPrnSettings>, IList<GraphPrnSettings>> {
      /// <summary>
      /// FontSizeForCompanyName and DocsWithRif are not in this list, so LibConfigPrnStt writes
      /// whatever values the entity starts with for those two.
      /// </summary>
      private const string Columns = "Consecutivo, SpecifyPrintQuality, PrintQuality, DisplayPrinterDialog, PrintEmitDate, PrintPageNumber, NombreOperador, FechaUltimaModificacion";

      public bool CreateTable() {
         ReportesNav vNav = new ReportesNav();
         // True when the table is created now or already exists; the existence check runs only if
         // creation returns false.
         bool vResult = vNav.CreateTableIfNotExist(false) || LibDb.Db.TableExists(vNav.GetTableName());
         // The key is an int. LibConfigPrnStt always asks for Consecutivo 1.
         LibPrnSttDb.CreateProcedure("GraphPrnSettingsGET", "CREATE PROCEDURE GraphPrnSettingsGET @Consecutivo int AS BEGIN "
            + "SELECT " + Columns + " FROM " + vNav.GetTableName() + " WHERE Consecutivo = @Consecutivo END");
         return vResult;
      }

      /// <summary>
      /// Each record gets its own navigator, and processing stops at the first failure. Earlier
      /// records keep their changes, and an empty list counts as success.
      /// </summary>
      public LibResponse DoAction(IList<GraphPrnSettings> refRecord, eAccionSR valAction, object valExtended = null) {
         bool vResult = true;
         string vError = string.Empty;
         foreach (GraphPrnSettings vRecord in refRecord) {
            ReportesNav vNav = new ReportesNav();
            switch (valAction) {
               case eAccionSR.Insertar:
                  vNav.ClrRecord();
                  SetValues(vNav, vRecord);
                  vResult = vNav.InsertRecord(out vError);
                  break;
               case eAccionSR.Modificar:
               case eAccionSR.Actualizar:
                  // An update needs an existing row with this Consecutivo; if none is found, the
                  // result is a failure with no message.
                  vResult = vNav.SearchByConsecutivo(vRecord.Consecutivo, true);
                  if (vResult) {
                     SetValues(vNav, vRecord);
                     vResult = vNav.UpdateRecord(eAccionSR.Modificar, out vError);
                  }
                  break;
               case eAccionSR.Eliminar:
                  vResult = vNav.SearchByConsecutivo(vRecord.Consecutivo, true);
                  if (vResult) {
                     vNav.DeleteRecord(true);
                     // The delete succeeds only if the Consecutivo can no longer be found
                     // afterwards.
                     vResult = !vNav.SearchByConsecutivo(vRecord.Consecutivo, false);
                  }
                  break;
            }
            // No further records are tried after a failure.
            if (!vResult) {
               break;
            }
         }
         return LibPrnSttDb.Response(vResult, vError);
      }

      /// <summary>
      /// Runs the procedure named in valProcessMessage; valType is ignored.
      /// </summary>
      public IList<GraphPrnSettings> GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valXmlParamsExpression) {
         List<GraphPrnSettings> vResult = new List<GraphPrnSettings>();
         foreach (XElement vRow in LibPrnSttDb.Rows(LibPrnSttDb.ExecuteProcedure(valProcessMessage, valXmlParamsExpression))) {
            GraphPrnSettings vRecord = new GraphPrnSettings();
            // Consecutivo is read as a decimal and cast to int, which drops any fraction: 1.0
            // gives 1.
            vRecord.Consecutivo = (int)LibPrnSttDb.Dec(vRow, "Consecutivo");
            vRecord.SpecifyPrintQualityAsBool = LibPrnSttDb.Bool(vRow, "SpecifyPrintQuality");
            // PrintQuality is stored as a database value and converted back through DbValueToEnum.
            // LibConfigPrnStt writes it out again with EnumToDbValue.
            vRecord.PrintQualityAsEnum = (ePrintQuality)LibConvert.DbValueToEnum(LibPrnSttDb.Str(vRow, "PrintQuality"));
            vRecord.DisplayPrinterDialogAsBool = LibPrnSttDb.Bool(vRow, "DisplayPrinterDialog");
            vRecord.PrintEmitDateAsBool = LibPrnSttDb.Bool(vRow, "PrintEmitDate");
            vRecord.PrintPageNumberAsBool = LibPrnSttDb.Bool(vRow, "PrintPageNumber");
            vRecord.NombreOperador = LibPrnSttDb.Str(vRow, "NombreOperador");
            vRecord.FechaUltimaModificacion = LibPrnSttDb.Date(vRow, "FechaUltimaModificacion");
            vResult.Add(vRecord);
         }
         return vResult;
      }

      /// <summary>
      /// Decided by the action alone; the records are not used.
      /// </summary>
      public bool CanBeChoosen(IList<GraphPrnSettings> valRecord, eAccionSR valAction) {
         return new ReportesNav().CanBeChoosen(valAction, false);
      }

      /// <summary>
      /// Direct table query with Columns; valModule is unused.
      /// </summary>
      public bool GetDataFromModule(string valModule, ref XmlDocument refXmlDocument, StringBuilder valXmlParamsExpression) {
         return LibPrnSttDb.GetDataFromTable(new ReportesNav().GetTableName(), Columns, ref refXmlDocument, valXmlParamsExpression);
      }

      /// <summary>
      /// Copies the key and five options. The operator and date are not set here, and PrintQuality
      /// is passed as the enum itself, without conversion.
      /// </summary>
      private static void SetValues(ReportesNav refNav, GraphPrnSettings valRecord) {
         refNav.Consecutivo = valRecord.Consecutivo;
         refNav.SpecifyPrintQuality = valRecord.SpecifyPrintQualityAsBool;
         refNav.PrintQuality = valRecord.PrintQualityAsEnum;
         refNav.DisplayPrinterDialog = valRecord.DisplayPrinterDialogAsBool;
         refNav.PrintEmitDate = valRecord.PrintEmitDateAsBool;
         refNav.PrintPageNumber = valRecord.PrintPageNumberAsBool;
      }
   }
}
