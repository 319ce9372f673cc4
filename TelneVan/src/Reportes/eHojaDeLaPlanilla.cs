/*
 * Spreadsheet sheet choice: PrimeraHoja, SegundaHoja or AmbasHojas, 0 to 2.
 */
namespace TelneVan.Reportes {
   public enum eHojaDeLaPlanilla {
      PrimeraHoja,
      SegundaHoja,
      AmbasHojas
   }
}
