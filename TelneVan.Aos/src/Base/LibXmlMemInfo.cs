/*
 * The application memory: the global values chosen at run time (company, multi-file controllers
 * and the special values of the program), kept in one XML document. Each source adds its values
 * as the children of one element named after its record; reading a value looks it up by record and
 * field.
 */
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace TelneVan.Aos.Base {
   public class LibXmlMemInfo : XmlDocument {
      public const string RootName = "GpAppMemInfo";

      public LibXmlMemInfo() {
         AppendChild(CreateElement(RootName));
      }

      /// <summary>
      /// Adds the element to the memory, or replaces the element of the same name.
      /// </summary>
      public void GlobalValuesAddOrReplace(XElement valValues) {
         if (valValues == null) {
            return;
         }
         GlobalValuesAddOrReplace(valValues, valValues.Name.LocalName);
      }

      /// <summary>
      /// Stores the values under the record name, replacing what that record held before.
      /// </summary>
      public void GlobalValuesAddOrReplace(XElement valValues, string valRecordName) {
         if (valValues == null || LibString.IsNullOrEmpty(valRecordName, true)) {
            return;
         }
         XmlNode vOld = DocumentElement.SelectSingleNode(valRecordName);
         if (vOld != null) {
            DocumentElement.RemoveChild(vOld);
         }
         XmlElement vRecord = CreateElement(valRecordName);
         foreach (XElement vItem in valValues.DescendantsAndSelf().Where(e => !e.HasElements)) {
            if (vItem == valValues) {
               continue;
            }
            XmlNode vField = vRecord.SelectSingleNode(vItem.Name.LocalName);
            if (vField == null) {
               vField = vRecord.AppendChild(CreateElement(vItem.Name.LocalName));
            }
            vField.InnerText = vItem.Value;
         }
         foreach (XAttribute vAttr in valValues.Attributes()) {
            XmlNode vField = vRecord.SelectSingleNode(vAttr.Name.LocalName);
            if (vField == null) {
               vField = vRecord.AppendChild(CreateElement(vAttr.Name.LocalName));
            }
            vField.InnerText = vAttr.Value;
         }
         DocumentElement.AppendChild(vRecord);
      }

      /// <summary>
      /// The value of the field in the record; empty when either is missing.
      /// </summary>
      public string GlobalValuesGetString(string valRecordName, string valFieldName) {
         XmlNode vRecord = DocumentElement.SelectSingleNode(valRecordName);
         if (vRecord == null) {
            return string.Empty;
         }
         XmlNode vField = vRecord.SelectSingleNode(valFieldName);
         return vField == null ? string.Empty : vField.InnerText;
      }
   }
}
