/*
 * Shows the members of an enum by their texts (LibEnumHelper.GetDescription) and reads them back
 * from a name or a text.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace TelneVan.Aos.Base {
   public class LibEnumTypeConverter : EnumConverter {
      public LibEnumTypeConverter(Type initEnumType) : base(initEnumType) {
      }

      /// <summary>
      /// Only an enum value asked for as text gets its LibEnumDescription or Description text;
      /// other values and other target types go to EnumConverter unchanged.
      /// </summary>
      public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
         if (destinationType == typeof(string) && value is Enum) {
            return ((Enum)value).GetDescription();
         }
         return base.ConvertTo(context, culture, value, destinationType);
      }

      /// <summary>
      /// A string that names a member by its name or its text, ignoring case, becomes that member.
      /// Parse returns -1 when nothing matches, so a member with a negative number, like any value
      /// that is not a string, falls through to EnumConverter.
      /// </summary>
      public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
         string vText = value as string;
         if (vText != null) {
            int vValue = LibEnumHelper.Parse(EnumType, vText);
            if (vValue >= 0) {
               return Enum.ToObject(EnumType, vValue);
            }
         }
         return base.ConvertFrom(context, culture, value);
      }
   }
}
