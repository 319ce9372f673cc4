/*
 * Turns eHojaDeLaPlanilla values into Spanish labels, with an empty string for any other value.
 * The static overload builds a new instance only to call the instance method.
 */
using TelneVan.Base;

namespace TelneVan.Reportes {
   public class LibEHojaDeLaPlanilla : LibEnum {
      public override string Name() {
         return "HojaDeLaPlanilla";
      }

      public override string ToString(int enumValue) {
         eHojaDeLaPlanilla HojaDeLaPlanilla;

         HojaDeLaPlanilla = (eHojaDeLaPlanilla)enumValue;
         switch (HojaDeLaPlanilla) {
            case eHojaDeLaPlanilla.PrimeraHoja: return "Primera Hoja";
            case eHojaDeLaPlanilla.SegundaHoja: return "Segunda Hoja";
            case eHojaDeLaPlanilla.AmbasHojas: return "Ambas";
         }
         return "";
      }

      public override int LastEnum() {
         return 2;
      }

      public static string ToString(eHojaDeLaPlanilla HojaDeLaPlanilla) {
         return new LibEHojaDeLaPlanilla().ToString((int)HojaDeLaPlanilla);
      }
   }
}
