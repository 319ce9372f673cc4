using System;
using System.Globalization;
using System.Windows.Data;

namespace TelneVan.Aos.UI.Wpf {
	/// <summary>
	/// Convertidores de las columnas de las plantillas de búsqueda: el parámetro trae el formato como
	/// "DateFormat=dd/MM/yyyy" o "DecimalDigits=2"; sin parámetro se usan dd/MM/yyyy y 2 decimales.
	/// Sólo muestran (OneWay): el texto que no se puede leer se deja como viene.
	/// </summary>
	public class DateTimeConvert : IValueConverter {
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			string format = LibConverterParameter.Value(parameter, "DateFormat", "dd/MM/yyyy");
			DateTime date;
			if (value is DateTime) {
				return ((DateTime)value).ToString(format);
			}
			if (value != null && DateTime.TryParse(value.ToString(), out date)) {
				return date.ToString(format);
			}
			return value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			throw new NotSupportedException();
		}
	}

	public class DecimalConvert : IValueConverter {
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			int decimalDigits;
			if (!int.TryParse(LibConverterParameter.Value(parameter, "DecimalDigits", "2"), out decimalDigits)) {
				decimalDigits = 2;
			}
			decimal number;
			if (value != null && decimal.TryParse(value.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out number)) {
				return number.ToString("N" + decimalDigits);
			}
			return value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			throw new NotSupportedException();
		}
	}

	internal static class LibConverterParameter {
		internal static string Value(object valParameter, string valName, string valDefault) {
			string text = valParameter as string;
			string prefix = valName + "=";
			if (text != null && text.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) && text.Length > prefix.Length) {
				return text.Substring(prefix.Length);
			}
			return valDefault;
		}
	}
}
