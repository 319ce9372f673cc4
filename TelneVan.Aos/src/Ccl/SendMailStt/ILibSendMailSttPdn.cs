/*
 * What the mail screens and LibSendMail ask of the mail settings business component beyond reading
 * and storing the record: the settings as XML, a provider's recommended server, the default record,
 * sending mail and a test send. The callers pass CheckSMTPConfiguration's arguments by name.
 */
using System.Xml.Linq;

namespace TelneVan.Aos.Ccl.SendMailStt {
   public interface ILibSendMailSttPdn {
      XElement GetSendMailStt();
      XElement GetSMTPSettings(string valSmtpServer);
      bool InsertDefaultRecord();
      bool SendHtmlMail(string valSenderName, string valMailFrom, string valTo, string valSubject, string valHtmlBody, string valCC, string valBcc, string[] valAttachmentFiles, bool valIsHighImportance, bool valIsNotificationOnSuccess, string valhost, int valPort, string valUserName, string valPassword, bool valSSL, int valTimeout, bool valDecryptPassword);
      bool SendPlainTextMail(string valSenderName, string valMailFrom, string valTo, string valSubject, string valTextBody, string valCC, string valBcc, bool valIsHighImportance, bool valIsNotificationOnSuccess, string valhost, int valPort, string valUserName, string valPassword, bool valSSL, int valTimeout, bool valDecryptPassword);
      bool CheckSMTPConfiguration(string valNameFrom, string valMailFrom, string valReplyTo, string valSubject, string valHtmlBody, string valTextBody, string valNote, string[] valAttachmentPathArray, bool valIsHtml, bool valIsNotifitionWithOutput, string valhost, int valPort, XElement valCredentials, bool valEnableSSL, int valTimeOut);
      bool CheckSMTPConfiguration(string valNameFrom, string valMailFrom, string valReplyTo, string valSubject, string valHtmlBody, string valTextBody, string valNote, string[] valAttachmentPathArray, bool valIsHtml, bool valIsNotifitionWithOutput, string valhost, int valPort, string credentials, string valPassword, bool valEnableSSL, int valTimeOut);
   }
}
