/*
 * The session flags of the print settings: whether the full Aos menus are on, and the report
 * tracing flags, which are 001's report settings (LibGraphPrnSettings) that the reports read.
 */
using TelneVan.Reportes;

namespace TelneVan.Aos.Ccl.PrnStt {
   public static class LibPrnSttGlobals {
      public static bool IsFullAOS { get; set; }

      public static bool ShowTraceOfReports {
         get { return LibGraphPrnSettings.GetSPShowTraceOfReports(); }
         set { LibGraphPrnSettings.SetSPShowTraceOfReports(value); }
      }

      public static bool ShowReportOnlyInViewer {
         get { return LibGraphPrnSettings.GetSPShowReportInViewer(); }
         set { LibGraphPrnSettings.SetSPShowReportInViewer(value); }
      }

      public static bool ShowSqlInViewer {
         get { return LibGraphPrnSettings.GetSPShowSQLInViewer(); }
         set { LibGraphPrnSettings.SetSPShowSQLInViewer(value); }
      }
   }
}
