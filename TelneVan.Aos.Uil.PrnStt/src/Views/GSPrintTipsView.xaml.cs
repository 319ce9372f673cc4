/*
 * WPF user control whose constructor builds its XAML-declared content through InitializeComponent.
 */
namespace TelneVan.Aos.Uil.PrnStt.Views {
	public partial class GSPrintTipsView : System.Windows.Controls.UserControl {
		public GSPrintTipsView () {
			this.InitializeComponent ();
		}
	}
}
