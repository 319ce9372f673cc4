/*
 * Code-behind for a WPF user control, joined to its markup through the x:Class attribute; the
 * constructor only calls InitializeComponent, which loads that markup.
 */
using System.Windows.Controls;

namespace TelneVan.Aos.Uil.PASOnLine.Views {
   /// <summary>
   /// Interaction logic for GSRequestSupportInfo.xaml
   /// </summary>
   public partial class GSRequestSupportInfo : UserControl {
      /// <summary>
      /// The markup is an empty Grid, so this constructor yields a blank control.
      /// </summary>
      public GSRequestSupportInfo() {
         InitializeComponent();
      }
   }
}
