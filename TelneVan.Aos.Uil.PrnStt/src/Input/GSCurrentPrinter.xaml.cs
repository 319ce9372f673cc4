/*
 * A user control that edits a CurrentPrinter record: the machine, a printer picked from the
 * installed printers, and a printer model. InitializeControl must be called before any transfer
 * between form and record, because it stores the record and model those transfers use. It disables
 * fields for display and delete, clears the record on insert, and copies the record into the
 * controls. SetNavigatorValuesFromForm copies the controls back into the record. Validating the
 * model text box opens a model chooser filtered by the typed text and fills the model and
 * applies-for fields, or cancels the event if nothing is chosen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.ComponentModel;
using System.Collections;
using System.Data;
using System.Xml;

using TelneVan.Aos.Base;
using TelneVan.Aos.Base.Report;
using TelneVan.Aos.Catching;
using TelneVan.Aos.UI.Wpf;
using TelneVan.Aos.UI.WpfControls;
using TelneVan.Aos.Ccl.PrnStt;

namespace TelneVan.Aos.Uil.PrnStt.Input {
	/// <summary>
	/// Interaction logic for GSCurrentPrinter.xaml
	/// </summary>
	internal partial class GSCurrentPrinter : UserControl {
		/// <summary>
		/// When true, the model text box's validating handler returns at once and does no lookup.
		/// </summary>
		private bool _CancelValidations = false;
		internal bool CancelValidations {
			get { return _CancelValidations; }
			set { _CancelValidations = value; }
		}

		internal eAccionSR _Action;
		internal eAccionSR Action {
			get { return _Action; }
			set { _Action = value; }
		}

		internal string _ExtendedAction;
		internal string ExtendedAction {
			get { return _ExtendedAction; }
			set { _ExtendedAction = value; }
		}

		internal string _Title;
		internal string Title {
			get { return _Title; }
			private set { _Title = value; }
		}

		private CurrentPrinter _CurrentInstance;
		internal CurrentPrinter CurrentInstance {
			get { return _CurrentInstance; }
			set { _CurrentInstance = value; }
		}

		private ILibView _CurrentModel;
		internal ILibView CurrentModel {
			get { return _CurrentModel; }
			set { _CurrentModel = value; }
		}

		#region Constructors
		public GSCurrentPrinter() {
			InitializeComponent();
			InitializeEvents();
			// The combo is filled and the system default printer preselected here;
			// SetFormValuesFromNavigator later selects the record's own printer name instead.
			FillComboBoxPrinterName();
			lblInfoChoosePrinter.Text = "Los códigos de impresión del modelo de impresora que usted seleccione en este apartado serán los utilizados por este equipo cada vez que se "
									  + "vaya a imprimir una planilla  o cualquier otro informe con extensión \".ID\" que se haya distribuido junto con su ejecutable.";
		}
		#endregion

		#region Static Methods
		private string RequiredFields() {
			return "Nombre de la Impresora" ;
		}
		#endregion

		internal void ClearControl() {
			LibApiAwp.ClearInputControls(gwMain.Children);
		}

		internal void DisableControl() {
			LibApiAwp.DisableInputControls(gwMain.Children);
		}

		/// <summary>
		/// initInstance must be a CurrentPrinter, or the cast throws. retValue never changes, so
		/// the method always returns true.
		/// </summary>
		internal bool InitializeControl(object initInstance, ILibView initModel, eAccionSR initAction, string initExtendedAction) {
			bool retValue = true;

			_CurrentInstance = (CurrentPrinter)initInstance;
			_CurrentModel = initModel;
			Title = initModel.MessageName;
			Action = initAction;
			ExtendedAction = initExtendedAction;
			// Display and delete actions leave every field read-only.
			LibApiAwp.DisableAllFieldsIfActionIn(gwMain.Children, (int)_Action, new int[] { (int)eAccionSR.Desplegar, (int)eAccionSR.Eliminar });

			// Only insert clears the record before it is shown; the other actions show its stored
			// values.
			if (Action == eAccionSR.Insertar) {
				SetFormValuesFromNavigator(true);
			} else {
				SetFormValuesFromNavigator(false);
			}
			SetLookAndFeelForCurrentRecord();
			
			return retValue;
		}

		private void SetLookAndFeelForCurrentRecord() {
			switch (Action) {
				case eAccionSR.Insertar:
					break;
			}
		}

		/// <summary>
		/// MachineName is always taken from the running machine, not from any control.
		/// </summary>
		internal void SetNavigatorValuesFromForm() {
			_CurrentInstance.MachineName = LibApp.MachineName();
			_CurrentInstance.PrinterName = cmbPrinterName.SelectedItemToDbValue();
			_CurrentInstance.PrinterModel = txtPrinterModel.Text;
		}

		/// <summary>
		/// Steps run in order: optionally clear the record, clear the controls, then fill them. The
		/// applies-for text comes from a fresh model lookup by name and uses only the first match;
		/// with no match it stays empty.
		/// </summary>
		internal void SetFormValuesFromNavigator(bool valClearRecord) {
			if (valClearRecord) { 
				_CurrentModel.Clear(_CurrentInstance);
			}

			ClearControl();

			cmbPrinterName.SelectItem(_CurrentInstance.PrinterName);
			txtPrinterModel.Text = _CurrentInstance.PrinterModel;
			LibPrinterModelIpl printerModelInstance = new LibPrinterModelIpl(_CurrentInstance.PrinterModel);
			if (printerModelInstance.ListPrinterModel != null && printerModelInstance.ListPrinterModel.Count > 0) {
				lneAppliesForPrinters.Text = printerModelInstance.ListPrinterModel[0].AppliesFor;
			}
			RealizaLosCalculos();
		}

		#region Initialize Events
		private void InitializeEvents() {
			txtPrinterModel.Validating += new System.ComponentModel.CancelEventHandler(txtPrinterModel_Validating);
		}
		#endregion

		void txtPrinterModel_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
			try {
				if (CancelValidations) {
					return;
				}

				// An empty model becomes "*", so the filter never carries an empty model value.
				if (LibString.Len(txtPrinterModel.Text)== 0){
					txtPrinterModel.Text ="*";
				}

				// Applies-for is cleared first, so a cancelled or failed choice does not leave the
				// previous model's text.
				lneAppliesForPrinters.Text = string.Empty;
				string stringFilter;
				string valueFilter = "";

				#region StringFilter for Printer Model search

				LibSearch objectConfGeneral = new LibSearch();
				List<LibSearchDefaultValues> parameterDefaults = new List<LibSearchDefaultValues>();
				List<LibSearchDefaultValues> valueDefaults = new List<LibSearchDefaultValues>();

				// For the text "EPS" the filter is "Gv_PrinterModel_B1.Model=EPS" followed by the
				// column separator; the value filter stays empty.
				stringFilter = "Gv_PrinterModel_B1.Model="+txtPrinterModel.Text + LibText.ColumnSeparator();
					
				parameterDefaults = objectConfGeneral.CreateListOfParameter(stringFilter);
				valueDefaults = objectConfGeneral.CreateListOfParameter(valueFilter);
				#endregion

				XmlDocument resultdocument = new XmlDocument();
				// The chooser fills resultdocument, and the first row's Model and AppliesFor are
				// copied. If it returns false, the event is marked cancelled.
				if (LibPrinterModelList.ChoosePrinterModel(null, ref resultdocument, parameterDefaults, valueDefaults)) {
					LibXmlDataParse oParse=new LibXmlDataParse(resultdocument);
					txtPrinterModel.Text = oParse.GetString(0, "Model", "");
					lneAppliesForPrinters.Text = oParse.GetString(0, "AppliesFor", "");
				} else {
					e.Cancel=true;
				}
				
			} catch (CyretraException ex) {
				LibExceptionDisplay.Show(ex, Title);
			} catch (Exception ex) {
				if (ex is AccessViolationException)
					throw;
				LibExceptionDisplay.Show(ex);
			}
		}

		#region Calculations
		private void RealizaLosCalculos() {
			if (Action != eAccionSR.Desplegar) { 
				switch (Action) {
					case eAccionSR.Actualizar:
						break;
					case eAccionSR.Insertar:
						break;
				}
			}
		}
		
		/// <summary>
		/// Each installed printer name serves as both the shown text and the stored value, so
		/// SelectItem can match on the plain name.
		/// </summary>
		private void FillComboBoxPrinterName() {
			string[] printerArray = LibPrintDevices.ListNamesOfInstalledPrinters();
			if (printerArray != null && printerArray.Length > 0) {
				IEnumerable printersIEnumerable = printerArray.Select(n => new LibGSCmbGenericItem {
					Text = n,
					Value = n
				}).ToList();

				cmbPrinterName.Fill(printersIEnumerable, "Text", "Value");

				if (cmbPrinterName.HasItems) { 
					cmbPrinterName.SelectItem(LibPrintDevices.DefaultPrinter());
				}
			}
		}
		#endregion
	}
}
