/*
 * Exports the decorated class to MEF under the ILibMefUilComponent contract, with its public
 * properties exposed as import metadata.
 */
using System;
using System.ComponentModel.Composition;

namespace TelneVan.Aos.UI.Contracts {
   [MetadataAttribute]
   [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
   public class LibMefUilComponentMetadataAttribute : ExportAttribute {
      public string Module { get; set; }
      public string SubModule { get; set; }
      public string Name { get; set; }
      public string Version { get; set; }
      public string PathOfModuleImage { get; set; }
      /// <summary>
      /// The component type's short Name, without namespace, becomes the Name metadata.
      /// </summary>
      public LibMefUilComponentMetadataAttribute(Type initComponent, string moduleName)
         : this(initComponent.Name, moduleName) {
      }
      /// <summary>
      /// SubModule, Version and PathOfModuleImage stay null unless given as named attribute
      /// arguments.
      /// </summary>
      public LibMefUilComponentMetadataAttribute(string initName, string initModule)
         : base(typeof(ILibMefUilComponent)) {
         this.Name = initName;
         this.Module = initModule;
      }
   }
}
