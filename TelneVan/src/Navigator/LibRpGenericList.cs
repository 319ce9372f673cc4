/*
 * Prints a DataView as a plain-text listing through LibObRep: a header with the column titles,
 * then one line per view row. Only columns with a format entry and a positive printed length
 * appear. Decimal and Int32 columns are right-justified, and the others are truncated and
 * left-justified, each column taking its printed length plus a one-space gap. The title line is
 * built once at construction, and rows are pulled one at a time through a cursor until
 * ReadDataViewLine returns null.
 */
using System;
using TelneVan.Base;
using TelneVan.Reportes;
using System.Data;

namespace TelneVan.Navigator {
   public class LibRpGenericList : LibObRep {
      private DataView mCurrentDataView;
      /// <summary>
      /// Starts at 0, or at -1 for an empty view, and is advanced by each read and never reset. A
      /// second WriteReport on the same object therefore prints the header but no rows.
      /// </summary>
      private int mCurrentRowIndex;
      private TelneVan.Base.LibCollFieldFormatForGrid mFieldFormatCollection;
      private string mTitleColumns = "";

      /// <summary>
      /// The title line is built here, so the format collection must be complete before
      /// construction.
      /// </summary>
      public LibRpGenericList(DataView initDataView, TelneVan.Base.LibCollFieldFormatForGrid initFieldFormatCollection, string initReportTitle) :
                              base(initReportTitle, "", LibCurrentUser.UserName) {
         mCurrentDataView = initDataView;
         mFieldFormatCollection = initFieldFormatCollection;

         if (mCurrentDataView.Count > 0) {
            mCurrentRowIndex = 0;
         } else {
            mCurrentRowIndex = -1;
         }
         mTitleColumns = FillTitleColumns();
      }

      private byte ColumnSpace {
         get { return 1; }
      }
      /// <summary>
      /// Checks the table column's declared type. Only Decimal and Int32 count as numeric, so other
      /// number types such as Double are laid out like text.
      /// </summary>
      private bool IsNumericColumn(int valColIndex) {
         if (mCurrentDataView.Table.Columns[valColIndex].DataType.ToString() == "System.Decimal" || mCurrentDataView.Table.Columns[valColIndex].DataType.ToString() == "System.Int32") {
            return true;
         }
         return false;
      }

      /// <summary>
      /// Walks the table's columns, not the view's, in order. A numeric header is right-justified
      /// to the printed length and followed by the gap, and a text header is left-justified to the
      /// printed length plus one, matching the widths used for data lines.
      /// </summary>
      private string FillTitleColumns() {
         int mGridColIndex;
         string mTitleColumns = "";

         for (mGridColIndex = 0; mGridColIndex < mCurrentDataView.Table.Columns.Count; mGridColIndex++) {
            TelneVan.Base.LibItemFieldFormatForGrid xFieldFormatForGrid = mFieldFormatCollection[mCurrentDataView.Table.Columns[mGridColIndex].ColumnName];
            if (xFieldFormatForGrid != null && xFieldFormatForGrid.ColumnLengthForPrinting > 0) {
               if (IsNumericColumn(mGridColIndex)) {
                  mTitleColumns = mTitleColumns + LibText.RightJustStr(xFieldFormatForGrid.ColumnHeader, LibConvert.ToByte(xFieldFormatForGrid.ColumnLengthForPrinting)) + LibString.NCar(" ", ColumnSpace);
               } else {
                  mTitleColumns += LibText.LeftJustStr(xFieldFormatForGrid.ColumnHeader, LibConvert.ToByte(xFieldFormatForGrid.ColumnLengthForPrinting + ColumnSpace));
               }
            }
         }
         return mTitleColumns;
      }

      /// <summary>
      /// Returns the next row as one line and advances the cursor. It returns null once the rows
      /// are used up, or when no column is printable, which ends WriteReport's loop.
      /// </summary>
      private string ReadDataViewLine() {
         string mPrintingString = null;
         DataRowView mCurrentDataRowView;
         string mOutPutFormat = "";
         string mColumnValue;
         string mLineValues = "";
         
         if (mCurrentRowIndex >= 0 && mCurrentRowIndex < mCurrentDataView.Count) {
            mCurrentDataRowView = mCurrentDataView[mCurrentRowIndex];
            mCurrentRowIndex ++;
            for (int mGridColIndex = 0; mGridColIndex < mCurrentDataView.Table.Columns.Count; mGridColIndex++) {
               TelneVan.Base.LibItemFieldFormatForGrid xFieldFormatForGrid = mFieldFormatCollection[mCurrentDataView.Table.Columns[mGridColIndex].ColumnName];
               if (xFieldFormatForGrid != null && xFieldFormatForGrid.ColumnLengthForPrinting > 0) {
                  mColumnValue = "";
                  // The default pattern depends on the cell value's runtime type, so a database
                  // null gets none; a value list, when present, takes precedence over formatting.
                  mOutPutFormat = StdOutputFormat(mCurrentDataRowView[mGridColIndex].GetType().ToString(), xFieldFormatForGrid.OutPutFormat);
                  if (xFieldFormatForGrid.EnumValues == null) {
                     mColumnValue = ColumnValue(mCurrentDataRowView[mGridColIndex], mOutPutFormat, xFieldFormatForGrid.DecimalDigits);
                  } else {
                     mColumnValue = ColumnValueForEnum(mCurrentDataRowView[mGridColIndex], xFieldFormatForGrid.EnumValues);
                  }

                  if (IsNumericColumn(mGridColIndex)) {
                     mColumnValue = LibText.RightJustStr(mColumnValue, LibConvert.ToByte(xFieldFormatForGrid.ColumnLengthForPrinting)) + LibString.NCar(" ", ColumnSpace);
                  } else {
                     mColumnValue = LibText.TruncStr(mColumnValue, LibConvert.ToByte(xFieldFormatForGrid.ColumnLengthForPrinting + ColumnSpace));
                     mColumnValue = LibText.LeftJustStr(mColumnValue, LibConvert.ToByte(xFieldFormatForGrid.ColumnLengthForPrinting + ColumnSpace));
                  }
                  mLineValues += mColumnValue;
               }
            }
         }

         if (LibString.Len(mLineValues) > 0) {
            mPrintingString = mLineValues;
         }
         return mPrintingString;
      }

      /// <summary>
      /// An empty item format gets "#,##0.00" for decimals and "dd/MM/yyyy" for dates, and stays
      /// empty for other types. A non-empty item format is returned unchanged.
      /// </summary>
      private string StdOutputFormat(string valDataType, string valItemOutPutFormat) {
         string mOutPutFormat = "";

         if (valItemOutPutFormat == "") {
            if (valDataType == "System.Decimal") {
               mOutPutFormat = "#,##0.00";
            } else if (valDataType == "System.DateTime") {
               mOutPutFormat = "dd/MM/yyyy";
            }
         } else {
            mOutPutFormat = valItemOutPutFormat;
         }
         return mOutPutFormat;
      }

      /// <summary>
      /// Dates use the pattern, while Int32 ignores it and decimals use only DecimalDigits, so for
      /// numbers the pattern only has to be non-empty. Other types with a non-empty pattern give an
      /// empty string.
      /// </summary>
      private string ColumnValue(object valOriginalValue, string valOutPutFormat, int valDecimalDigits) {
         string mFormatedValue = "";

         if (valOutPutFormat == "") {
            mFormatedValue = valOriginalValue.ToString();
         } else if (valOriginalValue.GetType().ToString() == "System.DateTime") {
            mFormatedValue = LibConvert.ToStr((DateTime)valOriginalValue, valOutPutFormat);
         } else if (valOriginalValue.GetType().ToString() == "System.Int32") {
            mFormatedValue = LibConvert.ToStr((int)valOriginalValue);
         } else if (valOriginalValue.GetType().ToString() == "System.Decimal") {
            mFormatedValue = LibConvert.ToStr((decimal)valOriginalValue, valDecimalDigits);
         }
         return mFormatedValue;
      }

      /// <summary>
      /// Compares the value's string form with each item's DbValue and returns the first match's
      /// DisplayValue. With no match, or an empty display value, the raw text is used, so a stored
      /// 3 missing from the list prints as "3".
      /// </summary>
      private string ColumnValueForEnum(object valOriginalValue, Base.LibCollRelatedStrings valEnumValues) {
         string mFormatedValue = "";
         string mOriginalValue = valOriginalValue.ToString();
         for (int i = 0; i < valEnumValues.Count; i++) {
            Base.LibItemRelatedStrings xItemRelatedStrings = valEnumValues[i];
            if (xItemRelatedStrings != null && xItemRelatedStrings.DbValue == mOriginalValue) {
               mFormatedValue = xItemRelatedStrings.DisplayValue;
               break;
            }
         }
         if (mFormatedValue == "") {
            mFormatedValue = mOriginalValue;
         }
         return mFormatedValue;
      }
      public override string BuildTitleColumns() {
         return mTitleColumns;
      }

      /// <summary>
      /// Prints the title in bold, centred on ReportWidth, then the column titles between the
      /// underline control strings, and ends in light mode for the rows.
      /// </summary>
      public override void PrintPageHeader() {
         WriteBold();
         WriteLine(LibText.CenterStr(ReportTitle, ReportWidth));
         WriteEmited();
         WriteLine(LibImp.ChrInitUnderlying + BuildTitleColumns() + LibImp.ChrEndUnderlying);
         WriteLight();
      }

      /// <summary>
      /// Tests the table's row count rather than the view's, so a filter that hides every row still
      /// prints the header. The whole listing is written condensed and ends in normal mode.
      /// </summary>
      public override void WriteReport() {
         string mLineToWrite = "";

         if (mCurrentDataView.Table.Rows.Count > 0) {
            WriteCondensed();
            PrintPageHeader();
            while ((mLineToWrite = ReadDataViewLine()) != null) {
               WriteLine(mLineToWrite);
            }
            WriteNormal();
         }else {
            AnyCompleteLineWasPrinted = false;
         }
      }

      /// <summary>
      /// ReportWidth is taken from the title columns before anything is written, so the header
      /// centring uses it. A form feed and reset follow only if a complete line was printed. An
      /// empty table shows the message without opening the printer handle.
      /// </summary>
      public override void PrintReport() {

         if (CurrentPrinterAlreadySelected(true)) {
            if (mCurrentDataView.Table.Rows.Count > 0) {
               InitializePrinterHandle();
               ReportWidth = ReportWidthAccordingToTitleColumns();
               ResetPrinter();
               WriteNormal();
               WriteReport();
               WriteNormal();

               if (AnyCompleteLineWasPrinted) {
                  WriteFormFeed();
                  ResetPrinter();
               }

               if (!AnyCompleteLineWasPrinted && ContinuePrintProcess()) {
                  LibMsg.Information("No se encontró información para imprimir.", "Impresión de Listado");
               }
               ClosePrinterHandle();

            } else {
               LibMsg.Information("No se encontró información para imprimir.", "Impresión de Listado");
            }
         }
      }
   }
}
