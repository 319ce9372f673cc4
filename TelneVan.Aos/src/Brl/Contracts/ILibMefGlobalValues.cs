/*
 * The global values a part of the program loads after login (library, application or component
 * values), exported to the shell through MEF.
 */
using System.ComponentModel.Composition;

namespace TelneVan.Aos.Brl.Contracts {
   public enum eGlobalValueType {
      LIBRARY,
      APPLICATION,
      COMPONENT
   }

   [InheritedExport]
   public interface ILibMefGlobalValues {
      eGlobalValueType Type { get; }
      string Name { get; }
      bool LoadCurrentValues();
   }
}
