using System;
using System.Globalization;
using System.Windows.Data;

namespace TelneVan.Aos.UI.Mvvm.Converters
{
    /// <summary>
    /// Shows a boolean as S/N, or as Sí/No with UseCompleteSiNo; back from the text, "S..." is true.
    /// </summary>
    public class LibBoolToSNConverter : IValueConverter
    {
        public bool UseCompleteSiNo { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is bool))
            {
                return value;
            }
            if (UseCompleteSiNo)
            {
                return (bool)value ? "Sí" : "No";
            }
            return ((bool)value).BoolToSN();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null && value.ToString().StartsWith("S", StringComparison.OrdinalIgnoreCase);
        }
    }
}
