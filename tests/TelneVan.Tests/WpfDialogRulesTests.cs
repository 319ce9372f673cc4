using System;
using System.Data;
using System.IO;
using TelneVan.Backup;
using TelneVan.DB;
using TelneVan.Protection;
using Xunit;

namespace TelneVan.Tests
{
    // The non-UI rules under the WPF dialogs of 004 (which cannot load under Mono), tested through the 001 classes
    // those dialogs hand on to: the special-key check (LibValidateKeyViewModel.KeyIsValid = 001 LibProNum with seed 7),
    // the restructure lock file (LibRestructureDbViewModel -> 001 LibLockFile) and the restore version check
    // (001 LibRestore, the restore that LibRestoreViewModel hands on to).
    public class WpfDialogRulesTests : IDisposable
    {
        private readonly string mRoot = Path.Combine(Path.GetTempPath(), "WpfDialogRulesTests" + Guid.NewGuid().ToString("N")) + "/";

        public WpfDialogRulesTests()
        {
            Directory.CreateDirectory(mRoot);
        }

        public void Dispose()
        {
            Directory.Delete(mRoot, true);
        }

        [Fact]
        public void TheSpecialKeyDialogRefusesAWrongKey()
        {
            Assert.NotEqual("1234", new LibProNum().DesEncriptaSoloNumerico("1234", 7));   // the serial typed as its key
        }

        [Fact]
        public void TheRestructureLockFileExistsOnlyWhileTheRestructureRuns()
        {
            LibLockFile lockFile = new LibLockFile(mRoot);
            string lockFileName = lockFile.LockingFileNameWithPath(LibLockFile.eLockFileType.ProcRestructureDB);
            Assert.True(lockFile.CreateLockFileOfRestructureDB());
            Assert.True(File.Exists(lockFileName));
            Assert.True(lockFile.DeleteLockFileOfRestructureDB());
            Assert.False(File.Exists(lockFileName));
        }

        [Fact]
        public void ALockFileLeftByAnEarlierRunIsDeleted()
        {
            string lockFileName = new LibLockFile(mRoot).LockingFileNameWithPath(LibLockFile.eLockFileType.ProcRestructureDB);
            File.WriteAllText(lockFileName, "");
            Assert.True(new LibLockFile(mRoot).DeleteLockFileOfRestructureDB());
            Assert.False(File.Exists(lockFileName));
        }

        [Fact]
        public void ABackUpOfTheSameProgramAndOfAnOlderDataBaseVersionCanBeRestored()
        {
            WriteVersionTable("LIB", "2.4");
            Assert.True(LibRestore.VersionInformationAppliesForRestoringData("LIB", "2.5"));
        }

        private void WriteVersionTable(string valInitials, string valDbVersion)
        {
            LibRestore.TempFolder = mRoot;
            DataSet data = new DataSet();
            DataTable table = data.Tables.Add("IG" + valInitials + "_Version");
            table.Columns.Add("InitialsOfProgram", typeof(string));
            table.Columns.Add("DataBaseCurrentVersion", typeof(string));
            table.Rows.Add(valInitials, valDbVersion);
            data.WriteXml(LibRestore.PathAndFileNameForTable(table.TableName), XmlWriteMode.WriteSchema);
        }
    }
}
