/*
 * The end of a long process: why it ended, its result and, on error, the exception. The callers
 * name the same three endings in several ways, so the other names are aliases of the three values.
 */
using System;

namespace TelneVan.Aos.Base {
   public class LibProgressCompletedEventArgs : EventArgs {
      public enum eReason {
         Successful,
         Cancelled,
         Error,
         Success = Successful,
         OK = Successful,
         Completed = Successful,
         ProcessCompleted = Successful,
         Canceled = Cancelled,
         UserCancelation = Cancelled,
         ProcessWithError = Error
      }

      public LibProgressCompletedEventArgs(eReason initReason, object initResult)
         : this(initReason, initResult, null) {
      }

      public LibProgressCompletedEventArgs(eReason initReason, object initResult, Exception initError) {
         Reason = initReason;
         Result = initResult;
         Error = initError;
      }

      public eReason Reason { get; private set; }
      public object Result { get; private set; }
      public Exception Error { get; private set; }
      public bool ShowMessage { get; set; }
   }
}
