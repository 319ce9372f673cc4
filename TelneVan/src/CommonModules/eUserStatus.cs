/*
 * User status values: UsrActivo as 0, UsrInactivo as 1.
 */
namespace TelneVan.CommonModules {
   public enum eUserStatus {
      UsrActivo,
      UsrInactivo
   }
}
