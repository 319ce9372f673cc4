using System;
using System.Globalization;

namespace TelneVan.Base
{
    //-------------------------------------------------------------------------------------
    // Conversiones entre tipos. Un valor que no se puede convertir da el valor vacío del tipo
    // (0, "", 01/01/1900); los números usan la cultura del hilo actual.
    public static class LibConvert
    {
        //-------------------------------------------------------------------------------------
        public static bool IsNull(object valValue)
        {
            // DBNull is treated like null, so a missing database field reads as the empty value in
            // every converter below.
            return valValue == null || valValue is DBNull;
        }
        //-------------------------------------------------------------------------------------
        public static bool IsNumeric(object valValue)
        {
            double number;
            // NumberStyles.Any also accepts currency symbols, parentheses, exponents and group
            // separators of the current culture.
            return !IsNull(valValue) && double.TryParse(valValue.ToString(), NumberStyles.Any, CultureInfo.CurrentCulture, out number);
        }
        //-------------------------------------------------------------------------------------
        public static string ToStr(object valValue)
        {
            // Null and DBNull give "" rather than the text that Convert.ToString would produce for
            // them.
            return IsNull(valValue) ? "" : Convert.ToString(valValue, CultureInfo.CurrentCulture);
        }
        //-------------------------------------------------------------------------------------
        public static string ToStr(int valValue)
        {
            return valValue.ToString();
        }
        //-------------------------------------------------------------------------------------
        // valTextIfZero: el texto que se muestra en lugar del cero.
        public static string ToStr(int valValue, string valFormat, string valTextIfZero)
        {
            // Only an exact zero is replaced, for example ToStr(0, "00", "-") gives "-" while 5
            // gives "05".
            return valValue == 0 ? valTextIfZero : valValue.ToString(valFormat);
        }
        //-------------------------------------------------------------------------------------
        // Entero con valGroupSeparator como separador de miles.
        public static string ToStr(int valValue, string valGroupSeparator)
        {
            // The invariant pattern always yields commas, which are then swapped: 1234567 with "."
            // gives "1.234.567", and with "" gives "1234567".
            return valValue.ToString("#,##0", CultureInfo.InvariantCulture).Replace(",", valGroupSeparator);
        }
        //-------------------------------------------------------------------------------------
        public static string ToStr(decimal valValue, int valDecimalDigits)
        {
            // A negative digit count is clamped to "F0", so the value is shown with no decimals.
            return valValue.ToString("F" + Math.Max(valDecimalDigits, 0), CultureInfo.CurrentCulture);
        }
        //-------------------------------------------------------------------------------------
        public static string ToStr(DateTime valValue)
        {
            return ToStr(valValue, "dd/MM/yyyy");
        }
        //-------------------------------------------------------------------------------------
        public static string ToStr(DateTime valValue, string valFormat)
        {
            // InvariantCulture keeps "/" as a literal slash; under the current culture the "/" in
            // the pattern would become that culture's date separator.
            return valValue.ToString(valFormat, CultureInfo.InvariantCulture);
        }
        //-------------------------------------------------------------------------------------
        // Diferencia horaria como "+hh:mm" (o "+hh:mm:ss"); valSeparator vacío usa ":".
        public static string ToStr(TimeSpan valValue, bool valIncludeSeconds, string valSeparator)
        {
            // The sign comes from the whole span, and each part is then printed as an absolute
            // value, so minus one hour thirty gives "-01:30" and not "-01:-30".
            string separator = LibString.Len(valSeparator) == 0 ? ":" : valSeparator;
            string result = (valValue < TimeSpan.Zero ? "-" : "+") + Math.Abs(valValue.Hours).ToString("00") + separator + Math.Abs(valValue.Minutes).ToString("00");
            if (valIncludeSeconds)
            {
                result += separator + Math.Abs(valValue.Seconds).ToString("00");
            }
            return result;
        }
        //-------------------------------------------------------------------------------------
        public static string IntToStr2(int valValue)
        {
            // Pads to two digits: 7 gives "07", while 123 stays "123".
            return valValue.ToString("00");
        }
        //-------------------------------------------------------------------------------------
        public static int ToInt(object valValue)
        {
            if (IsNull(valValue))
            {
                return 0;
            }
            // Strings are kept out of this branch so that they go through the culture-aware parse
            // below. Other IConvertible values use Convert.ToInt32, which rounds doubles to even
            // and can throw for values that are out of range or not numeric.
            if (valValue is IConvertible && !(valValue is string))
            {
                return Convert.ToInt32(valValue);
            }
            int result;
            // Text that is not a plain integer is read as a decimal and rounded to even, so "12,7"
            // under a comma-decimal culture gives 13 and "2.5" under a dot-decimal culture gives
            // 2. Text that cannot be read at all gives 0.
            return int.TryParse(valValue.ToString().Trim(), NumberStyles.Integer | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out result) ? result : (int)Math.Round(ToDec(valValue));
        }
        //-------------------------------------------------------------------------------------
        public static byte ToByte(object valValue)
        {
            int result = ToInt(valValue);
            // Out-of-range values become 0 instead of wrapping, so 300 and -1 both give 0.
            return result >= 0 && result <= 255 ? (byte)result : (byte)0;
        }
        //-------------------------------------------------------------------------------------
        public static double ToDouble(object valValue)
        {
            return (double)ToDec(valValue);
        }
        //-------------------------------------------------------------------------------------
        public static decimal ToDec(object valValue)
        {
            if (IsNull(valValue))
            {
                return 0;
            }
            if (valValue is IConvertible && !(valValue is string))
            {
                // Convert.ToDecimal can throw, for example for a double outside the decimal range
                // or for a non-numeric IConvertible such as a DateTime.
                return Convert.ToDecimal(valValue);
            }
            decimal result;
            // Parsed with the current culture, so under a culture with "." for thousands and ","
            // for decimals, "1.234,5" reads as 1234.5. Text that cannot be parsed gives 0.
            return decimal.TryParse(valValue.ToString().Trim(), NumberStyles.Any, CultureInfo.CurrentCulture, out result) ? result : 0;
        }
        //-------------------------------------------------------------------------------------
        public static decimal ToDec(object valValue, int valDecimalDigits)
        {
            // Rounds to even with Math.Round's default, and a negative digit count is clamped to
            // 0.
            return Math.Round(ToDec(valValue), Math.Max(valDecimalDigits, 0));
        }
        //-------------------------------------------------------------------------------------
        public static float ToFloat(object valValue)
        {
            return (float)ToDec(valValue);
        }
        //-------------------------------------------------------------------------------------
        public static char ToChar(string valValue)
        {
            // Null or empty text gives a space, never '\0'.
            return LibString.Len(valValue) == 0 ? ' ' : valValue[0];
        }
        //-------------------------------------------------------------------------------------
        public static bool ToBool(object valValue)
        {
            if (IsNull(valValue))
            {
                return false;
            }
            if (valValue is bool)
            {
                return (bool)valValue;
            }
            bool result;
            // Text that bool.TryParse rejects goes through SNToBool, so "S" gives true and
            // anything else, such as "N" or "1", gives false.
            return bool.TryParse(valValue.ToString(), out result) ? result : SNToBool(valValue.ToString());
        }
        //-------------------------------------------------------------------------------------
        public static DateTime NullValueForDate()
        {
            // The empty date used by ToDate and DateToDbValue, so storage never gets a date
            // earlier than this one.
            return new DateTime(1900, 1, 1);
        }
        //-------------------------------------------------------------------------------------
        public static DateTime ToDate(object valValue)
        {
            if (IsNull(valValue))
            {
                return NullValueForDate();
            }
            if (valValue is DateTime)
            {
                return (DateTime)valValue;
            }
            DateTime result;
            // Day-first patterns are tried first with the invariant culture, so ambiguous text
            // such as "03/04/2020" always reads day first. Only text that matches none of them
            // falls through to the current culture's general parse.
            string[] formats = { "dd/MM/yyyy", "d/M/yyyy", "dd/MM/yy", "d/M/yy", "dd/MM/yyyy HH:mm:ss", "dd/MM/yyyy H:mm:ss", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd" };
            if (DateTime.TryParseExact(valValue.ToString().Trim(), formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out result)
                || DateTime.TryParse(valValue.ToString(), CultureInfo.CurrentCulture, DateTimeStyles.None, out result))
            {
                return result;
            }
            // Unreadable text gives the same empty date as null, so callers cannot tell the two
            // cases apart.
            return NullValueForDate();
        }
        //-------------------------------------------------------------------------------------
        // Fecha tal como se guarda: sin la hora y nunca antes del 01/01/1900.
        public static DateTime DateToDbValue(DateTime valValue)
        {
            return valValue < NullValueForDate() ? NullValueForDate() : valValue.Date;
        }
        //-------------------------------------------------------------------------------------
        public static string DateToKeyOrder(DateTime valValue)
        {
            // The year-month-day digits sort as text in the same order as the dates.
            return valValue.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
        }
        //-------------------------------------------------------------------------------------
        public static bool SNToBool(string valValue)
        {
            return LibString.S1IsEqualToS2(LibString.Trim(valValue), "S");
        }
        //-------------------------------------------------------------------------------------
        public static string BoolToSN(this bool valValue)
        {
            // Extension method, so it can be called as flag.BoolToSN(); it is the inverse of
            // SNToBool.
            return valValue ? "S" : "N";
        }
        //-------------------------------------------------------------------------------------
        // Un enumerativo se guarda en un char(1): el carácter 48 + valor ("0", "1", ...).
        public static string EnumToDbValue(int valValue)
        {
            // 48 is the code of '0', so values 0 to 9 give "0" to "9". Higher values continue past
            // '9' in character order, for example 10 gives ":".
            return ((char)(48 + valValue)).ToString();
        }
        //-------------------------------------------------------------------------------------
        public static int DbValueToEnum(string valValue)
        {
            // Inverse of EnumToDbValue: the first character minus 48, so "3" gives 3. Empty text
            // gives 0, and any characters after the first are ignored.
            return LibString.Len(valValue) == 0 ? 0 : valValue[0] - 48;
        }
        //-------------------------------------------------------------------------------------
        public static string CurrentDecimalSeparator()
        {
            return CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
        }
        //-------------------------------------------------------------------------------------
        public static string CurrentGroupSeparator()
        {
            return CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator;
        }
        //-------------------------------------------------------------------------------------
        public static CultureInfo NumericCulture(int valDecimalDigits)
        {
            // The culture is cloned because CurrentCulture may be read-only and must not be
            // changed for the whole thread. Only the decimal digits, the group size and the minus
            // sign are set, so separators stay those of the current culture.
            CultureInfo result = (CultureInfo)CultureInfo.CurrentCulture.Clone();
            result.NumberFormat.NumberDecimalDigits = valDecimalDigits;
            result.NumberFormat.NumberGroupSizes = new int[] { 3 };
            result.NumberFormat.NegativeSign = "-";
            return result;
        }
        //-------------------------------------------------------------------------------------
        // Número con separador de miles y valDecimalDigits decimales.
        public static string NumToString(decimal valValue, int valDecimalDigits)
        {
            // "N" uses the clone's NumberDecimalDigits, so NumToString(1234.5m, 2) gives
            // "1,234.50" under a culture that groups with commas.
            return valValue.ToString("N", NumericCulture(valDecimalDigits));
        }
        //-------------------------------------------------------------------------------------
        public static string NumToString(string valValue, int valDecimalDigits)
        {
            // Text goes through ToDec first, so text that cannot be parsed is shown as zero with
            // the requested number of decimals.
            return NumToString(ToDec(valValue), valDecimalDigits);
        }
        //-------------------------------------------------------------------------------------
        public static string NumToString(decimal valValue, int valDecimalDigits, bool valNegativeBetweenParenthesis)
        {
            // The absolute value is formatted and the sign is added by hand, so the parenthesised
            // form holds no minus: -1234.5 gives "(1,234.50)" under a culture that groups with
            // commas.
            string result = NumToString(Math.Abs(valValue), valDecimalDigits);
            if (valValue < 0)
            {
                result = valNegativeBetweenParenthesis ? "(" + result + ")" : "-" + result;
            }
            return result;
        }
        //-------------------------------------------------------------------------------------
        // Número con puntos de miles y coma decimal ("1.234,56") sea cual sea la cultura,
        // alineado en valWidth columnas (0: sin alinear; nunca se corta).
        public static string NumberWithDotsAndComma(decimal valValue, int valWidth, int valDecimalDigits, eAlignmentType valAlignment, bool valNegativeBetweenParenthesis)
        {
            return NumberWithSeparators(valValue, valWidth, valDecimalDigits, valAlignment, valNegativeBetweenParenthesis, ".", ",");
        }
        //-------------------------------------------------------------------------------------
        // Número con comas de miles y punto decimal ("1,234.56") sea cual sea la cultura.
        public static string NumberWithCommasAndDot(decimal valValue, int valWidth, int valDecimalDigits, eAlignmentType valAlignment, bool valNegativeBetweenParenthesis)
        {
            return NumberWithSeparators(valValue, valWidth, valDecimalDigits, valAlignment, valNegativeBetweenParenthesis, ",", ".");
        }
        //-------------------------------------------------------------------------------------
        private static string NumberWithSeparators(decimal valValue, int valWidth, int valDecimalDigits, eAlignmentType valAlignment, bool valNegativeBetweenParenthesis, string valGroupSeparator, string valDecimalSeparator)
        {
            // The invariant format is cloned so that the chosen separators do not depend on the
            // user's regional settings.
            NumberFormatInfo format = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
            format.NumberGroupSeparator = valGroupSeparator;
            format.NumberDecimalSeparator = valDecimalSeparator;
            format.NumberGroupSizes = new int[] { 3 };
            format.NumberDecimalDigits = Math.Max(valDecimalDigits, 0);
            // The value is rounded away from zero before formatting, so 2.345 with two digits
            // gives 2.35. The sign is taken after rounding, so -0.004 gives "0.00" with no minus
            // or parentheses.
            decimal value = Math.Round(valValue, Math.Max(valDecimalDigits, 0), MidpointRounding.AwayFromZero);
            string result = Math.Abs(value).ToString("N", format);
            if (value < 0)
            {
                result = valNegativeBetweenParenthesis ? "(" + result + ")" : "-" + result;
            }
            // With a width of 0 or less the number comes back as it is, with no padding.
            return valWidth > 0 ? LibText.FormatAlignment(result, valWidth, valAlignment) : result;
        }
    }
}
