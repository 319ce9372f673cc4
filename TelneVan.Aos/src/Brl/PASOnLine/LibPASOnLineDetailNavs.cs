/*
 * The business components of the detail rows of the online support records (who read a
 * notification, the audit of a diagnostic, the files of a support request). A detail row is saved
 * with its master, so an action only accepts it; reading runs the named procedure.
 */
using System.Collections.Generic;
using System.Text;
using TelneVan.Aos.Base;
using TelneVan.Aos.Ccl.PASOnLine;

namespace TelneVan.Aos.Brl.PASOnLine {
   public class LibNotificationDetReadByUserNav : ILibBusinessDetailComponent<IList<NotificationDetReadByUser>, IList<NotificationDetReadByUser>> {
      public LibResponse DoAction(IList<NotificationDetReadByUser> refRecord, eAccionSR valAction, object valExtended = null) {
         return LibPASOnLineDb.Response(true);
      }

      public IList<NotificationDetReadByUser> GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valXmlParamsExpression) {
         return LibPASOnLineDb.ExecuteProcedure(valProcessMessage, valXmlParamsExpression).ParseToList<NotificationDetReadByUser>();
      }
   }

   public class LibDiagnosticAuditNav : ILibBusinessDetailComponent<IList<DiagnosticAudit>, IList<DiagnosticAudit>> {
      public LibResponse DoAction(IList<DiagnosticAudit> refRecord, eAccionSR valAction, object valExtended = null) {
         return LibPASOnLineDb.Response(true);
      }

      public IList<DiagnosticAudit> GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valXmlParamsExpression) {
         return LibPASOnLineDb.ExecuteProcedure(valProcessMessage, valXmlParamsExpression).ParseToList<DiagnosticAudit>();
      }
   }

   public class LibRequestSupportAttachedFileNav : ILibBusinessDetailComponent<IList<RequestSupportAttachedFile>, IList<RequestSupportAttachedFile>> {
      public LibResponse DoAction(IList<RequestSupportAttachedFile> refRecord, eAccionSR valAction, object valExtended = null) {
         return LibPASOnLineDb.Response(true);
      }

      public IList<RequestSupportAttachedFile> GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valXmlParamsExpression) {
         return LibPASOnLineDb.ExecuteProcedure(valProcessMessage, valXmlParamsExpression).ParseToList<RequestSupportAttachedFile>();
      }
   }
}
