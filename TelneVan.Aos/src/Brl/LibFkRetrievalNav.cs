/*
 * Runs the query of a foreign-key retrieval: the SELECT the search gives, narrowed and sorted by the
 * SQLWhere and SQLOrderBy of its parameters, on the connection the configuration key names.
 */
using System.Text;
using System.Xml;
using TelneVan.Aos.Base;
using TelneVan.Aos.Base.Dal;

namespace TelneVan.Aos.Brl {
   public class LibFkRetrievalNav : ILibDataSearch {
      private readonly string _ConfigKey;

      public LibFkRetrievalNav(string initConfigKey) {
         _ConfigKey = initConfigKey;
      }

      public bool ConnectFk(string valQuery, ref XmlDocument refResulset, StringBuilder valXmlParamsExpression) {
         return LibDbCommand.SelectWithCriteria(valQuery, ref refResulset, valXmlParamsExpression, _ConfigKey);
      }
   }
}
