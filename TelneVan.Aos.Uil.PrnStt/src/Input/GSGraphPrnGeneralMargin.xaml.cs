/*
 * Edits the general print margins that apply to this computer. InitializeControl stores the
 * GraphPrnGeneralMargin record and its model, and SetFormValuesFromNavigator copies the four
 * margins into up-down controls. SetLookAndFeelForCurrentRecord then applies the minimum and
 * maximum limits declared on GraphPrnGeneralMargin. SetNavigatorValuesFromForm runs the other way:
 * it writes the controls back into the same record along with the machine name. Both copy paths
 * use _CurrentInstance and _CurrentModel, so InitializeControl must run before either of them.
 */
using System;
using System.Windows;
using TelneVan.Aos.Base;
using TelneVan.Aos.Catching;
using TelneVan.Aos.Ccl.PrnStt;
using TelneVan.Aos.UI.Wpf;
using TelneVan.Aos.DefGen;

namespace TelneVan.Aos.Uil.PrnStt.Input {
	public partial class GSGraphPrnGeneralMargin : System.Windows.Controls.UserControl {

		#region Variables
		private bool _CancelValidations = false;
		internal eAccionSR _Action;
		internal string _ExtendedAction;
		internal string _Title;
		/// <summary>
		/// The record being edited. It is assigned only by InitializeControl or the CurrentInstance
		/// setter, and both copy methods dereference it, so it must be non-null before they run.
		/// </summary>
		private GraphPrnGeneralMargin _CurrentInstance = null;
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
		internal GraphPrnGeneralMargin CurrentInstance {
			get { return _CurrentInstance; }
			set { _CurrentInstance = value; }
		}
		internal ILibView CurrentModel {
			get { return _CurrentModel; }
			set { _CurrentModel = value; }
		}
		#endregion //Properties
		#region Constructors

		public GSGraphPrnGeneralMargin() {
			InitializeComponent();
			InitializeEvents();
			// Set once at construction. The message says the margins apply only to this computer,
			// which matches the machine name stamped onto the record when the form is saved.
			lblInfoGeneralMargins.Text = "Los Reportes que utilizan Márgenes Generales, tomarán la configuración que usted aquí asigne al momento de prepararse para Mostrar ó Imprimir." + LibString.CRLF() + "Esta configuración sólo aplica para este computador.";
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
			// A direct cast, so any other object type throws InvalidCastException here. A null
			// instance passes the cast and only fails later, when the copy methods use it.
			_CurrentInstance = (GraphPrnGeneralMargin)initInstance;
			_CurrentModel = initModel;
			// initModel must be non-null, because its MessageName is read at once.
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
			// The limits come from static bounds on GraphPrnGeneralMargin and are applied after
			// the values have been loaded into the controls.
			SetLookAndFeelForCurrentRecord();
			return initResult;
		}

		private void SetLookAndFeelForCurrentRecord() {
			udTopMargin.Maximum = GraphPrnGeneralMargin.MaxTopMargin;
			udTopMargin.Minimum = GraphPrnGeneralMargin.MinTopMargin;
			udLeftMargin.Maximum = GraphPrnGeneralMargin.MaxLeftMargin;
			udLeftMargin.Minimum = GraphPrnGeneralMargin.MinLeftMargin;
			udRightMargin.Maximum = GraphPrnGeneralMargin.MaxRightMargin;
			udRightMargin.Minimum = GraphPrnGeneralMargin.MinRightMargin;
			udBottomMargin.Maximum = GraphPrnGeneralMargin.MaxBottomMargin;
			udBottomMargin.Minimum = GraphPrnGeneralMargin.MinBottomMargin;
		}

		internal void SetNavigatorValuesFromForm() {
			// Overwrites the record's machine name with the current computer's name on every save,
			// whatever name it held before.
			_CurrentInstance.MachineName = LibApp.MachineName();
			// Uses the same argument 3 that the load path passes to LibConvert.ToStr, so both
			// directions treat each margin alike.
			_CurrentInstance.LeftMargin = LibConvert.ToDec(udLeftMargin.Value, 3);
			_CurrentInstance.TopMargin = LibConvert.ToDec(udTopMargin.Value, 3);
			_CurrentInstance.RightMargin = LibConvert.ToDec(udRightMargin.Value, 3);
			_CurrentInstance.BottomMargin = LibConvert.ToDec(udBottomMargin.Value, 3);
		}

		internal void SetFormValuesFromNavigator(bool valClearRecord) {
			if (valClearRecord) {
				// The model resets the record itself, so the controls below show the cleared
				// values rather than the previous ones.
				_CurrentModel.Clear(_CurrentInstance);
			}
			// Clears every input first, so nothing from a previously shown record remains before
			// the fields are assigned.
			ClearControl();
			lneMachineName.Text = "Equipo: " + LibApp.MachineName();
			// Each margin goes through a string built with argument 3 and back to a decimal before
			// it reaches the up-down control.
			udLeftMargin.Value = LibConvert.ToDec(LibConvert.ToStr(_CurrentInstance.LeftMargin,3));
			udTopMargin.Value = LibConvert.ToDec(LibConvert.ToStr(_CurrentInstance.TopMargin,3));
			udRightMargin.Value = LibConvert.ToDec(LibConvert.ToStr(_CurrentInstance.RightMargin,3));
			udBottomMargin.Value = LibConvert.ToDec(LibConvert.ToStr(_CurrentInstance.BottomMargin,3));
			RealizaLosCalculos();
		}

		private void InitializeEvents() {
		}

		private void RealizaLosCalculos() {
		}

		#endregion // Methods

	}
}
