/*
 * XML helpers between the DOM (XmlDocument) the business layer returns and LINQ to XML.
 */
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace TelneVan.Aos.Base {
   public static class LibXml {
      public static XDocument LoadXDoc(this XmlDocument valDocument) {
         if (valDocument == null || valDocument.DocumentElement == null) {
            return new XDocument();
         }
         using (XmlNodeReader vReader = new XmlNodeReader(valDocument)) {
            return XDocument.Load(vReader);
         }
      }

      public static bool IsEmptyOrNull(XmlDocument valDocument) {
         return valDocument == null || valDocument.DocumentElement == null || !valDocument.DocumentElement.HasChildNodes;
      }

      public static XmlReader CreateXmlReader(XmlNode valNode) {
         return new XmlNodeReader(valNode);
      }

      public static XmlReader CreateXmlReader(string valXml) {
         return XmlReader.Create(new StringReader(valXml));
      }

      public static XmlDocument CreateXmlDocument(XmlReader valReader) {
         XmlDocument vResult = new XmlDocument();
         vResult.Load(valReader);
         return vResult;
      }

      public static XmlDocument CreateXmlDocument(XElement valElement) {
         return CreateXmlDocument(valElement.CreateReader());
      }

      /// <summary>
      /// The value of the first element of that name under the element; empty when there is none.
      /// </summary>
      public static string GetPropertyString(XElement valElement, string valPropertyName) {
         if (valElement == null) {
            return string.Empty;
         }
         XElement vProperty = valElement.DescendantsAndSelf(valPropertyName).FirstOrDefault();
         return vProperty == null ? string.Empty : vProperty.Value;
      }

      /// <summary>
      /// The value of the property in the first record (element) of the given name.
      /// </summary>
      public static string GetPropertyString(XElement valElement, string valRecordName, string valPropertyName) {
         if (valElement == null) {
            return string.Empty;
         }
         return GetPropertyString(valElement.DescendantsAndSelf(valRecordName).FirstOrDefault(), valPropertyName);
      }
   }
}
