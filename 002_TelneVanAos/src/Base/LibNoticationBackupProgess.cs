namespace TelneVan.Aos.Base {
   /// <summary>
   /// The user state of a backup worker's progress: the company being saved and the message.
   /// </summary>
   public class LibNoticationBackupProgess {
      public string ProgressCompanyName { get; set; }
      public string ProgressMessage { get; set; }
   }
}
