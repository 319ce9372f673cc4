/*
 * Extends the WPF DataGrid so a screen can describe its columns as a collection of column models
 * and get typed columns built from them: plain text, enum combo box, date picker, lookup editor,
 * yes/no combo or check box, numeric box and image. Assigning a new ColumnsMap clears and rebuilds
 * every column, reading grid settings such as IsReadOnly, UpdateSourceTrigger and
 * UseComboBoxYesNoForBooleans at that moment. Keyboard handlers start editing as soon as the user
 * types and turn Enter into a rightward move. The begin-edit override blocks editing per row,
 * column or cell, and the delete override asks for confirmation and consults a delete command
 * taken from the DataContext. Row numbers are rewritten into the row headers every time a row
 * loads or unloads.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

using TelneVan.Aos.Base;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.UI.Mvvm.Converters;
using TelneVan.Aos.UI.Mvvm.Helpers;
using TelneVan.Aos.UI.Mvvm.Messaging;
using System.Windows.Controls.Primitives;

namespace TelneVan.Aos.UI.WpfControls
{
	public class GSDataGrid : DataGrid
	{
		/// <summary>
		/// Only replacing the whole collection runs the callback and rebuilds the columns; adding
		/// or removing items in the existing collection is not observed, because nothing subscribes
		/// to its CollectionChanged event.
		/// </summary>
		public static readonly DependencyProperty ColumnsMapProperty
			= DependencyProperty.Register("ColumnsMap"
														, typeof(ObservableCollection<LibGridColumModel>)
														, typeof(GSDataGrid)
														, new UIPropertyMetadata(ColumnsMapPropertyChangedCallback));

		/// <summary>
		/// When a non-null navigator is assigned, the grid's ItemsSource is bound to that
		/// navigator's View property.
		/// </summary>
		public static readonly DependencyProperty BindingNavigatorProperty
			= DependencyProperty.Register("BindingNavigator"
														, typeof(GSBindingNavigator)
														, typeof(GSDataGrid)
														, new UIPropertyMetadata(BindingNavigatorPropertyChangedCallback));

		/// <summary>
		/// Bubbling event raised on every Enter press, before the Tab-like move and whether or not
		/// UseEnterKeyLikeTab is set.
		/// </summary>
		public static readonly RoutedEvent KeyEnterDownEvent
			= EventManager.RegisterRoutedEvent("KeyEnterDown", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(GSDataGrid));

		/// <summary>
		/// Its callback adds or removes the single shared edit button column.
		/// </summary>
		public static readonly DependencyProperty ShowEditButtonProperty
			= DependencyProperty.Register("ShowEditButton"
														, typeof(bool)
														, typeof(GSDataGrid)
														, new UIPropertyMetadata(ShowEditButtonPropertyChangedCallback));

		/// <summary>
		/// The default is set in the constructor and read only once, when the edit button column is
		/// built there, so a later change leaves the button's binding path unchanged.
		/// </summary>
		public static readonly DependencyProperty EditButtonCommandNameProperty
			= DependencyProperty.Register("EditButtonCommandName"
																	, typeof(string)
																	, typeof(GSDataGrid));

		/// <summary>
		/// Defaults to true, so Enter moves to the next cell instead of following the DataGrid's
		/// usual Enter behaviour.
		/// </summary>
		public static readonly DependencyProperty UseEnterKeyLikeTabProperty
			= DependencyProperty.Register("UseEnterKeyLikeTab"
																	, typeof(bool)
																	, typeof(GSDataGrid)
																	, new UIPropertyMetadata(true));

		/// <summary>
		/// Defaults to true: yes/no columns become a two-choice combo box; when false they become a
		/// check box template column. It is read only while columns are built.
		/// </summary>
		public static readonly DependencyProperty UseComboBoxYesNoForBooleansProperty
		 = DependencyProperty.Register("UseComboBoxYesNoForBooleans"
																 , typeof(bool)
																 , typeof(GSDataGrid)
																 , new UIPropertyMetadata(true));

		/// <summary>
		/// Filled automatically from the DataContext's property of the same name; it is only asked
		/// CanExecute before a row is deleted and is never executed here.
		/// </summary>
		public static readonly DependencyProperty DeleteSelectedDetailCommandProperty
		 = DependencyProperty.Register("DeleteSelectedDetailCommand"
																 , typeof(ICommand)
																 , typeof(GSDataGrid)
																 , new UIPropertyMetadata());

		/// <summary>
		/// Defaults to true, so a delete first shows a yes/no dialog built from the title and
		/// message properties below.
		/// </summary>
		public static readonly DependencyProperty AskBeforeDeleteSelectedItemProperty
			= DependencyProperty.Register("AskBeforeDeleteSelectedItem"
																, typeof(bool)
																, typeof(GSDataGrid)
																, new UIPropertyMetadata(true));

		public static readonly DependencyProperty AskBeforeDeleteTitleProperty
			= DependencyProperty.Register("AskBeforeDeleteTitle"
																, typeof(string)
																, typeof(GSDataGrid)
																, new UIPropertyMetadata("Eliminar Elemento Seleccionado"));

		public static readonly DependencyProperty AskBeforeDeleteMessageProperty
			= DependencyProperty.Register("AskBeforeDeleteMessage"
																, typeof(string)
																, typeof(GSDataGrid)
																, new UIPropertyMetadata("Ésta acción eliminará el registro seleccionado.\n\n¿Desea continuar?"));

		/// <summary>
		/// When true, each row header shows its one-based position, refreshed on every row load and
		/// unload.
		/// </summary>
		public static readonly DependencyProperty ShowRowNumbersProperty
			= DependencyProperty.Register("ShowRowNumbers"
																, typeof(bool)
																, typeof(GSDataGrid)
																, new UIPropertyMetadata(false));


		/// <summary>
		/// When true, read-only grids, rows, columns and conditionally read-only cells get the
		/// system gray text brush.
		/// </summary>
		public static readonly DependencyProperty SetDisabledStyleWhenIsReadOnlyProperty
			= DependencyProperty.Register("SetDisabledStyleWhenIsReadOnly"
																, typeof(bool)
																, typeof(GSDataGrid)
																, new UIPropertyMetadata(false));

		/// <summary>
		/// Applied only to bindings of editable cells (through CreateBinding) and to the check box
		/// variant of yes/no columns.
		/// </summary>
		public static readonly DependencyProperty UpdateSourceTriggerProperty
			= DependencyProperty.Register("UpdateSourceTrigger"
																, typeof(UpdateSourceTrigger)
																, typeof(GSDataGrid)
																,new UIPropertyMetadata(UpdateSourceTrigger.Default));
																

		#region Atributos Privados

		/// <summary>
		/// One column instance is created in the constructor and reused, so rebuilding the columns
		/// never creates a second edit button column.
		/// </summary>
		private DataGridColumn _EditButtonColumn;

		#endregion

		#region Propiedades

		public UpdateSourceTrigger UpdateSourceTrigger
		{
			get { return (UpdateSourceTrigger)GetValue(UpdateSourceTriggerProperty); }
			set { SetValue(UpdateSourceTriggerProperty, value); }
		}

		public string EditButtonCommandName
		{
			get { return (string)GetValue(EditButtonCommandNameProperty); }
			set { SetValue(EditButtonCommandNameProperty, value); }
		}

		/// <summary>
		/// Indica si el Manejador de Botones será mostrado
		/// </summary>
		public bool ShowEditButton
		{
			get { return (bool)GetValue(ShowEditButtonProperty); }
			set { SetValue(ShowEditButtonProperty, value); }
		}

		/// <summary>
		/// Colección que mapea las columnas a mostrar en el grid
		/// </summary>
		public ObservableCollection<LibGridColumModel> ColumnsMap
		{
			get { return (ObservableCollection<LibGridColumModel>)GetValue(ColumnsMapProperty); }
			set { SetValue(ColumnsMapProperty, value); }
		}

		public GSBindingNavigator BindingNavigator
		{
			get { return (GSBindingNavigator)GetValue(BindingNavigatorProperty); }
			set { SetValue(BindingNavigatorProperty, value); }
		}


		public bool UseEnterKeyLikeTab
		{
			get { return (bool)GetValue(UseEnterKeyLikeTabProperty); }
			set { SetValue(UseEnterKeyLikeTabProperty, value); }
		}

		public bool UseComboBoxYesNoForBooleans
		{
			get { return (bool)GetValue(UseComboBoxYesNoForBooleansProperty); }
			set { SetValue(UseComboBoxYesNoForBooleansProperty, value); }
		}

		/// <summary>
		/// Comando que se ejecutará  para borrar el detalle seleccionado
		/// </summary>
		public ICommand DeleteSelectedDetailCommand
		{
			get { return (ICommand)GetValue(DeleteSelectedDetailCommandProperty); }
			set { SetValue(DeleteSelectedDetailCommandProperty, value); }
		}

		public bool AskBeforeDeleteSelectedItem
		{
			get { return (bool)GetValue(AskBeforeDeleteSelectedItemProperty); }
			set { SetValue(AskBeforeDeleteSelectedItemProperty, value); }
		}

		public string AskBeforeDeleteTitle
		{
			get { return (string)GetValue(AskBeforeDeleteTitleProperty); }
			set { SetValue(AskBeforeDeleteTitleProperty, value); }
		}

		public string AskBeforeDeleteMessage
		{
			get { return (string)GetValue(AskBeforeDeleteMessageProperty); }
			set { SetValue(AskBeforeDeleteMessageProperty, value); }
		}

		/// <summary>
		/// Indica si los números de fila serán mostrados al comienzo de las filas de datos	
		/// </summary>

		public bool ShowRowNumbers
		{
			get { return (bool)GetValue(ShowRowNumbersProperty); }
			set { SetValue(ShowRowNumbersProperty, value); }
		}

		/// <summary>
		/// Indica si se configurará el style de las filas/celdas con forecolor gris si estan con valor readonly
		/// </summary>
		public bool SetDisabledStyleWhenIsReadOnly
		{
			get { return (bool)GetValue(SetDisabledStyleWhenIsReadOnlyProperty); }
			set { SetValue(SetDisabledStyleWhenIsReadOnlyProperty, value); }
		}

		#endregion

		#region Constructores

		public GSDataGrid()
		{
			// Must be set before the next line, because the edit button column copies this name
			// into its binding path at creation.
			EditButtonCommandName = "UpdateInExternalEditorCommand";
			_EditButtonColumn = CreateDataGridEditButtonColumn();
			InitializeEvents();
		}

		#endregion

		#region Initialized Events

		private void InitializeEvents()
		{
			// Instance handler that starts cell editing when the user types; the OnPreviewKeyDown
			// override below handles Enter.
			this.PreviewKeyDown += OnTemplateColumnPreviewKeyDown;
			LoadingRow += new EventHandler<DataGridRowEventArgs>(OnGridLoadingRow);
			UnloadingRow += new EventHandler<DataGridRowEventArgs>(OnGridUnloadingRow);
			this.DataContextChanged += new DependencyPropertyChangedEventHandler(OnDataContextChanged);
		}

		/// <summary>
		/// Looks up a property named DeleteSelectedDetailCommand on the new DataContext by
		/// reflection; if the value is not an ICommand, the property becomes null. A null
		/// DataContext leaves the previous command in place.
		/// </summary>
		void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (e.NewValue != null)
			{
				this.DeleteSelectedDetailCommand = LibReflection.GetPropertyValue(e.NewValue, "DeleteSelectedDetailCommand") as ICommand;
			}
		}

		#endregion

		#region Eventos Depedency Property


		private static void ColumnsMapPropertyChangedCallback(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			GSDataGrid sender = o as GSDataGrid;

			if (sender != null)
			{
				ObservableCollection<LibGridColumModel> oldValue = e.OldValue == null ? null : (ObservableCollection<LibGridColumModel>)e.OldValue;
				ObservableCollection<LibGridColumModel> newValue = e.NewValue == null ? null : (ObservableCollection<LibGridColumModel>)e.NewValue;

				sender.OnColumnsMapChanged(newValue, oldValue);
			}
		}

		private static void BindingNavigatorPropertyChangedCallback(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			GSDataGrid sender = o as GSDataGrid;

			if (sender != null)
			{
				GSBindingNavigator oldValue = e.OldValue == null ? null : (GSBindingNavigator)e.OldValue;
				GSBindingNavigator newValue = e.NewValue == null ? null : (GSBindingNavigator)e.NewValue;

				sender.OnBindingNavigatorChanged(newValue, oldValue);
			}
		}

		private static void ShowEditButtonPropertyChangedCallback(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			GSDataGrid sender = o as GSDataGrid;

			if (sender != null)
			{
				// A null value is taken as false before it is passed to the instance method.
				bool oldValue = (e.OldValue != null) == true ? (bool)e.OldValue : false;
				bool newValue = (e.NewValue != null) == true ? (bool)e.NewValue : false;

				sender.OnShowEditButtonChanged(newValue, oldValue);
			}
		}

		#endregion

		#region Eventos

		public event RoutedEventHandler KeyEnterDown
		{
			add { this.AddHandler(KeyEnterDownEvent, value); }
			remove { this.RemoveHandler(KeyEnterDownEvent, value); }
		}

		/// <summary>
		/// Enter example with four columns: on display index 1, 1 &lt; 3, so the key is marked
		/// handled and focus moves right; on display index 3 the key stays unhandled, the current
		/// column resets to the first one and the DataGrid's own Enter handling runs.
		/// </summary>
		protected override void OnPreviewKeyDown(KeyEventArgs e)
		{
			base.OnPreviewKeyDown(e);

			if (e.Key == Key.Return)
			{
                // Raised before the Tab-like logic, so listeners see every Enter even when
                // UseEnterKeyLikeTab is false.
                this.RaiseEvent(new RoutedEventArgs(GSDataGrid.KeyEnterDownEvent));

				if (UseEnterKeyLikeTab)
				{
					FrameworkElement sender = e.OriginalSource as FrameworkElement;
					if (sender != null && CurrentColumn != null)
					{
						// Marking the key handled blocks the DataGrid's default Enter action; it
						// is left unhandled only on the last display column.
						e.Handled = (CurrentColumn.DisplayIndex < Columns.Count - 1);
						if (e.Handled == false)
						{
							// Resetting to the first column prepares the wrap-around to the start
							// of the next row.
							this.CurrentColumn = Columns[0];
						}
						sender.MoveFocus(new TraversalRequest(FocusNavigationDirection.Right));
					}
				}
			}
		}

		/// <summary>
		/// Cancels the delete by marking the command handled without calling the base, so no row is
		/// removed. An AccessViolationException is rethrown; any other error is shown through the
		/// library's error dialog instead of propagating.
		/// </summary>
		protected override void OnExecutedDelete(ExecutedRoutedEventArgs e)
		{
			try
			{
				if(CanDeleteSelectedItem() == false)
				{
					e.Handled = true;
					return;
				}

				base.OnExecutedDelete(e);
			}
			catch (AccessViolationException)
			{
				throw;
			}
			catch (Exception ex)
			{
				LibMessages.RaiseError.ShowError(ex, "Error");
			}
		}

		#endregion

		#region Manejadores Eventos

		/// <summary>
		/// A true value adds the column only when other columns already exist. With no columns yet,
		/// OnColumnsMapChanged adds it after building them. Remove does nothing when the column is
		/// not present.
		/// </summary>
		private void OnShowEditButtonChanged( bool newValue, bool oldValue)
		{
			if(newValue == true)
			{
				if (Columns.Count > 0)
				{
					Columns.Add(_EditButtonColumn);
				}
			}
			else
			{
				Columns.Remove(_EditButtonColumn);
			}
		}

		/// <summary>
		/// Setting the navigator back to null leaves the last ItemsSource binding in place.
		/// </summary>
		private void OnBindingNavigatorChanged(GSBindingNavigator newValue, GSBindingNavigator oldValue)
		{
			if (newValue != null)
			{
				this.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("View") { Source = newValue });
			}
		}

		/// <summary>
		/// Clears and rebuilds every column from the map. Entries with IsForList false are skipped.
		/// In a read-only grid every non-image entry becomes a plain text column; otherwise the
		/// column type picks the builder, and unknown types fall back to text.
		/// </summary>
		private void OnColumnsMapChanged(ObservableCollection<LibGridColumModel> newColumnsMap, ObservableCollection<LibGridColumModel> oldColumnsMap)
		{
			RemoveColumnWidthChangedListeners();
			// Clearing also drops the shared edit button column, which is why it is added again at
			// the end of the rebuild.
			Columns.Clear();

			if (newColumnsMap != null)
			{
				// Turned off so the DataGrid does not add its own columns beside the mapped ones.
				this.AutoGenerateColumns = false;
				foreach (LibGridColumModel item in newColumnsMap)
				{
					if (item.IsForList == false) continue;
				
					DataGridColumn colum = null;

					// IsReadOnly is read only here, so toggling it later does not change existing
					// columns until ColumnsMap is assigned again.
					if (this.IsReadOnly == true && item.Type != eGridColumType.Image)
					{
						colum = CreateDataGridTextColumn(item);
					}
					else
					{
						if (item.Type == eGridColumType.Combobox)
						{
							colum = CreateDataGridComboBoxColumn(item);
						}
						else if (item.Type == eGridColumType.Connection)
						{
							colum = CreateDataGridConnectionColumn(item);
						}
						else if (item.Type == eGridColumType.Date)
						{
							colum = CreateDataGridDatePickerColumn(item);
						}
						else if (item.Type == eGridColumType.YesNo)
						{
							colum = CreateDataGridYesNoColumn(item);
						}
						else if (item.Type == eGridColumType.Integer ||
									item.Type == eGridColumType.Decimal ||
									item.Type == eGridColumType.ULInt || 
									item.Type == eGridColumType.UDecimal)
						{
							colum = CreateDataGridNumericColumn(item);
						}
						else if(item.Type == eGridColumType.Image)
						{
							colum = CreateDataGridImageColumn(item);
						}
						else
						{
							colum = CreateDataGridTextColumn(item);
						}					
					}
					this.Columns.Add(colum);
				}

                // Width listeners are attached after all columns exist, because only the template
                // columns built above are subscribed.
                AddColumnWidthChangedListeners();
				// Re-adds the edit button column as the last column when ShowEditButton is true,
				// because Clear removed it.
				OnShowEditButtonChanged(this.ShowEditButton, false);
			}
		}

		/// <summary>
		/// Starts editing when, in an editable grid, the user presses a letter, digit, Space or
		/// Backspace that is not F1 to F12. The letter and digit test casts the Win32 virtual-key
		/// code to a char; for A to Z and 0 to 9 these codes equal the ASCII codes.
		/// </summary>
		private void OnTemplateColumnPreviewKeyDown(object sender, KeyEventArgs e)
		{
			GSDataGrid dataGrid = sender as GSDataGrid;
			if (dataGrid != null && IsFunctionKey(e.Key) == false && e.Key != Key.Return
					&& this.IsReadOnly == false 
					&& (Char.IsLetterOrDigit((char)KeyInterop.VirtualKeyFromKey(e.Key)) | e.Key == Key.Space | e.Key == Key.Back))
			{
				DataGridTemplateColumn currentColum = dataGrid.CurrentColumn as DataGridTemplateColumn;
				// Only template columns with an editing template qualify, so check box and image
				// columns never start editing from the keyboard.
				if (currentColum != null && currentColum.CellEditingTemplate != null )
				{
					dataGrid.BeginEdit();
					// Compares the DataType given to each editing DataTemplate by the column
					// builders, so that type must match the control each builder puts in the
					// template.
					Type editType = (Type)currentColum.CellEditingTemplate.DataType;
					// For the date, lookup and numeric editors, after BeginEdit the cell asks to
					// move focus in the Right direction.
					if (editType == typeof(DatePicker) || editType == typeof(GSSeekConnection) || editType == typeof(GSNumericBoxWpf))
					{
						DataGridCell cell = e.OriginalSource as DataGridCell;
						if (cell != null)
						{
							cell.MoveFocus(new TraversalRequest(FocusNavigationDirection.Right));
						}
					}
				}else if ((dataGrid.CurrentColumn is DataGridTextColumn) || (dataGrid.CurrentColumn is DataGridComboBoxColumn))
				{
					// Text and combo box columns go straight into edit mode.
					dataGrid.BeginEdit();
				}
			}
		}

		#endregion

		/// <summary>
		/// True only for F1 to F12; other function keys are not listed.
		/// </summary>
		bool IsFunctionKey(Key valKey)
		{
			return valKey == Key.F1 || valKey == Key.F2 || valKey == Key.F3 || valKey == Key.F4 || valKey == Key.F5 || valKey == Key.F6 || valKey == Key.F7 || valKey == Key.F8 || valKey == Key.F9 || valKey == Key.F10 || valKey == Key.F11 || valKey == Key.F12;
		}

		/// <summary>
		/// Unloading also refreshes the numbers, because removing or recycling a row can shift the
		/// positions of the rows that remain.
		/// </summary>
		private void OnGridUnloadingRow(object sender, DataGridRowEventArgs e)
		{
			if (this.ShowRowNumbers == true)
			{
				RefreshDataGridRowNumbers(sender);
			}
		}

		private void OnGridLoadingRow(object sender, DataGridRowEventArgs e)
		{
			if (this.ShowRowNumbers == true)
			{
				RefreshDataGridRowNumbers(sender);
			}
		}

		#region Creacion de Columnas del DataGrid

		/// <summary>
		/// Read-only grids and unmatched types use this builder. Trimming and alignment setters are
		/// added after the default text style, and the column's read-only flag comes from the
		/// model.
		/// </summary>
		private DataGridColumn CreateDataGridTextColumn(LibGridColumModel valGridColumnModel)
		{
			Style elementStyle = DefaultTextColumnStyle(valGridColumnModel, true);
			elementStyle.Setters.Add(new Setter(TextBlock.TextTrimmingProperty, valGridColumnModel.Trimming));
			elementStyle.Setters.Add(new Setter(TextBlock.TextAlignmentProperty, ToTextAlignment(valGridColumnModel.Alignment)));


			DataGridTextColumn result = new DataGridTextColumn()
			{
				 Header = valGridColumnModel.Header,
				 Width = valGridColumnModel.Width,
				 Binding = CreateBinding(valGridColumnModel, true),
				 IsReadOnly = valGridColumnModel.IsReadOnly,
				 ElementStyle = elementStyle
			};

			// A TextBox editing style is needed only to enforce MaxLength for Text columns; other
			// columns keep the DataGrid's default editing element.
			if (valGridColumnModel.Type == eGridColumType.Text && valGridColumnModel.MaxLength > 0)
			{
				result.EditingElementStyle = DefaultEditTextColumnStyle(valGridColumnModel);
			}

			if (valGridColumnModel.MaxWidth > 0)
			{
				result.SetValue(DataGridColumn.MaxWidthProperty, valGridColumnModel.MaxWidth);
			}

			return result;
		}

		/// <summary>
		/// The choices come from Enum.GetValues on the model's PropertyType through an
		/// ObjectDataProvider, so PropertyType must be an enum type, or GetValues throws.
		/// </summary>
		private DataGridColumn CreateDataGridComboBoxColumn(LibGridColumModel valGridColumnModel)
		{
			ObjectDataProvider enumTypes = new ObjectDataProvider();
			enumTypes.MethodName = "GetValues";
			enumTypes.ObjectType = typeof(Enum);
			enumTypes.MethodParameters.Add(valGridColumnModel.PropertyType);

			// The column itself is never marked read-only; edit blocking for it relies on
			// OnExecutedBeginEdit.
			DataGridComboBoxColumn result = new DataGridComboBoxColumn
            {
                Header = valGridColumnModel.Header,
                Width = valGridColumnModel.Width,
                SelectedItemBinding = CreateBinding(valGridColumnModel, false),
                IsReadOnly = false
            };

			if (valGridColumnModel.MaxWidth > 0)
			{
				result.SetValue(DataGridColumn.MaxWidthProperty, valGridColumnModel.MaxWidth);
			}

			BindingOperations.SetBinding(result, DataGridComboBoxColumn.ItemsSourceProperty, new Binding() { Source = enumTypes });

			return result;
		}

		/// <summary>
		/// Display uses a formatted TextBlock without validation tooltips; editing uses a
		/// DatePicker bound without a string format. A MaxWidth of zero or less becomes 105.
		/// </summary>
		private DataGridColumn CreateDataGridDatePickerColumn(LibGridColumModel valGridColumnModel)
		{
			DataGridTemplateColumn result = new DataGridTemplateColumn();

			//header
			result.SetValue(DataGridColumn.HeaderProperty, valGridColumnModel.Header);
			if (valGridColumnModel.MaxWidth <= 0)
			{
				result.SetValue(DataGridColumn.MaxWidthProperty, 105.0);
			}
			else
			{
				result.SetValue(DataGridColumn.MaxWidthProperty, valGridColumnModel.MaxWidth);
			}
			
		
			//cell template
			DataTemplate cellTemplate = new DataTemplate(typeof(TextBlock));
			// The display binding gets StringFormat plus the date converter from CreateBinding;
			// the model width becomes a minimum width, not a fixed one.
			FrameworkElementFactory textBlock = new FrameworkElementFactory(typeof(TextBlock));
			textBlock.SetBinding(TextBlock.TextProperty, CreateBinding(valGridColumnModel, true));
			textBlock.SetValue(FrameworkElement.MinWidthProperty, valGridColumnModel.Width);
			textBlock.SetValue(FrameworkElement.StyleProperty, DefaultTextColumnStyle(valGridColumnModel, false));

			cellTemplate.VisualTree = textBlock;
			result.CellTemplate = cellTemplate;

			//cell edit template
			DataTemplate cellEditTemplate = new DataTemplate(typeof(DatePicker));
			FrameworkElementFactory datePicker = new FrameworkElementFactory(typeof(DatePicker));
			// No string format here, so SelectedDate binds to the raw source value.
			datePicker.SetBinding(DatePicker.SelectedDateProperty, CreateBinding(valGridColumnModel, false));
			datePicker.SetValue(FrameworkElement.MinWidthProperty, valGridColumnModel.Width);

			cellEditTemplate.VisualTree = datePicker;
			result.CellEditingTemplate = cellEditTemplate;

			return result;
		}

		/// <summary>
		/// Lookup column: shows formatted text with validation tooltips, and edits through a
		/// GSSeekConnection whose search command is read from the row item under
		/// ConnectionSearchCommandName.
		/// </summary>
		private DataGridColumn CreateDataGridConnectionColumn(LibGridColumModel valGridColumnModel)
		{
			DataGridTemplateColumn result = new DataGridTemplateColumn();

			//header
			result.SetValue(DataGridColumn.HeaderProperty, valGridColumnModel.Header);
			if (valGridColumnModel.MaxWidth > 0)
			{
				result.SetValue(DataGridColumn.MaxWidthProperty, valGridColumnModel.MaxWidth);
			}

			//cell template
			DataTemplate cellTemplate = new DataTemplate(typeof(TextBlock));
			FrameworkElementFactory textBlock = new FrameworkElementFactory(typeof(TextBlock));
			textBlock.SetBinding(TextBlock.TextProperty, CreateBinding(valGridColumnModel, true));
			textBlock.SetValue(FrameworkElement.MinWidthProperty, valGridColumnModel.Width);
			textBlock.SetValue(FrameworkElement.StyleProperty, DefaultTextColumnStyle(valGridColumnModel, true));

			cellTemplate.VisualTree = textBlock;
			result.CellTemplate = cellTemplate;

			//cell edit template
			DataTemplate cellEditTemplate = new DataTemplate(typeof(GSSeekConnection));
			FrameworkElementFactory seekConnection = new FrameworkElementFactory(typeof(GSSeekConnection));
			seekConnection.SetBinding(GSSeekConnection.SearchCommandProperty, new Binding(valGridColumnModel.ConnectionSearchCommandName));
			// This value binding is made directly rather than through CreateBinding: it is always
			// two-way, updates on every change and sets no validation flags.
			seekConnection.SetBinding(GSSeekConnection.ConnectionValueProperty, new Binding(valGridColumnModel.DisplayMemberPath) { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
			seekConnection.SetValue(FrameworkElement.MinWidthProperty, valGridColumnModel.Width);
			seekConnection.SetValue(FrameworkElement.MarginProperty, new Thickness(0));
			// The editor's execute-search button is hidden inside the cell.
			seekConnection.SetValue(GSSeekConnection.IsVisibleExecuteSearchButtonProperty, false);

			if (valGridColumnModel.MaxLength > 0)
			{
				seekConnection.SetValue(GSSeekConnection.MaxLengthProperty, valGridColumnModel.MaxLength);
			}

			cellEditTemplate.VisualTree = seekConnection;
			result.CellEditingTemplate = cellEditTemplate;

			return result;
		}

		/// <summary>
		/// Picks the combo box or check box form from UseComboBoxYesNoForBooleans at build time.
		/// Both forms receive the model's MaxWidth when it is positive.
		/// </summary>
		private DataGridColumn CreateDataGridYesNoColumn(LibGridColumModel valGridColumnModel)
		{
			DataGridColumn result = null;

			if (UseComboBoxYesNoForBooleans == true)
			{
				result = new DataGridComboBoxColumn
										{
											Header = valGridColumnModel.Header,
											Width = valGridColumnModel.Width,
											SelectedItemBinding = CreateBinding(valGridColumnModel, false),
											IsReadOnly = valGridColumnModel.IsReadOnly
					
										};

				// The two offered items are fixed strings; the selected-item binding carries the
				// YesNo converter that CreateBinding adds.
				BindingOperations.SetBinding(result, DataGridComboBoxColumn.ItemsSourceProperty, new Binding() { Source = new string[] { "Si", "No" } });
			}
			else
			{
				// The check box form has no editing template, so the check box in the display
				// template is what the user clicks.
				DataGridTemplateColumn cellTemplateColum = new DataGridTemplateColumn();

				//header
				cellTemplateColum.SetValue(DataGridColumn.HeaderProperty, valGridColumnModel.Header);

				//cell template
				DataTemplate cellTemplate = new DataTemplate(typeof(CheckBox));
				FrameworkElementFactory checkBox = new FrameworkElementFactory(typeof(CheckBox));
				// Binds IsChecked directly without a converter, so the source property is used
				// as-is.
				checkBox.SetBinding(CheckBox.IsCheckedProperty, new Binding(valGridColumnModel.DisplayMemberPath) { UpdateSourceTrigger = this.UpdateSourceTrigger });
				checkBox.SetValue(FrameworkElement.WidthProperty, valGridColumnModel.Width);
				checkBox.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
				// Read-only columns show a disabled check box, because this column has no
				// begin-edit step that could block the change.
				checkBox.SetValue(UIElement.IsEnabledProperty, !valGridColumnModel.IsReadOnly);

				cellTemplate.VisualTree = checkBox;
				cellTemplateColum.CellTemplate = cellTemplate;
				result = cellTemplateColum;
			}

			if (valGridColumnModel.MaxWidth > 0)
			{
				result.SetValue(DataGridColumn.MaxWidthProperty, valGridColumnModel.MaxWidth);
			}

			return result;
		}

		/// <summary>
		/// Each cell holds a button showing "..." whose Command is read from the row item under
		/// EditButtonCommandName.
		/// </summary>
		private DataGridColumn CreateDataGridEditButtonColumn()
		{
			DataGridTemplateColumn result = new DataGridTemplateColumn();

			//header
			result.SetValue(DataGridColumn.HeaderProperty, "Editar");
			result.SetValue(DataGridColumn.MaxWidthProperty, 200.0);

			//cell template
			DataTemplate cellTemplate = new DataTemplate(typeof(Button));
			FrameworkElementFactory button = new FrameworkElementFactory(typeof(Button));
			button.SetBinding(Button.CommandProperty, new Binding(this.EditButtonCommandName));
			button.SetValue(ContentControl.ContentProperty, "...");

			cellTemplate.VisualTree = button;
			result.CellTemplate = cellTemplate;

			return result;
		}

		/// <summary>
		/// Numeric column: shows formatted text and edits through GSNumericBoxWpf. Each of the four
		/// numeric column types maps to the matching input data type of the box.
		/// </summary>
		private DataGridColumn CreateDataGridNumericColumn(LibGridColumModel valGridColumnModel)
		{
			DataGridTemplateColumn cellTemplateColum = new DataGridTemplateColumn();

			//header
			cellTemplateColum.SetValue(DataGridColumn.HeaderProperty, valGridColumnModel.Header);
			if (valGridColumnModel.MaxWidth > 0)
			{
				cellTemplateColum.SetValue(DataGridColumn.MaxWidthProperty, valGridColumnModel.MaxWidth);
			}

			//cell template
			DataTemplate cellTemplate = new DataTemplate(typeof(TextBlock));
			FrameworkElementFactory textBlock = new FrameworkElementFactory(typeof(TextBlock));
			textBlock.SetBinding(TextBlock.TextProperty, CreateBinding(valGridColumnModel, true));
			textBlock.SetValue(FrameworkElement.MinWidthProperty, valGridColumnModel.Width);
			// Decimal columns get right-aligned display text from DefaultTextColumnStyle; the
			// other numeric types keep default alignment.
			textBlock.SetValue(FrameworkElement.StyleProperty, DefaultTextColumnStyle(valGridColumnModel, false));

			cellTemplate.VisualTree = textBlock;
			cellTemplateColum.CellTemplate = cellTemplate;

			//cell edit template
			DataTemplate cellEditTemplate = new DataTemplate(typeof(GSNumericBoxWpf));
			FrameworkElementFactory numericBox = new FrameworkElementFactory(typeof(GSNumericBoxWpf));
			numericBox.SetBinding(GSNumericBoxWpf.ValueProperty, CreateBinding(valGridColumnModel, false));
			numericBox.SetValue(FrameworkElement.MinWidthProperty, valGridColumnModel.Width);

			if (valGridColumnModel.Type == eGridColumType.Integer)
			{
				numericBox.SetValue(GSNumericBoxWpf.InputDataTypeProperty, GSNumericBoxWpf.eInputDataType.Integer);
			}
			else if (valGridColumnModel.Type == eGridColumType.ULInt)
			{
				numericBox.SetValue(GSNumericBoxWpf.InputDataTypeProperty, GSNumericBoxWpf.eInputDataType.UInteger);
			}
			else if (valGridColumnModel.Type == eGridColumType.Decimal)
			{
				numericBox.SetValue(GSNumericBoxWpf.InputDataTypeProperty, GSNumericBoxWpf.eInputDataType.Decimal);
			}
			else if (valGridColumnModel.Type == eGridColumType.UDecimal)
			{
				numericBox.SetValue(GSNumericBoxWpf.InputDataTypeProperty, GSNumericBoxWpf.eInputDataType.UDecimal);
			}


			cellEditTemplate.VisualTree = numericBox;
			cellTemplateColum.CellEditingTemplate = cellEditTemplate;

			return cellTemplateColum;
		}

		/// <summary>
		/// Display-only column with no editing template, so neither the keyboard handler nor the
		/// width listener acts on it.
		/// </summary>
		private DataGridColumn CreateDataGridImageColumn(LibGridColumModel valGridColumnModel)
		{
			DataGridTemplateColumn result = new DataGridTemplateColumn();

			//header
			result.SetValue(DataGridColumn.HeaderProperty, valGridColumnModel.Header);
			if (valGridColumnModel.MaxWidth > 0)
			{
				result.SetValue(DataGridColumn.MaxWidthProperty, valGridColumnModel.MaxWidth);
			}

			//cell template
			DataTemplate cellTemplate = new DataTemplate(typeof(TextBlock));
			FrameworkElementFactory image = new FrameworkElementFactory(typeof(Image));
			// The image source comes from the row property through LibUriToBitmapConverter.
			image.SetBinding(Image.SourceProperty, new Binding(valGridColumnModel.DisplayMemberPath) {Converter = new LibUriToBitmapConverter() });
			image.SetValue(FrameworkElement.MinWidthProperty, valGridColumnModel.Width);

			cellTemplate.VisualTree = image;
			result.CellTemplate = cellTemplate;

			return result;
		}

		#endregion

		#region métodos privados

		/// <summary>
		/// Builds the cell binding on DisplayMemberPath. The flag adds the model's StringFormat,
		/// plus the date converter for Date columns. YesNo columns always get the Si/No converter.
		/// Validation and update-trigger settings are added only when both grid and column are
		/// editable.
		/// </summary>
		private Binding CreateBinding( LibGridColumModel valGridColumnModel, bool valSetStringFormat)
		{
			Binding result = new Binding(valGridColumnModel.DisplayMemberPath);

			if (valSetStringFormat == true)
			{
				result.StringFormat = valGridColumnModel.BindingStringFormat;

				// Only the formatted display binding of a date column gets this converter; the
				// DatePicker editor binding does not.
				if (valGridColumnModel.Type == eGridColumType.Date)
				{
					result.Converter = new LibDateTimeConverter(valGridColumnModel.BindingStringFormat);
				}
			}

			if (valGridColumnModel.Type == eGridColumType.YesNo)
			{
				result.Converter = new LibBoolToSNConverter() { UseCompleteSiNo = true };
			}

			// Example: grid editable but column read-only leaves a plain binding with the default
			// trigger and no validation notifications.
			if (this.IsReadOnly == false && valGridColumnModel.IsReadOnly == false)
			{
				result.NotifyOnValidationError = true;
				result.ValidatesOnDataErrors = true;
				result.ValidatesOnExceptions = true;
				result.UpdateSourceTrigger = this.UpdateSourceTrigger;
				result.NotifyOnSourceUpdated = true;
                result.NotifyOnTargetUpdated = true;
			}

			return result;
		}

		/// <summary>
		/// Writes index + 1 into every realised row header, so the first row shows 1. Rows without
		/// a generated container, such as virtualised rows, return null and are skipped.
		/// </summary>
		private void RefreshDataGridRowNumbers(object sender)
		{
			DataGrid dataGrid = sender as DataGrid;
			if (dataGrid == null)
			{
				return;
			}

			foreach (object currRow in dataGrid.Items)
			{
				// ContainerFromItem returns null for rows that are not realised, hence the null
				// check below.
				DataGridRow dgr = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromItem(currRow);
				if (dgr != null)
				{
					dgr.Header = dgr.GetIndex() + 1;
				}
			}

		}

		/// <summary>
		/// Returns false when the user answers No. Otherwise, with a command set, the result is
		/// CanExecute on the selected item. With no question asked and no command set it returns
		/// true.
		/// </summary>
		bool CanDeleteSelectedItem()
		{
			bool canDelete = true;
			bool resultAsk = true;

			if (AskBeforeDeleteSelectedItem == true)
			{
				resultAsk = LibMessages.MessageBox.YesNo(this, this.AskBeforeDeleteMessage, this.AskBeforeDeleteTitle);
			}

			if (resultAsk == true )
			{
				if (this.DeleteSelectedDetailCommand != null)
				{
					canDelete = this.DeleteSelectedDetailCommand.CanExecute(SelectedItem);
				}
			}else
			{
				canDelete = false;
			}

			return canDelete;
		}

		/// <summary>
		/// In an editable grid, a read-only row, column or cell marks the command handled and skips
		/// the base, so the cell never enters edit mode. The checks run in that order and the first
		/// hit ends the method. A read-only grid goes straight to the base.
		/// </summary>
		protected override void OnExecutedBeginEdit(ExecutedRoutedEventArgs e)
		{

			if (this.IsReadOnly == false)
			{
				if (CurrentRowIsReadOnly() == true)
				{
					e.Handled = true;
					return;
				}

				if (CurrentColumnIsReadOnly() == true)
				{
					e.Handled = true;
					return;
				}

				if (CurrentCellIsReadOnly() == true)
				{
					e.Handled = true;
					return;
				}

			}
			
			base.OnExecutedBeginEdit(e);
		}

		/// <summary>
		/// Only items that implement IReadOnlyObject can lock their row; the check uses
		/// SelectedItem.
		/// </summary>
		private bool CurrentRowIsReadOnly()
		{
			IReadOnlyObject selectedItemReadOnly = SelectedItem as IReadOnlyObject;
			if ( selectedItemReadOnly != null && selectedItemReadOnly.IsReadOnly)
			{
				return true;
			}

			return false;
		}

		private bool CurrentColumnIsReadOnly()
		{
			LibGridColumModel currentColumn = GetCurrentColumnModel();
			if ( currentColumn != null && currentColumn.IsReadOnly)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Reads the property named by the column's ConditionalPropertyIsReadOnly from the selected
		/// item by reflection. Only a boxed bool counts, and its value decides; null or any other
		/// type means editable.
		/// </summary>
		private bool CurrentCellIsReadOnly()
		{
			
			LibGridColumModel currentColumn = GetCurrentColumnModel();
			if (currentColumn != null && string.IsNullOrWhiteSpace(currentColumn.ConditionalPropertyIsReadOnly) == false)
			{
				object conditionalValue = LibReflection.GetPropertyValue(SelectedItem, currentColumn.ConditionalPropertyIsReadOnly);
				if ( conditionalValue != null && conditionalValue.GetType() == typeof(bool))
				{
					bool result = LibConvert.ToBool(conditionalValue);
					return result;
				}
			}
			return false;
		}

		/// <summary>
		/// Maps the current column's position in Columns to the ColumnsMap entries shown in the list.
		/// Example: position 2 with five listed entries returns listed entry 2; position 5 with five
		/// listed entries, such as the edit button column, returns null.
		/// </summary>
		private LibGridColumModel GetCurrentColumnModel()
		{
			LibGridColumModel currentColumn = null;

			if (ColumnsMap != null && ColumnsMap.Count > 0 && Columns.Count > 0 && CurrentColumn != null)
			{
				int index = Columns.IndexOf(CurrentColumn);
				List<LibGridColumModel> listed = ColumnsMap.Where(c => c.IsForList).ToList();
				if (index > -1 && index < listed.Count)
				{
					currentColumn = listed[index];
				}
			}
			return currentColumn;
		}

		/// <summary>
		/// Builds the TextBlock display style. Text always wraps; editable cells can get a tooltip
		/// with the first validation error; gray text is added for conditionally read-only cells
		/// and read-only columns when SetDisabledStyleWhenIsReadOnly is on; Decimal text is
		/// right-aligned.
		/// </summary>
		Style DefaultTextColumnStyle(LibGridColumModel valGridColumnModel, bool valValidationErrorsToolTips)
		{
			Style result = new Style(typeof(TextBlock));

			result.Setters.Add(new Setter(TextBlock.TextWrappingProperty, TextWrapping.Wrap));

			if (valValidationErrorsToolTips == true && this.IsReadOnly == false && valGridColumnModel.IsReadOnly == false)
			{
				Trigger trigger1 = new Trigger()
				{
					Property = Validation.HasErrorProperty,
					Value = true,
				};

				// The tooltip binds to the element's own first validation error, so it appears
				// only while Validation.HasError is true.
				trigger1.Setters.Add(new Setter(FrameworkElement.ToolTipProperty, new Binding(path: "(Validation.Errors)[0].ErrorContent") { RelativeSource = RelativeSource.Self }));

				result.Triggers.Add(trigger1);
			}

			// The data trigger resolves the conditional property on the row item, so the gray text
			// follows that item's value as it changes.
			if (string.IsNullOrWhiteSpace(valGridColumnModel.ConditionalPropertyIsReadOnly) == false && SetDisabledStyleWhenIsReadOnly == true)
			{
				DataTrigger control1Conditional = new DataTrigger()
				{
					Binding = new Binding(valGridColumnModel.ConditionalPropertyIsReadOnly),
					Value = true,
				};
				control1Conditional.Setters.Add(new Setter(TextBlock.ForegroundProperty, SystemColors.GrayTextBrush));
				result.Triggers.Add(control1Conditional);
			}

			if (valGridColumnModel.Type == eGridColumType.Decimal)
			{
				result.Setters.Add(new Setter(TextBlock.TextAlignmentProperty, TextAlignment.Right));
			}

			if (valGridColumnModel.IsReadOnly == true && SetDisabledStyleWhenIsReadOnly == true)
			{
				result.Setters.Add(new Setter(TextBlock.ForegroundProperty, SystemColors.GrayTextBrush));
			}
			
			return result;
		}

		/// <summary>
		/// The row style is prepared before the base applies the template. The grid-wide gray text
		/// is set only for grids that are read-only when the template is applied.
		/// </summary>
		public override void OnApplyTemplate()
		{
			OnApplyDefaultRowStyle();

			base.OnApplyTemplate();

			if (IsReadOnly == true && SetDisabledStyleWhenIsReadOnly == true)
			{
				this.Foreground = SystemColors.GrayTextBrush;
			}
		}

		/// <summary>
		/// Guarantees RowStyle is not null. With SetDisabledStyleWhenIsReadOnly on, RowStyle is
		/// replaced by a new style whose trigger grays rows whose item has an IsReadOnly property
		/// equal to true.
		/// </summary>
		private void OnApplyDefaultRowStyle()
		{
			if(this.RowStyle == null)
			{
				this.RowStyle = new Style(typeof(DataGridRow));
			}

			if(this.SetDisabledStyleWhenIsReadOnly == true)
			{
				this.RowStyle = new Style(typeof(DataGridRow));
				DataTrigger control1Conditional = new DataTrigger()
				{
					Binding = new Binding("IsReadOnly"),
					Value = true,
				};
				control1Conditional.Setters.Add(new Setter(TextBlock.ForegroundProperty, SystemColors.GrayTextBrush));

				this.RowStyle.Triggers.Add(control1Conditional);
			}
		}

		/// <summary>
		/// Watches ActualWidth only on template columns, because only their editors need resizing
		/// when the user drags a column border.
		/// </summary>
		private void AddColumnWidthChangedListeners()
		{
			if (Columns != null && Columns.Count > 0)
			{
				PropertyDescriptor actualWidthPropertyDescriptor = DependencyPropertyDescriptor.FromProperty(DataGridColumn.ActualWidthProperty, typeof(DataGridColumn));

				foreach (DataGridColumn currColumn in Columns)
				{
					if (currColumn is DataGridTemplateColumn)
					{
						actualWidthPropertyDescriptor.AddValueChanged(currColumn, ColumnWidthPropertyChanged);
					}
				}
			}
		}

		private void RemoveColumnWidthChangedListeners()
		{
			PropertyDescriptor actualWidthPropertyDescriptor = DependencyPropertyDescriptor.FromProperty(DataGridColumn.ActualWidthProperty, typeof(DataGridColumn));

			foreach (DataGridColumn currColumn in Columns)
			{
				if (currColumn is DataGridTemplateColumn)
				{
					actualWidthPropertyDescriptor.RemoveValueChanged(currColumn, ColumnWidthPropertyChanged);
				}
			}
		}

		/// <summary>
		/// Makes the current row's editor track the column width. Changes that arrive while the
		/// mouse is not captured inside the grid are ignored.
		/// </summary>
		private void ColumnWidthPropertyChanged(object sender, EventArgs e)
		{
			try
			{
				if (IsMouseCaptureWithin == false)
				{
					//propiedad que se produce tb durante la inicializacion de las columnas
					return;
				}

				DataGridTemplateColumn templateColumn = sender as DataGridTemplateColumn;

				// Only columns with an editing template have an editor to resize; the editor found
				// is the first FrameworkElement inside the current item's cell content.
				if (templateColumn != null && templateColumn.CellEditingTemplate != null)
				{
					DataGridColumn column = templateColumn as DataGridColumn;
					if (column != null && CurrentItem != null)
					{
						ContentPresenter cell = column.GetCellContent(CurrentItem) as ContentPresenter;
						if (cell != null)
						{
							FrameworkElement editorControl = FindVisualChild<FrameworkElement>(cell);
							if (editorControl != null)
							{
								// Setting MinWidth to the column's actual width makes the editor
								// stretch to the new column width.
								editorControl.SetValue(FrameworkElement.MinWidthProperty, column.ActualWidth);
							}
						}
					}
				}
			}
			catch (Exception)
			{
				//trycath pq da error al eliminar registros
			}
		}

		/// <summary>
		/// Depth-first, pre-order search that returns the first descendant of type T, checking each
		/// child before that child's own children. Returns null when nothing matches or the root is
		/// null.
		/// </summary>
		static T FindVisualChild<T>(DependencyObject depObj) where T : DependencyObject
		{
			if (depObj != null)
			{
				for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
				{
					DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
					if (child != null && child is T)
						return (T)child;

					T childItem = FindVisualChild<T>(child);
					if (childItem != null) return childItem;
				}
			}
			return null;
		}

		/// <summary>
		/// Adds a MaxLength setter only for Text columns with a positive MaxLength; otherwise the
		/// returned style is empty.
		/// </summary>
		Style DefaultEditTextColumnStyle(LibGridColumModel valGridColumnModel)
		{
			Style result = new Style(typeof(TextBox));

			if (valGridColumnModel.Type == eGridColumType.Text && valGridColumnModel.MaxLength > 0)
			{
				result.Setters.Add(new Setter(TextBox.MaxLengthProperty, valGridColumnModel.MaxLength));
			}

			return result;
		}

		TextAlignment ToTextAlignment(eTextAlignment valTextAlignment)
		{
			switch (valTextAlignment)
			{
				case eTextAlignment.Center: return TextAlignment.Center;
				case eTextAlignment.Justify: return TextAlignment.Justify;
				case eTextAlignment.Left: return TextAlignment.Left;
				case eTextAlignment.Right: return TextAlignment.Right;
				// Any value not listed above maps to Left.
				default :return TextAlignment.Left;
			}
		}

		#endregion


	}
}
