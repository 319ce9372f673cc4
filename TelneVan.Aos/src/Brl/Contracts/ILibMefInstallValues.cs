/*
 * Values a part installs from the files shipped in the tables folder (e.g. the printer models),
 * exported through MEF with the installing type as metadata.
 */
using System;
using System.ComponentModel.Composition;

namespace TelneVan.Aos.Brl.Contracts {
   public interface ILibMefInstallValues {
      bool InstallFromFile();
   }

   [MetadataAttribute]
   [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
   public class LibMefInstallValuesMetadataAttribute : ExportAttribute {
      public string Name { get; set; }
      public LibMefInstallValuesMetadataAttribute(Type initComponent)
         : base(typeof(ILibMefInstallValues)) {
         Name = initComponent.Name;
      }
   }
}
