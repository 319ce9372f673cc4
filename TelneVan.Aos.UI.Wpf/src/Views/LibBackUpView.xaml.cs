/*
 * Code-behind that only loads the XAML layout of LibBackUpView.
 */
namespace TelneVan.Aos.UI.Wpf.Views {
	public partial class LibBackUpView {
		public LibBackUpView() {
			InitializeComponent();
		}
	}
}
