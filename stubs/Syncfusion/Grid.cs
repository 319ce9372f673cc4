// A stand-in for the Syncfusion.Windows.Forms.Grid API used by this program (001), written from the program's calls:
// here the grids. Each is a control holding a WinForms DataGridView: GridControl keeps its cells itself (the view runs
// in virtual mode), GridDataBoundGrid shows a bound list (a DataTable). Styles turn into DataGridView columns (text,
// currency, check box, combo box), formats, alignment, colours and read-only cells; DataGridView's events are raised
// as the grid's events and virtual methods.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Drawing;
using Syncfusion.Grid.Windows;
using Syncfusion.Windows.Forms.Tools;

namespace Syncfusion.Grid.Windows {
   /// <summary>The DataGridView inside a grid; it hands Enter, Tab and the arrow keys to the grid's navigation.</summary>
   internal sealed class InnerGridView : DataGridView {
      internal Func<Keys, bool> Navigate;
      internal Syncfusion.Windows.Forms.Grid.GridControlBase Owner;
      public InnerGridView() { DoubleBuffered = true; }
      protected override bool ProcessDialogKey(Keys keyData) => (Navigate != null && Navigate(keyData)) || base.ProcessDialogKey(keyData);
      protected override bool ProcessDataGridViewKey(KeyEventArgs e) => (Navigate != null && Navigate(e.KeyData)) || base.ProcessDataGridViewKey(e);
   }
}

namespace Syncfusion.Windows.Forms.Grid {
   /// <summary>What GridControl and GridDataBoundGrid share.</summary>
   public abstract class GridControlBase : Control, ISupportInitialize {
      enum ColumnKind { Text, Currency, CheckBox, ComboBox }

      internal readonly InnerGridView View = new InnerGridView();
      readonly GridStyleInfo tableStyle = new GridStyleInfo();
      readonly Dictionary<int, GridStyleInfoStore> colStores = new Dictionary<int, GridStyleInfoStore>();
      readonly Dictionary<long, GridStyleInfoStore> cellStores = new Dictionary<long, GridStyleInfoStore>();
      readonly HashSet<int> hiddenCols = new HashSet<int>();
      readonly HashSet<int> dirtyRows = new HashSet<int>();
      readonly HashSet<Control> hookedEditors = new HashSet<Control>();
      int updateDepth = 1, defaultRowHeight = 22;   // held at 1 until the grid's model exists
      bool applyPending;
      Font boldFont;
      GridModel model;

      internal GridControlBase() {
         SetStyle(ControlStyles.Selectable, false);
         BaseStylesMap = new GridBaseStylesMap(AllStylesChanged);
         tableStyle.Store.Changed = AllStylesChanged;
         CurrentCell = new GridCurrentCell(this);
         View.Dock = DockStyle.Fill;
         View.Navigate = NavigationKey;
         View.Owner = this;
         View.EnableHeadersVisualStyles = false;
         View.AutoGenerateColumns = false;
         View.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
         View.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
         View.SelectionMode = DataGridViewSelectionMode.CellSelect;
         // Only one cell is ever selected here, while a Syncfusion grid lets the user select
         // ranges of cells.
         View.MultiSelect = false;
         View.RowTemplate.Height = defaultRowHeight;
         View.CellMouseClick += (s, e) => { if (e.Button == MouseButtons.Left && e.RowIndex >= 0 && e.ColumnIndex >= 0) ToggleCheckBox(e.RowIndex, e.ColumnIndex); };
         View.CellFormatting += View_CellFormatting;
         View.CellPainting += View_CellPainting;
         View.CellBeginEdit += View_CellBeginEdit;
         View.CellValidating += View_CellValidating;
         View.CellEndEdit += (s, e) => View.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = "";
         View.CellValueChanged += (s, e) => { if (e.RowIndex >= 0) dirtyRows.Add(e.RowIndex); };
         View.RowValidated += View_RowValidated;
         View.CurrentCellChanged += View_CurrentCellChanged;
         View.EditingControlShowing += View_EditingControlShowing;
         View.DataError += View_DataError;
         View.UserDeletingRow += View_UserDeletingRow;
         View.CellDoubleClick += (s, e) => {
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && Model.Options.ActivateCurrentCellBehavior == GridCellActivateAction.DblClickOnCell) View.BeginEdit(true);
         };
         View.ColumnHeaderMouseDoubleClick += (s, e) => OnColumnHeaderDoubleClick(e.ColumnIndex + 1);
         View.KeyDown += (s, e) => OnKeyDown(e);
         View.KeyUp += (s, e) => OnKeyUp(e);
         View.Enter += (s, e) => SetSelectionColors(true);
         View.Leave += (s, e) => SetSelectionColors(false);
         View.FontChanged += (s, e) => { boldFont?.Dispose(); boldFont = null; };
         SetSelectionColors(false);
         Controls.Add(View);
         Size = new Size(240, 150);
      }

      internal void InitModel(GridModel gridModel) {
         model = gridModel;
         Model.Options.ActivateCurrentCellBehavior = GridCellActivateAction.DblClickOnCell;
         EndUpdate();
      }

      // ---- public surface shared by both grids ----
      public GridBaseStylesMap BaseStylesMap { get; }
      /// <summary>Settings every cell falls back to last.</summary>
      public GridStyleInfo TableStyle => tableStyle;
      public GridModel Model => model;
      public GridCurrentCell CurrentCell { get; }
      /// <summary>The style of a cell; what is set on it is kept for that cell.</summary>
      public GridStyleInfo this[int rowIndex, int colIndex] => GetStyle(rowIndex, colIndex);
      public int DefaultRowHeight {
         get => defaultRowHeight;
         set { defaultRowHeight = Math.Max(2, value); View.RowTemplate.Height = RowHeightFor(defaultRowHeight); ApplyRowHeights(); }
      }
      /// <summary>Kept; DataGridView has no size box.</summary>
      public bool SmartSizeBox { get; set; }
      public void SetColHidden(int from, int to, bool hide) {
         for (int c = from; c <= to; c++) { if (hide) hiddenCols.Add(c); else hiddenCols.Remove(c); }
         AllStylesChanged();
      }
      public void BeginUpdate() { updateDepth++; View.SuspendLayout(); }
      public void EndUpdate() {
         if (updateDepth > 0 && --updateDepth == 0) {
            View.ResumeLayout();
            if (applyPending) ApplyAll();
            View.Invalidate();
         }
      }
      void ISupportInitialize.BeginInit() => BeginUpdate();
      void ISupportInitialize.EndInit() => EndUpdate();

      public event CancelEventHandler CurrentCellValidating;
      public event GridRowEventHandler RowSaved;
      public event GridRowRangeEventHandler RowsDeleting;

      /// <summary>The current cell became current (raised after the move has finished).</summary>
      protected virtual void OnCurrentCellActivated(EventArgs e) { }
      /// <summary>A key typed while the current cell is edited; Handled drops it.</summary>
      public virtual void OnCurrentCellKeyPress(KeyPressEventArgs e) { }
      /// <summary>The edited current cell is being left; Cancel keeps it.</summary>
      protected virtual void OnCurrentCellValidating(CancelEventArgs e) { CurrentCellValidating?.Invoke(this, e); }
      /// <summary>Editing of the current cell is starting; Cancel stops it.</summary>
      protected virtual void OnCurrentCellStartEditing(CancelEventArgs e) { }
      /// <summary>A changed row has been left (and written to the bound list).</summary>
      protected virtual void OnRowSaved(GridRowEventArgs e) { RowSaved?.Invoke(this, e); }
      protected virtual void OnRowsDeleting(GridRowRangeEventArgs e) { RowsDeleting?.Invoke(this, e); }

      protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); View.Focus(); }

      // ---- what the two grids fill in ----
      internal abstract int ModelColCount { get; }
      internal abstract int ModelRowCount { get; }
      internal virtual GridStyleInfoStore BoundColumnStore(int colIndex) => null;
      internal virtual bool IsBound => false;
      internal virtual string ColumnHeaderText(int colIndex) {
         return cellStores.ContainsKey(Key(0, colIndex)) ? GetStyle(0, colIndex).Text : (Model.Options.NumberedColHeaders ? colIndex.ToString() : "");
      }
      internal virtual void OnColumnHeaderDoubleClick(int colIndex) { }
      internal virtual DataGridViewColumnSortMode SortModeFor(int colIndex) => DataGridViewColumnSortMode.NotSortable;
      internal virtual Type BoundValueType(int colIndex) => null;

      // ---- styles ----
      static long Key(int r, int c) => ((long)r << 32) | (uint)c;

      internal GridStyleInfo GetStyle(int r, int c) {
         cellStores.TryGetValue(Key(r, c), out GridStyleInfoStore store);
         Func<object> get = null; Action<object> set = null;
         if (IsBound && r >= 1 && c >= 1) {
            get = () => r <= View.RowCount && c <= View.ColumnCount ? View.Rows[r - 1].Cells[c - 1].Value : null;
            set = v => { if (r <= View.RowCount && c <= View.ColumnCount) View.Rows[r - 1].Cells[c - 1].Value = v ?? DBNull.Value; };
         }
         return new GridStyleInfo(store, () => CellStore(r, c), () => Fallbacks(r, c), get, set);
      }

      /// <summary>The style a column gives its data cells.</summary>
      GridStyleInfo ColumnStyle(int c) => new GridStyleInfo(null, null, () => Fallbacks(int.MaxValue, c));

      internal GridStyleInfoStore CellStore(int r, int c) {
         if (!cellStores.TryGetValue(Key(r, c), out GridStyleInfoStore s)) SetCellStore(r, c, s = new GridStyleInfoStore());
         return s;
      }
      internal GridStyleInfoStore GetCellStore(int r, int c) => cellStores.TryGetValue(Key(r, c), out GridStyleInfoStore s) ? s : null;
      internal void SetCellStore(int r, int c, GridStyleInfoStore s) {
         if (s == null) cellStores.Remove(Key(r, c));
         else { cellStores[Key(r, c)] = s; s.Changed = () => CellChanged(r, c); }
         CellChanged(r, c);
      }
      internal GridStyleInfoStore ColStore(int c) {
         if (!colStores.TryGetValue(c, out GridStyleInfoStore s)) {
            colStores[c] = s = new GridStyleInfoStore();
            s.Changed = () => ColumnChanged(c);
         }
         return s;
      }

      IEnumerable<GridStyleInfoStore> Fallbacks(int r, int c) {
         string baseName = cellStores.TryGetValue(Key(r, c), out GridStyleInfoStore own) ? BaseName(own) : null;
         if (r >= 1 && c >= 1) {
            if (colStores.TryGetValue(c, out GridStyleInfoStore col)) { yield return col; baseName = baseName ?? BaseName(col); }
            GridStyleInfoStore bound = BoundColumnStore(c);
            if (bound != null) { yield return bound; baseName = baseName ?? BaseName(bound); }
         }
         string region = r <= 0 && c <= 0 ? "Header" : r <= 0 ? "Column Header" : c <= 0 ? "Row Header" : "Standard";
         var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
         foreach (string start in new[] { baseName, region }) {
            for (string name = start; !string.IsNullOrEmpty(name) && seen.Add(name);) {
               GridBaseStyle b = BaseStylesMap[name];
               if (b == null) break;
               yield return b.StyleInfo.Store;
               name = BaseName(b.StyleInfo.Store);
            }
         }
         yield return tableStyle.Store;
      }
      static string BaseName(GridStyleInfoStore s) => s.Values.TryGetValue("BaseStyle", out object v) ? v as string : null;

      // ---- applying styles to the DataGridView ----
      void CellChanged(int r, int c) {
         if (r == 0 || c == 0) HeadersChanged();
         else if (r <= View.RowCount && c <= View.ColumnCount && updateDepth == 0) View.InvalidateCell(c - 1, r - 1);
      }
      internal void ColumnChanged(int c) { if (updateDepth > 0) applyPending = true; else { ApplyColumn(c); View.Invalidate(); } }
      internal void AllStylesChanged() => ApplyAll();
      internal void HeadersChanged() { if (updateDepth > 0) applyPending = true; else { ApplyHeaders(); View.Invalidate(); } }
      internal void ColWidthsChanged(int c) => ColumnChanged(c);
      internal void RowHeightsChanged(int r) {
         if (r == 0) ApplyHeaders();
         else if (r <= View.RowCount && Model.RowHeights[r] > 0) View.Rows[r - 1].Height = RowHeightFor(Model.RowHeights[r]);
      }

      internal void ApplyAll() {
         if (updateDepth > 0) { applyPending = true; return; }
         applyPending = false;
         for (int c = 1; c <= View.ColumnCount; c++) ApplyColumn(c);
         ApplyHeaders();
         ApplyRowHeights();
         View.Invalidate();
      }

      static ColumnKind KindOf(GridStyleInfo style) {
         switch (style.CellType) {
            case "Currency": return ColumnKind.Currency;
            case "CheckBox": return ColumnKind.CheckBox;
            case "ComboBox": return ColumnKind.ComboBox;
            // Only these four kinds of cell exist here. Any other CellType, such as Syncfusion's
            // Static or PushButton, shows as a text cell that can be edited unless its style is
            // read-only or disabled.
            default: return ColumnKind.Text;
         }
      }

      internal DataGridViewColumn NewColumn(int c) {
         ColumnKind kind = KindOf(ColumnStyle(c));
         DataGridViewColumn col;
         switch (kind) {
            case ColumnKind.CheckBox: col = new DataGridViewColumn(new CheckCell()); break;
            case ColumnKind.ComboBox: col = new DataGridViewComboBoxColumn { CellTemplate = new ComboCell() }; break;
            case ColumnKind.Currency: col = new DataGridViewTextBoxColumn { CellTemplate = new CurrencyCell() }; break;
            default: col = new DataGridViewTextBoxColumn { CellTemplate = new TextCell() }; break;
         }
         col.Tag = kind;
         col.SortMode = SortModeFor(c);
         return col;
      }

      void ApplyColumn(int c) {
         if (updateDepth > 0) { applyPending = true; return; }
         if (c < 1 || c > View.ColumnCount) return;
         GridStyleInfo style = ColumnStyle(c);
         DataGridViewColumn col = View.Columns[c - 1];
         if (!(col.Tag is ColumnKind kind) || kind != KindOf(style)) {
            if (View.IsCurrentCellInEditMode) View.CancelEdit();
            DataGridViewColumn old = col;
            col = NewColumn(c);
            col.Name = old.Name; col.DataPropertyName = old.DataPropertyName; col.Width = old.Width;
            if (!IsBound) col.ValueType = old.ValueType;
            View.Columns.RemoveAt(c - 1);
            View.Columns.Insert(c - 1, col);
         }
         col.HeaderText = ColumnHeaderText(c);
         col.SortMode = SortModeFor(c);
         try { col.ReadOnly = !style.Enabled || style.ReadOnly; } catch (InvalidOperationException) { }   // a read-only field stays read-only
         if (!IsBound) col.ValueType = style.CellValueType;
         int width = Model.ColWidths[c];
         if (width > 0) col.Width = Math.Max(width, col.MinimumWidth);
         col.Visible = !hiddenCols.Contains(c) && width != 0;
         if (col is DataGridViewComboBoxColumn combo) {
            bool disabled = style.DropDownStyle == GridDropDownStyle.Disabled;
            combo.DisplayStyle = disabled || style.ShowButtons == GridShowButtons.Hide ? DataGridViewComboBoxDisplayStyle.Nothing : DataGridViewComboBoxDisplayStyle.DropDownButton;
            combo.ReadOnly |= disabled;
            try {
               if (style.DataSource != null) {
                  combo.DataSource = style.DataSource;
                  combo.DisplayMember = style.DisplayMember;
                  combo.ValueMember = style.ValueMember;
               } else {
                  combo.DataSource = null;
                  combo.Items.Clear();
                  if (style.ChoiceList != null) foreach (string item in style.ChoiceList) combo.Items.Add(item);
               }
            } catch (ArgumentException) {
               // a member name the list does not have: the column shows the values as they are
            }
         }
      }

      void ApplyHeaders() {
         if (updateDepth > 0) { applyPending = true; return; }
         for (int c = 1; c <= View.ColumnCount; c++) View.Columns[c - 1].HeaderText = ColumnHeaderText(c);
         int rowHeaderWidth = Model.ColWidths[0];
         View.RowHeadersVisible = !hiddenCols.Contains(0) && rowHeaderWidth != 0;
         if (rowHeaderWidth > 0) View.RowHeadersWidth = Math.Max(4, rowHeaderWidth);
         int headerHeight = Model.RowHeights[0];
         if (headerHeight > 0) View.ColumnHeadersHeight = RowHeightFor(Math.Max(4, headerHeight));
         View.ColumnHeadersVisible = headerHeight != 0;
      }

      internal void ApplyRowHeights() {
         if (updateDepth > 0) { applyPending = true; return; }
         for (int i = 0; i < View.RowCount; i++) {
            int h = Model.RowHeights[i + 1];
            View.Rows[i].Height = RowHeightFor(h > 0 ? h : defaultRowHeight);
         }
      }

      static readonly bool OnMono = Type.GetType("Mono.Runtime") != null;
      /// <summary>Mono's DataGridView draws no text in a row lower than its font height plus 5 pixels (Windows draws it
      /// from 15 on), so on Mono rows and headers are kept at least that high.</summary>
      int RowHeightFor(int requested) => OnMono ? Math.Max(requested, View.Font.Height + 5) : requested;

      Font FontFor(bool bold) => bold ? (boldFont ?? (boldFont = new Font(View.Font, FontStyle.Bold))) : View.Font;

      /// <summary>
      /// Vertical alignment is always middle here, while Syncfusion also places text by the style's
      /// VerticalAlignment.
      /// </summary>
      static DataGridViewContentAlignment Align(GridStyleInfo style) {
         switch (style.HorizontalAlignment) {
            case GridHorizontalAlignment.Center: return DataGridViewContentAlignment.MiddleCenter;
            case GridHorizontalAlignment.Right: return DataGridViewContentAlignment.MiddleRight;
            default: return DataGridViewContentAlignment.MiddleLeft;
         }
      }

      void SetSelectionColors(bool focused) {
         View.DefaultCellStyle.SelectionBackColor = focused ? SystemColors.Highlight : Color.LightGray;
         View.DefaultCellStyle.SelectionForeColor = focused ? SystemColors.HighlightText : SystemColors.ControlText;
      }

      // ---- DataGridView events ----
      void View_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e) {
         if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
         GridStyleInfo style = GetStyle(e.RowIndex + 1, e.ColumnIndex + 1);
         e.CellStyle.Alignment = Align(style);
         BrushInfo interior = style.Interior;
         if (interior != null) e.CellStyle.BackColor = interior.BackColor;
         // Of the style's font only Bold is used here, and the text colour changes only for
         // negative currency values. Syncfusion also applies the font's face, size, italic and
         // underline, and the style's TextColor.
         if (style.Font.Bold) e.CellStyle.Font = FontFor(true);
         ColumnKind kind = View.Columns[e.ColumnIndex].Tag is ColumnKind k ? k : ColumnKind.Text;
         if (kind == ColumnKind.CheckBox) return;
         if (kind == ColumnKind.ComboBox) {
            e.Value = ComboDisplay(style, e.Value);
            e.FormattingApplied = true;
            return;
         }
         if (style.IsCurrency && GridStyleInfo.TryDecimal(e.Value, out decimal d) && d < 0 && !style.CurrencyEdit.NegativeColor.IsEmpty)
            e.CellStyle.ForeColor = style.CurrencyEdit.NegativeColor;
         e.Value = style.FormatValue(e.Value);
         e.FormattingApplied = true;
      }

      /// <summary>Turns typed text into the cell's value by its style (number formats, dates). Done from the cells'
      /// ParseFormattedValue, as Mono's DataGridView raises no CellParsing.</summary>
      internal bool TryParseCell(int rowIndex, int colIndex, object formattedValue, Type valueType, out object value) {
         value = null;
         if (rowIndex < 0 || colIndex < 0 || !(formattedValue is string text)) return false;
         if (!GetStyle(rowIndex + 1, colIndex + 1).TryParse(text, valueType, out value)) return false;
         if (value is DBNull && !IsBound) value = null;
         return true;
      }

      void View_CellPainting(object sender, DataGridViewCellPaintingEventArgs e) {
         GridStyleInfo style = GetStyle(e.RowIndex + 1, e.ColumnIndex + 1);
         BrushInfo interior = style.Interior;
         DataGridViewPaintParts parts = DataGridViewPaintParts.All;
         if (e.RowIndex < 0 || e.ColumnIndex < 0) {
            e.CellStyle.Font = FontFor(style.Font.Bold);
            e.CellStyle.Alignment = Align(style);
            if (interior != null) {
               e.CellStyle.BackColor = interior.BackColor;
               if (!interior.IsSolid) { interior.Fill(e.Graphics, e.CellBounds); parts &= ~DataGridViewPaintParts.Background; }
            }
            e.Paint(e.ClipBounds, parts);
            if (e.ColumnIndex < 0 && e.RowIndex >= 0) {
               string text = cellStores.ContainsKey(Key(e.RowIndex + 1, 0)) ? GetStyle(e.RowIndex + 1, 0).Text
                             : (Model.Options.NumberedRowHeaders ? (e.RowIndex + 1).ToString() : "");
               if (text.Length > 0)
                  TextRenderer.DrawText(e.Graphics, text, e.CellStyle.Font, e.CellBounds, e.CellStyle.ForeColor,
                     TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
            e.Handled = true;
         } else if (interior != null && !interior.IsSolid && (e.State & DataGridViewElementStates.Selected) == 0) {
            interior.Fill(e.Graphics, e.CellBounds);
            e.Paint(e.ClipBounds, parts & ~DataGridViewPaintParts.Background);
            e.Handled = true;
         }
      }

      void View_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e) {
         GridStyleInfo style = GetStyle(e.RowIndex + 1, e.ColumnIndex + 1);
         if (!style.Enabled || style.ReadOnly || (style.CellType == "ComboBox" && style.DropDownStyle == GridDropDownStyle.Disabled)) {
            e.Cancel = true;
            return;
         }
         var args = new CancelEventArgs();
         OnCurrentCellStartEditing(args);
         e.Cancel = args.Cancel;
      }

      void View_CellValidating(object sender, DataGridViewCellValidatingEventArgs e) {
         if (!View.IsCurrentCellInEditMode) return;
         var args = new CancelEventArgs();
         OnCurrentCellValidating(args);
         if (args.Cancel) { e.Cancel = true; return; }
         GridStyleInfo style = GetStyle(e.RowIndex + 1, e.ColumnIndex + 1);
         GridCellValidateValueInfo range = style.ValidateValue;
         double min = range.Minimum, max = range.Maximum;
         if (double.IsNaN(min) && double.IsNaN(max)) return;
         if (style.TryParse(View.EditingControl?.Text ?? Convert.ToString(e.FormattedValue), typeof(double), out object v) && v is double x && (x < min || x > max)) {
            e.Cancel = true;
            View.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = range.ErrorMessage.Length > 0 ? range.ErrorMessage : "Valor fuera de límites.";
         }
      }

      void View_RowValidated(object sender, DataGridViewCellEventArgs e) {
         if (!dirtyRows.Remove(e.RowIndex)) return;
         var args = new GridRowEventArgs(e.RowIndex + 1);
         // raised once DataGridView has finished leaving the row, so a bound row is already written to its list
         if (IsHandleCreated) BeginInvoke((Action)(() => OnRowSaved(args)));
         else OnRowSaved(args);
      }

      /// <summary>Writes a pending edit to the cell and the current row to the bound list, raising RowSaved for it.</summary>
      internal void CommitCurrentRow() {
         if (View.IsCurrentCellInEditMode) View.EndEdit();
         int row = View.CurrentCellAddress.Y;
         if (IsBound && View.DataSource != null && BindingContext != null) {
            try { (View.BindingContext[View.DataSource, View.DataMember] as CurrencyManager)?.EndCurrentEdit(); } catch (Exception) { }
         }
         if (row >= 0 && dirtyRows.Remove(row)) OnRowSaved(new GridRowEventArgs(row + 1));
      }

      void View_CurrentCellChanged(object sender, EventArgs e) {
         Point at = View.CurrentCellAddress;
         if (at.X < 0 || at.Y < 0) return;
         if (!IsHandleCreated) { OnCurrentCellActivated(EventArgs.Empty); return; }
         BeginInvoke((Action)(() => { if (View.CurrentCellAddress == at) OnCurrentCellActivated(EventArgs.Empty); }));
      }

      void View_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e) {
         Point at = View.CurrentCellAddress;
         GridStyleInfo style = GetStyle(at.Y + 1, at.X + 1);
         if (e.Control is CurrencyTextBox currency) {
            currency.NumberFormat = style.CurrencyEdit.ToNumberFormat(style.CultureInfo);
            currency.MaxDigits = style.CurrencyEdit.CurrencyNumberDigits;
         }
         if (e.Control is TextBox text) text.MaxLength = style.MaxLength > 0 ? style.MaxLength : 32767;
         if (e.Control is ComboBox combo) {
            bool auto = style.DropDownStyle == GridDropDownStyle.AutoComplete;
            combo.AutoCompleteSource = auto ? AutoCompleteSource.ListItems : AutoCompleteSource.None;
            combo.AutoCompleteMode = auto ? AutoCompleteMode.SuggestAppend : AutoCompleteMode.None;
         }
         if (hookedEditors.Add(e.Control)) {
            e.Control.KeyPress += (s, k) => OnCurrentCellKeyPress(k);
            e.Control.KeyDown += (s, k) => OnKeyDown(k);
            e.Control.KeyUp += (s, k) => OnKeyUp(k);
         }
      }

      void View_DataError(object sender, DataGridViewDataErrorEventArgs e) {
         e.ThrowException = false;
         // a value typed that does not fit the cell: stay in the cell and say why
         if ((e.Context & (DataGridViewDataErrorContexts.Commit | DataGridViewDataErrorContexts.Parsing)) != 0 && e.RowIndex >= 0 && e.ColumnIndex >= 0) {
            View.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = e.Exception?.Message ?? "";
            e.Cancel = true;
         }
      }

      void View_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e) {
         // The arguments are made here without naming the rows being deleted, while Syncfusion's
         // RowsDeleting tells its handlers which rows they are.
         var args = new GridRowRangeEventArgs();
         OnRowsDeleting(args);
         e.Cancel = args.Cancel;
      }

      // ---- check box and combo box cells ----
      static bool IsChecked(GridStyleInfo style, object value) {
         if (value is bool b) return b;
         if (value is CheckState cs) return cs == CheckState.Checked;
         string text = Convert.ToString(value)?.Trim() ?? "";
         return text.Length > 0 && string.Equals(text, style.CheckBoxOptions.CheckedValue, StringComparison.OrdinalIgnoreCase);
      }

      /// <summary>Switches a CheckBox cell between the style's CheckedValue and UncheckedValue (true/false for a
      /// bool field), unless the cell cannot be changed.</summary>
      void ToggleCheckBox(int row, int col) {
         if (!(View.Columns[col].Tag is ColumnKind k) || k != ColumnKind.CheckBox) return;
         GridStyleInfo style = GetStyle(row + 1, col + 1);
         if (View.ReadOnly || View.Columns[col].ReadOnly || !style.Enabled || style.ReadOnly) return;
         DataGridViewCell cell = View.Rows[row].Cells[col];
         bool check = !IsChecked(style, cell.Value);
         object value = BoundValueType(col + 1) == typeof(bool) ? (object)check
            : (check ? style.CheckBoxOptions.CheckedValue : style.CheckBoxOptions.UncheckedValue);
         var args = new CancelEventArgs();
         OnCurrentCellStartEditing(args);
         if (args.Cancel) return;
         cell.Value = value;
         View.InvalidateCell(col, row);
      }

      /// <summary>The text a ComboBox cell shows for a value: the DisplayMember of the list item whose ValueMember
      /// is the value, or the value itself.</summary>
      internal static string ComboDisplay(GridStyleInfo style, object value) {
         if (value == null || value is DBNull) return "";
         foreach (var pair in ComboItems(style))
            if (Equals(Convert.ToString(pair.Key), Convert.ToString(value))) return Convert.ToString(pair.Value);
         return Convert.ToString(value);
      }

      /// <summary>The value for the text chosen in a ComboBox cell.</summary>
      internal bool TryComboValue(int rowIndex, int colIndex, object formattedValue, Type valueType, out object value) {
         value = null;
         if (rowIndex < 0 || colIndex < 0) return false;
         GridStyleInfo style = GetStyle(rowIndex + 1, colIndex + 1);
         string text = Convert.ToString(formattedValue);
         object found = text;
         foreach (var pair in ComboItems(style))
            if (Convert.ToString(pair.Value) == text) { found = pair.Key; break; }
         if (text.Length == 0) { value = IsBound ? (object)DBNull.Value : null; return true; }
         return style.TryParse(Convert.ToString(found), valueType == null || valueType == typeof(object) ? typeof(string) : valueType, out value);
      }

      static IEnumerable<KeyValuePair<object, object>> ComboItems(GridStyleInfo style) {
         object source = style.DataSource;
         if (source == null) {
            if (style.ChoiceList != null) foreach (string item in style.ChoiceList) yield return new KeyValuePair<object, object>(item, item);
            yield break;
         }
         IList list = ListBindingHelper.GetList(source) as IList;
         if (list == null) yield break;
         PropertyDescriptorCollection props = ListBindingHelper.GetListItemProperties(source);
         PropertyDescriptor valueProp = style.ValueMember.Length > 0 ? props.Find(style.ValueMember, true) : null;
         PropertyDescriptor displayProp = style.DisplayMember.Length > 0 ? props.Find(style.DisplayMember, true) : null;
         foreach (object item in list)
            yield return new KeyValuePair<object, object>(valueProp != null ? valueProp.GetValue(item) : item, displayProp != null ? displayProp.GetValue(item) : item);
      }

      // ---- keyboard navigation ----
      bool NavigationKey(Keys key) {
         if (key == Keys.Space && View.CurrentCellAddress.X >= 0 && View.CurrentCellAddress.Y >= 0
             && View.Columns[View.CurrentCellAddress.X].Tag is ColumnKind ck && ck == ColumnKind.CheckBox) {
            ToggleCheckBox(View.CurrentCellAddress.Y, View.CurrentCellAddress.X);
            return true;
         }
         GridDirectionType dir;
         switch (key) {
            case Keys.Enter: dir = Model.Options.EnterKeyBehavior; break;
            case Keys.Tab: dir = GridDirectionType.Right; break;
            case Keys.Tab | Keys.Shift: dir = GridDirectionType.Left; break;
            case Keys.Left: case Keys.Right: case Keys.Up: case Keys.Down:
               if (View.IsCurrentCellInEditMode && !(View.EditingControl is CheckBox)) return false;
               dir = key == Keys.Left ? GridDirectionType.Left : key == Keys.Right ? GridDirectionType.Right : key == Keys.Up ? GridDirectionType.Up : GridDirectionType.Down;
               break;
            default: return false;
         }
         Point at = View.CurrentCellAddress;
         if (at.X < 0 || at.Y < 0) return false;
         if (View.IsCurrentCellInEditMode && !View.EndEdit()) return true;
         int r = at.Y + 1, c = at.X + 1;
         bool moved = NextCell(dir, ref r, ref c);
         if (!moved) return (key & Keys.KeyCode) != Keys.Tab;   // Tab past the last cell leaves the grid
         CurrentCell.MoveTo(r, c);
         return true;
      }

      bool ColVisible(int c) => c >= 1 && c <= View.ColumnCount && View.Columns[c - 1].Visible;

      /// <summary>The next visible cell in a direction, wrapping to the next or previous row when the grid's
      /// WrapCellBehavior (or Tab) says so; false when there is none.</summary>
      bool NextCell(GridDirectionType dir, ref int r, ref int c) {
         int rows = View.RowCount, cols = View.ColumnCount;
         bool wrap = Model.Options.WrapCellBehavior == GridWrapCellBehavior.WrapRow;
         switch (dir) {
            case GridDirectionType.Up: if (r > 1) { r--; return true; } return false;
            case GridDirectionType.Down: if (r < rows) { r++; return true; } return false;
            case GridDirectionType.Right:
               for (int nc = c + 1; nc <= cols; nc++) if (ColVisible(nc)) { c = nc; return true; }
               if (!wrap || r >= rows) return false;
               for (int nc = 1; nc <= cols; nc++) if (ColVisible(nc)) { r++; c = nc; return true; }
               return false;
            default:
               for (int nc = c - 1; nc >= 1; nc--) if (ColVisible(nc)) { c = nc; return true; }
               if (!wrap || r <= 1) return false;
               for (int nc = cols; nc >= 1; nc--) if (ColVisible(nc)) { r--; c = nc; return true; }
               return false;
         }
      }

      protected override void Dispose(bool disposing) {
         if (disposing) boldFont?.Dispose();
         base.Dispose(disposing);
      }

      /// <summary>A text cell whose typed text is read by the grid's styles.</summary>
      class TextCell : DataGridViewTextBoxCell {
         public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle style, TypeConverter formattedValueConverter, TypeConverter valueConverter) {
            GridControlBase owner = (DataGridView as InnerGridView)?.Owner;
            if (owner != null && owner.TryParseCell(RowIndex, ColumnIndex, formattedValue, ValueType, out object value)) return value;
            return base.ParseFormattedValue(formattedValue, style, formattedValueConverter, valueConverter);
         }
      }

      /// <summary>A cell showing a check box for the style's CheckedValue/UncheckedValue (DataGridView's own check box
      /// cell knows only bool on Mono). It is not edited; a click or the space bar switches it.</summary>
      sealed class CheckCell : DataGridViewTextBoxCell {
         public override Type EditType => null;
         protected override void Paint(Graphics g, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates state, object value,
                                       object formattedValue, string errorText, DataGridViewCellStyle style, DataGridViewAdvancedBorderStyle border, DataGridViewPaintParts parts) {
            base.Paint(g, clipBounds, cellBounds, rowIndex, state, value, "", errorText, style, border, parts & ~DataGridViewPaintParts.ContentForeground);
            GridControlBase owner = (DataGridView as InnerGridView)?.Owner;
            if (owner == null || (parts & DataGridViewPaintParts.ContentForeground) == 0) return;
            bool check = IsChecked(owner.GetStyle(rowIndex + 1, ColumnIndex + 1), value);
            int size = Math.Min(13, Math.Min(cellBounds.Width, cellBounds.Height) - 2);
            if (size < 4) return;
            var box = new Rectangle(cellBounds.X + (cellBounds.Width - size) / 2, cellBounds.Y + (cellBounds.Height - size) / 2, size, size);
            ControlPaint.DrawCheckBox(g, box, (check ? ButtonState.Checked : ButtonState.Normal) | ButtonState.Flat);
         }
      }

      /// <summary>A combo box cell whose chosen text is turned back into its ValueMember value.</summary>
      sealed class ComboCell : DataGridViewComboBoxCell {
         public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle style, TypeConverter formattedValueConverter, TypeConverter valueConverter) {
            GridControlBase owner = (DataGridView as InnerGridView)?.Owner;
            if (owner != null && owner.TryComboValue(RowIndex, ColumnIndex, formattedValue, ValueType, out object value)) return value;
            return base.ParseFormattedValue(formattedValue, style, formattedValueConverter, valueConverter);
         }
      }

      /// <summary>A text cell edited with a CurrencyTextBox.</summary>
      sealed class CurrencyCell : TextCell {
         static readonly bool OnMono = Type.GetType("Mono.Runtime") != null;
         public override Type EditType => typeof(CurrencyTextBox);
         public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle style) {
            // Mono's text cell puts a text box of its own in place of the one DataGridView made from EditType
            if (OnMono && DataGridView?.EditingControl is CurrencyTextBox box) {
               box.MaxLength = MaxInputLength;
               box.Text = Convert.ToString(initialFormattedValue);
            } else {
               base.InitializeEditingControl(rowIndex, initialFormattedValue, style);
            }
         }
      }
   }

   /// <summary>The cells of a GridControl: what each cell sets itself, or null.</summary>
   public sealed class GridData {
      readonly GridControlBase grid;
      internal GridData(GridControlBase grid) { this.grid = grid; }
      public GridStyleInfoStore this[int rowIndex, int colIndex] {
         get => grid.GetCellStore(rowIndex, colIndex);
         set => grid.SetCellStore(rowIndex, colIndex, value);
      }
   }

   /// <summary>A grid whose cells hold their own values (DataGridView in virtual mode over the cell styles).</summary>
   public class GridControl : GridControlBase {
      int rowCount, colCount;
      bool readOnly;

      public GridControl() {
         InitModel(new GridModel(this));
         Model.Options.NumberedColHeaders = true;
         Model.Options.NumberedRowHeaders = true;
         Data = new GridData(this);
         // Covered ranges are kept but never read by this grid, so a range added here is still
         // drawn as separate cells. Syncfusion draws each covered range as one cell.
         CoveredRanges = new GridCoveredRangesCollection();
         ColWidthEntries = new GridColWidthCollection(Model.ColWidths);
         View.VirtualMode = true;
         View.AllowUserToAddRows = false;
         View.AllowUserToDeleteRows = false;
         View.CellValueNeeded += (s, e) => e.Value = GetStyle(e.RowIndex + 1, e.ColumnIndex + 1).CellValue;
         View.CellValuePushed += (s, e) => GetStyle(e.RowIndex + 1, e.ColumnIndex + 1).CellValue = e.Value;
      }

      internal override int ModelColCount => colCount;
      internal override int ModelRowCount => rowCount;

      public GridData Data { get; }
      public GridColStylesCollection ColStyles => Model.ColStyles;
      public GridSizeCollection ColWidths => Model.ColWidths;
      public GridColWidthCollection ColWidthEntries { get; }
      public GridCoveredRangesCollection CoveredRanges { get; }
      /// <summary>Kept; cells are drawn with DataGridView's single-line borders.</summary>
      public GridBorderStyle DefaultGridBorderStyle { get; set; } = GridBorderStyle.Standard;
      public BorderStyle BorderStyle { get => View.BorderStyle; set => View.BorderStyle = value; }
      public bool ReadOnly { get => readOnly; set { readOnly = value; View.ReadOnly = value; } }

      public int ColCount {
         get => colCount;
         set {
            colCount = Math.Max(0, value);
            while (View.ColumnCount > colCount) View.Columns.RemoveAt(View.ColumnCount - 1);
            while (View.ColumnCount < colCount) {
               DataGridViewColumn col = NewColumn(View.ColumnCount + 1);
               col.Name = "Col" + (View.ColumnCount + 1);
               View.Columns.Add(col);
            }
            SyncRowCount();
            ApplyAll();
         }
      }

      public int RowCount { get => rowCount; set { rowCount = Math.Max(0, value); SyncRowCount(); } }

      void SyncRowCount() {
         int want = View.ColumnCount > 0 ? rowCount : 0;   // DataGridView adds a column of its own to rows without columns
         if (View.RowCount != want) { View.RowCount = want; ApplyRowHeights(); }
      }

      public int TopRowIndex => View.FirstDisplayedScrollingRowIndex + 1;
      public void SetTopRow(int rowIndex) {
         if (rowIndex >= 1 && rowIndex <= View.RowCount) try { View.FirstDisplayedScrollingRowIndex = rowIndex - 1; } catch (InvalidOperationException) { }
      }

      /// <summary>Whether the cell is (at least partly) on screen.</summary>
      public bool IsVisibleCell(int rowIndex, int colIndex) {
         if (rowIndex < 0 || colIndex < 0 || rowIndex > View.RowCount || colIndex > View.ColumnCount) return false;
         bool rowShown = rowIndex == 0 ? View.ColumnHeadersVisible : (View.Rows.GetRowState(rowIndex - 1) & DataGridViewElementStates.Displayed) != 0;
         bool colShown = colIndex == 0 ? View.RowHeadersVisible : View.Columns[colIndex - 1].Displayed;
         return rowShown && colShown;
      }

      public void ScrollCellInView(int rowIndex, int colIndex, GridScrollCurrentCellReason reason) {
         try {
            if (rowIndex >= 1 && rowIndex <= View.RowCount && (View.Rows.GetRowState(rowIndex - 1) & DataGridViewElementStates.Displayed) == 0)
               View.FirstDisplayedScrollingRowIndex = rowIndex - 1;
            if (colIndex >= 1 && colIndex <= View.ColumnCount && View.Columns[colIndex - 1].Visible && !View.Columns[colIndex - 1].Frozen && !View.Columns[colIndex - 1].Displayed)
               View.FirstDisplayedScrollingColumnIndex = colIndex - 1;
         } catch (InvalidOperationException) { }
      }
   }

   /// <summary>A grid showing a bound list (a DataTable): column n is the list's field n-1.</summary>
   public class GridDataBoundGrid : GridControlBase {
      readonly GridModelDataBinder binder = new GridModelDataBinder();
      PropertyDescriptorCollection fields = PropertyDescriptorCollection.Empty;
      object dataSource;
      bool enableAddNew = true, enableEdit = true;

      public GridDataBoundGrid() {
         InitModel(new GridDataBoundGridModel(this, binder));
         View.AllowUserToResizeRows = true;
      }

      internal override bool IsBound => true;
      internal override int ModelColCount => binder.Columns.Count;
      internal override int ModelRowCount => View.RowCount;
      internal override GridStyleInfoStore BoundColumnStore(int colIndex) =>
         colIndex >= 1 && colIndex <= binder.Columns.Count ? binder.Columns[colIndex - 1].StyleInfo.Store : null;
      internal override string ColumnHeaderText(int colIndex) =>
         colIndex >= 1 && colIndex <= binder.Columns.Count ? binder.Columns[colIndex - 1].HeaderText : "";
      internal override Type BoundValueType(int colIndex) => colIndex >= 1 && colIndex <= fields.Count ? fields[colIndex - 1].PropertyType : null;

      public GridModelDataBinder Binder => binder;
      public GridDataBoundGridModel DataBoundGridModel => (GridDataBoundGridModel)Model;

      /// <summary>The list shown (a DataTable, DataView or other IList/IListSource). Setting it makes one column per
      /// field; styles and headers given to fields of the same name before are kept.</summary>
      public object DataSource {
         get => dataSource;
         set {
            dataSource = value;
            if (View.IsCurrentCellInEditMode) View.CancelEdit();
            View.DataSource = null;
            View.Columns.Clear();
            fields = value == null ? PropertyDescriptorCollection.Empty : ListBindingHelper.GetListItemProperties(value);
            var kept = new Dictionary<string, GridBoundColumn>(StringComparer.OrdinalIgnoreCase);
            foreach (GridBoundColumn b in binder.Columns) kept[b.MappingName] = b;
            binder.Columns.Clear();
            foreach (PropertyDescriptor property in fields) {
               if (!kept.TryGetValue(property.Name, out GridBoundColumn bound)) {
                  GridBoundColumn made = null;
                  made = bound = new GridBoundColumn(property.Name, () => ColumnChanged(binder.Columns.IndexOf(made) + 1));
               }
               binder.Columns.Add(bound);
            }
            for (int c = 1; c <= fields.Count; c++) {
               DataGridViewColumn col = NewColumn(c);
               col.Name = col.DataPropertyName = fields[c - 1].Name;
               View.Columns.Add(col);
            }
            View.DataSource = value;
            ApplyAccess();
            ApplyAll();
         }
      }

      public bool EnableAddNew { get => enableAddNew; set { enableAddNew = value; ApplyAccess(); } }
      public bool EnableEdit { get => enableEdit; set { enableEdit = value; ApplyAccess(); } }
      public bool EnableRemove { get => View.AllowUserToDeleteRows; set => View.AllowUserToDeleteRows = value; }
      public GridCellActivateAction ActivateCurrentCellBehavior { get => Model.Options.ActivateCurrentCellBehavior; set => Model.Options.ActivateCurrentCellBehavior = value; }
      /// <summary>
      /// This value is only kept in the options here: columns cannot be dragged to new places, as
      /// Syncfusion lets the user do with selected columns.
      /// </summary>
      public bool AllowDragSelectedCols { get => Model.Options.AllowDragSelectedCols; set => Model.Options.AllowDragSelectedCols = value; }
      /// <summary>Kept; DataGridView fits a column to its contents on a double click of the column edge.</summary>
      public bool AllowResizeToFit { get; set; }
      public GridResizeCellsBehavior ResizeRowsBehavior { get; set; } = GridResizeCellsBehavior.ResizeSingle;
      /// <summary>None: no sorting; DoubleClick: a double click on a column header sorts by it (again: reversed).</summary>
      public GridSortBehavior SortBehavior { get => sortBehavior; set { sortBehavior = value; ApplyAll(); } }
      GridSortBehavior sortBehavior = GridSortBehavior.DoubleClick;
      /// <summary>Whether the current cell is shown gray when the grid loses focus; it always is here.</summary>
      public GridShowCurrentCellBorder ShowCurrentCellBorderBehavior { get; set; } = GridShowCurrentCellBorder.GrayWhenLostFocus;
      /// <summary>Kept; DataGridView always follows the list's change notifications.</summary>
      public bool UseListChangedEvent { get; set; }

      /// <summary>Writes what is being edited to the bound list, then repaints.</summary>
      public new void Update() {
         CommitCurrentRow();
         base.Update();
      }

      void ApplyAccess() {
         View.ReadOnly = !enableEdit;
         bool listAllowsNew = !(ListBindingHelper.GetList(dataSource) is IBindingList list) || list.AllowNew;
         View.AllowUserToAddRows = enableAddNew && enableEdit && dataSource != null && listAllowsNew;
         View.AllowUserToResizeRows = ResizeRowsBehavior == GridResizeCellsBehavior.ResizeSingle;
      }

      internal override DataGridViewColumnSortMode SortModeFor(int colIndex) =>
         sortBehavior == GridSortBehavior.None ? DataGridViewColumnSortMode.NotSortable : DataGridViewColumnSortMode.Programmatic;

      internal override void OnColumnHeaderDoubleClick(int colIndex) {
         if (sortBehavior != GridSortBehavior.DoubleClick || colIndex < 1 || colIndex > View.ColumnCount || !(ListBindingHelper.GetList(dataSource) is IBindingList)) return;
         DataGridViewColumn col = View.Columns[colIndex - 1];
         bool descending = View.SortedColumn == col && View.SortOrder == SortOrder.Ascending;
         if (View.IsCurrentCellInEditMode && !View.EndEdit()) return;
         View.Sort(col, descending ? ListSortDirection.Descending : ListSortDirection.Ascending);
      }
   }
}
