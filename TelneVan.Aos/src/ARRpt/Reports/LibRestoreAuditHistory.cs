/*
 * The restore history of a program: the text file the restore writes in the logic unit folder
 * (001's LibRestore.RestoreHistoryFileName), printed as a text report.
 */
using TelneVan.Aos.Base;
using TelneVan.Backup;

namespace TelneVan.Aos.ARRpt.Reports {
   public class LibRestoreAuditHistory : ILibRpt {
      private readonly ePrintingDevice _PrintingDevice;

      // A text report: there is no file format to export to.
      public LibRestoreAuditHistory(ePrintingDevice initPrintingDevice, eExportFileFormat initExportFileFormat) {
         _PrintingDevice = initPrintingDevice;
      }

      public string ProgramInitials { get; set; }

      public LibProgressManager Worker { get; set; }

      public void RunReport() {
      }

      public void SendReportToDevice() {
         TelneVan.LibLibraryRpt.PrintGenericTextFile(_PrintingDevice, ProgramInitials + " - Histórico de Restauración de Datos",
            LibRestore.RestoreHistoryFileName(LibWorkPaths.LogicUnitDir), true, false);
      }

      public void SendReportToDevice(bool valStartDefaultAppForFile, bool valAskIfOpenFile) {
         SendReportToDevice();
      }
   }
}
