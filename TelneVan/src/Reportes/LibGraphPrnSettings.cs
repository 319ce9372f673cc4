/*
 * Holds the graphic-print settings for the whole process in static fields, read and written
 * through static properties and Get/Set method pairs. FillValues copies the five persisted
 * settings from a LibGraphPrnSettingsNav record. The font size, DocsWithRif and the three SP flags
 * are set separately, and LibWorkPaths reads GetSPShowTraceOfReports when resolving report files.
 */
using TelneVan.Base;

namespace TelneVan.Reportes
{
    public class LibGraphPrnSettings
    {
        /// <summary>
        /// Protected, so the class cannot be instantiated from outside its hierarchy; all of its
        /// state is static.
        /// </summary>
        protected LibGraphPrnSettings()
        {
        }

        private static bool mSpecifyPrintQuality;
        private static ePrintQuality mPrintQuality;
        private static bool mDisplayPrinterDialog;
        private static bool mPrintEmitDate;
        private static bool mPrintPageNumber;
        private static bool mSPShowTraceOfReports;
        private static bool mSPShowReportInViewer;
        private static bool mSPShowSQLInViewer;
        /// <summary>
        /// Starts at 10, while the other fields start at their type defaults: false, 0, and the
        /// zero value of ePrintQuality.
        /// </summary>
        private static float mFontSizeForCompanyName = 10;
        private static int mDocsWithRif;
        

        // Properties -------------------------------
        
        public static bool SpecifyPrintQuality
        {
            get => mSpecifyPrintQuality;
            set => mSpecifyPrintQuality = value;
        }
        
        public static ePrintQuality PrintQuality
        {
            get => mPrintQuality;
            set => mPrintQuality = value;
        }
        public static string PrintQualityAsDB
        {
            // The enum's integer value goes through LibConvert.EnumToDbValue to get its database
            // form, while PrintQualityAsString uses LibEPrintQuality for display text.
            get  =>  LibConvert.EnumToDbValue((int)mPrintQuality);
        }
        public static string PrintQualityAsString
        {
            get  =>  LibEPrintQuality.ToString(mPrintQuality);
        }

        public static bool DisplayPrinterDialog
        {
            get => mDisplayPrinterDialog;
            set => mDisplayPrinterDialog = value;
        }

        public static bool PrintEmitDate
        {
            get => mPrintEmitDate;
            set => mPrintEmitDate = value;
        }
        
        public static bool PrintPageNumber
        {
            get => mPrintPageNumber;
            set => mPrintPageNumber = value;
        }

        public static float FontSizeForCompanyName
        {
            get => mFontSizeForCompanyName;
            set => mFontSizeForCompanyName = value;
        }

        public static int DocsWithRif
        {
            get => mDocsWithRif;
            set => mDocsWithRif = value;
        }

        /// <summary>
        /// Copies five values; FontSizeForCompanyName, DocsWithRif and the SP flags keep their
        /// current values. The argument must not be null, since its properties are read directly.
        /// </summary>
        public static void FillValues(LibGraphPrnSettingsNav valInsCurrentSettings)
        {
            LibGraphPrnSettings.SpecifyPrintQuality = valInsCurrentSettings.SpecifyPrintQuality;
            LibGraphPrnSettings.PrintQuality = valInsCurrentSettings.PrintQuality;
            LibGraphPrnSettings.DisplayPrinterDialog = valInsCurrentSettings.DisplayPrinterDialog;
            LibGraphPrnSettings.PrintEmitDate = valInsCurrentSettings.PrintEmitDate;
            LibGraphPrnSettings.PrintPageNumber = valInsCurrentSettings.PrintPageNumber;
        }

        /// <summary>
        /// The SP flags use method pairs instead of properties. The trace flag also makes
        /// LibWorkPaths.PathOfRpxFile suppress its own not-found warning and show the trace
        /// instead.
        /// </summary>
        public static bool GetSPShowTraceOfReports()
        {
            return mSPShowTraceOfReports;
        }
        public static void SetSPShowTraceOfReports(bool valNewValue)
        {
            mSPShowTraceOfReports = valNewValue;
        }
        public static bool GetSPShowReportInViewer()
        {
            return mSPShowReportInViewer;
        }
        public static void SetSPShowReportInViewer(bool valNewValue)
        {
            mSPShowReportInViewer = valNewValue;
        }
        public static bool GetSPShowSQLInViewer()
        {
            return mSPShowSQLInViewer;
        }
        public static void SetSPShowSQLInViewer(bool valNewValue)
        {
            mSPShowSQLInViewer = valNewValue;
        }
    }
}
