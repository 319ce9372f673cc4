/*
 * Edits the graphic print settings record. The constructor fills three combo boxes from enum value
 * lists. InitializeControl binds the record and model, locks inputs for Consultar and Eliminar,
 * loads the values, and then hides three options when LibDefGen.IsProductDNA() is true.
 * SetNavigatorValuesFromForm writes the check boxes and combo selections back into the same
 * record. Validating handlers on the three combos check the typed text unless CancelValidations is
 * set, and they show errors to the user instead of letting them propagate.
 */
using System;
using System.Windows;
using TelneVan.Aos.Base;
using TelneVan.Aos.Catching;
using TelneVan.Aos.Ccl.PrnStt;
using TelneVan.Aos.UI.Wpf;
using TelneVan.Aos.DefGen;

namespace TelneVan.Aos.Uil.PrnStt.Input {
	partial class GSGraphPrnSettings : System.Windows.Controls.UserControl {

		#region Variables
		/// <summary>
		/// When true, all three Validating handlers return at once without checking the combo text.
		/// </summary>
		private bool _CancelValidations = false;
		internal eAccionSR _Action;
		internal string _ExtendedAction;
		internal string _Title;
		private GraphPrnSettings _CurrentInstance = null;
		private ILibView _CurrentModel = null;
		#endregion //Variables
		#region Properties
		internal bool CancelValidations { 
		get { return _CancelValidations; } 
		set { _CancelValidations = value; } 
		}
		internal eAccionSR Action {
			get { return _Action; }
			set { _Action = value; }
		}

		internal string ExtendedAction {
			get { return _ExtendedAction; }
			set { _ExtendedAction = value; }
		}
		internal string Title {
			get { return _Title; }
			private set { _Title = value; }
		}
		internal GraphPrnSettings CurrentInstance {
			get { return _CurrentInstance; }
			set { _CurrentInstance = value; }
		}
		internal ILibView CurrentModel {
			get { return _CurrentModel; }
			set { _CurrentModel = value; }
		}
		#endregion //Properties
		#region Constructors

		public GSGraphPrnSettings() {
			InitializeComponent();
			InitializeEvents();
			// The combos are filled only here, so SelectItem in the load path has items to match.
			cmbPrintQuality.Fill(LibEnumHelper.GetValuesInEnumeration(typeof(ePrintQuality)));
			cmbDocsWithRif.Fill(LibEnumHelper.GetValuesInEnumeration(typeof(eWhichDocsWithRif)));
			cmbFontSizeForCompanyName.Fill(LibEnumHelper.GetValuesInEnumeration(typeof(eFontSizeCiaName)));
		}
		#endregion //Constructors

		#region Methods
		private string RequiredFields() {
		return "";
		}
		internal void ClearControl() {
			LibApiAwp.ClearInputControls(gwMain.Children);
		}

		internal void DisableControl() {
			LibApiAwp.DisableInputControls(gwMain.Children);
		}

		/// <summary>
		/// Binds the control to the record and model. Display and delete actions lock every input, and
		/// ProximoRegistro clears the record before loading it.
		/// </summary>
		internal bool InitializeControl(object initInstance, ILibView initModel, eAccionSR initAction, string initExtendedAction) {
			bool initResult = true;
			_CurrentInstance = (GraphPrnSettings)initInstance;
			_CurrentModel = initModel;
			Title = initModel.MessageName;
			Action = initAction;
			ExtendedAction = initExtendedAction;
			LibApiAwp.DisableAllFieldsIfActionIn(gwMain.Children, (int)_Action, (int)eAccionSR.Consultar
										, (int)eAccionSR.Eliminar
										);
			if (Action == eAccionSR.ProximoRegistro) {
				SetFormValuesFromNavigator(true);
			} else {
				SetFormValuesFromNavigator(false);
			}
			SetLookAndFeelForCurrentRecord();
			return initResult;
		}

		private void SetLookAndFeelForCurrentRecord() {
			if (LibDefGen.IsProductDNA()) {
				// Collapsing only hides these controls. SetNavigatorValuesFromForm still reads
				// them and writes their values into the record.
				chkUseRenderMode.Visibility = Visibility.Collapsed;
				stpFontSizeForCompanyName.Visibility = Visibility.Collapsed;
				stpDocsWithRif.Visibility = Visibility.Collapsed;
			}
		}

		internal void SetNavigatorValuesFromForm() {
			// IsChecked is a bool?, and .Value throws InvalidOperationException if a check box is
			// in the null, indeterminate state.
			_CurrentInstance.SpecifyPrintQualityAsBool = chkSpecifyPrintQuality.IsChecked.Value;
			// The integer from the combo is cast straight to the enum. C# does not check that the
			// number is a defined member.
			_CurrentInstance.PrintQualityAsEnum = (ePrintQuality)cmbPrintQuality.SelectedItemToInt();
			_CurrentInstance.UseRenderModeAsBool = chkUseRenderMode.IsChecked.Value;
			_CurrentInstance.DisplayPrinterDialogAsBool = chkDisplayPrinterDialog.IsChecked.Value;
			_CurrentInstance.PrintEmitDateAsBool = chkPrintEmitDate.IsChecked.Value;
			_CurrentInstance.PrintPageNumberAsBool = chkPrintPageNumber.IsChecked.Value;
			_CurrentInstance.DocsWithRifAsEnum = (eWhichDocsWithRif)cmbDocsWithRif.SelectedItemToInt();
			// Stores the integer parsed from the selected member's description text, not from the
			// member's numeric value. For example, a member described as "10" stores 10.
			_CurrentInstance.FontSizeForCompanyName = LibConvert.ToInt( ((eFontSizeCiaName)cmbFontSizeForCompanyName.SelectedItemToInt()).GetDescription() );
		}

		internal void SetFormValuesFromNavigator(bool valClearRecord) {
			if (valClearRecord) {
				_CurrentModel.Clear(_CurrentInstance);
			}
			ClearControl();
			// The printer name comes from the system default printer on each load, not from the
			// record.
			lneCurrentPrinter.Text = "Impresora  Predeterminada: " + LibPrintDevices.DefaultPrinter();
			chkSpecifyPrintQuality.IsChecked = _CurrentInstance.SpecifyPrintQualityAsBool;
			cmbPrintQuality.SelectItem(_CurrentInstance.PrintQualityAsEnum);
			chkUseRenderMode.IsChecked = _CurrentInstance.UseRenderModeAsBool;
			chkDisplayPrinterDialog.IsChecked = _CurrentInstance.DisplayPrinterDialogAsBool;
			chkPrintEmitDate.IsChecked = _CurrentInstance.PrintEmitDateAsBool;
			chkPrintPageNumber.IsChecked = _CurrentInstance.PrintPageNumberAsBool;
			cmbDocsWithRif.SelectItem(_CurrentInstance.DocsWithRifAsEnum);
			// The reverse of the save path: the stored integer becomes text and goes to
			// LibEnumHelper<eFontSizeCiaName>.Parse. That parse must land on the same member whose
			// description produced the integer, or the combo will show a different choice.
			cmbFontSizeForCompanyName.SelectItem(LibEnumHelper<eFontSizeCiaName>.Parse(_CurrentInstance.FontSizeForCompanyName.ToString()));
			RealizaLosCalculos();
		}

		private void InitializeEvents() {
			// Handlers are attached in the constructor before the combos are filled, and they stay
			// attached for the life of the control.
			this.cmbPrintQuality.Validating += new System.ComponentModel.CancelEventHandler(this.cmbPrintQuality_Validating);
			this.cmbDocsWithRif.Validating += new System.ComponentModel.CancelEventHandler(this.cmbDocsWithRif_Validating);
			this.cmbFontSizeForCompanyName.Validating += new System.ComponentModel.CancelEventHandler(this.cmbFontSizeForCompanyName_Validating);
		}

		/// <summary>
		/// CyretraException is shown with the control's Title as caption. Any other exception is
		/// shown without it, except AccessViolationException, which is rethrown. e.Cancel is never
		/// set, so focus leaves the combo even after an error.
		/// </summary>
		private void cmbFontSizeForCompanyName_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
			try {
				if (CancelValidations) {
					return;
				}
				cmbFontSizeForCompanyName.ValidateTextInCombo();
			} catch (CyretraException ex) {
				LibExceptionDisplay.Show(ex, Title);
			}
			catch (Exception ex) {
				if (ex is AccessViolationException) {
					throw;
				}
				LibExceptionDisplay.Show(ex);
			}
		}
		/// <summary>
		/// Same pattern as the font-size handler, applied to the print quality combo.
		/// </summary>
		private void cmbPrintQuality_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
			try {
				if (CancelValidations) {
					return;
				}
				cmbPrintQuality.ValidateTextInCombo();
			} catch (CyretraException ex) {
				LibExceptionDisplay.Show(ex, Title);
			}
			catch (Exception ex) {
				if (ex is AccessViolationException) {
					throw;
				}
				LibExceptionDisplay.Show(ex);
			}
		}
		/// <summary>
		/// Same pattern as the font-size handler, applied to the combo for documents with RIF.
		/// </summary>
		private void cmbDocsWithRif_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
			try {
				if (CancelValidations) {
					return;
				}
				cmbDocsWithRif.ValidateTextInCombo();
			} catch (CyretraException ex) {
				LibExceptionDisplay.Show(ex, Title);
			}
			catch (Exception ex) {
				if (ex is AccessViolationException) {
					throw;
				}
				LibExceptionDisplay.Show(ex);
			}
		}
		private void RealizaLosCalculos() {
		}

		#endregion // Methods

	}
}
