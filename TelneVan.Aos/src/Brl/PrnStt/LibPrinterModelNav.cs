/*
 * The business component of the printer models with their control codes. Insert, update and
 * delete hand on to 001's LibPrinterModelNav, which stores the model (table PrinterModel) and its
 * codes (table PrinterCode) together and keeps its rules (a model in use by a current printer is
 * not deleted; only installed models may be changed). A model is read by the procedure
 * PrinterModelGET and its codes by PrinterCodeGET.
 */
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using TelneVan.Aos.Base;
using TelneVan.Aos.Ccl.PrnStt;
using ReportesNav = TelneVan.Reportes.LibPrinterModelNav;

namespace TelneVan.Aos.Brl.PrnStt {
   public class LibPrinterModelNav : ILibBusinessMasterComponentWithSearch<IList<PrinterModel>, IList<PrinterModel>> {
      private const string Columns = "Model, AppliesFor, CanPrintInTextMode, NombreOperador, FechaUltimaModificacion";

      public bool CreateTable() {
         ReportesNav vNav = new ReportesNav(false);
         bool vResult = vNav.CreateTableIfNotExist(false) || LibDb.Db.TableExists(vNav.GetTableName());
         LibPrnSttDb.CreateProcedure("PrinterModelGET", "CREATE PROCEDURE PrinterModelGET @Model varchar(30) AS BEGIN "
            + "SELECT " + Columns + " FROM " + vNav.GetTableName() + " WHERE Model = @Model END");
         new LibPrinterCodeNav().CreateProcedure();
         return vResult;
      }

      public LibResponse DoAction(IList<PrinterModel> refRecord, eAccionSR valAction, object valExtended = null, bool valUseDetail = true) {
         bool vResult = true;
         string vError = string.Empty;
         foreach (PrinterModel vRecord in refRecord) {
            ReportesNav vNav = new ReportesNav(false);
            switch (valAction) {
               case eAccionSR.Insertar:
                  vNav.ClrRecordAndInitDetailsForInput();
                  SetValues(vNav, vRecord);
                  if (valUseDetail) {
                     SetCodes(vNav, vRecord.DetailPrinterCode);
                     vResult = vNav.InsertMasterDetailRecord(true, out vError);
                  } else {
                     vResult = vNav.InsertRecord(out vError);
                  }
                  break;
               case eAccionSR.Modificar:
               case eAccionSR.Actualizar:
                  vResult = UpdateRecord(vNav, vRecord.Model, vRecord, valUseDetail ? vRecord.DetailPrinterCode : null, out vError);
                  break;
               case eAccionSR.Eliminar:
                  vResult = vNav.SearchByModel(vRecord.Model, true, true) && vNav.CanBeChoosen(eAccionSR.Eliminar, false);
                  if (vResult) {
                     SetCodes(vNav, new List<PrinterCode>());
                     vResult = vNav.UpdateDetail();
                     vNav.DeleteRecord(true);
                     vResult = vResult && !vNav.SearchByModel(vRecord.Model, false, false);
                  } else {
                     vError = "El Modelo de Impresora '" + vRecord.Model + "' no puede ser eliminado.";
                  }
                  break;
            }
            if (!vResult) {
               break;
            }
         }
         return LibPrnSttDb.Response(vResult, vError);
      }

      public IList<PrinterModel> GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valXmlParamsExpression, bool valUseDetail = true) {
         List<PrinterModel> vResult = new List<PrinterModel>();
         foreach (XElement vRow in LibPrnSttDb.Rows(LibPrnSttDb.ExecuteProcedure(valProcessMessage, valXmlParamsExpression))) {
            PrinterModel vRecord = new PrinterModel();
            vRecord.Model = LibPrnSttDb.Str(vRow, "Model");
            vRecord.AppliesFor = LibPrnSttDb.Str(vRow, "AppliesFor");
            vRecord.CanPrintInTextModeAsBool = LibPrnSttDb.Bool(vRow, "CanPrintInTextMode");
            vRecord.NombreOperador = LibPrnSttDb.Str(vRow, "NombreOperador");
            vRecord.FechaUltimaModificacion = LibPrnSttDb.Date(vRow, "FechaUltimaModificacion");
            if (valUseDetail) {
               LibGpParams vParams = new LibGpParams();
               vParams.AddInString("PrinterModel", vRecord.Model, 30);
               foreach (PrinterCode vCode in new LibPrinterCodeNav().GetData(eProcessMessageType.SpName, "PrinterCodeGET", vParams.Get())) {
                  vRecord.DetailPrinterCode.Add(vCode);
               }
            }
            vResult.Add(vRecord);
         }
         return vResult;
      }

      public bool CanBeChoosen(IList<PrinterModel> valRecord, eAccionSR valAction) {
         ReportesNav vNav = new ReportesNav(false);
         vNav.Model = valRecord.Count > 0 ? valRecord[0].Model : string.Empty;
         return vNav.CanBeChoosen(valAction, false);
      }

      public bool GetDataFromModule(string valModule, ref XmlDocument refXmlDocument, StringBuilder valXmlParamsExpression) {
         return LibPrnSttDb.GetDataFromTable(new ReportesNav(false).GetTableName(), Columns, ref refXmlDocument, valXmlParamsExpression);
      }

      /// <summary>
      /// Stores the model (when valRecord is given) with its codes (when valCodes is given: they
      /// replace the stored ones, which are taken away first, since the navigator matches the codes
      /// by their position). The codes are read also when only the model is stored: the navigator
      /// looks at them to tell whether the record changed.
      /// </summary>
      internal static bool UpdateRecord(ReportesNav refNav, string valModel, PrinterModel valRecord, IList<PrinterCode> valCodes, out string outError) {
         outError = string.Empty;
         if (!refNav.SearchByModel(valModel, true, true)) {
            return false;
         }
         if (valCodes != null && valCodes.Count > 0) {
            SetCodes(refNav, new List<PrinterCode>());
            if (!refNav.UpdateDetail() || !refNav.SearchByModel(valModel, true, true)) {
               return false;
            }
         }
         if (valRecord != null) {
            SetValues(refNav, valRecord);
         }
         if (valCodes != null) {
            SetCodes(refNav, valCodes);
         }
         if (refNav.RecordWasModifiedByCurrentUser()) {
            return valCodes != null
               ? refNav.UpdateMasterDetailRecord(eAccionSR.Modificar, true, out outError)
               : refNav.UpdateRecord(eAccionSR.Modificar, out outError);
         }
         return true;
      }

      /// <summary>
      /// Puts the codes in the navigator's detail, in place of the ones it read.
      /// </summary>
      internal static void SetCodes(ReportesNav refNav, IList<PrinterCode> valCodes) {
         DataTable vCodes = null;
         refNav.PrinterCode_SetGridDataTableWithNavigator(ref vCodes);
         vCodes.Rows.Clear();
         foreach (PrinterCode vCode in valCodes) {
            DataRow vRow = vCodes.NewRow();
            vRow["Characteristic"] = vCode.Characteristic;
            vRow["Code1"] = vCode.Code1;
            vRow["Code2"] = vCode.Code2;
            vRow["Code3"] = vCode.Code3;
            vRow["Code4"] = vCode.Code4;
            vRow["Code5"] = vCode.Code5;
            vRow["Code6"] = vCode.Code6;
            vRow["Code7"] = vCode.Code7;
            vCodes.Rows.Add(vRow);
         }
         refNav.PrinterCode_SetNavigatorWithGridDataTable(vCodes);
      }

      private static void SetValues(ReportesNav refNav, PrinterModel valRecord) {
         refNav.Model = valRecord.Model;
         refNav.AppliesFor = valRecord.AppliesFor;
         refNav.CanPrintInTextMode = valRecord.CanPrintInTextModeAsBool;
      }
   }
}
