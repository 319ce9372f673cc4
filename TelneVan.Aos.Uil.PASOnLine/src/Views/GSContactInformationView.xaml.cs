/*
 * Code-behind for a WPF user control, joined to its markup through the x:Class attribute. The
 * constructor only calls InitializeComponent, which loads that markup and assigns the fields
 * generated from x:Name. The class holds no state, event handlers or bindings of its own, so
 * construction is the only step it needs.
 */
using TelneVan.Aos.Base;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.Uil.PASOnLine;
using System.Windows;
using System.Windows.Controls;

namespace TelneVan.Aos.Uil.PASOnLine.Views {
   /// <summary>
   /// Interaction logic for GSContactInformationView.xaml
   /// </summary>
   public partial class GSContactInformationView : UserControl {
      /// <summary>
      /// InitializeComponent must run before any named element such as txtIDFiscal is used, since
      /// those fields stay null until it has run.
      /// </summary>
      public GSContactInformationView() {
         InitializeComponent();
      }
   }
}
