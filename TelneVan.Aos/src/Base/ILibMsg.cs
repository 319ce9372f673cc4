/*
 * Messages to the user from code that has no window of its own.
 */
using System;

namespace TelneVan.Aos.Base {
   public interface ILibMsg {
      void SendError(object valOwner, string valMessage, string valTitle);
      void SendInfo(object valOwner, string valMessage, string valTitle);
      void SendWarning(object valOwner, string valMessage, string valTitle);
      void SendException(Exception valException);
      bool SendOkCancel(object valOwner, string valMessage, string valTitle);
      bool SendYesNo(object valOwner, string valMessage, string valTitle);
   }
}
