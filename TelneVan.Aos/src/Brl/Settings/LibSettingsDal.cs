/*
 * The settings tables and the stored procedures the screens name, in their plainest form, and the
 * reads through them. The tables take 001's prefix (IG + the program's initials), as 001's
 * navigators name theirs; the parameters table is 001's own (LibParametersLibNav), with the columns
 * the Aos screens add to it. CreateTables is for the program's restructure (the WPF start calls it
 * when it creates the tables).
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using TelneVan.Aos.Base;
using TelneVan.Aos.Base.Dal;

namespace TelneVan.Aos.Brl.Settings {
   /// <summary>
   /// All members are stateless. The table names depend on the running program's initials, so they
   /// are built on every call.
   /// </summary>
   public static class LibSettingsDal {
      public static string SendMailSttTable() {
         // Example: program initials "XYZ" give "IGXYZ_SendMailStt".
         return TablePrefix() + "SendMailStt";
      }

      public static string NotificationSttTable() {
         return TablePrefix() + "NotificationStt";
      }

      public static string ParametersLibTable() {
         return new TelneVan.CommonModules.LibParametersLibNav().GetTableName();
      }

      /// <summary>
      /// The two tables and the two procedures are created only when missing, so a second run
      /// leaves them as they are. The order matters: tables first, then the columns of the
      /// parameters table, then the procedures that select from them.
      /// </summary>
      public static void CreateTables() {
         QAdvDb vDb = LibDb.Db;
         QAdvSql vSql = LibDb.Sql;
         string vTable = SendMailSttTable();
         if (!vDb.TableExists(vTable)) {
            // Consecutivo is declared NOT NULL before it becomes the primary key. The column sizes
            // match the parameter lengths that LibSendMailSttNav.Params gives.
            vDb.Execute(vSql.CreateTable(vTable) + " ( "
               + "Consecutivo" + vSql.NumericTypeForDb(10, 0) + " CONSTRAINT nn" + vTable + "Consecutiv NOT NULL, "
               + "IsUserAgreementAccepted" + vSql.CharTypeForDb(1) + ", "
               + "DeliveryMethod" + vSql.CharTypeForDb(1) + ", "
               + "Host" + vSql.VarCharTypeForDb(100) + ", "
               + "Port" + vSql.VarCharTypeForDb(10) + ", "
               + "UseSSLTLS" + vSql.CharTypeForDb(1) + ", "
               + "SenderSource" + vSql.CharTypeForDb(1) + ", "
               + "SenderAddress" + vSql.VarCharTypeForDb(100) + ", "
               + "SenderPtp" + vSql.VarCharTypeForDb(255) + ", "
               + "DeseaGuardarLaclave" + vSql.CharTypeForDb(1) + ", "
               + "ReceiveCopy" + vSql.CharTypeForDb(1) + ", "
               + "TimeOut" + vSql.NumericTypeForDb(10, 0) + ", "
               + "Retries" + vSql.NumericTypeForDb(10, 0) + ", "
               + "NombreOperador" + vSql.VarCharTypeForDb(10) + ", "
               + "FechaUltimaModificacion" + vSql.DateTypeForDb() + ", "
               + "fldTimeStamp" + vSql.TimeStampTypeForDb() + ")");
            // The primary key is added in a separate step, once the table exists.
            vDb.AddPrimaryKey(vTable, "Consecutivo");
         }
         vTable = NotificationSttTable();
         if (!vDb.TableExists(vTable)) {
            vDb.Execute(vSql.CreateTable(vTable) + " ( "
               + "Consecutivo" + vSql.NumericTypeForDb(10, 0) + " CONSTRAINT nn" + vTable + "Consecutiv NOT NULL, "
               + "UserNameGUser" + vSql.VarCharTypeForDb(20) + ", "
               + "IsAcceptedExperienceProgram" + vSql.CharTypeForDb(1) + ", "
               + "IsEnableEmergingNotifications" + vSql.CharTypeForDb(1) + ", "
               + "SynchronizationFrequency" + vSql.CharTypeForDb(1) + ", "
               + "NombreOperador" + vSql.VarCharTypeForDb(10) + ", "
               + "FechaUltimaModificacion" + vSql.DateTypeForDb() + ", "
               + "fldTimeStamp" + vSql.TimeStampTypeForDb() + ")");
            vDb.AddPrimaryKey(vTable, "Consecutivo");
         }
         vTable = ParametersLibTable();
         // The parameters table belongs to LibParametersLibNav, which creates it when missing. It
         // must exist before the Aos columns below are added to it.
         new TelneVan.CommonModules.LibParametersLibNav().CreateTableIfNotExist(false);
         vDb.AddColumnEnumerative(vTable, "CompressionMode", "", 0);
         vDb.AddColumnEnumerative(vTable, "BackupType", "", 0);
         vDb.AddColumnEnumerative(vTable, "ChooseCompanyMode", "", 0);
         vDb.AddColumnBoolean(vTable, "ChooseCompanyOnStartup", "", false);
         vDb.AddColumnBoolean(vTable, "ChooseLastUsedCompany", "", false);
         vDb.AddColumnString(vTable, "CertifiedCompany", 20, "", "");
         vDb.AddColumnBoolean(vTable, "AllowBusinessTransactions", "", false);
         vDb.AddColumnEnumerative(vTable, "OverwriteRestoreErrorLog", "", 0);
         // SendMailSttGET serves every read in LibSendMailSttNav, and its SELECT * returns every
         // column that ToList maps.
         CreateProcedure("SendMailSttGET", "@Consecutivo int", "SELECT * FROM " + SendMailSttTable() + " WHERE Consecutivo = @Consecutivo");
         CreateProcedure("ParametersLibGET", "@Secuencial int", "SELECT * FROM " + ParametersLibTable() + " WHERE Secuencial = @Secuencial");
      }

      /// <summary>
      /// Runs the named stored procedure with the parameters of the list, in their order.
      /// </summary>
      public static XmlDocument ExecuteProcedure(string valSpName, StringBuilder valParams) {
         string vArguments = string.Empty;
         if (valParams != null && valParams.Length > 0) {
            // The argument names come from the GpParam elements. For example, a list holding
            // Consecutivo gives "EXEC SendMailSttGET @Consecutivo". The values bind by position,
            // so the list must follow the procedure's parameter order. An empty list gives "EXEC
            // name", trimmed.
            vArguments = string.Join(", ", XElement.Parse(valParams.ToString()).Descendants("GpParam").Select(p => "@" + (string)p.Attribute("Name")));
         }
         return LibDbCommand.ExecuteSelect(("EXEC " + valSpName + " " + vArguments).Trim(), valParams, string.Empty, 0);
      }

      public static XmlDocument Select(string valSql, LibGpParams valParams) {
         // A null parameter list is passed on as null.
         return LibDbCommand.ExecuteSelect(valSql, valParams == null ? null : valParams.Get(), string.Empty, 0);
      }

      public static int Execute(string valSql, LibGpParams valParams) {
         // Unlike Select, a null valParams throws here, at the Get call. The result is the
         // affected row count.
         return LibDbCommand.ExecuteNonQuery(valSql, valParams.Get(), string.Empty, 0);
      }

      public static IEnumerable<XmlNode> Rows(XmlDocument valDocument) {
         // Every row is a GpResult element directly under the document element.
         return valDocument.DocumentElement.SelectNodes(LibDalProp.GpResult).Cast<XmlNode>();
      }

      public static string Text(XmlNode valRow, string valColumn) {
         XmlNode vNode = valRow.SelectSingleNode(valColumn);
         // A missing column reads as empty text, never null.
         return vNode == null ? string.Empty : vNode.InnerText;
      }

      public static int Int(XmlNode valRow, string valColumn) {
         return LibConvert.ToInt(Text(valRow, valColumn));
      }

      public static bool Bool(XmlNode valRow, string valColumn) {
         return LibConvert.SNToBool(Text(valRow, valColumn));
      }

      public static int Enum(XmlNode valRow, string valColumn) {
         return LibConvert.DbValueToEnum(Text(valRow, valColumn));
      }

      public static System.DateTime Date(XmlNode valRow, string valColumn) {
         string vText = Text(valRow, valColumn);
         // Empty or blank text reads as today. Otherwise the text is parsed as an XML date with no
         // time-zone adjustment.
         return LibString.IsNullOrEmpty(vText, true) ? LibDate.Today() : XmlConvert.ToDateTime(vText, XmlDateTimeSerializationMode.Unspecified);
      }

      /// <summary>
      /// A date as a parameter value (ISO 8601, read the same under any date format).
      /// </summary>
      public static string DateParam(System.DateTime valDate) {
         // The time part is dropped: a value at 14:20 is written with 00:00:00.
         return XmlConvert.ToString(valDate.Date, "yyyy-MM-ddTHH:mm:ss");
      }

      /// <summary>
      /// All the rows of a table.
      /// </summary>
      public static XmlDocument SelectAll(string valTable) {
         return Select("SELECT * FROM " + valTable, null);
      }

      /// <summary>
      /// The records for a search screen: one row per record, one column per property (what
      /// LibParserHelper.ParseToList reads back).
      /// </summary>
      public static bool ToDocument<T>(IEnumerable<T> valRecords, ref XmlDocument refXmlDocument) {
         // Returns true only when there is at least one record. refXmlDocument is replaced even
         // when there are none, and then holds an empty GpData.
         XElement vData = new XElement(LibDalProp.GpData, valRecords.Select(r => LibParserHelper.ParseToXElement(r)));
         refXmlDocument = new XmlDocument();
         refXmlDocument.LoadXml(vData.ToString(SaveOptions.DisableFormatting));
         return vData.HasElements;
      }

      private static void CreateProcedure(string valName, string valParameters, string valBody) {
         LibGpParams vParams = new LibGpParams();
         vParams.AddInString("Name", valName, 128);
         // The name is looked up in sysobjects, so this targets SQL Server. An existing procedure
         // is kept unchanged, even if its body differs from valBody.
         if (LibDbCommand.ExecuteScalar("SELECT name FROM sysobjects WHERE name = @Name", vParams.Get(), string.Empty, 0) == null) {
            LibDb.Db.Execute("CREATE PROCEDURE " + valName + " " + valParameters + " AS BEGIN " + valBody + " END");
         }
      }

      private static string TablePrefix() {
         // The prefix is "IG", then the program's initials, then an underscore.
         return "IG" + LibDefGen.ProgramInfo.ProgramInitialsStr3 + "_";
      }
   }
}
