/*
 * Xls and Pdf export formats; Excel, XLS and ePdf alias those two.
 */
namespace TelneVan.Base {
   public enum eExportFileFormat {
      Xls,
      Pdf,
      Excel = Xls,
      XLS = Xls,
      ePdf = Pdf
   };
}
