using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace TelneVan.Base
{
    //-------------------------------------------------------------------------------------
    // Validación de la entrada del usuario: teclas aceptadas por tipo de campo (KeyIs*, para
    // los eventos KeyPress) y valores escritos (IsInput*, para los eventos Validating). Los
    // números usan los separadores de la cultura actual; las fechas van de 01/01/1900 a
    // 06/06/2079 (rango de smalldatetime), en formato día/mes/año.
    public static class LibInOut
    {
        //-------------------------------------------------------------------------------------
        private static DateTime MinDateForInput()
        {
            return new DateTime(1900, 1, 1);
        }
        //-------------------------------------------------------------------------------------
        private static DateTime MaxDateForInput()
        {
            return new DateTime(2079, 6, 6);
        }
        //-------------------------------------------------------------------------------------
        // Teclas de control (retroceso, Ctrl+C/V/X/Z...) siempre pasan.
        private static bool KeyIsControl(char valKey)
        {
            return char.IsControl(valKey);
        }
        //-------------------------------------------------------------------------------------
        // Dígitos, separador decimal, separador de miles y, si valAllowSign, el signo menos.
        public static bool KeyIsValidForDec(KeyPressEventArgs valArgs, bool valAllowSign)
        {
            char key = valArgs.KeyChar;
            if (KeyIsControl(key) || char.IsDigit(key))
            {
                return true;
            }
            if (key == '-')
            {
                return valAllowSign;
            }
            string keyAsString = key.ToString();
            return keyAsString == LibConvert.CurrentDecimalSeparator() || keyAsString == LibConvert.CurrentGroupSeparator();
        }
        //-------------------------------------------------------------------------------------
        // Dígitos y, si valAllowSign, el signo menos.
        public static bool KeyIsValidForInt(KeyPressEventArgs valArgs, bool valAllowSign)
        {
            char key = valArgs.KeyChar;
            if (KeyIsControl(key) || char.IsDigit(key))
            {
                return true;
            }
            return key == '-' && valAllowSign;
        }
        //-------------------------------------------------------------------------------------
        // Un texto largo acepta saltos de línea y cualquier carácter que se pueda guardar en
        // un campo varchar (página de códigos ANSI); no acepta el tabulador.
        public static bool KeyIsValidForTextArea(KeyPressEventArgs valArgs)
        {
            char key = valArgs.KeyChar;
            if (key == '\t')
            {
                return false;
            }
            if (KeyIsControl(key))
            {
                return true;
            }
            string keyAsString = key.ToString();
            return Encoding.Default.GetString(Encoding.Default.GetBytes(keyAsString)) == keyAsString;
        }
        //-------------------------------------------------------------------------------------
        // Verdadero si la tecla es el separador decimal y el texto del control ya tiene uno
        // (fuera de la parte seleccionada, que la tecla reemplazaría).
        public static bool KeyIsDecimalSeparatorAndIsAlreadySet(object valSender, KeyPressEventArgs valArgs)
        {
            string decimalSeparator = LibConvert.CurrentDecimalSeparator();
            if (valArgs.KeyChar.ToString() != decimalSeparator)
            {
                return false;
            }
            string text = "";
            TextBoxBase textBox = valSender as TextBoxBase;
            if (textBox != null)
            {
                text = textBox.Text ?? "";
                if (textBox.SelectionLength > 0 && textBox.SelectionStart + textBox.SelectionLength <= text.Length)
                {
                    text = text.Remove(textBox.SelectionStart, textBox.SelectionLength);
                }
            }
            else if (valSender != null)
            {
                PropertyInfo textProperty = valSender.GetType().GetProperty("Text");
                if (textProperty != null)
                {
                    text = LibConvert.ToStr(textProperty.GetValue(valSender, null));
                }
            }
            return LibString.InStr(text, decimalSeparator) >= 0;
        }
        //-------------------------------------------------------------------------------------
        private static void ShowInvalidInput(bool valShowMessage, string valMessage)
        {
            if (valShowMessage)
            {
                LibMsg.InvalidInput(valMessage);
            }
        }
        //-------------------------------------------------------------------------------------
        private static string WithoutGroupSeparator(string valText)
        {
            return LibString.Replace(LibString.Trim(valText), LibConvert.CurrentGroupSeparator(), "");
        }
        //-------------------------------------------------------------------------------------
        // Un número entero (con o sin separadores de miles). Vacío vale como cero.
        public static bool IsInputInteger(string valText, bool valShowMessage)
        {
            int value;
            string text = WithoutGroupSeparator(valText);
            if (LibString.Len(text) == 0 || int.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.CurrentCulture, out value))
            {
                return true;
            }
            ShowInvalidInput(valShowMessage, "El valor '" + valText + "' no es un número entero válido.");
            return false;
        }
        //-------------------------------------------------------------------------------------
        // Un número con decimales en el formato de la cultura actual. Vacío vale como cero.
        public static bool IsInputDecimal(string valText, bool valShowMessage)
        {
            decimal value;
            string text = LibString.Trim(valText);
            if (LibString.Len(text) == 0 || decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out value))
            {
                return true;
            }
            ShowInvalidInput(valShowMessage, "El valor '" + valText + "' no es un número válido.");
            return false;
        }
        //-------------------------------------------------------------------------------------
        // Un monto: número válido dentro del rango del tipo money de la base de datos.
        public static bool IsInputMoney(string valText, bool valShowMessage)
        {
            decimal value;
            string text = LibString.Trim(valText);
            if (LibString.Len(text) == 0)
            {
                return true;
            }
            if (!decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out value))
            {
                ShowInvalidInput(valShowMessage, "El valor '" + valText + "' no es un monto válido.");
                return false;
            }
            if (Math.Abs(value) > 922337203685477.5807m)
            {
                ShowInvalidInput(valShowMessage, "El monto '" + valText + "' excede el máximo permitido.");
                return false;
            }
            return true;
        }
        //-------------------------------------------------------------------------------------
        // Un entero entre 0 y 255.
        public static bool IsInputByte(string valText, bool valShowMessage)
        {
            byte value;
            if (byte.TryParse(LibString.Trim(valText), NumberStyles.None, CultureInfo.CurrentCulture, out value))
            {
                return true;
            }
            ShowInvalidInput(valShowMessage, "El valor '" + valText + "' no es válido: debe ser un número entero entre 0 y 255.");
            return false;
        }
        //-------------------------------------------------------------------------------------
        // Una fecha escrita como día/mes/año (separadores / - . o espacio; año de 2 o 4 dígitos,
        // menor que 70 = 20xx) o día/mes (año actual). Si es válida, refValue queda como
        // dd/MM/yyyy. Vacío vale solo con valAllowEmpty.
        public static bool IsInputDate(ref string refValue, bool valAllowEmpty, bool valShowMessage)
        {
            string text = LibString.Trim(refValue);
            if (LibString.Len(text) == 0)
            {
                if (!valAllowEmpty)
                {
                    ShowInvalidInput(valShowMessage, "Debe indicar una fecha.");
                }
                return valAllowEmpty;
            }
            Match match = Regex.Match(text, @"^(\d{1,2})[-/. ](\d{1,2})(?:[-/. ](\d{1,4}))?$");
            DateTime date = DateTime.MinValue;
            bool result = false;
            if (match.Success)
            {
                int day = int.Parse(match.Groups[1].Value);
                int month = int.Parse(match.Groups[2].Value);
                int year = DateTime.Today.Year;
                if (match.Groups[3].Success)
                {
                    year = int.Parse(match.Groups[3].Value);
                    if (match.Groups[3].Value.Length <= 2)
                    {
                        year += year < 70 ? 2000 : 1900;
                    }
                }
                result = month >= 1 && month <= 12 && year >= 1 && year <= 9999 && day >= 1 && day <= DateTime.DaysInMonth(year, month);
                if (result)
                {
                    date = new DateTime(year, month, day);
                }
            }
            if (!result)
            {
                ShowInvalidInput(valShowMessage, "El valor '" + refValue + "' no es una fecha válida (día/mes/año).");
                return false;
            }
            if (!IsInputDate(date, valShowMessage))
            {
                return false;
            }
            refValue = date.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
            return true;
        }
        //-------------------------------------------------------------------------------------
        // La fecha debe estar en el rango que admite la base de datos.
        public static bool IsInputDate(DateTime valValue, bool valShowMessage)
        {
            if (valValue.Date < MinDateForInput() || valValue.Date > MaxDateForInput())
            {
                ShowInvalidInput(valShowMessage, "La fecha " + valValue.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) + " está fuera del rango permitido ("
                    + MinDateForInput().ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) + " - " + MaxDateForInput().ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) + ").");
                return false;
            }
            return true;
        }
    }
}
