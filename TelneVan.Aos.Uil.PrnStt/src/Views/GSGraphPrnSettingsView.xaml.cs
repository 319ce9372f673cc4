/*
 * WPF user control whose constructor builds its XAML-declared content through InitializeComponent.
 */
namespace TelneVan.Aos.Uil.PrnStt.Views {
	public partial class GSGraphPrnSettingsView : System.Windows.Controls.UserControl {
		public GSGraphPrnSettingsView () {
			this.InitializeComponent ();
		}
	}
}
