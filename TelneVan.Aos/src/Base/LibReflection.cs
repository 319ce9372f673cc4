/*
 * Reads a public property of an object by its name.
 */
using System.Reflection;

namespace TelneVan.Aos.Base {
   public static class LibReflection {
      /// <summary>
      /// The value of the property; null when the object is null or has no such property.
      /// </summary>
      public static object GetPropertyValue(object valObject, string valPropertyName) {
         if (valObject == null || string.IsNullOrEmpty(valPropertyName)) {
            return null;
         }
         PropertyInfo vProperty = valObject.GetType().GetProperty(valPropertyName, BindingFlags.Public | BindingFlags.Instance);
         return vProperty != null && vProperty.CanRead ? vProperty.GetValue(valObject, null) : null;
      }
   }
}
