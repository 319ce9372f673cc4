/*
 * Translates eDateOutputFormat values into Spanish labels for display and into .NET custom date
 * and time patterns. An unmatched value gets an empty label but the "dd/MM/yyyy" pattern.
 */
using TelneVan.Base;

namespace TelneVan.Reportes {
   public class LibEDateOutputFormat : LibEnum {
      public override string Name() {
         return "OutputFormat para Fechas";
      }

      public override string ToString(int enumValue) {
         eDateOutputFormat DateOutputFormat;

         DateOutputFormat = (eDateOutputFormat)enumValue;
         switch (DateOutputFormat) {
            case eDateOutputFormat.DateLong: return "Fecha Larga";
            case eDateOutputFormat.DateShort: return "Fecha Corta";
            case eDateOutputFormat.HourLong: return "Hora Larga";
            case eDateOutputFormat.DateLongWithDayAndMonthName: return "Fecha Larga con Nombres de dia y mes";
            case eDateOutputFormat.DateLongWithMonthName: return "Fecha Larga con Nombre de mes";
         }
         return "";
      }

      public override int LastEnum() {
         return 4;
      }

      public static string ToString(eDateOutputFormat DateOutputFormat) {
         return new LibEDateOutputFormat().ToString((int)DateOutputFormat);
      }

      /// <summary>
      /// The quoted 'de' is literal text, and MMMM and dddd are the full month and day names of the
      /// current culture. hh with tt gives a 12-hour clock, so 14:05 prints as 02:05 followed by
      /// the culture's PM designator.
      /// </summary>
      public static string ToOutputFormat(eDateOutputFormat DateOutputFormat) {
         switch (DateOutputFormat) {
            case eDateOutputFormat.DateLong: return "dd/MM/yyyy";
            case eDateOutputFormat.DateShort: return "dd/MM/yy";
            case eDateOutputFormat.HourLong: return "hh:mm tt";
            case eDateOutputFormat.DateLongWithMonthName: return "dd 'de' MMMM 'de' yyyy";
            case eDateOutputFormat.DateLongWithDayAndMonthName: return "dddd dd 'de' MMMM 'de' yyyy";
            default: return "dd/MM/yyyy";
         }
      }
   }
}
