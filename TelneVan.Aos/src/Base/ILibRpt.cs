/*
 * A report that runs in the background and is then sent to its printing device; progress and
 * cancellation go through the optional Worker.
 */
namespace TelneVan.Aos.Base {
   public interface ILibRpt {
      LibProgressManager Worker { get; set; }
      void RunReport();
      void SendReportToDevice();
      void SendReportToDevice(bool valStartDefaultAppForFile, bool valAskIfOpenFile);
   }
}
