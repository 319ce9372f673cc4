/*
 * Records in the version tables of 001 (LibVersionNav, LibVersionLibNav) and in the framework's
 * Lib.Version and Lib.VersionLib the versions a restructuring has reached: the previous current
 * version becomes the old one; a program without its row gets one. CreateLibVersionTables (the WPF
 * start's table creation) creates the Lib schema and those two tables, with the rows of 001's.
 */
using TelneVan.Aos.Base;
using TelneVan.Aos.Base.Dal;
using TelneVan.CommonModules;

namespace TelneVan.Aos.Dal {
   public class LibTpvCreator {
      public const string VersionTable = "Lib.Version";
      public const string VersionLibTable = "Lib.VersionLib";

      public void AddOrUpdateVersionApp(string valInitialsOfProgram, string valProgramVersion, string valDataBaseVersion) {
         foreach (string vTable in new string[] { new LibVersionNav().GetTableName(), VersionTable }) {
            LibGpParams vParams = new LibGpParams();
            vParams.AddInString("InitialsOfProgram", valInitialsOfProgram, 5);
            vParams.AddInString("ProgramVersion", valProgramVersion, 4);
            vParams.AddInString("DataBaseVersion", valDataBaseVersion, 4);
            int vRows = LibDbCommand.ExecuteNonQuery("UPDATE " + vTable + " SET ProgramOldVersion = ProgramCurrentVersion, ProgramCurrentVersion = @ProgramVersion, DataBaseCurrentVersion = @DataBaseVersion"
               + " WHERE InitialsOfProgram = @InitialsOfProgram", vParams.Get(), string.Empty, 0);
            if (vRows == 0) {
               LibDbCommand.ExecuteNonQuery("INSERT INTO " + vTable + " (InitialsOfProgram, DataBaseCurrentVersion, ProgramCurrentVersion) VALUES (@InitialsOfProgram, @DataBaseVersion, @ProgramVersion)",
                  vParams.Get(), string.Empty, 0);
            }
         }
      }

      public void AddOrUpdateVersionLib(string valInitialsOfProgram, string valVersion) {
         foreach (string vTable in new string[] { new LibVersionLibNav().GetTableName(), VersionLibTable }) {
            LibGpParams vParams = new LibGpParams();
            vParams.AddInString("InitialsOfProgram", valInitialsOfProgram, 5);
            vParams.AddInString("Version", valVersion, 10);
            int vRows = LibDbCommand.ExecuteNonQuery("UPDATE " + vTable + " SET OldVersion = CurrentVersion, CurrentVersion = @Version WHERE InitialsOfProgram = @InitialsOfProgram",
               vParams.Get(), string.Empty, 0);
            if (vRows == 0) {
               LibDbCommand.ExecuteNonQuery("INSERT INTO " + vTable + " (InitialsOfProgram, CurrentVersion) VALUES (@InitialsOfProgram, @Version)",
                  vParams.Get(), string.Empty, 0);
            }
         }
      }

      /// <summary>
      /// The Lib schema (CREATE SCHEMA alone in its batch, as SQL Server asks) and Lib.Version and Lib.VersionLib with the
      /// columns the framework reads, when missing; then their rows become those of 001's tables, which both starts'
      /// restructures write, so that they hold the versions of the database.
      /// </summary>
      public void CreateLibVersionTables() {
         LibGpParams vParams = new LibGpParams();
         vParams.AddInString("Schema", "Lib", 128);
         if (LibConvert.ToInt(LibDbCommand.ExecuteScalar("SELECT COUNT(*) FROM INFORMATION_SCHEMA.SCHEMATA WHERE SCHEMA_NAME = @Schema", vParams.Get(), string.Empty, 0)) == 0) {
            LibDbCommand.ExecuteNonQuery("CREATE SCHEMA Lib", null, string.Empty, 0);
         }
         LibDbo vDbo = new LibDbo();
         if (!vDbo.Exists(VersionTable, eDboType.Table)) {
            LibDbCommand.ExecuteNonQuery("CREATE TABLE " + VersionTable + " (InitialsOfProgram varchar(5) NOT NULL, DataBaseCurrentVersion varchar(4), ProgramCurrentVersion varchar(4), ProgramOldVersion varchar(4))",
               null, string.Empty, 0);
         }
         if (!vDbo.Exists(VersionLibTable, eDboType.Table)) {
            LibDbCommand.ExecuteNonQuery("CREATE TABLE " + VersionLibTable + " (InitialsOfProgram varchar(5) NOT NULL, CurrentVersion varchar(10), OldVersion varchar(10))", null, string.Empty, 0);
         }
         LibDbCommand.ExecuteNonQuery("DELETE FROM " + VersionTable + "; INSERT INTO " + VersionTable + " (InitialsOfProgram, DataBaseCurrentVersion, ProgramCurrentVersion, ProgramOldVersion)"
            + " SELECT InitialsOfProgram, DataBaseCurrentVersion, ProgramCurrentVersion, ProgramOldVersion FROM " + new LibVersionNav().GetTableName(), null, string.Empty, 0);
         LibDbCommand.ExecuteNonQuery("DELETE FROM " + VersionLibTable + "; INSERT INTO " + VersionLibTable + " (InitialsOfProgram, CurrentVersion, OldVersion)"
            + " SELECT InitialsOfProgram, CurrentVersion, OldVersion FROM " + new LibVersionLibNav().GetTableName(), null, string.Empty, 0);
      }
   }
}
