/*
 * Runs the settings business components against a new database for each test. Library parameters
 * are deleted, stored again as defaults, modified, read back and then copied into the shared
 * static parameters. Notification settings are saved and read by user name. Mail settings are
 * stored, read back as XML and used to send through a local SMTP server, whose received .eml files
 * are decoded and searched. Decoded and QuotedPrintable undo MIME encodings, so the assertions
 * match the text whichever transfer encoding the mail client used.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Text;
using System.Xml.Linq;
using TelneVan.Aos.Base;
using TelneVan.Aos.Brl.Settings;
using TelneVan.Aos.Ccl.SendMailStt;
using TelneVan.Aos.Ccl.Settings;
using TelneVan.Base;
using TelneVan.DefGen;
using Xunit;

namespace TelneVan.Tests
{
    // The settings business components of 011 (002's Brl.Settings) against the SQL Server stand-in: the library
    // parameters (001's table, read through ParametersLibGET), the users' notification settings, and the mail settings,
    // whose stored server and credentials send a message to the SMTP stand-in test.sh starts (TELNEVAN_TEST_SMTP_*).
    [Collection("Database")]
    public class SettingsTests
    {
        /// <summary>
        /// Gives each test its own database, named "Stt" plus a GUID in "N" form (32 hex digits, no
        /// hyphens), so tests in the shared Database collection never read each other's rows.
        /// Program info is set first, then the connection is opened, and the settings tables are
        /// created only after that.
        /// </summary>
        private static void NewDatabaseWithSettingsTables()
        {
            LibDefGen.InitializeProgramInfo(LibProduct.GetInitialsLibreria(), "1.00", "0801", new DateTime(2008, 5, 19), "10:00", "", "Venezuela", 0);
            DbFixture.Connect("Stt" + Guid.NewGuid().ToString("N"));
            LibSettingsDal.CreateTables();
        }

        /// <summary>
        /// Builds parameter XML holding a single integer parameter, used as the key of the GET
        /// procedures, as in Key("Secuencial", 1).
        /// </summary>
        private static StringBuilder Key(string name, int value)
        {
            LibGpParams parameters = new LibGpParams();
            parameters.AddInInteger(name, value);
            return parameters.Get();
        }

        /// <summary>
        /// Falls back to port 2525 when TELNEVAN_TEST_SMTP_PORT is unset; a non-numeric value makes
        /// int.Parse throw.
        /// </summary>
        private static int SmtpPort
        {
            get { return int.Parse(Environment.GetEnvironmentVariable("TELNEVAN_TEST_SMTP_PORT") ?? "2525"); }
        }

        private static string[] ReceivedMessages()
        {
            string folder = Environment.GetEnvironmentVariable("TELNEVAN_TEST_SMTP_DATA");
            // Fails the test with a readable message instead of letting Directory.GetFiles throw
            // on a null path.
            Assert.False(string.IsNullOrEmpty(folder), "TELNEVAN_TEST_SMTP_DATA is not set (test.sh starts the SMTP stand-in)");
            // Returns every message in the folder, including those from earlier sends, so callers
            // pick theirs by a unique subject.
            return Directory.GetFiles(folder, "*.eml").Select(File.ReadAllText).ToArray();
        }

        [Fact]
        public void ParametersAreStoredAndReadBackAndBecomeTheCurrentOnes()
        {
            NewDatabaseWithSettingsTables();
            // 001's table is created with its default record; without one, InsertDefaultRecord stores it again.
            LibParametersLibNav parameters = new LibParametersLibNav();
            // Single fails unless exactly one record with Secuencial 1 exists after the tables are
            // created.
            ParametersLib created = parameters.GetData(eProcessMessageType.SpName, "ParametersLibGET", Key("Secuencial", 1)).Single();
            // The record is deleted so that InsertDefaultRecord is tested on an empty table, and
            // the next line proves the table is empty.
            Assert.True(parameters.DoAction(new List<ParametersLib> { created }, eAccionSR.Eliminar).Success);
            Assert.Empty(parameters.GetData(eProcessMessageType.SpName, "ParametersLibGET", Key("Secuencial", 1)));

            Assert.True(parameters.InsertDefaultRecord());
            ParametersLib stored = parameters.GetData(eProcessMessageType.SpName, "ParametersLibGET", Key("Secuencial", 1)).Single();
            // The default record has automatic backup turned on, with 7 days between backups.
            Assert.True(stored.UseAutomaticBackupOfDatabaseAsBool);
            Assert.Equal(7, stored.DaysBetweenEachBackup);

            stored.UseAutomaticBackupOfDatabaseAsBool = false;
            stored.DaysBetweenEachBackup = 15;
            stored.CompressionModeAsEnum = eCompressionType.Zip;
            stored.BackupTypeAsEnum = eBackUpType.Incremental;
            stored.ChooseLastUsedCompanyAsBool = true;
            stored.CertifiedCompany = "CIA-01";
            stored.OverwriteRestoreErrorLogAsEnum = eOverwriteRestoreErrorLog.Si;
            Assert.True(parameters.DoAction(new List<ParametersLib> { stored }, eAccionSR.Modificar).Success);

            // Reads through the Restricted message type rather than SpName, so this second read
            // path is also checked for every modified field.
            ParametersLib read = parameters.GetData(eProcessMessageType.Restricted, "ParametersLibGET", Key("Secuencial", 1)).Single();
            Assert.False(read.UseAutomaticBackupOfDatabaseAsBool);
            Assert.Equal(15, read.DaysBetweenEachBackup);
            Assert.Equal(eCompressionType.Zip, read.CompressionModeAsEnum);
            Assert.Equal(eBackUpType.Incremental, read.BackupTypeAsEnum);
            Assert.True(read.ChooseLastUsedCompanyAsBool);
            Assert.Equal("CIA-01", read.CertifiedCompany);
            Assert.Equal(eOverwriteRestoreErrorLog.Si, read.OverwriteRestoreErrorLogAsEnum);

            // ChooseCurrent copies the stored record into the static LibParametersLib, which is
            // why the values false and 15 appear there.
            Assert.True(parameters.ChooseCurrent());
            Assert.False(TelneVan.CommonModules.LibParametersLib.UseAutomaticBackupOfDatabase);
            Assert.Equal(15, TelneVan.CommonModules.LibParametersLib.DaysBetweenEachBackup);
        }

        [Fact]
        public void NotificationSettingsAreKeptPerUser()
        {
            NewDatabaseWithSettingsTables();
            LibNotificationSttNav notifications = new LibNotificationSttNav();
            // Before any save, a user has no notification record, and the lookup returns null.
            Assert.Null(notifications.GetByUserNameGUser("ANA"));

            NotificationStt ana = new NotificationStt { UserNameGUser = "ANA", IsAcceptedExperienceProgramAsBool = true };
            NotificationStt luis = new NotificationStt { UserNameGUser = "LUIS", IsEnableEmergingNotificationsAsBool = true };
            // Modificar is used for the first save of each user, and the test expects it to create
            // the record.
            Assert.True(notifications.DoAction(new List<NotificationStt> { ana }, eAccionSR.Modificar).Success);
            Assert.True(notifications.DoAction(new List<NotificationStt> { luis }, eAccionSR.Modificar).Success);
            // The record is read again before the second change, so that it carries the
            // Consecutivo the database assigned.
            ana = notifications.GetByUserNameGUser("ANA");
            ana.IsAcceptedExperienceProgramAsBool = false;
            ana.IsEnableEmergingNotificationsAsBool = true;
            Assert.True(notifications.DoAction(new List<NotificationStt> { ana }, eAccionSR.Modificar).Success);

            NotificationStt readAna = notifications.GetByUserNameGUser("ANA");
            NotificationStt readLuis = notifications.GetByUserNameGUser("LUIS");
            Assert.False(readAna.IsAcceptedExperienceProgramAsBool);
            Assert.True(readAna.IsEnableEmergingNotificationsAsBool);
            Assert.True(readLuis.IsEnableEmergingNotificationsAsBool);
            // Different Consecutivo values show that each user got a row of their own, not a
            // shared one.
            Assert.NotEqual(readAna.Consecutivo, readLuis.Consecutivo);
        }

        [Fact]
        public void AnAddressWhoseDomainEndsInALongNameIsValid()
        {
            // A domain whose last label is longer than three letters must still pass the address
            // check.
            Assert.True(new TelneVan.Aos.Uil.Settings.LibSendMailSttIpl().IsValidEmailAddress("ana.perez@empresa.travel"));
        }

        [Fact]
        public void MailIsSentToTheServerOfTheStoredSettings()
        {
            NewDatabaseWithSettingsTables();
            LibSendMailSttNav mail = new LibSendMailSttNav();
            ILibSendMailSttPdn pdn = mail;
            // With no record stored yet, GetSendMailStt returns an element with no children.
            Assert.Empty(pdn.GetSendMailStt().Elements());
            Assert.True(pdn.InsertDefaultRecord());

            // Reads the default record through QuerySpecific, keyed by Consecutivo 1; the default
            // already has the user agreement accepted.
            SendMailStt settings = mail.GetData(eProcessMessageType.QuerySpecific, "SendMailSttGET", Key("Consecutivo", 1)).Single();
            Assert.True(settings.IsUserAgreementAcceptedAsBool);
            settings.Host = "127.0.0.1";
            settings.Port = SmtpPort.ToString();
            settings.SenderSourceAsEnum = eOrigenRemitenteDeCorreo.PorUsuario;
            settings.SenderAddress = "ventas@empresa.example";
            settings.SenderPtp = "clave secreta";
            settings.DeseaGuardarLaclaveAsBool = true;
            // Saves the settings with Actualizar, pointing them at the local SMTP server on the
            // port from SmtpPort.
            Assert.True(mail.DoAction(new List<SendMailStt> { settings }, eAccionSR.Actualizar).Success);

            // What LibSendMail reads: the password as stored (encrypted), the method and the sender source in its words.
            XElement stored = pdn.GetSendMailStt();
            string password = LibXml.GetPropertyString(stored, "SenderPtp");
            Assert.False(string.IsNullOrEmpty(password));
            Assert.NotEqual("clave secreta", password);
            // The XML read back must not expose the plain password, and it must give the method
            // and the sender source as text, not as enum values.
            Assert.Equal("smtp", LibXml.GetPropertyString(stored, "DeliveryMethod"));
            Assert.Equal("Correo único", LibXml.GetPropertyString(stored, "SenderSource"));
            // Stored again as read (a screen that did not touch the password), the password stays as it was.
            SendMailStt read = mail.GetData(eProcessMessageType.SpName, "SendMailSttGET", Key("Consecutivo", 1)).Single();
            read.ReceiveCopyAsBool = true;
            Assert.True(mail.DoAction(new List<SendMailStt> { read }, eAccionSR.Modificar).Success);
            Assert.Equal(password, LibXml.GetPropertyString(pdn.GetSendMailStt(), "SenderPtp"));
            // Boolean settings come back as "S"; LibConvert.SNToBool below reads UseSSLTLS in the
            // same form.
            Assert.Equal("S", LibXml.GetPropertyString(pdn.GetSendMailStt(), "ReceiveCopy"));

            // The GUID makes the subject unique, so Single can find this run's message among all
            // the files in the folder.
            string subject = "Factura " + Guid.NewGuid().ToString("N");
            // Every server argument is taken from the stored XML: Port and TimeOut are converted
            // with LibConvert.ToInt, and the password is passed exactly as it was read back.
            Assert.True(pdn.SendHtmlMail("Ventas", LibXml.GetPropertyString(stored, "SenderAddress"), "cliente@destino.example", subject, "<b>Adjunto su factura</b>",
                "", "copia@empresa.example", null, true, false, LibXml.GetPropertyString(stored, "Host"), LibConvert.ToInt(LibXml.GetPropertyString(stored, "Port")),
                LibXml.GetPropertyString(stored, "SenderAddress"), password, LibConvert.SNToBool(LibXml.GetPropertyString(stored, "UseSSLTLS")),
                LibConvert.ToInt(LibXml.GetPropertyString(stored, "TimeOut")), true));

            // The subject is searched in decoded text, because the client may write it as an
            // encoded-word header.
            string message = ReceivedMessages().Single(m => Decoded(m).Contains(subject));
            Assert.Contains("X-Sender: ventas@empresa.example", message);
            Assert.Contains("X-Receiver: cliente@destino.example", message);
            // The copy address has to show up as a receiver of its own, next to the main
            // recipient.
            Assert.Contains("X-Receiver: copia@empresa.example", message);
            // The body may have been sent as base64 or quoted-printable, so it is matched only
            // after decoding.
            Assert.Contains("<b>Adjunto su factura</b>", Decoded(message));
        }

        [Fact]
        public void TheSettingsTestSendsToTheSenderAndReportsAServerThatDoesNotAnswer()
        {
            ILibSendMailSttPdn pdn = new LibSendMailSttNav();
            string subject = "Validación " + Guid.NewGuid().ToString("N");
            // The validation mail goes to the sender address itself, so the only receiver expected
            // is the same address.
            bool sent = pdn.CheckSMTPConfiguration(
                valNameFrom: "Ana", valMailFrom: "ana@empresa.example", valReplyTo: "ana@empresa.example", valSubject: subject,
                valHtmlBody: "Saludos", valTextBody: "", valNote: "", valAttachmentPathArray: null, valIsHtml: true, valIsNotifitionWithOutput: true,
                valhost: "127.0.0.1", valPort: SmtpPort, credentials: "ana@empresa.example", valPassword: "clave", valEnableSSL: false, valTimeOut: 30);
            Assert.True(sent);
            string message = ReceivedMessages().Single(m => Decoded(m).Contains(subject));
            Assert.Contains("X-Receiver: ana@empresa.example", message);

            // This overload takes the credentials as GpData/GpResult XML, with SenderAddress and
            // SenderPtp elements.
            XElement credentials = new XElement("GpData", new XElement("GpResult", new XElement("SenderAddress", "ana@empresa.example"), new XElement("SenderPtp", "clave")));
            // Port 1 on the loopback address is used as a server that does not answer, and the
            // test expects an SmtpException rather than a false result.
            Assert.Throws<SmtpException>(() => pdn.CheckSMTPConfiguration(
                valNameFrom: "Ana", valMailFrom: "ana@empresa.example", valReplyTo: "ana@empresa.example", valSubject: subject,
                valHtmlBody: "Saludos", valTextBody: "", valNote: "", valAttachmentPathArray: null, valIsHtml: true, valIsNotifitionWithOutput: true,
                valhost: "127.0.0.1", valPort: 1, valCredentials: credentials, valEnableSSL: false, valTimeOut: 5));
        }

        // The message with its MIME encodings undone (encoded-word headers, base64 and quoted-printable parts), so that
        // the tests find the texts whatever encoding the mail client chose.
        private static string Decoded(string message)
        {
            // Matches encoded words of the form =?charset?B|Q?text?=. B text is decoded from
            // base64, and Q text has underscores turned into spaces before quoted-printable
            // decoding, both in the declared charset.
            string result = System.Text.RegularExpressions.Regex.Replace(message, @"=\?([^?]+)\?([BbQq])\?([^?]*)\?=", m =>
                m.Groups[2].Value.ToUpperInvariant() == "B"
                    ? Encoding.GetEncoding(m.Groups[1].Value).GetString(Convert.FromBase64String(m.Groups[3].Value))
                    : QuotedPrintable(m.Groups[3].Value.Replace('_', ' '), Encoding.GetEncoding(m.Groups[1].Value)));
            // Splits the raw message, not the header-decoded result. Part 0 is everything before
            // the first Content-Transfer-Encoding header, so the loop starts at 1.
            string[] parts = message.Split(new[] { "Content-Transfer-Encoding: " }, StringSplitOptions.None);
            for (int i = 1; i < parts.Length; i++)
            {
                int bodyStart = parts[i].IndexOf("\r\n\r\n", StringComparison.Ordinal);
                // A part with no blank line after its header has no body to decode and is skipped.
                if (bodyStart < 0)
                {
                    continue;
                }
                // The body ends at the next blank line or at the next MIME boundary line, which
                // starts with "\r\n--".
                string body = parts[i].Substring(bodyStart + 4).Split(new[] { "\r\n\r\n", "\r\n--" }, StringSplitOptions.None)[0];
                if (parts[i].StartsWith("base64", StringComparison.OrdinalIgnoreCase))
                {
                    // Base64 lines are joined before decoding. The text is always read as UTF-8,
                    // whatever charset the part declares.
                    result += "\n" + Encoding.UTF8.GetString(Convert.FromBase64String(body.Replace("\r\n", "")));
                }
                else if (parts[i].StartsWith("quoted-printable", StringComparison.OrdinalIgnoreCase))
                {
                    // Soft line breaks ("=" at the end of a line) are removed first, so escapes
                    // split across lines join up again.
                    result += "\n" + QuotedPrintable(body.Replace("=\r\n", ""), Encoding.UTF8);
                }
            }
            // The decoded bodies are appended to the header-decoded message, so text that was
            // never encoded can still be found.
            return result;
        }

        /// <summary>
        /// Turns each "=XX" escape into the byte with that hex value, for example "=C3" into 0xC3.
        /// The bytes are collected before decoding, so a multi-byte character written as several
        /// escapes comes back as one character.
        /// </summary>
        private static string QuotedPrintable(string text, Encoding encoding)
        {
            List<byte> bytes = new List<byte>();
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '=' && i + 2 < text.Length)
                {
                    bytes.Add(Convert.ToByte(text.Substring(i + 1, 2), 16));
                    i += 2;
                }
                else
                {
                    // Any other character is encoded with the same encoding, so it mixes correctly
                    // with the bytes from escapes.
                    bytes.AddRange(encoding.GetBytes(text[i].ToString()));
                }
            }
            return encoding.GetString(bytes.ToArray());
        }
    }
}
