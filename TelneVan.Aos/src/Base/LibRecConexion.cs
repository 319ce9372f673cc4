/*
 * The record a foreign-key retrieval hands back: the row the user chose, as XML.
 */
using System.Xml;

namespace TelneVan.Aos.Base {
   public class LibRecConexion {
      public XmlDocument Info { get; set; }
   }
}
