/*
 * Date and time output formats, from DateLong as 0 to HourLong as 4.
 */
namespace TelneVan.Reportes {
   public enum eDateOutputFormat {
      DateLong,
      DateShort,
      DateLongWithMonthName,
      DateLongWithDayAndMonthName,
      HourLong
   }
}
