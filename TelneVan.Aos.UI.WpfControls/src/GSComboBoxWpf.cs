/*
 * Extends ComboBox so it can be filled from plain collections, XML elements or key/value maps and
 * can turn the selection into a string for database storage. The kind of item decides the
 * conversion: an enum value becomes a one-character code, an XElement gives its child named by
 * DbMemberPath, another object gives its DbMemberPath property read by reflection, and anything
 * else its text. Selecting by value goes through IndexOf, which picks a matching strategy from the
 * type of the selected or first item, so items are expected to be of one kind. Losing focus raises
 * Validating; both that and pressing Enter snap the selection to the item matching the typed text,
 * or to the first item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;
using TelneVan.Aos.Base;

namespace TelneVan.Aos.UI.WpfControls {
  public class GSComboBoxWpf : ComboBox {
    /// <summary>
    /// Name of the child element shown for XElement items; set only by the XElement Fill overload
    /// and used by IndexOf to match displayed text.
    /// </summary>
    private string _XmlPath;

    /// <summary>
    /// Names the member, a property or a child element, whose value SelectedItemToDbValue returns
    /// and IndexOf can search by.
    /// </summary>
    public static readonly DependencyProperty DbMemberPathProperty = DependencyProperty.Register(
    "DbMemberPath", typeof(string), typeof(GSComboBoxWpf));

    public static readonly DependencyProperty DbColumnNameProperty = DependencyProperty.Register(
    "DbColumnName", typeof(string), typeof(GSComboBoxWpf), new UIPropertyMetadata(string.Empty));

    public string DbMemberPath {
      get {
        return (String)GetValue(DbMemberPathProperty);
      }
      set {
        SetValue(DbMemberPathProperty, value);
      }
    }

    public string DbColumnName {
      get {
        return (String)GetValue(DbColumnNameProperty);
      }
      set {
        SetValue(DbColumnNameProperty, value);
      }
    }

    public GSComboBoxWpf() {
      // Keeps the selection in step with the current item of the ItemsSource's collection view.
      IsSynchronizedWithCurrentItem = true;
    }

    public void Fill(IEnumerable valCollection) {
      Fill(valCollection, string.Empty, string.Empty);
    }

    public void Fill(IEnumerable valCollection, string valDisplayMemberPath) {
      Fill(valCollection, valDisplayMemberPath, string.Empty);
    }

    public void Fill(IEnumerable valCollection, string valDisplayMemberPath, string valDbMemberPath) {
      if (valCollection == null) {
        throw new ArgumentNullException("valCollection");
      }
      // The shorter overloads pass empty paths: items then show their own text, and for class
      // items SelectedItemToDbValue returns an empty string because no property is named.
      DbMemberPath = valDbMemberPath;
      DisplayMemberPath = valDisplayMemberPath;
      ItemsSource = valCollection;
    }

    public void Fill(XDocument valDocument, string valDisplayMemberPath, string valDbMemberPath) {
      if (valDocument == null) {
        throw new ArgumentNullException("valDocument");
      }

      if (valDocument.Root == null) {
        throw new ArgumentNullException("El documento debe tener un elemento raiz.");
      }
      // Only the root's direct child elements become items.
      Fill(valDocument.Root.Elements(), valDisplayMemberPath, valDbMemberPath);
    }

    public void Fill(IEnumerable<XElement> valCollection, string valDisplayMemberPath, string valDbMemberPath) {
      if (valCollection == null) {
        throw new ArgumentNullException("valCollection");
      }

      // Both names are required because the displayed text and the database value are read from
      // child elements with these names.
      if (string.IsNullOrEmpty(valDisplayMemberPath)) {
        throw new ArgumentNullException("valDisplayMemberPath");
      }

      if (string.IsNullOrEmpty(valDbMemberPath)) {
        throw new ArgumentNullException("valDbValuePath");
      }

      _XmlPath = valDisplayMemberPath;
      DbMemberPath = valDbMemberPath;
      ItemsSource = valCollection;
      // LINQ to XML binding path that shows the Value of the child element named
      // valDisplayMemberPath; "Nombre" gives Element[Nombre].Value.
      DisplayMemberPath = string.Format("Element[{0}].Value", valDisplayMemberPath);
    }

    [Obsolete("debe volverse a generar el codigo asociado a este combo, tanto xaml como cs")]
    public void FillWithEnum(Hashtable valItems) {
      FillWithEnum(valItems, 0);
    }

    [Obsolete("debe volverse a generar el codigo asociado a este combo, tanto xaml como cs")]
    public void FillWithEnum(Hashtable valItems, int valDefaultIndex) {
      // Items cannot be edited while ItemsSource is set, so the source is detached, which empties
      // Items; otherwise the existing items are cleared.
      if (ItemsSource == null) {
        Items.Clear();
      } else {
        ItemsSource = null;
      }

      ComboBoxItem item;
      foreach (DictionaryEntry entry in valItems) {
        item = new ComboBoxItem();
        // Each entry becomes a ComboBoxItem showing the value, with the key kept in Uid. Hashtable
        // enumeration order is not defined, so display order may differ from insertion order.
        item.Content = entry.Value;
        item.Uid = entry.Key.ToString();
        Items.Add(item);
      }

      // An out-of-range default falls back to 0: three items with valDefaultIndex 5 select index
      // 0, and an empty map selects nothing.
      if (valDefaultIndex < 0 || Items.Count <= valDefaultIndex) {
        valDefaultIndex = 0;
      }

      if (Items.Count > valDefaultIndex && SelectedIndex != valDefaultIndex) {
        SelectedIndex = valDefaultIndex;
      }
    }

    [Obsolete("debe volverse a generar el codigo asociado a este combo, tanto xaml como cs")]
    public void FillWithEnum(Dictionary<string, string> valItems, int valDefaultIndex) {
      // Same steps as the Hashtable overload, with keys stored in Uid unchanged and entries in the
      // dictionary's enumeration order.
      if (ItemsSource == null) {
        Items.Clear();
      } else {
        ItemsSource = null;
      }

      ComboBoxItem item;
      foreach (KeyValuePair<string, string> keyValue in valItems) {
        item = new ComboBoxItem();
        item.Content = keyValue.Value;
        item.Uid = keyValue.Key;
        Items.Add(item);
      }

      if (valDefaultIndex < 0 || Items.Count <= valDefaultIndex) {
        valDefaultIndex = 0;
      }

      if (Items.Count > valDefaultIndex && SelectedIndex != valDefaultIndex) {
        SelectedIndex = valDefaultIndex;
      }
    }

    [Obsolete("debe volverse a generar el codigo asociado a este combo, tanto xaml como cs")]
    public void FillWithEnum(Dictionary<string, string> valItems) {
      FillWithEnum(valItems, 0);
    }

    /// <summary>
    /// An XElement also counts as a class, so it is tested before the entity branch to keep it from
    /// being read by reflection. An enum value goes through EnumToDbValue: 2 gives "2" and 17 gives
    /// "A".
    /// </summary>
    public string SelectedItemToDbValue() {
      string result = string.Empty;
      if (SelectedItemIsEnum()) {
        result = EnumToDbValue((int)SelectedItem);
      } else if (SelectedItemIsXElement()) {
        result = XElementToDbValue();
      } else if (SelectedItemIsEntity()) {
        if (SelectedItem != null) {
          object value = GetObjectPropertyValue(SelectedItem.GetType(), SelectedItem, DbMemberPath);
          if (value != null) {
            result = value.ToString();
          }
        }
      } else {
        result = SelectedItemToString();
      }
      return result;
    }

    public string SelectedItemToString() {
      string result = string.Empty;
      if (SelectedItem != null) {
        result = SelectedItem.ToString();
      }
      return result;
    }

    /// <summary>
    /// Only an enum selection converts; anything else, including no selection, returns valDefault.
    /// </summary>
    public int SelectedItemToInt(int valDefault) {
      int result = valDefault;
      if (SelectedItemIsEnum()) {
        return (int)SelectedItem;
      }
      return result;
    }

    public int SelectedItemToInt() {
      return SelectedItemToInt(0);
    }

    public TEnum SelectedItemToEnum<TEnum>(TEnum valDefaultValue = default(TEnum)) where TEnum : struct, IComparable, IFormattable, IConvertible {
      TEnum result = valDefaultValue;
      // Falls back to the default whenever LibEnumHelper's TryParse reports failure.
      if (!LibEnumHelper<TEnum>.TryParse(SelectedItem, out result)) {
        result = valDefaultValue;
      }
      return result;
    }

    public TEntity SelectedItemToEntity<TEntity>(TEntity valDefaultValue = null) where TEntity : class {
      // No selection, or one of another type, returns valDefaultValue.
      if (SelectedItem is TEntity) {
        return (TEntity)SelectedItem;
      }
      return valDefaultValue;
    }

    /// <summary>
    /// Tries three matches in turn: the item itself, an item whose displayed member equals
    /// valItem's text, then one whose DbMemberPath value does. When all fail, SelectedIndex becomes
    /// -1 and the selection is cleared. Nothing happens for an empty list or a null item.
    /// </summary>
    public void SelectItem(object valItem) {
      if (Items.Count > 0 && valItem != null) {
        int index = Items.IndexOf(valItem);

        if (index == -1) {
          index = IndexOf(valItem.ToString());
        }

        if (index == -1) {
          index = IndexOf(valItem.ToString(), true);
        }
        SelectedIndex = index;
      }
    }

    public bool SelectedItemIsComboBoxItem() {
      return SelectedItem is ComboBoxItem;
    }

    public bool SelectedItemIsEnum() {
      return SelectedItem != null && SelectedItem.GetType().IsEnum;
    }

    public bool SelectedItemIsEntity() {
      return SelectedItem != null && SelectedItem.GetType().IsClass && !(SelectedItem is string);
    }

    public bool SelectedItemIsXElement() {
      return SelectedItem != null && object.Equals(SelectedItem.GetType(), typeof(XElement));
    }

    protected virtual int IndexOf(object valValue) {
      return IndexOf(valValue, false);
    }

    /// <summary>
    /// Uses the selected item, or the first item when nothing is selected, as a sample of the item
    /// kind. ComboBoxItem and XElement are also classes, so they must be tested before the general
    /// class case. With valSearchByDbMemberPath the DbMemberPath value is compared instead of the
    /// displayed member. An empty list or value-type items that are not enums give -1.
    /// </summary>
    protected virtual int IndexOf(object valValue, bool valSearchByDbMemberPath) {
      int result = -1;
      object sample = SelectedItem ?? (Items.Count > 0 ? Items[0] : null);
      if (sample is ComboBoxItem) {
        result = GetIndexOfFromComboBoxItem(valValue);
      } else if (sample != null && sample.GetType().IsEnum) {
        result = GetIndexOfFromEnum(valValue);
      } else if (sample != null && object.Equals(sample.GetType(), typeof(XElement))) {
        string itemMemberPath = _XmlPath;
        if (valSearchByDbMemberPath) {
          itemMemberPath = DbMemberPath;
        }

        result = GetIndexOfFromXElement(valValue, itemMemberPath);
      } else if (sample != null && sample.GetType().IsClass) {
        string itemMemberPath = DisplayMemberPath;
        if (valSearchByDbMemberPath) {
          itemMemberPath = DbMemberPath;
        }

        result = GetIndexOfFromEntity(valValue, itemMemberPath);
      }
      return result;
    }

    /// <summary>
    /// Needs a non-empty DisplayMemberPath, which the XElement Fill sets; items without child
    /// elements are skipped. An item matches when its whole XML text equals valValue's text, or
    /// when its child named valElementName has a Value equal to valValue. The second test uses
    /// object.Equals, so valValue must itself be that string, as the ToString results passed by
    /// callers are.
    /// </summary>
    protected virtual int GetIndexOfFromXElement(object valValue, string valElementName) {
      int result = -1;
      if (Items.Count > 0 && !string.IsNullOrEmpty(DisplayMemberPath) && valValue != null) {
        XElement element;
        for (int i = 0; i < Items.Count; i++) {
          element = Items[i] as XElement;
          if (element != null && element.HasElements) {
            // Caso en que la propiedad a mostrar es el XElement mismo.
            if (object.Equals(valValue.ToString(), element.ToString())) {
              result = i;
              break;
            }

            //Caso en el que la propiedad a mostrar es un subelemento del XElement mismo.
            XElement childElement = element.Element(valElementName);
            if (childElement != null && object.Equals(valValue, childElement.Value)) {
              result = i;
              break;
            }
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Reads valPropertyName from each item by reflection and compares the texts; items lacking the
    /// property or holding null are skipped.
    /// </summary>
    protected virtual int GetIndexOfFromEntity(object valValue, string valPropertyName) {
      int result = -1;
      if (Items.Count > 0 && !string.IsNullOrEmpty(valPropertyName)) {
        object element;
        for (int i = 0; i < Items.Count; i++) {
          element = Items[i];
          if (element != null) {
            object value = GetObjectPropertyValue(element.GetType(), element, valPropertyName);
            if (value != null) {
              if (valValue.ToString() == value.ToString()) {
                result = i;
                break;
              }
            }
          }
        }
      }
      return result;
    }

    /// <summary>
    /// An item matches when valValue's text equals either the enum value's name or its
    /// one-character code, so both "2" and the name of value 2 find it.
    /// </summary>
    protected virtual int GetIndexOfFromEnum(object valValue) {
      int result = -1;
      if (Items.Count > 0 && valValue != null) {
        string dbValue;
        string itemText;

        for (int i = 0; i < Items.Count; i++) {
          dbValue = EnumToDbValue((int)Items[i]);
          itemText = Items[i].ToString();
          if (object.Equals(valValue.ToString(), itemText) || object.Equals(valValue.ToString(), dbValue)) {
            result = i;
            break;
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Compares against the text of each ComboBoxItem's Content, as filled by FillWithEnum; the Uid
    /// key is not considered.
    /// </summary>
    protected virtual int GetIndexOfFromComboBoxItem(object valValue) {
      int result = -1;

      if (Items.Count > 0) {
        ComboBoxItem currentItem;

        for (int i = 0; i < Items.Count; i++) {
          currentItem = Items[i] as ComboBoxItem;
          if (currentItem != null && currentItem.Content != null && currentItem.Content.ToString() == valValue.ToString()) {
            result = i;
            break;
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Returns the Value of the child element named DbMemberPath, or an empty string when no
    /// XElement is selected or it has no such child.
    /// </summary>
    protected virtual string XElementToDbValue() {
      string result = string.Empty;
      XElement element = SelectedItem as XElement;

      if (element != null && element.HasElements) {
        XElement valueElement = element.Element(DbMemberPath);

        if (valueElement != null) {
          result = valueElement.Value;
        }
      }
      return result;
    }

    /// <summary>
    /// Looks up the named public property on valOwner by reflection; a missing property, null
    /// object or empty name gives null.
    /// </summary>
    private object GetObjectPropertyValue(Type valOwner, object valObj, string valPropertyName) {
      object result = null;
      if (valOwner != null && valObj != null && !string.IsNullOrEmpty(valPropertyName)) {
        PropertyInfo pi = valOwner.GetProperty(valPropertyName);
        if (pi != null) {
          result = pi.GetValue(valObj, null);
        }
      }

      return result;
    }

    /// <summary>
    /// From index 0 or from no selection the step falls outside the list, so the selection stays as
    /// it was.
    /// </summary>
    public void Previous() {
      int tmpProgress = SelectedIndex;

      if (Items.Count > 0) {
        tmpProgress--;

        if (tmpProgress > -1 && tmpProgress < Items.Count) {
          SelectedIndex = tmpProgress;
        }
      }
    }

    /// <summary>
    /// From no selection (-1) this selects index 0; at the last item nothing changes.
    /// </summary>
    public void Next() {
      int tmpProgress = SelectedIndex;

      if (Items.Count > 0) {
        tmpProgress++;

        if (tmpProgress > -1 && tmpProgress < Items.Count) {
          SelectedIndex = tmpProgress;
        }
      }
    }

    public void First() {
      if (Items.Count > 0) {
        SelectedIndex = 0;
      }
    }

    public void Last() {
      if (Items.Count > 0) {
        SelectedIndex = Items.Count - 1;
      }
    }

    /// <summary>
    /// Handlers run first, then the text is snapped to an item whether or not a handler set Cancel.
    /// </summary>
    protected virtual void OnValidating(CancelEventArgs e) {
      if (Validating != null) {
        Validating(this, e);
      }
      ValidateTextInCombo();
    }

    /// <summary>
    /// Replaces the base handling entirely. When the combo is not IsFocused it raises Validating,
    /// and a cancel marks the event handled, which in WPF keeps keyboard focus from leaving.
    /// </summary>
    protected override void OnPreviewLostKeyboardFocus(KeyboardFocusChangedEventArgs e) {
      if (!IsFocused) {
        RaiseValidatingEvent(e);
      }
    }

    protected virtual void RaiseValidatingEvent(KeyboardFocusChangedEventArgs e) {
      var _Validatingcancel = new CancelEventArgs(false);
      OnValidating(_Validatingcancel);
      if (_Validatingcancel.Cancel) {
        e.Handled = _Validatingcancel.Cancel;
      }
    }

    /// <summary>
    /// Looks for an item equal to Text, then for one whose displayed member matches it. With no
    /// match index 0 is selected, so text that matches nothing is replaced by the first item while
    /// items exist.
    /// </summary>
    public void ValidateTextInCombo() {
      if (Items.Count > 0) {
        int index = Items.IndexOf(Text);

        if (index < 0) {
          index = IndexOf(Text);
        }
        if (index < 0) {
          index = 0;
        }

        if (SelectedIndex != index) {
          SelectedIndex = index;
        }
      }
    }
    protected override void OnKeyDown(KeyEventArgs e) {
      base.OnKeyDown(e);
      // Enter confirms typed text the same way losing focus does, after the base key handling has
      // run.
      if (e.Key == Key.Enter) {
        ValidateTextInCombo();
      }
    }

    /// <summary>
    /// Raised from OnValidating when focus leaves; a handler that sets Cancel keeps focus on the
    /// combo.
    /// </summary>
    public event CancelEventHandler Validating;

    /// <summary>
    /// Reverses EnumToDbValue by taking the first byte of the text, less 48 when it is 48 or more:
    /// "2" gives 50 - 48 = 2 and "A" gives 65 - 48 = 17. A first byte below 48 is returned as is,
    /// and an empty string gives 0.
    /// </summary>
    private static int DbValueToEnum(string valValue) {
      int result = 0;
      byte NumberSignKey = 48;

      if (valValue.Length > 0) {
        byte valueOfFirstLetter = Asc(valValue);
        if (valueOfFirstLetter >= NumberSignKey) {
          result = Convert.ToInt32(valueOfFirstLetter - NumberSignKey);
        } else {
          result = Convert.ToInt32(valueOfFirstLetter);
        }
      }
      return result;
    }

    /// <summary>
    /// Returns the first byte of the text in Encoding.Default; the text must not be empty, which
    /// DbValueToEnum checks first.
    /// </summary>
    private static byte Asc(string valCharacter) {
      byte[] strAsASCII = Encoding.Default.GetBytes(valCharacter);
      byte result = strAsASCII[0];
      return result;
    }

    /// <summary>
    /// Encodes the enum's integer as the single character with code value + 48, so 0 gives "0" and
    /// 10 gives ":". Values above 200 throw NotImplementedException, and values below -48 make
    /// Convert.ToByte throw OverflowException.
    /// </summary>
    private static string EnumToDbValue(int valValue) {
      string result = string.Empty;
      int NumberSignKey = 48;
      if (valValue > 200) {
        throw new NotImplementedException("LibConvert.EnumToDbValue - El enumerativo no puede ser mayor que 200");
      }
      result = Char(Convert.ToByte(valValue + NumberSignKey));
      return result;
    }

    /// <summary>
    /// Decodes one byte with Encoding.Default, whose code page decides the character for codes
    /// above 127.
    /// </summary>
    private static string Char(byte valCode) {
      Encoding eEncoding = System.Text.Encoding.Default;
      string result = eEncoding.GetString(new byte[] { valCode });
      return result;
    }
  }
}
