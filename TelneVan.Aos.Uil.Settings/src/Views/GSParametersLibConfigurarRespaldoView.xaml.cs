/*
 * WPF user control code-behind; constructing it builds the markup-defined visual tree through
 * InitializeComponent and adds no other behavior.
 */
using System.Windows.Controls;

namespace TelneVan.Aos.Uil.Settings.Views {

    public partial class GSParametersLibConfigurarRespaldoView : UserControl {

        public GSParametersLibConfigurarRespaldoView() {
            InitializeComponent();
        }
    }
}
