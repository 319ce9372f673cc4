/*
 * The data retrievers the list screens of the online support hand to their generic list report.
 */
using System.Text;
using System.Xml;
using TelneVan.Aos.Base.Report;

namespace TelneVan.Aos.Brl.PASOnLine.Reports {
   /// <summary>
   /// Pass-through report retriever for contact information. It holds no fields and builds a new
   /// LibContactInformationNav for each call.
   /// </summary>
   public class LibContactInformationRpt : ILibReportInfo {
      public bool GetDataFromModule(string valModule, ref XmlDocument refXmlDocument, StringBuilder valXmlParamsExpression) {
         return new LibContactInformationNav().GetDataFromModule(valModule, ref refXmlDocument, valXmlParamsExpression);
      }
   }

   /// <summary>
   /// Works the same way as the class above, but goes to LibNotificationNav. The XML document comes
   /// back through the ref parameter, and the navigator's bool is returned unchanged.
   /// </summary>
   public class LibNotificationRpt : ILibReportInfo {
      public bool GetDataFromModule(string valModule, ref XmlDocument refXmlDocument, StringBuilder valXmlParamsExpression) {
         return new LibNotificationNav().GetDataFromModule(valModule, ref refXmlDocument, valXmlParamsExpression);
      }
   }

   /// <summary>
   /// The same pass-through again, this time to LibRequestSupportNav.
   /// </summary>
   public class LibRequestSupportRpt : ILibReportInfo {
      public bool GetDataFromModule(string valModule, ref XmlDocument refXmlDocument, StringBuilder valXmlParamsExpression) {
         return new LibRequestSupportNav().GetDataFromModule(valModule, ref refXmlDocument, valXmlParamsExpression);
      }
   }
}
