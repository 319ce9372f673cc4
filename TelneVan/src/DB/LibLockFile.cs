/*
 * Guards database maintenance jobs with marker files in a logic-unit directory. Each job type maps
 * to a fixed file name. Creating a lock writes a descriptive line into that file and then keeps it
 * open with no sharing, and deleting a lock releases that handle before removing the file. An
 * instance holds at most one open lock stream, so creating a second lock closes the handle of the
 * first; the Create/Delete pair for a job type must run on the same instance.
 */
using TelneVan.Base;
using TelneVan.IOMng;
using TelneVan.Utilities;

namespace TelneVan.DB
{
    public class LibLockFile
    {
        private string mLockFileDir;
        /// <summary>
        /// The only open handle on a lock file, or null when none is held. Each create replaces it,
        /// and a delete of an existing file clears it.
        /// </summary>
        private System.IO.FileStream mCurrentLockFile = null;

        public enum eLockFileType
        {
            ProcBackupDB,
            ProcRestructureDB,
            ProcOverwriteDB,
            ProcMaintenanceDB,
            /// <summary>
            /// The aliases take the values of the process members, so Backup and ProcBackupDB are
            /// the same value and fall into the same case in every switch below.
            /// </summary>
            Backup = ProcBackupDB,
            StructureReCreation = ProcRestructureDB,
            SupervisorExecution = ProcMaintenanceDB
        }

        /// <summary>
        /// The directory is stored as given and file names are appended to it directly, so it must
        /// already end with a path separator; "C:\\Unidad\\" gives "C:\\Unidad\\REES_AYR.TXT".
        /// </summary>
        public LibLockFile(string initLogicUnitDir)
        {
            this.LockFileDir = initLogicUnitDir;
        }

        private string LockFileDir
        {
            get { return mLockFileDir; }
            set { mLockFileDir = value; }
        }

        public bool CreateLockFileOfRestructureDB()
        {
            return CreateLockingFile(LibLockFile.eLockFileType.ProcRestructureDB);
        }

        public bool DeleteLockFileOfRestructureDB()
        {
            return DeleteLockingFile(LibLockFile.eLockFileType.ProcRestructureDB);
        }

        private string FileNameRestructureDb(bool valReturnWithPath)
        {
            string Result = "REES_AYR.TXT";
            if (valReturnWithPath)
            {
                Result = LockFileDir + Result;
            }
            return Result;
        }

        private string FileNameBackupDb(bool valReturnWithPath)
        {
            string Result = "RESP_IAP.TXT";
            if (valReturnWithPath)
            { 
                Result = LockFileDir + Result;
            }
            return Result;
        }

        private string FileNameOverwriteDb(bool valReturnWithPath)
        {
            string Result = "OWDB_AYR.TXT";
            if (valReturnWithPath)
            { 
                Result = LockFileDir + Result;
            }
            return Result;
        }

        public string LockingFileNameWithPath(LibLockFile.eLockFileType valLockFile)
        {
            // Only the backup, restructure and overwrite jobs have a lock file; ProcMaintenanceDB
            // and its alias fall to the default and get an empty string.
            switch (valLockFile)
            {
                case LibLockFile.eLockFileType.ProcBackupDB:
                    return FileNameBackupDb(true);
                case LibLockFile.eLockFileType.ProcRestructureDB:
                    return FileNameRestructureDb(true);
                case LibLockFile.eLockFileType.ProcOverwriteDB:
                    return FileNameOverwriteDb(true);
                default:
                    return "";
            }
        }

        private string DescriptiveLineForLockFile(LibLockFile.eLockFileType valLockFile)
        {
            string Result;
            // Overwrite and maintenance jobs get an empty line; the other two get their text
            // followed by today's date as formatted by LibConvert.DateToKeyOrder.
            switch (valLockFile)
            {
                case LibLockFile.eLockFileType.ProcBackupDB:
                    Result = "Respaldando la base de datos.";
                    break;
                case LibLockFile.eLockFileType.ProcRestructureDB:
                    Result = "Reestructurando la base de datos.";
                    break;
                default:
                    return "";
            }
            Result += LibConvert.DateToKeyOrder(LibDate.Today());
            return Result;
        }

        private bool CreateLockingFile(LibLockFile.eLockFileType valLockFileType)
        {
            string LocalLockingName = LockingFileNameWithPath(valLockFileType);

            // The line is written before the file is opened below. Once this instance holds the
            // file with FileShare.None, any other open of it, including a write, fails until the
            // handle is closed.
            LibFile.WriteLineInFile(LocalLockingName, DescriptiveLineForLockFile(valLockFileType));
            if (mCurrentLockFile != null)
            {
                mCurrentLockFile.Close();
            }
            // FileMode.Open requires the file written just above to exist; otherwise File.Open
            // throws FileNotFoundException, which propagates to the caller.
            mCurrentLockFile = System.IO.File.Open(LocalLockingName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.None);
            return true;// NOTA: siempre lo crea.
        }

        private bool DeleteLockingFile(LibLockFile.eLockFileType valLockFileType)
        {
            bool Result = true;
            string LocalLockingName;

            LocalLockingName = LockingFileNameWithPath(valLockFileType);
            // A missing file counts as already unlocked, and the method returns true without
            // touching the held stream.
            if (LibIO.FileExists(LocalLockingName))
            {
                // The handle is released first because the file was opened with no sharing, and
                // deleting it while held would fail. This closes whichever lock the instance
                // holds, even one for the other job type.
                if (mCurrentLockFile != null)
                {
                    mCurrentLockFile.Flush();
                    mCurrentLockFile.Close();
                    mCurrentLockFile = null;
                }
                Result = LibIO.DeleteFile(LocalLockingName);
            }
            return Result;
        }

        public bool CreateLockFileOfBackupDB()
        {
            return CreateLockingFile(LibLockFile.eLockFileType.ProcBackupDB);
        }

        public bool DeleteLockFileOfBackupDB()
        {
            return DeleteLockingFile(LibLockFile.eLockFileType.ProcBackupDB);
        }
    }
}
