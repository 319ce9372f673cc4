/*
 * Code-behind for a WPF user control, joined to its markup through the x:Class attribute; the
 * constructor only calls InitializeComponent, which loads that markup.
 */
using System.Windows.Controls;

namespace TelneVan.Aos.Uil.PASOnLine.Views {
   /// <summary>
   /// Interaction logic for GSDiagnosticView.xaml
   /// </summary>
   public partial class GSDiagnosticView : UserControl {
      /// <summary>
      /// The markup builds a tab control with a single tab whose ContentControl, dDiagnosticAudit,
      /// starts empty and can host nested audit content.
      /// </summary>
      public GSDiagnosticView() {
         InitializeComponent();
      }
   }
}
