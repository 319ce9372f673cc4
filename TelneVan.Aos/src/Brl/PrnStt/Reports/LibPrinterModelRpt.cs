/*
 * The report of the printer models list: the data retriever the list screen hands to the generic
 * list report.
 */
using System.Text;
using System.Xml;
using TelneVan.Aos.Base.Report;

namespace TelneVan.Aos.Brl.PrnStt.Reports {
   public class LibPrinterModelRpt : ILibReportInfo {
      public bool GetDataFromModule(string valModule, ref XmlDocument refXmlDocument, StringBuilder valXmlParamsExpression) {
         return new LibPrinterModelNav().GetDataFromModule(valModule, ref refXmlDocument, valXmlParamsExpression);
      }
   }
}
