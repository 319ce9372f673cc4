// A stand-in for the Syncfusion Essential Grid WPF API (namespace Syncfusion.Windows.Controls.Grid, XAML namespace
// http://schemas.syncfusion.com/wpf), written from the callers in this repo (010: GSPrinterModel), members called
// only. GridDataControl is a control holding a WPF DataGrid: ItemsSource and AllowEdit go to the DataGrid, whose
// columns are made from the items' properties; when a cell edit is committed, CurrentCellValidating is raised, and
// while it runs Model.Grid.CurrentCell.Renderer.ControlText reads and writes the text in the cell's editor. Cancel
// keeps the cell in edit mode.
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.Windows.Controls.Grid")]

namespace Syncfusion.Windows.Controls.Grid {
   public delegate void CurrentCellValidatingEventHandler(object sender, CurrentCellValidatingEventArgs args);

   /// <summary>Arguments of CurrentCellValidating; Cancel rejects the edited value and keeps the cell in edit mode.</summary>
   public class CurrentCellValidatingEventArgs : CancelEventArgs {
   }

   /// <summary>A grid bound to a list (ItemsSource), shown by the DataGrid it holds.</summary>
   public class GridDataControl : Control {
      readonly DataGrid _DataGrid;
      readonly GridDataControlModel _Model;

      public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource",
         typeof(IEnumerable), typeof(GridDataControl), new FrameworkPropertyMetadata(null, OnItemsSourceChanged));

      public static readonly DependencyProperty AllowEditProperty = DependencyProperty.Register("AllowEdit",
         typeof(bool), typeof(GridDataControl), new FrameworkPropertyMetadata(false, OnAllowEditChanged));

      public event CurrentCellValidatingEventHandler CurrentCellValidating;

      public GridDataControl() {
         _DataGrid = new DataGrid {
            AutoGenerateColumns = true,
            IsReadOnly = !AllowEdit,
            CanUserAddRows = false,
            CanUserDeleteRows = false
         };
         _Model = new GridDataControlModel(new GridControlBase());
         _DataGrid.PreparingCellForEdit += OnPreparingCellForEdit;
         _DataGrid.CellEditEnding += OnCellEditEnding;
         AddLogicalChild(_DataGrid);
         AddVisualChild(_DataGrid);
      }

      public IEnumerable ItemsSource {
         get { return (IEnumerable)GetValue(ItemsSourceProperty); }
         set { SetValue(ItemsSourceProperty, value); }
      }

      public bool AllowEdit {
         get { return (bool)GetValue(AllowEditProperty); }
         set { SetValue(AllowEditProperty, value); }
      }

      public GridDataControlModel Model {
         get { return _Model; }
      }

      static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
         ((GridDataControl)d)._DataGrid.ItemsSource = (IEnumerable)e.NewValue;
      }

      static void OnAllowEditChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
         GridDataControl grid = (GridDataControl)d;
         if (!(bool)e.NewValue) {
            grid._DataGrid.CancelEdit();
         }
         grid._DataGrid.IsReadOnly = !(bool)e.NewValue;
      }

      void OnPreparingCellForEdit(object sender, DataGridPreparingCellForEditEventArgs e) {
         _Model.Grid.CurrentCell.EditingElement = e.EditingElement;
      }

      void OnCellEditEnding(object sender, DataGridCellEditEndingEventArgs e) {
         GridCurrentCell currentCell = _Model.Grid.CurrentCell;
         currentCell.EditingElement = e.EditingElement;
         if (e.EditAction == DataGridEditAction.Commit && CurrentCellValidating != null) {
            CurrentCellValidatingEventArgs args = new CurrentCellValidatingEventArgs();
            CurrentCellValidating(this, args);
            e.Cancel = args.Cancel;
         }
         if (!e.Cancel) {
            currentCell.EditingElement = null;
         }
      }

      protected override IEnumerator LogicalChildren {
         get { return new object[] { _DataGrid }.GetEnumerator(); }
      }

      protected override int VisualChildrenCount {
         get { return 1; }
      }

      protected override Visual GetVisualChild(int index) {
         if (index != 0) {
            throw new ArgumentOutOfRangeException("index");
         }
         return _DataGrid;
      }

      protected override Size MeasureOverride(Size constraint) {
         _DataGrid.Measure(constraint);
         return _DataGrid.DesiredSize;
      }

      protected override Size ArrangeOverride(Size arrangeBounds) {
         _DataGrid.Arrange(new Rect(arrangeBounds));
         return arrangeBounds;
      }
   }

   /// <summary>The model of a GridDataControl; Grid gives the current cell.</summary>
   public class GridDataControlModel {
      readonly GridControlBase _Grid;

      internal GridDataControlModel(GridControlBase grid) {
         _Grid = grid;
      }

      public GridControlBase Grid {
         get { return _Grid; }
      }
   }

   /// <summary>The grid behind a GridDataControl's model, holding its current cell.</summary>
   public class GridControlBase {
      readonly GridCurrentCell _CurrentCell = new GridCurrentCell();

      internal GridControlBase() {
      }

      public GridCurrentCell CurrentCell {
         get { return _CurrentCell; }
      }
   }

   /// <summary>The grid's current cell; Renderer is there while the cell is in edit mode (otherwise null).</summary>
   public class GridCurrentCell {
      internal FrameworkElement EditingElement;

      internal GridCurrentCell() {
      }

      public GridCellRendererBase Renderer {
         get { return EditingElement == null ? null : new GridCellRendererBase(EditingElement); }
      }
   }

   /// <summary>The editor of the current cell; ControlText is the text in it (a TextBox, ComboBox or CheckBox).</summary>
   public class GridCellRendererBase {
      readonly FrameworkElement _Editor;

      internal GridCellRendererBase(FrameworkElement editor) {
         _Editor = editor;
      }

      public string ControlText {
         get {
            if (_Editor is TextBox) {
               return ((TextBox)_Editor).Text;
            } else if (_Editor is ComboBox) {
               return ((ComboBox)_Editor).Text;
            } else if (_Editor is CheckBox) {
               bool? isChecked = ((CheckBox)_Editor).IsChecked;
               return isChecked.HasValue ? isChecked.Value.ToString() : string.Empty;
            }
            return string.Empty;
         }
         set {
            if (_Editor is TextBox) {
               ((TextBox)_Editor).Text = value;
            } else if (_Editor is ComboBox) {
               ((ComboBox)_Editor).Text = value;
            } else if (_Editor is CheckBox) {
               bool isChecked;
               ((CheckBox)_Editor).IsChecked = bool.TryParse(value, out isChecked) ? isChecked : (bool?)null;
            }
         }
      }
   }
}
