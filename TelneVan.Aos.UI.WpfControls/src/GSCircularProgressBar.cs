/*
 * A circular progress bar whose whole look comes from a default style keyed to this type,
 * registered in the static constructor.
 */
namespace TelneVan.Aos.UI.WpfControls {
   using System.Windows;
   using System.Windows.Controls;

   public class GSCircularProgressBar : ProgressBar {

      static GSCircularProgressBar() {
         FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(GSCircularProgressBar),
             new FrameworkPropertyMetadata(typeof(GSCircularProgressBar)));
      }
   }
}
