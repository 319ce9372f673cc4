/*
 * The product's admitted-components list (AdmittedComponents.xml, embedded in this assembly): the UIMef components the
 * shell shows, each with its module. The shell view model reads it as bytes (LoadProductAdmittedComponents); the
 * interop shell takes it as an XElement ("InteropComponents").
 */
using System.IO;
using System.Reflection;
using System.Xml.Linq;

namespace TelneVan.Lib.Wpf {
   public static class LibAdmittedComponents {
      public const string ResourceName = "TelneVan.Lib.Wpf.AdmittedComponents.xml";

      public static byte[] GetBytes() {
         using (Stream vStream = typeof(LibAdmittedComponents).Assembly.GetManifestResourceStream(ResourceName)) {
            if (vStream == null) {
               return null;
            }
            using (MemoryStream vBytes = new MemoryStream()) {
               vStream.CopyTo(vBytes);
               return vBytes.ToArray();
            }
         }
      }

      public static XElement GetElement() {
         byte[] vBytes = GetBytes();
         if (vBytes == null) {
            return null;
         }
         using (MemoryStream vStream = new MemoryStream(vBytes)) {
            return XDocument.Load(vStream).Root;
         }
      }
   }
}
