/*
 * Paper widths a80, a132 and a227, numbered 0 to 2.
 */
namespace TelneVan.Reportes {
   public enum ePaperWidth {
      a80,
      a132,
      a227
   }
}
