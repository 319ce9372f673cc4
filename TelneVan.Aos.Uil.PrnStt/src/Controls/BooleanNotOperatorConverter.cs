using System;
using System.Windows;
using System.Windows.Data;

namespace TelneVan.Aos.Uil.PrnStt.Controls {

    //Crea o utiliza el convertidor booleano que realiza la operación lógica NOT(!)
    [ValueConversion(typeof(bool), typeof(bool))]
    public class BooleanNotOperatorConverter : IValueConverter {
        /// <summary>
        /// The value must be a boxed bool; null or any other type makes the unboxing cast throw.
        /// targetType, parameter and culture are ignored.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            return !(bool)value;
        }

        /// <summary>
        /// Negation undoes itself, so this repeats Convert: true becomes false and converts back to
        /// true.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            return !(bool)value;
        }
    }
}
