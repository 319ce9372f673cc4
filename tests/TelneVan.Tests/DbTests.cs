/*
 * Exercises the database layer against a live SQL Server catalog opened through DbFixture.Connect,
 * which resets the static LibDb connection each time, so the "Database" collection keeps these
 * tests from running in parallel with the other database classes. Each test passes its own catalog
 * name to CreateLotTable, which builds a Lote table with a numeric key, a text column and a date
 * column. The tests cover the schema queries, the adapter-based insert, update, find and delete
 * cycle, and how a duplicate key is classified.
 */
using System;
using System.Data;
using TelneVan.Base;
using TelneVan.DB;
using Xunit;

namespace TelneVan.Tests
{
    // 001's own database code (QAdvDb, QAdvSql, LibConnection, LibDataAdapter) against the SQL Server stand-in.
    [Collection("Database")]
    public class DbTests
    {
        private static QAdvDb CreateLotTable(string catalog)
        {
            QAdvDb db = DbFixture.Connect(catalog);
            db.Execute(LibDb.Sql.CreateTable("Lote") + " (Consecutivo" + LibDb.Sql.NumericTypeForDb(10, 0) + " CONSTRAINT nnLoteConsec NOT NULL, "
                + "Descripcion" + LibDb.Sql.VarCharTypeForDb(30) + ", Fecha" + LibDb.Sql.DateTypeForDb() + ")");
            // The key is added after the table exists; the duplicate-key test depends on it to
            // make the second insert fail.
            db.AddPrimaryKey("Lote", "Consecutivo");
            return db;
        }

        [Fact]
        public void TableCreatedWithItsKeysIsSeen()
        {
            QAdvDb db = CreateLotTable("DbTestsSchema");
            db.AddColumnString("Lote", "Estado", 1, "", "A");
            Assert.True(db.TableExists("Lote"));
            Assert.True(db.ColumnExists("Lote", "Estado"));
            // A column that was never added must read as missing, so ColumnExists cannot simply
            // answer true for any name.
            Assert.False(db.ColumnExists("Lote", "NoExiste"));
            Assert.True(db.TableHasPrimaryKey("Lote"));
        }

        [Fact]
        public void RecordIsInsertedUpdatedFoundAndDeletedThroughTheDataAdapter()
        {
            QAdvDb db = CreateLotTable("DbTestsRecords");
            // The adapter's SELECT decides which rows the data set holds; insert, update and
            // delete below go back through this same adapter.
            IDbDataAdapter adapter = db.InitDataAdapter("SELECT * FROM Lote WHERE Consecutivo = 1");
            DataSet data = db.OpenDataSet("Lote", adapter, true);
            DataRow row = data.Tables[0].NewRow();
            row["Consecutivo"] = 1;
            row["Descripcion"] = "Primero";
            row["Fecha"] = new DateTime(2008, 5, 19);
            Assert.True(db.InsertRecord(adapter, data, row));

            // Only the in-memory row changes here; UpdateRecord writes it and reports through
            // hadChanges that there were pending changes.
            data.Tables[0].Rows[0]["Descripcion"] = "Cambiado";
            bool hadChanges;
            Assert.True(db.UpdateRecord(adapter, data, out hadChanges));
            Assert.True(hadChanges);

            // The search uses "CAMBIADO" while the stored text is "Cambiado", so the single match
            // requires the comparison to ignore case.
            data = db.OpenDataSet("Lote", db.InitDataAdapter("SELECT * FROM Lote WHERE Descripcion = " + LibDb.Sql.ToSqlValue("CAMBIADO")));
            Assert.Single(data.Tables[0].Rows);
            // 19 May is a day above 12, so a day/month swap against the fixture's "dd/MM/yyyy"
            // format could not read back as this date.
            Assert.Equal(new DateTime(2008, 5, 19), (DateTime)data.Tables[0].Rows[0]["Fecha"]);

            adapter = db.InitDataAdapter("SELECT * FROM Lote WHERE Consecutivo = 1");
            data = db.OpenDataSet("Lote", adapter);
            Assert.True(db.DeleteRecord(adapter, data, data.Tables[0].Rows[0]));
            Assert.Empty(db.OpenDataSet("Lote", db.InitDataAdapter("SELECT * FROM Lote")).Tables[0].Rows);
        }

        [Fact]
        public void DuplicateKeyIsAPrimaryKeyViolation()
        {
            QAdvDb db = CreateLotTable("DbTestsDuplicate");
            db.Execute("INSERT INTO Lote (Consecutivo, Descripcion) VALUES (7, " + LibDb.Sql.ToSqlValue("Uno") + ")");
            // Record.Exception captures the failure so it can be classified instead of ending the
            // test.
            Exception error = Record.Exception(() => db.Execute("INSERT INTO Lote (Consecutivo, Descripcion) VALUES (7, " + LibDb.Sql.ToSqlValue("Dos") + ")"));
            Assert.True(LibError.IsPrimaryKeyViolation(error));
        }
    }
}
