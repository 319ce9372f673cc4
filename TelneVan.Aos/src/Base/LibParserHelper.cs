/*
 * Turns result rows (GpResult elements, one child element per column) into objects and back:
 * each public property takes the value of the column of its name, converted to its type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;

namespace TelneVan.Aos.Base {
   public static class LibParserHelper {
      /// <summary>
      /// Element name of each row: ParseToList picks rows by it at any depth, and ParseToXElement
      /// names each new row with it.
      /// </summary>
      public const string RowName = "GpResult";

      /// <summary>
      /// Casts the result of the non-generic overload, so a null row gives null.
      /// </summary>
      public static T ParseToItem<T>(this XElement valRow) {
         return (T)ParseToItem(typeof(T), valRow);
      }

      public static IList ParseToList(Type valRecordType, XmlDocument valDocument) {
         // Builds a List of the record type through reflection, so the IList it returns is typed
         // with that record type, not with object.
         IList vResult = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(valRecordType));
         // LoadXDoc gives an empty XDocument for a null or rootless document, so such a document
         // yields an empty list; rows are read in document order.
         foreach (XElement vRow in valDocument.LoadXDoc().Descendants(RowName)) {
            vResult.Add(ParseToItem(valRecordType, vRow));
         }
         return vResult;
      }

      public static List<T> ParseToList<T>(this XmlDocument valDocument) {
         return ParseToList(typeof(T), valDocument).Cast<T>().ToList();
      }

      /// <summary>
      /// The row of the object: a GpResult element with one child per readable property.
      /// </summary>
      public static XElement ParseToXElement(object valRecord) {
         XElement vResult = new XElement(RowName);
         foreach (PropertyInfo vProperty in valRecord.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)) {
            // Skips write-only properties, indexers and types IsSimple rejects (such as a
            // List<string> property), so nested objects are not written.
            if (!vProperty.CanRead || vProperty.GetIndexParameters().Length > 0 || !IsSimple(vProperty.PropertyType)) {
               continue;
            }
            // A null value becomes an empty element, which FromText reads back as null or as the
            // type's default value.
            vResult.Add(new XElement(vProperty.Name, ToText(vProperty.GetValue(valRecord, null))));
         }
         return vResult;
      }

      private static object ParseToItem(Type valType, XElement valRow) {
         if (valRow == null) {
            return null;
         }
         // The type needs a public parameterless constructor, or CreateInstance throws.
         object vResult = Activator.CreateInstance(valType);
         foreach (PropertyInfo vProperty in valType.GetProperties(BindingFlags.Public | BindingFlags.Instance)) {
            if (!vProperty.CanWrite || vProperty.GetIndexParameters().Length > 0 || !IsSimple(vProperty.PropertyType)) {
               continue;
            }
            string vText = ColumnValue(valRow, vProperty.Name);
            // A column missing from the row leaves the property at the value the constructor gave
            // it.
            if (vText == null) {
               continue;
            }
            vProperty.SetValue(vResult, FromText(vText, vProperty.PropertyType), null);
         }
         return vResult;
      }

      /// <summary>
      /// Child elements are searched before attributes, and names match case-insensitively, so an
      /// element Name fills property NAME; the first match wins.
      /// </summary>
      private static string ColumnValue(XElement valRow, string valName) {
         foreach (XElement vColumn in valRow.Elements()) {
            if (string.Equals(vColumn.Name.LocalName, valName, StringComparison.OrdinalIgnoreCase)) {
               return vColumn.Value;
            }
         }
         foreach (XAttribute vColumn in valRow.Attributes()) {
            if (string.Equals(vColumn.Name.LocalName, valName, StringComparison.OrdinalIgnoreCase)) {
               return vColumn.Value;
            }
         }
         return null;
      }

      private static bool IsSimple(Type valType) {
         // Nullable is unwrapped, so int? counts as simple just like int.
         Type vType = Nullable.GetUnderlyingType(valType) ?? valType;
         return vType.IsPrimitive || vType.IsEnum || vType == typeof(string) || vType == typeof(decimal)
            || vType == typeof(DateTime) || vType == typeof(TimeSpan) || vType == typeof(Guid) || vType == typeof(byte[]);
      }

      private static object FromText(string valText, Type valType) {
         Type vType = Nullable.GetUnderlyingType(valType) ?? valType;
         if (vType == typeof(string)) {
            return valText;
         }
         // String was handled above, so an empty text stays "". Otherwise a non-nullable value
         // type gets its default (0, false), and a nullable type or byte[] gets null.
         if (valText.Length == 0) {
            return valType.IsValueType && Nullable.GetUnderlyingType(valType) == null ? Activator.CreateInstance(valType) : null;
         }
         if (vType == typeof(bool)) {
            // True when SNToBool accepts the text, when it compares equal to "true" through
            // S1IsEqualToS2, or when it is exactly "1"; any other text gives false.
            return LibConvert.SNToBool(valText) || LibString.S1IsEqualToS2(valText, "true") || valText == "1";
         }
         if (vType.IsEnum) {
            int vNumber;
            // Numeric text maps straight to that value through Enum.ToObject, for example "2"
            // gives the value 2. Any other text is parsed as a member name, ignoring case.
            if (int.TryParse(valText, out vNumber)) {
               return Enum.ToObject(vType, vNumber);
            }
            return Enum.Parse(vType, valText, true);
         }
         if (vType == typeof(DateTime)) {
            // RoundtripKind keeps the DateTime kind, matching the way ToText writes it.
            return XmlConvert.ToDateTime(valText, XmlDateTimeSerializationMode.RoundtripKind);
         }
         if (vType == typeof(TimeSpan)) {
            return TimeSpan.Parse(valText, CultureInfo.InvariantCulture);
         }
         if (vType == typeof(Guid)) {
            return new Guid(valText);
         }
         if (vType == typeof(byte[])) {
            return Convert.FromBase64String(valText);
         }
         // The remaining primitives and decimal use the invariant culture, so "1.5" reads as 1.5
         // whatever the machine's culture.
         return Convert.ChangeType(valText, vType, CultureInfo.InvariantCulture);
      }

      private static string ToText(object valValue) {
         if (valValue == null) {
            return string.Empty;
         }
         if (valValue is bool) {
            return LibConvert.BoolToSN((bool)valValue);
         }
         if (valValue is Enum) {
            // An enum is written as its int number, which FromText reads back through
            // int.TryParse.
            return Convert.ToInt32(valValue).ToString(CultureInfo.InvariantCulture);
         }
         if (valValue is DateTime) {
            return XmlConvert.ToString((DateTime)valValue, XmlDateTimeSerializationMode.RoundtripKind);
         }
         if (valValue is byte[]) {
            return Convert.ToBase64String((byte[])valValue);
         }
         IFormattable vFormattable = valValue as IFormattable;
         // Formatting with the invariant culture writes decimal 1.5 as "1.5", the form FromText
         // reads back.
         return vFormattable != null ? vFormattable.ToString(null, CultureInfo.InvariantCulture) : valValue.ToString();
      }
   }
}
