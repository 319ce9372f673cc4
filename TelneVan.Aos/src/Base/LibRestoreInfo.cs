/*
 * What a backup file says about itself before it is restored: the record of its Version table
 * (program initials, database and program versions), read from a copy unpacked in a temporary
 * folder that is removed afterwards.
 */
using System;
using System.Data;
using System.IO;
using System.Xml.Linq;
using TelneVan.Aos.Ccl.Settings;
using TelneVan.Backup;

namespace TelneVan.Aos.Base {
   public static class LibRestoreInfo {
      /// <summary>
      /// The version record as &lt;Backup&gt;&lt;Table1&gt;&lt;Column&gt;value...; null when the file
      /// does not exist or holds no version record. Backups are zip files.
      /// </summary>
      public static XElement InfoVersionBackUp(this LibRestore valRestore, eCompressionType valCompressionType, string valBackUpPath) {
         if (valCompressionType != eCompressionType.Zip) {
            throw new NotSupportedException("Los respaldos se leen solo como archivos .zip.");
         }
         if (LibString.IsNullOrEmpty(valBackUpPath, true) || !LibIO.FileExists(valBackUpPath)) {
            return null;
         }
         string vRestoreTempFolder = LibRestore.TempFolder;
         string vTempFolder = LibIO.AddSlashCharToEndOfPathIfRequired(Path.Combine(Path.GetTempPath(), "InfoRespaldo" + Guid.NewGuid().ToString("N")));
         try {
            LibRestore.UnZipFile(vTempFolder, valBackUpPath, true, false, false, null);
            DataSet vData = TelneVan.DbAdo.LibDataSet.ReadFromXml("Backup", LibRestore.PathAndFileNameForTable("Version"), XmlReadMode.Auto);
            if (vData == null || vData.Tables.Count == 0 || vData.Tables[0].Rows.Count == 0) {
               return null;
            }
            XElement vRecord = new XElement("Table1");
            foreach (DataColumn vColumn in vData.Tables[0].Columns) {
               vRecord.Add(new XElement(vColumn.ColumnName, Convert.ToString(vData.Tables[0].Rows[0][vColumn])));
            }
            return new XElement("Backup", vRecord);
         } finally {
            LibRestore.TempFolder = vRestoreTempFolder;
            if (Directory.Exists(vTempFolder)) {
               Directory.Delete(vTempFolder, true);
            }
         }
      }
   }
}
