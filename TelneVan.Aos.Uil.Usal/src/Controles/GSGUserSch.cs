/*
 * WPF user control whose content comes entirely from its paired XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Runtime.CompilerServices;

namespace TelneVan.Aos.Uil.Usal.Controles
{
    /// <summary>
    /// Interaction logic for GSGUserSch.xaml
    /// </summary>
    public partial class GSGUserSch : UserControl
    {
        public GSGUserSch()
        {
            // Builds the XAML-defined element tree; without this call the control stays empty.
            this.InitializeComponent();
        }
    }
}
