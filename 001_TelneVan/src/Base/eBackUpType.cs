namespace TelneVan.Base {
   public enum eBackUpType {
      OneCompany,
      AllCompanies,
      AllCompaniesIndiv
   }
}
