/*
 * Loads from markup the four-row grid that holds the printer name and model labels and pickers.
 */
namespace TelneVan.Aos.Uil.PrnStt.Views {

    public partial class GSCurrentPrinterView : System.Windows.Controls.UserControl {
        public GSCurrentPrinterView() {
            InitializeComponent();
        }
    }
}
