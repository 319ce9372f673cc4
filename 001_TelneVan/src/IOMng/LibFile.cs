using System;
using System.IO;
using System.Text;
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
            try
            {
                string fileName = Path.GetFileName(valSource);
                if (fileName.IndexOfAny(new char[] { '*', '?' }) >= 0)
                {
                    foreach (string file in Directory.GetFiles(LibIO.DirectoryName(valSource), fileName))
                    {
                        File.Copy(file, LibIO.AddSlashCharToEndOfPathIfRequired(valDestiny) + Path.GetFileName(file), valOverwrite);
                    }
                }
                else
                {
                    File.Copy(valSource, valDestiny, valOverwrite);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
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
            return LibIO.DirExists(valPath) && Directory.GetFiles(valPath, valPattern).Length > 0;
        }
        //-------------------------------------------------------------------------------------
        public static string FileNameWithoutExtension(string valPathAndFileName)
        {
            return Path.GetFileNameWithoutExtension(valPathAndFileName.Replace('\\', Path.DirectorySeparatorChar));
        }
        //-------------------------------------------------------------------------------------
        // Fecha del archivo más reciente de valPath cuyo nombre empieza con valPattern y tiene la extensión dada.
        public static DateTime NewerFileDateForPattern(string valPath, string valPattern, string valExtension)
        {
            DateTime result = LibConvert.NullValueForDate();
            if (LibIO.DirExists(valPath))
            {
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
    }
}
