/*
 * The database side shared by the print settings components: runs a module's stored procedure
 * (its parameters are the GpParams the screen sends), creates a procedure once its table exists,
 * lists a module's records for the search screens (the SQLWhere and SQLOrderBy parameters that
 * the search builds) and reads the columns of a result row.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using TelneVan.Aos.Base;
using TelneVan.Aos.Base.Dal;

namespace TelneVan.Aos.Brl.PrnStt {
   internal static class LibPrnSttDb {
      internal static XmlDocument ExecuteProcedure(string valProcedureName, StringBuilder valXmlParamsExpression) {
         StringBuilder vSql = new StringBuilder("EXEC " + valProcedureName);
         if (valXmlParamsExpression != null && valXmlParamsExpression.Length > 0) {
            vSql.Append(" ");
            vSql.Append(string.Join(", ", XElement.Parse(valXmlParamsExpression.ToString()).Descendants("GpParam")
               .Select(p => "@" + (string)p.Attribute("Name") + " = @" + (string)p.Attribute("Name"))));
         }
         return LibDbCommand.ExecuteSelect(vSql.ToString(), valXmlParamsExpression, string.Empty, 0);
      }

      internal static void CreateProcedure(string valProcedureName, string valScript) {
         if (!LibDb.Db.StoredProcedureExists(valProcedureName)) {
            LibDb.Db.Execute(valScript);
         }
      }

      internal static bool GetDataFromTable(string valTableName, string valColumns, ref XmlDocument refXmlDocument, StringBuilder valXmlParamsExpression) {
         return LibDbCommand.SelectWithCriteria("SELECT " + valColumns + " FROM " + valTableName, ref refXmlDocument, valXmlParamsExpression, string.Empty);
      }

      internal static XElement[] Rows(XmlDocument valDocument) {
         return valDocument.LoadXDoc().Descendants(LibDalProp.GpResult).ToArray();
      }

      internal static string Str(XElement valRow, string valColumn) {
         XElement vColumn = valRow.Element(valColumn);
         return vColumn == null ? string.Empty : vColumn.Value.TrimEnd();
      }

      internal static decimal Dec(XElement valRow, string valColumn) {
         decimal vResult;
         return decimal.TryParse(Str(valRow, valColumn), NumberStyles.Any, CultureInfo.InvariantCulture, out vResult) ? vResult : 0;
      }

      internal static bool Bool(XElement valRow, string valColumn) {
         return LibConvert.SNToBool(Str(valRow, valColumn));
      }

      internal static DateTime Date(XElement valRow, string valColumn) {
         string vValue = Str(valRow, valColumn);
         return LibString.IsNullOrEmpty(vValue) ? LibDate.Today() : XmlConvert.ToDateTime(vValue, XmlDateTimeSerializationMode.Unspecified);
      }

      /// <summary>
      /// The row version as a number (0 when the row has none): it comes as the base-64 text of
      /// its bytes, most significant first.
      /// </summary>
      internal static long TimeStamp(XElement valRow) {
         string vValue = Str(valRow, "fldTimeStamp");
         long vResult;
         if (LibString.IsNullOrEmpty(vValue)) {
            return 0;
         }
         if (long.TryParse(vValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out vResult)) {
            return vResult;
         }
         vResult = 0;
         try {
            foreach (byte vByte in Convert.FromBase64String(vValue)) {
               vResult = (vResult << 8) | vByte;
            }
         } catch (FormatException) {
            vResult = 1;
         }
         return vResult;
      }

      internal static LibResponse Response(bool valSuccess, string valErrorMessage) {
         if (!valSuccess && !LibString.IsNullOrEmpty(valErrorMessage, true)) {
            throw new TelneVan.Aos.Catching.CyretraValidationException(valErrorMessage);
         }
         return new LibResponse() { Success = valSuccess };
      }
   }
}
