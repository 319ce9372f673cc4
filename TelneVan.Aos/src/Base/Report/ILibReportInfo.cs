/*
 * The object a list screen hands to its generic report: the data retriever of a module, which
 * gives the report its rows for the search parameters.
 */
using System.Text;
using System.Xml;

namespace TelneVan.Aos.Base.Report {
   public interface ILibReportInfo {
      bool GetDataFromModule(string valModule, ref XmlDocument refXmlDocument, StringBuilder valXmlParamsExpression);
   }
}
