/*
 * Connection kinds: CnOleDb, CnSqlClient, and CnNotAssigned as 2.
 */
namespace TelneVan.DbAdo {
   public enum eConnectionType {
      CnOleDb,
      CnSqlClient,
      CnNotAssigned
   }
}
