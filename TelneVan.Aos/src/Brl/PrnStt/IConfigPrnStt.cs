/*
 * The saved print settings of this machine in one element, read at start-up into the printing
 * statics.
 */
using System.Xml.Linq;

namespace TelneVan.Aos.Brl.PrnStt {
   public interface IConfigPrnStt {
      XElement GetPrnSettings();
   }
}
