/*
 * Output devices Screen, Printer and Disk; Viewer, View and ePreview alias Screen, and File
 * aliases Disk.
 */
namespace TelneVan.Reportes {
   public enum ePrintingDevice {
      Screen,
      Printer,
      Disk,
      Viewer = Screen,
      View = Screen,
      ePreview = Screen,
      File = Disk
   }
}
