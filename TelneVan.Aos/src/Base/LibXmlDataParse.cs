/*
 * Reads the rows of a result document: the GpResult elements (or, in a document without them,
 * the elements under the root), each with one child element per column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace TelneVan.Aos.Base {
   public class LibXmlDataParse : IDisposable {
      public LibXmlDataParse()
         : this(null) {
      }

      public LibXmlDataParse(XmlDocument initDocument) {
         Doc = initDocument ?? new XmlDocument();
      }

      public XmlDocument Doc { get; private set; }

      public int Count() {
         return Rows().Count;
      }

      public bool CanRead() {
         return Count() > 0;
      }

      public string GetString(int valRow, string valColumn, string valDefault) {
         List<XmlElement> vRows = Rows();
         if (valRow < 0 || valRow >= vRows.Count) {
            return valDefault;
         }
         XmlNode vColumn = vRows[valRow].SelectSingleNode(valColumn);
         if (vColumn == null) {
            XmlAttribute vAttribute = vRows[valRow].Attributes[valColumn];
            return vAttribute == null ? valDefault : vAttribute.Value;
         }
         return vColumn.InnerText;
      }

      /// <summary>
      /// The column of the first row; empty when there is no row or column.
      /// </summary>
      public string GetStringOrDefaultValue(string valColumn) {
         return GetString(0, valColumn, string.Empty);
      }

      /// <summary>
      /// The attribute of the first element of that name under the first group element; empty
      /// when any is missing.
      /// </summary>
      public string GetAttributeValue(string valGroupName, string valElementName, string valAttributeName) {
         XmlElement vGroup = Doc.GetElementsByTagName(valGroupName).OfType<XmlElement>().FirstOrDefault();
         XmlElement vElement = vGroup == null ? null : vGroup.GetElementsByTagName(valElementName).OfType<XmlElement>().FirstOrDefault();
         return vElement == null ? string.Empty : vElement.GetAttribute(valAttributeName);
      }

      public void Dispose() {
         Doc = new XmlDocument();
      }

      private List<XmlElement> Rows() {
         if (Doc.DocumentElement == null) {
            return new List<XmlElement>();
         }
         List<XmlElement> vRows = Doc.GetElementsByTagName(LibParserHelper.RowName).OfType<XmlElement>().ToList();
         if (vRows.Count == 0) {
            vRows = Doc.DocumentElement.ChildNodes.OfType<XmlElement>().ToList();
         }
         return vRows;
      }
   }
}
