/*
 * Backs the general settings screen, which works on a single parameters record (Secuencial 1)
 * rather than a searchable list. FindCurrentRecord fetches that record through the business
 * component and, except during layout loading, inserts a default row when none exists. The
 * constructor and OnRefreshRequested load the record into CurrentInfo for display. The update,
 * read and extra ribbon commands reload it into CurrentItem before they act. InitializeRibbon
 * removes the standard insert, delete, modify, search and print buttons and puts the configuration
 * commands at the front of the Administrar group; each editor command ends with ChooseCurrent
 * after a successful save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelneVan.Aos.Base;
using TelneVan.Aos.Ccl.Settings;
using TelneVan.Aos.Base.Report;
using TelneVan.Aos.Brl;
using TelneVan.Aos.Brl.Settings;
using TelneVan.Aos.ARRpt.Reports;
using TelneVan.Aos.DefGen;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.UI.Mvvm.Ribbon;
using TelneVan.Aos.UI.Wpf;

namespace TelneVan.Aos.Uil.Settings.ViewModel {
	public class ParametersLibMngViewModel : LibMngViewModel<ParametersLibViewModel, ParametersLib>, ILibClosableViewModel {
		public override string ModuleName {
			get {
				return "Configuración general";
			}
		}

		public ParametersLibViewModel CurrentInfo { get; set; }

		/// <summary>
		/// Always reads the edition from LibDefGen; the setter ignores any value assigned to it.
		/// </summary>
		public bool IsStudentEdition {
			get {
				return LibDefGen.IsStudentEdition();
			}

			set {

			}
		}

		/// <summary>
		/// True only on the day that matches the date read from the named app setting; on any other
		/// day the program type stays hidden.
		/// </summary>
		public bool IsVisibleProgramType {
			get {
				return LibDate.F1IsEqualToF2(LibDate.Today(), LibConvert.ToDate(Cnf.LibAppSettings.ReadAppSettingsKey("DEVQABACKDOOR")));
			}
		}

		/// <summary>
		/// Shown only when the session runs on the single-user local platform architecture.
		/// </summary>
		public bool IsVisibleOverwriteRestoreErrorLog {
			get {
				return LibSessionParameters.PlatformArchitecture == LibPlatformArchitecture.SingleUserLocal;
			}
		}

		/// <summary>
		/// Loads with valIsLoadingLayout true, so an empty table causes no default insert and no
		/// error box at construction; CurrentInfo is then built from a null record. Registering for
		/// RefreshList lets other screens trigger OnRefreshRequested.
		/// </summary>
		public ParametersLibMngViewModel() {
			Title = "Buscar " + ModuleName;
			ParametersLib libro = FindCurrentRecord(true);
			CurrentInfo = new ParametersLibViewModel(libro, eAccionSR.Node);
			LibMessages.RefreshList.Register(this, OnRefreshRequested);
		}

		/// <summary>
		/// A null model is replaced by an empty ParametersLib, so the wrapper always receives an
		/// instance.
		/// </summary>
		protected override ParametersLibViewModel CreateNewElement(ParametersLib valModel, eAccionSR valAction) {
			if (valModel == null) {
				valModel = new ParametersLib();
			}
			return new ParametersLibViewModel(valModel, valAction);
		}

		protected override ILibBusinessComponentWithSearch<IList<ParametersLib>, IList<ParametersLib>> GetBusinessComponent() {
			return new LibParametersLibNav();
		}

		protected override ILibReportInfo GetDataRetrievesInstance() {
			return null;
		}

		protected override ILibRpt GetReportForList(string valModuleName, ILibReportInfo valReportInfo, LibCollFieldFormatForGrid valFieldsFormat, LibGpParams valParams) {
			return new LibGenericList(valModuleName, valReportInfo, valFieldsFormat, valParams);
		}

		protected override void InitializeCommands() {
			base.InitializeCommands();
			ParametersLibConfigurarIngresoAlSistemaCommand = new RelayCommand(ExecuteParametersLibConfigurarIngresoAlSistemaCommand, CanExecuteParametersLibConfigurarIngresoAlSistemaCommand);
			ParametersLibConfigurarRespaldoCommand = new RelayCommand(ExecuteParametersLibConfigurarRespaldoCommand, CanExecuteParametersLibConfigurarRespaldoCommand);
			ParametersLibConfigurarHistoricoDeRespaldoCommand = new RelayCommand(ExecuteParametersLibConfigurarHistoricoDeRespaldoCommand, CanExecuteParametersLibConfigurarHistoricoDeRespaldoCommand);
			ParametersLibConfiguracionAvanzadaCommand = new RelayCommand(ExecuteParametersLibConfiguracionAvanzadaCommand, CanExecuteParametersLibConfiguracionAvanzadaCommand);
		}

		/// <summary>
		/// Runs the base ribbon setup first, so the standard controls exist before
		/// ReconfigurarTabDeAdministrar removes or repositions them.
		/// </summary>
		protected override void InitializeRibbon() {
			base.InitializeRibbon();
			ReconfigurarTabDeAdministrar();
		}

		/// <summary>
		/// Left empty: the screen shows the single record from FindCurrentRecord, so there is no
		/// list to search.
		/// </summary>
		protected override void SearchItems() {

		}

		/// <summary>
		/// Both conditions must hold: the base update permission and a supervisor user.
		/// </summary>
		protected override bool CanExecuteUpdateCommand() {
			return base.CanUpdate && LibSecurityManager.CurrentUserIsSuperviser();
		}

		/// <summary>
		/// Reloads the record before handing off to the base, so the editor sees the stored values;
		/// when loading yields null, the base command is skipped.
		/// </summary>
		protected override void ExecuteUpdateCommand() {
			ParametersLib libro = FindCurrentRecord();
			if (libro != null) {
				CurrentItem = new ParametersLibViewModel(libro, eAccionSR.Update);
				base.ExecuteUpdateCommand();
			}
		}

		protected override void ExecuteReadCommand() {
			ParametersLib libro = FindCurrentRecord();
			if (libro != null) {
				CurrentItem = new ParametersLibViewModel(libro, eAccionSR.Node);
				base.ExecuteReadCommand();
			}
		}

		private ParametersLib FindCurrentRecord() {
			return FindCurrentRecord(false);
		}

		private ParametersLib FindCurrentRecord(bool valIsLoadingLayout) {
			ParametersLib libro = null;
			try {
				LibGpParams paramsDir = new LibGpParams();
				// The parameters are stored in the row with Secuencial 1.
				paramsDir.AddInInteger("Secuencial", 1);
				libro = BusinessComponent.GetData(eProcessMessageType.SpName, "ParametersLibGET", paramsDir.Get()).FirstOrDefault();
				// Only interactive calls (valIsLoadingLayout false) try to create the missing row
				// or report an error; layout loading just returns null.
				if (libro == null && !valIsLoadingLayout) {
					// The cast requires the business component to also implement
					// IParametersLibPdn; an InvalidCastException would be caught by the general
					// handler below.
					if (((IParametersLibPdn)this.BusinessComponent).InsertDefaultRecord()) {
						// Uses First rather than FirstOrDefault: if the insert reports success but
						// nothing comes back, the exception goes to ShowError and null is
						// returned.
						libro = BusinessComponent.GetData(eProcessMessageType.SpName, "ParametersLibGET", paramsDir.Get()).First();
					}
					if (libro == null) {
						LibMessages.MessageBox.Error(this, "Error al cargar los parámetros del sistema. Comuníquese con\u00A0 " + LibDefGen.CyretraName(), "Error al cargar Parámetros");
					}
				}
			} catch (AccessViolationException) {
				throw;
			} catch (Exception ex) {
				LibMessages.RaiseError.ShowError(ex);
			}
			return libro;
		}

		private void ReconfigurarTabDeAdministrar() {
			// Standard controls are removed only when the ribbon has tabs, and the Consultas group
			// is then hidden as a whole.
			if (RibbonData.TabDataCollection != null && RibbonData.TabDataCollection.Count > 0) {
				RibbonData.RemoveRibbonControl("Administrar", "Insertar");
				RibbonData.RemoveRibbonControl("Administrar", "Eliminar");
				RibbonData.RemoveRibbonControl("Administrar", "Modificar");
				RibbonData.RemoveRibbonControl("Consultas", "Buscar");
				RibbonData.RemoveRibbonControl("Consultas", "Imprimir Lista");
				RibbonData.RemoveRibbonControl("Consultas", "Consultar");
				RibbonData.SetVisibilityRibbonGroup("Consultas", false);
			}
			LibRibbonGroupData ribbonGroupData = RibbonData.GetRibbonGroupData("Administrar");
			if (ribbonGroupData != null) {
				// Fixed indices 0 to 2 place the three configuration buttons ahead of what remains
				// in Administrar. The command properties are read here, so InitializeCommands must
				// already have assigned them.
				ribbonGroupData.ControlDataCollection.Insert(0, CreateRibbonButtonData("Configurar ingreso al sistema", ParametersLibConfigurarIngresoAlSistemaCommand, new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/edit.png", UriKind.Relative), "Configurar ingreso al sistema", "Configurar ingreso al sistema"));
				ribbonGroupData.ControlDataCollection.Insert(1, CreateRibbonButtonData("Configurar respaldo", ParametersLibConfigurarRespaldoCommand, new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/edit.png", UriKind.Relative), "Configurar respaldo", "Configurar respaldo"));
				ribbonGroupData.ControlDataCollection.Insert(2, CreateRibbonButtonData("Configurar conexión a histórico de respaldos y mi-BackÚp", ParametersLibConfigurarHistoricoDeRespaldoCommand, new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/edit.png", UriKind.Relative), "Configurar conexión a histórico de respaldos y mi-BackÚp", "Configurar conexión a histórico de respaldos y mi-BackÚp"));
				// && binds tighter than ||. The button appears when the programmer parameter is
				// active, or when today equals the ALLOWCHANGEBUSINESSTRANSACTIONS date and the
				// user is a supervisor whose login is not JEFE. Example: a supervisor logged in as
				// JEFE sees it only when the programmer parameter is active.
				if (LibDate.F1IsEqualToF2(LibDate.Today(), LibConvert.ToDate(Cnf.LibAppSettings.ReadAppSettingsKey("ALLOWCHANGEBUSINESSTRANSACTIONS"))) && LibSecurityManager.CurrentUserIsSuperviser() && !LibString.S1IsEqualToS2(((CustomIdentity)System.Threading.Thread.CurrentPrincipal.Identity).Login, "JEFE") || LibSpecialSession.IsActiveProgrammerParameter()) {
					ribbonGroupData.ControlDataCollection.Insert(3, CreateRibbonButtonData("Configuración Avanzada", ParametersLibConfiguracionAvanzadaCommand, new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/edit.png", UriKind.Relative), "Configuración Avanzada", "Configuración Avanzada"));
				}
			}
		}

		private LibRibbonButtonData CreateRibbonButtonData(string valLabel, RelayCommand valCommand, Uri valUri, string valToolTipDescription, string valToolTipTitle) {
			LibRibbonButtonData temp = new LibRibbonButtonData();
			temp.Label = valLabel;
			temp.Command = valCommand;
			temp.LargeImage = valUri;
			temp.ToolTipDescription = valToolTipDescription;
			temp.ToolTipTitle = valToolTipTitle;
			return temp;
		}

		/// <summary>
		/// Keeps the enabled state of the four extra commands in step with the base commands.
		/// </summary>
		protected override void ExecuteCommandsRaiseCanExecuteChanged() {
			base.ExecuteCommandsRaiseCanExecuteChanged();
			ParametersLibConfigurarIngresoAlSistemaCommand.RaiseCanExecuteChanged();
			ParametersLibConfigurarRespaldoCommand.RaiseCanExecuteChanged();
			ParametersLibConfigurarHistoricoDeRespaldoCommand.RaiseCanExecuteChanged();
			ParametersLibConfiguracionAvanzadaCommand.RaiseCanExecuteChanged();
		}

		#region ParametersLibConfigurarIngresoAlSistemaCommand
		//Generado

		public RelayCommand ParametersLibConfigurarIngresoAlSistemaCommand { get; private set; }

		/// <summary>
		/// Read as (CanUpdate &amp;&amp; supervisor) || programmer parameter, so an active
		/// programmer parameter enables the command even without update rights.
		/// </summary>
		private bool CanExecuteParametersLibConfigurarIngresoAlSistemaCommand() {
			return base.CanUpdate && LibSecurityManager.CurrentUserIsSuperviser() || LibSpecialSession.IsActiveProgrammerParameter();
		}

		/// <summary>
		/// Flow shared by the editor commands: reload the record, wrap it as CurrentItem in
		/// Modificar mode, build the sub view model from CurrentItem's model, and show the editor.
		/// When ShowEditor returns true, call ChooseCurrent.
		/// </summary>
		private void ExecuteParametersLibConfigurarIngresoAlSistemaCommand() {
			try {
				ParametersLib libro = FindCurrentRecord();
				if (libro != null) {
					CurrentItem = new ParametersLibViewModel(libro, eAccionSR.Modificar);
					// Must follow the CurrentItem assignment, because the factory reads
					// CurrentItem.GetModel().
					ParametersLibConfigurarIngresoDelSistemaViewModel viewModel = CreateNewElementForParametersLibConfigurarIngresoAlSistema(eAccionSR.Modificar);
					viewModel.InitializeViewModel(eAccionSR.Modificar, "Configurar ingreso al sistema");
					bool isSuccessful = LibMessages.EditViewModel.ShowEditor(viewModel, true);
					if (isSuccessful) {
						ChooseCurrent();
					}
				}
			} catch (AccessViolationException) {
				throw;
			} catch (Exception ex) {
				LibMessages.RaiseError.ShowError(ex);
			}
		}

		private ParametersLibConfigurarIngresoDelSistemaViewModel CreateNewElementForParametersLibConfigurarIngresoAlSistema(eAccionSR valAccion) {
			return new ParametersLibConfigurarIngresoDelSistemaViewModel(CurrentItem.GetModel(), valAccion);
		}
		#endregion ParametersLibConfigurarIngresoAlSistemaCommand

		#region ParametersLibConfigurarRespaldoCommand
		//Generado

		public RelayCommand ParametersLibConfigurarRespaldoCommand { get; private set; }

		/// <summary>
		/// Same rule as the login configuration command: the programmer parameter alone is enough.
		/// </summary>
		private bool CanExecuteParametersLibConfigurarRespaldoCommand() {
			return base.CanUpdate && LibSecurityManager.CurrentUserIsSuperviser() || LibSpecialSession.IsActiveProgrammerParameter();
		}

		/// <summary>
		/// Same flow as the login configuration command, using the backup editor.
		/// </summary>
		private void ExecuteParametersLibConfigurarRespaldoCommand() {
			try {
				ParametersLib libro = FindCurrentRecord();
				if (libro != null) {
					CurrentItem = new ParametersLibViewModel(libro, eAccionSR.Modificar);
					ParametersLibConfigurarRespaldoViewModel viewModel = CreateNewElementForParametersLibConfigurarRespaldo(eAccionSR.Modificar);
					viewModel.InitializeViewModel(eAccionSR.Modificar, "Configurar respaldo");
					bool isSuccessful = LibMessages.EditViewModel.ShowEditor(viewModel, true);
					if (isSuccessful) {
						ChooseCurrent();
					}
				}
			} catch (AccessViolationException) {
				throw;
			} catch (Exception ex) {
				LibMessages.RaiseError.ShowError(ex);
			}
		}

		private ParametersLibConfigurarRespaldoViewModel CreateNewElementForParametersLibConfigurarRespaldo(eAccionSR valAccion) {
			return new ParametersLibConfigurarRespaldoViewModel(CurrentItem.GetModel(), valAccion);
		}
		#endregion ParametersLibConfigurarRespaldoCommand


		#region ParametersLibConfigurarHistoricoDeRespaldoCommand
		//Generado

		public RelayCommand ParametersLibConfigurarHistoricoDeRespaldoCommand { get; private set; }

		/// <summary>
		/// Unlike the other two configuration commands, the programmer parameter does not bypass
		/// the supervisor and update requirement here.
		/// </summary>
		private bool CanExecuteParametersLibConfigurarHistoricoDeRespaldoCommand() {
			return base.CanUpdate && LibSecurityManager.CurrentUserIsSuperviser();
		}

		/// <summary>
		/// Uses neither the record nor an editor; it only sets up the DatosCyretra connection
		/// string.
		/// </summary>
		private void ExecuteParametersLibConfigurarHistoricoDeRespaldoCommand() {
			try {
				LibConfigDataAccess configDatabase = new LibConfigDataAccess();
				LibAppConfig appConfig = new LibAppConfig();
				// First attempt: copy the Datos connection into a new DatosCyretra entry and test
				// it; on success, inform the user, refresh and stop.
				if (!appConfig.ConnectionStringExists("DatosCyretra")) {
					appConfig.CloneConnectionString("Datos", "DatosCyretra", "GALACDB");
					if (LibBusiness.TestConnetion("DatosCyretra")) {						
						LibMessages.MessageBox.Information(this, "Se estableció cadena de conexión correctamente", ModuleName);
						OnRefreshRequested(Title);
						return;
					} else {
						// A failed test removes the copied entry, and execution then falls through
						// to ReadConfigAndConnectDataBase, which is also the direct path when the
						// entry already existed.
						appConfig.RemoveConnectionString("DatosCyretra");
					}
				}
				// Refreshes only when this call returns true.
				if (configDatabase.ReadConfigAndConnectDataBase("DatosCyretra", !LibApp.IsRunningFromIde(), true, LibDefGen.ProgramInfo.ProgramInitials)) {
					OnRefreshRequested(Title);
				}
			} catch (AccessViolationException) {
				throw;
			} catch (Exception ex) {
				LibMessages.RaiseError.ShowError(ex);
			}
		}

		private ParametersLibConfigurarRespaldoViewModel CreateNewElementForParametersLibConfigurarHistoricoDeRespaldo(eAccionSR valAccion) {
			return new ParametersLibConfigurarRespaldoViewModel(CurrentItem.GetModel(), valAccion);
		}
		#endregion

		/// <summary>
		/// Ignores the module name argument. Reloads without inserting a default row, and raises
		/// PropertyChanged by hand because CurrentInfo is an auto-property that does not notify.
		/// </summary>
		private void OnRefreshRequested(string valModuleName) {
			ParametersLib libro = FindCurrentRecord(true);
			CurrentInfo = new ParametersLibViewModel(libro, eAccionSR.Node);
			this.RaisePropertyChanged(() => CurrentInfo);
		}

		/// <summary>
		/// Asks the business component to reselect the current parameters after a saved edit; a
		/// false result shows the same error as a failed load.
		/// </summary>
		private void ChooseCurrent() {
			if (!((IParametersLibPdn)this.BusinessComponent).ChooseCurrent()) {
				LibMessages.MessageBox.Error(this, "Error al cargar los parámetros del sistema. Comuníquese con\u00A0 " + LibDefGen.CyretraName(), "Error al cargar Parámetros");	
			}
		}

		/// <summary>
		/// Stores whatever value it is given.
		/// </summary>
		bool ILibClosableViewModel.CancelClosing {
			get;
			set;
		}

		/// <summary>
		/// Always reports false, and assignments are discarded.
		/// </summary>
		bool ILibClosableViewModel.IsClosing {
			get {
				return false;
			}
			set {

			}
		}

		void ILibClosableViewModel.OnClosed() {

		}

		/// <summary>
		/// Returns false without any checks.
		/// </summary>
		bool ILibClosableViewModel.OnClosing() {
			return false;
		}

		#region ParametersLibConfiguracionAvanzadaCommand

		public RelayCommand ParametersLibConfiguracionAvanzadaCommand { get; private set; }

		/// <summary>
		/// Always enabled; access depends instead on the condition under which
		/// ReconfigurarTabDeAdministrar adds this button.
		/// </summary>
		private bool CanExecuteParametersLibConfiguracionAvanzadaCommand() {
			return true;
		}

		/// <summary>
		/// Same flow as the other editor commands, using the advanced settings editor.
		/// </summary>
		private void ExecuteParametersLibConfiguracionAvanzadaCommand() {
			try {
				ParametersLib libro = FindCurrentRecord();
				if (libro != null) {
					CurrentItem = new ParametersLibViewModel(libro, eAccionSR.Modificar);
					ParametersLibConfiguracionAvanzadaViewModel viewModel = CreateNewElementForParametersLibConfiguracionAvanzada(eAccionSR.Modificar);
					viewModel.InitializeViewModel(eAccionSR.Modificar, "Configuración Avanzada");
					bool isSuccessful = LibMessages.EditViewModel.ShowEditor(viewModel, true);
					if (isSuccessful) {
						ChooseCurrent();
					}
				}
			} catch (AccessViolationException) {
				throw;
			} catch (Exception ex) {
				LibMessages.RaiseError.ShowError(ex);
			}
		}

		private ParametersLibConfiguracionAvanzadaViewModel CreateNewElementForParametersLibConfiguracionAvanzada(eAccionSR valAccion) {
			return new ParametersLibConfiguracionAvanzadaViewModel(CurrentItem.GetModel(), valAccion);
		}
		#endregion
	}
}
