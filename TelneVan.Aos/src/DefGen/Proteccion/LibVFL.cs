/*
 * The licence revalidation that runs in the background while the program is used: it asks the
 * licence manager again, and when the licence no longer holds (the program is in demo) it asks the
 * shell to notify the user and lock the licensed actions.
 */
namespace TelneVan.Aos.DefGen.Proteccion {
   public class LibVFL {
      public void CheckProduct() {
         bool vExitApplication;
         LibProteccion.CheckIfIsDemoProgram(out vExitApplication);
         if (LibDefGen.IsDemoProgram) {
            LibDefGen.SendNotificationForFailedLicenseRevalidation = true;
         }
      }
   }
}
