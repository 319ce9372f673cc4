/*
 * Gives Spanish labels for the screen, printer and disk values of ePrintingDevice, returning an
 * empty string for any other value. The static overload wraps the instance method.
 */
using TelneVan.Base;

namespace TelneVan.Reportes {
   public class LibEPrintingDevice : LibEnum {
      public override string Name() {
         return "Dispositivo de Impresión";
      }

      public override string ToString(int enumValue) {
         ePrintingDevice PrintingDevice;

         PrintingDevice = (ePrintingDevice)enumValue;
         switch (PrintingDevice) {
            case ePrintingDevice.Screen: return "Pantalla";
            case ePrintingDevice.Printer: return "Impresora";
            case ePrintingDevice.Disk: return "Disco";
         }
         return "";
      }

      public override int LastEnum() {
         return 2;
      }

      public static string ToString(ePrintingDevice PrintingDevice) {
         return new LibEPrintingDevice().ToString((int)PrintingDevice);
      }
   }
}
