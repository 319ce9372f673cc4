/*
 * Maps ePrintQuality to Spanish labels and to System.Drawing.Printing resolution kinds. The static
 * ToString builds a new instance for each call, and unlisted values get an empty label.
 */
using TelneVan.Base;
using System.Drawing.Printing;

namespace TelneVan.Reportes {
   public class LibEPrintQuality : LibEnum {
      public override string Name() {
         return "Calidad de Impresión";
      }

      public override string ToString(int enumValue) {
         ePrintQuality PrintQuality;

         PrintQuality = (ePrintQuality)enumValue;
         switch (PrintQuality) {
            case ePrintQuality.Draft: return "Borrador";
            case ePrintQuality.High: return "Alta";
            case ePrintQuality.Low: return "Baja";
            case ePrintQuality.Normal: return "Normal";
         }
         return "";
      }

      public override int LastEnum() {
         return 3;
      }

      public static string ToString(ePrintQuality PrintQuality) {
         return new LibEPrintQuality().ToString((int)PrintQuality);
      }

      /// <summary>
      /// PrinterResolutionKind has no Normal member, so Normal and any unlisted value become
      /// Medium; Draft, High and Low map to their namesakes.
      /// </summary>
      public static PrinterResolutionKind ToPrinterResolutionKind(ePrintQuality PrintQuality) {
         switch (PrintQuality) {
            case ePrintQuality.Draft: return PrinterResolutionKind.Draft;
            case ePrintQuality.High: return PrinterResolutionKind.High;
            case ePrintQuality.Low: return PrinterResolutionKind.Low;
            default: return PrinterResolutionKind.Medium;
         }
      }
   }
}
