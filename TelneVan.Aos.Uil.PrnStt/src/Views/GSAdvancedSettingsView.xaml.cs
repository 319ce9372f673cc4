/*
 * Loads the markup's three check boxes, so their named fields are set only after
 * InitializeComponent runs.
 */
namespace TelneVan.Aos.Uil.PrnStt.Views {

    public partial class GSAdvancedSettingsView : System.Windows.Controls.UserControl {
        public GSAdvancedSettingsView() {
            InitializeComponent();
        }
    }
}
