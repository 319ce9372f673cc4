/*
 * Carries the progress of a long process from the worker to its display: the worker calls
 * ReportProgress, which raises ReportProgressEvent synchronously; the display asks for a stop
 * through CancelProcess, which the worker reads in CancellationPending. Argument and Result carry
 * the process input and output.
 */
namespace TelneVan.Aos.Base {
   public delegate void DlgtReportProgressEventHandler(object sender, LibReportProgressEventArgs e);
   public delegate bool DlgtAsyncMethodInvokerHandler(object sender, LibProgressManager manager);

   public class LibProgressManager {
      private readonly object _Owner;
      private volatile bool _CancellationPending;

      public event DlgtReportProgressEventHandler ReportProgressEvent;

      public LibProgressManager(object initOwner) {
         _Owner = initOwner;
      }

      public bool CancellationPending {
         get { return _CancellationPending; }
      }

      public object Argument { get; set; }

      public object Result { get; set; }

      public void CancelProcess() {
         _CancellationPending = true;
      }

      public void ReportProgress(double valPercentProgress, string valMessage, bool valShowMessage) {
         ReportProgress(valPercentProgress, valMessage, string.Empty, valShowMessage);
      }

      public void ReportProgress(double valPercentProgress, string valPrimaryMessage, string valSecondaryMessage, bool valShowMessage) {
         DlgtReportProgressEventHandler handler = ReportProgressEvent;
         if (handler != null) {
            handler(_Owner ?? this, new LibReportProgressEventArgs(valPercentProgress, valPrimaryMessage, valSecondaryMessage, valShowMessage));
         }
      }
   }
}
