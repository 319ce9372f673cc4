/*
 * Tests the print settings business components against a database whose printer tables are created
 * again at the start of each test by NewDatabase. Records are written through each navigator's
 * DoAction with Insertar, Modificar or Eliminar. They are read back through the named stored
 * procedures, using GetData with keys built by LibGpParams. One printer model with three control
 * codes, built by InsertModelWithCodes, is the shared fixture for most tests. The tests also check
 * that the records agree with the Reportes navigators, with GetPrnSettings and with the installers
 * that read the shipped .rst files. The Database collection keeps xunit from running these tests
 * in parallel with others in that collection, since they share one database.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using TelneVan.Aos.Base;
using TelneVan.Aos.Brl.PrnStt;
using TelneVan.Aos.Catching;
using TelneVan.Aos.Ccl.PrnStt;
using TelneVan.Base;
using TelneVan.DefGen;
using Xunit;

namespace TelneVan.Tests
{
    // The print settings' business components (002, TelneVan.Aos.Brl.PrnStt) on the tables of 001's printer navigators:
    // the current printer of a machine, a printer model with its control codes, the margins of one report, and the
    // settings read at start-up (IConfigPrnStt.GetPrnSettings). Records are read back by the stored procedures the
    // components create with their tables.
    [Collection("Database")]
    public class PrnSttTests
    {
        /// <summary>
        /// Key of every model and code these tests write; it is passed with a length of 30 wherever
        /// it is a stored procedure parameter.
        /// </summary>
        private const string Model = "EPSON LX-350";

        /// <summary>
        /// Every CreateTable must return true, or the test stops here before any record is written.
        /// </summary>
        private static void NewDatabase()
        {
            // The printer tables of the other printer settings tests are made first, with "PrnStt"
            // passed to that helper.
            PrinterSettingsTests.CreatePrinterTables("PrnStt");
            Assert.True(new LibPrinterModelNav().CreateTable());
            Assert.True(new LibCurrentPrinterNav().CreateTable());
            Assert.True(new LibGraphPrnGeneralMarginNav().CreateTable());
            Assert.True(new LibGraphPrnSettingsNav().CreateTable());
            Assert.True(new LibGraphPrnReportMarginNav().CreateTable());
        }

        /// <summary>
        /// Builds a code of Model for one characteristic: the first two codes go to Code1 and
        /// Code2, a missing one becomes "" and any after the second are ignored. For example,
        /// Code(NameInitCondensed, "15") gives Code1 "15" and Code2 "".
        /// </summary>
        private static PrinterCode Code(string characteristic, params string[] codes)
        {
            PrinterCode result = new PrinterCode() { PrinterModel = Model, Characteristic = characteristic };
            result.Code1 = codes.Length > 0 ? codes[0] : "";
            result.Code2 = codes.Length > 1 ? codes[1] : "";
            return result;
        }

        /// <summary>
        /// Inserts the model and its three codes with a single DoAction, so the codes are stored as
        /// the model's detail; the first test reads them back as "27;69", "27;70" and "15;".
        /// </summary>
        private static void InsertModelWithCodes()
        {
            PrinterModel model = new PrinterModel() { Model = Model, AppliesFor = "Matriz de puntos", CanPrintInTextModeAsBool = true };
            model.DetailPrinterCode.Add(Code(PrinterCode.NameInitBold, "27", "69"));
            model.DetailPrinterCode.Add(Code(PrinterCode.NameEndBold, "27", "70"));
            model.DetailPrinterCode.Add(Code(PrinterCode.NameInitCondensed, "15"));
            Assert.True(new LibPrinterModelNav().DoAction(new List<PrinterModel>() { model }, eAccionSR.Insertar).Success);
        }

        /// <summary>
        /// SingleOrDefault returns null once the model is deleted, which the first test asserts,
        /// and throws if the key matched more than one record.
        /// </summary>
        private static PrinterModel ReadModel()
        {
            LibGpParams byModel = new LibGpParams();
            byModel.AddInString("Model", Model, 30);
            return new LibPrinterModelNav().GetData(eProcessMessageType.SpName, "PrinterModelGET", byModel.Get(), true).SingleOrDefault();
        }

        /// <summary>
        /// Returns the list rather than one record, so that a refused insert or a deletion can be
        /// checked as an empty result.
        /// </summary>
        private static IList<CurrentPrinter> ReadCurrentPrinter(string machine)
        {
            LibGpParams byMachine = new LibGpParams();
            byMachine.AddInString("MachineName", machine, 70);
            return new LibCurrentPrinterNav().GetData(eProcessMessageType.SpName, "CurrentPrinterGET", byMachine.Get());
        }

        [Fact]
        public void PrinterModelIsStoredWithItsCodesChangedAndDeleted()
        {
            NewDatabase();
            InsertModelWithCodes();

            PrinterModel stored = ReadModel();
            Assert.Equal("Matriz de puntos", stored.AppliesFor);
            Assert.True(stored.CanPrintInTextModeAsBool);
            // Each characteristic is looked up by name, so the order in which the codes are stored
            // does not matter; joining with ";" shows an empty Code2 as "15;".
            Assert.Equal(new[] { "27;69", "27;70", "15;" },
                new[] { PrinterCode.NameInitBold, PrinterCode.NameEndBold, PrinterCode.NameInitCondensed }
                    .Select(n => stored.DetailPrinterCode.Single(c => c.Characteristic == n)).Select(c => c.Code1 + ";" + c.Code2));
            // The same record, as 001's printer model navigator reads it.
            Assert.True(new TelneVan.Reportes.LibPrinterModelNav(false).SearchByModel(Model, true, true));

            stored.AppliesFor = "Matriz de puntos, 80 columnas";
            // One Modificar both removes a detail code and changes another, so the stored model
            // must end with two codes and the end-of-bold Code2 as "71".
            stored.DetailPrinterCode.Remove(stored.DetailPrinterCode.Single(c => c.Characteristic == PrinterCode.NameInitCondensed));
            stored.DetailPrinterCode.Single(c => c.Characteristic == PrinterCode.NameEndBold).Code2 = "71";
            Assert.True(new LibPrinterModelNav().DoAction(new List<PrinterModel>() { stored }, eAccionSR.Modificar).Success);
            stored = ReadModel();
            Assert.Equal("Matriz de puntos, 80 columnas", stored.AppliesFor);
            Assert.Equal(2, stored.DetailPrinterCode.Count);
            Assert.Equal("71", stored.DetailPrinterCode.Single(c => c.Characteristic == PrinterCode.NameEndBold).Code2);

            // Only the codes changed.
            stored.DetailPrinterCode.Add(Code(PrinterCode.NameReset, "27", "64"));
            // Only a code is added this time; the count goes from 2 to 3.
            Assert.True(new LibPrinterModelNav().DoAction(new List<PrinterModel>() { stored }, eAccionSR.Modificar).Success);
            Assert.Equal(3, ReadModel().DetailPrinterCode.Count);

            // After the model is deleted, its codes are read on their own by the PrinterModel key,
            // to show that none remain.
            Assert.True(new LibPrinterModelNav().DoAction(new List<PrinterModel>() { stored }, eAccionSR.Eliminar).Success);
            Assert.Null(ReadModel());
            LibGpParams byModel = new LibGpParams();
            byModel.AddInString("PrinterModel", Model, 30);
            Assert.Empty(new LibPrinterCodeNav().GetData(eProcessMessageType.SpName, "PrinterCodeGET", byModel.Get()));
        }

        [Fact]
        public void CurrentPrinterOfThisMachineIsChosenStoredAndReadAtStart()
        {
            NewDatabase();
            InsertModelWithCodes();
            LibCurrentPrinterNav printers = new LibCurrentPrinterNav();
            // The record is keyed by the name of the machine running the test; GetPrnSettings and
            // ChooseCurrentPrinter read it by that name.
            CurrentPrinter printer = new CurrentPrinter() { MachineName = LibApp.MachineName(), PrinterName = "Impresora de Caja", PrinterModel = Model };
            Assert.True(printers.DoAction(new List<CurrentPrinter>() { printer }, eAccionSR.Insertar).Success);
            // A model that does not exist is refused by 001's rules.
            CurrentPrinter other = new CurrentPrinter() { MachineName = "OTRO-EQUIPO", PrinterName = "Laser", PrinterModel = "NO EXISTE" };
            // The refusal comes as a thrown CyretraValidationException rather than an unsuccessful
            // result, and the read that follows shows that nothing was stored.
            Assert.Throws<CyretraValidationException>(() => printers.DoAction(new List<CurrentPrinter>() { other }, eAccionSR.Insertar));
            Assert.Empty(ReadCurrentPrinter("OTRO-EQUIPO"));

            CurrentPrinter stored = ReadCurrentPrinter(LibApp.MachineName()).Single();
            Assert.Equal("Impresora de Caja", stored.PrinterName);
            Assert.Equal(Model, stored.PrinterModel);
            // The stored record comes back with a positive fldTimeStamp, which is then carried
            // into the Modificar below.
            Assert.True(stored.fldTimeStamp > 0);
            stored.PrinterName = "Impresora del Deposito";
            Assert.True(printers.DoAction(new List<CurrentPrinter>() { stored }, eAccionSR.Modificar).Success);
            Assert.Equal("Impresora del Deposito", ReadCurrentPrinter(LibApp.MachineName()).Single().PrinterName);

            // The start-up settings are an XElement: a CurrentPrinter element, a PrinterModel
            // element whose flag for true is written "S", and PrinterCode elements whose code
            // attributes include Code3, written "" here because only two codes were given.
            XElement settings = ((IConfigPrnStt)new TelneVan.Aos.Brl.PrnStt.LibConfigPrnStt()).GetPrnSettings();
            Assert.Equal("Impresora del Deposito", (string)settings.Element("CurrentPrinter").Attribute("PrinterName"));
            Assert.Equal("S", (string)settings.Element("PrinterModel").Attribute("CanPrintInTextMode"));
            XElement bold = settings.Descendants("PrinterCode").Single(c => (string)c.Attribute("Characteristic") == PrinterCode.NameInitBold);
            Assert.Equal(new[] { "27", "69", "" }, new[] { "Code1", "Code2", "Code3" }.Select(a => (string)bold.Attribute(a)));

            Assert.True(printers.DoAction(new List<CurrentPrinter>() { stored }, eAccionSR.Eliminar).Success);
            Assert.Empty(ReadCurrentPrinter(LibApp.MachineName()));
            // With no current printer stored for this machine, the settings have no CurrentPrinter
            // element at all.
            Assert.Null(((IConfigPrnStt)new TelneVan.Aos.Brl.PrnStt.LibConfigPrnStt()).GetPrnSettings().Element("CurrentPrinter"));
        }

        // The current printer of this machine, not installed here, is deleted when it is chosen, and none stays chosen.
        [Fact]
        public void CurrentPrinterNotInstalledHereIsDeletedAndNoneIsChosen()
        {
            NewDatabase();
            InsertModelWithCodes();
            CurrentPrinter printer = new CurrentPrinter() { MachineName = LibApp.MachineName(), PrinterName = "Impresora de Caja", PrinterModel = Model };
            Assert.True(new LibCurrentPrinterNav().DoAction(new List<CurrentPrinter>() { printer }, eAccionSR.Insertar).Success);

            // The test depends on no printer named "Impresora de Caja" being installed on the
            // machine that runs it; choosing then returns false and deletes the stored record.
            Assert.False(new TelneVan.Aos.Uil.PrnStt.LibCurrentPrinterIpl().ChooseCurrentPrinter());
            Assert.Empty(ReadCurrentPrinter(LibApp.MachineName()));
            // LibImp.PrinterName is left as "", so no printer remains chosen.
            Assert.Equal("", LibImp.PrinterName);
        }

        [Fact]
        public void MarginsOfOneReportAreStoredAndChanged()
        {
            NewDatabase();
            // Only some Set flags are turned on; the others, such as UserSetBottomMarginAsBool,
            // are expected to read back false, and the original orientation, never set, reads back
            // Vertical.
            GraphPrnReportMargin margin = new GraphPrnReportMargin()
            {
                ReportName = "Facturas",
                OriginalSetTopMarginAsBool = true,
                OriginalTopMargin = 0.5m,
                UserSetTopMarginAsBool = true,
                UserTopMargin = 0.375m,
                UserSetLeftMarginAsBool = true,
                UserLeftMargin = 1.25m,
                UserSetOrientationAsBool = true,
                UserOrientationAsEnum = ePageOrientation.Horizontal
            };
            LibGraphPrnReportMarginNav margins = new LibGraphPrnReportMarginNav();
            Assert.True(margins.DoAction(new List<GraphPrnReportMargin>() { margin }, eAccionSR.Insertar).Success);

            LibGpParams byReport = new LibGpParams();
            byReport.AddInString("ReportName", "Facturas", 255);
            // The report name is the key, passed with a length of 255.
            GraphPrnReportMargin stored = margins.GetData(eProcessMessageType.SpName, "GraphPrnReportMarginGET", byReport.Get()).Single();
            Assert.Equal(0.375m, stored.UserTopMargin);
            Assert.Equal(1.25m, stored.UserLeftMargin);
            Assert.Equal(0.5m, stored.OriginalTopMargin);
            Assert.Equal(ePageOrientation.Horizontal, stored.UserOrientationAsEnum);
            Assert.Equal(ePageOrientation.Vertical, stored.OriginalOrientationAsEnum);
            Assert.True(stored.UserSetLeftMarginAsBool);
            Assert.False(stored.UserSetBottomMarginAsBool);

            stored.UserLeftMargin = 0.75m;
            stored.UserOrientationAsEnum = ePageOrientation.Vertical;
            Assert.True(margins.DoAction(new List<GraphPrnReportMargin>() { stored }, eAccionSR.Modificar).Success);
            // The same record, as 001's report margins navigator reads it when the report prints.
            TelneVan.Reportes.LibGraphPrnReportMarginNav byReportPrint = new TelneVan.Reportes.LibGraphPrnReportMarginNav();
            // The Reportes navigator returns the values in ActiveReports terms: the stored
            // Vertical comes back as PageOrientation.Portrait.
            Assert.True(byReportPrint.SearchByReportName("Facturas", true));
            Assert.Equal(0.75m, byReportPrint.UserLeftMargin);
            Assert.Equal(DataDynamics.ActiveReports.Document.PageOrientation.Portrait, byReportPrint.UserOrientation);
            Assert.Equal(0.375m, byReportPrint.UserTopMargin);
        }
        // The installers the printer model screen hands to the import window (ImportFile, VerifyIntegrityOfRecord of each
        // row, AddRecord of the valid ones), on the models and codes the program ships (Tablas/RST).
        private static void Install(ILibImpExp installer, string file, bool reinstall)
        {
            // The shipped file is read from Tablas/RST under the test's base directory; ImportFile
            // gives one XML node per row.
            XmlDocument rows = installer.ImportFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tablas", "RST", file), "");
            // Rows that pass VerifyIntegrityOfRecord are added under this GpData root; only that
            // document is handed to AddRecord.
            XmlDocument valid = new XmlDocument();
            valid.AppendChild(valid.CreateElement("GpData"));
            StringBuilder errors = new StringBuilder();
            foreach (XmlNode row in rows.DocumentElement)
            {
                // Every shipped row must pass, and the collected errors are the failure message.
                Assert.True(installer.VerifyIntegrityOfRecord(new XmlNodeReader(row), valid, errors), errors.ToString());
            }
            // The reinstall flag decides whether records already stored are replaced by the
            // shipped ones, as the last test checks.
            installer.AddRecord(new XmlNodeReader(valid), new LibProgressManager(null), reinstall);
        }

        [Fact]
        public void ShippedPrinterModelsAreInstalledAndReinstalled()
        {
            NewDatabase();
            // The models are installed first and then their codes, with plain installs.
            Install(new LibPrinterModelImpExp(), "PrinterModel.rst", false);
            Install(new LibPrinterCodeImpExp(), "PrinterCode.rst", false);
            LibGpParams byModel = new LibGpParams();
            byModel.AddInString("Model", "GENERICA MATRIZ DE PUNTOS", 30);
            PrinterModel generic = new LibPrinterModelNav().GetData(eProcessMessageType.SpName, "PrinterModelGET", byModel.Get(), true).Single();
            Assert.True(generic.CanPrintInTextModeAsBool);
            // The shipped generic model has more than ten codes; the count is kept to compare
            // after the reinstall.
            Assert.True(generic.DetailPrinterCode.Count > 10);
            int codes = generic.DetailPrinterCode.Count;
            PrinterCode bold = generic.DetailPrinterCode.Single(c => c.Characteristic == PrinterCode.NameInitBold);

            // Changed codes stay on a plain install and come back from the shipped data on a reinstall.
            bold.Code2 = "99";
            Assert.True(new LibPrinterModelNav().DoAction(new List<PrinterModel>() { generic }, eAccionSR.Modificar).Success);
            Install(new LibPrinterModelImpExp(), "PrinterModel.rst", false);
            Install(new LibPrinterCodeImpExp(), "PrinterCode.rst", false);
            Assert.Equal("99", ReadCodes("GENERICA MATRIZ DE PUNTOS").Single(c => c.Characteristic == PrinterCode.NameInitBold).Code2);
            Install(new LibPrinterModelImpExp(), "PrinterModel.rst", true);
            Install(new LibPrinterCodeImpExp(), "PrinterCode.rst", true);
            IList<PrinterCode> reinstalled = ReadCodes("GENERICA MATRIZ DE PUNTOS");
            // A reinstall keeps the same number of codes and puts back the shipped Code2 in place
            // of "99".
            Assert.Equal(codes, reinstalled.Count);
            Assert.NotEqual("99", reinstalled.Single(c => c.Characteristic == PrinterCode.NameInitBold).Code2);
        }

        /// <summary>
        /// Reads the codes of a model directly, without going through its PrinterModel record.
        /// </summary>
        private static IList<PrinterCode> ReadCodes(string model)
        {
            LibGpParams byModel = new LibGpParams();
            byModel.AddInString("PrinterModel", model, 30);
            return new LibPrinterCodeNav().GetData(eProcessMessageType.SpName, "PrinterCodeGET", byModel.Get());
        }
    }
}
