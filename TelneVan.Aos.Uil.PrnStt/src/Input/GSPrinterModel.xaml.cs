/*
 * Edits one printer model record. InitializeControl stores the record, its view model and the
 * action, locks fields when browsing or deleting, and copies the record into two text boxes, a
 * checkbox and a grid of printer codes. SetNavigatorValuesFromForm copies the text boxes and the
 * checkbox back into the same stored record, so it depends on InitializeControl having run first.
 * While the code grid is edited, each cell must hold an empty value or a non-negative number of at
 * most two characters. Any other entry is rejected, reported in an alert and blanked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Syncfusion.Windows.Controls.Grid;
using TelneVan.Aos.Ccl.PrnStt;
using TelneVan.Aos.Base;
using TelneVan.Aos.Catching;
using TelneVan.Aos.UI.Wpf;
using System.Text;

namespace TelneVan.Aos.Uil.PrnStt.Input {
	/// <summary>
	/// Interaction logic for GSPrinterModel.xaml
	/// </summary>
	internal partial class GSPrinterModel : UserControl {
		bool _CancelValidations;
		internal bool CancelValidations {
			get { return this._CancelValidations; }
			set { this._CancelValidations = value; }
		}
		internal eAccionSR _Action;
		internal eAccionSR Action {
			get { return this._Action; }
			set { this._Action = value; }
		}
		internal string _ExtendedAction;
		internal string ExtendedAction {
			get { return this._ExtendedAction; }
			set { this._ExtendedAction = value; }
		}
		internal string _Title;
		internal string Title {
			get { return this._Title; }
			private set { this._Title = value; }
		}
		/// <summary>
		/// The record that both copy directions read and write. It stays null until
		/// InitializeControl sets it.
		/// </summary>
		PrinterModel _CurrentInstance;
		internal PrinterModel CurrentInstance {
			get { return this._CurrentInstance; }
			set { this._CurrentInstance = value; }
		}
		ILibView _CurrentModel;
		internal ILibView CurrentModel {
			get { return this._CurrentModel; }
			set { this._CurrentModel = value; }
		}		
		public GSPrinterModel() {
			InitializeComponent();
			InitializeEvents();
		}

		#region Funcionales
		string RequiredFields() {
			string result = "";
			return result;
		}

		#region Interfaz
		internal void ClearControl() {
			LibApiAwp.ClearInputControls(this.gwMain.Children);
		}

		internal void DisableControl() {
			LibApiAwp.DisableInputControls(this.gwMain.Children);
		}

		/// <summary>
		/// The direct cast throws InvalidCastException unless initInstance is a PrinterModel. The
		/// method reports true in every case. The Model text box is enabled only while inserting,
		/// so in every other action the model name cannot be edited.
		/// </summary>
		internal bool InitializeControl(object initInstance, ILibView initModel, eAccionSR initAction, string initExtendedAction) {
			bool bControlInicializado = true;
			_CurrentInstance = (PrinterModel)initInstance;
			_CurrentModel = initModel;
			this.Title = initModel.MessageName;
			this.Action = initAction;
			this.ExtendedAction = initExtendedAction;
			LibApiAwp.DisableAllFieldsIfActionIn(this.gwMain.Children, (int)this.Action,
				new int[] { (int)eAccionSR.Browsing, (int)eAccionSR.Deleting });
			// For an insert, the record is cleared and bound first, and only then does the view
			// model set up its detail rows. That second step casts initModel to
			// LibPrinterModelIpl, so any other ILibView fails here.
			if (this.Action == eAccionSR.Inserting) {
				SetFormValuesFromNavigator(true);
				((LibPrinterModelIpl)initModel).InitDetailForInsert();
			} else {
				SetFormValuesFromNavigator(false);
			}
			LibApiAwp.EnableControl(txtModel, Action == eAccionSR.Inserting);
			SetLookAndFeelForCurrentRecord();
			return bControlInicializado;
		}

		void SetLookAndFeelForCurrentRecord() {
			// The code grid is editable while inserting and while modifying.
			bool isEditing = Action == eAccionSR.Modifying || Action == eAccionSR.Inserting;
			grdPrinterCode.AllowEdit = isEditing;
		}

		/// <summary>
		/// Writes the text boxes and the checkbox back to the record; the grid's rows are not
		/// touched here. IsChecked.Value throws InvalidOperationException if the checkbox is left
		/// in its null (indeterminate) state.
		/// </summary>
		internal void SetNavigatorValuesFromForm() {
			#region Bindings automáticos
			_CurrentInstance.Model = txtModel.Text;
			_CurrentInstance.AppliesFor = txtAppliesFor.Text;
			_CurrentInstance.CanPrintInTextModeAsBool = chkCanPrintInTextMode.IsChecked.Value;
			#endregion Bindings automáticos
		}

		/// <summary>
		/// When valClearRecord is true, the view model resets the record before anything is read
		/// from it. ClearControl then wipes the previous values from the inputs before the new ones
		/// are written. The grid takes the record's DetailPrinterCode collection as its source.
		/// </summary>
		internal void SetFormValuesFromNavigator(bool valClearRecord) {
			if (valClearRecord) {
				_CurrentModel.Clear(_CurrentInstance);
			}
			ClearControl();
			#region Bindings automáticos
			txtModel.Text = _CurrentInstance.Model;
			txtAppliesFor.Text = _CurrentInstance.AppliesFor;
			chkCanPrintInTextMode.IsChecked = _CurrentInstance.CanPrintInTextModeAsBool;
			#endregion
			grdPrinterCode.ItemsSource = _CurrentInstance.DetailPrinterCode;
			RealizaLosCalculos();
		}

		void InitializeEvents() {
		}

		void RealizaLosCalculos() {
		}

		/// <summary>
		/// Cancelling the validation keeps the bad value from being committed. After the alert, the
		/// cell text is set to empty, which passes IsValidCodigo on the next check.
		/// CyretraException is shown under the form title. AccessViolationException is rethrown,
		/// and any other exception is shown generically.
		/// </summary>
		private void grdPrinterCode_CurrentCellValidating(object sender, Syncfusion.Windows.Controls.Grid.CurrentCellValidatingEventArgs args) {
			try {
				StringBuilder errorInfo = new StringBuilder();
				GridDataControl grid = sender as GridDataControl;
				if(grid != null) {
					string currentCellValue = GetCurrentCellValue(grid);
					args.Cancel = !IsValidCodigo(currentCellValue, ref errorInfo);
					if(args.Cancel) {
						LibNotifier.Alert(null, errorInfo.ToString(), "Validando Código de Impresora");
						SetCurrentCellValue(grid, string.Empty);
					}
				}
			} catch (CyretraException ex) {
				LibExceptionDisplay.Show(ex, this.Title);
			} catch (Exception ex) {
				if (ex is AccessViolationException)
					throw;
				LibExceptionDisplay.Show(ex);
			}
		}

		/// <summary>
		/// Reads the text currently typed in the cell editor. If the grid, its model, the current
		/// cell or its renderer is null, it returns an empty string.
		/// </summary>
		private string GetCurrentCellValue(GridDataControl valGrid) {
			string result = string.Empty;
			if(valGrid != null && valGrid.Model != null && valGrid.Model.Grid.CurrentCell != null && valGrid.Model.Grid.CurrentCell.Renderer != null) {
				result = valGrid.Model.Grid.CurrentCell.Renderer.ControlText;
			}
			return result;
		}

		private void SetCurrentCellValue(GridDataControl valGrid, string value) {
			if (valGrid != null && valGrid.Model != null && valGrid.Model.Grid.CurrentCell != null && valGrid.Model.Grid.CurrentCell.Renderer != null) {
				valGrid.Model.Grid.CurrentCell.Renderer.ControlText = value;
			}
		}

		/// <summary>
		/// Values that LibString.IsNullOrEmpty treats as empty are accepted. Examples: "7" and "99"
		/// pass. "100" fails the length test. "-1" parses but fails the &gt;= 0 test. " 5" and "+5"
		/// parse to 5 with a length of 2, so they pass. A null builder is replaced with a new one,
		/// and each error is appended to any text already in the builder.
		/// </summary>
		private bool IsValidCodigo(string valCodigo, ref StringBuilder valErrorInfo) {
			bool result = true;
			if (valErrorInfo == null) {
				valErrorInfo = new StringBuilder();
			}
			if (!LibString.IsNullOrEmpty(valCodigo, true)) {
				int codigoTmp = 0;
				result = int.TryParse(valCodigo, out codigoTmp);
				result &= valCodigo.Length <= 2 && valCodigo.Length > 0 && codigoTmp >= 0;
				if (!result) {
					valErrorInfo.AppendLine(string.Format("El valor '{0}' es inválido, se esperaba un valor numérico entre 0 y 99.", valCodigo));
				}
			}
			return result;
		}
		#endregion
		#endregion
	}
}
