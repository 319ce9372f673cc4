namespace TelneVan.Aos.Base {
   /// <summary>
   /// The user state of a backup worker's progress: the company being saved and the message
   /// (declared in 001, where LibBackUp reports it).
   /// </summary>
   public class LibNoticationBackupProgess {
      public string ProgressCompanyName { get; set; }
      public string ProgressMessage { get; set; }
   }
}
