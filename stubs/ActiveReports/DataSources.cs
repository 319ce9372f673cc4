// Stand-in for the data-source part (namespace DataDynamics.ActiveReports.DataSources) of the ActiveReports 3 API used
// by this program, written from the program's calls: a SQL text and a connection string, read at Run through
// System.Data.SqlClient (so the repo's SQL Server stand-in serves it).
using System.Data;
using System.Data.SqlClient;

namespace DataDynamics.ActiveReports.DataSources {
   public class SqlDBDataSource {
      public string ConnectionString { get; set; }
      public string SQL { get; set; }

      /// <summary>Runs SQL (the first result set that has columns) into a table.</summary>
      internal DataTable Fill() {
         var table = new DataTable("SqlDBDataSource");
         using (var connection = new SqlConnection(ConnectionString))
         using (var adapter = new SqlDataAdapter(SQL, connection)) {
            adapter.SelectCommand.CommandTimeout = 0;
            adapter.Fill(table);
         }
         return table;
      }
   }
}
