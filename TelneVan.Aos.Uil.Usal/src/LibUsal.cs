/*
 * Helpers of the users part. Ukrp gives the password as the user types it from the form the
 * GUser table keeps it in, handing on to 001's LibGUserNavigator, which writes that form.
 */
using TelneVan.CommonModules;

namespace TelneVan.Aos.Uil.Usal {
   internal static class LibUsal {
      internal static string Ukrp(string valStoredPassword) {
         return LibGUserNavigator.PwdUnKrp(valStoredPassword);
      }
   }
}
