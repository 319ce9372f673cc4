/*
 * Provides static directory helpers built on System.IO and WMI: listing subdirectories, deleting a
 * tree, checking drive types, validating a path string and copying a folder tree. CopyFolder and
 * CopySubDirectories call each other: CopyFolder copies one folder's files and passes its
 * subfolders on, and CopySubDirectories calls CopyFolder once per child with the child's name
 * appended to the destination. DriveType returns the WMI drive-type code as text, or an empty
 * string on any failure, and IsRemovableDrive and IsFixedDrive compare against it.
 */
using System.Linq;
using System;
using System.Windows.Forms;
using System.IO;
using System.Management;
namespace TelneVan.IOMng
{
    public class LibDirectory : TelneVan.Base.LibIO
    {
        #region Constructores

        protected LibDirectory()
        {
        }
        #endregion
        #region funciones

        /// <summary>
        /// An empty path means every logical drive root, and roots that do not exist are skipped.
        /// Only the first level below each root is listed, filtered by valPattern. The delimiter
        /// goes only between non-empty groups. For example, with C:\ holding A and B, D:\ holding
        /// nothing, and ";" as the delimiter, the result is C:\A;C:\B.
        /// </summary>
        public static string ListOfDirectories(string valPath, string valPattern, string valDelimiter)
        {
            string[] vDirList, vSubDirList;
            DirectoryInfo vDirInfo;
            string vTmpSubDirList;
            string result = "";
            if (valPath == "")
            {
                vDirList = System.IO.Directory.GetLogicalDrives();
            }
            else
            {
                vDirList = new string[] { valPath };
            }
            foreach (string vDir in vDirList)
            {
                vDirInfo = new DirectoryInfo(vDir);
                if (vDirInfo.Exists)
                {
                    vSubDirList = System.IO.Directory.GetDirectories(vDir, valPattern);
                    vTmpSubDirList = string.Join(valDelimiter, vSubDirList);
                    if (vTmpSubDirList != "")
                    {
                        if (result != "")
                        {
                            result = result + valDelimiter;
                        }
                        result = result + vTmpSubDirList;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Deletes recursively and then reports whether the directory is really gone. A directory
        /// that is already absent counts as success. Exceptions from Directory.Delete reach the
        /// caller.
        /// </summary>
        public static bool DeleteDir(string valPath)
        {
            if (TelneVan.Base.LibIO.DirExists(valPath))
            {
                System.IO.Directory.Delete(valPath, true);
                return (!TelneVan.Base.LibIO.DirExists(valPath));
            }
            else
            {
                return true;
            }
        }

        public static bool IsRemovableDrive(string valPath)
        {
            bool vRes = false;
            string vStrDriveType = DriveType(valPath);
            // Code 2 is the WMI value for a removable disk; IsFixedDrive checks code 3 for a local
            // disk.
            if (vStrDriveType.Length > 0 && vStrDriveType == "2")
            {
                vRes = true;
            }
            return vRes;
        }

        static private bool IsValidCharForPath(char valChar)
        {
            return Array.IndexOf(System.IO.Path.GetInvalidPathChars(), valChar) < 0;
        }

        /// <summary>
        /// An empty string is accepted. The method rejects any character in
        /// Path.GetInvalidPathChars and any doubled backslash, except the leading pair of a UNC
        /// path, since that check is skipped for positions 0 and 1. For example, \\server\share
        /// passes, while C:\a\\b fails at its second backslash.
        /// </summary>
        public static bool IsValidStringAsDirectory(string valPath)
        {
            bool vRes;
            bool vIsUncDirectory;
            int vLen;
            int i;
            string vCharactor;
            string vLastCharactor = "";
            vIsUncDirectory = false;
            vRes = true;
            vLen = valPath.Length;
            if (vLen > 0)
            {
                if (vLen >= 2)
                {
                    vIsUncDirectory = valPath.Substring(0, 2) == "\\\\";
                }
                for (i = 0; i < vLen; i++)
                {
                    vCharactor = valPath.Substring(i, 1);
                    if (IsValidCharForPath(vCharactor[0]))
                    {
                        if (i >= 2 || vIsUncDirectory == false)
                        {
                            if (vLastCharactor == "\\" && vCharactor == "\\")
                            {
                                vRes = false;
                                break;
                            }
                        }
                    }
                    else
                    {
                        vRes = false;
                        break;
                    }
                    vLastCharactor = vCharactor;
                }
            }
            return vRes;
        }

        public static bool CopyFolder(string valSourceDir, string valDestinyDir, bool valOverwriteFiles)
        {
            bool result = false;
            // Refuses a destination that equals the source or lies inside it, which would
            // otherwise make the recursion copy into its own output. A trailing slash is added
            // before the case-insensitive prefix test. For example, with source C:\data, the
            // destination C:\data\bak is refused, because C:\data\bak\ starts with C:\data\. The
            // destination C:\data2 is allowed, because C:\data2\ does not start with C:\data\.
            if (!TelneVan.Base.LibString.S1IsEqualToS2(valSourceDir, valDestinyDir) && !TelneVan.Base.LibIO.AddSlashCharToEndOfPathIfRequired(valDestinyDir).StartsWith(TelneVan.Base.LibIO.AddSlashCharToEndOfPathIfRequired(valSourceDir), StringComparison.OrdinalIgnoreCase))
            {
                if (TelneVan.Base.LibIO.DirExists(valSourceDir))
                {
                    if (TelneVan.Base.LibIO.DirExists(valDestinyDir))
                    {
                        result = true;
                    }
                    else if (TelneVan.Base.LibIO.CreateDir(valDestinyDir))
                    {
                        result = true;
                    }
                    // The result only reflects whether the destination exists or was created. The
                    // outcomes of the file copy and the subfolder copy are not read, and a missing
                    // source returns false without a message.
                    if (result)
                    {
                        valSourceDir = TelneVan.Base.LibIO.AddSlashCharToEndOfPathIfRequired(valSourceDir);
                        valDestinyDir = TelneVan.Base.LibIO.AddSlashCharToEndOfPathIfRequired(valDestinyDir);
                        if (!TelneVan.Base.LibString.S1IsEqualToS2(valSourceDir, valDestinyDir))
                        {
                            // The *.* mask copies only the files directly in the source.
                            // Subfolders are handled by CopySubDirectories, which receives the
                            // destination with its trailing slash already added.
                            LibFile.CopyFile(valSourceDir + "*.*", valDestinyDir, valOverwriteFiles);
                            CopySubDirectories(valSourceDir, valDestinyDir, valOverwriteFiles);
                        }
                    }
                }
            }
            else
            {
                TelneVan.Base.LibMsg.PM("No se puede copiar un directorio dentro de sí mismo.");
            }
            return result;
        }

        public static string DriveType(string valPath)
        {
            string result = "";
            try
            {
                // Only the first character is used as the drive letter, so D:\x queries D:. An
                // empty or null path makes this line throw, and the catch leaves the result empty.
                System.Management.ManagementObject vManagementObject = new System.Management.ManagementObject("Win32_LogicalDisk.DeviceID='" + valPath.Substring(0, 1) + ":'");
                ////https://msdn.microsoft.com/en-us/library/aa394173(v=vs.85).aspx
                result = vManagementObject["DriveType"].ToString();
            }
            catch
            {
            }
            return result;
        }

        public static bool IsFixedDrive(string valPath)
        {
            bool vRes = false;
            string vStrDriveType = DriveType(valPath);
            if (vStrDriveType.Length > 0 && vStrDriveType == "3")
            {
                vRes = true;
            }
            return vRes;
        }

        /// <summary>
        /// Returns false only when the source folder is missing. The results of the nested
        /// CopyFolder calls are not collected.
        /// </summary>
        static private bool CopySubDirectories(string valSourceBaseDir, string valDestinyDir, bool valOverwriteFiles)
        {
            string[] vListOfSubDir;
            string vNombreDirectorio;
            bool vRes = true;
            if (TelneVan.Base.LibIO.DirExists(valSourceBaseDir))
            {
                vListOfSubDir = System.IO.Directory.GetDirectories(valSourceBaseDir);
                if (vListOfSubDir != null)
                {
                    foreach (string vSubDir in vListOfSubDir)
                    {
                        vNombreDirectorio = new DirectoryInfo(vSubDir).Name;
                        CopyFolder(vSubDir, valDestinyDir + vNombreDirectorio, valOverwriteFiles);
                    }
                }
            }
            else
            {
                vRes = false;
            }
            return vRes;
        }

        #endregion
    }//Fin de la clase
}//Fin del NameSpace
