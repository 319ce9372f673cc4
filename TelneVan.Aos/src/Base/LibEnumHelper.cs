/*
 * Enum members and their texts: the text of a member is its LibEnumDescription (or Description)
 * attribute, else its name. Parsing takes a name or a text, ignoring case.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace TelneVan.Aos.Base {
   public static class LibEnumHelper {
      public static string GetDescription(this Enum valValue) {
         // The first member declared with the value (a value may have other names after it).
         FieldInfo vField = Array.Find(valValue.GetType().GetFields(BindingFlags.Public | BindingFlags.Static), f => f.GetValue(null).Equals(valValue));
         if (vField == null) {
            return valValue.ToString();
         }
         LibEnumDescriptionAttribute vLibAttribute = (LibEnumDescriptionAttribute)Attribute.GetCustomAttribute(vField, typeof(LibEnumDescriptionAttribute));
         if (vLibAttribute != null) {
            return vLibAttribute.Description;
         }
         DescriptionAttribute vAttribute = (DescriptionAttribute)Attribute.GetCustomAttribute(vField, typeof(DescriptionAttribute));
         return vAttribute != null ? vAttribute.Description : valValue.ToString();
      }

      /// <summary>
      /// The member as a word (0: its name) or as its text (any other number).
      /// </summary>
      public static string GetDescription(this Enum valValue, int valForm) {
         return valForm == 0 ? valValue.ToString() : valValue.GetDescription();
      }

      /// <summary>
      /// The texts of the members, in declaration order.
      /// </summary>
      public static IList GetDescriptions(Type valEnumType) {
         List<string> vResult = new List<string>();
         foreach (Enum vValue in GetValuesInEnumeration(valEnumType)) {
            vResult.Add(vValue.GetDescription());
         }
         return vResult;
      }

      /// <summary>
      /// The members of the enum, in declaration order (the items of a combo); a value with other names is one item.
      /// </summary>
      public static IList GetValuesInEnumeration(Type valEnumType) {
         ArrayList vResult = new ArrayList();
         foreach (Enum vValue in Enum.GetValues(valEnumType)) {
            if (!vResult.Contains(vValue)) {
               vResult.Add(vValue);
            }
         }
         return vResult;
      }

      /// <summary>
      /// The texts of the members, in declaration order, as the items of a combo.
      /// </summary>
      public static List<string> ToList(Type valEnumType) {
         return (List<string>)GetDescriptions(valEnumType);
      }

      /// <summary>
      /// The name and the text of the member with the given number; null when no member has it.
      /// </summary>
      public static IList GetEnumItemDescriptions(Type valEnumType, int valValue) {
         foreach (Enum vValue in Enum.GetValues(valEnumType)) {
            if (Convert.ToInt32(vValue) == valValue) {
               return new List<string> { vValue.GetDescription(0), vValue.GetDescription(1) };
            }
         }
         return null;
      }

      /// <summary>
      /// The number of the member whose name or text is the given one; -1 when none is.
      /// </summary>
      public static int Parse(Type valEnumType, string valText) {
         if (valText == null) {
            return -1;
         }
         foreach (Enum vValue in Enum.GetValues(valEnumType)) {
            if (LibString.S1IsEqualToS2(vValue.ToString(), valText.Trim()) || LibString.S1IsEqualToS2(vValue.GetDescription(), valText)) {
               return Convert.ToInt32(vValue);
            }
         }
         return -1;
      }
   }

   public static class LibEnumHelper<TEnum> where TEnum : struct {
      public static TEnum[] GetValuesInArray() {
         return (TEnum[])Enum.GetValues(typeof(TEnum));
      }

      public static TEnum Parse(string valText) {
         int vValue = LibEnumHelper.Parse(typeof(TEnum), valText);
         if (vValue < 0) {
            throw new ArgumentException("Valor no válido para " + typeof(TEnum).Name + ": " + valText);
         }
         return (TEnum)Enum.ToObject(typeof(TEnum), vValue);
      }

      public static bool TryParse(object valValue, out TEnum outResult) {
         outResult = default(TEnum);
         if (valValue is TEnum) {
            outResult = (TEnum)valValue;
            return true;
         }
         if (valValue == null) {
            return false;
         }
         int vValue = LibEnumHelper.Parse(typeof(TEnum), valValue.ToString());
         if (vValue < 0) {
            return false;
         }
         outResult = (TEnum)Enum.ToObject(typeof(TEnum), vValue);
         return true;
      }
   }
}
