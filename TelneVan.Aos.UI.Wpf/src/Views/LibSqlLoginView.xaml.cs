/*
 * Code-behind that only loads the XAML layout of LibSqlLoginView.
 */
namespace TelneVan.Aos.UI.Wpf.Views {
	public partial class LibSqlLoginView {
		public LibSqlLoginView() {
			InitializeComponent();
		}
	}
}
