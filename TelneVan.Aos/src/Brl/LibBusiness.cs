/*
 * Direct SQL for the framework's own queries (versions, program checks): one value, or the rows as
 * a result document. The configuration key names the connection (empty: the current one).
 */
using System.Text;
using System.Xml;
using TelneVan.Aos.Base.Dal;

namespace TelneVan.Aos.Brl {
   public static class LibBusiness {
      public static object ExecuteScalar(string valSql, string valConfigKey, int valTimeout) {
         return LibDbCommand.ExecuteScalar(valSql, null, valConfigKey, valTimeout);
      }

      public static XmlDocument ExecuteSelect(string valSql, StringBuilder valParams, string valConfigKey, int valTimeout) {
         return LibDbCommand.ExecuteSelect(valSql, valParams, valConfigKey, valTimeout);
      }

      public static bool TestConnetion(string valConfigKey) {
         return LibDbCommand.TestConnection(valConfigKey);
      }
   }
}
