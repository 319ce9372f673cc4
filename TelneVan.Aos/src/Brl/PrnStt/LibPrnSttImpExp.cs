/*
 * What the printer model and code installers share: a data file (an XML data set, with or without
 * its schema) read into result rows, the check of the required columns of a row (the valid rows
 * go on to the result document) and the rows of a document.
 */
using System.Data;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using TelneVan.Aos.Base;

namespace TelneVan.Aos.Brl.PrnStt {
   internal static class LibPrnSttImpExp {
      internal static XmlDocument ReadDataFile(string valFileName) {
         DataSet vData = new DataSet();
         vData.ReadXml(valFileName);
         XElement vResult = new XElement(LibDalProp.GpData);
         if (vData.Tables.Count > 0) {
            foreach (DataRow vRow in vData.Tables[0].Rows) {
               vResult.Add(new XElement(LibDalProp.GpResult,
                  vData.Tables[0].Columns.Cast<DataColumn>().Select(c => new XElement(c.ColumnName, vRow.IsNull(c) ? string.Empty : vRow[c].ToString()))));
            }
         }
         return LibXml.CreateXmlDocument(vResult);
      }

      internal static bool Verify(XmlReader valRecord, XmlDocument refXmlDocResult, StringBuilder refErrors, params string[] valRequiredColumns) {
         XElement vRecord = XElement.Load(valRecord);
         foreach (string vColumn in valRequiredColumns) {
            if (LibString.IsNullOrEmpty(LibPrnSttDb.Str(vRecord, vColumn), true)) {
               refErrors.AppendLine("Registro sin " + vColumn + ".");
               return false;
            }
         }
         refXmlDocResult.DocumentElement.AppendChild(refXmlDocResult.ImportNode(LibXml.CreateXmlDocument(vRecord).DocumentElement, true));
         return true;
      }

      internal static XElement[] Rows(XmlReader valRecords) {
         return XElement.Load(valRecords).DescendantsAndSelf(LibDalProp.GpResult).ToArray();
      }
   }
}
