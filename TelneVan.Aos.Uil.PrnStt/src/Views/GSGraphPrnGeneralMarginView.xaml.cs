/*
 * Loads from markup the machine label and a margins group box with one label per page side.
 */
namespace TelneVan.Aos.Uil.PrnStt.Views {

    public partial class GSGraphPrnGeneralMarginView : System.Windows.Controls.UserControl {
        public GSGraphPrnGeneralMarginView() {
            InitializeComponent();
        }
    }
}
