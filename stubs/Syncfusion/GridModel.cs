// A stand-in for the Syncfusion.Windows.Forms.Grid API used by this program (001), written from the program's calls:
// here the grid model (column styles, sizes, options), the current cell and its renderer, and the bound-column binder.
// Rows and columns are numbered from 1; row 0 is the column headers and column 0 the row headers.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;

namespace Syncfusion.Windows.Forms.Grid {
   public enum GridCellActivateAction { ClickOnCell, DblClickOnCell }
   public enum GridWrapCellBehavior { None, WrapRow }
   public enum GridSetCurrentCellOptions { ScrollInView }
   public enum GridScrollCurrentCellReason { WheelMouse }
   public enum GridShowCurrentCellBorder { GrayWhenLostFocus }
   public enum GridSortBehavior { None, DoubleClick }
   public enum GridResizeCellsBehavior { ResizeSingle }

   public class GridModel {
      internal readonly GridControlBase Grid;
      internal GridModel(GridControlBase grid) {
         Grid = grid;
         ColStyles = new GridColStylesCollection(grid);
         RowHeights = new GridSizeCollection(grid.RowHeightsChanged);
         ColWidths = new GridSizeCollection(grid.ColWidthsChanged);
         Options = new GridModelOptions(grid);
      }
      public GridColStylesCollection ColStyles { get; }
      public GridSizeCollection RowHeights { get; }
      public GridSizeCollection ColWidths { get; }
      public GridModelOptions Options { get; }
      public int ColCount => Grid.ModelColCount;
      public int RowCount => Grid.ModelRowCount;
   }

   public class GridDataBoundGridModel : GridModel {
      internal GridDataBoundGridModel(GridControlBase grid, GridModelDataBinder binder) : base(grid) { Binder = binder; }
      public GridModelDataBinder Binder { get; }
   }

   /// <summary>Column styles by column number; a column's style applies to its data cells.</summary>
   public sealed class GridColStylesCollection {
      readonly GridControlBase grid;
      internal GridColStylesCollection(GridControlBase grid) { this.grid = grid; }
      public GridStyleInfo this[int colIndex] => new GridStyleInfo(grid.ColStore(colIndex));
   }

   /// <summary>Row heights or column widths in pixels by number; index 0 is the header row or row-header column.</summary>
   public sealed class GridSizeCollection {
      internal readonly Dictionary<int, int> Sizes = new Dictionary<int, int>();
      readonly Action<int> changed;
      internal GridSizeCollection(Action<int> changed) { this.changed = changed; }
      public int this[int index] {
         get => Sizes.TryGetValue(index, out int v) ? v : -1;
         set { Sizes[index] = value; changed(index); }
      }
   }

   public sealed class GridColWidth {
      public GridColWidth(int colIndex, int width) { ColIndex = colIndex; Width = width; }
      internal int ColIndex { get; }
      internal int Width { get; }
   }

   public sealed class GridColWidthCollection {
      readonly GridSizeCollection widths;
      internal GridColWidthCollection(GridSizeCollection widths) { this.widths = widths; }
      public void AddRange(GridColWidth[] entries) { foreach (GridColWidth e in entries) widths[e.ColIndex] = e.Width; }
   }

   public sealed class GridModelOptions {
      readonly GridControlBase grid;
      GridCellActivateAction activate = GridCellActivateAction.DblClickOnCell;
      bool numberedCols, numberedRows;
      internal GridModelOptions(GridControlBase grid) { this.grid = grid; }

      /// <summary>Where Enter moves the current cell.</summary>
      public GridDirectionType EnterKeyBehavior { get; set; } = GridDirectionType.Down;
      /// <summary>Whether moving right past the last column (or left past the first) goes on in the next (previous) row.</summary>
      public GridWrapCellBehavior WrapCellBehavior { get; set; } = GridWrapCellBehavior.None;
      public GridCellActivateAction ActivateCurrentCellBehavior {
         get => activate;
         set { activate = value; grid.View.EditMode = value == GridCellActivateAction.ClickOnCell ? DataGridViewEditMode.EditOnEnter : DataGridViewEditMode.EditOnKeystrokeOrF2; }
      }
      /// <summary>Lets the user drag columns to another place.</summary>
      public bool AllowDragSelectedCols { get => grid.View.AllowUserToOrderColumns; set => grid.View.AllowUserToOrderColumns = value; }
      /// <summary>Kept; DataGridView has no row dragging.</summary>
      public bool AllowDragSelectedRows { get; set; }
      /// <summary>Column headers without text show their column number.</summary>
      public bool NumberedColHeaders { get => numberedCols; set { numberedCols = value; grid.HeadersChanged(); } }
      /// <summary>Row headers without text show their row number.</summary>
      public bool NumberedRowHeaders { get => numberedRows; set { numberedRows = value; grid.HeadersChanged(); } }
      public SelectionMode ListBoxSelectionMode {
         get => grid.View.MultiSelect ? SelectionMode.MultiExtended : SelectionMode.One;
         set => grid.View.MultiSelect = value == SelectionMode.MultiSimple || value == SelectionMode.MultiExtended;
      }
   }

   public class GridCurrentCell {
      readonly GridControlBase grid;
      internal GridCurrentCell(GridControlBase grid) { this.grid = grid; Renderer = new GridCellRendererBase(grid); }
      /// <summary>Row of the current cell, or -1 when there is none.</summary>
      public int RowIndex => grid.View.CurrentCellAddress.Y < 0 ? -1 : grid.View.CurrentCellAddress.Y + 1;
      public int ColIndex => grid.View.CurrentCellAddress.X < 0 ? -1 : grid.View.CurrentCellAddress.X + 1;
      public bool IsModified => grid.View.IsCurrentCellInEditMode
         && (grid.View.IsCurrentCellDirty || (grid.View.EditingControl as IDataGridViewEditingControl)?.EditingControlValueChanged == true);
      public GridCellRendererBase Renderer { get; }

      public bool MoveTo(int rowIndex, int colIndex) => MoveTo(rowIndex, colIndex, GridSetCurrentCellOptions.ScrollInView);
      /// <summary>Makes the cell current (DataGridView scrolls it into view); false when it is out of range or hidden,
      /// or when the current cell could not be left.</summary>
      public bool MoveTo(int rowIndex, int colIndex, GridSetCurrentCellOptions options) {
         DataGridView v = grid.View;
         if (rowIndex < 1 || colIndex < 1 || rowIndex > v.RowCount || colIndex > v.ColumnCount) return false;
         if (!v.Columns[colIndex - 1].Visible || (v.Rows.GetRowState(rowIndex - 1) & DataGridViewElementStates.Visible) == 0) return false;
         try {
            v.CurrentCell = v[colIndex - 1, rowIndex - 1];
         } catch (InvalidOperationException) {
            return false;
         }
         return v.CurrentCellAddress == new Point(colIndex - 1, rowIndex - 1);
      }
      public void BeginEdit() { if (grid.View.CurrentCell != null) grid.View.BeginEdit(true); }
      /// <summary>Drops what was typed and leaves edit mode.</summary>
      public void CancelEdit() {
         if (!grid.View.IsCurrentCellInEditMode) return;
         grid.View.CancelEdit();
         grid.View.EndEdit();
      }
      public bool EndEdit() => grid.View.EndEdit();
   }

   /// <summary>The control showing the current cell: while it is edited, DataGridView's editing control (a
   /// CurrencyTextBox for Currency cells); otherwise a detached text box holding the cell's text.</summary>
   public class GridCellRendererBase {
      readonly GridControlBase grid;
      TextBox idleText; CurrencyTextBox idleCurrency;
      internal GridCellRendererBase(GridControlBase grid) { this.grid = grid; }

      public GridStyleInfo CurrentStyle => grid.GetStyle(grid.CurrentCell.RowIndex, grid.CurrentCell.ColIndex);

      public Control Control {
         get {
            if (grid.View.EditingControl != null) return grid.View.EditingControl;
            TextBox box = CurrentStyle.IsCurrency ? (idleCurrency ?? (idleCurrency = new CurrencyTextBox())) : (idleText ?? (idleText = new TextBox()));
            box.Text = ControlText;
            return box;
         }
      }

      /// <summary>The text being typed, or the cell's text when it is not edited. Setting it changes the text being
      /// typed, or the cell's value.</summary>
      public string ControlText {
         get {
            if (grid.View.EditingControl != null) return grid.View.EditingControl.Text;
            return grid.View.CurrentCellAddress.X < 0 ? "" : CurrentStyle.Text;
         }
         set => ControlValue = value;
      }

      public object ControlValue {
         get => grid.View.EditingControl != null ? grid.View.EditingControl.Text : CurrentStyle.CellValue;
         set {
            if (grid.View.EditingControl != null) {
               grid.View.EditingControl.Text = Convert.ToString(value);
               grid.View.NotifyCurrentCellDirty(true);
            } else if (grid.View.CurrentCellAddress.X >= 0) {
               GridStyleInfo style = CurrentStyle;
               object v = value;
               if (value is string s && style.TryParse(s, grid.View.CurrentCell.ValueType, out object parsed)) v = parsed;
               style.CellValue = v;
            }
         }
      }
   }

   /// <summary>Maps grid columns to the fields of a bound list: column n is field n-1.</summary>
   public class GridModelDataBinder {
      internal readonly List<GridBoundColumn> Columns = new List<GridBoundColumn>();
      internal GridModelDataBinder() { InternalColumns = new GridBoundColumnsCollection(this); }
      public GridBoundColumnsCollection InternalColumns { get; }
      /// <summary>Field index of a grid column, or -1.</summary>
      public int ColIndexToField(int colIndex) => colIndex >= 1 && colIndex <= Columns.Count ? colIndex - 1 : -1;
   }

   public sealed class GridBoundColumnsCollection {
      readonly GridModelDataBinder binder;
      internal GridBoundColumnsCollection(GridModelDataBinder binder) { this.binder = binder; }
      public GridBoundColumn this[int fieldIndex] => binder.Columns[fieldIndex];
   }

   /// <summary>A field of the bound list shown as a column. Its style and header text are kept across new data
   /// sources that have a field of the same name.</summary>
   public class GridBoundColumn {
      readonly Action changed;
      string headerText;
      internal GridBoundColumn(string mappingName, Action changed) {
         MappingName = mappingName; headerText = mappingName; this.changed = changed;
         StyleInfo = new GridStyleInfo();
         StyleInfo.Store.Changed = changed;
      }
      public string MappingName { get; }
      public string HeaderText { get => headerText; set { headerText = value; changed(); } }
      public GridStyleInfo StyleInfo { get; }
   }
}
