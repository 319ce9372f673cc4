/*
 * The report of the printer models list: the data retriever the list screen hands to the generic
 * list report.
 */
using TelneVan.Aos.Base.Report;

namespace TelneVan.Aos.Brl.PrnStt.Reports {
   public class LibPrinterModelRpt : ILibReportInfo {
   }
}
