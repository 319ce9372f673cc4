/*
 * Code-behind for a WPF user control, joined to its markup through the x:Class attribute; the
 * constructor only calls InitializeComponent, which loads that markup.
 */
using System.Windows.Controls;

namespace TelneVan.Aos.Uil.PASOnLine.Views {
   /// <summary>
   /// Interaction logic for GSNotificationDetReadByUserView.xaml
   /// </summary>
   public partial class GSNotificationDetReadByUserView : UserControl {
      public GSNotificationDetReadByUserView() {
         InitializeComponent();
      }
   }
}
