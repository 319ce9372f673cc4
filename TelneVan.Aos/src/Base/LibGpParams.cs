/*
 * The parameter list a screen hands to a business component: each parameter has a name, a type,
 * a size and a value. Get() writes the list as XML (GpData/GpParams/GpParam), which the business
 * side reads back into command parameters.
 */
using System.Text;
using System.Xml.Linq;

namespace TelneVan.Aos.Base {
   public class LibGpParams {
      public const string TypeString = "String";
      public const string TypeInteger = "Integer";

      private readonly XElement _Params = new XElement("GpParams");

      public void AddInString(string valName, string valValue, int valSize) {
         string vValue = valValue ?? string.Empty;
         // The value is cut to the size of its parameter, as the database would do.
         if (valSize > 0 && vValue.Length > valSize) {
            vValue = vValue.Substring(0, valSize);
         }
         Add(valName, TypeString, valSize, vValue);
      }

      public void AddInInteger(string valName, int valValue) {
         Add(valName, TypeInteger, 0, valValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
      }

      public StringBuilder Get() {
         return new StringBuilder(new XElement("GpData", _Params).ToString(SaveOptions.DisableFormatting));
      }

      private void Add(string valName, string valType, int valSize, string valValue) {
         _Params.Add(new XElement("GpParam",
            new XAttribute("Name", valName),
            new XAttribute("Type", valType),
            new XAttribute("Size", valSize),
            valValue));
      }
   }
}
