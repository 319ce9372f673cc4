/*
 * The backups the program makes by itself (on start-up, or scheduled from the command line): the
 * whole database goes into a zip in the given folder through 001's backup, the worker reports the
 * stages, and the backup is written to the audit history.
 */
using System.ComponentModel;
using TelneVan.Aos.Base;

namespace TelneVan.Aos.Brl.Backup {
   public static class LibAutomaticBackUp {
      /// <summary>
      /// Runs the backup, sending progress to the worker when one is given. refZipName changes only
      /// when the backup succeeds, so on failure the caller keeps whatever it passed in.
      /// </summary>
      public static bool ExecuteAutomaticBackupOnStartup(string valDataPath, string valBackupDir, eBackUpType valBackUpType, ILibBackupSettings valSettings, string valComments, ref string refZipName, BackgroundWorker valWorker) {
         return Execute(valDataPath, valBackupDir, valBackUpType, ref refZipName, valWorker);
      }

      public static bool ExecuteProgrammedBackup(string valDataPath, string valBackupDir, eBackUpType valBackUpType, ILibBackupSettings valSettings, string valComments, ref string refZipName, BackgroundWorker valWorker) {
         return Execute(valDataPath, valBackupDir, valBackUpType, ref refZipName, valWorker);
      }

      /// <summary>
      /// Runs with no worker, so no progress is reported. outZipName is cleared first and stays
      /// empty when the backup fails.
      /// </summary>
      public static bool ExecuteAutomaticBackup(string valDataPath, string valBackupDir, eBackUpType valBackUpType, ILibBackupSettings valSettings, string valComments, out string outZipName) {
         outZipName = string.Empty;
         return Execute(valDataPath, valBackupDir, valBackUpType, ref outZipName, null);
      }

      /// <summary>
      /// Both paths get a trailing slash before LibBackUp.ExecuteAutomaticBackup runs. Only a
      /// successful backup sets the zip name, adds an audit row (automatic mode, one company) and
      /// reports 100 percent. After a failure the worker has seen only the 0 percent notice.
      /// </summary>
      private static bool Execute(string valDataPath, string valBackupDir, eBackUpType valBackUpType, ref string refZipName, BackgroundWorker valWorker) {
         string vProgramInitials = LibDefGen.ProgramInfo.ProgramInitials;
         Report(valWorker, 0, "Respaldando la base de datos...");
         string vZipName;
         bool vResult = LibBackUp.ExecuteAutomaticBackup(LibIO.AddSlashCharToEndOfPathIfRequired(valDataPath), LibIO.AddSlashCharToEndOfPathIfRequired(valBackupDir), vProgramInitials, out vZipName);
         if (vResult) {
            refZipName = vZipName;
            new LibBackupAudit().WriteLog(valDataPath, vProgramInitials, vZipName, valBackUpType, eBackupMode.Automatic, 1);
            Report(valWorker, 100, "Respaldo finalizado");
         }
         return vResult;
      }

      /// <summary>
      /// Progress is sent only when a worker is given and it has WorkerReportsProgress set.
      /// BackgroundWorker.ReportProgress throws when that flag is off.
      /// </summary>
      private static void Report(BackgroundWorker valWorker, int valPercent, string valMessage) {
         if (valWorker != null && valWorker.WorkerReportsProgress) {
            valWorker.ReportProgress(valPercent, new LibNoticationBackupProgess { ProgressMessage = valMessage });
         }
      }
   }
}
