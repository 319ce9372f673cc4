/*
 * Records in the version tables of 001 (LibVersionNav, LibVersionLibNav) the versions a
 * restructuring has reached: the previous current version becomes the old one; a program without
 * its row gets one.
 */
using TelneVan.Aos.Base;
using TelneVan.Aos.Base.Dal;
using TelneVan.CommonModules;

namespace TelneVan.Aos.Dal {
   public class LibTpvCreator {
      public void AddOrUpdateVersionApp(string valInitialsOfProgram, string valProgramVersion, string valDataBaseVersion) {
         string vTable = new LibVersionNav().GetTableName();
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

      public void AddOrUpdateVersionLib(string valInitialsOfProgram, string valVersion) {
         string vTable = new LibVersionLibNav().GetTableName();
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
}
