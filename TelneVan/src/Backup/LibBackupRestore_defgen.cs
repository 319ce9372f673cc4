/*
 * Declares internal progress-callback delegates and the ILibBackupRestore contract, which supplies
 * backup settings and runs the steps for restoring one company by code and for after the data is
 * restored.
 */
using System.Windows.Forms;
using TelneVan.Base;
using TelneVan.DefGen;

namespace TelneVan.Backup {
   internal delegate void DlgtInitProgress(int valMaximum);
   internal delegate void DlgtModifyProgress(int valNewValue);
   internal delegate void DlgtShowProgressObjects(bool valShowProgressBar);
   public interface ILibBackupRestore {
      recBackUpSettings GetSettings();
      bool ExecuteProcessForRestoreCompany(string valCodeOfCompanyToRestore);
      bool ExecuteProcessAfterRestoreData();
   }
}
