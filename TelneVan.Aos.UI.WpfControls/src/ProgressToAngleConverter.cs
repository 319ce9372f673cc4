/*
 * Turns a progress value and its ProgressBar into an arc angle; values[0] must be a double and
 * values[1] the bar. For example, a value of 50 on a 0–100 bar gives 179.9995 degrees. Converting
 * back is not supported.
 */
namespace TelneVan.Aos.UI.WpfControls {
   using System;
   using System.Globalization;
   using System.Windows;
   using System.Windows.Controls;
   using System.Windows.Data;

   public class ProgressToAngleConverter : IMultiValueConverter {

      public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) {
         double vValue = (double)values[0];
         var vProgressBar = values[1] as ProgressBar;
         return 359.999 * ((vValue - vProgressBar.Minimum) / (vProgressBar.Maximum - vProgressBar.Minimum));
      }

      public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) {
         throw new NotSupportedException();
      }
   }
}
