/*
 * Loads from markup the report picker, the margins (a flag and a value for each side) and the paper
 * (orientation flag and radio buttons, letter size, width and height).
 */
namespace TelneVan.Aos.Uil.PrnStt.Views {

    public partial class GSGraphPrnReportMarginView : System.Windows.Controls.UserControl {
        public GSGraphPrnReportMarginView() {
            InitializeComponent();
        }
    }
}
