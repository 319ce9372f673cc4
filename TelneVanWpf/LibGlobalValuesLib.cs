/*
 * The library's global values, loaded by the shell after login (ILibMefGlobalValues of type LIBRARY, exported to it
 * through MEF): the library parameters (001's table of automatic-backup settings) into the session settings the shell
 * reads for the automatic backup. The library program has no company, so no company is chosen at start-up.
 */
using TelneVan.Aos.Base;
using TelneVan.Aos.Brl.Contracts;
using TelneVan.CommonModules;

namespace TelneVan.Lib.Wpf {
   public class LibGlobalValuesLib : ILibMefGlobalValues {
      public eGlobalValueType Type {
         get { return eGlobalValueType.LIBRARY; }
      }

      public string Name {
         get { return "Parámetros de Librería"; }
      }

      public bool LoadCurrentValues() {
         bool vResult = new LibParametersLibNav().ChooseCurrent();
         LibCurrentSettings.UseAutomaticBackupOfDatabase = vResult && LibParametersLib.UseAutomaticBackupOfDatabase;
         LibCurrentSettings.DaysBetweenEachBackup = LibParametersLib.DaysBetweenEachBackup;
         LibCurrentSettings.PathForAutomaticBackup = LibParametersLib.PathForAutomaticBackup;
         LibCurrentSettings.BackupType = eBackUpType.AllCompanies;
         LibCurrentSettings.ChooseCompanyOnStartup = false;
         LibCurrentSettings.ChooseLastUsedCompany = false;
         return vResult;
      }
   }
}
