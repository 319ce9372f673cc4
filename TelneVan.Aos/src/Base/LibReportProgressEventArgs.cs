/*
 * One progress report: percent done, the primary and secondary messages, and how to show them.
 */
using System;

namespace TelneVan.Aos.Base {
   public class LibReportProgressEventArgs : EventArgs {
      public LibReportProgressEventArgs(double initPercentProgress, string initPrimaryMessage, string initSecondaryMessage, bool initShowMessage) {
         PercentProgress = initPercentProgress;
         PrimaryMessage = initPrimaryMessage;
         SecondaryMessage = initSecondaryMessage;
         ShowMessage = initShowMessage;
      }

      /// <summary>
      /// Stored as given; nothing here keeps it within 0 to 100.
      /// </summary>
      public double PercentProgress { get; private set; }
      public string PrimaryMessage { get; private set; }
      public string SecondaryMessage { get; private set; }
      /// <summary>
      /// These three have public setters, so a handler can change them on this instance. The
      /// constructor sets only ShowMessage; IsIndeterminate and UseReportProgressView start false.
      /// </summary>
      public bool ShowMessage { get; set; }
      public bool IsIndeterminate { get; set; }
      public bool UseReportProgressView { get; set; }
   }
}
