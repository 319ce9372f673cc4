/*
 * Checks how the printer model navigator loads, walks and searches its records. Each test builds a
 * new database holding three models, then works on a new, empty navigator, so only what a fill or
 * search call loads is seen. Browsing calls move a row index passed by ref and load the row
 * reached into Model, AppliesFor and CanPrintInTextMode. The searches cover a SQL where clause,
 * the key, a field with an extra clause, consecutives, the list SQL and list selection, and the
 * last test shows the key checks that keep a record out.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TelneVan.DefGen;
using TelneVan.Navigator;
using TelneVan.Reportes;
using Xunit;

namespace TelneVan.Tests
{
    // Search and browse of LibBaseNavigator over the printer models (LibPrinterModelNav) in the SQL Server stand-in:
    // the tables are created as LibPrinterModelNav.CreateTable creates them (PrinterSettingsTests.CreatePrinterTables)
    // and the records are stored through ClrRecord + fields + InsertRecord.
    [Collection("Database")]
    public class NavigatorTests
    {
        /// <summary>
        /// Each row holds the model, the AppliesFor text, and "S" or other text for
        /// CanPrintInTextMode. The rows are listed out of key order so the tests can show that
        /// results come back sorted by Model: ZZ GENERICA is second here but last when browsed.
        /// </summary>
        private static readonly string[,] Models =
        {
            { "EPSON LX-300", "Matriz de puntos", "S" },
            { "ZZ GENERICA", "Solo texto", "S" },
            { "HP LASERJET", "Laser", "N" },
        };

        /// <summary>
        /// Creates the tables in a new database whose name starts with "Nav" and inserts the Models
        /// rows, one navigator per row. If the insert refuses a row, its error text becomes the
        /// failure message. The navigator returned is new, so it holds no record until a test loads
        /// one.
        /// </summary>
        private static LibPrinterModelNav NewDatabaseWithPrinterModels()
        {
            PrinterSettingsTests.CreatePrinterTables("Nav");
            for (int i = 0; i < Models.GetLength(0); i++)
            {
                LibPrinterModelNav model = new LibPrinterModelNav();
                model.ClrRecord();
                model.Model = Models[i, 0];
                model.AppliesFor = Models[i, 1];
                // Only "S" maps to true, so HP LASERJET, stored with "N", does not print in text
                // mode.
                model.CanPrintInTextMode = Models[i, 2] == "S";
                string error;
                Assert.True(model.InsertRecord(out error), error);
            }
            return new LibPrinterModelNav();
        }

        [Fact]
        public void AllRecordsAreBrowsedInKeyOrder()
        {
            LibPrinterModelNav models = NewDatabaseWithPrinterModels();
            // A browse fill with an empty filter loads all three rows.
            models.InitAndFillDataSet(eAccionSR.Buscar, "");
            Assert.Equal(3, models.RowCount());

            // The index starts out of range at 5 to show that FirstRow sets it to 0 whatever it
            // held.
            int row = 5;
            Assert.True(models.FirstRow(ref row));
            Assert.Equal(0, row);
            Assert.True(models.IsFirstRow(row));
            Assert.Equal("EPSON LX-300", models.Model);
            // On the first row PrevRow returns false and leaves both the index and the loaded
            // record as they were.
            Assert.False(models.PrevRow(ref row));
            Assert.Equal(0, row);

            // NextRow moves the index and loads the row reached. Key order puts HP LASERJET second
            // although it was inserted third.
            Assert.True(models.NextRow(ref row));
            Assert.Equal("HP LASERJET", models.Model);
            Assert.Equal("Laser", models.AppliesFor);
            Assert.False(models.CanPrintInTextMode);
            // The navigator keeps its own current position, which matches the index moved by ref.
            Assert.Equal(1, models.CurrentRowIndex(false));
            Assert.False(models.IsFirstRow(row));
            Assert.False(models.IsLastRow(row));

            Assert.True(models.NextRow(ref row));
            Assert.Equal("ZZ GENERICA", models.Model);
            Assert.True(models.CanPrintInTextMode);
            Assert.True(models.IsLastRow(row));
            // Past the last row NextRow returns false, keeps the index at 2 and keeps ZZ GENERICA
            // loaded.
            Assert.False(models.NextRow(ref row));
            Assert.Equal(2, row);
            Assert.Equal("ZZ GENERICA", models.Model);

            Assert.True(models.PrevRow(ref row));
            Assert.Equal("HP LASERJET", models.Model);
            // MoveRow takes an absolute index. 0 loads the first row, while 3, one past the last
            // of three rows, returns false and leaves the loaded record unchanged.
            Assert.True(models.MoveRow(0));
            Assert.Equal("EPSON LX-300", models.Model);
            Assert.False(models.MoveRow(3));
            Assert.Equal("EPSON LX-300", models.Model);
        }

        /// <summary>
        /// Reads Model from the current row before the first NextRow call, so the current row is
        /// included, then collects every following row until NextRow returns false at the end of
        /// the data.
        /// </summary>
        private static List<string> ModelsFromCurrentRowOn(LibPrinterModelNav models)
        {
            List<string> found = new List<string>();
            int row = models.CurrentRowIndex(true);
            do
            {
                found.Add(models.Model);
            } while (models.NextRow(ref row));
            return found;
        }

        [Theory]
        [InlineData("CanPrintInTextMode = 'S'", "EPSON LX-300|ZZ GENERICA")]
        [InlineData("Model = 'NO EXISTE'", "")]
        public void SearchByWhereClauseLoadsTheMatchesInKeyOrder(string where, string expected)
        {
            // Both calls, with the flag true and then false, must report the same found result. A
            // match leaves position 0 loaded, and the rows from there on are the matches sorted by
            // Model.
            LibPrinterModelNav models = NewDatabaseWithPrinterModels();
            bool found = models.SearchBySqlWhereClause(where, true);
            Assert.Equal(expected != "", found);
            Assert.Equal(expected != "", models.SearchBySqlWhereClause(where, false));
            if (found)
            {
                Assert.Equal(0, models.CurrentRowIndex(false));
                Assert.Equal(expected, string.Join("|", ModelsFromCurrentRowOn(models)));
            }
            else
            {
                // With no match the new navigator holds no record, so Model keeps its empty value.
                Assert.Equal("", models.Model);
            }
        }

        [Theory]
        [InlineData("HP LASERJET", true, "HP LASERJET", "Laser")]
        [InlineData("HP LASERJET", false, "", "")]    // only tells whether it exists
        [InlineData("HP", true, "", "")]               // the key is compared whole
        public void SearchByModelSetsTheFoundRecordOnlyWhenAsked(string model, bool setValues, string expectedModel, string expectedAppliesFor)
        {
            LibPrinterModelNav models = NewDatabaseWithPrinterModels();
            // Only the exact key HP LASERJET exists, so the expected result comes from comparing
            // the argument with it. The fields hold the record's values only when setValues asks
            // for them; otherwise they stay empty in this new navigator.
            Assert.Equal(model == "HP LASERJET", models.SearchByModel(model, setValues, false));
            Assert.Equal(expectedModel, models.Model);
            Assert.Equal(expectedAppliesFor, models.AppliesFor);
        }

        [Fact]
        public void SearchByFieldAddsTheExtraWhereClause()
        {
            LibPrinterModelNav models = NewDatabaseWithPrinterModels();
            // The only Laser model is HP LASERJET, stored with CanPrintInTextMode N, so the added
            // clause leaves no match and the call returns false.
            Assert.False(models.SearchByFieldString(models.GetFN_AppliesFor(), "Laser", "CanPrintInTextMode = 'S'", true));
        }

        [Theory]
        [InlineData("", "'HP LASERJET'", true)]
        [InlineData("CanPrintInTextMode = 'S'", "'HP LASERJET'", false)]
        public void SearchOfAConsecutiveAddsTheExtraWhereClause(string where, string value, bool expected)
        {
            LibPrinterModelNav models = NewDatabaseWithPrinterModels();
            // The value is passed already quoted for SQL. HP LASERJET is found with no extra
            // clause, but not once CanPrintInTextMode = 'S' is added, since that model is stored
            // with N.
            Assert.Equal(expected, LibBaseNavigator.SearchNextConsecutive(models.GetFN_Model(), models.GetTableName(), value, where));
        }

        // A special variable of a report reads the field of the record loaded, an empty date too.
        [Fact]
        public void SpecialVariableOfAnEmptyDateFieldIsRead()
        {
            LibPrinterModelNav models = NewDatabaseWithPrinterModels();
            // Sets the last modification date of every record to NULL, so the record loaded next
            // has an empty date.
            LibDb.Db.Execute("UPDATE " + models.GetTableName() + " SET " + models.GetFN_FechaUltimaModificacion() + " = NULL");
            Assert.True(models.SearchByModel("HP LASERJET", true, false));
            LibObSpecialVar date = new LibObSpecialVar { FieldName = models.GetFN_FechaUltimaModificacion() };
            // The special variable is passed by ref and names the date field; the call returns
            // true for the empty date too.
            Assert.True(models.FindSpecialVarThenTraduc(ref date));
        }

        [Fact]
        public void ListSqlSelectsTheListFieldsWithTheGivenFilterAndOrder()
        {
            LibPrinterModelNav models = NewDatabaseWithPrinterModels();
            // The filter and order are passed with their leading WHERE and ORDER BY. Only the two
            // S models pass, and the descending order puts ZZ GENERICA before EPSON LX-300.
            string sql = models.GL_SqlSearchForFillGrid(eAccionSR.Consultar, " WHERE CanPrintInTextMode = 'S'", " ORDER BY Model DESC");
            DataTable list = LibDb.Db.OpenResulsetAsTable(sql);
            Assert.Equal(new[] { "Model", "AppliesFor", "CanPrintInTextMode" }, ColumnNames(list));
            Assert.Equal(2, list.Rows.Count);
            Assert.Equal("ZZ GENERICA", list.Rows[0]["Model"]);
            Assert.Equal("EPSON LX-300", list.Rows[1]["Model"]);
        }

        /// <summary>
        /// Returns the names in the table's column order, so the comparison checks order as well as
        /// names.
        /// </summary>
        private static string[] ColumnNames(DataTable table)
        {
            string[] names = new string[table.Columns.Count];
            for (int i = 0; i < names.Length; i++)
            {
                names[i] = table.Columns[i].ColumnName;
            }
            return names;
        }

        [Theory]
        [InlineData("", 2, "ZZ GENERICA")]
        [InlineData(" WHERE Model = 'HP LASERJET'", 2, "HP LASERJET")]   // a single row is taken whatever the position
        public void RecordChosenInTheListIsLoadedForEdition(string where, int position, string expected)
        {
            LibPrinterModelNav models = NewDatabaseWithPrinterModels();
            // With all three rows sorted by Model, position 2 gives the third row, ZZ GENERICA, so
            // positions count from zero.
            Assert.True(models.SearchBetweenRecordsForListEdit("SELECT * FROM " + models.GetTableName() + where + " ORDER BY Model", position));
            Assert.Equal(expected, models.Model);
        }

        [Fact]
        public void SelectListWithASingleMatchChoosesItWithoutShowingTheList()
        {
            LibPrinterModelNav models = NewDatabaseWithPrinterModels();
            // GENER is only part of ZZ GENERICA, yet it matches. With that single match the record
            // is loaded into the fields and the call returns true.
            Assert.True(models.ShowListSelect(models.GetFN_Model(), "GENER"));
            Assert.Equal("ZZ GENERICA", models.Model);
            Assert.Equal("Solo texto", models.AppliesFor);
        }

        [Theory]
        [InlineData("", "El campo Model es obligatorio.")]
        [InlineData("HP LASERJET", "Ya existe la clave primaria Model")]
        public void RecordIsNotInsertedWithoutKeyOrWithAnExistingKey(string model, string expectedError)
        {
            // The three models are stored first so HP LASERJET already exists for the duplicate
            // key case. The insert uses a navigator of its own.
            NewDatabaseWithPrinterModels();
            LibPrinterModelNav insert = new LibPrinterModelNav();
            insert.RestoringData = true;   // the program's way to get the error back instead of a message box
            insert.ClrRecord();
            insert.Model = model;
            insert.AppliesFor = "Otra";
            string error;
            Assert.False(insert.InsertRecord(out error));
            Assert.Equal(expectedError, error);
            // A new navigator searching AppliesFor for Otra finds nothing, which shows the refused
            // insert stored no row.
            Assert.False(new LibPrinterModelNav().SearchByFieldString(insert.GetFN_AppliesFor(), "Otra", false));
        }
    }
}
