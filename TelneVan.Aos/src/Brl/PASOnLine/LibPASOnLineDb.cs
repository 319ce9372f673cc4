/*
 * The database side of the online support components: the local tables (notifications and who
 * read them, the synchronization record, diagnostics and their audit, contact data, support
 * requests and their attached files) and the procedures the screens name, created the way 001
 * creates its tables (prefix IG<program>_); the SQL runs with typed parameters on the current
 * connection, and rows come back as GpData/GpResult documents.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using TelneVan.Aos.Base;
using TelneVan.Aos.Base.Dal;

namespace TelneVan.Aos.Brl.PASOnLine {
   /// <summary>
   /// Gives the online support components their shared SQL helpers: table naming, one-time creation
   /// of tables and procedures, typed parameters, and two ways to run statements. Procedures and
   /// search selects go through LibDbCommand, driven by the screens' XML parameter expressions.
   /// Execute and Select run SQL directly, each opening and closing its own connection, so
   /// consecutive calls do not share a transaction. Select writes each row as a GpResult element
   /// inside GpData, with child elements named after the columns, and callers turn this into lists
   /// with ParseToList. NextConsecutivo builds on Select to produce the next key.
   /// </summary>
   internal static class LibPASOnLineDb {
      internal static string TableName(string valName) {
         // For example, the name "RequestSupport" becomes "IG" plus the program initials plus
         // "_RequestSupport".
         return "IG" + LibDefGen.ProgramInfo.ProgramInitialsStr3 + "_" + valName;
      }

      internal static void CreateTable(string valName, string valColumns, string valPrimaryKey) {
         string vTable = TableName(valName);
         // The existence check uses the prefixed name. For an existing table, nothing is altered
         // and valColumns is ignored.
         if (!LibDb.Db.TableExists(vTable)) {
            LibDb.Db.Execute(LibDb.Sql.CreateTable(vTable) + " ( " + valColumns + ")");
            // The key is added after creation, and valPrimaryKey can list several columns
            // separated by commas.
            LibDb.Db.AddPrimaryKey(vTable, valPrimaryKey);
         }
      }

      internal static void CreateProcedure(string valProcedureName, string valScript) {
         // Only the unprefixed procedure name is checked, so an existing procedure keeps its old
         // text even when the script changes.
         if (!LibDb.Db.StoredProcedureExists(valProcedureName)) {
            LibDb.Db.Execute(valScript);
         }
      }

      /// <summary>
      /// Runs the named procedure with the parameters of the screen (LibGpParams XML), each passed
      /// by its name.
      /// </summary>
      internal static XmlDocument ExecuteProcedure(string valProcedureName, StringBuilder valXmlParamsExpression) {
         // Each GpParam is bound to a parameter with the same name. For example, one parameter
         // named ID gives "EXEC NotificationSynchManagementGET @ID = @ID", and ExecuteSelect
         // supplies the values from the same XML. With no parameters, the procedure runs with its
         // own defaults.
         StringBuilder vSql = new StringBuilder("EXEC " + valProcedureName);
         if (valXmlParamsExpression != null && valXmlParamsExpression.Length > 0) {
            // XElement.Parse throws if the parameter expression is not well-formed XML.
            string vArgs = string.Join(", ", XElement.Parse(valXmlParamsExpression.ToString()).Descendants("GpParam")
               .Select(p => "@" + (string)p.Attribute("Name") + " = @" + (string)p.Attribute("Name")));
            if (vArgs.Length > 0) {
               vSql.Append(" " + vArgs);
            }
         }
         return LibDbCommand.ExecuteSelect(vSql.ToString(), valXmlParamsExpression, string.Empty, 0);
      }

      /// <summary>
      /// The records of a table for the search screens, filtered and ordered by the SQLWhere and
      /// SQLOrderBy parameters the search builds.
      /// </summary>
      internal static bool GetDataFromTable(string valTableName, string valColumns, ref XmlDocument refXmlDocument, StringBuilder valXmlParamsExpression) {
         return LibDbCommand.SelectWithCriteria("SELECT " + valColumns + " FROM " + valTableName, ref refXmlDocument, valXmlParamsExpression, string.Empty);
      }

      /// <summary>
      /// The users (001's table) for the "Usuario" pickers of the screens.
      /// </summary>
      internal static bool GetUsers(ref XmlDocument refXmlDocument, StringBuilder valXmlParamsExpression) {
         return GetDataFromTable(new TelneVan.CommonModules.LibGUserNavigator().GetTableName(),
            "UserName, FirstAndLastName, Cargo, EMail AS Email, Status, IsSuperviser", ref refXmlDocument, valXmlParamsExpression);
      }

      internal static int Execute(string valSql, params SqlParameter[] valParams) {
         // The connection is opened for this single statement and disposed afterwards. SQL errors
         // propagate to the caller.
         using (SqlConnection vConnection = new SqlConnection(LibDbCommand.ConnectionString(string.Empty))) {
            vConnection.Open();
            using (SqlCommand vCommand = new SqlCommand(valSql, vConnection)) {
               vCommand.Parameters.AddRange(valParams);
               // The return value is the number of affected rows, which callers compare with 0 to
               // decide success.
               return vCommand.ExecuteNonQuery();
            }
         }
      }

      internal static XmlDocument Select(string valSql, params SqlParameter[] valParams) {
         XElement vData = new XElement(LibDalProp.GpData);
         using (SqlConnection vConnection = new SqlConnection(LibDbCommand.ConnectionString(string.Empty))) {
            vConnection.Open();
            using (SqlCommand vCommand = new SqlCommand(valSql, vConnection)) {
               vCommand.Parameters.AddRange(valParams);
               using (SqlDataReader vReader = vCommand.ExecuteReader()) {
                  while (vReader.Read()) {
                     XElement vRow = new XElement(LibDalProp.GpResult);
                     for (int i = 0; i < vReader.FieldCount; i++) {
                        // Each element takes the column name or alias, encoded into a valid XML
                        // name. This is why aliases such as "DataType AS DataTypeAsEnum" control
                        // the names the parsers see.
                        vRow.Add(new XElement(XmlConvert.EncodeLocalName(vReader.GetName(i)), ToText(vReader.GetValue(i))));
                     }
                     vData.Add(vRow);
                  }
               }
            }
         }
         XmlDocument vResult = new XmlDocument();
         // The XElement is loaded into an XmlDocument, which is the form callers parse. A query
         // with no rows yields an empty GpData element.
         vResult.LoadXml(vData.ToString(SaveOptions.DisableFormatting));
         return vResult;
      }

      internal static int NextConsecutivo(string valTableName, string valField, string valWhere, params SqlParameter[] valParams) {
         // valWhere is appended as raw SQL, and valParams bind its placeholders.
         XmlDocument vDoc = Select("SELECT MAX(" + valField + ") AS Ultimo FROM " + valTableName + (LibString.IsNullOrEmpty(valWhere) ? string.Empty : " WHERE " + valWhere), valParams);
         // For example, existing values 1, 2 and 5 give MAX 5 and a result of 6.
         return LibConvert.ToInt(new LibXmlDataParse(vDoc).GetStringOrDefaultValue("Ultimo")) + 1;
      }

      internal static SqlParameter Param(string valName, string valValue) {
         // A null string is stored as empty text, not NULL.
         return new SqlParameter("@" + valName, SqlDbType.VarChar) { Value = (object)valValue ?? string.Empty };
      }

      internal static SqlParameter Param(string valName, int valValue) {
         return new SqlParameter("@" + valName, SqlDbType.Int) { Value = valValue };
      }

      internal static SqlParameter Param(string valName, DateTime valValue) {
         // Dates below the lower bound of SQL datetime, such as DateTime.MinValue, are stored as
         // NULL instead of failing.
         return new SqlParameter("@" + valName, SqlDbType.DateTime) { Value = valValue < new DateTime(1753, 1, 1) ? (object)DBNull.Value : valValue };
      }

      internal static SqlParameter Param(string valName, bool valValue) {
         // A bool is stored as a single character produced by LibConvert.BoolToSN.
         return new SqlParameter("@" + valName, SqlDbType.Char, 1) { Value = LibConvert.BoolToSN(valValue) };
      }

      internal static SqlParameter Param(string valName, byte[] valValue) {
         // Size -1 maps to varbinary(max). Null data is stored as NULL.
         return new SqlParameter("@" + valName, SqlDbType.VarBinary, -1) { Value = (object)valValue ?? DBNull.Value };
      }

      internal static LibResponse Response(bool valSuccess) {
         return new LibResponse() { Success = valSuccess };
      }

      private static string ToText(object valValue) {
         // NULL columns become empty text in the row XML.
         if (valValue == null || valValue == DBNull.Value) {
            return string.Empty;
         }
         if (valValue is DateTime) {
            // Dates use the XML date format without time-zone conversion, the same form
            // LibPASOnLineService.Text produces.
            return XmlConvert.ToString((DateTime)valValue, XmlDateTimeSerializationMode.Unspecified);
         }
         if (valValue is byte[]) {
            // Binary columns become base-64 text.
            return Convert.ToBase64String((byte[])valValue);
         }
         IFormattable vFormattable = valValue as IFormattable;
         // The invariant culture keeps numbers independent of machine settings. For example,
         // 1234.5 is written as "1234.5" even where the decimal separator is a comma.
         return vFormattable != null ? vFormattable.ToString(null, CultureInfo.InvariantCulture) : valValue.ToString();
      }
   }
}
