/*
 * Checks text-mode printer settings, each test against a new database. It covers printer models
 * with and without control codes, the current printer stored per machine, how choosing it sets the
 * static LibImp values, and when a model may be deleted, changed or reinstalled. Models with codes
 * go through the grid steps: the navigator builds the table of characteristics, the test fills in
 * codes, and the table is handed back before the master-detail insert. Forms shown during a call
 * are handled by WinForms timers that close them or press their button, so the tests run without
 * anyone answering.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using TelneVan.Base;
using TelneVan.DefGen;
using TelneVan.Navigator;
using TelneVan.Reportes;
using Xunit;

namespace TelneVan.Tests
{
    // Text-mode printer settings: the printer models with their control codes (stored the way the printer model screen
    // stores them: the code grid prepared by the navigator, then InsertMasterDetailRecord), the current printer of each
    // machine (LibCurrentPrinterNav) and its choice at start (ChooseCurrentPrinter, CheckIfCurrentPrinterIsValidAndDeleteRecordIfNot).
    [Collection("Database")]
    public class PrinterSettingsTests
    {
        /// <summary>
        /// The first model gets bold and condensed codes and is the one current printers use; the
        /// second has no codes and does not print in text mode.
        /// </summary>
        private const string ModelWithCodes = "EPSON LX-300";
        private const string ModelWithoutCodes = "HP LASERJET";

        // The printer models table with the codes and current printer ones (LibPrinterModelNav.CreateTable, whose install
        // dialog of the models shipped in .rst files finds none here).
        internal static void CreatePrinterTables(string catalog)
        {
            // Program info is set before connecting, and the catalog name gets a GUID, so every
            // call works on a database of its own.
            LibDefGen.InitializeProgramInfo(LibProduct.GetInitialsLibreria(), "1.00", "0801", new DateTime(2008, 5, 19), "10:00", "", "Venezuela", 0);
            DbFixture.Connect(catalog + Guid.NewGuid().ToString("N"));
            Assert.True(new LibPrinterModelNav(false).CreateTable(false));
        }

        private static void NewDatabaseWithPrinterModels()
        {
            CreatePrinterTables("Prn");

            LibPrinterModelNav model = new LibPrinterModelNav(false);
            // Clears the record together with its code details for input, unlike the plain
            // ClrRecord used below for the model without codes.
            model.ClrRecordAndInitDetailsForInput();
            model.Model = ModelWithCodes;
            model.AppliesFor = "Matriz de puntos";
            model.CanPrintInTextMode = true;
            DataTable codes = null;
            // The grid table starts as null and the navigator builds it; then one row per
            // characteristic, named in the Characteristic column, is added for the new model.
            model.PrinterCode_SetGridDataTableWithNavigator(ref codes);
            model.PrinterCodeAddSetOfCharacteristicsForInsert(ref codes);
            // The characteristic names come from a code navigator, so they match the rows just
            // added.
            LibPrinterCodeNav names = new LibPrinterCodeNav("");
            // Bold gets Code1 27 and Code2 69, end of bold gets 27 and 70, and condensed only
            // Code1 15. Every other characteristic stays without codes.
            SetCodes(codes, names.NameInitBold, "27", "69");
            SetCodes(codes, names.NameEndBold, "27", "70");
            SetCodes(codes, names.NameInitCondensed, "15");
            // Hands the filled grid back to the navigator before the insert, so the codes are
            // stored with the model.
            model.PrinterCode_SetNavigatorWithGridDataTable(codes);
            string error;
            Assert.True(model.InsertMasterDetailRecord(true, out error), error);

            model = new LibPrinterModelNav(false);
            model.ClrRecord();
            model.Model = ModelWithoutCodes;
            model.CanPrintInTextMode = false;
            // The model without codes goes through the plain InsertRecord, with no grid, so no
            // code rows are stored for it.
            Assert.True(model.InsertRecord(out error), error);
        }

        // Codes taken out of the grid of a new model leave the model's codes with it.
        [Fact]
        public void CodesTakenOutOfTheGridLeaveTheModel()
        {
            // Works only on the navigator. The grid is handed over once with all its rows, then
            // again after its last two rows are removed, and reading it back gives two rows fewer.
            CreatePrinterTables("Det");
            LibPrinterModelNav model = new LibPrinterModelNav(false);
            model.ClrRecordAndInitDetailsForInput();
            model.Model = ModelWithCodes;
            DataTable codes = null;
            model.PrinterCode_SetGridDataTableWithNavigator(ref codes);
            model.PrinterCodeAddSetOfCharacteristicsForInsert(ref codes);
            int count = codes.Rows.Count;
            model.PrinterCode_SetNavigatorWithGridDataTable(codes);
            // Removing the last row first keeps count - 2 pointing at the second-to-last row of
            // the original table.
            codes.Rows.RemoveAt(count - 1);
            codes.Rows.RemoveAt(count - 2);
            model.PrinterCode_SetNavigatorWithGridDataTable(codes);
            DataTable kept = null;
            model.PrinterCode_SetGridDataTableWithNavigator(ref kept);
            Assert.Equal(count - 2, kept.Rows.Count);
        }

        // The codes of a model are found also when they are not to be loaded into the navigator.
        [Fact]
        public void CodesOfAModelAreFoundWithoutLoadingThem()
        {
            NewDatabaseWithPrinterModels();
            // Even with loading turned off, the search tells whether the model has codes: true for
            // the model inserted with a grid, false for the one inserted without.
            Assert.True(new LibPrinterCodeNav("", false).SearchDetail(eAccionSR.Buscar, ModelWithCodes, false));
            Assert.False(new LibPrinterCodeNav("", false).SearchDetail(eAccionSR.Buscar, ModelWithoutCodes, false));
        }

        private static void SetCodes(DataTable codes, string characteristic, params string[] values)
        {
            // Writes the values into Code1, Code2 and so on of the first row whose Characteristic
            // equals the name. A name with no row throws ArgumentException naming it.
            foreach (DataRow row in codes.Rows)
            {
                if ((string)row["Characteristic"] == characteristic)
                {
                    for (int i = 0; i < values.Length; i++)
                    {
                        row["Code" + (i + 1)] = values[i];
                    }
                    return;
                }
            }
            throw new ArgumentException(characteristic);
        }

        // Runs the action and returns the texts of the message boxes it showed, closing each one.
        internal static List<string> MessagesShownWhile(Action valAction)
        {
            // A WinForms timer ticks on this thread's message loop, which keeps running while the
            // action shows a modal box. Every 200 ms it records the text of each open form and
            // closes it. ToList copies the open forms first because closing a form changes
            // Application.OpenForms.
            List<string> shown = new List<string>();
            using (Timer closer = new Timer { Interval = 200 })
            {
                closer.Tick += (sender, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        shown.Add(form.Text);
                        form.Close();
                    }
                };
                closer.Start();
                valAction();
            }
            return shown;
        }

        private static bool StoreCurrentPrinter(string machine, string printer, string model, out string error)
        {
            // Inserts a current printer record for the given machine and returns the insert's
            // result and error text; the overload below asserts that it succeeded.
            LibCurrentPrinterNav current = new LibCurrentPrinterNav(false);
            current.ClrRecord();
            current.MachineName = machine;
            current.PrinterName = printer;
            current.PrinterModel = model;
            return current.InsertRecord(out error);
        }

        private static void StoreCurrentPrinter(string machine, string printer, string model)
        {
            string error;
            Assert.True(StoreCurrentPrinter(machine, printer, model, out error), error);
        }

        [Fact]
        public void CurrentPrinterOfThisMachineSetsTheTextModePrinterAndItsCodes()
        {
            NewDatabaseWithPrinterModels();
            StoreCurrentPrinter(LibApp.MachineName(), "Impresora de Caja", ModelWithCodes);
            // Resets LibImp's static values before the choice, so the asserts show what
            // ChooseCurrentPrinter set.
            LibImp.PrinterName = "";
            LibImp.CanPrintInTextMode = false;

            Assert.True(new LibCurrentPrinterNav(false).ChooseCurrentPrinter(false));
            Assert.Equal("Impresora de Caja", LibImp.PrinterName);
            Assert.True(LibImp.CanPrintInTextMode);
            Assert.Equal("\u001bE", LibImp.ChrBold);
            Assert.Equal("\u001bF", LibImp.ChrLight);
            Assert.Equal("\u000f", LibImp.ChrCondensed);
            Assert.Equal("", LibImp.ChrReset);     // characteristic stored without codes
        }

        [Theory]
        [InlineData(null)]                 // no current printer for this machine
        [InlineData(ModelWithoutCodes)]    // its model has no control codes
        public void CurrentPrinterIsNotChosen(string model)
        {
            NewDatabaseWithPrinterModels();
            // The other machine's record uses the model with codes, so the result depends only on
            // this machine's record, which is either missing or uses the model without codes.
            StoreCurrentPrinter("OTRO-EQUIPO", "Impresora de Otro", ModelWithCodes);
            if (model != null)
            {
                StoreCurrentPrinter(LibApp.MachineName(), "Impresora Laser", model);
            }
            // PrinterName is set beforehand. With no record for this machine the choice empties
            // it; with the model without codes only the false result is checked.
            LibImp.PrinterName = "Impresora Anterior";
            Assert.False(new LibCurrentPrinterNav(false).ChooseCurrentPrinter(false));
            if (model == null)
            {
                Assert.Equal("", LibImp.PrinterName);
            }
        }

        [Fact]
        public void NewCurrentPrinterThatCannotBeChosenDoesNotKeepTheOldOne()
        {
            NewDatabaseWithPrinterModels();
            StoreCurrentPrinter(LibApp.MachineName(), "Impresora de Caja", ModelWithCodes);
            Assert.True(new LibCurrentPrinterNav(false).ChooseCurrentPrinter(false));
            // Changes the stored record directly in the table, past the navigator's checks, so
            // that it names the model without codes; the next choice then fails and empties
            // PrinterName.
            LibDb.Db.Execute("UPDATE " + new LibCurrentPrinterNav(false).GetTableName() + " SET PrinterName = 'Impresora Laser', PrinterModel = '" + ModelWithoutCodes + "'");
            Assert.False(new LibCurrentPrinterNav(false).ChooseCurrentPrinter(false));
            Assert.Equal("", LibImp.PrinterName);
        }

        [Theory]
        [InlineData("Impresora de Caja", "NO EXISTE", "No ha seleccionado un Modelo de Impresora Existente.")]
        [InlineData("Impresora de Caja", "", "El campo Modelo de Impresora es obligatorio.")]
        [InlineData("", ModelWithCodes, "El campo Nombre de la Impresora es obligatorio.")]
        public void CurrentPrinterNeedsAPrinterAndAnExistingModel(string printer, string model, string expectedError)
        {
            NewDatabaseWithPrinterModels();
            string error;
            // Each refused insert returns its message in error and leaves no record for this
            // machine. A model that does not exist gets a message of its own, different from the
            // one for an empty model.
            Assert.False(StoreCurrentPrinter(LibApp.MachineName(), printer, model, out error));
            Assert.Equal(expectedError, error);
            Assert.False(new LibCurrentPrinterNav(false).SearchByMachineName(LibApp.MachineName(), false));
        }

        [Fact]
        public void CurrentPrinterNotInstalledHereIsDeletedAndThePrinterChosenAgain()
        {
            // No printer is installed on this machine, so the printer of the record held is never found.
            NewDatabaseWithPrinterModels();
            StoreCurrentPrinter("OTRO-EQUIPO", "Impresora de Otro", ModelWithCodes);
            StoreCurrentPrinter(LibApp.MachineName(), "Impresora de Caja", ModelWithCodes);
            LibCurrentPrinterNav current = new LibCurrentPrinterNav(false);
            // Loads the other machine's record into this navigator; that record's printer is the
            // one checked next.
            Assert.True(current.SearchByMachineName("OTRO-EQUIPO", true));
            LibImp.PrinterName = "";

            // The loaded record is deleted, and the printer is chosen again from this machine's
            // record, which sets PrinterName.
            current.CheckIfCurrentPrinterIsValidAndDeleteRecordIfNot();

            Assert.False(new LibCurrentPrinterNav(false).SearchByMachineName("OTRO-EQUIPO", false));
            Assert.True(new LibCurrentPrinterNav(false).SearchByMachineName(LibApp.MachineName(), false));
            Assert.Equal("Impresora de Caja", LibImp.PrinterName);
        }

        [Theory]
        [InlineData(ModelWithCodes, eAccionSR.Eliminar, false)]      // a current printer uses it
        [InlineData(ModelWithoutCodes, eAccionSR.Eliminar, true)]
        [InlineData(ModelWithCodes, eAccionSR.Consultar, true)]
        public void PrinterModelInUseCannotBeDeleted(string model, eAccionSR action, bool expected)
        {
            NewDatabaseWithPrinterModels();
            StoreCurrentPrinter("OTRO-EQUIPO", "Impresora de Otro", ModelWithCodes);
            LibPrinterModelNav models = new LibPrinterModelNav(false);
            // A current printer uses the model with codes, so deleting it is refused; the unused
            // model can be deleted, and the used one can still be viewed.
            Assert.True(models.SearchByModel(model, true, false));
            Assert.Equal(expected, models.CanBeChoosen(action, false));
        }

        // Re-installing the printer models (the printer settings' button, its dialog continued) deletes the stored ones and
        // installs those of the .rst files shipped with the program again.
        [Fact]
        public void ReinstallOfThePrinterModelsGivesAChangedCodeItsInstalledValueBack()
        {
            // Work paths are set to the application folder before the tables are created.
            LibDefGen.InitializeWorkPaths(LibApp.AppPath(), LibApp.AppPath(), LibApp.AppPath(), LibProduct.GetInitialsLibreria());
            CreatePrinterTables("Reinst");
            // Selects the Form Feed code of the generic dot matrix model and changes its Code1 to
            // 99, so the reinstall has a changed value to put back.
            string formFeed = " WHERE PrinterModel = 'GENERICA MATRIZ DE PUNTOS' AND Characteristic = 'Form Feed'";
            LibDb.Db.Execute("UPDATE " + new LibPrinterCodeNav("").GetTableName() + " SET Code1 = '99'" + formFeed);
            // While InstallPrinters runs, every 200 ms the timer presses Continue on the import
            // dialog and closes any other open form.
            using (Timer answer = new Timer { Interval = 200 })
            {
                answer.Tick += (sender, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        if (form is LibFrmImpXml)
                            ((Button)form.Controls.Find("btnContinue", true)[0]).PerformClick();
                        else
                            form.Close();
                    }
                };
                answer.Start();
                new LibPrinterModelNav(false).InstallPrinters();
            }
            // Code1 is back to 12, the installed value, instead of 99.
            Assert.Equal("12", LibDb.Db.ExecuteScalar("SELECT Code1 FROM " + new LibPrinterCodeNav("").GetTableName() + formFeed));
        }

        [Fact]
        public void PrinterModelNotFromTheInstallationIsRefusedForChangeWithoutMessageWhenAskedSo()
        {
            NewDatabaseWithPrinterModels();
            LibPrinterModelNav models = new LibPrinterModelNav(false);
            Assert.True(models.SearchByModel(ModelWithCodes, true, false));
            // The model with codes was stored by the test rather than installed, so changing it is
            // refused. With false as the second argument no form is shown, and MessagesShownWhile
            // collects none.
            Assert.Empty(MessagesShownWhile(() => Assert.False(models.CanBeChoosen(eAccionSR.Modificar, false))));
        }
    }
}
