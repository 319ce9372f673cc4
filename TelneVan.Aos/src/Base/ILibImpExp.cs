/*
 * A module's import/export: reads a file into records, checks each record and adds them to the
 * database (valIsReinstall: the records replace the ones already there).
 */
using System.Text;
using System.Xml;

namespace TelneVan.Aos.Base {
   public interface ILibImpExp {
      XmlDocument ImportFile(string valFileName, string valSeparator);
      bool VerifyIntegrityOfRecord(XmlReader valRecord, XmlDocument refXmlDocResult, StringBuilder refErrors);
      void AddRecord(XmlReader valRecords, LibProgressManager refManager, bool valIsReinstall);
   }
}
