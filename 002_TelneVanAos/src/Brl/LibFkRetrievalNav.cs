/*
 * Runs the query of a foreign-key retrieval: the SELECT the search gives, narrowed and sorted by the
 * SQLWhere and SQLOrderBy of its parameters, on the connection the configuration key names.
 */
using System.Text;
using System.Xml;
using System.Xml.Linq;
using TelneVan.Aos.Base;
using TelneVan.Aos.Base.Dal;

namespace TelneVan.Aos.Brl {
   public class LibFkRetrievalNav : ILibDataSearch {
      private readonly string _ConfigKey;

      public LibFkRetrievalNav(string initConfigKey) {
         _ConfigKey = initConfigKey;
      }

      public bool ConnectFk(string valQuery, ref XmlDocument refResulset, StringBuilder valXmlParamsExpression) {
         string vWhere = string.Empty;
         string vOrderBy = string.Empty;
         if (valXmlParamsExpression != null && valXmlParamsExpression.Length > 0) {
            foreach (XElement vParam in XElement.Parse(valXmlParamsExpression.ToString()).Descendants("GpParam")) {
               if ((string)vParam.Attribute("Name") == "SQLWhere") {
                  vWhere = vParam.Value;
               } else if ((string)vParam.Attribute("Name") == "SQLOrderBy") {
                  vOrderBy = vParam.Value;
               }
            }
         }
         string vSql = valQuery;
         if (!LibString.IsNullOrEmpty(vWhere, true)) {
            vSql += " WHERE " + vWhere;
         }
         if (!LibString.IsNullOrEmpty(vOrderBy, true)) {
            vSql += " ORDER BY " + vOrderBy;
         }
         refResulset = LibDbCommand.ExecuteSelect(vSql, null, _ConfigKey, 0);
         return !LibXml.IsEmptyOrNull(refResulset) && refResulset.DocumentElement.HasChildNodes;
      }
   }
}
