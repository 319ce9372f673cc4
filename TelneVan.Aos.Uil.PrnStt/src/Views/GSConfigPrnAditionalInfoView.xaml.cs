/*
 * Loads the markup's single list view, lstAvailablesTextModeReports, by calling
 * InitializeComponent.
 */
namespace TelneVan.Aos.Uil.PrnStt.Views {

    public partial class GSConfigPrnAditionalInfoView : System.Windows.Controls.UserControl {
        public GSConfigPrnAditionalInfoView() {
            InitializeComponent();
        }
    }
}
