/*
 * The choices of the print settings. The page orientation is stored as its number (0 vertical,
 * 1 horizontal) in the report margins table; PorDefecto is the "leave the report's own" choice.
 * The texts of the company-name font sizes are the sizes themselves.
 */
using TelneVan.Aos.Base;

namespace TelneVan.Aos.Ccl.PrnStt {
   public enum ePageOrientation {
      [LibEnumDescription("Vertical")]
      Vertical = 0,
      [LibEnumDescription("Horizontal")]
      Horizontal,
      [LibEnumDescription("Por Defecto")]
      PorDefecto,
      // Otros nombres de las mismas orientaciones en las vistas.
      Portrait = Vertical,
      Landscape = Horizontal
   }

   public enum eWhichDocsWithRif {
      [LibEnumDescription("Ninguno")]
      Ninguno = 0,
      [LibEnumDescription("Todos")]
      Todos
   }

   public enum eFontSizeCiaName {
      [LibEnumDescription("8")]
      Tamano8 = 0,
      [LibEnumDescription("10")]
      Tamano10,
      [LibEnumDescription("12")]
      Tamano12,
      [LibEnumDescription("14")]
      Tamano14
   }

   public enum eInsertSource {
      [LibEnumDescription("Manual")]
      Manual = 0,
      [LibEnumDescription("Instalación")]
      Instalacion
   }
}
