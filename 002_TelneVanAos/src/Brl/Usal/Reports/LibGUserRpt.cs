/*
 * The data retriever of the users list, handed by the users screen to its list report.
 */
using TelneVan.Aos.Base.Report;

namespace TelneVan.Aos.Brl.Usal.Reports {
   public class LibGUserRpt : ILibReportInfo {
   }
}
