/*
 * Lists four backup kinds as 0 to 3; every other name is an alias sharing one of those values.
 */
namespace TelneVan.Base {
   public enum eBackUpType {
      OneCompany,
      AllCompanies,
      AllCompaniesIndiv,
      Incremental,
      BackUpWithCompanies = OneCompany,
      CurrentCompany = OneCompany,
      BackUpAllCompanies = AllCompanies,
      Full = AllCompanies,
      BackUpAllCompaniesIndividual = AllCompaniesIndiv
   }
}
