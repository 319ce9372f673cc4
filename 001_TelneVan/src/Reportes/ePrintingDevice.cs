namespace TelneVan.Reportes {
   public enum ePrintingDevice {
      Screen,
      Printer,
      Disk
   }
}
