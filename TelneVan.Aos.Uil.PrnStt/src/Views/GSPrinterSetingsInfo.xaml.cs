/*
 * WPF user control whose constructor builds its XAML-declared content through InitializeComponent.
 */
namespace TelneVan.Aos.Uil.PrnStt.Views {
	public partial class GSPrinterSetingsInfo : System.Windows.Controls.UserControl {
		public GSPrinterSetingsInfo() {
			this.InitializeComponent ();
		}
	}
}
