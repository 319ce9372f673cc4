/*
 * Runs a full backup and restore cycle on real catalogs. A client table is created and filled in
 * one new catalog, and LibBackUp zips the program tables. A second new catalog then gets the same
 * table with a conflicting row, and the restore form reads the zip into it. The constructor sets
 * the global program info and work paths under a unique temporary root, and every backup path
 * comes from those settings. Dispose deletes that root. Catalog names get a random suffix so that
 * repeated runs do not meet earlier data.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TelneVan.Backup;
using TelneVan.DB;
using TelneVan.DbAdo;
using TelneVan.DefGen;
using Xunit;

namespace TelneVan.Tests
{
    // 001's backup (LibBackUp: every program table saved as <table>.rst and zipped) and restore (LibFrmBackUp, as
    // LibBackUpMenu opens it: the zip read back into .rst files and their rows written into their tables) against the
    // SQL Server stand-in, with the library's own initials.
    [Collection("Database")]
    public class BackupRestoreTests : IDisposable
    {
        /// <summary>
        /// A new GUID for each test instance keeps the folders of different runs apart. The
        /// trailing slash lets subfolder names be appended directly.
        /// </summary>
        private readonly string mRoot = Path.Combine(Path.GetTempPath(), "BackupRestoreTests" + Guid.NewGuid().ToString("N")) + "/";

        public BackupRestoreTests()
        {
            Directory.CreateDirectory(mRoot + "prog");
            // Both initializations use the library's initials, and the backup and restore calls
            // below receive the same initials.
            LibDefGen.InitializeProgramInfo(LibProduct.GetInitialsLibreria(), "1.0", "1.0", new DateTime(2024, 1, 1), "10:00", "", "Venezuela", 0);
            LibDefGen.InitializeWorkPaths(mRoot + "data", mRoot + "lu", mRoot + "prog", LibProduct.GetInitialsLibreria());
        }

        public void Dispose()
        {
            Directory.Delete(mRoot, true);
        }

        private static QAdvDb ConnectWithClientTable(string valCatalog)
        {
            QAdvDb db = DbFixture.Connect(valCatalog);
            // The database info is registered again for each catalog just connected, so the backup
            // or restore that follows works on that catalog.
            LibDefGen.InitializeDataBaseInfo(valCatalog, DbFixture.Server, eDataBaseType.DbSqlServer);
            // Column types come from LibDb.Sql so the statement matches the database type set just
            // above.
            db.Execute(LibDb.Sql.CreateTable("IGLIB_Cliente") + " (Codigo" + LibDb.Sql.NumericTypeForDb(10, 0) + " NOT NULL, Nombre" + LibDb.Sql.VarCharTypeForDb(30)
                + ", Fecha" + LibDb.Sql.DateTypeForDb() + ", Monto" + LibDb.Sql.NumericTypeForDb(12, 2) + ")");
            // Codigo is the key, and the target's row with code 1 shares it with a backed-up row.
            db.AddPrimaryKey("IGLIB_Cliente", "Codigo");
            return db;
        }

        private static void InsertClient(QAdvDb db, object[] valValues)
        {
            // The WHERE 1 = 0 query returns the table's columns but no rows, so NewRow gets the
            // right shape without loading any data.
            IDbDataAdapter adapter = db.InitDataAdapter("SELECT * FROM IGLIB_Cliente WHERE 1 = 0");
            DataSet data = db.OpenDataSet("IGLIB_Cliente", adapter, true);
            DataRow row = data.Tables[0].NewRow();
            // Values go in column order: Codigo, Nombre, Fecha, Monto.
            row.ItemArray = valValues;
            Assert.True(db.InsertRecord(adapter, data, row));
        }

        private static DataTable Clients(QAdvDb db)
        {
            // Ordering by Codigo lets the source and target tables be compared row by row.
            return db.OpenResulsetAsTable("SELECT * FROM IGLIB_Cliente ORDER BY Codigo");
        }

        private static string Suffix()
        {
            return Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        // The restore as a user runs it: the backup file typed in, <Leer Respaldo>, <Restaurar Datos>; its question is
        // answered Yes and its messages are closed.
        private static void RestoreWithTheForm(string valZipFileName)
        {
            using (LibFrmBackUp form = new LibFrmBackUp())
            using (Timer answer = new Timer { Interval = 200 })
            {
                form.InitLookAndFeelForRestore(null, LibWorkPaths.ProgramDir, LibWorkPaths.LogicUnitDir);
                form.Show();
                form.Controls.Find("txtFileName", true)[0].Text = valZipFileName;
                Button continueButton = (Button)form.Controls.Find("btnContinue", true)[0];
                // The first click reads the backup, and the second click below restores it.
                continueButton.PerformClick();
                // On each tick, every open form other than the restore form is treated as a
                // question or message and closed with Yes. This answers the confirmation and
                // dismisses the later messages while the second click runs.
                answer.Tick += (sender, e) =>
                {
                    foreach (Form message in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList())
                    {
                        message.DialogResult = DialogResult.Yes;
                    }
                };
                // The timer is started before the second click. Modal dialogs keep the message
                // loop running, so its ticks fire while the click waits on them.
                answer.Start();
                continueButton.PerformClick();
            }
        }

        [Fact]
        public void TablesBackedUpToAZipAreRestoredOverTheRecordsOfTheDatabase()
        {
            QAdvDb db = ConnectWithClientTable("BackupSource" + Suffix());
            InsertClient(db, new object[] { 1, "Peña", new DateTime(2008, 5, 19), 12.5m });
            // Null name and date and a negative amount check that such values survive the round
            // trip.
            InsertClient(db, new object[] { 2, DBNull.Value, DBNull.Value, -3m });
            DataTable backedUp = Clients(db);
            string zipFileName;
            // zipFileName receives the path of the written zip, which the restore uses later.
            Assert.True(LibBackUp.ExecuteAutomaticBackup(LibWorkPaths.ProgramDir, LibWorkPaths.AutomaticBackUpDir(false), LibProduct.GetInitialsLibreria(), out zipFileName));

            // db now points at a second catalog, so the result is read from the restored target
            // and not from the source.
            db = ConnectWithClientTable("BackupTarget" + Suffix());
            InsertClient(db, new object[] { 1, "Otro", DBNull.Value, 0m });   // replaced by the one of the backup
            RestoreWithTheForm(zipFileName);

            DataTable result = Clients(db);
            Assert.Equal(backedUp.Rows.Count, result.Rows.Count);
            for (int i = 0; i < backedUp.Rows.Count; i++)
            {
                // Whole rows are compared, including DBNull fields and decimal amounts.
                Assert.Equal(backedUp.Rows[i].ItemArray, result.Rows[i].ItemArray);
            }
        }

        [Fact]
        public void ScheduledBackupWritesItsLogInANewFolder()
        {
            ConnectWithClientTable("BackupScheduled" + Suffix());
            string logFolder = mRoot + "log/nueva";
            // The log folder does not exist yet, so the backup has to create it.
            Assert.True(LibBackUp.ExecuteProgrammedBackup(LibWorkPaths.ProgramDir, LibWorkPaths.AutomaticBackUpDir(false), logFolder, LibProduct.GetInitialsLibreria()));
            // The log is named after the initials, and one run is expected to leave exactly two
            // lines in it.
            Assert.Equal(2, File.ReadAllLines(Path.Combine(logFolder, LibProduct.GetInitialsLibreria() + "_RespaldoProgramado.log")).Length);
        }
    }
}
