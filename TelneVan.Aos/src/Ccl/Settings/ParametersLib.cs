/*
 * The library parameters record (Secuencial 1), the row of 001's ParametersLib table
 * (TelneVan.CommonModules.LibParametersLibNav) with the columns the Aos screens add to it.
 */
using System;
using TelneVan.Base;

namespace TelneVan.Aos.Ccl.Settings {
   public class ParametersLib {
      public int Secuencial { get; set; }
      public bool UseAutomaticBackupOfDatabaseAsBool { get; set; }
      public eCompressionType CompressionModeAsEnum { get; set; }
      public eBackUpType BackupTypeAsEnum { get; set; }
      public int DaysBetweenEachBackup { get; set; }
      public string PathForAutomaticBackup { get; set; }
      public eChooseCompanyMode ChooseCompanyModeAsEnum { get; set; }
      public bool ChooseCompanyOnStartupAsBool { get; set; }
      public bool ChooseLastUsedCompanyAsBool { get; set; }
      public string CertifiedCompany { get; set; }
      public bool AllowBusinessTransactionsAsBool { get; set; }
      public eOverwriteRestoreErrorLog OverwriteRestoreErrorLogAsEnum { get; set; }
      public string NombreOperador { get; set; }
      public DateTime FechaUltimaModificacion { get; set; }

      /// <summary>
      /// Only the strings and the date are set. Secuencial and DaysBetweenEachBackup stay 0 and the
      /// flags stay false. The shown enums take their first member: Win95Sr2, Lista and No.
      /// </summary>
      public ParametersLib() {
         PathForAutomaticBackup = string.Empty;
         CertifiedCompany = string.Empty;
         NombreOperador = string.Empty;
         FechaUltimaModificacion = LibDate.Today();
      }
   }
}
