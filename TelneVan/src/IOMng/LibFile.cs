/*
 * Static file helpers over System.IO. Several methods first test LibIO.DirExists or
 * LibIO.FileExists and return null, false, nothing or the null date instead of throwing; CopyFile
 * and Rename also catch every exception and report it as false. Wildcards are matched two ways:
 * CopyFile, DeleteFilesWithPattern, ExistFilesWithPatternInPath and NewerFileDateForPattern pass
 * the pattern to Directory.GetFiles, while ArrayOfFilesInPath builds its own case-insensitive
 * regex. The name and extension helpers turn backslashes into the platform separator first, so
 * Windows-style paths also work on Unix.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using TelneVan.Base;

namespace TelneVan.IOMng
{
    //-------------------------------------------------------------------------------------
    // Operaciones sobre archivos; los patrones usan los comodines * y ?.
    public static class LibFile
    {
        //-------------------------------------------------------------------------------------
        // Copia un archivo a otro, o los archivos que cumplen el patrón de valSource a la carpeta valDestiny.
        public static bool CopyFile(string valSource, string valDestiny, bool valOverwrite)
        {
            // Any exception gives false, even part way through a wildcard copy; files already
            // copied stay in place.
            try
            {
                string fileName = Path.GetFileName(valSource);
                // A wildcard in the file name makes valDestiny a folder; without one it is the
                // full target file path.
                if (fileName.IndexOfAny(new char[] { '*', '?' }) >= 0)
                {
                    foreach (string file in Directory.GetFiles(LibIO.DirectoryName(valSource), fileName))
                    {
                        // Each match keeps its name: "C:\in\*.txt" to "D:\out" copies
                        // "C:\in\a.txt" to "D:\out\a.txt".
                        CopyIfNotTheSameFile(file, LibIO.AddSlashCharToEndOfPathIfRequired(valDestiny) + Path.GetFileName(file), valOverwrite);
                    }
                }
                else
                {
                    CopyIfNotTheSameFile(valSource, valDestiny, valOverwrite);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        //-------------------------------------------------------------------------------------
        // Mono vacía un archivo copiado sobre sí mismo antes de fallar: esa copia no se hace.
        private static void CopyIfNotTheSameFile(string valSource, string valDestiny, bool valOverwrite)
        {
            // Equal full paths mean source and target are one file; the copy is skipped and
            // CopyFile still reports success.
            if (!LibString.S1IsEqualToS2(Path.GetFullPath(valSource), Path.GetFullPath(valDestiny)))
            {
                File.Copy(valSource, valDestiny, valOverwrite);
            }
        }
        //-------------------------------------------------------------------------------------
        public static void DeleteFilesWithPattern(string valPath, string valPattern)
        {
            if (LibIO.DirExists(valPath))
            {
                foreach (string file in Directory.GetFiles(valPath, valPattern))
                {
                    LibIO.DeleteFile(file);
                }
            }
        }
        //-------------------------------------------------------------------------------------
        public static bool ExistFilesWithPatternInPath(string valPath, string valPattern)
        {
            // The folder test comes first, so a missing folder gives false instead of an exception
            // from GetFiles.
            return LibIO.DirExists(valPath) && Directory.GetFiles(valPath, valPattern).Length > 0;
        }
        //-------------------------------------------------------------------------------------
        public static string FileNameWithoutExtension(string valPathAndFileName)
        {
            // On Windows the separator is already a backslash, so the replace changes nothing
            // there.
            return Path.GetFileNameWithoutExtension(valPathAndFileName.Replace('\\', Path.DirectorySeparatorChar));
        }
        //-------------------------------------------------------------------------------------
        // Fecha del archivo más reciente de valPath cuyo nombre empieza con valPattern y tiene la extensión dada.
        public static DateTime NewerFileDateForPattern(string valPath, string valPattern, string valExtension)
        {
            // The null date is the starting value; any file date later than it replaces it, and
            // with no matching file it is what is returned.
            DateTime result = LibConvert.NullValueForDate();
            if (LibIO.DirExists(valPath))
            {
                // The pattern is the prefix, any text, then the extension: "bak" and "zip" give
                // "bak*.zip".
                foreach (string file in Directory.GetFiles(valPath, valPattern + "*." + valExtension))
                {
                    DateTime fileDate = File.GetLastWriteTime(file);
                    if (fileDate > result)
                    {
                        result = fileDate;
                    }
                }
            }
            return result;
        }
        //-------------------------------------------------------------------------------------
        public static void WriteLineInFile(string valPathAndFileName, string valLine)
        {
            LibIO.WriteLineInFile(valPathAndFileName, valLine, false);
        }
        //-------------------------------------------------------------------------------------
        // Archivos de valPath con la extensión dada (sin punto) cuyo nombre cumple valPattern
        // (comodines * y ?; vacío = todos), ordenados por nombre. Sin distinguir mayúsculas,
        // también en Linux. null si la carpeta no existe.
        public static FileInfo[] ArrayOfFilesInPath(string valPath, string valExtension, string valPattern)
        {
            if (!LibIO.DirExists(valPath))
            {
                return null;
            }
            // Pattern and extension are joined: "" with ".TXT" gives "*.TXT", and "rep?" with
            // "pdf" gives "rep?.pdf".
            string pattern = LibString.Len(valPattern) == 0 ? "*" : valPattern;
            string extension = (valExtension ?? "").TrimStart('.');
            if (LibString.Len(extension) > 0)
            {
                pattern += "." + extension;
            }
            // Regex.Escape turns * and ? into \* and \?, which then become .* and .; other
            // characters such as '.' stay literal and the anchors make the whole name match, so
            // "rep?.pdf" becomes ^rep.\.pdf$ and matches "REP1.pdf".
            Regex patternRegex = new Regex("^" + Regex.Escape(pattern).Replace("\\*", ".*").Replace("\\?", ".") + "$", RegexOptions.IgnoreCase);
            List<FileInfo> result = new List<FileInfo>();
            // All files are listed and filtered here rather than by GetFiles, so matching ignores
            // case on every platform.
            foreach (FileInfo file in new DirectoryInfo(valPath).GetFiles())
            {
                if (patternRegex.IsMatch(file.Name))
                {
                    result.Add(file);
                }
            }
            // Ordinal, case-insensitive order by name: "a10" sorts before "a2".
            result.Sort(delegate (FileInfo valFile1, FileInfo valFile2) { return string.Compare(valFile1.Name, valFile2.Name, StringComparison.OrdinalIgnoreCase); });
            return result.ToArray();
        }
        //-------------------------------------------------------------------------------------
        // Nombre del archivo con su extensión, sin la carpeta.
        public static string FileNameOf(string valPathAndFileName)
        {
            // A null path is treated as "" and gives "".
            return Path.GetFileName((valPathAndFileName ?? "").Replace('\\', Path.DirectorySeparatorChar));
        }
        //-------------------------------------------------------------------------------------
        // La extensión con su punto (".txt"); "" si no tiene.
        public static string FileExtension(string valPathAndFileName)
        {
            return Path.GetExtension((valPathAndFileName ?? "").Replace('\\', Path.DirectorySeparatorChar));
        }
        //-------------------------------------------------------------------------------------
        // Fecha de creación (hora local, o UTC si valUtc); 01/01/1900 si el archivo no existe.
        public static DateTime CreationTimeOfFile(string valPathAndFileName, bool valUtc)
        {
            if (!LibIO.FileExists(valPathAndFileName))
            {
                return LibConvert.NullValueForDate();
            }
            return valUtc ? File.GetCreationTimeUtc(valPathAndFileName) : File.GetCreationTime(valPathAndFileName);
        }
        //-------------------------------------------------------------------------------------
        // Fecha de la última modificación (hora local, o UTC si valUtc); 01/01/1900 si no existe.
        public static DateTime LastWriteTime(string valPathAndFileName, bool valUtc)
        {
            if (!LibIO.FileExists(valPathAndFileName))
            {
                return LibConvert.NullValueForDate();
            }
            return valUtc ? File.GetLastWriteTimeUtc(valPathAndFileName) : File.GetLastWriteTime(valPathAndFileName);
        }
        //-------------------------------------------------------------------------------------
        public static DateTime LastWriteTime(string valPathAndFileName)
        {
            return LastWriteTime(valPathAndFileName, false);
        }
        //-------------------------------------------------------------------------------------
        // valPathAndFileName si no existe; si existe, el primero libre de "nombre_1.ext", "nombre_2.ext", ...
        public static string NextNonExistentFileNameBySuccesiveIncrement(string valPathAndFileName)
        {
            // Folders count as taken too, so the name returned does not match an existing file or
            // directory when checked.
            if (!LibIO.FileExists(valPathAndFileName) && !LibIO.DirExists(valPathAndFileName))
            {
                return valPathAndFileName;
            }
            string extension = FileExtension(valPathAndFileName);
            // The counter goes before the extension: "C:\x\rep.pdf" becomes "C:\x\rep_1.pdf", then
            // "_2" and so on; "a.tar.gz" gives "a.tar_1.gz", and a name without extension gets the
            // suffix at its end.
            string pathAndName = valPathAndFileName.Substring(0, valPathAndFileName.Length - extension.Length);
            int counter = 1;
            string result = pathAndName + "_" + counter + extension;
            while (LibIO.FileExists(result) || LibIO.DirExists(result))
            {
                counter++;
                result = pathAndName + "_" + counter + extension;
            }
            return result;
        }
        //-------------------------------------------------------------------------------------
        // Renombra (o mueve) un archivo; con valOverwrite reemplaza el destino si ya existe.
        public static bool Rename(string valSourcePathAndFileName, string valDestinyPathAndFileName, bool valOverwrite)
        {
            try
            {
                // A missing source gives false without touching the destination.
                if (!LibIO.FileExists(valSourcePathAndFileName))
                {
                    return false;
                }
                if (LibIO.FileExists(valDestinyPathAndFileName))
                {
                    // An existing destination blocks the rename unless valOverwrite is set, in
                    // which case it is deleted before the move.
                    if (!valOverwrite)
                    {
                        return false;
                    }
                    File.Delete(valDestinyPathAndFileName);
                }
                // File.Move also moves between folders, so the target may be in another folder.
                File.Move(valSourcePathAndFileName, valDestinyPathAndFileName);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        //-------------------------------------------------------------------------------------
        // Lee la siguiente línea; false (y "") al final del archivo.
        public static bool ReadLine(StreamReader valReader, out string outLine)
        {
            // A null reader is handled like the end of the file.
            outLine = valReader == null ? null : valReader.ReadLine();
            if (outLine == null)
            {
                // Callers get "" rather than null at the end, so the return value is the only end
                // signal.
                outLine = "";
                return false;
            }
            return true;
        }
    }
}
