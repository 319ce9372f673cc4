/*
 * Database kinds: DbAccess, DbSqlServer, and NotAssigned as 2.
 */
namespace TelneVan.DbAdo {
   public enum eDataBaseType {
      DbAccess,
      DbSqlServer,
      NotAssigned
   }
}
