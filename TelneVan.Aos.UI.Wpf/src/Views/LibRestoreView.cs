/*
 * Partial view class whose constructor only loads its markup-defined interface.
 */
namespace TelneVan.Aos.UI.Wpf.Views {
	using System.Windows;

	public partial class LibRestoreView {
		public LibRestoreView() {
			// Without this call, the markup's elements are never created.
			InitializeComponent();
		}
	}
}
