/*
 * Sets the page margins, orientation, paper size and print width of an ActiveReports report.
 * SetGeneralMargins reads the margins from LibCurrentGeneralMargin, clamps each one into its
 * Min/Max bounds, forces Letter paper and a fixed print width chosen by orientation, then calls
 * FitsLeftAndRightMarginsIfNecessary. SetSpecialMarginsAndStoreIfNeccesary looks up a saved record
 * by report name through LibGraphPrnReportMarginNav. When no record exists, it first stores one
 * built from the caller's values. It then applies the record's User values to the report and
 * derives the print width from the paper width minus the side margins.
 */
using TelneVan.Base;

namespace TelneVan.Reportes {
   /// <summary>
   /// Holds only static helpers; the parameterless constructor does nothing.
   /// </summary>
   public class LibGraphPrnMargins: TelneVan.Base.LibARMargins {
      public LibGraphPrnMargins() {
      }
      #region MÃ©todos Estaticos para asignar margenes

      /// <summary>
      /// Each margin is clamped on its own. A value above its Max becomes the Max, a value below
      /// its Min becomes the Min, and anything in between is kept.
      /// </summary>
      static public void SetGeneralMargins(DataDynamics.ActiveReports.ActiveReport3 refRpt, DataDynamics.ActiveReports.Document.PageOrientation valOrientation) {
         float topMarginValue, leftMarginValue, rightMarginValue;
         float bottomMargin = LibCurrentGeneralMargin.BottomMargin;
         topMarginValue = LibCurrentGeneralMargin.TopMargin;
         leftMarginValue = LibCurrentGeneralMargin.LeftMargin;
         rightMarginValue = LibCurrentGeneralMargin.RightMargin;

         if (topMarginValue > MaxTopMargin) {
            topMarginValue = MaxTopMargin;
         } else if (topMarginValue < MinTopMargin) {
            topMarginValue = MinTopMargin;
         }
         if (bottomMargin > MaxBottomMargin) {
            bottomMargin = MaxBottomMargin;
         } else if (bottomMargin < MinBottomMargin) {
            bottomMargin = MinBottomMargin;
         }

         if (leftMarginValue > MaxLeftMargin) {
            leftMarginValue = MaxLeftMargin;
         } else if (leftMarginValue < MinLeftMargin) {
            leftMarginValue = MinLeftMargin;
         }
         if (rightMarginValue > MaxRightMargin) {
            rightMarginValue = MaxRightMargin;
         } else if (rightMarginValue < MinRightMargin) {
            rightMarginValue = MinRightMargin;
         }

         // The print width comes only from the orientation, not from the clamped margins.
         // PaperKind is forced to Letter whatever the report had before.
         refRpt.PageSettings.Orientation = valOrientation;
         refRpt.PageSettings.Margins.Bottom = bottomMargin;
         refRpt.PageSettings.Margins.Top = topMarginValue;
         refRpt.PageSettings.Margins.Left = leftMarginValue;
         refRpt.PageSettings.Margins.Right = rightMarginValue;
         if (valOrientation == DataDynamics.ActiveReports.Document.PageOrientation.Landscape) {
            refRpt.PrintWidth = MaxPrintWidthLandscape;
         } else {
            refRpt.PrintWidth = MaxPrintWidthPortrait;
         }
         refRpt.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.Letter;
         // Called last, so it works on the margins, print width and paper kind that were just
         // assigned.
         FitsLeftAndRightMarginsIfNecessary(refRpt);
      }

      /// <summary>
      /// If a record for valReportName already exists, its stored User values win and every passed
      /// value is ignored. The passed values only seed the record the first time a report name is
      /// seen.
      /// </summary>
      static public void SetSpecialMarginsAndStoreIfNeccesary(DataDynamics.ActiveReports.ActiveReport3 refRpt, string valReportName,
                                                              bool valSetTopMargin, decimal valTopMargin,
                                                              bool valSetLeftMargin, decimal valLeftMargin,
                                                              bool valSetBottomMargin, decimal valBottomMargin,
                                                              bool valSetRightMargin, decimal valRightMargin,
                                                              bool valSetOrientation, DataDynamics.ActiveReports.Document.PageOrientation valOrientation,
                                                              bool valUseLetterPaperSize,
                                                              bool valSetPaperWidth, decimal valPaperWidth,
                                                              bool valSetPaperHeight, decimal valPaperHeight) {
         LibGraphPrnReportMarginNav navReportMargin = new LibGraphPrnReportMarginNav();

         if (!navReportMargin.SearchByReportName(valReportName, true)) {
            //if no info is en db for this report, load with the app's parameters
            navReportMargin.ClrRecord();
            navReportMargin.ReportName = valReportName;

            // The Original and User sets get identical values here. Only the User set is read when
            // the report is configured below.
            navReportMargin.OriginalSetTopMargin = valSetTopMargin;
            navReportMargin.OriginalTopMargin = valTopMargin;
            navReportMargin.OriginalSetLeftMargin = valSetLeftMargin;
            navReportMargin.OriginalLeftMargin = valLeftMargin;
            navReportMargin.OriginalSetBottomMargin = valSetBottomMargin;
            navReportMargin.OriginalBottomMargin = valBottomMargin;
            navReportMargin.OriginalSetRightMargin = valSetRightMargin;
            navReportMargin.OriginalRightMargin = valRightMargin;
            navReportMargin.OriginalSetOrientation = valSetOrientation;
            navReportMargin.OriginalOrientation = valOrientation;
            navReportMargin.OriginalUseLetterPaperSize = valUseLetterPaperSize;
            navReportMargin.OriginalSetPaperWidth = valSetPaperWidth;
            navReportMargin.OriginalPaperWidth = valPaperWidth;
            navReportMargin.OriginalSetPaperHeight = valSetPaperHeight;
            navReportMargin.OriginalPaperHeight = valPaperHeight;

            navReportMargin.UserSetTopMargin = valSetTopMargin;
            navReportMargin.UserTopMargin = valTopMargin;
            navReportMargin.UserSetLeftMargin = valSetLeftMargin;
            navReportMargin.UserLeftMargin = valLeftMargin;
            navReportMargin.UserSetBottomMargin = valSetBottomMargin;
            navReportMargin.UserBottomMargin = valBottomMargin;
            navReportMargin.UserSetRightMargin = valSetRightMargin;
            navReportMargin.UserRightMargin = valRightMargin;
            navReportMargin.UserSetOrientation = valSetOrientation;
            navReportMargin.UserOrientation = valOrientation;
            navReportMargin.UserUseLetterPaperSize = valUseLetterPaperSize;
            navReportMargin.UserSetPaperWidth = valSetPaperWidth;
            navReportMargin.UserPaperWidth = valPaperWidth;
            navReportMargin.UserSetPaperHeight = valSetPaperHeight;
            navReportMargin.UserPaperHeight = valPaperHeight;
            // MsgErr is not read afterwards. The navigator already holds the values whether or not
            // the insert succeeds, so the report is configured from them either way.
            string MsgErr;

            navReportMargin.InsertRecord(out MsgErr);
         }
         // The same path runs for a found record and a freshly stored one.
         SetReportValuesFromNavigator(refRpt, navReportMargin);
      }

      /// <summary>
      /// Records no orientation change and Letter paper. Because UseLetterPaperSize is true, the
      /// 8.5 and 11 width and height are never applied, and their set flags are false anyway.
      /// </summary>
      static public void SetSpecialMarginsAndStoreIfNeccesary(DataDynamics.ActiveReports.ActiveReport3 refRpt, string valReportName,
                                                              bool valSetTopMargin, decimal valTopMargin,
                                                              bool valSetLeftMargin, decimal valLeftMargin,
                                                              bool valSetBottomMargin, decimal valBottomMargin,
                                                              bool valSetRightMargin, decimal valRightMargin) {
         LibGraphPrnMargins.SetSpecialMarginsAndStoreIfNeccesary(refRpt, valReportName,
                                                      valSetTopMargin, valTopMargin, valSetLeftMargin, valLeftMargin,
                                                      valSetBottomMargin, valBottomMargin, valSetRightMargin, valRightMargin,
                                                      false, DataDynamics.ActiveReports.Document.PageOrientation.Portrait,
                                                      true,
                                                      false, 8.5m,
                                                      false, 11m);
      }

      /// <summary>
      /// A margin or the orientation is overwritten only when its UserSet flag is true. Otherwise
      /// the report keeps whatever it already had, for example the values set by the report's
      /// designer or an earlier SetGeneralMargins call. Unlike SetGeneralMargins, no clamping is
      /// done here.
      /// </summary>
      static private void SetReportValuesFromNavigator(DataDynamics.ActiveReports.ActiveReport3 refRpt, LibGraphPrnReportMarginNav valInsReportMargin) {
         float marginsSum, originalPaperWidth, originalPaperHeight;

         // The current paper size is captured first so that, under custom paper, an unset width or
         // height falls back to the size the report already had.
         originalPaperWidth = refRpt.PageSettings.PaperWidth;
         originalPaperHeight = refRpt.PageSettings.PaperHeight;

         if (valInsReportMargin.UserSetTopMargin) {
            refRpt.PageSettings.Margins.Top = LibConvert.ToFloat(valInsReportMargin.UserTopMargin);
         }
         if (valInsReportMargin.UserSetLeftMargin) {
            refRpt.PageSettings.Margins.Left = LibConvert.ToFloat(valInsReportMargin.UserLeftMargin);
         }
         if (valInsReportMargin.UserSetBottomMargin) {
            refRpt.PageSettings.Margins.Bottom = LibConvert.ToFloat(valInsReportMargin.UserBottomMargin);
         }
         if (valInsReportMargin.UserSetRightMargin) {
            refRpt.PageSettings.Margins.Right = LibConvert.ToFloat(valInsReportMargin.UserRightMargin);
         }
         if (valInsReportMargin.UserSetOrientation) {
            refRpt.PageSettings.Orientation = valInsReportMargin.UserOrientation;
         }


         if (valInsReportMargin.UserUseLetterPaperSize) {
            refRpt.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.Letter;
         } else {
            // Example: the record has UserSetPaperWidth true with 14 and UserSetPaperHeight false.
            // The paper becomes 14 wide and keeps its previous height.
            refRpt.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.Custom;
            if (valInsReportMargin.UserSetPaperWidth) {
               originalPaperWidth = LibConvert.ToFloat(valInsReportMargin.UserPaperWidth);
            }
            if (valInsReportMargin.UserSetPaperHeight) {
               originalPaperHeight = LibConvert.ToFloat(valInsReportMargin.UserPaperHeight);
            }
            refRpt.PageSettings.PaperWidth = originalPaperWidth;
            refRpt.PageSettings.PaperHeight = originalPaperHeight;
         }

         // The available width is the full paper width before the margins are subtracted. Custom
         // paper uses its own width whatever the orientation. Letter uses 11 in landscape and 8.5
         // in portrait, its 8.5 by 11 inch size turned accordingly.
         if (refRpt.PageSettings.PaperKind == System.Drawing.Printing.PaperKind.Custom) {
            marginsSum = refRpt.PageSettings.PaperWidth;
         } else {
            if (refRpt.PageSettings.Orientation == DataDynamics.ActiveReports.Document.PageOrientation.Landscape) {
               marginsSum = 11f;
            } else {
               marginsSum = 8.5f;
            }
         }

         // Example: Letter portrait with left and right margins of 0.5 each gives 8.5 - 1 = 7.5.
         // Custom paper 14 wide with margins of 0.25 each gives 13.5.
         marginsSum -= (refRpt.PageSettings.Margins.Left + refRpt.PageSettings.Margins.Right);
         refRpt.PrintWidth = marginsSum;
      }
      #endregion //MÃ©todos Estaticos para asignar margenes
   }
}
