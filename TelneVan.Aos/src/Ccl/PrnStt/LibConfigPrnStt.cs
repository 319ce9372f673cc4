/*
 * The model of the print settings hub: it holds no data of its own.
 */
namespace TelneVan.Aos.Ccl.PrnStt {
   public class LibConfigPrnStt {
   }
}
