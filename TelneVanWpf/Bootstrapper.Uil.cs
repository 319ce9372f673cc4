/*
 * The bootstrapper's calls into 010 and 012.
 */
using TelneVan.Aos.Uil.PrnStt;
using TelneVan.Aos.Uil.Usal;

namespace TelneVan.Lib.Wpf {
   public partial class Bootstrapper {
      /// <summary>
      /// Levels are defined on one LibSecurityLevels between StartDefinition and CloseDefinition,
      /// after the user-security collection has been registered.
      /// </summary>
      partial void DefineSecurityLevels() {
         LibSecurityLevels vLevels = new LibSecurityLevels();
         vLevels.StartDefinition();
         vLevels.CloseDefinition(false, true, true, true);
      }

      partial void InitializePrinterSettings() {
         LibInitPrnSttLibrary.Initialize();
      }
   }
}
