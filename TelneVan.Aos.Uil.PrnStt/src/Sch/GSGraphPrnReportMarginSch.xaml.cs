/*
 * Code-behind for a WPF user control; all of its layout and behavior come from its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using TelneVan.Aos.UI.WpfControls;

namespace TelneVan.Aos.Uil.PrnStt.Sch {
   /// <summary>
   /// Interaction logic for GSGraphPrnReportMarginSch.xaml
   /// </summary>
   public partial class GSGraphPrnReportMarginSch : UserControl {
      public GSGraphPrnReportMarginSch () {
         // Named XAML elements are null until this call runs.
         InitializeComponent();
      }
   }
}
