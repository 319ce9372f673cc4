/*
 * Builds an ActiveReports list report at run time from a DataTable plus a per-column format
 * collection, then shows it on screen. Each print method creates its report object, binds the
 * table as data source, and calls CreateReportObjects. That method lays a header label and a
 * detail text box side by side for every column that has a format entry, and returns the summed
 * width and script text mapping stored enum values to display text. The config method then fills
 * header labels, adds the Detail_Format script and no-data event, and picks portrait, landscape or
 * a custom paper size from that width. If no column yields a detail control, nothing is shown.
 */
using System.Data;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;

namespace TelneVan.Base {
   public class LibARGenericList {
      /// <summary>
      /// Source rows for every report built by this instance; its columns, in table order, decide
      /// the left-to-right column order.
      /// </summary>
      private DataTable mCurrentDataTable;
      /// <summary>
      /// Looked up by column name; a column with no entry (null) is left out of the report
      /// entirely.
      /// </summary>
      private LibCollFieldFormatForGrid mFieldFormatCollection;
      private string mReportTitle;
      #region Constructor
      public LibARGenericList(DataView initDataView, LibCollFieldFormatForGrid initFieldFormatCollection, string initReportTitle) {
         // Only the view's underlying Table is kept, so the report reads the table's rows rather
         // than the view's filtered or sorted set.
         mCurrentDataTable = initDataView.Table;
         mFieldFormatCollection = initFieldFormatCollection;
         mReportTitle = initReportTitle;
      }
      public LibARGenericList(DataTable initDataTable, LibCollFieldFormatForGrid initFieldFormatCollection, string initReportTitle) {
         mCurrentDataTable = initDataTable;
         mFieldFormatCollection = initFieldFormatCollection;
         mReportTitle = initReportTitle;
      }
      /// <summary>
      /// Shows the report only when ConfigReport returns true, which needs a bound data source and
      /// at least one created detail control.
      /// </summary>
      public void PrintReport(bool valShowMsg, bool valShowModeless) {
         LibRpxGenericList LRptGenericList;
         LRptGenericList = new LibRpxGenericList();
         if (ConfigReport(LRptGenericList)) {
            LibARReport.SendReportToScreen(LRptGenericList, mReportTitle, valShowModeless, false);
         }
      }
      /// <summary>
      /// Order matters: the data source is bound before controls are created, and page settings are
      /// applied after the total column width is known.
      /// </summary>
      private bool ConfigReport(ActiveReport3 refRpt) {
         bool retVal = false;
         float ColumnsTotalWidth;
         string OutScriptDetailFormatEnumConditions;
         bool LayoutIsOk = false;
         LayoutIsOk = LibARReport.ConfigDataSource(refRpt, mCurrentDataTable);
         if (LayoutIsOk) {
            if (CreateReportObjects(refRpt, out ColumnsTotalWidth, out OutScriptDetailFormatEnumConditions)) {
               retVal = true;
               LibARReport.ConfigLabel(refRpt, "lblReportTitle", mReportTitle);
               // Only the title label slot is filled; empty names and false flags leave company,
               // date, page number and period slots unused in this layout.
               LibARReport.ConfigHeader(refRpt, "", "", "lblReportTitle", "", "", false, false);
               // The Detail_Format event is added only when at least one column carried enum
               // values, so plain lists get no script.
               if (OutScriptDetailFormatEnumConditions.Length > 0) {
                  LibARScript.AddEvent(refRpt, DetailFormatEvent(OutScriptDetailFormatEnumConditions));
               }
               LibARScript.AddNoDataEvent(refRpt);
               // Width above MaxPrintWidthPortrait switches to landscape; unlike the custom list,
               // no custom paper size is used here however wide the columns are.
               if (ColumnsTotalWidth > LibARMargins.MaxPrintWidthPortrait) {
                  LibARMargins.SetDefaultPageSettingsToLibraryReports(refRpt, PageOrientation.Landscape);
               } else {
                  LibARMargins.SetDefaultPageSettingsToLibraryReports(refRpt, PageOrientation.Portrait);
               }
               // When the columns are narrower than the print width, the title label is resized to
               // the columns' total width and centred, e.g. columns totalling 5.5 on a 7.5 print
               // width give a 5.5-wide title.
               if (ColumnsTotalWidth < refRpt.PrintWidth) {
                  LibARReport.ConfigLabel(refRpt, "lblReportTitle", false, mReportTitle, false, TextAlignment.Center,
                        -1, -1, -1, ColumnsTotalWidth, false, true, "", -1, false, VerticalTextAlignment.Middle, false, true);
               }
            }
         }
         return retVal;
      }
      /// <summary>
      /// Walks the table's columns in order and places each formatted one just right of the
      /// previous formatted one. ColWidthAddition trails by one column: with widths 1.0, 2.0 and
      /// 0.5 the lefts are 0, 1.0 and 3.0, and outColsWidth ends at 3.5. Returns true only if the
      /// Detail section ends up with at least one control.
      /// </summary>
      private bool CreateReportObjects(ActiveReport3 refRpt, out float outColsWidth, out string outScriptDetailFormatEnumConditions) {
         bool CreationIsOk = false;
         float ColWidthAddition = 0F;
         float ColCellWidth = 0F;
         string OutputFormat;
         TextAlignment Alignment;
         LibItemFieldFormatForGrid ItemFieldFormat;
         outScriptDetailFormatEnumConditions = "";
         outColsWidth = 0;

         foreach (DataColumn Column in mCurrentDataTable.Columns) {
            string FieldName = Column.ColumnName;
            // Full type name such as "System.Decimal", which StdOutputFormat and StdAlignment
            // compare against literally.
            string FieldDataType = Column.DataType.ToString();
            ItemFieldFormat = mFieldFormatCollection[FieldName];
            if (ItemFieldFormat != null) {
               // Adds the previous column's width before the current one is computed; swapping
               // these two lines would put every column at its own right edge.
               ColWidthAddition += ColCellWidth;
               ColCellWidth = ToColWidth(ItemFieldFormat.ColumnLengthForPrinting);
               outColsWidth += ColCellWidth;
               OutputFormat = StdOutputFormat(FieldDataType, ItemFieldFormat.OutPutFormat, ItemFieldFormat.DecimalDigits);
               Alignment = this.StdAlignment(FieldDataType);
               outScriptDetailFormatEnumConditions += StdScriptEnumConditions(FieldName, ItemFieldFormat.EnumValues);
               AddLabelAndFieldToReport(refRpt, FieldName, ItemFieldFormat.ColumnHeader, ColCellWidth,
                                        ColWidthAddition, OutputFormat, Alignment);
            }
         }
         // Label or text box creation can fail per column, so success is judged by what actually
         // landed in Detail, not by how many entries matched.
         if (refRpt.Sections["Detail"].Controls.Count > 0) {
            CreationIsOk = true;
         }
         return CreationIsOk;
      }
      /// <summary>
      /// Converts the stored print length by dividing by 10, with a floor of 0.5: 25 gives 2.5, 3
      /// gives 0.3 raised to 0.5, and zero or negative also give 0.5.
      /// </summary>
      private float ToColWidth(int valColumnWidthForPrint) {
         const int COL_MULTIPLIER = 10;
         const float MIN_COL_WIDTH = 0.5F;
         float retVal;
         retVal = (float)valColumnWidthForPrint / COL_MULTIPLIER;
         if (retVal < MIN_COL_WIDTH) {
            retVal = MIN_COL_WIDTH;
         }
         return retVal;
      }
      /// <summary>
      /// An explicit format always wins. With none, Decimal gets a thousands-separated pattern with
      /// "#,##0.00" for two or fewer digits (including 0), or "#,##0." plus LibString.NCar('0',
      /// digits) for more; DateTime gets "dd/MM/yyyy"; any other type gets an empty format.
      /// </summary>
      private string StdOutputFormat(string valDataType, string valItemOutPutFormat, int valDecimalDigits) {
         string retVal = "";
         if (valItemOutPutFormat == "") {
            if (valDataType == "System.Decimal") {
               if (valDecimalDigits > 2) {
                  retVal = "#,##0." + LibString.NCar('0', valDecimalDigits);
               } else {
                  retVal = "#,##0.00";
               }
            } else if (valDataType == "System.DateTime") {
               retVal = "dd/MM/yyyy";
            }
         } else {
            retVal = valItemOutPutFormat;
         }
         return retVal;
      }
      /// <summary>
      /// Only Decimal and Int32 are right-aligned; every other type, including other integer
      /// widths, stays left.
      /// </summary>
      private TextAlignment StdAlignment(string valDataType) {
         TextAlignment retVal = TextAlignment.Left;
         if (valDataType == "System.Decimal" || valDataType == "System.Int32") {
            retVal = TextAlignment.Right;
         }
         return retVal;
      }
      /// <summary>
      /// Emits one if block per enum item that swaps the text box's stored DbValue for its
      /// DisplayValue at format time. A null collection yields an empty string, which ConfigReport
      /// reads as "no script".
      /// </summary>
      private string StdScriptEnumConditions(string valFieldName, LibCollRelatedStrings valEnumValues) {
         string retVal = "";
         if (valEnumValues != null) {
            // Uses the "txt" prefix because AddLabelAndFieldToReport configures the detail box as
            // "txt" plus the field name; the two must stay in step.
            string txtBoxName = LibARScript.ToTextBox("Detail", "txt" + valFieldName);
            foreach (LibItemRelatedStrings EnumItem in valEnumValues) {
               retVal += " if (" + txtBoxName + ".Text == \"" + EnumItem.DbValue + "\"){" + LibString.CRLF() +
                         "    " + txtBoxName + ".Text = \"" + EnumItem.DisplayValue + "\";" + LibString.CRLF() +
                         "}" + LibString.CRLF();
            }
         }
         return retVal;
      }
      /// <summary>
      /// Adds a header label in SecDetailHeader and a detail text box bound to the field, both at
      /// top 0, the same left and width, and height 0.156. The text box is added only if the label
      /// was, and the header uses Arial 9 while the detail uses size 8.
      /// </summary>
      private void AddLabelAndFieldToReport(ActiveReport3 refRpt, string valFieldName, string valCaption, float valWidth,
                                            float valLeft, string valOutputFormat, TextAlignment valAlignment) {
         bool Ok = LibARReport.AddLabel(refRpt, "SecDetailHeader", valFieldName, 0, valLeft, valWidth, 0.156F, true);
         if (Ok) {
            LibARReport.ConfigLabel(refRpt, "lbl" + valFieldName, true, valCaption, true, valAlignment,
                                    -1, -1, -1, -1, true, true, "Arial", 9, false, VerticalTextAlignment.Middle,
                                    false, true);
            Ok = LibARReport.AddTextBox(refRpt, "Detail", valFieldName, 0, valLeft, valWidth, 0.156F);
            if (Ok) {
               LibARReport.ConfigTextBox(refRpt, "txt" + valFieldName, true, "", valFieldName, valOutputFormat, true,
                                         valAlignment, -1, -1, -1, -1, false, false, "", 8, false,
                                         VerticalTextAlignment.Middle, false, true);
            }
         }
      }
      /// <summary>
      /// Wraps the collected conditions in a Detail_Format method, the handler name the report
      /// script ties to the Detail section's Format event.
      /// </summary>
      private static string DetailFormatEvent(string valScriptCode) {
         string retVal = "public void Detail_Format() {\n";
         retVal += valScriptCode + "\n";
         retVal += "}\n";
         return retVal;
      }
      /// <summary>
      /// Same column building as PrintReport, but on a LibRpxSimpleCustomList layout whose header
      /// also carries the company name, emission date and time, and page number.
      /// </summary>
      public void PrintSimpleCustomListReport(bool valShowMsg, bool valShowModeless,
                                               string valNombreCompaniaParaInformes,
                                               bool valVisiblePageNumber,
                                                   bool valVisibleEmittedOnDateAtHour) {
         LibRpxSimpleCustomList LRptSimpleCustomList;
         LRptSimpleCustomList = new LibRpxSimpleCustomList();
         if (ConfigSimpleCustomListReport(LRptSimpleCustomList, valNombreCompaniaParaInformes,
                                           valVisiblePageNumber, valVisibleEmittedOnDateAtHour)) {
            LibARReport.SendReportToScreen(LRptSimpleCustomList, mReportTitle, valShowModeless, false);
         }
      }
      private bool ConfigSimpleCustomListReport(ActiveReport3 refRpt, string valNombreCompaniaParaInformes,
                                                 bool valVisiblePageNumber, bool valVisibleEmittedOnDateAtHour) {
         bool retVal = false;
         bool LayoutIsOk = false;
         LayoutIsOk = LibARReport.ConfigDataSource(refRpt, mCurrentDataTable);
         if (LayoutIsOk) {
            float ColumnsTotalWidth;
            string OutScriptDetailFormatEnumConditions;
            if (CreateReportObjects(refRpt, out ColumnsTotalWidth, out OutScriptDetailFormatEnumConditions)) {
               retVal = true;
               LibARReport.ConfigFieldStr(refRpt, "txtNombreCompania", valNombreCompaniaParaInformes, "");
               LibARReport.ConfigLabel(refRpt, "lblTituloInforme", mReportTitle);
               // The date-range label is always blanked, since this list has no period.
               LibARReport.ConfigLabel(refRpt, "lblFechaInicialYFinal", "");
               LibARReport.ConfigLabel(refRpt, "lblFechaYHoraDeEmision", LibARReport.PromptEmittedOnDateAtHour);
               LibARReport.ConfigHeader(refRpt, "txtNombreCompania", "lblFechaYHoraDeEmision", "lblTituloInforme",
                                         "txtNroDePagina", "lblFechaInicialYFinal", valVisiblePageNumber, valVisibleEmittedOnDateAtHour);
               if (OutScriptDetailFormatEnumConditions.Length > 0) {
                  LibARScript.AddEvent(refRpt, DetailFormatEvent(OutScriptDetailFormatEnumConditions));
               }
               LibARScript.AddNoDataEvent(refRpt);
               // Comparisons include MaxLeftMargin, so this report switches orientation earlier
               // than PrintReport does for the same columns.
               float TotalWidth = ColumnsTotalWidth + LibARMargins.MaxLeftMargin;
               // Only when the width exceeds both the portrait and the landscape limits is a
               // custom paper size built; otherwise the usual two orientations are used.
               if (TotalWidth > LibARMargins.MaxPrintWidthPortrait && TotalWidth > LibARMargins.MaxPrintWidthLandscape) {
                  SetSpecialPrintSettings(refRpt, ColumnsTotalWidth);
               } else if (TotalWidth > LibARMargins.MaxPrintWidthPortrait) {
                  LibARMargins.SetDefaultPageSettingsToLibraryReports(refRpt, PageOrientation.Landscape);
               } else {
                  LibARMargins.SetDefaultPageSettingsToLibraryReports(refRpt, PageOrientation.Portrait);
               }
            }
         }
         return retVal;
      }
      /// <summary>
      /// Sizes custom paper to fit every column: the width is MaxLeftMargin plus the columns plus
      /// MaxRightMargin, times 100 because PaperSize takes hundredths of an inch, e.g. 0.5 + 12 +
      /// 0.5 = 13 gives 1300. The height keeps the current PaperHeight. Convert.ToInt16 throws
      /// OverflowException above 32767.
      /// </summary>
      private static void SetSpecialPrintSettings(ActiveReport3 refRpt, float valColsWidth) {
         const PageOrientation CUSTOM_ORIENTATION = (PageOrientation)(-1);
         float TotalWidth = LibARMargins.MaxLeftMargin + valColsWidth + LibARMargins.MaxRightMargin;
         refRpt.Document.Printer.PaperSize = new System.Drawing.Printing.PaperSize(
             "Custom", (int)System.Convert.ToInt16(TotalWidth * 100),
             (int)System.Convert.ToInt16(refRpt.PageSettings.PaperHeight * 100)
         );
         // The paper is sized with the Max margins but printed with the Min margins, leaving the
         // difference as spare width.
         refRpt.PageSettings.Margins.Top = LibARMargins.MinTopMargin;
         refRpt.PageSettings.Margins.Left = LibARMargins.MinLeftMargin;
         refRpt.PageSettings.Margins.Bottom = LibARMargins.MinBottomMargin;
         refRpt.PageSettings.Margins.Right = LibARMargins.MinRightMargin;
         // -1 is outside PageOrientation's named members; it is set alongside PaperKind.Custom so
         // neither preset orientation is applied.
         refRpt.PageSettings.Orientation = CUSTOM_ORIENTATION;
         refRpt.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.Custom;
         // Print width equals the columns' total width exactly.
         refRpt.PrintWidth = valColsWidth;
      }
      #endregion
   }
}
