/*
 * Sets up page geometry for the library's reports on an ActiveReport3, in inches on Letter paper
 * (8.5 by 11). SetDefaultPageSettingsToLibraryReports sets paper size, orientation, margins and
 * print width in one pass, and its one-argument overload picks Portrait.
 * FitsLeftAndRightMarginsIfNecessary is a separate check that resets the side margins when they
 * and the print width together overflow the page width.
 */
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;

namespace TelneVan.Base
{
    public class LibARMargins
    {
        /// <summary>
        /// Protected, so only derived classes can create an instance; every member here is static.
        /// </summary>
        protected LibARMargins()
        {
        }

        /// <summary>
        /// Limits in inches, combined by the defaults below; for example, the default left margin
        /// is MaxLeftMargin minus MinLeftMargin, 1 - 0.125 = 0.875.
        /// </summary>
        public static float MaxTopMargin
        {
            get { return 1; }
        }
        public static float MaxLeftMargin
        {
            get { return 1; }
        }
        public static float MaxBottomMargin
        {
            get { return 1; }
        }
        public static float MaxRightMargin
        {
            get { return 0.5F; }
        }
        public static float MinTopMargin
        {
            get { return 0.125F; }
        }
        public static float MinLeftMargin
        {
            get { return 0.125F; }
        }
        public static float MinBottomMargin
        {
            get { return 0.125F; }
        }
        public static float MinRightMargin
        {
            get { return 0.0F; }
        }
        /// <summary>
        /// Printable widths sized to fit the page with the default margins: landscape 0.875 + 0 +
        /// 10 = 10.875 of 11, portrait 0.875 + 0 + 7.5 = 8.375 of 8.5.
        /// </summary>
        public static float MaxPrintWidthLandscape
        {
            get { return (float)10; }
        }
        public static float MaxPrintWidthPortrait
        {
            get { return 7.5F; }
        }
        //-------------------------------------------------------------------------------
        protected static void FitsLeftAndRightMarginsIfNecessary(ActiveReport3 refRpt)
        {
            if (refRpt.PageSettings.Orientation == PageOrientation.Landscape)
            {
                // The page is 11 wide in landscape and 8.5 in portrait. On overflow the left
                // margin becomes 1 and the right 0, so a 10 landscape or 7.5 portrait print width
                // then fills the page exactly.
                if (refRpt.PageSettings.Margins.Left + refRpt.PageSettings.Margins.Right + refRpt.PrintWidth > 11)
                {
                    refRpt.PageSettings.Margins.Left = MaxLeftMargin;
                    refRpt.PageSettings.Margins.Right = 0;
                }
            }
            else
            {
                if (refRpt.PageSettings.Margins.Left + refRpt.PageSettings.Margins.Right + refRpt.PrintWidth > 8.5)
                {
                    refRpt.PageSettings.Margins.Left = MaxLeftMargin;
                    refRpt.PageSettings.Margins.Right = 0;
                }
            }
        }
        //-------------------------------------------------------------------------------
        public static void SetDefaultPageSettingsToLibraryReports(ActiveReport3 refRpt, PageOrientation valPageOrientation)
        {
            // DefaultPaperSize is turned off so that the Letter PaperKind set next is used.
            refRpt.PageSettings.DefaultPaperSize = false;
            refRpt.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.Letter;
            refRpt.PageSettings.Orientation = valPageOrientation;
            refRpt.PageSettings.Margins.Top = MinTopMargin;
            refRpt.PageSettings.Margins.Bottom = MaxBottomMargin;
            refRpt.PageSettings.Margins.Left = MaxLeftMargin - MinLeftMargin;
            refRpt.PageSettings.Margins.Right = MinRightMargin;
            // Only Landscape and Portrait set a print width; any other orientation value leaves
            // PrintWidth as it was.
            if (valPageOrientation == PageOrientation.Landscape)
            {
                refRpt.PrintWidth = MaxPrintWidthLandscape;
            }
            else if (valPageOrientation == PageOrientation.Portrait)
            {
                refRpt.PrintWidth = MaxPrintWidthPortrait;
            }
        }
        //-------------------------------------------------------------------------------
        public static void SetDefaultPageSettingsToLibraryReports(ActiveReport3 refRpt)
        {
            SetDefaultPageSettingsToLibraryReports(refRpt, PageOrientation.Portrait);
        }
    }
}
