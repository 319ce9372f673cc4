namespace TelneVan.Aos.Brl.Backup {
   /// <summary>
   /// How a backup was started: by the user, or by the program (on start-up or scheduled).
   /// </summary>
   public enum eBackupMode {
      Manual,
      Automatic
   }
}
