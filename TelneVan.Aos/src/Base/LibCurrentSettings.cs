/*
 * The library settings of the session (automatic backup and company choice at start-up), read
 * from the library parameters after login.
 */
namespace TelneVan.Aos.Base {
   public static class LibCurrentSettings {
      public static bool UseAutomaticBackupOfDatabase { get; set; }
      public static eBackUpType BackupType { get; set; }
      public static int DaysBetweenEachBackup { get; set; }
      public static string PathForAutomaticBackup { get; set; }
      public static bool ChooseCompanyOnStartup { get; set; }
      public static bool ChooseLastUsedCompany { get; set; }
   }
}
