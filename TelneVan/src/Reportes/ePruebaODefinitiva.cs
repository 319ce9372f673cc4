/*
 * Print run kind: Definitiva as 0, Borrador as 1.
 */
namespace TelneVan.Reportes {
   public enum ePruebaODefinitiva {
      Definitiva,
      Borrador,
   }
}
