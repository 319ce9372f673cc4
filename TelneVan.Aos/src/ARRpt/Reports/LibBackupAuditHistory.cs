/*
 * The backup history of a program (the Lib.BackupAuditHistory table that LibBackupAudit writes),
 * newest first, as a list report.
 */
using System.Data;
using System.Xml;
using TelneVan.Aos.Base;
using TelneVan.Aos.Base.Dal;
using TelneVan.Aos.Brl.Backup;

namespace TelneVan.Aos.ARRpt.Reports {
   public class LibBackupAuditHistory : ILibRpt {
      private DataTable _Data;

      // The list goes to the screen (LibARGenericList), whatever the device and export format asked.
      public LibBackupAuditHistory(ePrintingDevice initPrintingDevice, eExportFileFormat initExportFileFormat) {
      }

      public string ProgramInitials { get; set; }

      public LibProgressManager Worker { get; set; }

      /// <summary>
      /// The four text columns are added before the table check, so a missing history table still
      /// yields an empty list with the right columns rather than a null one.
      /// </summary>
      public void RunReport() {
         _Data = new DataTable("BackupAuditHistory");
         foreach (string vColumn in new[] { "BackupDate", "BackupPath", "DataPath", "CompanyCount" }) {
            _Data.Columns.Add(vColumn, typeof(string));
         }
         if (!new LibBackupAudit().IsSetBackupAuditHistory()) {
            return;
         }
         LibGpParams vParams = new LibGpParams();
         // ProgramInitials is sent as a bound @ProgramInitials string parameter of length 10, so
         // set it before running. Only the rows of that program are listed.
         vParams.AddInString("ProgramInitials", ProgramInitials, 10);
         XmlDocument vRows = LibDbCommand.ExecuteSelect("SELECT BackupDate, BackupPath, DataPath, CompanyCount FROM " + LibBackupAudit.TableName
            + " WHERE ProgramInitials = @ProgramInitials ORDER BY BackupDate DESC", vParams.Get(), string.Empty, 0);
         foreach (XmlNode vRow in vRows.DocumentElement.ChildNodes) {
            DataRow vDataRow = _Data.NewRow();
            foreach (DataColumn vColumn in _Data.Columns) {
               // A field missing from a returned row becomes an empty string, so every cell of the
               // DataTable holds text.
               XmlNode vField = vRow[vColumn.ColumnName];
               vDataRow[vColumn] = vField == null ? string.Empty : vField.InnerText;
            }
            _Data.Rows.Add(vDataRow);
         }
      }

      public void SendReportToDevice() {
         // If the caller skipped RunReport, the data is loaded here, so this method can be called
         // on its own.
         if (_Data == null) {
            RunReport();
         }
         LibCollFieldFormatForGrid vFields = new LibCollFieldFormatForGrid();
         // The names must match the DataTable columns built in RunReport. The numbers are the
         // column widths passed to the generic list.
         vFields.Add("BackupDate", "Fecha", 20);
         vFields.Add("BackupPath", "Respaldo", 60);
         vFields.Add("DataPath", "Datos", 40);
         vFields.Add("CompanyCount", "Compañías", 10);
         new LibARGenericList(_Data, vFields, ProgramInitials + " - Histórico de Respaldos").PrintReport(false, false);
      }

      public void SendReportToDevice(bool valStartDefaultAppForFile, bool valAskIfOpenFile) {
         SendReportToDevice();
      }
   }
}
