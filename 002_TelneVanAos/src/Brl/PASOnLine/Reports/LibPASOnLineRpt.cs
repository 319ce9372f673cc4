/*
 * The data retrievers the list screens of the online support hand to their generic list report.
 */
using TelneVan.Aos.Base.Report;

namespace TelneVan.Aos.Brl.PASOnLine.Reports {
   public class LibContactInformationRpt : ILibReportInfo {
   }

   public class LibNotificationRpt : ILibReportInfo {
   }

   public class LibRequestSupportRpt : ILibReportInfo {
   }
}
