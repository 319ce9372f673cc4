/*
 * The business component of the page settings of each report. Insert, update and delete hand on
 * to 001's LibGraphPrnReportMarginNav (table GraphPrnReportMargin); a report's record is read by
 * the procedure GraphPrnReportMarginGET. The orientation is stored as 0 (vertical) or 1
 * (horizontal).
 */
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using DataDynamics.ActiveReports.Document;
using TelneVan.Aos.Base;
using TelneVan.Aos.Ccl.PrnStt;
using ReportesNav = TelneVan.Reportes.LibGraphPrnReportMarginNav;

namespace TelneVan.Aos.Brl.PrnStt {
   /// <summary>
   /// Stores two mirrored sets of page settings per report, named Original and User. Each set holds
   /// eight flags, six sizes and an orientation. Writes go through the TelneVan.Reportes navigator
   /// keyed by report name, and reads go through GraphPrnReportMarginGET or a direct table query.
   /// </summary>
   public class LibGraphPrnReportMarginNav : ILibBusinessComponentWithSearch<IList<GraphPrnReportMargin>, IList<GraphPrnReportMargin>> {
      /// <summary>
      /// There are thirty-three columns: the report name, fifteen Original columns, fifteen User
      /// columns in the same order, and the operator and date. The procedure SELECT and
      /// GetDataFromModule both use this list.
      /// </summary>
      private const string Columns = "ReportName, OriginalSetTopMargin, OriginalSetLeftMargin, OriginalSetBottomMargin, OriginalSetRightMargin, OriginalSetOrientation, OriginalUseLetterPaperSize, OriginalSetPaperWidth, OriginalSetPaperHeight, OriginalTopMargin, OriginalLeftMargin, OriginalBottomMargin, OriginalRightMargin, OriginalPaperWidth, OriginalPaperHeight, OriginalOrientation, UserSetTopMargin, UserSetLeftMargin, UserSetBottomMargin, UserSetRightMargin, UserSetOrientation, UserUseLetterPaperSize, UserSetPaperWidth, UserSetPaperHeight, UserTopMargin, UserLeftMargin, UserBottomMargin, UserRightMargin, UserPaperWidth, UserPaperHeight, UserOrientation, NombreOperador, FechaUltimaModificacion";

      public bool CreateTable() {
         ReportesNav vNav = new ReportesNav();
         // The short-circuit means TableExists runs only when CreateTableIfNotExist returns false.
         // Either one being true makes the result true.
         bool vResult = vNav.CreateTableIfNotExist(false) || LibDb.Db.TableExists(vNav.GetTableName());
         // The report name is the key, passed as varchar(255).
         LibPrnSttDb.CreateProcedure("GraphPrnReportMarginGET", "CREATE PROCEDURE GraphPrnReportMarginGET @ReportName varchar(255) AS BEGIN "
            + "SELECT " + Columns + " FROM " + vNav.GetTableName() + " WHERE ReportName = @ReportName END");
         return vResult;
      }

      /// <summary>
      /// Handles one record per navigator and stops at the first failure without undoing earlier
      /// records. An empty list returns success.
      /// </summary>
      public LibResponse DoAction(IList<GraphPrnReportMargin> refRecord, eAccionSR valAction, object valExtended = null) {
         bool vResult = true;
         string vError = string.Empty;
         foreach (GraphPrnReportMargin vRecord in refRecord) {
            ReportesNav vNav = new ReportesNav();
            switch (valAction) {
               case eAccionSR.Insertar:
                  vNav.ClrRecord();
                  SetValues(vNav, vRecord);
                  vResult = vNav.InsertRecord(out vError);
                  break;
               case eAccionSR.Modificar:
               case eAccionSR.Actualizar:
                  // The row must be found by report name before it can be updated. A missing
                  // report fails with an empty error text.
                  vResult = vNav.SearchByReportName(vRecord.ReportName, true);
                  if (vResult) {
                     SetValues(vNav, vRecord);
                     vResult = vNav.UpdateRecord(eAccionSR.Modificar, out vError);
                  }
                  break;
               case eAccionSR.Eliminar:
                  vResult = vNav.SearchByReportName(vRecord.ReportName, true);
                  if (vResult) {
                     vNav.DeleteRecord(true);
                     // Deletion is confirmed by searching again and expecting no match.
                     vResult = !vNav.SearchByReportName(vRecord.ReportName, false);
                  }
                  break;
            }
            // A failed record ends the loop.
            if (!vResult) {
               break;
            }
         }
         return LibPrnSttDb.Response(vResult, vError);
      }

      /// <summary>
      /// valType is unused, and valProcessMessage is run as a procedure. Each row is copied field
      /// by field, with flags read through Bool and sizes through Dec.
      /// </summary>
      public IList<GraphPrnReportMargin> GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valXmlParamsExpression) {
         List<GraphPrnReportMargin> vResult = new List<GraphPrnReportMargin>();
         foreach (XElement vRow in LibPrnSttDb.Rows(LibPrnSttDb.ExecuteProcedure(valProcessMessage, valXmlParamsExpression))) {
            GraphPrnReportMargin vRecord = new GraphPrnReportMargin();
            vRecord.ReportName = LibPrnSttDb.Str(vRow, "ReportName");
            vRecord.OriginalSetTopMarginAsBool = LibPrnSttDb.Bool(vRow, "OriginalSetTopMargin");
            vRecord.OriginalSetLeftMarginAsBool = LibPrnSttDb.Bool(vRow, "OriginalSetLeftMargin");
            vRecord.OriginalSetBottomMarginAsBool = LibPrnSttDb.Bool(vRow, "OriginalSetBottomMargin");
            vRecord.OriginalSetRightMarginAsBool = LibPrnSttDb.Bool(vRow, "OriginalSetRightMargin");
            vRecord.OriginalSetOrientationAsBool = LibPrnSttDb.Bool(vRow, "OriginalSetOrientation");
            vRecord.OriginalUseLetterPaperSizeAsBool = LibPrnSttDb.Bool(vRow, "OriginalUseLetterPaperSize");
            vRecord.OriginalSetPaperWidthAsBool = LibPrnSttDb.Bool(vRow, "OriginalSetPaperWidth");
            vRecord.OriginalSetPaperHeightAsBool = LibPrnSttDb.Bool(vRow, "OriginalSetPaperHeight");
            vRecord.OriginalTopMargin = LibPrnSttDb.Dec(vRow, "OriginalTopMargin");
            vRecord.OriginalLeftMargin = LibPrnSttDb.Dec(vRow, "OriginalLeftMargin");
            vRecord.OriginalBottomMargin = LibPrnSttDb.Dec(vRow, "OriginalBottomMargin");
            vRecord.OriginalRightMargin = LibPrnSttDb.Dec(vRow, "OriginalRightMargin");
            vRecord.OriginalPaperWidth = LibPrnSttDb.Dec(vRow, "OriginalPaperWidth");
            vRecord.OriginalPaperHeight = LibPrnSttDb.Dec(vRow, "OriginalPaperHeight");
            // The orientation comes back as a string, is turned into an integer by DbValueToEnum,
            // and is cast to ePageOrientation. The cast does not check the value, so an
            // out-of-range number passes through.
            vRecord.OriginalOrientationAsEnum = (ePageOrientation)LibConvert.DbValueToEnum(LibPrnSttDb.Str(vRow, "OriginalOrientation"));
            vRecord.UserSetTopMarginAsBool = LibPrnSttDb.Bool(vRow, "UserSetTopMargin");
            vRecord.UserSetLeftMarginAsBool = LibPrnSttDb.Bool(vRow, "UserSetLeftMargin");
            vRecord.UserSetBottomMarginAsBool = LibPrnSttDb.Bool(vRow, "UserSetBottomMargin");
            vRecord.UserSetRightMarginAsBool = LibPrnSttDb.Bool(vRow, "UserSetRightMargin");
            vRecord.UserSetOrientationAsBool = LibPrnSttDb.Bool(vRow, "UserSetOrientation");
            vRecord.UserUseLetterPaperSizeAsBool = LibPrnSttDb.Bool(vRow, "UserUseLetterPaperSize");
            vRecord.UserSetPaperWidthAsBool = LibPrnSttDb.Bool(vRow, "UserSetPaperWidth");
            vRecord.UserSetPaperHeightAsBool = LibPrnSttDb.Bool(vRow, "UserSetPaperHeight");
            vRecord.UserTopMargin = LibPrnSttDb.Dec(vRow, "UserTopMargin");
            vRecord.UserLeftMargin = LibPrnSttDb.Dec(vRow, "UserLeftMargin");
            vRecord.UserBottomMargin = LibPrnSttDb.Dec(vRow, "UserBottomMargin");
            vRecord.UserRightMargin = LibPrnSttDb.Dec(vRow, "UserRightMargin");
            vRecord.UserPaperWidth = LibPrnSttDb.Dec(vRow, "UserPaperWidth");
            vRecord.UserPaperHeight = LibPrnSttDb.Dec(vRow, "UserPaperHeight");
            // Same conversion as the Original orientation, for the User set.
            vRecord.UserOrientationAsEnum = (ePageOrientation)LibConvert.DbValueToEnum(LibPrnSttDb.Str(vRow, "UserOrientation"));
            vRecord.NombreOperador = LibPrnSttDb.Str(vRow, "NombreOperador");
            vRecord.FechaUltimaModificacion = LibPrnSttDb.Date(vRow, "FechaUltimaModificacion");
            vResult.Add(vRecord);
         }
         return vResult;
      }

      /// <summary>
      /// The result depends only on the action, not on the records.
      /// </summary>
      public bool CanBeChoosen(IList<GraphPrnReportMargin> valRecord, eAccionSR valAction) {
         return new ReportesNav().CanBeChoosen(valAction, false);
      }

      /// <summary>
      /// Direct table query with the same column list; valModule is ignored.
      /// </summary>
      public bool GetDataFromModule(string valModule, ref XmlDocument refXmlDocument, StringBuilder valXmlParamsExpression) {
         return LibPrnSttDb.GetDataFromTable(new ReportesNav().GetTableName(), Columns, ref refXmlDocument, valXmlParamsExpression);
      }

      /// <summary>
      /// Copies every column except the operator and date. The two orientations are the only fields
      /// that change type on the way, from ePageOrientation to the ActiveReports PageOrientation.
      /// </summary>
      private static void SetValues(ReportesNav refNav, GraphPrnReportMargin valRecord) {
         refNav.ReportName = valRecord.ReportName;
         refNav.OriginalSetTopMargin = valRecord.OriginalSetTopMarginAsBool;
         refNav.OriginalSetLeftMargin = valRecord.OriginalSetLeftMarginAsBool;
         refNav.OriginalSetBottomMargin = valRecord.OriginalSetBottomMarginAsBool;
         refNav.OriginalSetRightMargin = valRecord.OriginalSetRightMarginAsBool;
         refNav.OriginalSetOrientation = valRecord.OriginalSetOrientationAsBool;
         refNav.OriginalUseLetterPaperSize = valRecord.OriginalUseLetterPaperSizeAsBool;
         refNav.OriginalSetPaperWidth = valRecord.OriginalSetPaperWidthAsBool;
         refNav.OriginalSetPaperHeight = valRecord.OriginalSetPaperHeightAsBool;
         refNav.OriginalTopMargin = valRecord.OriginalTopMargin;
         refNav.OriginalLeftMargin = valRecord.OriginalLeftMargin;
         refNav.OriginalBottomMargin = valRecord.OriginalBottomMargin;
         refNav.OriginalRightMargin = valRecord.OriginalRightMargin;
         refNav.OriginalPaperWidth = valRecord.OriginalPaperWidth;
         refNav.OriginalPaperHeight = valRecord.OriginalPaperHeight;
         // Only Horizontal becomes Landscape; every other value, including one outside the enum,
         // becomes Portrait. A record with Horizontal is stored as Landscape, and one with
         // Vertical as Portrait.
         refNav.OriginalOrientation = valRecord.OriginalOrientationAsEnum == ePageOrientation.Horizontal ? PageOrientation.Landscape : PageOrientation.Portrait;
         refNav.UserSetTopMargin = valRecord.UserSetTopMarginAsBool;
         refNav.UserSetLeftMargin = valRecord.UserSetLeftMarginAsBool;
         refNav.UserSetBottomMargin = valRecord.UserSetBottomMarginAsBool;
         refNav.UserSetRightMargin = valRecord.UserSetRightMarginAsBool;
         refNav.UserSetOrientation = valRecord.UserSetOrientationAsBool;
         refNav.UserUseLetterPaperSize = valRecord.UserUseLetterPaperSizeAsBool;
         refNav.UserSetPaperWidth = valRecord.UserSetPaperWidthAsBool;
         refNav.UserSetPaperHeight = valRecord.UserSetPaperHeightAsBool;
         refNav.UserTopMargin = valRecord.UserTopMargin;
         refNav.UserLeftMargin = valRecord.UserLeftMargin;
         refNav.UserBottomMargin = valRecord.UserBottomMargin;
         refNav.UserRightMargin = valRecord.UserRightMargin;
         refNav.UserPaperWidth = valRecord.UserPaperWidth;
         refNav.UserPaperHeight = valRecord.UserPaperHeight;
         // The same mapping for the User orientation: Horizontal gives Landscape, anything else
         // gives Portrait.
         refNav.UserOrientation = valRecord.UserOrientationAsEnum == ePageOrientation.Horizontal ? PageOrientation.Landscape : PageOrientation.Portrait;
      }
   }
}
