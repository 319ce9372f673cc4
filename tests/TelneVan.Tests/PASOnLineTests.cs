/*
 * Checks the online support components end to end. For each test the service is started as a
 * separate dotnet process on its own temporary data folder, the program's external settings are
 * pointed at it, and a thread principal carrying the user name is set. A support request with an
 * attachment, plus the user's contact data, goes through the navigators and is then checked both
 * in the files the service writes and in the rows kept in the database. Notifications placed as
 * files in the service folder are synchronized into the database, searched per user and type, and
 * marked read, which also writes a receipt. Dispose undoes the principal and the settings, stops
 * the process and removes both folders.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using TelneVan.Aos.Base;
using TelneVan.Aos.Brl.PASOnLine;
using TelneVan.Aos.Ccl.PASOnLine;
using TelneVan.Base;
using TelneVan.DB;
using TelneVan.DefGen;
using Xunit;

namespace TelneVan.Tests
{
    // The online support business components (002 Brl.PASOnLine) against the SQL Server stand-in and the online support
    // stand-in (stubs/PASOnLine), which each test starts on its own data folder (port TELNEVAN_PAS_PORT, else 14355)
    // and points the program at through the application setting PASOnLineServiceUrl (external AppSettings.config).
    [Collection("Database")]
    public class PASOnLineTests : IDisposable
    {
        /// <summary>
        /// The service process, started in the constructor and killed in Dispose if it is still
        /// running.
        /// </summary>
        private readonly Process _Service;
        /// <summary>
        /// Temporary folder the service writes to, where tests also place files for it to read; it
        /// is deleted in Dispose.
        /// </summary>
        private readonly string _ServiceData;
        /// <summary>
        /// Temporary folder holding the external AppSettings file written in the constructor.
        /// </summary>
        private readonly string _ConfigDir;
        /// <summary>
        /// The thread principal in place before the test, restored in Dispose.
        /// </summary>
        private readonly IPrincipal _Principal;

        public PASOnLineTests()
        {
            // Sets ProgramInfo, which is read later for ProgramInitialsStr3 in the table names.
            LibDefGen.InitializeProgramInfo(LibProduct.GetInitialsLibreria(), "1.00", "0801", new DateTime(2008, 5, 19), "10:00", "", "Venezuela", 0);
            string port = Environment.GetEnvironmentVariable("TELNEVAN_PAS_PORT") ?? "14355";
            _ServiceData = CreateTempDir();
            _ConfigDir = CreateTempDir();
            // The service DLL is found from the repository root, so the service project must be
            // built in Debug for net10.0 before the tests run.
            string dll = Path.Combine(RepoRoot(), "stubs", "PASOnLine", "bin", "Debug", "net10.0", "PASOnLine.dll");
            ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + dll + "\" --port " + port + " --data \"" + _ServiceData + "\"");
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            _Service = Process.Start(info);
            // Waits for the first line the service writes and requires it to contain listening, so
            // the test goes on only once the service is ready. A null line, for example when the
            // process ends without output, fails the assertion instead of throwing.
            string line = _Service.StandardOutput.ReadLine();
            Assert.Contains("listening", line ?? "");
            // Writes the external settings with the service URL on the same port the process was
            // given, then makes the program read its settings from that folder.
            File.WriteAllText(LibAppConfig.ExternalAppSettingsFullPathAndName(_ConfigDir),
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><appSettings><add key=\"PASOnLineServiceUrl\" value=\"http://127.0.0.1:" + port + "/pasonline/\" /></appSettings></configuration>");
            LibAppConfig.SetExternalConfig(_ConfigDir);
            LibAppConfig.UseExternalConfig = true;
            _Principal = Thread.CurrentPrincipal;
            // Uses a custom identity whose user name is the one the tests use for the contact and
            // the notifications, with no roles.
            Thread.CurrentPrincipal = new CustomPrincipal(new CustomIdentity("JPEREZ", "Juan Pérez", "jperez@example.com", false), new List<CustomRole>());
        }

        public void Dispose()
        {
            // Undoes the constructor: first the principal and the settings, then the process and
            // the folders.
            Thread.CurrentPrincipal = _Principal;
            LibAppConfig.UseExternalConfig = false;
            LibAppConfig.ClearExternalConfigForCyretraCloud();
            // Kills the service only if it is still running, then waits up to five seconds for it
            // to end before its data folder is deleted.
            if (!_Service.HasExited)
            {
                _Service.Kill();
            }
            _Service.WaitForExit(5000);
            Directory.Delete(_ServiceData, true);
            Directory.Delete(_ConfigDir, true);
        }

        [Fact]
        public void SupportRequestWithAnAttachmentReachesTheServiceAndIsKept()
        {
            // Each test connects to its own catalog and creates the tables. It then empties the
            // three tables, named IG plus the three program initials plus the table name, so
            // earlier rows affect neither the results nor the ticket number.
            DbFixture.Connect("PASOnLineRequestTests");
            LibRequestSupportNav nav = new LibRequestSupportNav();
            Assert.True(nav.CreateTable());
            LibContactInformationNav contactNav = new LibContactInformationNav();
            Assert.True(contactNav.CreateTable());
            foreach (string table in new[] { "ContactInformation", "RequestSupport", "RequestSupportAttachedFile" })
            {
                LibDb.Db.Execute("DELETE FROM IG" + LibDefGen.ProgramInfo.ProgramInitialsStr3 + "_" + table);
            }
            ContactInformation contact = new ContactInformation() { UserName = "JPEREZ", FirstAndLastName = "Juan Pérez", Phone = "0212-5551234", Email = "jperez@example.com", IDFiscal = "J-12345678-9" };
            // Storing the contact with Modificar also reaches the service, which writes
            // contacts/<user>.xml holding the fiscal id.
            Assert.True(contactNav.DoAction(new List<ContactInformation>() { contact }, eAccionSR.Modificar).Success);
            Assert.Equal("0212-5551234", contactNav.GetContactInformationByUserName("JPEREZ").Phone);
            Assert.Contains("J-12345678-9", File.ReadAllText(Path.Combine(_ServiceData, "contacts", "JPEREZ.xml")));
            // While unavailable.txt exists in the data folder, the service reports itself closed,
            // and the file's text comes back as the Description read from Mensajes/Mensaje in the
            // response's Info XML. Deleting the file opens the service again.
            File.WriteAllText(Path.Combine(_ServiceData, "unavailable.txt"), "Servicio en mantenimiento");
            LibResponse closed = nav.ServiceAvailable();
            Assert.False(closed.Success);
            Assert.Equal("Servicio en mantenimiento", new LibXmlDataParse(closed.Info).GetAttributeValue("Mensajes", "Mensaje", "Description"));
            File.Delete(Path.Combine(_ServiceData, "unavailable.txt"));
            Assert.True(nav.ServiceAvailable().Success);

            // The attachment bytes include 0x00 and 0xFF, so the byte comparisons show the data
            // passes through the service and the database unchanged.
            byte[] bytes = new byte[] { 0x25, 0x50, 0x44, 0x46, 0x00, 0xFF, 0x10 };
            RequestSupport request = new RequestSupport() { Subject = "No imprime", Description = "El reporte sale en blanco.", ErrorInfo = "NullReferenceException" };
            request.DetailRequestSupportAttachedFile.Add(new RequestSupportAttachedFile() { Nombre = "reporte.pdf", DataTypeAsEnum = eArchivoAdjuntoDataType.PDF, Data = bytes });

            // Inserting sends the request and its attachment to the service and stores it. In this
            // new data folder the service gives it ticket number 1 and files it under requests/1.
            LibResponse sent = nav.DoAction(new List<RequestSupport>() { request }, eAccionSR.Insertar);

            Assert.True(sent.Success);
            Assert.Equal("1", request.TicketNumber);
            string folder = Path.Combine(_ServiceData, "requests", "1");
            Assert.Equal(bytes, File.ReadAllBytes(Path.Combine(folder, "reporte.pdf")));
            string stored = File.ReadAllText(Path.Combine(folder, "request.xml"));
            Assert.Contains("JPEREZ", stored);
            Assert.Contains("El reporte sale en blanco.", stored);
            Assert.Contains("jperez@example.com", stored);
            // Reads the request back by its Consecutivo through RequestSupportGET together with
            // its attachment detail, so the name, type and bytes are compared too.
            LibGpParams key = new LibGpParams();
            key.AddInInteger("Consecutivo", request.Consecutivo);
            RequestSupport kept = nav.GetData(eProcessMessageType.SpName, "RequestSupportGET", key.Get(), true).Single();
            Assert.Equal("No imprime", kept.Subject);
            Assert.Equal("1", kept.TicketNumber);
            RequestSupportAttachedFile file = kept.DetailRequestSupportAttachedFile.Single();
            Assert.Equal("reporte.pdf", file.Nombre);
            Assert.Equal(eArchivoAdjuntoDataType.PDF, file.DataTypeAsEnum);
            Assert.Equal(bytes, file.Data);
        }

        [Fact]
        public void NotificationsAreFetchedStoredAndMarkedRead()
        {
            // This test likewise connects to its own catalog, creates the tables and empties them
            // before starting.
            DbFixture.Connect("PASOnLineNotificationTests");
            LibNotificationNav nav = new LibNotificationNav();
            Assert.True(nav.CreateTable());
            Assert.True(new LibNotificationSynchManagementNav().CreateTable());
            foreach (string table in new[] { "Notification", "NotificationDetReadByUser", "NotificationSynchManagement" })
            {
                LibDb.Db.Execute("DELETE FROM IG" + LibDefGen.ProgramInfo.ProgramInitialsStr3 + "_" + table);
            }
            // Places three notifications as files for the service. N-1 is a balloon with no user
            // and an expiration far ahead, N-2 a center notification for the current user, and N-3
            // one for another user.
            Directory.CreateDirectory(Path.Combine(_ServiceData, "notifications"));
            File.WriteAllText(Path.Combine(_ServiceData, "notifications", "n1.xml"),
                "<Notification ID=\"N-1\" Type=\"Balloon\" SentDateAndTime=\"2026-01-10T09:30:00\" ExpirationDate=\"2099-12-31T00:00:00\">Actualice a la versión 2.1</Notification>");
            File.WriteAllText(Path.Combine(_ServiceData, "notifications", "n2.xml"),
                "<Notification ID=\"N-2\" Type=\"TraditionalCenter\" SentDateAndTime=\"2026-01-11T10:00:00\" UserName=\"JPEREZ\">Su consulta fue atendida</Notification>");
            File.WriteAllText(Path.Combine(_ServiceData, "notifications", "n3.xml"),
                "<Notification ID=\"N-3\" Type=\"TraditionalCenter\" SentDateAndTime=\"2026-01-11T11:00:00\" UserName=\"OTRO\">Para otro usuario</Notification>");

            // Synchronizing twice must still succeed without adding copies, since each search
            // below expects a single unread notification.
            Assert.True(nav.SynchronizeInfo(false, "JPEREZ", eNotificacionFrequencySynchronization.Hours).Success);
            Assert.True(nav.SynchronizeInfo(false, "JPEREZ", eNotificacionFrequencySynchronization.Hours).Success);

            // Each search returns the user's unread notifications of one type. N-1 is the only
            // balloon, and N-3 does not appear because it belongs to another user.
            List<Notification> mustRead = nav.SearchUnReadByGUserForUser("JPEREZ", eNotificationType.Balloon);
            Notification notification = Assert.Single(mustRead);
            Assert.Equal("N-1", notification.ID);
            Assert.Equal("Actualice a la versión 2.1", notification.NotificationMessage);
            Assert.Equal(new DateTime(2026, 1, 10, 9, 30, 0), notification.SentDateAndTime);
            Assert.Equal("N-2", Assert.Single(nav.SearchUnReadByGUserForUser("JPEREZ", eNotificationType.TraditionalCenter)).ID);
            // The synchronization records this machine's name and a time within five minutes of
            // now.
            NotificationSynchManagement synch = new LibNotificationSynchManagementNav().GetData(eProcessMessageType.SpName, "NotificationSynchManagementGET", null).Single();
            Assert.Equal(Environment.MachineName, synch.MachineName);
            Assert.True((DateTime.Now - synch.SynchDateAndTime).TotalMinutes < 5);

            // Marking N-1 read with the reader's name and phone sends a receipt, which the service
            // stores as receipts/N-1-<user>.xml. UpdateTypeBallon is then called with N-2's id.
            nav.UpdateTypeReadRequired(notification, "Juan Pérez", "0212-5551234");
            nav.UpdateTypeBallon("N-2");

            Assert.Empty(nav.SearchUnReadByGUserForUser("JPEREZ", eNotificationType.Balloon));
            Assert.Empty(nav.SearchUnReadByGUserForUser("JPEREZ", eNotificationType.TraditionalCenter));
            // Read marks are per user: another user still has the balloon notification unread.
            Assert.Single(nav.SearchUnReadByGUserForUser("MARIA", eNotificationType.Balloon));
            string receipt = File.ReadAllText(Path.Combine(_ServiceData, "receipts", "N-1-JPEREZ.xml"));
            Assert.Contains("0212-5551234", receipt);
            // Reading N-1 back by ID shows the receipt flag set and a single read detail holding
            // the current user's name and full name.
            LibGpParams key = new LibGpParams();
            key.AddInString("ID", "N-1", 50);
            Notification kept = nav.GetData(eProcessMessageType.SpName, "NotificationGET", key.Get(), true).Single();
            Assert.True(kept.ReceiptSentAsBool);
            NotificationDetReadByUser read = Assert.Single(kept.DetailNotificationDetReadByUser);
            Assert.Equal("JPEREZ", read.UserNameGUser);
            Assert.Equal("Juan Pérez", read.FirstAndLastNameGUser);
        }

        private static string CreateTempDir()
        {
            // Each call creates a new folder under the temp path, named with a GUID, so runs never
            // share data.
            string dir = Path.Combine(Path.GetTempPath(), "pasonline-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        private static string RepoRoot()
        {
            // Walks up from the test binaries' folder to the first folder holding TelneVan.slnx.
            // If none holds it, dir ends as null and dir.FullName throws.
            DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "TelneVan.slnx")))
            {
                dir = dir.Parent;
            }
            return dir.FullName;
        }
    }
}
