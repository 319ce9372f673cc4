/*
 * The history of the program versions installed on the database (001's InstalledVersion table).
 */
using TelneVan.CommonModules;

namespace TelneVan.Aos.DefGen {
   public static class LibInstalledVersion {
      /// <summary>
      /// Records the running program's version (the one the callers pass) with today's date, when
      /// the history table exists.
      /// </summary>
      public static void AddThisVersionToHistory(string valProgramVersion) {
         new LibInstalledVersionNav(false).AddThisVersionToHistory();
      }
   }
}
