/*
 * Turns error details into an ActiveReports report and sends it to the printer or to a PDF file.
 * PrintError and ExportError each create their own LibRpxErrorInfo instance and pass it to
 * ConfigErrorMessage, which fills it in. They send it on only when that call returns true.
 * ConfigErrorMessage supplies a default program name and version, sets each label and text field,
 * stamps the footer, and applies the library's default page settings.
 */
using DataDynamics.ActiveReports;
namespace TelneVan.Base {
   internal class LibErrorRpt{
      public LibErrorRpt() {
      }
      public static void PrintError(string valCompanyName, string valProgramName, string valProgramVersion, string valExceptionType, string valDescription, string valStackTrace, string valLastSql, string valAdditionalInfo, string valRegSettings) {
         // A new report per call, so no state is shared between printed or exported errors.
         ActiveReport3 ErrorMsgRpx = new LibRpxErrorInfo();
         if (ConfigErrorMessage(ErrorMsgRpx, valCompanyName, valProgramName, valProgramVersion, valExceptionType, valDescription, valStackTrace, valLastSql, valAdditionalInfo, valRegSettings)) {
            // Sends one copy to the printer, titled "Mensaje de Error".
            LibARReport.SendReportToPrinter(ErrorMsgRpx, "Mensaje de Error", 1, false);
         }
      }

      public static void ExportError(string valCompanyName, string valProgramName, string valProgramVersion, string valExceptionType, string valDescription, string valStackTrace, string valLastSql, string valAdditionalInfo, string valRegSettings) {
         ActiveReport3 ErrorMsgRpx = new LibRpxErrorInfo();
         if (ConfigErrorMessage(ErrorMsgRpx, valCompanyName, valProgramName, valProgramVersion, valExceptionType, valDescription, valStackTrace, valLastSql, valAdditionalInfo, valRegSettings)) {
            // The output path is the application path joined directly to a fixed name, with the
            // PDF format chosen.
            LibARReport.SendReportToDisk(ErrorMsgRpx, "Mensaje de Error", eExportFileFormat.Pdf, LibApp.AppPath() + "Mensaje de Error", false);
         }
      }
      /// <summary>
      /// Always returns true, so the callers' checks never block sending.
      /// </summary>
      private static bool ConfigErrorMessage(ActiveReport3 refRpt, string valCompanyName, string valProgramName, string valProgramVersion, string valExceptionType, string valDescription, string valStackTrace, string valLastSql, string valAdditionalInfo, string valRegSettings) {
         // An empty program name falls back to the assembly name.
         if (LibString.Len(valProgramName) == 0) {
            valProgramName = LibApp.AppAssemblyName();
         }
         // The "###()" marker, not an empty string, triggers the assembly-version fallback.
         if (LibString.S1IsEqualToS2(valProgramVersion, "###()")) {
            valProgramVersion = LibApp.AppAssemblyVersion();
         }
         LibARReport.ConfigLabel(refRpt, "lblCurrentCompanyName", valCompanyName);
         LibARReport.ConfigLabel(refRpt, "lblProgramName", valProgramName);
         LibARReport.ConfigLabel(refRpt, "lblProgramVersion", valProgramVersion);
         LibARReport.ConfigLabel(refRpt, "lblExceptionType", valExceptionType);
         LibARReport.ConfigFieldStr(refRpt, "txtDescription", valDescription, "");
         LibARReport.ConfigFieldStr(refRpt, "txtStackTrace", valStackTrace, "");
         LibARReport.ConfigFieldStr(refRpt, "txtLastSql", valLastSql, "");
         LibARReport.ConfigFieldStr(refRpt, "txtAdditionalInfo", valAdditionalInfo, "");
         LibARReport.ConfigFieldStr(refRpt, "txtRegSettings", valRegSettings, "");
         // Footer shows today as dd/MM/yyyy, three spaces, then the current hour string.
         LibARReport.ConfigLabel(refRpt, "lblPageFooterInfo", LibConvert.ToStr(LibDate.Today(), "dd/MM/yyyy") + "   " + LibDate.CurrentHourAsStr);
         LibARMargins.SetDefaultPageSettingsToLibraryReports(refRpt);
         return true;
      }
   }
}
