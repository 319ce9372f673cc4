/*
 * The answer of a business action: whether it succeeded and the data it returned.
 */
using System.Xml;

namespace TelneVan.Aos.Base {
   public class LibResponse {
      public bool Success { get; set; }
      public XmlDocument Info { get; set; }
   }
}
