/*
 * The session's global values: the application memory, the chosen multi-file controllers and the
 * backup and restore settings of the program. One instance per process.
 */
using System;
using System.Xml;

namespace TelneVan.Aos.Base {
   public sealed class LibGlobalValues {
      private static readonly LibGlobalValues _Instance = new LibGlobalValues();
      private readonly LibXmlMemInfo _AppMemInfo = new LibXmlMemInfo();
      private readonly LibXmlMFC _MfcInfo = new LibXmlMFC();

      private LibGlobalValues() {
      }

      public static LibGlobalValues Instance {
         get { return _Instance; }
      }

      public ILibBackupSettings BackupSettings { get; set; }

      public ILibRestoreSettings RestoreSettings { get; set; }

      public LibXmlMemInfo GetAppMemInfo() {
         return _AppMemInfo;
      }

      public LibXmlMFC GetMfcInfo() {
         return _MfcInfo;
      }

      /// <summary>
      /// Copies the key field of the record from the application memory into the controller list,
      /// with the type its value has; a record missing from memory is removed from the list.
      /// </summary>
      public void LoadMFCInfoFromAppMemInfo(string valRecordName, string valFieldName, Type valFieldType) {
         if (LibString.IsNullOrEmpty(valRecordName, true) || LibString.IsNullOrEmpty(valFieldName, true)) {
            return;
         }
         XmlNode vOld = _MfcInfo.DocumentElement.SelectSingleNode(valRecordName);
         if (vOld != null) {
            _MfcInfo.DocumentElement.RemoveChild(vOld);
         }
         if (_AppMemInfo.DocumentElement.SelectSingleNode(valRecordName) == null) {
            return;
         }
         XmlElement vRecord = _MfcInfo.CreateElement(valRecordName);
         vRecord.SetAttribute("FieldName", valFieldName);
         vRecord.SetAttribute("FieldType", valFieldType == null ? typeof(string).FullName : valFieldType.FullName);
         vRecord.InnerText = _AppMemInfo.GlobalValuesGetString(valRecordName, valFieldName);
         _MfcInfo.DocumentElement.AppendChild(vRecord);
      }
   }
}
