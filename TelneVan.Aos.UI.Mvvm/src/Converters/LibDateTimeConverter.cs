/*
 * Formats DateTime values for display with one fixed pattern and reads edited text back with the
 * same pattern and the binding's culture; any other value passes through unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace TelneVan.Aos.UI.Mvvm.Converters
{
    /// <summary>
    /// Shows a date in the column's format; back from the text, the date is read in that format.
    /// </summary>
    public class LibDateTimeConverter : IValueConverter
    {
        private readonly string _Format;

        public LibDateTimeConverter(string initFormat)
        {
            // An empty or null format falls back to dd/MM/yyyy, so Convert and ConvertBack always
            // share one non-empty pattern.
            _Format = string.IsNullOrEmpty(initFormat) ? "dd/MM/yyyy" : initFormat;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is DateTime)
            {
                return ((DateTime)value).ToString(_Format, culture);
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime vDate;
            // Text that does not match the pattern exactly is returned unchanged; for example,
            // "5/1" against dd/MM/yyyy is handed back as the same string.
            if (value != null && DateTime.TryParseExact(value.ToString(), _Format, culture, DateTimeStyles.None, out vDate))
            {
                return vDate;
            }
            return value;
        }
    }
}
