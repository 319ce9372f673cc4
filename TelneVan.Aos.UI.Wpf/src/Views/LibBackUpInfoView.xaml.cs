/*
 * WPF user control with no code-behind logic beyond loading its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace TelneVan.Aos.UI.Wpf.Views {
   public partial class LibBackUpInfoView: UserControl {
      public LibBackUpInfoView() {
         // Builds the XAML-defined visual tree; named elements exist only after this call.
         InitializeComponent();
      }
   }
}
