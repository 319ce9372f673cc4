/*
 * The contracts of the search screens: the entity a search window lists and acts on, the module
 * search and the foreign-key retrieval.
 */
using System.Text;
using System.Xml;
using TelneVan.Aos.Base.Report;

namespace TelneVan.Aos.Base {
   public interface ILibDbSearch {
      bool GetData(string valQuery, ref XmlDocument refResulset, StringBuilder valXmlParamsExpression);
      void DoAction(object refCallingForm, eAccionSR valAction, string valExtendedAction, XmlDocument valXmlRow);
      ILibReportInfo GetDataRetrievesInstance();
   }

   public interface ILibDbSearchModule {
      bool GetDataFromModule(string valModule, ref XmlDocument refXmlDocument, StringBuilder valXmlParamsExpression);
   }

   public interface ILibDataSearch {
      bool ConnectFk(string valModule, ref XmlDocument refXmlDocument, StringBuilder valXmlParamsExpression);
   }
}
