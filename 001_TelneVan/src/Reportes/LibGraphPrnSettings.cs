using TelneVan.Base;

namespace TelneVan.Reportes
{
    public class LibGraphPrnSettings
    {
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
            get  =>  LibConvert.EnumToDbValue((int)mPrintQuality);
        }
        public static string PrintQualityAsString
        {
            get  =>  ((LibEnum)new LibEPrintQuality()).ToString((int)mPrintQuality);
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

        public static void FillValues(LibGraphPrnSettingsNav valInsCurrentSettings)
        {
            LibGraphPrnSettings.SpecifyPrintQuality = valInsCurrentSettings.SpecifyPrintQuality;
            LibGraphPrnSettings.PrintQuality = valInsCurrentSettings.PrintQuality;
            LibGraphPrnSettings.DisplayPrinterDialog = valInsCurrentSettings.DisplayPrinterDialog;
            LibGraphPrnSettings.PrintEmitDate = valInsCurrentSettings.PrintEmitDate;
            LibGraphPrnSettings.PrintPageNumber = valInsCurrentSettings.PrintPageNumber;
        }

        internal static bool GetSPShowTraceOfReports()
        {
            return mSPShowTraceOfReports;
        }
        internal static void SetSPShowTraceOfReports(bool valNewValue)
        {
            mSPShowTraceOfReports = valNewValue;
        }
        internal static bool GetSPShowReportInViewer()
        {
            return mSPShowReportInViewer;
        }
        internal static void SetSPShowReportInViewer(bool valNewValue)
        {
            mSPShowReportInViewer = valNewValue;
        }
        internal static bool GetSPShowSQLInViewer()
        {
            return mSPShowSQLInViewer;
        }
        internal static void SetSPShowSQLInViewer(bool valNewValue)
        {
            mSPShowSQLInViewer = valNewValue;
        }
    }
}
