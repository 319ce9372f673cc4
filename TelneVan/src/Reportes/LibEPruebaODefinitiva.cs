/*
 * Labels ePruebaODefinitiva values in Spanish for display. The final choice reads as the action
 * "Imprimir Planilla" rather than its own name, the draft reads as "Borrador", and any other value
 * gives an empty string.
 */
using TelneVan.Base;
namespace TelneVan.Reportes {
   public class LibEPruebaODefinitiva : LibEnum {
      public override string Name() {
         return "PruebaODefinitiva";
      }

      public override string ToString(int enumValue) {
         ePruebaODefinitiva PruebaODefinitiva;

         PruebaODefinitiva = (ePruebaODefinitiva)enumValue;
         switch (PruebaODefinitiva) {
            case ePruebaODefinitiva.Definitiva: return "Imprimir Planilla";
            case ePruebaODefinitiva.Borrador: return "Borrador";
         }
         return "";
      }

      public override int LastEnum() {
         return 1;
      }

      public static string ToString(ePruebaODefinitiva PruebaODefinitiva) {
         return new LibEPruebaODefinitiva().ToString((int)PruebaODefinitiva);
      }
   }
}
