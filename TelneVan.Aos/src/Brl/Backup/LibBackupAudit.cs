/*
 * The audit history of backups: each backup made adds a row (program, date, mode, type, file and
 * number of companies) to Lib.BackupAuditHistory, which the automatic backup reads to know when
 * the last one was made. The history is set when its table exists; WriteLog creates it.
 */
using System;
using System.Text;
using TelneVan.Aos.Base;
using TelneVan.Aos.Base.Dal;
using TelneVan.Aos.Dal;

namespace TelneVan.Aos.Brl.Backup {
   public class LibBackupAudit {
      public const string TableName = "Lib.BackupAuditHistory";

      public bool IsSetBackupAuditHistory() {
         return new LibDbo().Exists(TableName, eDboType.Table);
      }

      /// <summary>
      /// The date of the program's last backup in that mode; DateTime.MinValue when there is none.
      /// </summary>
      public DateTime DateOfTheLastAutomaticBackup(string valProgramInitials, eBackupMode valMode) {
         if (!IsSetBackupAuditHistory()) {
            return DateTime.MinValue;
         }
         LibGpParams vParams = new LibGpParams();
         vParams.AddInString("ProgramInitials", valProgramInitials, 10);
         vParams.AddInInteger("BackupMode", (int)valMode);
         object vDate = LibDbCommand.ExecuteScalar("SELECT MAX(BackupDate) FROM " + TableName + " WHERE ProgramInitials = @ProgramInitials AND BackupMode = @BackupMode", vParams.Get(), string.Empty, 0);
         return vDate == null ? DateTime.MinValue : LibConvert.ToDate(vDate);
      }

      public void WriteLog(string valDataPath, string valProgramInitials, string valBackupPath, eBackUpType valBackUpType, eBackupMode valMode, int valCompanyCount) {
         if (!IsSetBackupAuditHistory()) {
            StringBuilder vCreate = new StringBuilder();
            vCreate.Append("CREATE TABLE " + TableName + " (");
            vCreate.Append("ProgramInitials varchar(10) NOT NULL, BackupDate datetime NOT NULL, BackupMode int NOT NULL, ");
            vCreate.Append("BackupType int NOT NULL, BackupPath varchar(500) NOT NULL, DataPath varchar(500) NOT NULL, CompanyCount int NOT NULL)");
            LibDbCommand.ExecuteNonQuery(vCreate.ToString(), null, string.Empty, 0);
         }
         LibGpParams vParams = new LibGpParams();
         vParams.AddInString("ProgramInitials", valProgramInitials, 10);
         vParams.AddInInteger("BackupMode", (int)valMode);
         vParams.AddInInteger("BackupType", (int)valBackUpType);
         vParams.AddInString("BackupPath", valBackupPath, 500);
         vParams.AddInString("DataPath", valDataPath, 500);
         vParams.AddInInteger("CompanyCount", valCompanyCount);
         LibDbCommand.ExecuteNonQuery("INSERT INTO " + TableName + " (ProgramInitials, BackupDate, BackupMode, BackupType, BackupPath, DataPath, CompanyCount) "
            + "VALUES (@ProgramInitials, GETDATE(), @BackupMode, @BackupType, @BackupPath, @DataPath, @CompanyCount)", vParams.Get(), string.Empty, 0);
      }
   }
}
