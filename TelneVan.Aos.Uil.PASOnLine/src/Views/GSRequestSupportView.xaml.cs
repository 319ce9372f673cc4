/*
 * Code-behind for a WPF user control whose constructor only loads its XAML layout.
 */
using System.Windows.Controls;

using TelneVan.Aos.Uil.PASOnLine.ViewModel;

namespace TelneVan.Aos.Uil.PASOnLine.Views {
    public partial class GSRequestSupportView : UserControl {
        public GSRequestSupportView() {
            // Named XAML elements stay null until this call builds them.
            InitializeComponent();
        }
    }
}
