/*
 * Application types AppCom as 0 and AppNet as 1.
 */
namespace TelneVan.Utilities {
   public enum eApplicationType {
      AppCom,
      AppNet
   }
}
