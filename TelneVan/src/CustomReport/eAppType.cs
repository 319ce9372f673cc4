/*
 * Application types TVB and TCS, plus NotAssigned as 2.
 */
namespace TelneVan.CustomReport {
   public enum eAppType {
      TVB,
      TCS,
      NotAssigned
   }
}
