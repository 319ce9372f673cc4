/*
 * Carries, as public fields with no behaviour, the settings for one ActiveReports report run:
 * report, document, copies, dialog flags and output path.
 */
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;

namespace TelneVan.Base {
   public class ThreadReportViewer {
      public string mReportName = "";
      public ActiveReport3 mRpt;
      public Document mDoc;
      public short mNCopies = 1;
      public bool mShowPrintDialog;
      public bool mShowPrintProgressDialog;
      public bool mShowModeless;
      public string mOutPutPath;
      public bool mShowSQLInViewer;

   }
}
