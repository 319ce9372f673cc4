/*
 * The server and database of the current connection.
 */
using System.Data.SqlClient;
using TelneVan.Aos.Base.Dal;

namespace TelneVan.Aos.Dal {
   public static class LibServiceInfo {
      public static string GetDatabaseName() {
         // Only the connection string is parsed and no query is sent; an unset Initial Catalog
         // gives empty text.
         return new SqlConnectionStringBuilder(LibDbCommand.ConnectionString(string.Empty)).InitialCatalog;
      }

      public static string GetServerName() {
         // Gives the Data Source of the same connection string, empty when it is not set.
         return new SqlConnectionStringBuilder(LibDbCommand.ConnectionString(string.Empty)).DataSource;
      }
   }
}
