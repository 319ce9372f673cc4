/*
 * Code-behind for a WPF user control that only loads its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using TelneVan.Aos.UI.WpfControls;

namespace TelneVan.Aos.Uil.PrnStt.Sch {
   /// <summary>
   /// Interaction logic for GSPrinterModelSch.xaml
   /// </summary>
   public partial class GSPrinterModelSch : UserControl {
      public GSPrinterModelSch () {
         // Any added setup belongs after this call.
         InitializeComponent();
      }
   }
}
