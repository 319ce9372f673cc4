/*
 * The page settings of one report (table GraphPrnReportMargin): the report's own values (Original*,
 * written when the report is registered) and the ones the user sets (User*), each with the flag
 * that says whether it applies.
 */
using System;
using DataDynamics.ActiveReports.Document;

namespace TelneVan.Aos.Ccl.PrnStt {
   /// <summary>
   /// Holds two parallel sets of page settings: eight flags, six decimal values and an orientation
   /// per set. The flags cover top, left, bottom and right margin, orientation, letter paper size,
   /// paper width and paper height. The letter-size flag has no value beside it.
   /// </summary>
   public class GraphPrnReportMargin {
      public GraphPrnReportMargin() {
         // Starting from Clear means a new instance holds the navigator's cleared values, not the
         // C# type defaults.
         Clear();
      }

      public string ReportName { get; set; }
      public bool OriginalSetTopMarginAsBool { get; set; }
      public bool OriginalSetLeftMarginAsBool { get; set; }
      public bool OriginalSetBottomMarginAsBool { get; set; }
      public bool OriginalSetRightMarginAsBool { get; set; }
      public bool OriginalSetOrientationAsBool { get; set; }
      public bool OriginalUseLetterPaperSizeAsBool { get; set; }
      public bool OriginalSetPaperWidthAsBool { get; set; }
      public bool OriginalSetPaperHeightAsBool { get; set; }
      public decimal OriginalTopMargin { get; set; }
      public decimal OriginalLeftMargin { get; set; }
      public decimal OriginalBottomMargin { get; set; }
      public decimal OriginalRightMargin { get; set; }
      public decimal OriginalPaperWidth { get; set; }
      public decimal OriginalPaperHeight { get; set; }
      /// <summary>
      /// Clear only ever puts Vertical or Horizontal here, never PorDefecto; only a caller's set
      /// can store PorDefecto.
      /// </summary>
      public ePageOrientation OriginalOrientationAsEnum { get; set; }
      public bool UserSetTopMarginAsBool { get; set; }
      public bool UserSetLeftMarginAsBool { get; set; }
      public bool UserSetBottomMarginAsBool { get; set; }
      public bool UserSetRightMarginAsBool { get; set; }
      public bool UserSetOrientationAsBool { get; set; }
      public bool UserUseLetterPaperSizeAsBool { get; set; }
      public bool UserSetPaperWidthAsBool { get; set; }
      public bool UserSetPaperHeightAsBool { get; set; }
      public decimal UserTopMargin { get; set; }
      public decimal UserLeftMargin { get; set; }
      public decimal UserBottomMargin { get; set; }
      public decimal UserRightMargin { get; set; }
      public decimal UserPaperWidth { get; set; }
      public decimal UserPaperHeight { get; set; }
      public ePageOrientation UserOrientationAsEnum { get; set; }
      public string NombreOperador { get; set; }
      public DateTime FechaUltimaModificacion { get; set; }

      /// <summary>
      /// Back to the values of a new record, the ones 001's report margins navigator gives it.
      /// </summary>
      public void Clear() {
         // A new navigator is built on each call, so no values carry over from an earlier Clear or
         // from another instance.
         TelneVan.Reportes.LibGraphPrnReportMarginNav vNew = new TelneVan.Reportes.LibGraphPrnReportMarginNav();
         // ClrRecord runs before any field is read, so every copy below takes the value it leaves
         // in the navigator.
         vNew.ClrRecord();
         ReportName = vNew.ReportName;
         // The navigator's members have the same names without the AsBool suffix. They are
         // assigned directly, so they already are bool, decimal or string here.
         OriginalSetTopMarginAsBool = vNew.OriginalSetTopMargin;
         OriginalSetLeftMarginAsBool = vNew.OriginalSetLeftMargin;
         OriginalSetBottomMarginAsBool = vNew.OriginalSetBottomMargin;
         OriginalSetRightMarginAsBool = vNew.OriginalSetRightMargin;
         OriginalSetOrientationAsBool = vNew.OriginalSetOrientation;
         OriginalUseLetterPaperSizeAsBool = vNew.OriginalUseLetterPaperSize;
         OriginalSetPaperWidthAsBool = vNew.OriginalSetPaperWidth;
         OriginalSetPaperHeightAsBool = vNew.OriginalSetPaperHeight;
         OriginalTopMargin = vNew.OriginalTopMargin;
         OriginalLeftMargin = vNew.OriginalLeftMargin;
         OriginalBottomMargin = vNew.OriginalBottomMargin;
         OriginalRightMargin = vNew.OriginalRightMargin;
         OriginalPaperWidth = vNew.OriginalPaperWidth;
         OriginalPaperHeight = vNew.OriginalPaperHeight;
         // Only Landscape becomes Horizontal; every other orientation the navigator holds,
         // Portrait included, becomes Vertical.
         OriginalOrientationAsEnum = vNew.OriginalOrientation == PageOrientation.Landscape ? ePageOrientation.Horizontal : ePageOrientation.Vertical;
         UserSetTopMarginAsBool = vNew.UserSetTopMargin;
         UserSetLeftMarginAsBool = vNew.UserSetLeftMargin;
         UserSetBottomMarginAsBool = vNew.UserSetBottomMargin;
         UserSetRightMarginAsBool = vNew.UserSetRightMargin;
         UserSetOrientationAsBool = vNew.UserSetOrientation;
         UserUseLetterPaperSizeAsBool = vNew.UserUseLetterPaperSize;
         UserSetPaperWidthAsBool = vNew.UserSetPaperWidth;
         UserSetPaperHeightAsBool = vNew.UserSetPaperHeight;
         UserTopMargin = vNew.UserTopMargin;
         UserLeftMargin = vNew.UserLeftMargin;
         UserBottomMargin = vNew.UserBottomMargin;
         UserRightMargin = vNew.UserRightMargin;
         UserPaperWidth = vNew.UserPaperWidth;
         UserPaperHeight = vNew.UserPaperHeight;
         // The same mapping as the original orientation: Landscape gives Horizontal, anything else
         // gives Vertical.
         UserOrientationAsEnum = vNew.UserOrientation == PageOrientation.Landscape ? ePageOrientation.Horizontal : ePageOrientation.Vertical;
         // The operator and the date are copied from the navigator too, where
         // GraphPrnSettings.Clear stamps LibDate.Today().
         NombreOperador = vNew.NombreOperador;
         FechaUltimaModificacion = vNew.FechaUltimaModificacion;
      }
   }
}
