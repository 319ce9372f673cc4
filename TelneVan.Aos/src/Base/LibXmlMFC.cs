/*
 * The multi-file controllers (company and others) chosen in the session: one element per record,
 * holding the key field and its type, taken from the application memory.
 */
using System.Xml;

namespace TelneVan.Aos.Base {
   public class LibXmlMFC : XmlDocument {
      public const string RootName = "GpMFC";

      public LibXmlMFC() {
         AppendChild(CreateElement(RootName));
      }

   }
}
