/*
 * Base of the import and export classes (LibImpExp). It fixes the tags that mark the control
 * lines of an exported text file, where the import result file is written, and how an import
 * file is opened and closed. An exported file looks like this:
 *    #TABLA=<table name>
 *    #CAMPOS=<column>,<column>,...
 *    #DETALLES=<detail module>,<detail module>,...      (only in the master file, when it has details)
 *    <value><delimiter><value>...                        (one line per record)
 * Files are read and written with the system's default encoding, the same one LibIO.WriteLineInFile
 * uses when LibImpExp writes them.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using TelneVan.Base;
using TelneVan.DefGen;

namespace TelneVan.DataTransfering
{
    public class LibImportData
    {
        //-------------------------------------------------------------------------------------
        public LibImportData()
        {
        }
        //-------------------------------------------------------------------------------------
        // Un número tal como viene en los datos importados (punto decimal); 0 si no lo es.
        public static decimal ToDec(string valValue)
        {
            decimal result;
            return decimal.TryParse(LibString.Trim(valValue ?? ""), NumberStyles.Any, CultureInfo.InvariantCulture, out result) ? result : 0;
        }
        //-------------------------------------------------------------------------------------
        public static decimal ToDec(string valValue, int valDecimalDigits)
        {
            return Math.Round(ToDec(valValue), Math.Max(valDecimalDigits, 0));
        }
        //-------------------------------------------------------------------------------------
        // Un entero tal como viene en los datos importados; 0 si no lo es.
        public static int ToInt(string valValue)
        {
            int result;
            return int.TryParse(LibString.Trim(valValue ?? ""), NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : 0;
        }
        //-------------------------------------------------------------------------------------
        // Marca la línea que trae el nombre de la tabla exportada.
        public static string TagForFileTableName()
        {
            return "#TABLA=";
        }
        //-------------------------------------------------------------------------------------
        // Marca la línea que trae los nombres de las columnas, separados por coma.
        public static string TagForFileHeader()
        {
            return "#CAMPOS=";
        }
        //-------------------------------------------------------------------------------------
        // Marca la línea que trae los nombres de los módulos de detalle (sublíneas), separados por coma.
        public static string TagForFileDetailInfo()
        {
            return "#DETALLES=";
        }
        //-------------------------------------------------------------------------------------
        // Archivo donde la importación deja su resultado (registros grabados, lote y errores).
        // Queda en la carpeta de importación y exportación; si ésta no ha sido fijada, en la carpeta temporal.
        public static string PathAndNameOfResultFile()
        {
            string path = LibWorkPaths.ImportExportDir;
            if (LibString.Len(path) == 0 || !LibIO.DirExists(path))
            {
                path = Path.GetTempPath();
            }
            return PathWithSeparator(path) + "ResultadoImportacion.txt";
        }
        //-------------------------------------------------------------------------------------
        // Abre el archivo de importación para leerlo línea a línea; null si no existe o no se puede abrir.
        public StreamReader GetFileImportacion(string valPathAndFileName)
        {
            StreamReader result = null;
            if (LibIO.FileExists(valPathAndFileName))
            {
                try
                {
                    result = new StreamReader(valPathAndFileName, Encoding.Default, true);
                }
                catch (IOException)
                {
                    result = null;
                }
                catch (UnauthorizedAccessException)
                {
                    result = null;
                }
            }
            return result;
        }
        //-------------------------------------------------------------------------------------
        public void CloseFileImportacion(StreamReader refReader)
        {
            if (refReader != null)
            {
                refReader.Close();
            }
        }
        //-------------------------------------------------------------------------------------
        private static string PathWithSeparator(string valPath)
        {
            if (valPath.EndsWith("\\") || valPath.EndsWith("/"))
            {
                return valPath;
            }
            return valPath + Path.DirectorySeparatorChar;
        }
    }
}
