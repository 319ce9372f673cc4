/*
 * Code-behind for a view that only loads its XAML markup.
 */
using System.Windows.Controls;

namespace TelneVan.Aos.Uil.Settings.Views {

    public partial class GSParametersLibView : UserControl {

        public GSParametersLibView() {
            InitializeComponent();
        }
    }
}
