/*
 * The business component of the current printer of each machine. Insert, update and delete hand
 * on to 001's LibCurrentPrinterNav (table CurrentPrinter, its rules: the model must exist); the
 * record of a machine is read by the procedure CurrentPrinterGET.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using TelneVan.Aos.Base;
using TelneVan.Aos.Ccl.PrnStt;
using ReportesNav = TelneVan.Reportes.LibCurrentPrinterNav;

namespace TelneVan.Aos.Brl.PrnStt {
   /// <summary>
   /// Bridges the entity list used here and the single-record navigator from TelneVan.Reportes.
   /// Writes go through that navigator, while reads run stored procedures or query the table
   /// directly.
   /// </summary>
   public class LibCurrentPrinterNav : ILibBusinessComponentWithSearch<IList<CurrentPrinter>, IList<CurrentPrinter>> {
      /// <summary>
      /// This one list feeds both the SELECT of CurrentPrinterGET and GetDataFromModule, so a
      /// column change affects both.
      /// </summary>
      private const string Columns = "MachineName, PrinterName, PrinterModel, fldTimeStamp";

      public bool CreateTable() {
         ReportesNav vNav = new ReportesNav(false);
         // The result is true when the table is created now or already exists. Because of the
         // short-circuit, TableExists is asked only when creation returns false.
         bool vResult = vNav.CreateTableIfNotExist(false) || LibDb.Db.TableExists(vNav.GetTableName());
         // The procedure is created whatever the table result was, and it selects from the
         // navigator's table name.
         LibPrnSttDb.CreateProcedure("CurrentPrinterGET", "CREATE PROCEDURE CurrentPrinterGET @MachineName varchar(70) AS BEGIN "
            + "SELECT " + Columns + " FROM " + vNav.GetTableName() + " WHERE MachineName = @MachineName END");
         return vResult;
      }

      /// <summary>
      /// Each record gets a fresh navigator, and the loop stops at the first failure. Records
      /// written before that failure stay written. An empty list, or an action with no case,
      /// returns success.
      /// </summary>
      public LibResponse DoAction(IList<CurrentPrinter> refRecord, eAccionSR valAction, object valExtended = null) {
         bool vResult = true;
         string vError = string.Empty;
         foreach (CurrentPrinter vRecord in refRecord) {
            ReportesNav vNav = new ReportesNav(false);
            switch (valAction) {
               case eAccionSR.Insertar:
                  vNav.ClrRecord();
                  SetValues(vNav, vRecord);
                  vResult = vNav.InsertRecord(out vError);
                  break;
               case eAccionSR.Modificar:
               // Actualizar is handled as Modificar. The record must first be found by machine
               // name; if it is not, the result is a failure with no message.
               case eAccionSR.Actualizar:
                  vResult = vNav.SearchByMachineName(vRecord.MachineName, true);
                  if (vResult) {
                     SetValues(vNav, vRecord);
                     vResult = vNav.UpdateRecord(eAccionSR.Modificar, out vError);
                  }
                  break;
               case eAccionSR.Eliminar:
                  vResult = vNav.SearchByMachineName(vRecord.MachineName, true);
                  if (vResult) {
                     vNav.DeleteRecord(true);
                     // Deletion counts as successful only when a second search no longer finds the
                     // machine's record.
                     vResult = !vNav.SearchByMachineName(vRecord.MachineName, false);
                  }
                  break;
            }
            // Later records are not attempted once one fails.
            if (!vResult) {
               break;
            }
         }
         return LibPrnSttDb.Response(vResult, vError);
      }

      /// <summary>
      /// valType is not used: valProcessMessage is run as a procedure with the XML parameters, and
      /// each row becomes one entity.
      /// </summary>
      public IList<CurrentPrinter> GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valXmlParamsExpression) {
         List<CurrentPrinter> vResult = new List<CurrentPrinter>();
         foreach (XElement vRow in LibPrnSttDb.Rows(LibPrnSttDb.ExecuteProcedure(valProcessMessage, valXmlParamsExpression))) {
            vResult.Add(new CurrentPrinter() {
               MachineName = LibPrnSttDb.Str(vRow, "MachineName"),
               PrinterName = LibPrnSttDb.Str(vRow, "PrinterName"),
               PrinterModel = LibPrnSttDb.Str(vRow, "PrinterModel"),
               fldTimeStamp = LibPrnSttDb.TimeStamp(vRow)
            });
         }
         return vResult;
      }

      /// <summary>
      /// The answer depends only on the action; the records are not looked at.
      /// </summary>
      public bool CanBeChoosen(IList<CurrentPrinter> valRecord, eAccionSR valAction) {
         return new ReportesNav(false).CanBeChoosen(valAction, false);
      }

      /// <summary>
      /// Reads the table directly with the same column list. valModule is not used.
      /// </summary>
      public bool GetDataFromModule(string valModule, ref XmlDocument refXmlDocument, StringBuilder valXmlParamsExpression) {
         return LibPrnSttDb.GetDataFromTable(new ReportesNav(false).GetTableName(), Columns, ref refXmlDocument, valXmlParamsExpression);
      }

      /// <summary>
      /// Only the three data fields are copied. fldTimeStamp is read by GetData but never written
      /// back.
      /// </summary>
      private static void SetValues(ReportesNav refNav, CurrentPrinter valRecord) {
         refNav.MachineName = valRecord.MachineName;
         refNav.PrinterName = valRecord.PrinterName;
         refNav.PrinterModel = valRecord.PrinterModel;
      }
   }
}
