/*
 * Describes how one data column is shown in a grid and laid out in a printed text listing: its
 * header, screen width, optional value-to-label list, output pattern, decimal digits and printed
 * length. The printed list report looks up one of these for each table column by the column's
 * name. It skips any column that has no entry or whose printed length is not positive.
 */
namespace TelneVan.Base {
   public class LibItemFieldFormatForGrid {
      private string mColumnName;
      private string mColumnHeader;
      private int mColumnWidth;
      private LibCollRelatedStrings mInsCollRelatedStrings;  // Usar para los campos que fueren de tipo enum o que necesiten mostrar un valor relacionado.
      private string mOutPutFormat;   // Es el patron segun el cual se va a a mostrar el valor. Usar en el caso de para mostrar fechas.
      
      private int mDecimalDigits;
      /// <summary>
      /// Zero or less keeps the column out of printed listings. A positive value is the column's
      /// printed width, before the one-space gap the listing adds after it.
      /// </summary>
      private int mColumnLengthForPrinting;

      /// <summary>
      /// Leaves the strings null and the numbers zero, so a default instance has a printed length
      /// of 0 and is left out of printed listings.
      /// </summary>
      public LibItemFieldFormatForGrid() {
      }

      public LibItemFieldFormatForGrid(string valColumnName, string valColumnHeader, int valColumnWidth,
                                       LibCollRelatedStrings valCollEnumValues, string valOutPutFormat, int valColumnLengthForPrinting, int valDecimalDigits) {
         ColumnName = valColumnName;
         ColumnHeader = valColumnHeader;
         ColumnWidth = valColumnWidth;
         EnumValues = valCollEnumValues;
         OutPutFormat = valOutPutFormat;
         ColumnLengthForPrinting = valColumnLengthForPrinting;
         DecimalDigits = valDecimalDigits;
      }

      public string ColumnName {
         get { return mColumnName; }
         set { mColumnName = value; }
      }
      public string ColumnHeader {
         get { return mColumnHeader; }
         set { mColumnHeader = value; }
      }
      public int ColumnWidth {
         get { return mColumnWidth; }
         set { mColumnWidth = value; }
      }
      public LibCollRelatedStrings EnumValues {
         get { return mInsCollRelatedStrings; }
         set { mInsCollRelatedStrings = value; }
      }
      public string OutPutFormat {
         get { return mOutPutFormat; }
         set { mOutPutFormat = value; }
      }
      public int ColumnLengthForPrinting {
         get { return mColumnLengthForPrinting; }
         set { mColumnLengthForPrinting = value; }
      }
      public int DecimalDigits {
         get { return mDecimalDigits; }
         set { mDecimalDigits = value; }
      }

      /// <summary>
      /// A list or debugger that shows this object displays the column name.
      /// </summary>
      public override string ToString() {
         return ColumnName;
      }
   }
}
