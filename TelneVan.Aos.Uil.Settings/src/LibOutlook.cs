/*
 * Sends mail through the Outlook installed on the machine, by COM late binding
 * ("Outlook.Application"). Without Outlook the COMException reaches the caller, which tells the
 * user. Windows only: this path is not run here.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace TelneVan.Aos.Uil.Settings {
   public class LibOutlook {
      private const int olMailItem = 0;
      private const int olImportanceHigh = 2;

      /// <summary>
      /// valDisplay shows the message in Outlook for the user to send it, instead of sending it.
      /// </summary>
      public bool SendHtmlMail(string valTo, string valSubject, string valHtmlBody, string valCC, string valBcc, string[] valAttachmentFiles, bool valIsHighImportance, bool valIsNotificationOnSuccess, bool valDisplay) {
         Type vType = Type.GetTypeFromProgID("Outlook.Application");
         if (vType == null) {
            throw new COMException("Outlook no se encuentra instalado.");
         }
         object vOutlook = Activator.CreateInstance(vType);
         object vMail = Call(vOutlook, "CreateItem", olMailItem);
         Set(vMail, "To", valTo);
         Set(vMail, "CC", valCC);
         Set(vMail, "BCC", valBcc);
         Set(vMail, "Subject", valSubject);
         Set(vMail, "HTMLBody", valHtmlBody);
         if (valIsHighImportance) {
            Set(vMail, "Importance", olImportanceHigh);
         }
         if (valIsNotificationOnSuccess) {
            Set(vMail, "OriginatorDeliveryReportRequested", true);
         }
         if (valAttachmentFiles != null) {
            object vAttachments = vMail.GetType().InvokeMember("Attachments", BindingFlags.GetProperty, null, vMail, null);
            foreach (string vFile in valAttachmentFiles) {
               if (!LibString.IsNullOrEmpty(vFile, true)) {
                  Call(vAttachments, "Add", vFile.Trim());
               }
            }
         }
         if (valDisplay) {
            Call(vMail, "Display", false);
         } else {
            Call(vMail, "Send");
         }
         return true;
      }

      private static object Call(object valTarget, string valMethod, params object[] valArgs) {
         return valTarget.GetType().InvokeMember(valMethod, BindingFlags.InvokeMethod, null, valTarget, valArgs);
      }

      private static void Set(object valTarget, string valProperty, object valValue) {
         valTarget.GetType().InvokeMember(valProperty, BindingFlags.SetProperty, null, valTarget, new[] { valValue });
      }
   }
}
