/*
 * Holds the program's working directories in static properties and builds file paths from them for
 * backups, report templates, tables and per-country data. Most builders branch on
 * LibApp.IsRunningFromIde. In the development environment they work from the folder found by
 * locating "dotnet" in the application path, or they delegate to LibReportMng. An installed
 * program works from ProgramDir, DataBaseDir, TablesDir and the report directories, which must be
 * assigned before any builder runs and, since names are appended straight onto them, should end
 * with a backslash. InstallWorkPathsIfNotExists copies missing default folders from ProgramDir
 * into DataBaseDir.
 */
using System;
using System.IO;
using TelneVan.Base;
using TelneVan.Utilities;
using TelneVan.IOMng;
using TelneVan.Reportes;

namespace TelneVan.DefGen
{
    public class LibWorkPaths
    {
        /// <summary>
        /// Being private, the constructor blocks outside instantiation, and the static fields
        /// otherwise hold their declared defaults: null strings and ProductRequiresULSForReports
        /// true. It does not reset mTablesDir.
        /// </summary>
        private LibWorkPaths()
        {
            mDataBaseDir = "";
            mProgramDir = "";
            mLogicUnitDir = "";
            mPrintingFormatDir = "";
            mImportExportDir = "";
            mOriginalReportDir = "";
            mUserReportDir = "";
            mProductRequiresULSForReports = true;
        }

        private static string mProgramDir;
        private static string mDataBaseDir;
        private static string mLogicUnitDir;
        private static string mPrintingFormatDir;
        private static string mImportExportDir;
        private static string mTablesDir;
        private static string mOriginalReportDir;
        private static string mUserReportDir;
        private static bool mProductRequiresULSForReports = true;

        public static string ProgramDir
        {
            get { return mProgramDir; }
            set { mProgramDir = value; }
        }

        public static string DataBaseDir
        {
            get { return mDataBaseDir; }
            set
            {
                // An empty value falls back to LogicUnitDir when that is non-empty, so
                // LogicUnitDir has to be set first for the fallback to apply. With LogicUnitDir
                // "C:\\Unidad\\", assigning "" stores "C:\\Unidad\\"; any other value, or an empty
                // one with no LogicUnitDir, is stored as given.
                if (LibString.Len(value) == 0 && LibString.Len(LibWorkPaths.LogicUnitDir) > 0)
                {
                    mDataBaseDir = LibWorkPaths.LogicUnitDir;
                }
                else
                {
                    mDataBaseDir = value;
                }
            }
        }

        public static string LogicUnitDir
        {
            get => mLogicUnitDir;
            set => mLogicUnitDir = value;
        }

        public static string PrintingFormatDir
        {
            get =>  mPrintingFormatDir;
            set =>  mPrintingFormatDir = value;
        }

        public static string ImportExportDir
        {
            get  =>  mImportExportDir;
            set  =>  mImportExportDir = value;
        }
        
        public static string TablesDir
        {
            get  =>  mTablesDir;
            set  =>  mTablesDir = value;
        }

        public static string OriginalReportDir
        {
            get => mOriginalReportDir;
            set => mOriginalReportDir = value;
        }

        public static string UserReportDir
        {
            get => mUserReportDir;
            set => mUserReportDir = value;
        }

        public static bool ProductRequiresULSForReports
        {
            get { return mProductRequiresULSForReports; }
            set { mProductRequiresULSForReports = value; }
        }

        public static string AutomaticBackUpDir(bool valIsBackupOfReestDbProcess)
        {
            // The restructuring backup goes one level deeper, into an ADREEST subfolder of the
            // ordinary backup folder under LogicUnitDir.
            if (valIsBackupOfReestDbProcess)
            {
                return(LogicUnitDir + "RESPALDO DE DATA\\ADREEST\\");
            }
            else
            {
                return(LogicUnitDir + "RESPALDO DE DATA\\");
            }
        }

        /// <summary>
        /// The folder names are exposed partly as properties and partly as methods, so callers must
        /// use the matching form, as in FolderNameTables versus FolderNameTablesRST().
        /// </summary>
        public static string  FolderNamePrintingFormat { get => "Formatos de Impresion"; }
        public static string  FolderNameImpExp { get => "ImpExp"; }
        public static string  FolderNameTables { get => "Tablas"; }
        public static string FolderNameReports()
        {
            return "Reportes";
        }

        public static string FolderNameFondos
        {
            get { return "Fondos"; }
        }

        public static string FolderNameTablesRST()
        {
            return "RST";
        }

        public static string CurrentDotNetPath()
        {
            string LocalCurrentDotNetPath = "";
            LocalCurrentDotNetPath = LibApp.AppPath();
            // Cuts the application path just after the first "dotnet" match and adds a backslash.
            // For "X:\\src\\dotnet\\App\\bin\\", a match at 7 keeps 7 + 6 = 13 characters and
            // returns "X:\\src\\dotnet\\". When the position is not above zero, the application
            // path is returned unchanged.
            int MiddlePath = LibString.InStr(LocalCurrentDotNetPath, "dotnet", false);
            if(MiddlePath > 0)
            {
                LocalCurrentDotNetPath = LibString.Mid(LocalCurrentDotNetPath, 0, MiddlePath + "dotnet".Length) + "\\";
            }
            return LocalCurrentDotNetPath;
        }

        public static string PathOfFondos()
        {
            string LocalPath;
            if (LibApp.IsRunningFromIde() == false)
            {
                LocalPath = ProgramDir + LibWorkPaths.FolderNameFondos + "\\";
            }
            else
            {
                LocalPath = CurrentDotNetPath()+ "Graficos\\Fondos Programas\\";
            }
            return LocalPath;
        }

        public static string ProjectPath(string valProgramInitials)
        {
            string LocalPath = "";
            string LocalCaseSensitivePath = LibApp.AppPath();

            // Empty initials default to "dotnet", so the fallback search below looks for that
            // folder instead.
            if (valProgramInitials == "")
            {
                valProgramInitials = "dotnet";
            }

            // A debug build path is detected by "\\bin\\debug"; everything before it, with a
            // trailing slash ensured, is the project folder. Unlike the other searches here, a
            // match at position zero also counts.
            int MiddlePath = LibString.InStr(LocalCaseSensitivePath, "\\bin\\debug", 0, false);
            if (MiddlePath >= 0)
            {
                LocalPath = LibIO.AddSlashCharToEndOfPathIfRequired(LibString.Mid(LocalCaseSensitivePath, 0, MiddlePath));

            }
            else
            {
                // Outside a debug build, the initials are upper-cased and the path is cut right
                // after them. For initials "tv" in "X:\\TV\\Run\\", a match at 3 keeps 3 + 2 = 5
                // characters and gives "X:\\TV\\". With no match the result stays empty.
                valProgramInitials = LibString.UCase(valProgramInitials);
                int SubPathMiddle = LibString.InStr(LocalCaseSensitivePath, valProgramInitials, 0, false);
                if (SubPathMiddle > 0)
                {
                    LocalPath = LibString.Mid(LocalCaseSensitivePath, 0, SubPathMiddle + valProgramInitials.Length) + "\\";
                }
            }
            return LocalPath;
        }

        public static string PathOfReports(string valProgramInitials, bool valReturnPathOfOriginal)
        {
            string Directory;
            // In the IDE the report manager resolves the folder. Otherwise the result is
            // Reportes\\Original\\ or Reportes\\Usuario\\, placed under DataBaseDir when
            // ProductRequiresULSForReports is true (its default) and under ProgramDir when it is
            // false.
            if (LibApp.IsRunningFromIde())
            {
                Directory = LibReportMng.PathOfReport(valProgramInitials, "", "", valReturnPathOfOriginal, true);
            }
            else
            {
                string orginalOrUser;
                if (valReturnPathOfOriginal)
                {
                    orginalOrUser = "Original";
                }
                else
                {
                    orginalOrUser = "Usuario";
                }
                if (ProductRequiresULSForReports)
                {
                    Directory = DataBaseDir + "Reportes\\" + orginalOrUser + "\\";
                }
                else
                {
                    Directory = ProgramDir + "Reportes\\" + orginalOrUser + "\\";
                }
            }
            return Directory;
        }

        private static string CompletePathOfRpxFile(string valProgramInitials, string valRpxFileName, string valReportNameForMsg, bool valShowMsgIfNotFound)
        {
            string Path="", OrginalOrUser;

            // An empty file name yields an empty path, with an optional warning that names the
            // report when one is given.
            if(valRpxFileName == "")
            {
                if(valShowMsgIfNotFound)
                {
                    string ErrorMsg = "No se ha seleccionado un archivo para la impresión del reporte";
                    if (valReportNameForMsg != "")
                    { 
                        ErrorMsg += ":\n" + valReportNameForMsg;
                    }
                    LibMsg.Warning(ErrorMsg);
                }
            }
            else if (LibApp.IsRunningFromIde())
            {
                Path = LibReportMng.PathOfRpxFile(valRpxFileName, valShowMsgIfNotFound, valProgramInitials);
            }
            else
            {
                OrginalOrUser = "Usuario";
                // The first existing file wins. This order lets a user copy of a template override
                // the original, and DataBaseDir\\Reportes\\Informatica is the last place tried.
                if (File.Exists(UserReportDir + valRpxFileName + ".rpx"))
                {
                    Path = UserReportDir + valRpxFileName + ".rpx";
                }
                else if (File.Exists(OriginalReportDir + valRpxFileName + ".rpx"))
                {
                    Path = OriginalReportDir + valRpxFileName + ".rpx";
                }
                else if (File.Exists(DataBaseDir + @"Reportes\Informatica\" + valRpxFileName + ".rpx"))
                {
                    Path = DataBaseDir + @"Reportes\Informatica\" + valRpxFileName + ".rpx";
                }
                else
                {
                    if(valShowMsgIfNotFound)
                    {
                        // OrginalOrUser is fixed to "Usuario" above, so the warning names the user
                        // report folder from PathOfReports(..., false), and the result stays
                        // empty.
                        LibMsg.Warning("El archivo " + valRpxFileName + ".rpx para la impresión del reporte no existe en el directorio " + PathOfReports(valProgramInitials,OrginalOrUser == "Original"));
                    }
                }
            }
            return Path;
        }

        public static string PathOfRpxFile(string valRpxFileName, string valReportNameForMsg, bool valShowMsgIfNotFound, string valProgramInitials)
        {
            // When report tracing is on, the not-found warning is suppressed and the trace dialog
            // reports the outcome instead. If the user declines to continue there, the resolved
            // path is discarded and an empty string is returned.
            string LocalFullPath = CompletePathOfRpxFile(valProgramInitials, valRpxFileName, valReportNameForMsg, valShowMsgIfNotFound && !LibGraphPrnSettings.GetSPShowTraceOfReports());
            if(LibGraphPrnSettings.GetSPShowTraceOfReports())
            { 
                if(!LibReport.ShowTraceOfReportAndDecideIfContinue(valRpxFileName, LocalFullPath, valReportNameForMsg, valProgramInitials, LibWorkPaths.ProgramDir, LibWorkPaths.LogicUnitDir, LibWorkPaths.OriginalReportDir))
                { 
                    LocalFullPath = "";
                }
            }
            return LocalFullPath;
        }

        public static string PathOfRpxFileForTest(string valRpxFileName, string valReportNameForMsg, bool valShowMsgIfNotFound, string valProgramInitials)
        {
            // Resolves the same way as PathOfRpxFile but without tracing, and only inside the IDE;
            // elsewhere the helper below shows an error and returns an empty string.
            string LocalFullPath = CompletePathOfRpxFileNoStore(valProgramInitials, valRpxFileName, valReportNameForMsg, valShowMsgIfNotFound && !LibGraphPrnSettings.GetSPShowTraceOfReports());
            return LocalFullPath;
        }

        private static string CompletePathOfRpxFileNoStore(string valProgramInitials, string valRpxFileName, string valReportNameForMsg, bool valShowMsgIfNotFound)
        {
            string ErrorMsg;
            string LocalFullPath = "";
            if (valRpxFileName == "")
            {
                if (valShowMsgIfNotFound)
                {
                    ErrorMsg = "No se ha seleccionado un archivo para la impresión del reporte";
                    if (valReportNameForMsg != "")
                    {
                        ErrorMsg += ":\n" + valReportNameForMsg;
                    }
                    LibMsg.Warning(ErrorMsg);
                }
            }
            else if (LibApp.IsRunningFromIde())
            {
                LocalFullPath =LibReportMng.PathOfRpxFileForTesting(valRpxFileName, valShowMsgIfNotFound, valProgramInitials);
            }
            else
            {
                LibMsg.Error("La rutina PathOfRpxFileForTest NO debe invocarse fuera del entorno "+
                    "de Desarrollo. Si ya ha pasado las pruebas y va a liberarla, cambie la invocación"+
                    " por PathOfRpxFile.");
            }
            return LocalFullPath;
        }

        public static string PathOfTablesRst(bool valReturnPathForLibTables)
        {
            string LocalPath;

            // Only a request for the library tables made inside the IDE uses the source tree under
            // the dotnet folder. Every other case appends the RST folder to TablesDir, which must
            // end with a separator.
            if ((valReturnPathForLibTables) && (LibApp.IsRunningFromIde()))
            {
                LocalPath = CurrentDotNetPath() + "TelneVan\\" + FolderNameTables + "\\" + FolderNameTablesRST() + "\\";
            }
            else
            {
                LocalPath = mTablesDir + FolderNameTablesRST() + "\\";
            }
            return LocalPath;
        }

        public static bool InstallWorkPathsIfNotExists()
        {
            bool ItHadToInstalled = false;
            string InstalledDir = "";
            bool MustInstall = false;
            // Installation only happens in an installed program whose DataBaseDir differs from
            // ProgramDir, since otherwise the folders would be copied onto themselves; in all
            // other cases the method returns false.
            if (!LibApp.IsRunningFromIde())
            {
                MustInstall = !LibString.S1IsEqualToS2(LibWorkPaths.DataBaseDir, LibWorkPaths.ProgramDir);
            }
            if (MustInstall)
            {
                // Each folder counts as missing when its directory is absent or holds no file with
                // its marker extension: id for printing formats, txt for tables and rst for the
                // RST subfolder.
                if (MustInstallPath(LibWorkPaths.PrintingFormatDir, "id"))
                {
                    if (CopyInstallationFolder(LibWorkPaths.ProgramDir, LibWorkPaths.FolderNamePrintingFormat))
                        InstalledDir = LibWorkPaths.FolderNamePrintingFormat;
                }
                if (MustInstallPath(LibWorkPaths.TablesDir, "txt"))
                {
                    if (CopyInstallationFolder(LibWorkPaths.ProgramDir, LibWorkPaths.FolderNameTables))
                        InstalledDir = LibText.AddElementToList(InstalledDir, LibWorkPaths.FolderNameTables, ", ");
                }
                else if (MustInstallPath(LibWorkPaths.PathOfTablesRst(false), "rst"))
                {
                    if (CopyInstallationFolder(LibWorkPaths.ProgramDir , "Tablas\\" + LibWorkPaths.FolderNameTablesRST()))
                        InstalledDir = LibText.AddElementToList(InstalledDir, "Tablas\\"+LibWorkPaths.FolderNameTablesRST(), ", ");
                }
                // InstalledDir collects the copied folder names joined by ", " so that one
                // information message lists them all. True is returned only when at least one copy
                // succeeded.
                if (LibString.Len(InstalledDir) > 0)
                {
                    ItHadToInstalled = true;
                    LibMsg.LibInformation("Ha(n) sido instalado(s) el(los) directorio(s) de: " + LibString.CRLF() +
                        InstalledDir, "INFORMACION");
                }
            }
            return ItHadToInstalled;
        }

        private static bool MustInstallPath(string valPath, string valFileExtensionToCheckIfFolderIsEmpty)
        {
            bool MustInstall = false;
            if (!LibIO.DirExists(valPath))
            {
                MustInstall = true;
            }
            else if (!LibFile.ExistFilesWithPatternInPath(valPath, "*." + valFileExtensionToCheckIfFolderIsEmpty))
            {
                MustInstall = true;
            }
            return MustInstall;
        }
        
        private static bool CopyInstallationFolder(string valSourceDir, string valFolderToCopy)
        {
            string CompleteSourceDir, CompleteDestinyDir;
            bool Success = false;
            try
            {
                // Copies ProgramDir\\<folder> to DataBaseDir\\<folder>. Any exception is shown to
                // the user and reported as false rather than thrown.
                CompleteSourceDir = LibIO.AddSlashCharToEndOfPathIfRequired(valSourceDir) + valFolderToCopy;
                CompleteDestinyDir = LibIO.AddSlashCharToEndOfPathIfRequired(LibWorkPaths.DataBaseDir) + valFolderToCopy;
                Success = LibDirectory.CopyFolder(CompleteSourceDir, CompleteDestinyDir, true);
            }
            catch (Exception ex)
            {
                LibError.Show(ex);
            }
            return Success;
        }

        public static string PathOfTablesForCountry(string valCountry)
        {
            string LocalPath;
            // valCountry must not be null, because Trim is called on it. The country folder name
            // comes from LibInstallCountry, with separate mappings for the IDE and for an
            // installed program, and is appended to TablesDir without adding a separator.
            string FolderName = valCountry.Trim();
            if (LibApp.IsRunningFromIde())
            {
                FolderName = LibInstallCountry.CountryDirForIde(valCountry);
            }
            else
            {
                FolderName = LibInstallCountry.CountryDirForExe(valCountry);
            }
            LocalPath =LibWorkPaths.TablesDir+FolderName;
            return LocalPath;
        }

        public static string PathOfCommonTablesForCountry(string valCountry)
        {
            string LocalPath = "";
            LocalPath = valCountry.Trim();

            // In the IDE the common tables live under the dotnet folder's Comun\\Tablas; in an
            // installed program they share TablesDir with the per-country tables.
            if (LibApp.IsRunningFromIde())
            {
                LocalPath = LibInstallCountry.CountryDirForIde(valCountry);
                LocalPath = CurrentDotNetPath() + "Comun\\Tablas\\" + LocalPath;
            }
            else
            {
                LocalPath = LibInstallCountry.CountryDirForExe(valCountry);
                LocalPath = LibWorkPaths.TablesDir + LocalPath;
            }
            return LocalPath;
        }

        public static string PathOfSchemasForCountry(string valCountry)
        {
            string LocalPath = PathOfTablesForCountry(valCountry);
            // The schema path is the country table path with "Tablas" replaced by "Esquemas", so
            // "D:\\App\\Tablas\\XX" gives "D:\\App\\Esquemas\\XX".
            LocalPath = LibString.Replace(LocalPath, "Tablas", "Esquemas");
            return LocalPath;
        }

        public static string PathOfPlantillasForCountry(string valCountry)
        {
            string LocalPath = PathOfTablesForCountry(valCountry);
            // Built the same way as the schema path, with "Plantillas" in place of "Tablas".
            LocalPath = LibString.Replace(LocalPath, "Tablas", "Plantillas");
            return LocalPath;
        }
    }
}
