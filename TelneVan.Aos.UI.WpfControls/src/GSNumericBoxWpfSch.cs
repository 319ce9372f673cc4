/*
 * Numeric text box that accepts only digit and navigation keys and can keep focus when its text is
 * outside a numeric range. Range checks run in OnValidating, which the base class calls before
 * giving up keyboard focus. The limits come from MinValue and MaxValue when
 * UseMaxAndMinValueOnValidation is set, otherwise from InputDataType. The InputDataType setter
 * also forces DecimalDigits and AllowNegative for integer, month and year types. The last region
 * holds culture-aware string slicing, formatting and range helpers.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace TelneVan.Aos.UI.WpfControls {

	public class GSNumericBoxWpfSch : GSTextBoxWpfSch {
		private int _decimalDigits = 0;
		private bool _allowNegative = false;
		private bool _useParenthesisOnNegative = false;
		private string _customFormat;
		private float _maxValue = 0;
		private float _minValue = 0;
		private bool _useMaxAndMinValueOnValidation = false;
		private bool _doValidation = false;

		#region Propiedades
		[Category("GS Personalizado"), Description("Numero de decimales que se usaran para el formato al momento de perder el foco. Default = 0")]
		public int DecimalDigits
		{
			get {
				return _decimalDigits;
			}
			// Values of zero or less are stored as 0, e.g. -3 becomes 0.
			set {
				if (value > 0) {
					_decimalDigits = value;
				} else {
					_decimalDigits = 0;
				}
			}
		}

		[Category("GS Personalizado"), Description("Indica si se va a permitir que se ingrese el signo (-). Default = false")]
		public bool AllowNegative
		{
			get {
				return _allowNegative;
			}
			set {
				_allowNegative = value;
			}
		}

		[Category("GS Personalizado"), Description("Si es positivo, se encierra entre parentesis el valor del campo al dejar el foco. Default = false")]
		public bool UseParenthesisOnNegative
		{
			get {
				return _useParenthesisOnNegative;
			}
			set {
				_useParenthesisOnNegative = value;
			}
		}

		[Category("GS Personalizado"), Browsable(false), Description("Formato personalizado para el momento en el cual se abandone el foco. Default = vacio")]
		public string CustomFormat
		{
			get {
				return _customFormat;
			}
			set {
				_customFormat = value;
			}
		}

		[Category("GS Personalizado"), Description("Limite superior permitido. Default = 0")]
		public float MaxValue
		{
			get {
				return _maxValue;
			}
			set {
				_maxValue = value;
			}
		}

		[Category("GS Personalizado"), Description("Limite inferior permitido. Default = 0")]
		public float MinValue
		{
			get {
				return _minValue;
			}
			set {
				_minValue = value;
			}
		}

		[Category("GS Personalizado"), Description("Especifica si las propiedades MaxValue y MinValue se van a usar para validar. Default = false")]
		public bool UseMaxAndMinValueOnValidation
		{
			get {
				return _useMaxAndMinValueOnValidation;
			}
			set {
				_useMaxAndMinValueOnValidation = value;
			}
		}

		[Category("GS Personalizado"), Browsable(false), Description("Se ejecuta validacion de limites para el tipo de dato asociado. Default = false")]
		public bool DoValidation
		{
			get {
				return _doValidation;
			}
			set {
				_doValidation = value;
			}
		}

		[Category("GS Personalizado"), Description("Tipo de dato asociado usado en proceso de validacion. Default = igInt")]
		public override eSearchDataType InputDataType
		{
			get {
				return _inputDataType;
			}
			// igDate and any unlisted value are ignored, keeping the previous type. Integer, month
			// and year types write the field directly to force zero decimals, and month and year
			// also forbid negatives.
			set {				
				switch (value) {
					case eSearchDataType.igDate:
					break;
				case eSearchDataType.igDec:
                        _inputDataType = value;
					break;
				case eSearchDataType.igInt:
                        _inputDataType = value;
                        _decimalDigits = 0;
					break;
				case eSearchDataType.igMonth:
                        _inputDataType = value;
                        _decimalDigits = 0;
                        _allowNegative = false;
					break;
				case eSearchDataType.igYear:
                        _inputDataType = value;
                        _decimalDigits = 0;
                        _allowNegative = false;
					break;
                    default:
                        break;
				}
			}
		}
		#endregion Propiedades

		/// <summary>
		/// Accepts top-row and keypad digits, the keypad decimal key, Back, Delete, Tab, Enter,
		/// Escape and the keys from End through Down in the Key enumeration. All other keys are
		/// marked handled before the base handler runs.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e) {
			if (e.Key >= Key.D0 && e.Key <= Key.D9 || e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9 || e.Key == Key.Decimal
				|| e.Key == Key.Back || e.Key == Key.Delete || e.Key == Key.Tab || e.Key == Key.Enter || e.Key == Key.Escape || e.Key >= Key.End && e.Key <= Key.Down) {
				e.Handled = false;
			} else {
				e.Handled = true;
			}
			base.OnKeyDown(e);
		}

        /// <summary>
        /// The base call runs first so Validating subscribers can cancel. Range checks run only if
        /// none did and DoValidation is set. Limits are inclusive, e.g. with igMonth the text "13"
        /// fails against 1..12 and cancels. With UseMaxAndMinValueOnValidation and both limits left
        /// at 0, only zero passes. Types outside the switch skip the check.
        /// </summary>
        protected override void OnValidating(System.ComponentModel.CancelEventArgs e) {
            base.OnValidating(e);
			if (!e.Cancel && DoValidation) {
				float lowerLimit = 0;
				float upperLimit = 0;
				bool doValidationForInputType = true;
				if (UseMaxAndMinValueOnValidation) {
					lowerLimit = MinValue;
					upperLimit = MaxValue;
				} else {
					switch (InputDataType) {
						case eSearchDataType.igDec:
							// The decimal bounds are converted to float, which keeps only about
							// seven significant digits, so they round to roughly ±1E13.
							lowerLimit = Convert.ToSingle(-9999999999999.99);
							upperLimit = Convert.ToSingle(9999999999999.99);
							break;
						case eSearchDataType.igInt:
							lowerLimit = Convert.ToSingle(int.MinValue);
							upperLimit = Convert.ToSingle(int.MaxValue);
							break;
						case eSearchDataType.igMonth:
							lowerLimit = 1;
							upperLimit = 12;
							break;
						case eSearchDataType.igYear:
							lowerLimit = 1900;
							upperLimit = 2079;
							break;
						default:
							doValidationForInputType = false;
							break;
					}
				}
				// Empty or non-numeric text fails float parsing and so also cancels, keeping focus
				// in the box.
				if (doValidationForInputType && !IsValid(Text, lowerLimit, upperLimit, true)) {
					e.Cancel = true;
				}
			}			
		}

		#region Libreria Vieja
		/// <summary>
		/// Formats 3333.33 with the current culture and takes the character three places from the
		/// end, e.g. "3,333.33" gives ".".
		/// </summary>
		private string CurrentDecimalSeparator() {
            string _NumberToTestHaveValueForSeparators = 3333.33m.ToString("N");

            string CurrentDecimalSeparator = Mid(RightN(_NumberToTestHaveValueForSeparators, 3), 0, 1);

			return CurrentDecimalSeparator;
		}

		/// <summary>
		/// Takes the character seven places from the end of the same sample, e.g. "3,333.33" gives
		/// ",".
		/// </summary>
		private string CurrentGroupSeparator() {
            string _NumberToTestHaveValueForSeparators = 3333.33m.ToString("N");

            string CurrentGroupSeparator = Mid(RightN(_NumberToTestHaveValueForSeparators, 7), 0, 1);

			return CurrentGroupSeparator;
		}

		/// <summary>
		/// Returns the last valLength characters, or an empty string when the text is empty or
		/// shorter than that.
		/// </summary>
		private string RightN(string valText, int valLength) {
			string result;
			int num = this.Len(valText);
			if (num > 0 && num >= valLength) {
				result = this.Mid(valText, num - valLength, valLength);
			} else {
				result = "";
			}
			return result;
		}

		private int Len(string valText) {
			int result = 0;
			if (valText != null) {
				result = valText.Length;
			}
			return result;
		}

		/// <summary>
		/// Negative starts are clamped to 0. Empty text, a negative length or a start past the end
		/// gives an empty string, and a length running past the end is cut short, e.g. Mid("abc",
		/// 1, 5) gives "bc".
		/// </summary>
		private string Mid(string valText, int valStartAt, int valLength) {
			string result;
			int num = this.Len(valText);
			if (valStartAt < 0) {
				valStartAt = 0;
			}
			if (num == 0 | valStartAt < 0 | num < valStartAt | valLength < 0) {
				result = "";
			} else if (valStartAt + valLength > num) {
				if (valStartAt > num) {
					result = "";
				} else {
					result = valText.Substring(valStartAt, num - valStartAt);
				}
			} else {
				result = valText.Substring(valStartAt, valLength);
			}
			return result;
		}

		private string NumToString(string valValue, int valDecimalDigits, bool valParenthesisOnNegative, string valCustomFormat) {
            string Result = "0";
            string CurrentFormat = "";
            string FormatForNegative = "";
            string Format4Decimals = "";
            // Moves a minus that is not in front to the front, e.g. "12-" becomes "-12".
            // Convert.ToDecimal then parses with the current culture and throws on text it cannot
            // read.
            if (Len(valValue) > 0 && valValue.IndexOf('-', 0) > 0)
            {
                valValue = valValue.Replace("-", "");
                valValue = "-" + valValue;
            }

            decimal NumberToConvert = Convert.ToDecimal(valValue);

			// A custom format is used as a whole composite format, so it must contain its own {0}
			// placeholder.
			if (Len(valCustomFormat) > 0) {
				CurrentFormat = valCustomFormat;
			} else {
				if (valDecimalDigits > 0) {
					Format4Decimals = "." + "0".PadLeft(valDecimalDigits, '0');
				}
				if (valParenthesisOnNegative) {
					FormatForNegative = "(#,##0" + Format4Decimals + ")";
				} else {
					FormatForNegative = "-#,##0" + Format4Decimals;
				}
				// With 2 decimals and parentheses this is "{0:#,##0.00;(#,##0.00)}", so -1234.5
				// formats as "(1,234.50)".
				CurrentFormat = "{0:#,##0" + Format4Decimals + ";" + FormatForNegative + "}";
			}

			Result = string.Format(CurrentFormat, NumberToConvert);

			return Result;
		}
		
		/// <summary>
		/// True only when the text parses as a float under the current culture and lies within the
		/// inclusive bounds.
		/// </summary>
		private bool IsValid(string valValue, float valMinValue, float valMaxValue, bool valShowMessage) {			
			bool Flag = false;
            float ParsedValue;
			Flag = false;

            if (!float.TryParse(valValue, out ParsedValue)) {
				if (valShowMessage) {
				}
			} else {
				Flag = true;
				if (ParsedValue < valMinValue || ParsedValue > valMaxValue) {
					Flag = false;
				}
			}


            return Flag;
		}

		/// <summary>
		/// Builds a multi-line message that quotes the value, then lists the lower and upper limits
		/// on tab-indented starred lines.
		/// </summary>
		private string MsgValueExceedLimitsForDataType(string valValue, string valDataTypeLowerLimit, string valDataTypeUpperLimit) {
            string Result = "";
			System.Text.StringBuilder Message = new System.Text.StringBuilder();

            Message.AppendLine("El valor especificado '" + valValue + "' está fuera de los límites para el tipo de datos asociado.");
			Message.AppendLine();
            Message.AppendLine("Intervalo permitido:");
			Message.AppendLine();
			Message.Append("\t" + "*" + "  ");
            Message.Append("Límite Inferior: ");
            Message.AppendLine(valDataTypeLowerLimit);
			Message.AppendLine();
			Message.Append("\t" + "*" + "  ");
            Message.Append("Límite Superior: ");
			Message.AppendLine(valDataTypeUpperLimit);

			Result = Message.ToString();

            return Result;
		}
		#endregion Libreria Vieja
	}

}
