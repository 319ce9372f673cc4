/*
 * The backup and restore settings of the program: which multi-file controller (company) a backup
 * is made of, and whether a restore is allowed. The program supplies them at start-up. They are
 * declared here, in the Aos namespace, so that 001's LibBackUp can hold them for the Aos screens.
 */
namespace TelneVan.Aos.Base {
   public interface ILibBackupSettings {
      string ControllerName { get; }
      LibMfcControllerInfo Controller { get; }
      void Initialize();
   }

   public interface ILibRestoreSettings {
      void Initialize();
      bool IsRestoreDataAllowed();
   }

   public class LibMfcControllerInfo {
      public string TableName { get; set; }
      public string FieldName { get; set; }
   }
}
