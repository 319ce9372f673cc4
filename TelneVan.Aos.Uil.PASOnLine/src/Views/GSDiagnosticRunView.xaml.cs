/*
 * Code-behind for a WPF user control, joined to its markup through the x:Class attribute; the
 * constructor only calls InitializeComponent, which loads that markup.
 */
using System.Windows.Controls;

namespace TelneVan.Aos.Uil.PASOnLine.Views {
   /// <summary>
   /// Interaction logic for GSDiagnosticRunView.xaml
   /// </summary>
   public partial class GSDiagnosticRunView : UserControl {
      /// <summary>
      /// The markup for this view has only Labels, so every value it shows is display-only.
      /// </summary>
      public GSDiagnosticRunView( ) {
         InitializeComponent();
      }
   }
}
