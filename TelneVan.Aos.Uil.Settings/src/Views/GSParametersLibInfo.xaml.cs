/*
 * WPF user control code-behind whose constructor only loads the control's XAML markup, adding no
 * behavior.
 */
using System.Windows;
using System.Windows.Controls;

namespace TelneVan.Aos.Uil.Settings.Views
{
    /// <summary>
    /// Interaction logic for GSParametersLibInfo.xaml
    /// </summary>
    public partial class GSParametersLibInfo : UserControl
    {
        public GSParametersLibInfo()
        {
            // Loads the markup and connects named elements; these are null until this call runs.
            InitializeComponent();
        }
    }
}
