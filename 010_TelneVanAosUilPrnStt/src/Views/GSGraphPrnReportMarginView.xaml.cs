/*
 * Loads from markup the report picker, an empty margins group box and two paper orientation radio
 * buttons.
 */
namespace TelneVan.Aos.Uil.PrnStt.Views {

    public partial class GSGraphPrnReportMarginView : System.Windows.Controls.UserControl {
        public GSGraphPrnReportMarginView() {
            InitializeComponent();
        }
    }
}
