/*
 * Numeric text box that keeps a formatted Text and a decimal Value in step, for signed or unsigned
 * decimals and integers, months and years, using the separators and signs of the culture current
 * at construction. OnPreviewTextInput consumes separator and sign keys itself and passes other
 * input to the base class, whose overridable hooks IsValidText and CleanInvalidCharacters are
 * supplied here. Each text change parses Text into Value, and each Value change clamps it to
 * Minimum..Maximum, rewrites Text unless the change came from typing, and raises the bubbling
 * ValueChanged event. Two flags keep these text and value updates from re-entering each other,
 * OnValidating reformats Text, and OnGotFocus re-renders it from Value.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TelneVan.Aos.UI.WpfControls
{
    public class GSNumericBoxWpf: GSInputBoxWpf
    {
        #region Enum

        /// <summary>
        /// Selects parsing, formatting and which keys are accepted; Month and Year are unsigned
        /// whole numbers with range checks, and the U types drop the negative sign.
        /// </summary>
        public enum eInputDataType
        {
            Decimal,
            Integer,
            UDecimal,
            UInteger,
            Month,
            Year
        }

        #endregion

        #region Constantes

        /// <summary>
        /// Digits with at most one period followed by digits; there is no sign, and the separator
        /// is a literal period whatever the culture.
        /// </summary>
        public static readonly string RegexDecimalPattern = @"^[0-9]*(\.[0-9]+)?$";

        /// <summary>
        /// Optional leading plus or minus, then at least one digit.
        /// </summary>
        public static readonly string RegexIntegerPattern = @"^(?:\+|-)?\d+$";

        public static readonly string RegexMonthPattern = @"[0-9]{1,2}";

        public static readonly string RegexYearPattern = @"[0-9]{1,4}";

        /// <summary>
        /// Static initializers run once, when the type is first used, so these hold the year and
        /// month at that moment rather than at each read.
        /// </summary>
        public static int DefaultYearValue = DateTime.Today.Year;

        public static int DefaultMontValue = DateTime.Today.Month;

        /// <summary>
        /// Bounds read by IsAllowedYear for typing and formatting checks;
        /// AutocompleteYearIfNecesary clamps with the literals 1900 and 2079 instead of these
        /// fields.
        /// </summary>
        public static int MinYearValue = 1900;

        public static int MaxYearValue = 2079;

        #endregion

        #region Pulic fields

        /// <summary>
        /// Bubbling event carrying the old and new Value, raised only from OnValueChanged after
        /// clamping.
        /// </summary>
        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent("ValueChanged", 
                                                               RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<Decimal>), typeof(GSNumericBoxWpf));

        #endregion

        #region Dependency Properties

        /// <summary>
        /// The metadata default is 30 but the constructor sets 25; a change sets MaxLength to
        /// UnitDigits alone.
        /// </summary>
        public static readonly DependencyProperty UnitDigitsProperty = DependencyProperty.Register("UnitDigits", typeof(int), typeof(GSNumericBoxWpf),
                                                                        new PropertyMetadata(30, UnitDigitsPropertyChanged));

        /// <summary>
        /// Number of decimals in the N format; a change sets MaxLength to UnitDigits +
        /// DecimalDigits, without the separator length that HandleDecimalSeparator adds.
        /// </summary>
        public static readonly DependencyProperty DecimalDigitsProperty = DependencyProperty.Register("DecimalDigits",typeof(int), typeof(GSNumericBoxWpf),
                                                                        new PropertyMetadata(2, DecimalDigitsPropertyChanged));

        /// <summary>
        /// Has no change callback, so switching the type at runtime neither reformats Text nor
        /// resets MaxLength; the Month and Year limits are set in OnApplyTemplate.
        /// </summary>
        public static readonly DependencyProperty InputDataTypeProperty = DependencyProperty.Register("InputDataType", typeof(eInputDataType), typeof(GSNumericBoxWpf), 
                                                                           new FrameworkPropertyMetadata (eInputDataType.Decimal));

        public static readonly DependencyProperty UseGroupSeparatorOnYearDataTypeProperty = DependencyProperty.Register("UseGroupSeparatorOnYearDataType", typeof(bool), typeof(GSNumericBoxWpf), 
                                                                                            new FrameworkPropertyMetadata(false, new PropertyChangedCallback(UseGroupSeparatorOnYearDataTypePropertyChanged)));

        /// <summary>
        /// Binds two-way by default; ValuePropertyChanged routes every change to OnValueChanged.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(Decimal), typeof(GSNumericBoxWpf),
                                                                  new FrameworkPropertyMetadata(0.0m, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(ValuePropertyChanged)));

        /// <summary>
        /// The defaults leave Value bounded only by decimal's own range; changing either bound
        /// re-syncs, so the current Text is clamped again.
        /// </summary>
        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(Decimal), typeof(GSNumericBoxWpf),
                                                                    new UIPropertyMetadata(Decimal.MaxValue, new PropertyChangedCallback(MaximumPropertyChanged)));

        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum", typeof(Decimal), typeof(GSNumericBoxWpf),
                                                                    new UIPropertyMetadata(Decimal.MinValue, new PropertyChangedCallback(MinimumPropertyChanged)));

        #endregion

        #region Events

        public event RoutedPropertyChangedEventHandler<Decimal> ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Fallback text used whenever formatting fails, computed on each read from the current
        /// InputDataType.
        /// </summary>
        protected string DefaulValue
        {
            get { return GetDefaultValue(); }
        }

        public decimal Value
        {
            get { return (decimal)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// Hides the inherited public Text as protected, so callers typed as this class work
        /// through Value, IntValue or DecimalValue; the storage is still the base Text.
        /// </summary>
        protected new string Text
        {
            get { return base.Text; }
            set { base.Text = value; }
        }

        public eInputDataType InputDataType
        {
            get { return (eInputDataType)GetValue(InputDataTypeProperty); }
            set { SetValue(InputDataTypeProperty, value); }
        }

        public int UnitDigits
        {
            get { return (int)GetValue(UnitDigitsProperty); }
            set { SetValue(UnitDigitsProperty, value); }
        }

        public int DecimalDigits
        {
            get { return (int)GetValue(DecimalDigitsProperty); }
            set { SetValue(DecimalDigitsProperty, value); }
        }

        /// <summary>
        /// Both read Text, not Value, so while the user types they can differ from Value, which is
        /// clamped to the bounds.
        /// </summary>
        public int IntValue
        {
            get { return GetIntValue(); }
        }

        public decimal DecimalValue
        {
            get { return GetDecimalValue(); }
        }

        public bool UseGroupSeparatorOnYearDataType
        {
            get { return (bool)GetValue(UseGroupSeparatorOnYearDataTypeProperty); }
            set { SetValue(UseGroupSeparatorOnYearDataTypeProperty, value); }
        }

        public Decimal Maximum
        {
            get { return (Decimal)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public Decimal Minimum
        {
            get { return (Decimal)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        #endregion

        #region Private fields

        /// <summary>
        /// Culture strings are captured once in the constructor, so an existing box does not pick
        /// up a later culture change.
        /// </summary>
        private string _decimalSeparator;
        private string _groupSeparator;
        private string _negativeSing;
        private string _positiveSing;
        /// <summary>
        /// Re-entrancy guard for SyncTextAndValueProperties, whose own Text and Value writes would
        /// otherwise start another sync.
        /// </summary>
        private bool _isSyncingTextAndValueProperties;
        /// <summary>
        /// Set while OnTextChanged pushes parsed text into Value, so OnValueChanged does not
        /// rewrite Text in the middle of typing.
        /// </summary>
        private bool _isTextChanging;

        #endregion

        #region Ctor

        public GSNumericBoxWpf()
        {
            _decimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            _groupSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator;
            _positiveSing = CultureInfo.CurrentCulture.NumberFormat.PositiveSign;
            _negativeSing = CultureInfo.CurrentCulture.NumberFormat.NegativeSign;
            // Setting UnitDigits fires its callback, because 25 differs from the metadata default
            // of 30.
            UnitDigits = 25;
            this.MaxLength = UnitDigits;
            this.TextAlignment = TextAlignment.Right;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Numeric types yield a formatted zero, e.g. "0.00" for Decimal with two DecimalDigits in
        /// en-US; Month and Year yield the static default month or year, run through the same
        /// formatting.
        /// </summary>
        private string GetDefaultValue()
        {
            string result = string.Empty;
            switch (InputDataType)
            {
                case eInputDataType.Decimal:
                    result = ApllyDecimalFormat((0).ToString());
                    break;
                case eInputDataType.Integer:
                    result = ApplyIntFormat((0).ToString());
                    break;
                case eInputDataType.UDecimal:
                    result = ApllyDecimalFormat((0).ToString());
                    break;
                case eInputDataType.UInteger:
                    result = ApplyIntFormat((0).ToString());
                    break;
                case eInputDataType.Month:
                    result = ApplyMonthFormat(DefaultMontValue.ToString());
                    break;
                case eInputDataType.Year:
                    result = ApplyYearFormat(DefaultYearValue.ToString());
                    break;
            }
            return result;
        }

        /// <summary>
        /// Scans from the end for the last non-digit and returns its index; all digits give -1, and
        /// empty or whitespace text gives 0. Example: "1,234.5" gives 5, the period, and "-12"
        /// gives 0, the sign.
        /// </summary>
        private int IndexOfLastSeparator(string valText)
        {
            int result = 0;
            if (!string.IsNullOrEmpty(valText.Trim()))
            {
                result = valText.Length - 1;
                for (; result >= 0; result--)
                {
                    if (!Char.IsDigit(valText[result]))
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Appends the decimal separator at the end of the text, not at the caret, only once, and
        /// never to empty text or a lone minus sign, then widens MaxLength by DecimalDigits plus
        /// the separator. For other types the key does nothing, since the caller marks it handled
        /// either way.
        /// </summary>
        private void HandleDecimalSeparator()
        {
            switch (InputDataType)
            {
                case eInputDataType.Decimal:
                case eInputDataType.UDecimal:
                    if (!Text.Contains(_decimalSeparator) && Text.Trim().Length > 0 && !Text.Equals(_negativeSing))
                    {
                        Text = Text + _decimalSeparator;
                        this.CaretIndex = Text.Length;
                        this.MaxLength = UnitDigits + DecimalDigits + _decimalSeparator.Length;
                    }
                    break;
            }
        }

        /// <summary>
        /// Prefixes the sign only for signed types, only when it is absent and only while Value is
        /// non-zero, so a zero or empty box cannot be made negative; pressing the key again does
        /// not remove it.
        /// </summary>
        private void HandleNegativeSign()
        {
            switch (InputDataType)
            {
                case eInputDataType.Decimal:
                case eInputDataType.Integer:
                    if (!Text.Contains(_negativeSing) && Value != 0)
                    {
                        Text = _negativeSing + Text;
                        this.CaretIndex = Text.Length;
                    }
                    break;
            }
        }

        /// <summary>
        /// Both separators count, so in en-US typing a comma is handled as a request for a decimal
        /// point.
        /// </summary>
        private bool IsDecimalSeparator(string valText)
        {
            return !string.IsNullOrEmpty(valText) && (valText == _decimalSeparator || valText == _groupSeparator);
        }

        private bool IsPositiveSign(string valText)
        {
            return !string.IsNullOrEmpty(valText) && valText == _positiveSing;
        }

        private bool IsNegativeSign(string valText)
        {
            return !string.IsNullOrEmpty(valText) && valText == _negativeSing;
        }

        /// <summary>
        /// Up to three characters pass after the pattern check, so a year can be typed digit by
        /// digit: "207" passes, while four digits must lie in MinYearValue..MaxYearValue, so "2080"
        /// fails with the defaults.
        /// </summary>
        private bool IsValidYear(string valText, string valPattern)
        {
            bool result = IsMatch(valText, valPattern);
            if (result)
            {
                int year = 0;
                if (int.TryParse(valText, out year))
                {
                    if (valText.Length <= 3)
                        result = true;
                    else
                        result = IsAllowedYear(year);
                }
            }
            return result;
        }

        private bool IsAllowedYear(int year)
        {
            bool result = year >= GSNumericBoxWpf.MinYearValue && year <= GSNumericBoxWpf.MaxYearValue;
            return result;
        }

        /// <summary>
        /// Pattern match plus a 1..12 range check; text that does not parse as an int fails.
        /// </summary>
        private bool IsValidMonth(string valText, string valPattern)
        {
            bool result = IsMatch(valText, valPattern);
            if (result)
            {
                int month = 0;
                if (int.TryParse(valText, out month))
                    result = (month >= 1 && month <= 12);
                else
                    result = false;
            }
            return result;
        }

        /// <summary>
        /// Central formatter for every type. UDecimal strips the negative sign from the formatted
        /// result and UInteger strips it when the input had one, so "-5" becomes "5"; the signed
        /// types keep it.
        /// </summary>
        private string ValidateText(string valText)
        {
            string resultText = valText;
            switch (InputDataType)
            {
                case eInputDataType.Decimal:
                    resultText = ApllyDecimalFormat(resultText);
                    break;
                case eInputDataType.UDecimal:
                    resultText = ApllyDecimalFormat(resultText);
                    if (!string.IsNullOrEmpty(resultText) && resultText.Contains(_negativeSing))
                        resultText = resultText.Replace(_negativeSing, string.Empty);
                    break;
                case eInputDataType.Integer:
                    resultText = ApplyIntFormat(resultText);
                    break;
                case eInputDataType.UInteger:
                    resultText = ApplyIntFormat(resultText);
                    if (!string.IsNullOrEmpty(resultText) && valText.Contains(_negativeSing))
                        resultText = resultText.Replace(_negativeSing, string.Empty);
                    break;
                case eInputDataType.Month:
                    resultText = ApplyMonthFormat(resultText);
                    break;
                case eInputDataType.Year:
                    resultText = ApplyYearFormat(resultText);
                    break;
            }
            return resultText;
        }

        /// <summary>
        /// Parses with the current culture and renders with N and DecimalDigits, which adds group
        /// separators and rounds: with 2 digits, "1234.5" becomes "1,234.50" in en-US. Unparsable
        /// text becomes DefaulValue.
        /// </summary>
        private string ApllyDecimalFormat(string valText)
        {
            string result = valText;
            decimal value = 0;
            if (decimal.TryParse(result, out value))
            {
                string formatString = "N" + DecimalDigits.ToString();
                result = value.ToString(formatString);
            }
            else
                result = DefaulValue;
            return result;
        }

        /// <summary>
        /// Text holding a decimal separator is first parsed and truncated toward zero if it fits in
        /// int, so "12.7" becomes "12" and "-12.7" becomes "-12". The result is parsed again with
        /// grouping allowed and rendered with N0, so "1234" shows as "1,234"; anything that still
        /// fails falls back to DefaulValue.
        /// </summary>
        private string ApplyIntFormat(string valText)
        {
            string result = valText;
            if (result.Contains(_decimalSeparator))
            {
                decimal valDecimal = 0;
                if (decimal.TryParse(result, out valDecimal) && int.MaxValue > valDecimal && int.MinValue < valDecimal)
                {
                    int valInt = (int)valDecimal;
                    result = valInt.ToString();
                }
            }
            int value = 0;
            if (int.TryParse(result, NumberStyles.Number, CultureInfo.CurrentCulture, out value))
                result = value.ToString("N0");
            else
                result = this.DefaulValue;
            return result;
        }

        /// <summary>
        /// Goes through ApplyIntFormat, then strips separators and sign to leave bare digits for
        /// the range check: "1999.4" gives "1,999" and then "1999". In range, the year is shown
        /// with or without grouping as UseGroupSeparatorOnYearDataType says; out of range, the
        /// default year text is used.
        /// </summary>
        private string ApplyYearFormat(string valText)
        {
            string result = this.ApplyIntFormat(valText);
            result = result.Replace(_groupSeparator, string.Empty);
            result = result.Replace(_decimalSeparator, string.Empty);
            result = result.Replace(_negativeSing, string.Empty);
            int year = 0;
            if (int.TryParse(result, out year))
            {
                if (IsAllowedYear(year))
                {
                    if (UseGroupSeparatorOnYearDataType)
                        result = year.ToString("N0");
                    else
                        result = year.ToString();
                }
                else
                    result = this.DefaulValue;
            }
            else
                result = this.DefaulValue;
            return result;
        }

        /// <summary>
        /// Same stripping as for years; anything outside 1..12, such as "13", becomes the default
        /// month text.
        /// </summary>
        private string ApplyMonthFormat(string valText)
        {
            string result = this.ApplyIntFormat(valText);
            result = result.Replace(_groupSeparator, string.Empty);
            result = result.Replace(_decimalSeparator, string.Empty);
            result = result.Replace(_negativeSing, string.Empty);
            if (!IsValidMonth(result, RegexMonthPattern))
                result = this.DefaulValue;
            return result;
        }

        /// <summary>
        /// Returns the number without grouping or N formatting: Decimal "1,234.50" gives "1234.50"
        /// and Integer "-1,234" gives "-1234", while the unsigned, month and year types also lose
        /// the sign. Unparsable input gives DefaulValue.
        /// </summary>
        private string ClearFormta(string valText)
        {
            string result = DefaulValue;
            decimal value;
            int valInt;
            switch (InputDataType)
            {
                case eInputDataType.Decimal:
                case eInputDataType.UDecimal:
                    value = 0;
                    if (decimal.TryParse(valText, out value))
                        result = value.ToString();
                    break;
                case eInputDataType.Integer:
                    valText = this.ApplyIntFormat(valText);
                    valText = valText.Replace(_groupSeparator, string.Empty);
                    valText = valText.Replace(_decimalSeparator, string.Empty);
                     valInt = 0;
                     if (int.TryParse(valText, out valInt))
                         result = valInt.ToString();
                    break;
                case eInputDataType.UInteger:
                case eInputDataType.Month:
                case eInputDataType.Year:
                    valText = this.ApplyIntFormat(valText);
                    valText = valText.Replace(_groupSeparator, string.Empty);
                    valText = valText.Replace(_decimalSeparator, string.Empty);
                    valText = valText.Replace(_negativeSing, string.Empty);
                    valInt = 0;
                    if (int.TryParse(valText, out valInt))
                        result = valInt.ToString();
                    break;
            }
            return result;
        }

        /// <summary>
        /// Changes only text that parses but lies outside the allowed range. Two-digit years pivot
        /// at 30, so "24" becomes 2024 and "85" becomes 1985, and other values are clamped to
        /// 1900..2079, so "500" gives 1900 and "3000" gives 2079. Text that does not parse, such as
        /// text with a group separator, comes back unchanged.
        /// </summary>
        private string AutocompleteYearIfNecesary(string valText)
        {
            string result = valText;
            int year = 0;
            if (int.TryParse(valText, out year) && !IsAllowedYear(year))
            {
                if (year < 100)
                {
                    if (year < 30)
                        year = 2000 + year;
                    else
                        year = 1900 + year;
                }
                if (year < 1900)
                    year = 1900;
                else if (year > 2079)
                    year = 2079;

                result = ValidateText(year.ToString());
            }
            return result;
        }

        /// <summary>
        /// Counts the characters found in either separator string.
        /// </summary>
        private int GetSeparatorCount(string valText)
        {
            int result = 0;
            foreach (char c in valText)
            {
                if (_decimalSeparator.IndexOf(c) >= 0 || _groupSeparator.IndexOf(c) >= 0)
                    result++;
            }
            return result;
        }

        #endregion

        #region Events Methods

        /// <summary>
        /// Replaces the whole limit, dropping any extra room HandleDecimalSeparator added.
        /// </summary>
        private static void UnitDigitsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            GSNumericBoxWpf numericBox = d as GSNumericBoxWpf;
            if (numericBox != null)
                numericBox.MaxLength = numericBox.UnitDigits;
        }

        private static void DecimalDigitsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            GSNumericBoxWpf numericBox = d as GSNumericBoxWpf;
            if (numericBox != null)
                numericBox.MaxLength = numericBox.UnitDigits + numericBox.DecimalDigits;
        }

        /// <summary>
        /// Reformats the current text for every input type, although only the Year formatter reads
        /// the flag.
        /// </summary>
        private static void UseGroupSeparatorOnYearDataTypePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            GSNumericBoxWpf numericBox = d as GSNumericBoxWpf;
            if (numericBox != null)
                numericBox.Text = numericBox.ValidateText(numericBox.Text);
        }

        private static void ValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var numericBox = d as GSNumericBoxWpf;
            if (numericBox != null)
                numericBox.OnValueChanged((Decimal)e.OldValue, (Decimal)e.NewValue);
        }

        private static void MaximumPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var numericBox = d as GSNumericBoxWpf;
            if (numericBox != null)
                numericBox.OnMaximumChanged((Decimal)e.OldValue, (Decimal)e.NewValue);
        }

        private static void MinimumPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var numericBox = d as GSNumericBoxWpf;
            if (numericBox != null)
                numericBox.OnMinimumChanged((Decimal)e.OldValue, (Decimal)e.NewValue);
        }

        #endregion

        #region Base Class Overrides

        /// <summary>
        /// Without a decimal separator the limit drops back to UnitDigits, so deleting the
        /// separator removes the room for decimals; Month and Year keep the fixed length from
        /// OnApplyTemplate. The flag around the Value write tells OnValueChanged that the change
        /// came from the text.
        /// </summary>
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (!Text.Contains(_decimalSeparator) && InputDataType != eInputDataType.Month && InputDataType != eInputDataType.Year)
                this.MaxLength = UnitDigits;

            _isTextChanging = true;
            Value = ConvertTextToValue(Text);
            _isTextChanging = false;
        }

        /// <summary>
        /// Separator and sign keys never reach the base class, since each is consumed here and
        /// positive signs are simply dropped. For Year and Month a selection is deleted first
        /// because IsValidText checks Text plus the new input: with "12" selected, typing "5" would
        /// otherwise be tested as "125".
        /// </summary>
        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            bool isOnlyDecimal = IsDecimalSeparator(e.Text);
            bool isOnlyNegativeSign = IsNegativeSign(e.Text);
            bool isOnlyPositiveSign = IsPositiveSign(e.Text);
            if (isOnlyDecimal)
            {
                this.HandleDecimalSeparator();
                e.Handled = true;
                return;
            }
            if (isOnlyNegativeSign)
            {
                HandleNegativeSign();
                e.Handled = true;
                return;
            }
            if (isOnlyPositiveSign)
            {
                e.Handled = true;
                return;
            }
            if (!string.IsNullOrEmpty(this.SelectedText))
            {
                if (this.InputDataType == eInputDataType.Year || this.InputDataType == eInputDataType.Month)
                {
                    int selectionStart = this.SelectionStart;
                    this.Text = this.Text.Remove(selectionStart, this.SelectionLength);
                    this.CaretIndex = selectionStart;
                }
            }
            base.OnPreviewTextInput(e);
        }

        /// <summary>
        /// Signed and unsigned variants share a pattern, so their sign rules come from key handling
        /// and ValidateText. Month and Year test the whole prospective text by appending the input
        /// to Text, whatever the caret position; an unlisted type returns false.
        /// </summary>
        protected override bool IsValidText(string valText)
        {
            switch (InputDataType)
            {
                case eInputDataType.Decimal:
                    return IsMatch(valText, RegexDecimalPattern);
                case eInputDataType.Integer:
                    return IsMatch(valText, RegexIntegerPattern);
                case eInputDataType.UDecimal:
                    return IsMatch(valText, RegexDecimalPattern);
                case eInputDataType.UInteger:
                    return IsMatch(valText, RegexIntegerPattern);
                case eInputDataType.Month:
                    return IsValidMonth(Text + valText, RegexMonthPattern);
                case eInputDataType.Year:
                    return IsValidYear(Text + valText, RegexYearPattern);
            }
            return false;
        }

        /// <summary>
        /// When the last non-digit is a separator past index 0, all separators are removed and the
        /// decimal one is put back where the last stood, moved left by the separators before it.
        /// Example: "1,234.5" has its last at 5 and two separators, giving "12345" with a period
        /// inserted at 4, so "1234.5", then ValidateText. If the last non-digit is not the decimal
        /// separator, every separator is dropped. One character is compared, so only a
        /// single-character separator can match.
        /// </summary>
        protected override string CleanInvalidCharacters(string valText)
        {
            string resultString = valText;
            int indexOfLastSeparator = IndexOfLastSeparator(valText);
            if (indexOfLastSeparator > 0)
            {
                bool isLastDecimalSeparator = valText[indexOfLastSeparator].ToString() == _decimalSeparator;
                int countSeparator = GetSeparatorCount(valText);
                valText = valText.Replace(_decimalSeparator, String.Empty);
                valText = valText.Replace(_groupSeparator, String.Empty);
                if (isLastDecimalSeparator)
                {
                    int adjust = countSeparator - 1;
                    valText = valText.Insert(indexOfLastSeparator - adjust, _decimalSeparator);
                }
            }
            resultString = ValidateText(valText);
            return resultString;
        }

        /// <summary>
        /// The year is autocompleted and the text reformatted only if the base did not cancel; the
        /// sync from Text then runs either way, clamping Value and rewriting Text from it.
        /// </summary>
        protected override void OnValidating(System.ComponentModel.CancelEventArgs e)
        {
            base.OnValidating(e);
            if (!e.Cancel)
            {
                string result = Text;
                if (InputDataType == eInputDataType.Year)
                    result = AutocompleteYearIfNecesary(result);
                Text = ValidateText(result);
            }
            SyncTextAndValueProperties(TextBox.TextProperty, Text);
        }

        /// <summary>
        /// Re-renders Text from Value, the text argument being ignored for ValueProperty, then
        /// selects everything so the first key replaces the contents.
        /// </summary>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            SyncTextAndValueProperties(ValueProperty, string.Empty);
            this.SelectAll();
        }

        #endregion

        #region Private Class Overrides

        /// <summary>
        /// Clamps by writing Value, which re-enters OnValueChanged with the bound.
        /// </summary>
        protected virtual void ValidateValue(decimal value)
        {
            if (value < Minimum)
            {
                Value = Minimum;
                return;
            }
            if (value > Maximum)
                Value = Maximum;
        }

        protected virtual void OnMaximumChanged(Decimal oldValue, Decimal newValue)
        {
            SyncTextAndValueProperties(TextBox.TextProperty, Text);
        }

        protected virtual void OnMinimumChanged(Decimal oldValue, Decimal newValue)
        {
            SyncTextAndValueProperties(TextBox.TextProperty, Text);
        }

        /// <summary>
        /// If clamping changed Value, the nested call for the clamped value has already synced and
        /// raised the event, so this call stops. Example: with Maximum 100, setting 150 writes 100,
        /// the nested call raises ValueChanged with old 150 and new 100, and the outer call
        /// returns. Text is rewritten only for changes that did not come from typing.
        /// </summary>
        protected virtual void OnValueChanged(Decimal oldValue, Decimal newValue)
        {
            ValidateValue(newValue);
            if (Value != newValue)
                return;
            if (!_isTextChanging)
                SyncTextAndValueProperties(ValueProperty, String.Empty);
            RoutedPropertyChangedEventArgs<Decimal> e = new RoutedPropertyChangedEventArgs<Decimal>(oldValue, newValue);
            e.RoutedEvent = ValueChangedEvent;
            RaiseEvent(e);
        }

        /// <summary>
        /// For TextProperty the text is first parsed into Value; then Value is clamped and Text
        /// rebuilt from it, so a finished sync leaves Text showing the clamped Value. The flag
        /// makes the nested calls started by those writes return at once.
        /// </summary>
        protected virtual void SyncTextAndValueProperties(DependencyProperty p, string text)
        {
            if (_isSyncingTextAndValueProperties)
                return;
            _isSyncingTextAndValueProperties = true;
            if (TextBox.TextProperty == p)
                Value = ConvertTextToValue(text);

            ValidateValue(Value);
            Text = ConvertValueToText();
            _isSyncingTextAndValueProperties = false;
        }

        /// <summary>
        /// Empty text maps to 0; otherwise the parsed number is clamped to the bounds. On an
        /// exception, Text is restored from Value and the current Value is returned.
        /// </summary>
        protected virtual decimal ConvertTextToValue(string text)
        {
            decimal d = 0;

            if (String.IsNullOrEmpty(text))
                return d;
            try
            {
                d = ParseDecimal(text, CultureInfo.CurrentCulture);
                d = CoerceValue(d);
            }
            catch
            {
                Text = ConvertValueToText();
                return Value;
            }

            return d;
        }

        /// <summary>
        /// Value.ToString uses the current culture and ValidateText applies the type's format, so
        /// for Month or Year a Value of 0 yields the default month or year text.
        /// </summary>
        protected virtual string ConvertValueToText()
        {
            return ValidateText(Value.ToString());
        }

        /// <summary>
        /// Returns the clamped number without writing Value, unlike ValidateValue.
        /// </summary>
        protected virtual decimal CoerceValue(decimal value)
        {
            if (value < Minimum)
                return Minimum;
            if (value > Maximum)
                return Maximum;
            return value;
        }

        /// <summary>
        /// NumberStyles.Any accepts signs, grouping, currency symbols, parentheses and exponents;
        /// text that still fails parses to 0 instead of throwing.
        /// </summary>
        protected virtual decimal ParseDecimal(string text, IFormatProvider cultureInfo)
        {
            decimal result = 0;
            decimal.TryParse(text, NumberStyles.Any, cultureInfo, out result);
            return result;
        }

        /// <summary>
        /// When Text parses to zero or not at all, a sync from Text writes the formatted default,
        /// such as "0.00" or the default year. Month and Year then get fixed lengths of 2 and 4.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (DecimalValue == 0)
                SyncTextAndValueProperties(TextBox.TextProperty,Text);
            switch (this.InputDataType)
            {
                case eInputDataType.Month:
                    this.MaxLength = 2;
                    break;
                case eInputDataType.Year:
                    this.MaxLength = 4;
                    break;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Parses Text with the current culture's default number rules, and a failure returns 0.
        /// </summary>
        public decimal GetDecimalValue()
        {
            decimal result=0;
            decimal.TryParse(Text, out result);
            return result;
        }

        /// <summary>
        /// Text with a decimal separator is truncated toward zero when it fits in int, so "1,234.9"
        /// gives 1234. The final TryParse sets the result, so any text that cannot be read as an
        /// int, including out-of-range decimals, returns 0.
        /// </summary>
        public int GetIntValue()
        {
            int result = 0;
            string text = Text;
            if (text.Contains(_decimalSeparator))
            {
                decimal valDecimal = 0;
                if (decimal.TryParse(text, out valDecimal) && int.MaxValue > valDecimal && int.MinValue < valDecimal)
                {
                    result = (int)valDecimal;
                    text = result.ToString();
                }
            }
            int.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out result);
            return result;
        }

        #endregion
    }
}
