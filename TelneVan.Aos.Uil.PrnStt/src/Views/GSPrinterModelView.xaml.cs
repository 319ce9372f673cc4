/*
 * WPF user control whose constructor builds its XAML-declared content through InitializeComponent.
 */
namespace TelneVan.Aos.Uil.PrnStt.Views {
	public partial class GSPrinterModelView : System.Windows.Controls.UserControl {
		public GSPrinterModelView () {
			this.InitializeComponent ();
		}
	}
}
