using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using TelneVan.CommonModules;
using TelneVan.DB;
using TelneVan.DefGen;
using TelneVan.Lib;
using Xunit;

namespace TelneVan.Tests
{
    // The WinForms start (TelneVanLib) against the SQL Server stand-in, run as a user would run the scheduled backup:
    // InitializeApplication creates the database's tables (the printer models from the .rst files shipped with the program)
    // and the default user JEFE, then the backup is written into the folder typed (its name has a space).
    [Collection("Database")]
    public class StartTests
    {
        [Fact]
        public void ScheduledBackupStartCreatesTablesJefeAndTheBackup()
        {
            string backupDir = Path.Combine(Path.GetTempPath(), "TelneVanStartTest", "mis respaldos");
            if (Directory.Exists(backupDir))
            {
                Directory.Delete(backupDir, true);
            }
            Directory.CreateDirectory(backupDir);
            string exe = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "TelneVanLib.exe");
            string ini = Path.Combine(Path.GetDirectoryName(exe), "LIBDB.INI");
            File.WriteAllText(ini, Regex.Replace(File.ReadAllText(ini), "(?m)^SERVIDOR=[^\r\n]*", "SERVIDOR=" + DbFixture.Server));
            using (Process start = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" \"RESPALDARENELDIRECTORIO=" + backupDir + "\"")
            {
                UseShellExecute = false,
                RedirectStandardError = true,
                WorkingDirectory = Path.GetDirectoryName(exe),
            }))
            {
                string errors = start.StandardError.ReadToEnd();
                Assert.True(start.WaitForExit(180000));
                Assert.True(start.ExitCode == 0, errors);
            }

            QAdvDb db = DbFixture.Connect("LIBDB");
            Assert.True(db.TableExists("IGLIB_GUser"));
            Assert.True(db.TableExists("IGLIB_VersionLib"));
            // The custom-report security under the name its navigator reads after login.
            Assert.True(db.TableExists("IGLIB_UserReportSecurity"));
            Assert.Equal(1, (int)db.ExecuteScalar("SELECT COUNT(*) FROM IGLIB_GUser WHERE UserName = 'JEFE'"));
            Assert.NotEmpty(Directory.GetFiles(backupDir, "*.zip"));
            Assert.Equal(2, (int)db.ExecuteScalar("SELECT COUNT(*) FROM IGLIB_PrinterModel"));
            Assert.Equal(52, (int)db.ExecuteScalar("SELECT COUNT(*) FROM IGLIB_PrinterCode"));
        }

        // Once the original reports are installed at start, the zip files of older versions beside the program are deleted
        // (LibVersionNav.UnzipReportsIfNeccesary asks and informs through message boxes, so the private step is called).
        [Fact]
        public void OlderReportZipFilesAreDeletedAndTheCurrentOneKept()
        {
            LibDefGen.InitializeProgramInfo(LibProduct.GetInitialsLibreria(), "1.0", "1.0", new DateTime(2024, 1, 1), "10:00", "", "Venezuela", 0);
            string older = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Reportes" + LibProduct.GetInitialsLibreria() + "_09.zip");
            string current = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Reportes" + LibProduct.GetInitialsLibreria() + "_10.zip");
            File.WriteAllText(older, "");
            File.WriteAllText(current, "");
            try
            {
                typeof(LibVersionNav).GetMethod("DeleteOlderReportZipFiles", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(new LibVersionNav(), null);
                Assert.False(File.Exists(older));
                Assert.True(File.Exists(current));
            }
            finally
            {
                File.Delete(older);
                File.Delete(current);
            }
        }

        // With the versions unchanged, a printing-format folder missing from the logic unit is restored from the program's
        // (run where the program folder ends in "/", as the program's does under Mono).
        [Fact]
        public void MissingPrintingFormatFolderIsRestoredWithTheVersionsUnchanged()
        {
            string shipped = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, LibWorkPaths.FolderNamePrintingFormat);
            string logicUnit = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(shipped);
            File.WriteAllText(Path.Combine(shipped, "Factura.ID"), "");
            AppDomain start = AppDomain.CreateDomain("Start", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + "/" });
            try
            {
                start.SetData("PrintingFormatDir", Path.Combine(logicUnit, LibWorkPaths.FolderNamePrintingFormat) + "/");
                start.DoCallBack(RestoreTheSharedFoldersWithTheVersionsUnchanged);
                Assert.True(File.Exists(Path.Combine(logicUnit, LibWorkPaths.FolderNamePrintingFormat, "Factura.ID")));
            }
            finally
            {
                AppDomain.Unload(start);
                Directory.Delete(shipped, true);
                if (Directory.Exists(logicUnit))
                {
                    Directory.Delete(logicUnit, true);
                }
            }
        }

        private static void RestoreTheSharedFoldersWithTheVersionsUnchanged()
        {
            LibDefGen.InitializeProgramInfo(LibProduct.GetInitialsLibreria(), "1.0", "1.0", new DateTime(2024, 1, 1), "10:00", "", "Venezuela", 0);
            LibWorkPaths.PrintingFormatDir = (string)AppDomain.CurrentDomain.GetData("PrintingFormatDir");
            new LibVersionNav().UnzipSharedFilesOrFoldersIfNeccesary(false, false);
        }

        // The library numbers its versions as its steps do (LibControlVersion, the latest UpgradeTo0801): the start
        // restructures a database whose library is older, and neither restructures nor refuses one at the latest step.
        [Theory]
        [InlineData("0700", true)]
        [InlineData("0801", false)]
        public void LibraryVersionOfTheDatabaseIsComparedWithTheLatestStep(string versionInDb, bool mustRestructure)
        {
            LibDefGen.InitializeProgramInfo(LibProduct.GetInitialsLibreria(), "1.0", "0801", new DateTime(2008, 5, 19), "08:00", "", "Venezuela", 0);
            DbFixture.Connect("VersionLib" + Guid.NewGuid().ToString("N"));
            LibVersionLibNav versionLib = new LibVersionLibNav();
            Assert.True(versionLib.CreateTable(false));
            LibDb.Db.Execute("UPDATE " + versionLib.GetTableName() + " SET CurrentVersion = '" + versionInDb + "'");
            bool exitApp = false;
            Assert.Empty(PrinterSettingsTests.MessagesShownWhile(() => Assert.True(versionLib.ReadVersionAndSetVarsToCheckIfItsUpToDate(ref exitApp, false))));
            Assert.Equal(mustRestructure, versionLib.MustReestDb);
            Assert.False(exitApp);
        }

        // After the start's path setup (LibProgramMain, private) each work path names the program folder once, and the
        // restructure's copy of the installation tables (LibVersionNav.CopyFolderOfTables, private) leaves them whole. Both
        // run where the program folder ends in "/", as the program's does under Mono.
        [Fact]
        public void CopyOfTheInstallationTablesAfterTheStartsPathSetupLeavesThemWhole()
        {
            string rst = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tablas", "RST", "PrinterCode.rst");
            long size = new FileInfo(rst).Length;
            AppDomain start = AppDomain.CreateDomain("Start", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + "/" });
            start.DoCallBack(CopyTheInstallationTablesAfterTheStartsPathSetup);
            string tablesDir = (string)start.GetData("TablesDir");
            AppDomain.Unload(start);
            Assert.DoesNotContain("/\\", tablesDir);
            Assert.Equal(size, new FileInfo(rst).Length);
        }

        private static void CopyTheInstallationTablesAfterTheStartsPathSetup()
        {
            LibDefGen.InitializeProgramInfo(LibProduct.GetInitialsLibreria(), "1.0", "0801", new DateTime(2008, 5, 19), "08:00", "", "Venezuela", 0);
            DbFixture.Connect("Paths" + Guid.NewGuid().ToString("N"));
            LibProgramMainLib program = new LibProgramMainLib();
            typeof(LibProgramMain).GetField("insInitialReadings", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(program, new LibFrmInitialReadings());
            typeof(LibProgramMain).GetMethod("InitializeConnectionDependentGlobalValues", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(program, new object[] { new LibDbConnect(LibProduct.GetInitialsLibreria()) });
            AppDomain.CurrentDomain.SetData("TablesDir", LibWorkPaths.TablesDir);
            typeof(LibVersionNav).GetMethod("CopyFolderOfTables", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(new LibVersionNav(), new object[] { true });
        }
    }
}
