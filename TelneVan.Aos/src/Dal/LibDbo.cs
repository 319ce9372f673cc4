/*
 * Database objects of the current connection: whether a table (schema.name or name) exists.
 */
using System.Text;
using TelneVan.Aos.Base;
using TelneVan.Aos.Base.Dal;

namespace TelneVan.Aos.Dal {
   public enum eDboType {
      Table
   }

   public class LibDbo {
      /// <summary>
      /// valType is not read: the lookup always goes to INFORMATION_SCHEMA.TABLES, where a view of
      /// that name also counts.
      /// </summary>
      public bool Exists(string valName, eDboType valType) {
         string vSchema = "dbo";
         string vName = valName;
         // The split is at the last dot, so "Lib.Version" gives schema "Lib" and name "Version",
         // and a name without a dot uses dbo.
         int vDot = valName.LastIndexOf('.');
         if (vDot >= 0) {
            vSchema = valName.Substring(0, vDot);
            vName = valName.Substring(vDot + 1);
         }
         LibGpParams vParams = new LibGpParams();
         vParams.AddInString("Schema", vSchema, 128);
         vParams.AddInString("Name", vName, 128);
         StringBuilder vSql = new StringBuilder();
         vSql.Append("SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_SCHEMA = @Schema AND TABLE_NAME = @Name");
         object vCount = LibDbCommand.ExecuteScalar(vSql.ToString(), vParams.Get(), string.Empty, 0);
         // A null count or 0 gives false.
         return vCount != null && LibConvert.ToInt(vCount) > 0;
      }
   }
}
