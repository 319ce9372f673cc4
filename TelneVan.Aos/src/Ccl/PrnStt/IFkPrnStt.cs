/*
 * The rows the foreign-key lookups of the print settings show: a report with special margins,
 * and a printer model.
 */
namespace TelneVan.Aos.Ccl.PrnStt {
   public interface IFkGraphPrnReportMarginViewModel {
      string ReportName { get; set; }
   }

   public interface IFkPrinterModelViewModel {
      string Model { get; set; }
      string AppliesFor { get; set; }
      bool CanPrintInTextMode { get; set; }
   }
}
