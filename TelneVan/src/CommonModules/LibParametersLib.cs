/*
 * Holds backup parameters in static fields and uses them to decide on and run an automatic
 * database backup. FillValues copies the settings from a LibParametersLibNav record, and
 * GenerateAutomaticBackup reads them through the read-only properties, so FillValues must run
 * first. Until it does, the fields keep their defaults; with UseAutomaticBackupOfDatabase false,
 * the backup returns at once.
 */
using System;
using TelneVan.Base;
using TelneVan.DB;
using TelneVan.DbAdo;
using TelneVan.DefGen;
using TelneVan.IOMng;
using TelneVan.Backup;



namespace TelneVan.CommonModules {
    public class LibParametersLib {

        private static int mSecuencial;		        /* Es llave */       
        private static bool mUseAutomaticBackupOfDatabase;		
        private static int mDaysBetweenEachBackup;            
        private static string mPathForAutomaticBackup;

        public static int Secuencial {
            get { return mSecuencial; }
        }


        public static bool UseAutomaticBackupOfDatabase {
            get { return mUseAutomaticBackupOfDatabase; }
        }


        public static int DaysBetweenEachBackup {
            get { return mDaysBetweenEachBackup; }
        }


        public static string PathForAutomaticBackup {
            get { return mPathForAutomaticBackup; }
        }

        /// <summary>
        /// Copies the record into the static fields. When the configured backup folder does not
        /// exist, the default automatic backup folder from LibWorkPaths replaces it.
        /// </summary>
        public static void FillValues(LibParametersLibNav ParametersLib) {
            mSecuencial = ParametersLib.Secuencial;            
            mUseAutomaticBackupOfDatabase = ParametersLib.UseAutomaticBackupOfDatabase;            
            mDaysBetweenEachBackup = ParametersLib.DaysBetweenEachBackup;
            if (!LibIO.DirExists(ParametersLib.PathForAutomaticBackup)) {
                mPathForAutomaticBackup = LibWorkPaths.AutomaticBackUpDir(false);
            } else {
                mPathForAutomaticBackup = ParametersLib.PathForAutomaticBackup;
            }
        }

        /// <summary>
        /// Any exception raised by the checks or by the backup is caught and shown through
        /// LibError, so it never reaches the caller.
        /// </summary>
        public static void GenerateAutomaticBackup(System.Windows.Forms.Form refOwner, bool valShowSuccess) {
            try {
                if (LibString.S1IsEqualToS2(LibProduct.GetInitialsAdmInterno(), LibDefGen.ProgramInfo.ProgramInitials)) {
                    return;
                }
                // Skips any database whose name contains _INVALIDA, in any letter case.
                if (LibDefGen.DataBaseInfo.DataBaseName.IndexOf("_INVALIDA", StringComparison.CurrentCultureIgnoreCase) >= 0) {
                    return;
                }
                if (!UseAutomaticBackupOfDatabase) {
                    return;
                }
                if (!MustBackupDatabase(LibDefGen.ProgramInfo.ProgramInitials, PathForAutomaticBackup, DaysBetweenEachBackup)) {
                    return;

                }
                LibMsg.ShowInfoAndRefreshOwner(refOwner, "Se procederá a realizar el respaldo automático de la data. Esto tomará "
                    + "unos minutos, espere un momento por favor...", "RESPALDO AUTOMATICO");

                string nameOfZipFile;

                // The lock file in the logic unit folder marks a backup in progress. The finally
                // block deletes it even when the backup throws.
                LibLockFile lockFile = new LibLockFile(LibWorkPaths.LogicUnitDir);
                lockFile.CreateLockFileOfBackupDB();
                try {
                // The success message appears only when the backup returns true and valShowSuccess
                // is set.
                if (LibBackUp.ExecuteAutomaticBackupWithProgress(LibWorkPaths.ProgramDir,
                    PathForAutomaticBackup, LibDefGen.ProgramInfo.ProgramInitials, out nameOfZipFile)) {
                    if (valShowSuccess) {
                        LibMsg.ShowInfoAndRefreshOwner(refOwner, "El respaldo automático de la data ha concluido.\nEl archivo "
                            + "creado fue: " + nameOfZipFile, "PROCESO DE RESPALDO FINALIZADO");
                    }
                }
                } finally {
                    lockFile.DeleteLockFileOfBackupDB();
                }
            } catch (Exception ex) {
                LibError.Show(ex);
            }
        }

        /// <summary>
        /// Counts whole days from the last backup to today and compares them with the interval. A
        /// last backup 5 days ago with an interval of 7 gives 5 &gt;= 7, which is false; with an
        /// interval of 5 it gives true.
        /// </summary>
        private static bool MustBackupDatabase(string valProgramInitials, string valBackupPath, int valDaysBetweenEachBackup) {
            bool mustBackupDB = false;
            int daysOfDiff;
            DateTime dateOfLastBackUp = DateOfLastBackup(valProgramInitials, valBackupPath);
            
            daysOfDiff = LibDate.DateDiff("d", dateOfLastBackUp, LibDate.Today());
            if (daysOfDiff >= valDaysBetweenEachBackup) {
                mustBackupDB = true;
            }
            return mustBackupDB;
        }

        /// <summary>
        /// Builds the pattern from the initials, the word Total and the current year, so initials
        /// AB look for zip files named ABTotal followed by the year. Backups from earlier years
        /// therefore do not match.
        /// </summary>
        private static DateTime DateOfLastBackup(string valProgramInitials, string valBackupPath) {
            DateTime retValue;
            string patternName = valProgramInitials + "Total" + LibDate.Today().Year.ToString();
            retValue = LibFile.NewerFileDateForPattern(valBackupPath, patternName, "zip");
            return retValue;
        }
    }
}
