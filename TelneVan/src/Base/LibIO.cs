/*
 * Static helpers over System.IO that are reached through the class itself; the protected
 * constructor stops direct instances but allows a derived class. The existence checks refuse an
 * empty path before asking the file system, and DirectoryName, ParentDirExists and
 * AddSlashCharToEndOfPathIfRequired accept both "\" and "/" as separators. CreateDir and
 * DeleteFile turn any exception into false, while reads and writes use Encoding.Default.
 */
using System;
using System.IO;
using System.Text;

namespace TelneVan.Base
{
    //-------------------------------------------------------------------------------------
    // Archivos y directorios. Base de TelneVan.IOMng.LibDirectory.
    public class LibIO
    {
        //-------------------------------------------------------------------------------------
        protected LibIO()
        {
        }
        //-------------------------------------------------------------------------------------
        public static bool FileExists(string valPathAndFileName)
        {
            return LibString.Len(valPathAndFileName) > 0 && File.Exists(valPathAndFileName);
        }
        //-------------------------------------------------------------------------------------
        public static bool DirExists(string valPath)
        {
            return LibString.Len(valPath) > 0 && Directory.Exists(valPath);
        }
        //-------------------------------------------------------------------------------------
        public static string DirectoryName(string valPathAndFileName)
        {
            // Math.Max takes whichever separator comes last: in "C:\a/b.txt" the "/" is at 4, so
            // the result is "C:\a/". A name without any separator gives "".
            int pos = Math.Max((valPathAndFileName ?? "").LastIndexOf('\\'), (valPathAndFileName ?? "").LastIndexOf('/'));
            return pos < 0 ? "" : LibString.Left(valPathAndFileName, pos + 1);
        }
        //-------------------------------------------------------------------------------------
        public static bool ParentDirExists(string valPathAndFileName)
        {
            return DirExists(DirectoryName(valPathAndFileName));
        }
        //-------------------------------------------------------------------------------------
        public static string AddSlashCharToEndOfPathIfRequired(string valPath)
        {
            string path = valPath ?? "";
            // Either separator counts as already present; an empty or null path gives just "\".
            return path.EndsWith("\\") || path.EndsWith("/") ? path : path + "\\";
        }
        //-------------------------------------------------------------------------------------
        public static bool CreateDir(string valPath)
        {
            try
            {
                // Directory.CreateDirectory also succeeds when the folder already exists, so this
                // returns true in that case too.
                Directory.CreateDirectory(valPath);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        //-------------------------------------------------------------------------------------
        public static bool DeleteFile(string valPathAndFileName)
        {
            try
            {
                // A file that does not exist counts as deleted: the method returns true without
                // touching anything.
                if (FileExists(valPathAndFileName))
                {
                    File.Delete(valPathAndFileName);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        //-------------------------------------------------------------------------------------
        // Un camino válido: con nombre, sin caracteres inválidos y con raíz (unidad o carpeta).
        public static bool IsValidExpressionAsPath(string valPath)
        {
            try
            {
                // Any ArgumentException raised by the Path calls makes the path count as invalid
                // instead of escaping to the caller.
                return LibString.Len(valPath, true) > 0 && valPath.IndexOfAny(Path.GetInvalidPathChars()) < 0 && Path.IsPathRooted(valPath);
            }
            catch (ArgumentException)
            {
                return false;
            }
        }
        //-------------------------------------------------------------------------------------
        public static string ReadFile(string valPathAndFileName)
        {
            // A missing file gives "", the same as an empty file.
            return FileExists(valPathAndFileName) ? File.ReadAllText(valPathAndFileName, Encoding.Default) : "";
        }
        //-------------------------------------------------------------------------------------
        public static void WriteLineInFile(string valPathAndFileName, string valLine, bool valAppend)
        {
            // With valAppend false the file is overwritten; the writer is closed after each line,
            // so every call opens and closes the file again.
            using (StreamWriter writer = new StreamWriter(valPathAndFileName, valAppend, Encoding.Default))
            {
                writer.WriteLine(valLine);
            }
        }
        //-------------------------------------------------------------------------------------
        // Nombre de archivo (sin camino) con un número al azar entre el prefijo y la extensión.
        public static string GenerateRandomFileName(string valPrefix, string valExtension)
        {
            // "0000" pads to at least four digits: a random 42 with prefix "tmp" and extension
            // "txt" gives "tmp0042.txt".
            return valPrefix + LibMath.GenerateRandomNumber().ToString("0000") + "." + valExtension;
        }
        //-------------------------------------------------------------------------------------
        // Where the system has no Program Files folder (Mono on Linux), the ProgramFiles environment variable names it.
        public static string GetProgramFilesCyretraDir()
        {
            string programFiles = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            if (LibString.Len(programFiles) == 0)
            {
                // The ?? keeps an unset variable from giving null, so the result is then just "\"
                // followed by the fixed subfolder and a final "\".
                programFiles = Environment.GetEnvironmentVariable("ProgramFiles") ?? "";
            }
            return AddSlashCharToEndOfPathIfRequired(programFiles) + "Cyretra\\";
        }
    }
}
