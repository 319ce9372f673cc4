/*
 * The installed-versions report printed from the About window: the library's own version history
 * report (TelneVan.LibLibraryRpt.PrintVersionHistory), which reads the installed versions table and
 * shows it on screen.
 */
using TelneVan.Aos.Base;

namespace TelneVan.Aos.ARRpt.Reports {
   public class LibVersionsHistory : ILibRpt {
      private ePrintingDevice _PrintingDevice;
      private eExportFileFormat _ExportFileFormat;

      public LibProgressManager Worker { get; set; }

      public LibVersionsHistory(ePrintingDevice initPrintingDevice, eExportFileFormat initExportFileFormat) {
         _PrintingDevice = initPrintingDevice;
         _ExportFileFormat = initExportFileFormat;
      }

      /// <summary>
      /// The library's report builds its layout and data when it is sent, so nothing runs ahead.
      /// </summary>
      public void RunReport() {
      }

      public void SendReportToDevice() {
         TelneVan.LibLibraryRpt.PrintVersionHistory();
      }

      public void SendReportToDevice(bool valStartDefaultAppForFile, bool valAskIfOpenFile) {
         SendReportToDevice();
      }
   }
}
