using System;

namespace TelneVan.Aos.Base {
   /// <summary>
   /// The text shown for an enum member.
   /// </summary>
   [AttributeUsage(AttributeTargets.Field)]
   public class LibEnumDescriptionAttribute : Attribute {
      public LibEnumDescriptionAttribute(string initDescription) {
         Description = initDescription;
      }

      public string Description { get; private set; }
   }
}
