/*
 * Declares a MEF-exported component contract with a name, image, ribbon tab data, view and reload
 * member, plus a separate interface of string module, name and version fields.
 */
namespace TelneVan.Aos.UI.Contracts {
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel.Composition;
    using System.Windows.Controls;
    using TelneVan.Aos.UI.Mvvm.Ribbon;
    
    /// <summary>
    /// InheritedExport makes MEF export every implementing class under this interface type without
    /// an Export attribute of its own.
    /// </summary>
    [InheritedExport]
    public interface ILibMefUilComponent {
		string Name { get; }

		Uri Image { get; }

		ObservableCollection<LibRibbonTabData> RibbonTabData { get; }

		ContentControl View { get; }
		bool IsInitialized { get; }
		void InitializeIfNecessary();

		void Reload();
    }

	public interface ILibMefUilComponentMetadata {
        string Module { get; }
        string SubModule { get; }
        string Name { get; }
        string Version { get; }
        string PathOfModuleImage { get; }
    }
}
