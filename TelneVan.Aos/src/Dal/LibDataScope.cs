/*
 * Counts the rows a query returns on the current connection.
 */
using TelneVan.Aos.Base.Dal;

namespace TelneVan.Aos.Dal {
   public class LibDataScope {
      public int RecordCountOfSql(string valSql) {
         object vCount = LibDbCommand.ExecuteScalar("SELECT COUNT(*) FROM (" + valSql + ") AS vRecords", null, string.Empty, 0);
         return vCount == null ? 0 : LibConvert.ToInt(vCount);
      }
   }
}
