/*
 * WPF user control whose constructor builds its XAML-declared content through InitializeComponent.
 */
namespace TelneVan.Aos.Uil.PrnStt.Views {
	public partial class GSPrinterCodeView : System.Windows.Controls.UserControl {
		public GSPrinterCodeView () {
			this.InitializeComponent ();
		}
	}
}
