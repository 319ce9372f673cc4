/*
 * The data retriever of the users list, handed by the users screen to its list report.
 */
using System.Text;
using System.Xml;
using TelneVan.Aos.Base.Report;

namespace TelneVan.Aos.Brl.Usal.Reports {
   public class LibGUserRpt : ILibReportInfo {
      public bool GetDataFromModule(string valModule, ref XmlDocument refXmlDocument, StringBuilder valXmlParamsExpression) {
         return new LibGUserNav().GetDataFromModule(valModule, ref refXmlDocument, valXmlParamsExpression);
      }
   }
}
