/*
 * Lists eleven field record kinds, from TFR_String as 0 to TFR_Calculated as 10.
 */
namespace TelneVan.Reportes {
   public enum eTypeFieldRecord {
      TFR_String,
      TFR_Numeric,
      TFR_Enum,
      TFR_Table,
      TFR_Date,
      TFR_Boolean,
      TFR_ShortText,
      TFR_LongText,
      TFR_Array,
      TFR_Hour,
      TFR_Calculated
   }
}
