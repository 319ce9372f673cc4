/*
 * Runs reports on screen, exports the pages shown to PDF, and checks the text drawn on those
 * pages. xunit makes a new instance for each test, so each test gets its own temporary folder,
 * created in the constructor and deleted with its contents in Dispose.
 * ShownOnScreenThenExportedToPdf runs a report and ShowAndExport on a separate STA thread.
 * ShowAndExport finds the open viewer, exports its document to informe.pdf and reads the strings
 * back with PdfText, and AssertInOrder checks them in sequence. The last tests check text-mode
 * variables through LibObSpecialVar and LibObRepReadFile directly, with no viewer.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using TelneVan.Base;
using TelneVan.Reportes;
using Xunit;

namespace TelneVan.Tests
{
    // 001's reports as the program runs them: sent to the screen without waiting (LibFrmARViewer runs the report and
    // shows its pages), then the pages shown are exported to a PDF file through LibReport.SendDocumentToDevice (Disk,
    // Pdf, no application started for the file, so no dialog). The tests read the text drawn on the PDF's pages.
    public class ReportTests : IDisposable
    {
        /// <summary>
        /// "N" formats the Guid as 32 hex digits with no hyphens, so the name of each instance's
        /// folder differs from any other's.
        /// </summary>
        private readonly string mFolder = Path.Combine(Path.GetTempPath(), "ReportTests" + Guid.NewGuid().ToString("N"));

        public ReportTests()
        {
            Directory.CreateDirectory(mFolder);
        }

        public void Dispose()
        {
            // The recursive delete also removes the exported PDF and any text file a test wrote.
            Directory.Delete(mFolder, true);
        }

        // Runs valShowOnScreen, which must open the report viewer modeless, and exports the pages it shows. Both run on
        // a thread of their own with no name, which LibApp.CurrenThreadIsPpal takes for the program's main thread (xunit's
        // threads are named): only there is the viewer shown modeless; elsewhere it is shown modal and would wait.
        private List<string> ShownOnScreenThenExportedToPdf(Action valShowOnScreen, string valTitle)
        {
            // Both variables are set on the report thread and read only after Join has returned.
            List<string> result = null;
            Exception failure = null;
            Thread ui = new Thread(() =>
            {
                try
                {
                    result = ShowAndExport(valShowOnScreen, valTitle);
                }
                catch (Exception e)
                {
                    failure = e;
                }
            });
            // The thread must be STA for the Windows Forms viewer.
            ui.SetApartmentState(ApartmentState.STA);
            // The number expected in a test is formatted on the test thread, so the report thread
            // uses the same culture.
            ui.CurrentCulture = Thread.CurrentThread.CurrentCulture;   // numbers are expected formatted as on this thread
            ui.Start();
            // If the viewer is shown modal, the thread waits for it to close and Join times out
            // after two minutes, failing the test.
            Assert.True(ui.Join(TimeSpan.FromMinutes(2)), "the report viewer did not return (shown modal?)");
            if (failure != null)
            {
                // An exception from the report thread is thrown again on the test thread, with the
                // original as its inner exception, so the test fails with it.
                throw new Exception("On the report's thread: " + failure.Message, failure);
            }
            return result;
        }

        private List<string> ShowAndExport(Action valShowOnScreen, string valTitle)
        {
            valShowOnScreen();
            // Single fails if no viewer opened or if one is still open from before; the finally
            // below closes and disposes this one so the next test finds only its own.
            LibFrmARViewer viewer = Application.OpenForms.OfType<LibFrmARViewer>().Single();
            try
            {
                DataDynamics.ActiveReports.Document.Document pages = viewer.Controls.OfType<DataDynamics.ActiveReports.Viewer.Viewer>().Single().Document;
                string fileWithoutExtension = Path.Combine(mFolder, "informe");
                // The path is given without an extension; the file is then read with ".pdf"
                // appended.
                LibReport.SendDocumentToDevice(pages, 1, ePrintingDevice.Disk, valTitle, false, eExportFileFormat.Pdf, fileWithoutExtension, false);
                return PdfText(fileWithoutExtension + ".pdf");
            }
            finally
            {
                viewer.Close();
                viewer.Dispose();
            }
        }

        // The strings shown with Tj on the PDF's pages, in the order drawn (the export writes its streams uncompressed).
        private static List<string> PdfText(string valPdfFile)
        {
            // Code page 28591 is ISO-8859-1, which maps each byte to one char, so the binary parts
            // of the file do not break the string and the text bytes keep their values.
            string pdf = Encoding.GetEncoding(28591).GetString(File.ReadAllBytes(valPdfFile));
            Assert.StartsWith("%PDF-", pdf);
            List<string> result = new List<string>();
            // Matches a string literal in parentheses followed by " Tj": inside it, a backslash
            // escapes the next char, and the first unescaped ")" ends it.
            foreach (Match m in Regex.Matches(pdf, @"\(((?:\\.|[^\\)])*)\) Tj"))
            {
                // A three-digit octal escape becomes its char, for example \351 gives char 233;
                // any other escape keeps the char after the backslash, so \( gives (.
                string text = Regex.Replace(m.Groups[1].Value, @"\\([0-7]{3}|.)",
                    e => e.Groups[1].Value.Length == 3 ? ((char)Convert.ToInt32(e.Groups[1].Value, 8)).ToString() : e.Groups[1].Value);
                result.Add(text.Trim());
            }
            return result;
        }

        /// <summary>
        /// Each expected string must equal a whole drawn string found after the match of the one
        /// before it. For example, in [a, b, a] the expectation b, a finds b at 1, then searches
        /// from 2 and finds a at 2.
        /// </summary>
        private static void AssertInOrder(List<string> valText, params string[] valExpected)
        {
            int from = 0;
            foreach (string expected in valExpected)
            {
                int at = valText.IndexOf(expected, from);
                Assert.True(at >= 0, "'" + expected + "' not found (in order) in: " + string.Join(" | ", valText));
                from = at + 1;
            }
        }

        [Fact]
        public void GenericListOfADataTableShowsItsFormattedColumnsAndRows()
        {
            DataTable clients = new DataTable("Cliente");
            clients.Columns.Add("Codigo", typeof(string));
            clients.Columns.Add("Nombre", typeof(string));
            clients.Columns.Add("Saldo", typeof(decimal));
            clients.Columns.Add("Status", typeof(string));
            // Only the columns named in the formats are listed.
            clients.Columns.Add("Notas", typeof(string));   // not in the formats: not listed
            clients.Rows.Add("C001", "Ferreteria La Llave", 1234.5m, "A", "NOTA-UNO");
            clients.Rows.Add("C002", "Panaderia El Trigal", 7m, "S", "NOTA-DOS");
            LibCollFieldFormatForGrid formats = new LibCollFieldFormatForGrid();
            formats.Add("Codigo", "Codigo", 10);
            formats.Add("Nombre", "Nombre del Cliente", 30);
            formats.AddDecimal("Saldo", "Saldo", 12, 12);
            LibCollRelatedStrings status = new LibCollRelatedStrings();
            status.Add("Activo", "A");
            status.Add("Suspendido", "S");
            formats.AddEnum("Status", "Estatus", 10, status);

            List<string> text = ShownOnScreenThenExportedToPdf(
                () => new LibARGenericList(clients, formats, "Lista de Clientes").PrintReport(false, true), "Lista de Clientes");

            // Saldo is expected with grouping and two decimals as formatted in the current
            // culture, which the report thread shares.
            AssertInOrder(text, "Lista de Clientes", "Codigo", "Nombre del Cliente", "Saldo", "Estatus",
                "C001", "Ferreteria La Llave", 1234.5m.ToString("#,##0.00"), "Activo",
                "C002", "Panaderia El Trigal", 7m.ToString("#,##0.00"), "Suspendido");
            Assert.DoesNotContain("NOTA-UNO", text);
            // The stored "A" must not be drawn as a string on its own, because the enum format
            // shows it as "Activo".
            Assert.DoesNotContain("A", text);
        }

        [Fact]
        public void SimpleCustomListShowsTheCompanyAndTitleInItsPageHeader()
        {
            DataTable clients = new DataTable("Cliente");
            clients.Columns.Add("Codigo", typeof(string));
            clients.Rows.Add("C001");
            LibCollFieldFormatForGrid formats = new LibCollFieldFormatForGrid();
            formats.Add("Codigo", "Codigo", 10);

            List<string> text = ShownOnScreenThenExportedToPdf(() => new LibARGenericList(clients, formats, "Lista Simple")
                .PrintSimpleCustomListReport(false, true, "Compania de Prueba", true, true), "Lista Simple");

            AssertInOrder(text, "Compania de Prueba", "Lista Simple");
        }

        [Fact]
        public void GenericListWiderThanAPortraitPageIsLaidOutLandscape()
        {
            DataTable table = new DataTable("Ancha");
            LibCollFieldFormatForGrid formats = new LibCollFieldFormatForGrid();
            for (int i = 1; i <= 5; i++)
            {
                table.Columns.Add("Col" + i, typeof(string));
                // Five columns of width 16 are wider in all than a portrait page.
                formats.Add("Col" + i, "Columna " + i, 16);   // 1.6" each: 8" in all, wider than 7.5" portrait
            }
            table.Rows.Add("a", "b", "c", "d", "e");

            ShownOnScreenThenExportedToPdf(() => new LibARGenericList(table, formats, "Lista Ancha").PrintReport(false, true), "Lista Ancha");

            // The page is landscape when the first MediaBox's width is greater than its height;
            // both are parsed with the invariant culture because the PDF writes them with a point.
            Match box = Regex.Match(File.ReadAllText(Path.Combine(mFolder, "informe.pdf"), Encoding.GetEncoding(28591)), @"/MediaBox \[0 0 ([\d.]+) ([\d.]+)\]");
            Assert.True(double.Parse(box.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture)
                > double.Parse(box.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture), box.Value);
        }

        [Fact]
        public void TextReportNumberWithCommasAndDotAttributeUsesCommasForThousands()
        {
            LibObSpecialVar var = new LibObSpecialVar();
            // The CP attribute gives commas for thousands and a point for decimals, so 1234.5 is
            // written "1,234.50" whatever the culture.
            var.Extract("{Factura.Monto,12,CP}");
            var.SetContentNumeric(1234.5m);
            var.FormatSpecialVar();
            Assert.Equal("1,234.50", var.TextToWrite.Trim());
        }

        [Fact]
        public void TextReportEnumWithoutIifPrintsItsValue()
        {
            LibObSpecialVar var = new LibObSpecialVar();
            var.Extract("{Factura.Tipo}");
            var.SetContentEnum("Contado");
            var.FormatSpecialVar();
            Assert.Equal("Contado", var.TextToWrite.Trim());
        }

        [Fact]
        public void TextFileReportPrintsEachLineWithoutTheTitleMarks()
        {
            string file = Path.Combine(mFolder, "Restauracion.txt");
            // The first two lines carry the title and subtitle marks; the empty line is kept in
            // the file.
            File.WriteAllLines(file, new[] {
                LibARGenericReport.MarkOfTitle + "REGISTROS NO RECUPERADOS",
                LibARGenericReport.MarkOfSubtitle + "Tabla Cliente",
                "C001 Ferreteria La Llave",
                "",
                "C002 Panaderia El Trigal" }, Encoding.Default);

            // The test passes Screen as the device, so the text file is shown in the viewer like
            // the other reports.
            List<string> text = ShownOnScreenThenExportedToPdf(
                () => LibLibraryRpt.PrintGenericTextFile(ePrintingDevice.Screen, "Historico de Restauracion", file, true, true), "Historico de Restauracion");

            AssertInOrder(text, "Historico de Restauracion", "REGISTROS NO RECUPERADOS", "Tabla Cliente", "C001 Ferreteria La Llave", "C002 Panaderia El Trigal");
            // No drawn string may contain « or ».
            Assert.DoesNotContain(text, t => t.Contains("»") || t.Contains("«"));
        }

        // A text-mode template line with two variables: each is replaced whole, braces included.
        [Fact]
        public void TextTemplateLineReplacesEachVariableWithItsValue()
        {
            LibObRepReadFile report = new LibObRepReadFile("Factura", "", "JEFE", "FACTURA");
            report.LineToWrite = new LibObLineCharacteristic();
            report.LineToWrite.ClrRecord();
            // Each variable, braces included, is replaced by its value; here the value is the name
            // after @.
            report.SearchSpecialVarAndTranslate("De {@Ana} a {@Luis}.");
            Assert.Equal("De Ana a Luis.", report.LineToWrite.TextToWrite);
        }
    }
}
