/*
 * The mail settings business component: reads and stores the single mail settings record
 * (Consecutivo 1) and sends mail through System.Net.Mail to the SMTP server the settings name.
 * The password is stored encrypted with 001's LibEncrypt, under the key the settings screen
 * (SendMailSttViewModel.DesCrypt) decrypts it with; it is kept only when the user asks to keep it.
 * A record that comes back with the password as it is stored (a screen that did not edit it) keeps
 * it; any other password is taken as typed and encrypted.
 * GetSendMailStt gives the record in the words LibSendMail reads: the delivery method as "smtp" or
 * "outlook" and the sender source as its text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using TelneVan.Aos.Base;
using TelneVan.Aos.Ccl.SendMailStt;
using TelneVan.Aos.Ccl.Settings;

namespace TelneVan.Aos.Brl.Settings {
   /// <summary>
   /// Holds no state besides the constant key. Each call builds its own parameters, reads and SMTP
   /// client, so one instance can serve any number of calls.
   /// </summary>
   public class LibSendMailSttNav : ILibBusinessComponentWithSearch<IList<SendMailStt>, IList<SendMailStt>>, ILibSendMailSttPdn {
      // The same key as SendMailSttViewModel.DesCrypt.
      private const string PasswordKey = "ENCRYPTION_KEY_PLACEHOLDER";

      #region ILibBusinessComponentWithSearch
      /// <summary>
      /// Each record is handled on its own, and Success is the AND of every step. One failed record
      /// makes the whole response false, while the records after it are still processed. The stored
      /// password is read first for each record because Params compares the incoming SenderPtp with
      /// it.
      /// </summary>
      public LibResponse DoAction(IList<SendMailStt> refRecord, eAccionSR valAction, object valExtended = null) {
         LibResponse vResult = new LibResponse();
         vResult.Success = true;
         foreach (SendMailStt vRecord in refRecord) {
            // Reads the row with the record's own Consecutivo. When no row exists, vStoredPtp
            // stays null, so any incoming password other than null is taken as typed and
            // encrypted.
            SendMailStt vStored = GetData(eProcessMessageType.SpName, "SendMailSttGET", RecordParams(vRecord.Consecutivo)).FirstOrDefault();
            string vStoredPtp = vStored == null ? null : vStored.SenderPtp;
            if (valAction == eAccionSR.Eliminar) {
               // A delete counts as success only when at least one row was removed, so deleting a
               // record that is already gone makes the response false.
               vResult.Success &= LibSettingsDal.Execute("DELETE FROM " + LibSettingsDal.SendMailSttTable() + " WHERE Consecutivo = @Consecutivo", Params(vRecord, vStoredPtp)) > 0;
            } else if (valAction == eAccionSR.Insertar) {
               // An explicit insert does not look for an existing row first; the outcome of a
               // duplicate Consecutivo is left to the table's primary key.
               vResult.Success &= Insert(vRecord, vStoredPtp);
            } else if (Update(vRecord, vStoredPtp) == 0) {
               vResult.Success &= Insert(vRecord, vStoredPtp);
            }
         }
         return vResult;
      }

      /// <summary>
      /// The message is run as a stored procedure name through LibSettingsDal.ExecuteProcedure,
      /// whatever valType says. The parameter list supplies both the argument names and their
      /// values, and each returned row becomes one SendMailStt.
      /// </summary>
      public IList<SendMailStt> GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valXmlParamsExpression) {
         return ToList(LibSettingsDal.ExecuteProcedure(valProcessMessage, valXmlParamsExpression));
      }

      /// <summary>
      /// Maps each GpResult row to a record, column by column. A missing column is read as empty
      /// text rather than failing, and a missing date becomes today (see LibSettingsDal.Date).
      /// </summary>
      private IList<SendMailStt> ToList(XmlDocument valDocument) {
         List<SendMailStt> vResult = new List<SendMailStt>();
         foreach (XmlNode vRow in LibSettingsDal.Rows(valDocument)) {
            SendMailStt vRecord = new SendMailStt();
            vRecord.Consecutivo = LibSettingsDal.Int(vRow, "Consecutivo");
            vRecord.IsUserAgreementAcceptedAsBool = LibSettingsDal.Bool(vRow, "IsUserAgreementAccepted");
            vRecord.DeliveryMethodAsEnum = (eMecanismoDeEnvioDeCorreo)LibSettingsDal.Enum(vRow, "DeliveryMethod");
            vRecord.Host = LibSettingsDal.Text(vRow, "Host");
            vRecord.Port = LibSettingsDal.Text(vRow, "Port");
            vRecord.UseSSLTLSAsBool = LibSettingsDal.Bool(vRow, "UseSSLTLS");
            vRecord.SenderSourceAsEnum = (eOrigenRemitenteDeCorreo)LibSettingsDal.Enum(vRow, "SenderSource");
            vRecord.SenderAddress = LibSettingsDal.Text(vRow, "SenderAddress");
            // SenderPtp stays in its stored, encrypted form. It is decrypted only when a send is
            // asked to do so with valDecryptPassword.
            vRecord.SenderPtp = LibSettingsDal.Text(vRow, "SenderPtp");
            vRecord.DeseaGuardarLaclaveAsBool = LibSettingsDal.Bool(vRow, "DeseaGuardarLaclave");
            vRecord.ReceiveCopyAsBool = LibSettingsDal.Bool(vRow, "ReceiveCopy");
            vRecord.TimeOut = LibSettingsDal.Int(vRow, "TimeOut");
            vRecord.Retries = LibSettingsDal.Int(vRow, "Retries");
            vRecord.NombreOperador = LibSettingsDal.Text(vRow, "NombreOperador");
            vRecord.FechaUltimaModificacion = LibSettingsDal.Date(vRow, "FechaUltimaModificacion");
            vResult.Add(vRecord);
         }
         return vResult;
      }

      public bool CanBeChoosen(IList<SendMailStt> valRecord, eAccionSR valAction) {
         // No action is refused for the mail settings.
         return true;
      }

      public bool GetDataFromModule(string valModule, ref XmlDocument refXmlDocument, StringBuilder valXmlParamsExpression) {
         return LibSettingsDal.ToDocument(ToList(LibSettingsDal.SelectAll(LibSettingsDal.SendMailSttTable())), ref refXmlDocument);
      }
      #endregion

      #region ILibSendMailSttPdn
      /// <summary>
      /// Always returns a GpData element. When record 1 does not exist, that element is empty with
      /// no GpResult child, so readers must expect an empty answer.
      /// </summary>
      public XElement GetSendMailStt() {
         XElement vResult = new XElement(LibDalProp.GpData);
         SendMailStt vRecord = GetData(eProcessMessageType.SpName, "SendMailSttGET", CurrentRecordParams()).FirstOrDefault();
         if (vRecord != null) {
            // Flags go out as LibConvert.BoolToSN text, and SenderPtp goes out still encrypted, as
            // stored. For example, DeliveryMethodAsEnum Outlook gives "outlook", and any other
            // value gives "smtp".
            vResult.Add(new XElement(LibDalProp.GpResult,
               new XElement("IsUserAgreementAccepted", LibConvert.BoolToSN(vRecord.IsUserAgreementAcceptedAsBool)),
               new XElement("DeliveryMethod", vRecord.DeliveryMethodAsEnum == eMecanismoDeEnvioDeCorreo.Outlook ? "outlook" : "smtp"),
               new XElement("Host", vRecord.Host),
               new XElement("Port", vRecord.Port),
               new XElement("UseSSLTLS", LibConvert.BoolToSN(vRecord.UseSSLTLSAsBool)),
               new XElement("SenderSource", vRecord.SenderSourceAsEnum.GetDescription()),
               new XElement("SenderAddress", vRecord.SenderAddress),
               new XElement("SenderPtp", vRecord.SenderPtp),
               new XElement("TimeOut", vRecord.TimeOut),
               new XElement("Retries", vRecord.Retries),
               new XElement("ReceiveCopy", LibConvert.BoolToSN(vRecord.ReceiveCopyAsBool))));
         }
         return vResult;
      }

      /// <summary>
      /// The server, port and SSL use a provider recommends, for the provider's name (eServidorSmtp).
      /// </summary>
      public XElement GetSMTPSettings(string valSmtpServer) {
         string vHost;
         // The provider name is compared, with LibString.S1IsEqualToS2, against the eServidorSmtp
         // member names.
         if (LibString.S1IsEqualToS2(valSmtpServer, eServidorSmtp.Google.ToString())) {
            vHost = "smtp.gmail.com";
         } else if (LibString.S1IsEqualToS2(valSmtpServer, eServidorSmtp.Yahoo.ToString())) {
            vHost = "smtp.mail.yahoo.com";
         } else if (LibString.S1IsEqualToS2(valSmtpServer, eServidorSmtp.Microsoft.ToString())) {
            vHost = "smtp.live.com";
         } else {
            // An unknown or empty provider name gives null rather than an empty GpData, so callers
            // must check for null.
            return null;
         }
         // Every known provider gets port 587 with SSL on; only the host differs. The element
         // names here (host, Puerto, UsaSSL) are not the stored record's names (Host, Port,
         // UseSSLTLS).
         return new XElement(LibDalProp.GpData,
            new XElement(LibDalProp.GpResult,
               new XElement("host", vHost),
               new XElement("Puerto", "587"),
               new XElement("UsaSSL", LibConvert.BoolToSN(true))));
      }

      /// <summary>
      /// Stores the record a user gets once the usage agreement is accepted, unless one exists.
      /// </summary>
      public bool InsertDefaultRecord() {
         // An existing record 1 is left as it is and counts as success, so the call can be
         // repeated.
         if (GetData(eProcessMessageType.SpName, "SendMailSttGET", CurrentRecordParams()).Count > 0) {
            return true;
         }
         SendMailStt vRecord = new SendMailStt();
         // Only the time-out, the retries, the agreement flag and the operator are set; everything
         // else keeps the type's defaults until the settings screen fills it in. The 30 is in
         // seconds, and Send turns it into 30000 ms.
         vRecord.TimeOut = 30;
         vRecord.Retries = 3;
         vRecord.IsUserAgreementAcceptedAsBool = true;
         vRecord.NombreOperador = LibCurrentUser.UserName;
         // No row exists yet, so there is no stored password to compare the record's password
         // with.
         return Insert(vRecord, null);
      }

      /// <summary>
      /// The sender address also becomes the Reply-To. The password is decrypted with the settings
      /// key only when valDecryptPassword is set. Address, attachment and SMTP failures propagate
      /// as exceptions, so true means the send completed.
      /// </summary>
      public bool SendHtmlMail(string valSenderName, string valMailFrom, string valTo, string valSubject, string valHtmlBody, string valCC, string valBcc, string[] valAttachmentFiles, bool valIsHighImportance, bool valIsNotificationOnSuccess, string valhost, int valPort, string valUserName, string valPassword, bool valSSL, int valTimeout, bool valDecryptPassword) {
         // Disposing the message after the send also releases its attachments and their file
         // handles.
         using (MailMessage vMessage = CreateMessage(valSenderName, valMailFrom, valTo, valMailFrom, valSubject, valHtmlBody, true, valCC, valBcc, valAttachmentFiles, valIsHighImportance, valIsNotificationOnSuccess)) {
            Send(vMessage, valhost, valPort, valUserName, valDecryptPassword ? Decrypt(valPassword) : valPassword, valSSL, valTimeout);
         }
         return true;
      }

      /// <summary>
      /// Follows the same path as SendHtmlMail, with a plain-text body and no attachments.
      /// </summary>
      public bool SendPlainTextMail(string valSenderName, string valMailFrom, string valTo, string valSubject, string valTextBody, string valCC, string valBcc, bool valIsHighImportance, bool valIsNotificationOnSuccess, string valhost, int valPort, string valUserName, string valPassword, bool valSSL, int valTimeout, bool valDecryptPassword) {
         using (MailMessage vMessage = CreateMessage(valSenderName, valMailFrom, valTo, valMailFrom, valSubject, valTextBody, false, valCC, valBcc, null, valIsHighImportance, valIsNotificationOnSuccess)) {
            Send(vMessage, valhost, valPort, valUserName, valDecryptPassword ? Decrypt(valPassword) : valPassword, valSSL, valTimeout);
         }
         return true;
      }

      /// <summary>
      /// The test of the settings: a message from the sender to itself, with the credentials as the
      /// user gave them (GpData/GpResult/SenderAddress, SenderPtp).
      /// </summary>
      public bool CheckSMTPConfiguration(string valNameFrom, string valMailFrom, string valReplyTo, string valSubject, string valHtmlBody, string valTextBody, string valNote, string[] valAttachmentPathArray, bool valIsHtml, bool valIsNotifitionWithOutput, string valhost, int valPort, XElement valCredentials, bool valEnableSSL, int valTimeOut) {
         // The credentials are read from the XElement and handed to the string overload as given,
         // with no decryption.
         string vUser = LibXml.GetPropertyString(valCredentials, "SenderAddress");
         string vPassword = LibXml.GetPropertyString(valCredentials, "SenderPtp");
         return CheckSMTPConfiguration(valNameFrom, valMailFrom, valReplyTo, valSubject, valHtmlBody, valTextBody, valNote, valAttachmentPathArray, valIsHtml, valIsNotifitionWithOutput, valhost, valPort, vUser, vPassword, valEnableSSL, valTimeOut);
      }

      /// <summary>
      /// With valIsNotifitionWithOutput the failure reaches the caller as the SmtpException (the
      /// screens tell the user its status); without it the answer is only false.
      /// </summary>
      public bool CheckSMTPConfiguration(string valNameFrom, string valMailFrom, string valReplyTo, string valSubject, string valHtmlBody, string valTextBody, string valNote, string[] valAttachmentPathArray, bool valIsHtml, bool valIsNotifitionWithOutput, string valhost, int valPort, string credentials, string valPassword, bool valEnableSSL, int valTimeOut) {
         // Example of the note: for an HTML test with note "x", the body gets "<br/>x" appended;
         // for a text test it gets a newline and "x".
         string vBody = valIsHtml ? valHtmlBody : valTextBody;
         if (!LibString.IsNullOrEmpty(valNote)) {
            vBody += (valIsHtml ? "<br/>" : Environment.NewLine) + valNote;
         }
         try {
            // The sender is also the only recipient, and valReplyTo sets the Reply-To. The test
            // message has no copies, no high priority and no delivery notice.
            using (MailMessage vMessage = CreateMessage(valNameFrom, valMailFrom, valMailFrom, valReplyTo, valSubject, vBody, valIsHtml, string.Empty, string.Empty, valAttachmentPathArray, false, false)) {
               Send(vMessage, valhost, valPort, credentials, valPassword, valEnableSSL, valTimeOut);
            }
         } catch (SmtpException) {
            if (valIsNotifitionWithOutput) {
               // The bare throw keeps the original exception and its stack trace.
               throw;
            }
            return false;
         }
         return true;
      }
      #endregion

      /// <summary>
      /// Returns true only when a row was written. Every column comes from Params, including the
      /// password rule.
      /// </summary>
      private bool Insert(SendMailStt valRecord, string valStoredPtp) {
         return LibSettingsDal.Execute("INSERT INTO " + LibSettingsDal.SendMailSttTable()
            + " (Consecutivo, IsUserAgreementAccepted, DeliveryMethod, Host, Port, UseSSLTLS, SenderSource, SenderAddress, SenderPtp, DeseaGuardarLaclave, ReceiveCopy, TimeOut, Retries, NombreOperador, FechaUltimaModificacion)"
            + " VALUES (@Consecutivo, @IsUserAgreementAccepted, @DeliveryMethod, @Host, @Port, @UseSSLTLS, @SenderSource, @SenderAddress, @SenderPtp, @DeseaGuardarLaclave, @ReceiveCopy, @TimeOut, @Retries, @NombreOperador, @FechaUltimaModificacion)", Params(valRecord, valStoredPtp)) > 0;
      }

      /// <summary>
      /// Returns the affected row count rather than a flag, so DoAction can tell a missing row (0)
      /// from a done update and fall back to Insert.
      /// </summary>
      private int Update(SendMailStt valRecord, string valStoredPtp) {
         return LibSettingsDal.Execute("UPDATE " + LibSettingsDal.SendMailSttTable()
            + " SET IsUserAgreementAccepted = @IsUserAgreementAccepted, DeliveryMethod = @DeliveryMethod, Host = @Host, Port = @Port, UseSSLTLS = @UseSSLTLS, SenderSource = @SenderSource, SenderAddress = @SenderAddress, SenderPtp = @SenderPtp, DeseaGuardarLaclave = @DeseaGuardarLaclave, ReceiveCopy = @ReceiveCopy, TimeOut = @TimeOut, Retries = @Retries, NombreOperador = @NombreOperador, FechaUltimaModificacion = @FechaUltimaModificacion"
            + " WHERE Consecutivo = @Consecutivo", Params(valRecord, valStoredPtp));
      }

      /// <summary>
      /// The text lengths given here match the column sizes in LibSettingsDal.CreateTables (100,
      /// 10, 255 and 10 characters).
      /// </summary>
      private LibGpParams Params(SendMailStt valRecord, string valStoredPtp) {
         LibGpParams vResult = new LibGpParams();
         vResult.AddInInteger("Consecutivo", valRecord.Consecutivo);
         vResult.AddInString("IsUserAgreementAccepted", LibConvert.BoolToSN(valRecord.IsUserAgreementAcceptedAsBool), 1);
         vResult.AddInString("DeliveryMethod", LibConvert.EnumToDbValue((int)valRecord.DeliveryMethodAsEnum), 1);
         vResult.AddInString("Host", valRecord.Host, 100);
         vResult.AddInString("Port", valRecord.Port, 10);
         vResult.AddInString("UseSSLTLS", LibConvert.BoolToSN(valRecord.UseSSLTLSAsBool), 1);
         vResult.AddInString("SenderSource", LibConvert.EnumToDbValue((int)valRecord.SenderSourceAsEnum), 1);
         vResult.AddInString("SenderAddress", valRecord.SenderAddress, 100);
         // If the user does not want the password kept, empty text is stored. If the incoming
         // value equals the stored one, it is written back unchanged, so an encrypted value is not
         // encrypted twice. Otherwise it is taken as typed and encrypted. For example, a screen
         // that leaves the stored value untouched keeps it as it was, while a newly typed value is
         // stored as Encrypt of that value.
         vResult.AddInString("SenderPtp", !valRecord.DeseaGuardarLaclaveAsBool ? string.Empty : valRecord.SenderPtp == valStoredPtp ? valStoredPtp : Encrypt(valRecord.SenderPtp), 255);
         vResult.AddInString("DeseaGuardarLaclave", LibConvert.BoolToSN(valRecord.DeseaGuardarLaclaveAsBool), 1);
         vResult.AddInString("ReceiveCopy", LibConvert.BoolToSN(valRecord.ReceiveCopyAsBool), 1);
         vResult.AddInInteger("TimeOut", valRecord.TimeOut);
         vResult.AddInInteger("Retries", valRecord.Retries);
         vResult.AddInString("NombreOperador", valRecord.NombreOperador, 10);
         // The record's own date is written, not the current one, and DateParam drops its time.
         vResult.AddInString("FechaUltimaModificacion", LibSettingsDal.DateParam(valRecord.FechaUltimaModificacion), 0);
         return vResult;
      }

      private StringBuilder CurrentRecordParams() {
         // The settings are a single record, and this always asks for Consecutivo 1.
         return RecordParams(1);
      }

      private StringBuilder RecordParams(int valConsecutivo) {
         LibGpParams vResult = new LibGpParams();
         vResult.AddInInteger("Consecutivo", valConsecutivo);
         return vResult.Get();
      }

      private MailMessage CreateMessage(string valSenderName, string valMailFrom, string valTo, string valReplyTo, string valSubject, string valBody, bool valIsHtml, string valCC, string valBcc, string[] valAttachmentFiles, bool valIsHighImportance, bool valIsNotificationOnSuccess) {
         MailMessage vResult = new MailMessage();
         // An empty sender name shows the address itself as the display name. MailAddress throws
         // on a malformed address, before anything is sent.
         vResult.From = new MailAddress(valMailFrom, LibString.IsNullOrEmpty(valSenderName) ? valMailFrom : valSenderName);
         AddAddresses(vResult.To, valTo);
         AddAddresses(vResult.CC, valCC);
         AddAddresses(vResult.Bcc, valBcc);
         if (!LibString.IsNullOrEmpty(valReplyTo)) {
            vResult.ReplyToList.Add(valReplyTo);
         }
         vResult.Subject = valSubject;
         vResult.Body = valBody;
         vResult.IsBodyHtml = valIsHtml;
         // UTF-8 for both body and subject keeps non-ASCII text, such as accented letters, intact.
         vResult.BodyEncoding = Encoding.UTF8;
         vResult.SubjectEncoding = Encoding.UTF8;
         if (valIsHighImportance) {
            vResult.Priority = MailPriority.High;
         }
         if (valIsNotificationOnSuccess) {
            // Asks the server for a delivery status notice when delivery succeeds.
            vResult.DeliveryNotificationOptions = DeliveryNotificationOptions.OnSuccess;
         }
         if (valAttachmentFiles != null) {
            // Blank entries are skipped and each path is trimmed. Attachment opens the file when
            // it is created, so a missing file fails here rather than at send time.
            foreach (string vFile in valAttachmentFiles.Where(f => !LibString.IsNullOrEmpty(f, true))) {
               vResult.Attachments.Add(new Attachment(vFile.Trim()));
            }
         }
         return vResult;
      }

      private static void AddAddresses(MailAddressCollection refAddresses, string valAddresses) {
         if (LibString.IsNullOrEmpty(valAddresses, true)) {
            return;
         }
         foreach (string vAddress in valAddresses.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries)) {
            if (!LibString.IsNullOrEmpty(vAddress, true)) {
               refAddresses.Add(vAddress.Trim());
            }
         }
      }

      /// <summary>
      /// Sends through the SMTP server; the time-out is in seconds.
      /// </summary>
      private static void Send(MailMessage valMessage, string valhost, int valPort, string valUserName, string valPassword, bool valSSL, int valTimeout) {
         using (SmtpClient vClient = new SmtpClient(valhost, valPort)) {
            // Always delivers over the network, never to a pickup directory.
            vClient.DeliveryMethod = SmtpDeliveryMethod.Network;
            vClient.EnableSsl = valSSL;
            // For example, 30 becomes 30000 ms. Zero or a negative value keeps SmtpClient's own
            // default of 100 seconds.
            if (valTimeout > 0) {
               vClient.Timeout = valTimeout * 1000;
            }
            // Without a user name no credentials are set, and the client's own default credential
            // setting stays.
            if (!LibString.IsNullOrEmpty(valUserName)) {
               vClient.UseDefaultCredentials = false;
               vClient.Credentials = new NetworkCredential(valUserName, valPassword);
            }
            // The send is synchronous and throws SmtpException on server or time-out errors, which
            // CheckSMTPConfiguration relies on.
            vClient.Send(valMessage);
         }
      }

      private static string Encrypt(string valPassword) {
         // Null or empty input gives empty text, so an unset password is stored as empty text
         // rather than as ciphertext.
         return LibString.IsNullOrEmpty(valPassword) ? string.Empty : new LibEncrypt().EncryptText(valPassword, PasswordKey);
      }

      private static string Decrypt(string valPassword) {
         // Uses the same key as Encrypt, so only values stored through Params can be turned back
         // here.
         return LibString.IsNullOrEmpty(valPassword) ? string.Empty : new LibEncrypt().DecryptText(valPassword, PasswordKey);
      }
   }
}
