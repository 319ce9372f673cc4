/*
 * Backup and restore settings of the library program for the Aos backup screens: as in the WinForms start
 * (LibBackupRestoreLib), there is no company controller table, and restoring is always allowed.
 */
using TelneVan.Aos.Base;

namespace TelneVan.Lib.Wpf {
   public class LibBackupSettingsLib : ILibBackupSettings {
      private readonly LibMfcControllerInfo _Controller = new LibMfcControllerInfo() { TableName = string.Empty, FieldName = string.Empty };

      public string ControllerName {
         get { return string.Empty; }
      }

      public LibMfcControllerInfo Controller {
         get { return _Controller; }
      }

      public void Initialize() {
      }
   }

   public class LibRestoreSettingsLib : ILibRestoreSettings {
      public void Initialize() {
      }

      public bool IsRestoreDataAllowed() {
         return true;
      }
   }
}
