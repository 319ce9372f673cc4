// A stand-in for the Syncfusion.Windows.Forms.Grid API used by this program (001), written from the program's calls:
// here the style objects. A GridStyleInfo is a sparse set of settings (a GridStyleInfoStore); what a cell does not
// set itself it takes from its column style, its bound column, its base style (Standard, Header, Column Header,
// Row Header or a named one, and the base styles those name) and last the grid's TableStyle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using Syncfusion.Drawing;

namespace Syncfusion.Windows.Forms.Grid {
   public enum GridHorizontalAlignment { Left, Center, Right }
   public enum GridVerticalAlignment { Middle }
   public enum GridDropDownStyle { Resizable, AutoComplete, Disabled }
   public enum GridShowButtons { Show, Hide }
   public enum GridBorderStyle { Standard, Solid }

   /// <summary>The settings a style sets itself.</summary>
   public class GridStyleInfoStore {
      internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();
      internal Action Changed;
   }

   public class GridStyleInfo {
      GridStyleInfoStore store;
      readonly Func<GridStyleInfoStore> createStore;
      readonly Func<IEnumerable<GridStyleInfoStore>> fallbacks;
      readonly Func<object> getValue;
      readonly Action<object> setValue;

      public GridStyleInfo() : this(new GridStyleInfoStore()) { }
      public GridStyleInfo(GridStyleInfoStore store) { this.store = store ?? new GridStyleInfoStore(); }

      /// <summary>A cell's style: its store (made on first write), what it falls back to, and for bound cells
      /// where its value lives.</summary>
      internal GridStyleInfo(GridStyleInfoStore store, Func<GridStyleInfoStore> createStore, Func<IEnumerable<GridStyleInfoStore>> fallbacks,
                             Func<object> getValue = null, Action<object> setValue = null) {
         this.store = store; this.createStore = createStore; this.fallbacks = fallbacks; this.getValue = getValue; this.setValue = setValue;
      }

      public GridStyleInfoStore Store => store ?? (store = createStore != null ? createStore() : new GridStyleInfoStore());

      internal bool TryGet(string key, out object value) {
         if (store != null && store.Values.TryGetValue(key, out value)) return true;
         if (fallbacks != null)
            foreach (GridStyleInfoStore s in fallbacks())
               if (s != null && s.Values.TryGetValue(key, out value)) return true;
         value = null;
         return false;
      }
      internal T Get<T>(string key, T defaultValue) {
         if (!TryGet(key, out object v)) return defaultValue;
         return v is T t ? t : (v == null ? default(T) : defaultValue);
      }
      internal void Set(string key, object value) {
         GridStyleInfoStore s = Store;
         s.Values[key] = value;
         s.Changed?.Invoke();
      }

      public string CellType { get => Get("CellType", "TextBox"); set => Set("CellType", value); }
      public object CellValue {
         get => getValue != null ? getValue() : Get<object>("CellValue", null);
         set { if (setValue != null) setValue(value); else Set("CellValue", value); }
      }
      public Type CellValueType { get => Get<Type>("CellValueType", null); set => Set("CellValueType", value); }
      public string Format { get => Get("Format", ""); set => Set("Format", value); }
      /// <summary>The value as text (formatted as the cell shows it); setting it sets the value.</summary>
      public string Text { get => FormatValue(CellValue); set => CellValue = value; }
      public int MaxLength { get => Get("MaxLength", 0); set => Set("MaxLength", value); }
      public bool Enabled { get => Get("Enabled", true); set => Set("Enabled", value); }
      public bool ReadOnly { get => Get("ReadOnly", false); set => Set("ReadOnly", value); }
      public BrushInfo Interior { get => Get<BrushInfo>("Interior", null); set => Set("Interior", value); }
      public Color BackColor { get => Interior?.BackColor ?? Color.Empty; set => Interior = new BrushInfo(value); }
      public GridHorizontalAlignment HorizontalAlignment {
         get => TryGet("HorizontalAlignment", out object v) && v is GridHorizontalAlignment h ? h
                : (CellType == "Currency" ? GridHorizontalAlignment.Right : GridHorizontalAlignment.Left);
         set => Set("HorizontalAlignment", value);
      }
      public GridVerticalAlignment VerticalAlignment { get => Get("VerticalAlignment", GridVerticalAlignment.Middle); set => Set("VerticalAlignment", value); }
      public GridFontInfo Font => new GridFontInfo(this);
      public GridBordersInfo Borders => new GridBordersInfo(this);
      /// <summary>Name of the base style (in the grid's BaseStylesMap) this style falls back to.</summary>
      public string BaseStyle { get => Get("BaseStyle", ""); set => Set("BaseStyle", value); }
      public GridCheckBoxCellInfo CheckBoxOptions => new GridCheckBoxCellInfo(this);
      public GridCurrencyEditInfo CurrencyEdit => new GridCurrencyEditInfo(this);
      public StringCollection ChoiceList { get => Get<StringCollection>("ChoiceList", null); set => Set("ChoiceList", value); }
      public GridDropDownStyle DropDownStyle { get => Get("DropDownStyle", GridDropDownStyle.Resizable); set => Set("DropDownStyle", value); }
      public object DataSource { get => Get<object>("DataSource", null); set => Set("DataSource", value); }
      public string DisplayMember { get => Get("DisplayMember", ""); set => Set("DisplayMember", value); }
      public string ValueMember { get => Get("ValueMember", ""); set => Set("ValueMember", value); }
      public GridCellValidateValueInfo ValidateValue => new GridCellValidateValueInfo(this);
      public CultureInfo CultureInfo { get => Get("CultureInfo", CultureInfo.CurrentCulture); set => Set("CultureInfo", value); }
      public GridShowButtons ShowButtons { get => Get("ShowButtons", GridShowButtons.Show); set => Set("ShowButtons", value); }

      // ---- used by the grids ----
      internal bool IsCurrency => CellType == "Currency";
      internal bool IsDate => CellType == "MonthCalendar" || CellValueType == typeof(DateTime);

      /// <summary>The text a cell shows for a value.</summary>
      internal string FormatValue(object value) {
         if (value == null || value is DBNull) return IsCurrency ? CurrencyEdit.NullString : "";
         CultureInfo culture = CultureInfo;
         if (IsCurrency && TryDecimal(value, out decimal d)) return d.ToString("C" + CurrencyEdit.CurrencyDecimalDigits, CurrencyEdit.ToNumberFormat(culture));
         string format = Format;
         if (value is IFormattable f) {
            try { return f.ToString(format.Length > 0 ? format : null, culture); } catch (FormatException) { }
         }
         return Convert.ToString(value, culture);
      }

      /// <summary>Turns the text typed in a cell into a value of the wanted type; false when it cannot.</summary>
      internal bool TryParse(string text, Type wanted, out object value) {
         value = null;
         text = (text ?? "").Trim();
         if (wanted == null || wanted == typeof(object)) wanted = IsCurrency ? typeof(decimal) : IsDate ? typeof(DateTime) : typeof(string);
         if (wanted == typeof(string)) { value = text; return true; }
         if (text.Length == 0) { value = DBNull.Value; return true; }
         CultureInfo culture = CultureInfo;
         try {
            if (IsCurrency || IsNumeric(wanted)) {
               NumberFormatInfo nf = IsCurrency ? CurrencyEdit.ToNumberFormat(culture) : culture.NumberFormat;
               if (!decimal.TryParse(text, NumberStyles.Currency, nf, out decimal d)) return false;
               value = Convert.ChangeType(d, wanted, culture);
               return true;
            }
            if (wanted == typeof(DateTime)) {
               string format = Format;
               if (format.Length > 0 && DateTime.TryParseExact(text, format, culture, DateTimeStyles.AllowWhiteSpaces, out DateTime exact)) { value = exact; return true; }
               if (!DateTime.TryParse(text, culture, DateTimeStyles.AllowWhiteSpaces, out DateTime dt)) return false;
               value = dt;
               return true;
            }
            value = Convert.ChangeType(text, wanted, culture);
            return true;
         } catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException) {
            return false;
         }
      }

      internal static bool TryDecimal(object value, out decimal d) {
         d = 0;
         if (value is string s) return decimal.TryParse(s, NumberStyles.Any, CultureInfo.CurrentCulture, out d);
         if (!(value is IConvertible) || value is DateTime || value is bool) return false;
         try { d = Convert.ToDecimal(value, CultureInfo.InvariantCulture); return true; } catch { return false; }
      }
      static bool IsNumeric(Type t) {
         switch (Type.GetTypeCode(t)) {
            case TypeCode.Byte: case TypeCode.SByte: case TypeCode.Int16: case TypeCode.UInt16: case TypeCode.Int32: case TypeCode.UInt32:
            case TypeCode.Int64: case TypeCode.UInt64: case TypeCode.Single: case TypeCode.Double: case TypeCode.Decimal: return true;
            default: return false;
         }
      }
   }

   /// <summary>A group of settings of a style (its font, borders, currency editing ...), kept in the style's store.</summary>
   public abstract class GridStyleInfoPart {
      readonly GridStyleInfo owner; readonly string prefix;
      internal GridStyleInfoPart(GridStyleInfo owner, string prefix) { this.owner = owner; this.prefix = prefix + "."; }
      internal T Get<T>(string name, T defaultValue) => owner.Get(prefix + name, defaultValue);
      internal void Set(string name, object value) => owner.Set(prefix + name, value);
   }

   public sealed class GridFontInfo : GridStyleInfoPart {
      internal GridFontInfo(GridStyleInfo owner) : base(owner, "Font") { }
      public bool Bold { get => Get("Bold", false); set => Set("Bold", value); }
   }

   public sealed class GridBorder {
      public GridBorder(GridBorderStyle style) { Style = style; }
      internal GridBorderStyle Style { get; }
   }

   /// <summary>Cell borders. The grids draw DataGridView's own cell borders; these are kept with the style.</summary>
   public sealed class GridBordersInfo : GridStyleInfoPart {
      internal GridBordersInfo(GridStyleInfo owner) : base(owner, "Borders") { }
      public GridBorder Top { get => Get<GridBorder>("Top", null); set => Set("Top", value); }
      public GridBorder Bottom { get => Get<GridBorder>("Bottom", null); set => Set("Bottom", value); }
      public GridBorder Left { get => Get<GridBorder>("Left", null); set => Set("Left", value); }
      public GridBorder Right { get => Get<GridBorder>("Right", null); set => Set("Right", value); }
   }

   /// <summary>The values a CheckBox cell stores when checked and unchecked.</summary>
   public sealed class GridCheckBoxCellInfo : GridStyleInfoPart {
      internal GridCheckBoxCellInfo(GridStyleInfo owner) : base(owner, "CheckBox") { }
      public string CheckedValue { get => Get("CheckedValue", "True"); set => Set("CheckedValue", value); }
      public string UncheckedValue { get => Get("UncheckedValue", "False"); set => Set("UncheckedValue", value); }
   }

   /// <summary>How a Currency cell shows and takes numbers. The names and patterns are those of NumberFormatInfo;
   /// CurrencyNumberDigits is the most digits the cell takes. Unset values come from the style's culture.</summary>
   public sealed class GridCurrencyEditInfo : GridStyleInfoPart {
      readonly GridStyleInfo owner;
      internal GridCurrencyEditInfo(GridStyleInfo owner) : base(owner, "CurrencyEdit") { this.owner = owner; }
      NumberFormatInfo Culture => owner.CultureInfo.NumberFormat;
      public string NullString { get => Get("NullString", ""); set => Set("NullString", value); }
      public string CurrencySymbol { get => Get("CurrencySymbol", Culture.CurrencySymbol); set => Set("CurrencySymbol", value); }
      public string NegativeSign { get => Get("NegativeSign", Culture.NegativeSign); set => Set("NegativeSign", value); }
      public Color NegativeColor { get => Get("NegativeColor", Color.Empty); set => Set("NegativeColor", value); }
      public int CurrencyDecimalDigits { get => Get("CurrencyDecimalDigits", Culture.CurrencyDecimalDigits); set => Set("CurrencyDecimalDigits", value); }
      public string CurrencyDecimalSeparator { get => Get("CurrencyDecimalSeparator", Culture.CurrencyDecimalSeparator); set => Set("CurrencyDecimalSeparator", value); }
      public string CurrencyGroupSeparator { get => Get("CurrencyGroupSeparator", Culture.CurrencyGroupSeparator); set => Set("CurrencyGroupSeparator", value); }
      public int CurrencyNumberDigits { get => Get("CurrencyNumberDigits", 13); set => Set("CurrencyNumberDigits", value); }
      public int CurrencyNegativePattern { get => Get("CurrencyNegativePattern", Culture.CurrencyNegativePattern); set => Set("CurrencyNegativePattern", value); }

      internal NumberFormatInfo ToNumberFormat(CultureInfo culture) {
         var nf = (NumberFormatInfo)culture.NumberFormat.Clone();
         nf.CurrencySymbol = CurrencySymbol ?? "";
         nf.NegativeSign = string.IsNullOrEmpty(NegativeSign) ? "-" : NegativeSign;
         nf.CurrencyDecimalDigits = Math.Max(0, Math.Min(99, CurrencyDecimalDigits));
         if (!string.IsNullOrEmpty(CurrencyDecimalSeparator)) nf.CurrencyDecimalSeparator = CurrencyDecimalSeparator;
         nf.CurrencyGroupSeparator = CurrencyGroupSeparator ?? "";
         if (nf.CurrencyGroupSeparator == nf.CurrencyDecimalSeparator) nf.CurrencyGroupSeparator = "";
         int pattern = CurrencyNegativePattern;
         if (pattern >= 0 && pattern <= 15) nf.CurrencyNegativePattern = pattern;
         nf.CurrencyPositivePattern = 0;
         nf.NumberDecimalSeparator = nf.CurrencyDecimalSeparator;
         nf.NumberGroupSeparator = nf.CurrencyGroupSeparator;
         return nf;
      }
   }

   /// <summary>Range a number typed in a cell must fall in, and the message shown when it does not.</summary>
   public sealed class GridCellValidateValueInfo : GridStyleInfoPart {
      internal GridCellValidateValueInfo(GridStyleInfo owner) : base(owner, "ValidateValue") { }
      public double Maximum { get => Get("Maximum", double.NaN); set => Set("Maximum", value); }
      public double Minimum { get => Get("Minimum", double.NaN); set => Set("Minimum", value); }
      public string ErrorMessage { get => Get("ErrorMessage", ""); set => Set("ErrorMessage", value); }
   }

   /// <summary>A named style that cells, columns and other base styles can name as their BaseStyle.</summary>
   public class GridBaseStyle {
      public GridBaseStyle() : this("", false) { }
      /// <param name="system">whether the grid itself defines the style; kept, it changes nothing here.</param>
      public GridBaseStyle(string name, bool system) { Name = name; System = system; StyleInfo = new GridStyleInfo(); }
      public string Name { get; set; }
      internal bool System { get; }
      public GridStyleInfo StyleInfo { get; }
   }

   /// <summary>The base styles of a grid by name. It starts with Standard (data cells), Header, Column Header and
   /// Row Header (both based on Header); adding a style with a name already there replaces it.</summary>
   public class GridBaseStylesMap : IEnumerable {
      readonly List<GridBaseStyle> styles = new List<GridBaseStyle>();
      readonly Action changed;
      internal GridBaseStylesMap(Action changed) {
         this.changed = changed;
         var standard = new GridBaseStyle("Standard", true);
         var header = new GridBaseStyle("Header", true);
         header.StyleInfo.CellType = "Header";
         var colHeader = new GridBaseStyle("Column Header", true);
         colHeader.StyleInfo.BaseStyle = "Header";
         colHeader.StyleInfo.CellType = "ColumnHeaderCell";
         var rowHeader = new GridBaseStyle("Row Header", true);
         rowHeader.StyleInfo.BaseStyle = "Header";
         rowHeader.StyleInfo.CellType = "RowHeaderCell";
         AddRange(new[] { standard, header, colHeader, rowHeader });
      }
      public GridBaseStyle this[string name] {
         get {
            foreach (GridBaseStyle s in styles) if (string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase)) return s;
            return null;
         }
      }
      public void Add(GridBaseStyle style) {
         styles.RemoveAll(s => string.Equals(s.Name, style.Name, StringComparison.OrdinalIgnoreCase));
         styles.Add(style);
         style.StyleInfo.Store.Changed = changed;
         changed?.Invoke();
      }
      public void AddRange(GridBaseStyle[] styles) { foreach (GridBaseStyle s in styles) Add(s); }
      public IEnumerator GetEnumerator() => styles.ToArray().GetEnumerator();
   }

   /// <summary>A rectangle of cells.</summary>
   public sealed class GridRangeInfo {
      internal readonly int Bottom, Right;
      GridRangeInfo(int top, int left, int bottom, int right) { Top = top; Left = left; Bottom = bottom; Right = right; }
      public static GridRangeInfo Cell(int rowIndex, int colIndex) => new GridRangeInfo(rowIndex, colIndex, rowIndex, colIndex);
      public int Top { get; }
      public int Left { get; }
      public bool Contains(GridRangeInfo range) => range != null && range.Top >= Top && range.Bottom <= Bottom && range.Left >= Left && range.Right <= Right;
   }

   /// <summary>Ranges of cells shown as one (covered) cell. The program only looks them up; it defines none.</summary>
   public sealed class GridCoveredRangesCollection {
      readonly List<GridRangeInfo> ranges = new List<GridRangeInfo>();
      internal GridCoveredRangesCollection() { }
      public bool Find(int rowIndex, int colIndex, out GridRangeInfo range) {
         GridRangeInfo cell = GridRangeInfo.Cell(rowIndex, colIndex);
         range = ranges.Find(r => r.Contains(cell));
         return range != null;
      }
   }

   // ---- events ----
   public class GridRowEventArgs : EventArgs {
      public GridRowEventArgs(int rowIndex) { RowIndex = rowIndex; }
      public int RowIndex { get; }
   }
   public delegate void GridRowEventHandler(object sender, GridRowEventArgs e);

   /// <summary>Raised before rows are deleted; Cancel keeps them.</summary>
   public class GridRowRangeEventArgs : CancelEventArgs { }
   public delegate void GridRowRangeEventHandler(object sender, GridRowRangeEventArgs e);

   public enum GridDirectionType { Left, Right, Up, Down }

   /// <summary>Where a key moves the current cell (the type LibGridUnbound.NavigateToNextUnlockedCell takes): RowIndex/ColIndex
   /// hold where it goes; Handled with Result true moves to RowIndex/ColIndex, false keeps the current cell.</summary>
   public class GridQueryNextCurrentCellPositionEventArgs : EventArgs {
      public GridDirectionType Direction { get; }
      public int RowIndex { get; set; }
      public int ColIndex { get; set; }
      public bool Handled { get; set; }
      public bool Result { get; set; }
   }
}
