/*
 * The printer chosen on one machine (table CurrentPrinter): its name and its printer model.
 * fldTimeStamp is above zero once the record was read from the database.
 */
namespace TelneVan.Aos.Ccl.PrnStt {
   public class CurrentPrinter {
      public CurrentPrinter() {
         Clear();
      }

      public string MachineName { get; set; }
      public string PrinterName { get; set; }
      public string PrinterModel { get; set; }
      public long fldTimeStamp { get; set; }

      public void Clear() {
         MachineName = string.Empty;
         PrinterName = string.Empty;
         PrinterModel = string.Empty;
         fldTimeStamp = 0;
      }
   }
}
