/*
 * Runs SQL for the business and data classes of the Aos layer over SqlClient. The configuration
 * key names the connection: an empty key is the program's current connection (LibDb.Db, opened at
 * login), any other key the connection string of that name in the application configuration.
 * Parameters come as the XML of LibGpParams and become @Name command parameters. Rows come back
 * as GpData/GpResult elements with one child element per column.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace TelneVan.Aos.Base.Dal {
   public static class LibDbCommand {

      public static string ConnectionString(string valConfigKey) {
         string vResult = string.Empty;
         // A named key is looked up in the configuration first. An empty key, or a key the
         // configuration does not resolve, falls back to the current connection. For example, key
         // "Xyz" with no such entry uses LibDb.Db. If there is neither, this throws, with the key
         // in the message.
         if (!LibString.IsNullOrEmpty(valConfigKey, true)) {
            vResult = new LibAppConfig().ReadCnn(valConfigKey);
         }
         if (LibString.IsNullOrEmpty(vResult, true) && LibDb.Db != null) {
            vResult = LibDb.Db.CurrentConnectionString();
         }
         if (LibString.IsNullOrEmpty(vResult, true)) {
            throw new InvalidOperationException("No hay conexión con la base de datos para: '" + valConfigKey + "'.");
         }
         return vResult;
      }

      public static object ExecuteScalar(string valSql, StringBuilder valParams, string valConfigKey, int valTimeout) {
         using (SqlConnection vConnection = new SqlConnection(ConnectionString(valConfigKey))) {
            vConnection.Open();
            using (SqlCommand vCommand = CreateCommand(vConnection, valSql, valParams, valTimeout)) {
               object vResult = vCommand.ExecuteScalar();
               // A DBNull first column comes back as null. With no rows at all,
               // SqlCommand.ExecuteScalar also returns null.
               return vResult == DBNull.Value ? null : vResult;
            }
         }
      }

      public static int ExecuteNonQuery(string valSql, StringBuilder valParams, string valConfigKey, int valTimeout) {
         using (SqlConnection vConnection = new SqlConnection(ConnectionString(valConfigKey))) {
            vConnection.Open();
            using (SqlCommand vCommand = CreateCommand(vConnection, valSql, valParams, valTimeout)) {
               return vCommand.ExecuteNonQuery();
            }
         }
      }

      public static XmlDocument ExecuteSelect(string valSql, StringBuilder valParams, string valConfigKey, int valTimeout) {
         // All rows are read into memory. The connection closes before the XmlDocument is built,
         // so callers never hold an open reader.
         XElement vData = new XElement(LibDalProp.GpData);
         using (SqlConnection vConnection = new SqlConnection(ConnectionString(valConfigKey))) {
            vConnection.Open();
            using (SqlCommand vCommand = CreateCommand(vConnection, valSql, valParams, valTimeout))
            using (SqlDataReader vReader = vCommand.ExecuteReader()) {
               while (vReader.Read()) {
                  XElement vRow = new XElement(LibDalProp.GpResult);
                  for (int i = 0; i < vReader.FieldCount; i++) {
                     // Column names are XML-encoded, so "Fecha Alta" becomes "Fecha_x0020_Alta".
                     // LibGenericList decodes them back with XmlConvert.DecodeName.
                     vRow.Add(new XElement(XmlConvert.EncodeLocalName(vReader.GetName(i)), ToText(vReader.GetValue(i))));
                  }
                  vData.Add(vRow);
               }
            }
         }
         XmlDocument vResult = new XmlDocument();
         // The XElement tree is reparsed through its string form because callers expect an
         // XmlDocument. With no rows, the document holds only the GpData root element.
         vResult.LoadXml(vData.ToString(SaveOptions.DisableFormatting));
         return vResult;
      }

      public static bool TestConnection(string valConfigKey) {
         // Only these two exception types become false: the one ConnectionString throws when there
         // is no connection, and SqlException from Open. Any other exception type passes to the
         // caller.
         try {
            using (SqlConnection vConnection = new SqlConnection(ConnectionString(valConfigKey))) {
               vConnection.Open();
               return true;
            }
         } catch (InvalidOperationException) {
            return false;
         } catch (SqlException) {
            return false;
         }
      }

      private static SqlCommand CreateCommand(SqlConnection valConnection, string valSql, StringBuilder valParams, int valTimeout) {
         SqlCommand vResult = new SqlCommand(valSql, valConnection);
         // A timeout of 0 or less leaves SqlCommand's default timeout in place.
         if (valTimeout > 0) {
            vResult.CommandTimeout = valTimeout;
         }
         if (valParams != null && valParams.Length > 0) {
            // Every GpParam element anywhere in the parameter XML becomes an @Name parameter. A
            // null or empty builder adds none.
            foreach (XElement vParam in XElement.Parse(valParams.ToString()).Descendants("GpParam")) {
               SqlParameter vSqlParam = new SqlParameter("@" + (string)vParam.Attribute("Name"), ParamValue(vParam));
               vResult.Parameters.Add(vSqlParam);
            }
         }
         return vResult;
      }

      private static object ParamValue(XElement valParam) {
         // Only parameters typed as LibGpParams.TypeInteger are parsed, with the invariant
         // culture, so "1" becomes 1 and non-numeric text throws FormatException. Every other
         // value is passed as a string.
         if ((string)valParam.Attribute("Type") == LibGpParams.TypeInteger) {
            return int.Parse(valParam.Value, CultureInfo.InvariantCulture);
         }
         return valParam.Value;
      }

      /// <summary>
      /// The SELECT of a module's search or list, narrowed and sorted by the SQLWhere and SQLOrderBy of
      /// its parameters; true when rows came back.
      /// </summary>
      public static bool SelectWithCriteria(string valSelect, ref XmlDocument refXmlDocument, StringBuilder valXmlParamsExpression, string valConfigKey) {
         // SQLWhere and SQLOrderBy are spliced into the SQL text, not bound. ExecuteSelect gets
         // null parameters, so valSelect must contain no @ parameters and no WHERE or ORDER BY of
         // its own. For example, "SELECT * FROM T" with "Activo='S'" and "Nombre" gives "SELECT *
         // FROM T WHERE Activo='S' ORDER BY Nombre".
         string vWhere = ParamValue(valXmlParamsExpression, "SQLWhere");
         string vOrderBy = ParamValue(valXmlParamsExpression, "SQLOrderBy");
         string vSql = valSelect;
         if (!LibString.IsNullOrEmpty(vWhere, true)) {
            vSql += " WHERE " + vWhere;
         }
         if (!LibString.IsNullOrEmpty(vOrderBy, true)) {
            vSql += " ORDER BY " + vOrderBy;
         }
         refXmlDocument = ExecuteSelect(vSql, null, valConfigKey, 0);
         return !LibXml.IsEmptyOrNull(refXmlDocument);
      }

      public static string ParamValue(StringBuilder valXmlParamsExpression, string valName) {
         if (valXmlParamsExpression == null || valXmlParamsExpression.Length == 0) {
            return string.Empty;
         }
         // The name comparison is exact and case-sensitive, and the first match wins. A missing
         // name returns an empty string, the same as a present but empty one.
         foreach (XElement vParam in XElement.Parse(valXmlParamsExpression.ToString()).Descendants("GpParam")) {
            if ((string)vParam.Attribute("Name") == valName) {
               return vParam.Value;
            }
         }
         return string.Empty;
      }

      private static string ToText(object valValue) {
         // NULL and an empty string both come out as empty text, so readers of the XML cannot tell
         // them apart.
         if (valValue == null || valValue == DBNull.Value) {
            return string.Empty;
         }
         if (valValue is DateTime) {
            // Dates use the XML format with no time-zone suffix, so they read back the same on any
            // machine culture.
            return XmlConvert.ToString((DateTime)valValue, XmlDateTimeSerializationMode.Unspecified);
         }
         if (valValue is bool) {
            return LibConvert.BoolToSN((bool)valValue);
         }
         if (valValue is byte[]) {
            return Convert.ToBase64String((byte[])valValue);
         }
         IFormattable vFormattable = valValue as IFormattable;
         // Numbers are written with the invariant culture, so a decimal 1234.5 is "1234.5" even on
         // a machine that uses a comma as its decimal separator.
         return vFormattable != null ? vFormattable.ToString(null, CultureInfo.InvariantCulture) : valValue.ToString();
      }
   }
}
