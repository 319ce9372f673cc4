namespace TelneVan.Base {
   public enum eExportFileFormat {
      Xls,
      Pdf,
   };
}
