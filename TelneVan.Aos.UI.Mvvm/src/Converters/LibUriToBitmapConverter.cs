using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace TelneVan.Aos.UI.Mvvm.Converters
{
    /// <summary>
    /// Shows the image a row property points at (a Uri or its text); no address, no image.
    /// </summary>
    public class LibUriToBitmapConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Uri vUri = value as Uri;
            if (vUri == null && value != null && !string.IsNullOrWhiteSpace(value.ToString()))
            {
                vUri = new Uri(value.ToString(), UriKind.RelativeOrAbsolute);
            }
            return vUri == null ? null : new BitmapImage(vUri);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
