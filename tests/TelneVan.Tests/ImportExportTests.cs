/*
 * Exports a table to a tab-delimited file and imports it back through the import dialog, which
 * runs on its own without a click. The rows read before and after are compared, and the result
 * file's count line is checked. TableModule is the application side the import calls:
 * InitNavigator opens an empty data set, DistributesFields copies one file line into a new row,
 * and AddRecord inserts that row. Each test gets its own temporary work folder and a fresh
 * catalog.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using TelneVan.Base;
using TelneVan.DataTransfering;
using TelneVan.DB;
using TelneVan.DefGen;
using Xunit;

namespace TelneVan.Tests
{
    // 001's export of a table to a delimited text file (LibImpExp) and its import back through the import dialog
    // (LibFrmImpExp, started without waiting for the user's click), against the SQL Server stand-in.
    [Collection("Database")]
    public class ImportExportTests : IDisposable
    {
        /// <summary>
        /// The trailing "/" lets the work paths below be built by plain concatenation.
        /// </summary>
        private readonly string mRoot = Path.Combine(Path.GetTempPath(), "ImportExportTests" + Guid.NewGuid().ToString("N")) + "/";

        // The application's side of an import/export (ILibImpExp, which no class of the program implements): what it
        // exports, and how a line of the file becomes a record of its table.
        private class TableModule : ILibImpExp
        {
            /// <summary>
            /// These fields are shared across calls, so the import must call InitNavigator before
            /// DistributesFields, and DistributesFields before each AddRecord.
            /// </summary>
            private IDbDataAdapter mAdapter;
            private DataSet mData;
            private DataRow mRecord;

            /// <summary>
            /// Ordering by Codigo keeps the file in the same order as the tables compared in
            /// AssertSameRows.
            /// </summary>
            public string SqlExport(string valTableName) { return "SELECT * FROM " + valTableName + " ORDER BY Codigo"; }
            public string ImportFileHeader(string valTableName) { return ""; }
            public LibCollRelatedStrings SqlDetailExport(string valBaseTableName) { return null; }
            public void InitNavigator(string valTableName)
            {
                // WHERE 1 = 0 loads the table's columns with no rows, giving the data table that
                // new rows are created from.
                mAdapter = LibDb.Db.InitDataAdapter("SELECT * FROM " + valTableName + " WHERE 1 = 0");
                mData = LibDb.Db.OpenDataSet(valTableName, mAdapter, true);
            }
            public DataTable GetDtNavigator(string valTableName) { return mData.Tables[0]; }
            public bool DistributesFields(DataRow valNavRow, DataRow valRow, string valTableName, int valLotConsecutive, ref string refErrorLine)
            {
                foreach (DataColumn column in valRow.Table.Columns)
                {
                    // Every field from the file arrives as text. An empty field becomes DBNull,
                    // which is how the null name and date of the second exported record come back
                    // null.
                    string value = (string)valRow[column];
                    if (value.Length == 0)
                        valNavRow[column.ColumnName] = DBNull.Value;
                    else if (valNavRow.Table.Columns[column.ColumnName].DataType == typeof(DateTime))
                        valNavRow[column.ColumnName] = LibConvert.ToDate(value);
                    else
                        valNavRow[column.ColumnName] = value;
                }
                // The filled row is kept for the AddRecord call that follows.
                mRecord = valNavRow;
                return true;
            }
            public bool AddRecord(string valTableName) { return LibDb.Db.InsertRecord(mAdapter, mData, mRecord); }
            public void DestroyNavigator(string valTableName) { }
        }

        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own work folder, and
        /// Dispose removes it.
        /// </summary>
        public ImportExportTests()
        {
            Directory.CreateDirectory(mRoot);
            LibDefGen.InitializeProgramInfo(LibProduct.GetInitialsLibreria(), "1.0", "1.0", new DateTime(2024, 1, 1), "10:00", "", "Venezuela", 0);
            LibDefGen.InitializeWorkPaths(mRoot + "data", mRoot + "lu", mRoot + "prog", LibProduct.GetInitialsLibreria());
        }

        public void Dispose()
        {
            Directory.Delete(mRoot, true);
        }

        private static QAdvDb ConnectWithTable(string valCatalog, string valTableName, string valColumns, string valPrimaryKey)
        {
            // Eight characters of a GUID keep each test's catalog name distinct.
            QAdvDb db = DbFixture.Connect(valCatalog + Guid.NewGuid().ToString("N").Substring(0, 8));
            db.Execute(LibDb.Sql.CreateTable(valTableName) + " (" + valColumns + ")");
            db.AddPrimaryKey(valTableName, valPrimaryKey);
            // The import dialog's lot table is created as well.
            Assert.True(new LibImportLotNav().CreateTable(false));
            return db;
        }

        private static void Insert(QAdvDb db, string valTableName, object[] valValues)
        {
            IDbDataAdapter adapter = db.InitDataAdapter("SELECT * FROM " + valTableName + " WHERE 1 = 0");
            DataSet data = db.OpenDataSet(valTableName, adapter, true);
            DataRow row = data.Tables[0].NewRow();
            // ItemArray assigns by position, so the values must follow the column order of the
            // CREATE TABLE.
            row.ItemArray = valValues;
            Assert.True(db.InsertRecord(adapter, data, row));
        }

        // Exports the table to the file the import dialog suggests (with its first delimiter, tab), empties the table and
        // imports the file back with the dialog; returns the rows before and after.
        private DataTable[] ExportEmptyAndImport(QAdvDb db, string valTableName)
        {
            string sql = "SELECT * FROM " + valTableName + " ORDER BY Codigo";
            DataTable exported = db.OpenResulsetAsTable(sql);
            TableModule module = new TableModule();
            // With StartProcessWithoutWaitForUserClick set, ShowDialog runs the import at once and
            // closes with its result.
            using (LibFrmImpExp import = new LibFrmImpExp("Clientes", valTableName, module, true) { StartProcessWithoutWaitForUserClick = true })
            {
                // The export writes to the file name the dialog already shows, so the import reads
                // the same file.
                string fileName = import.Controls.Find("txtFileName", true)[0].Text;
                Assert.True(new LibImpExp().Export(module, "Clientes", valTableName, fileName, LibEExportDelimiterType.ToDelimiter(eExportDelimiterType.Tab)));
                // The table is emptied so the imported rows do not collide with the originals on
                // the key.
                db.DeleteAllDataForTable(valTableName);
                Assert.Equal(DialogResult.OK, import.ShowDialog());
            }
            return new DataTable[] { exported, db.OpenResulsetAsTable(sql) };
        }

        private static void AssertSameRows(DataTable[] valBeforeAndAfter)
        {
            Assert.Equal(valBeforeAndAfter[0].Rows.Count, valBeforeAndAfter[1].Rows.Count);
            for (int i = 0; i < valBeforeAndAfter[0].Rows.Count; i++)
            {
                // Comparing ItemArrays checks every column's value, including DBNull for empty
                // fields.
                Assert.Equal(valBeforeAndAfter[0].Rows[i].ItemArray, valBeforeAndAfter[1].Rows[i].ItemArray);
            }
        }

        [Fact]
        public void TableExportedToADelimitedFileImportsBackWithTheSameRecords()
        {
            QAdvDb db = ConnectWithTable("ExportImport", "IGLIB_Cliente", "Codigo" + LibDb.Sql.NumericTypeForDb(10, 0) + " NOT NULL, Nombre" + LibDb.Sql.VarCharTypeForDb(30)
                + ", Fecha" + LibDb.Sql.DateTypeForDb() + ", Monto" + LibDb.Sql.NumericTypeForDb(12, 2), "Codigo");
            // The first record holds a non-ASCII name, a date and a decimal; the second holds
            // nulls and a negative amount.
            Insert(db, "IGLIB_Cliente", new object[] { 1, "Peña", new DateTime(2008, 5, 19), 12.5m });
            Insert(db, "IGLIB_Cliente", new object[] { 2, DBNull.Value, DBNull.Value, -3m });
            AssertSameRows(ExportEmptyAndImport(db, "IGLIB_Cliente"));
        }

        [Fact]
        public void ImportResultTellsHowManyRecordsWereSaved()
        {
            QAdvDb db = ConnectWithTable("ImportCount", "IGLIB_Cliente", "Codigo" + LibDb.Sql.NumericTypeForDb(10, 0) + " NOT NULL, Nombre" + LibDb.Sql.VarCharTypeForDb(30), "Codigo");
            Insert(db, "IGLIB_Cliente", new object[] { 1, "Uno" });
            Insert(db, "IGLIB_Cliente", new object[] { 2, "Dos" });
            ExportEmptyAndImport(db, "IGLIB_Cliente");
            // The result file is read with the system default encoding.
            Assert.Contains("Se grabaron un total de: 2 registros en la tabla 'IGLIB_Cliente'.", File.ReadAllLines(LibImportData.PathAndNameOfResultFile(), System.Text.Encoding.Default));
        }

        [Fact]
        public void RecordWhoseFirstFieldIsEmptyImportsBackWithItsFieldsInPlace()
        {
            // Referencia is the first column and is null, so the exported line begins with a
            // delimiter; the round trip shows the fields after it do not shift left.
            QAdvDb db = ConnectWithTable("ExportEmptyFirst", "IGLIB_Nota", "Referencia" + LibDb.Sql.VarCharTypeForDb(10) + ", Codigo" + LibDb.Sql.NumericTypeForDb(10, 0) + " NOT NULL, Texto"
                + LibDb.Sql.VarCharTypeForDb(30), "Codigo");
            Insert(db, "IGLIB_Nota", new object[] { DBNull.Value, 1, "Sin referencia" });
            AssertSameRows(ExportEmptyAndImport(db, "IGLIB_Nota"));
        }
    }
}
