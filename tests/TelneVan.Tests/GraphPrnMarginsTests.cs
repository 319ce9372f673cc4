/*
 * Tests the graphic print margins on a letter page. The general-margin tests store rows per
 * machine in a fresh catalog and check what ChooseCurrentGeneralMargins copies into the static
 * LibCurrentGeneralMargin. The clamping theory fills LibCurrentGeneralMargin directly, without a
 * database, and checks the margins, print width, orientation and paper kind that SetGeneralMargins
 * writes into the report. The report-margin tests check that a report name's first print stores
 * its margins and later prints reuse them.
 */
using System;
using System.Drawing.Printing;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;
using TelneVan.Base;
using TelneVan.DefGen;
using TelneVan.Reportes;
using Xunit;

namespace TelneVan.Tests
{
    // Graphic printing margins: the general margins of each machine (LibGraphPrnGeneralMarginNav.ChooseCurrentGeneralMargins,
    // kept in LibCurrentGeneralMargin), the limits LibGraphPrnMargins.SetGeneralMargins puts on them, and the per-report
    // margins stored on a report's first print (LibGraphPrnMargins.SetSpecialMarginsAndStoreIfNeccesary).
    [Collection("Database")]
    public class GraphPrnMarginsTests
    {
        private static void NewDatabase()
        {
            // Program info is set before connecting, the same order the other database test
            // classes use.
            LibDefGen.InitializeProgramInfo(LibProduct.GetInitialsLibreria(), "1.00", "0801", new DateTime(2008, 5, 19), "10:00", "", "Venezuela", 0);
            // A new GUID-named catalog gives each test empty margin tables, so rows from another
            // test cannot be found.
            DbFixture.Connect("Mrg" + Guid.NewGuid().ToString("N"));
            Assert.True(new LibGraphPrnGeneralMarginNav().CreateTable(false));
            Assert.True(new LibGraphPrnReportMarginNav().CreateTable(false));
        }

        private static void StoreGeneralMargins(string machine, decimal left, decimal top, decimal right, decimal bottom)
        {
            LibGraphPrnGeneralMarginNav margins = new LibGraphPrnGeneralMarginNav();
            // The record is cleared before the fields are set so nothing from a previous record is
            // inserted.
            margins.ClrRecord();
            margins.MachineName = machine;
            margins.LeftMargin = left;
            margins.TopMargin = top;
            margins.RightMargin = right;
            margins.BottomMargin = bottom;
            string error;
            Assert.True(margins.InsertRecord(out error), error);
        }

        /// <summary>
        /// With nothing stored for this machine the expected values are 0.5, 0.75, 0.25 and 0.5;
        /// the last assertions show those defaults were also written to the table.
        /// </summary>
        [Theory]
        [InlineData(false, 0.5, 0.75, 0.25, 0.5)]     // none stored yet: the defaults are stored and used
        [InlineData(true, 1, 0.375, 0.125, 0.625)]    // the ones stored for this machine
        public void GeneralMarginsOfThisMachineBecomeTheCurrentOnes(bool stored, float left, float top, float right, float bottom)
        {
            NewDatabase();
            // A row for another machine is present in both cases, so the choice must match this
            // machine's name rather than take any row.
            StoreGeneralMargins("OTRO-EQUIPO", 0.875m, 0.875m, 0.875m, 0.875m);
            if (stored)
            {
                StoreGeneralMargins(LibApp.MachineName(), 1m, 0.375m, 0.125m, 0.625m);
            }
            // The current margins are zeroed first so the assertions cannot pass on values left by
            // an earlier test.
            LibCurrentGeneralMargin.FillValues("", 0, 0, 0, 0);

            new LibGraphPrnGeneralMarginNav().ChooseCurrentGeneralMargins();

            Assert.Equal(LibApp.MachineName(), LibCurrentGeneralMargin.MachineName);
            Assert.Equal(new[] { left, top, right, bottom },
                new[] { LibCurrentGeneralMargin.LeftMargin, LibCurrentGeneralMargin.TopMargin, LibCurrentGeneralMargin.RightMargin, LibCurrentGeneralMargin.BottomMargin });
            LibGraphPrnGeneralMarginNav thisMachine = new LibGraphPrnGeneralMarginNav();
            Assert.True(thisMachine.SearchByMachineName(LibApp.MachineName(), true));
            Assert.Equal((decimal)left, thisMachine.LeftMargin);
            Assert.Equal((decimal)bottom, thisMachine.BottomMargin);
        }

        /// <summary>
        /// The expected data imply a 7.5 print width portrait and 10 landscape; negatives become 0;
        /// top and bottom cap at 1. When left plus right plus print width exceeds the page, left
        /// gets all the leftover and right gets 0. Example: left 2 and right 2 portrait end as 1
        /// and 0, since 8.5 − 7.5 = 1.
        /// </summary>
        [Theory]
        [InlineData(PageOrientation.Portrait, 0.5, 0.75, 0.25, 0.5, 0.5, 0.75, 0.25, 0.5, 7.5)]                   // within the limits
        [InlineData(PageOrientation.Portrait, 0, 0, -1, 0, 0.125, 0.125, 0, 0.125, 7.5)]                         // below the minimums
        [InlineData(PageOrientation.Portrait, 0.5, 3, 0.75, 4, 0.5, 1, 0.5, 1, 7.5)]                             // above the maximums
        [InlineData(PageOrientation.Portrait, 2, 0.75, 2, 0.5, 1, 0.75, 0, 0.5, 7.5)]                            // 1 + 0.5 + 7.5 > 8.5: all the room goes left
        [InlineData(PageOrientation.Landscape, 0.75, 0.75, 0.5, 0.5, 1, 0.75, 0, 0.5, 10)]                       // 0.75 + 0.5 + 10 > 11
        public void GeneralMarginsAreKeptWithinTheLimitsOfALetterPage(PageOrientation orientation,
            double left, double top, double right, double bottom,
            float expectedLeft, float expectedTop, float expectedRight, float expectedBottom, float expectedPrintWidth)
        {
            LibCurrentGeneralMargin.FillValues("EQUIPO", (decimal)left, (decimal)top, (decimal)right, (decimal)bottom);
            ActiveReport3 report = new ActiveReport3();
            // Legal is set so the assertion shows SetGeneralMargins replaces it with Letter.
            report.PageSettings.PaperKind = PaperKind.Legal;

            LibGraphPrnMargins.SetGeneralMargins(report, orientation);

            Assert.Equal(new[] { expectedLeft, expectedTop, expectedRight, expectedBottom },
                new[] { report.PageSettings.Margins.Left, report.PageSettings.Margins.Top, report.PageSettings.Margins.Right, report.PageSettings.Margins.Bottom });
            Assert.Equal(expectedPrintWidth, report.PrintWidth);
            Assert.Equal(orientation, report.PageSettings.Orientation);
            Assert.Equal(PaperKind.Letter, report.PageSettings.PaperKind);
        }

        private static ActiveReport3 PrintWithReportMargins(string reportName, decimal margin)
        {
            ActiveReport3 report = new ActiveReport3();
            // Each true flag marks the margin after it as given; all four use the same value.
            LibGraphPrnMargins.SetSpecialMarginsAndStoreIfNeccesary(report, reportName, true, margin, true, margin, true, margin, true, margin);
            return report;
        }

        [Fact]
        public void ReportMarginsAreStoredOnTheFirstPrintAndUsedAfterwards()
        {
            NewDatabase();
            ActiveReport3 first = PrintWithReportMargins("Facturas", 0.375m);
            Assert.Equal(0.375f, first.PageSettings.Margins.Left);
            Assert.Equal(0.375f, first.PageSettings.Margins.Top);
            // 8.5 − 0.375 − 0.375 = 7.75.
            Assert.Equal(8.5f - 0.75f, first.PrintWidth);

            // The second print asks for 0.125 but still gets the stored 0.375, because the first
            // print already stored this report's margins.
            ActiveReport3 second = PrintWithReportMargins("Facturas", 0.125m);
            Assert.Equal(0.375f, second.PageSettings.Margins.Left);
            Assert.Equal(0.375f, second.PageSettings.Margins.Bottom);

            LibGraphPrnReportMarginNav stored = new LibGraphPrnReportMarginNav();
            Assert.True(stored.SearchByReportName("Facturas", true));
            // Both the original and the user right margin hold the first print's value.
            Assert.Equal(0.375m, stored.OriginalRightMargin);
            Assert.Equal(0.375m, stored.UserRightMargin);
            // A different report name has no stored row, so its own 0.125 is used.
            Assert.Equal(0.125f, PrintWithReportMargins("Recibos", 0.125m).PageSettings.Margins.Right);
        }

        /// <summary>
        /// The side margins are left 0.5 and right 0.25, so letter gives 8.5 − 0.75 = 7.75,
        /// landscape gives 11 − 0.75 = 10.25 and a 14 paper width gives 13.25. Without the left
        /// flag the report keeps its own left margin of 1, giving 8.5 − 1.25 = 7.25.
        /// </summary>
        [Theory]
        [InlineData(true, false, PageOrientation.Portrait, true, false, 8.5, PaperKind.Letter, 8.5, 11, 7.75)]    // letter: 8.5 - left - right
        [InlineData(true, true, PageOrientation.Landscape, true, false, 8.5, PaperKind.Letter, 8.5, 11, 10.25)]   // letter across: 11 - left - right
        [InlineData(true, false, PageOrientation.Portrait, false, true, 14, PaperKind.Custom, 14, 11, 13.25)]     // own paper width
        [InlineData(false, false, PageOrientation.Portrait, true, false, 8.5, PaperKind.Letter, 8.5, 11, 7.25)]   // left margin not set: the report's own (1)
        public void ReportPrintWidthIsWhatThePaperLeavesBetweenTheSideMargins(bool setLeft, bool setOrientation, PageOrientation orientation,
            bool letter, bool setPaperWidth, double paperWidth,
            PaperKind expectedKind, float expectedPaperWidth, float expectedPaperHeight, float expectedPrintWidth)
        {
            NewDatabase();
            ActiveReport3 report = new ActiveReport3();
            LibGraphPrnMargins.SetSpecialMarginsAndStoreIfNeccesary(report, "Libro de Ventas",
                true, 0.5m, setLeft, 0.5m, true, 0.5m, true, 0.25m,
                setOrientation, orientation, letter, setPaperWidth, (decimal)paperWidth, false, 11m);

            Assert.Equal(expectedKind, report.PageSettings.PaperKind);
            Assert.Equal(orientation, report.PageSettings.Orientation);
            Assert.Equal(expectedPaperWidth, report.PageSettings.PaperWidth);
            Assert.Equal(expectedPaperHeight, report.PageSettings.PaperHeight);
            Assert.Equal(expectedPrintWidth, report.PrintWidth);
            Assert.True(new LibGraphPrnReportMarginNav().SearchByReportName("Libro de Ventas", false));
        }
    }
}
