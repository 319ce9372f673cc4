/*
 * Enumerates two genders: Male as 0, Female as 1.
 */
namespace TelneVan.Base {
   public enum eGender {
      Male,
      Female
   }
}
