/*
 * WPF user control whose constructor loads its XAML-defined layout through InitializeComponent and
 * adds no other logic.
 */
using System.Windows.Controls;

namespace TelneVan.Aos.Uil.Settings.Views {

    public partial class GSNotificationSttView : UserControl {

        public GSNotificationSttView() {
            InitializeComponent();
        }
    }
}
