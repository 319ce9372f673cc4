/*
 * The message handlers of 008, 009 and 011. 008's handler also
 * registers the restructure handler (004's LibRestructurationHelper, token "LibRestructureDbMessage").
 */
using TelneVan.Aos.Uil;
using TelneVan.Aos.Uil.PASOnLine;
using TelneVan.Aos.Uil.Settings;

namespace TelneVan.Lib.Wpf {
   public static partial class Program {
      static partial void RegisterMessageHandlers() {
         LibMessagesHandler.RegisterMessages();
         LibPASOnLineHandler.RegisterMessages();
         LibSettingsMessagesHandler.RegisterMessages();
      }
   }
}
