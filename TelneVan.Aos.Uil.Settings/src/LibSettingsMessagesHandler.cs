/*
 * Registers one shared handler for the send-mail message. When a message arrives, it checks that
 * mail is configured for the message's company and sends the mail. It then stores the session
 * parameters the sender hands back, reports the result to the message's callback, and shows a
 * notice only on success.
 */
using TelneVan.Aos.Base;
using TelneVan.Aos.UI.Wpf;
using System.Windows;

namespace TelneVan.Aos.Uil.Settings {
    public class LibSettingsMessagesHandler {
        /// <summary>
        /// This private static instance is the registration recipient, so the handler exists once
        /// no matter how often messages arrive.
        /// </summary>
        private static LibSettingsMessagesHandler _Default = new LibSettingsMessagesHandler();

        private LibSettingsMessagesHandler() {
        }

        public static void RegisterMessages() {
            LibMessagesBase.SendMail.Register(
                _Default,
                new System.Action<SendMailMessage>(SendMail));
        }

        private static void SendMail(SendMailMessage valMessage) {
            bool isEmailSend = false;

            LibSendMail libSendMail = new LibSendMail();
            // When the mail configuration is not ready, nothing is sent, the session parameters
            // stay untouched and the callback is never invoked.
            if (libSendMail.IsReadyToUse(true, valMessage.MailCurrentCompany)) {
                isEmailSend = libSendMail.SendMail(valMessage.SendTo, valMessage.Subject, valMessage.HtmlBody, valMessage.SendCC, valMessage.AttachmentFilesList, valMessage.IsHighImportance, valMessage.IsNotificationOnSuccess, valMessage.MailCurrentCompany, valMessage.SessionParameters);
                // The session parameters are replaced with whatever the sender returns, even when
                // sending failed.
                LibSessionParameters.SessionParameters = libSendMail.Choose();
                valMessage.ProcessCallback(isEmailSend);
                if (isEmailSend) {
                    LibNotifier.Success(null, "El envío de correo ha finalizado");
                }
            }
        }
    }
}
