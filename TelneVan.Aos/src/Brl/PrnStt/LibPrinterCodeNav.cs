/*
 * The business component of the control codes of a printer model (table PrinterCode, the detail of
 * 001's LibPrinterModelNav). The codes of a model are read by the procedure PrinterCodeGET; storing
 * a list of codes replaces the codes of their model.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using TelneVan.Aos.Base;
using TelneVan.Aos.Ccl.PrnStt;
using ReportesNav = TelneVan.Reportes.LibPrinterModelNav;

namespace TelneVan.Aos.Brl.PrnStt {
   /// <summary>
   /// Stores a list of codes by handing each model's group to LibPrinterModelNav.UpdateRecord, so
   /// the model navigator applies its own rules; codes are read back row by row from the result of
   /// a stored procedure.
   /// </summary>
   public class LibPrinterCodeNav : ILibBusinessDetailComponent<IList<PrinterCode>, IList<PrinterCode>> {
      /// <summary>
      /// The select list of PrinterCodeGET; GetData reads these same names from each row, so a
      /// column added here must also be read there.
      /// </summary>
      private const string Columns = "PrinterModel, Characteristic, Code1, Code2, Code3, Code4, Code5, Code6, Code7";

      /// <summary>
      /// The script runs only when no procedure of that name exists yet, so a later change to
      /// Columns does not reach a database where PrinterCodeGET is already created.
      /// </summary>
      internal void CreateProcedure() {
         LibPrnSttDb.CreateProcedure("PrinterCodeGET", "CREATE PROCEDURE PrinterCodeGET @PrinterModel varchar(30) AS BEGIN "
            + "SELECT " + Columns + " FROM " + new TelneVan.Reportes.LibPrinterCodeNav(string.Empty, false).GetTableName()
            + " WHERE PrinterModel = @PrinterModel END");
      }

      /// <summary>
      /// One UpdateRecord call per model: codes of models A, A, B give two calls, one with A's two
      /// codes and one with B's code. An empty list makes no call and succeeds. On Eliminar the
      /// model's codes are replaced by an empty list.
      /// </summary>
      public LibResponse DoAction(IList<PrinterCode> refRecord, eAccionSR valAction, object valExtended = null) {
         bool vResult = true;
         string vError = string.Empty;
         foreach (IGrouping<string, PrinterCode> vCodesOfModel in refRecord.GroupBy(c => c.PrinterModel)) {
            // A null record leaves the model's own fields as they are, and a fresh navigator is
            // used for each model.
            vResult = LibPrinterModelNav.UpdateRecord(new ReportesNav(false), vCodesOfModel.Key, null, valAction == eAccionSR.Eliminar ? new List<PrinterCode>() : vCodesOfModel.ToList(), out vError);
            // Models after the first failure are not stored; those already stored stay stored.
            if (!vResult) {
               break;
            }
         }
         return LibPrnSttDb.Response(vResult, vError);
      }

      /// <summary>
      /// valType is not used: valProcessMessage is run as a procedure name with the given
      /// parameters. A missing column gives an empty string, and trailing spaces are trimmed.
      /// </summary>
      public IList<PrinterCode> GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valXmlParamsExpression) {
         List<PrinterCode> vResult = new List<PrinterCode>();
         foreach (XElement vRow in LibPrnSttDb.Rows(LibPrnSttDb.ExecuteProcedure(valProcessMessage, valXmlParamsExpression))) {
            vResult.Add(new PrinterCode() {
               PrinterModel = LibPrnSttDb.Str(vRow, "PrinterModel"),
               Characteristic = LibPrnSttDb.Str(vRow, "Characteristic"),
               Code1 = LibPrnSttDb.Str(vRow, "Code1"),
               Code2 = LibPrnSttDb.Str(vRow, "Code2"),
               Code3 = LibPrnSttDb.Str(vRow, "Code3"),
               Code4 = LibPrnSttDb.Str(vRow, "Code4"),
               Code5 = LibPrnSttDb.Str(vRow, "Code5"),
               Code6 = LibPrnSttDb.Str(vRow, "Code6"),
               Code7 = LibPrnSttDb.Str(vRow, "Code7")
            });
         }
         return vResult;
      }
   }
}
