/*
 * Backs the print-configuration screen with a ribbon of commands. Each command opens one editor or
 * dialog, and a summary of the current printer settings refreshes afterward. The graphic-mode
 * group is always added. The text-mode group is added only when the running program uses text-mode
 * printing. Each command builds a fresh editor view model, mostly in Insertar mode, and shows it
 * modally through LibMessages.EditViewModel.ShowEditor. The summary lives in CurrentInfo and is
 * rebuilt whenever a RefreshList message arrives carrying one of five known titles, so the
 * constructor's registration must stay in place.
 */
using System;
using TelneVan.Aos.ARRpt.Reports;
using TelneVan.Aos.Base;
using TelneVan.Aos.Base.Report;
using TelneVan.Aos.Ccl.PrnStt;
using TelneVan.Aos.DefGen;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.UI.Mvvm.Ribbon;
using LibConfigPrnStt = TelneVan.Aos.Ccl.PrnStt.LibConfigPrnStt;
using System.Collections.Generic;
using TelneVan.Aos.Catching;
using TelneVan.Aos.Brl.PrnStt;

namespace TelneVan.Aos.Uil.PrnStt.ViewModel {
	public class LibConfigPrnSttMngViewModel : LibMngViewModel<LibConfigPrnSttViewModel, LibConfigPrnStt>, ILibClosableViewModel {
		#region Propiedades

		/// <summary>
		/// Also becomes the window Title in the constructor.
		/// </summary>
		public override string ModuleName { get { return "Configuración de Impresión para Reportes"; } }

		#region Comandos

		public RelayCommand ConfiguracionGeneralCommand { get; private set; }
		public RelayCommand MargenesGeneralesCommand { get; private set; }
		public RelayCommand MargenesEspecialesCommand { get; private set; }
		public RelayCommand ParametrosDeSesionCommand { get; private set; }
		public RelayCommand ImpresoraActualCommand { get; private set; }
		public RelayCommand ModeloDeImpresoraCommand { get; private set; }
		public RelayCommand InformacionAdicionalCommand { get; private set; }
		#endregion Comandos

		/// <summary>
		/// Holds the settings summary shown on the screen; it is replaced as a whole object rather
		/// than edited in place, and the setter raises no change notification, so
		/// OnRefreshRequested raises it explicitly.
		/// </summary>
		public PrinterSettingsViewModel CurrentInfo { get; set; }

		/// <summary>
		/// Evaluated on every read: true when the running product matches any one of the ten listed
		/// product initials, false otherwise.
		/// </summary>
		public bool UseVb6AR { get { return LibDefGen.IsProduct(LibProduct.GetInitialsAdmEcuador()) || LibDefGen.IsProduct(LibProduct.GetInitialsAdmInterno()) || LibDefGen.IsProduct(LibProduct.GetInitialsAutoriza()) || LibDefGen.IsProduct(LibProduct.GetInitialsContEcuador()) || LibDefGen.IsProduct(LibProduct.GetInitialsSaw()) || LibDefGen.IsProduct(LibProduct.GetInitialsSoporteInterno()) || LibDefGen.IsProduct(LibProduct.GetInitialsWinCont()) || LibDefGen.IsProduct(LibProduct.GetInitialsWinIva()) || LibDefGen.IsProduct(LibProduct.GetInitialsWinIvaEcuador()) || LibDefGen.IsProduct(LibProduct.GetInitialsWinRet()); } }

		/// <summary>
		/// True only when LibSessionParameters.PlatformArchitecture is the 32-bit platform.
		/// </summary>
		public bool IsVisibleUseRenderMode { get { return LibSessionParameters.PlatformArchitecture == ePlatformArchitecture.PlatformArchitecture32Bits; } }

		#endregion Propiedades

		#region Constructor
		public LibConfigPrnSttMngViewModel() {
			CurrentInfo = new PrinterSettingsViewModel();
			// Registers this instance for RefreshList messages so OnRefreshRequested can rebuild
			// CurrentInfo after an editor saves.
			LibMessages.RefreshList.Register(this, OnRefreshRequested);
			Title = ModuleName;
		}
		#endregion Constructor

		#region Metodos

		#region Overrides

		protected override LibConfigPrnSttViewModel CreateNewElement(LibConfigPrnStt valModel, eAccionSR valAction) {
			// A null model is replaced by an empty LibConfigPrnStt, so the item view model always
			// receives a non-null model.
			var model = valModel ?? new LibConfigPrnStt();
			return new LibConfigPrnSttViewModel(model, valAction);
		} //CreateNewElement

		protected override ILibBusinessComponentWithSearch<IList<LibConfigPrnStt>, IList<LibConfigPrnStt>> GetBusinessComponent() {
			return null;
		} //GetBusinessComponent

		protected override ILibReportInfo GetDataRetrievesInstance() {
			return null;
		} //GetDataRetrievesInstance

		protected override ILibRpt GetReportForList(string valModuleName, ILibReportInfo valReportInfo, LibCollFieldFormatForGrid valFieldsFormat, LibGpParams valParams) {
			return new LibGenericList(valModuleName, valReportInfo, valFieldsFormat, valParams);
		} //GetReportForList

		/// <summary>
		/// The base commands are created first; the ribbon groups built in InitializeRibbon read
		/// these command properties, so a button only gets a working command if this has already
		/// run.
		/// </summary>
		protected override void InitializeCommands() {
			base.InitializeCommands();
			ConfiguracionGeneralCommand = new RelayCommand(ExecuteConfiguracionGeneralCommand, CanExecuteConfiguracionGeneralCommand);
			MargenesGeneralesCommand = new RelayCommand(ExecuteMargenesGeneralesCommand, CanExecuteMargenesGeneralesCommand);
			MargenesEspecialesCommand = new RelayCommand(ExecuteMargenesEspecialesCommand, CanExecuteMargenesEspecialesCommand);
			ParametrosDeSesionCommand = new RelayCommand(ExecuteParametrosDeSesionCommand, CanExecuteParametrosDeSesionCommand);
			ImpresoraActualCommand = new RelayCommand(ExecuteImpresoraActualCommand, CanExecuteImpresoraActualCommand);
			ModeloDeImpresoraCommand = new RelayCommand(ExecuteModelosDeImpresoraCommand, CanExecuteModelosDeImpresoraCommand);
			InformacionAdicionalCommand = new RelayCommand(ExecuteInformacionAdicionalCommand, CanExecuteInformacionAdicionalCommand);
		} //InitializeCommands

		/// <summary>
		/// Replaces the first tab's leading groups with this screen's own groups; it assumes the
		/// base ribbon placed at least two groups on that first tab.
		/// </summary>
		protected override void InitializeRibbon() {
			base.InitializeRibbon();
			if (RibbonData.TabDataCollection != null && RibbonData.TabDataCollection.Count > 0) {
				// After the first RemoveAt the former second group moves to index 0, so the two
				// identical calls drop the first two groups.
				RibbonData.TabDataCollection[0].GroupDataCollection.RemoveAt(0);
				RibbonData.TabDataCollection[0].GroupDataCollection.RemoveAt(0);

				RibbonData.TabDataCollection[0].AddTabGroupData(CreateImpresionGraficaRibbonGroup());
				// When this returns false the three text-mode commands still exist but have no
				// button anywhere on the ribbon.
				if (PrinterSettingsViewModel.CurrentProgramUsePrnTextMode()) {
					RibbonData.TabDataCollection[0].AddTabGroupData(CreateImpresionModoTextoRibbonGroup());
				}
			}
		}

		/// <summary>
		/// Keeps the buttons' enabled state in step with the base commands, although every
		/// CanExecute here returns true.
		/// </summary>
		protected override void ExecuteCommandsRaiseCanExecuteChanged() {
			base.ExecuteCommandsRaiseCanExecuteChanged();
			ConfiguracionGeneralCommand.RaiseCanExecuteChanged();
			MargenesGeneralesCommand.RaiseCanExecuteChanged();
			MargenesEspecialesCommand.RaiseCanExecuteChanged();
			ParametrosDeSesionCommand.RaiseCanExecuteChanged();
			ImpresoraActualCommand.RaiseCanExecuteChanged();
			ModeloDeImpresoraCommand.RaiseCanExecuteChanged();
			InformacionAdicionalCommand.RaiseCanExecuteChanged();
		}

		/// <summary>
		/// Each CreateNewElementFor method builds an empty model and, where the editor takes an
		/// action, pairs it with Insertar, so every editor opens on a new record.
		/// </summary>
		private GraphPrnSettingsViewModel CreateNewElementForConfiguracionGeneral() {
			var valModel = new GraphPrnSettings();
			return new GraphPrnSettingsViewModel(valModel, eAccionSR.Insertar);
		}

		private GraphPrnGeneralMarginViewModel CreateNewElementForMargenesGenerales() {
			// Stamps the record with this workstation's name, so the general margins entered here
			// belong to the current machine.
			var valModel = new GraphPrnGeneralMargin() { MachineName = LibApp.MachineName() };
			return new GraphPrnGeneralMarginViewModel(valModel, eAccionSR.Insertar);
		}

		private GraphPrnReportMarginViewModel CreateNewElementForMargenesEspeciales() {
			var valModel = new GraphPrnReportMargin();
			return new GraphPrnReportMarginViewModel(valModel, eAccionSR.Insertar);
		}

		/// <summary>
		/// Takes no model or action, which is why its command skips InitializeViewModel.
		/// </summary>
		private AdvancedSettingsViewModel CreateNewElementForParametrosDeSesion() {
			return new AdvancedSettingsViewModel(); 
		}

		private CurrentPrinterViewModel CreateNewElementForImpresoraActual() {
			// As with the general margins, the chosen printer is tied to the current machine name.
			var valModel = new CurrentPrinter() { MachineName = LibApp.MachineName() };
			return new CurrentPrinterViewModel(valModel, eAccionSR.Insertar);
		}

		private ConfigPrnAditionalInfoViewModel CreateNewElementForInformacionAdicional() {
			return new ConfigPrnAditionalInfoViewModel();
		}

		/// <summary>
		/// Builds the four graphic-mode buttons; they share one tooltip title and differ in label,
		/// image and description.
		/// </summary>
		private LibRibbonGroupData CreateImpresionGraficaRibbonGroup() {
			LibRibbonGroupData tab = new LibRibbonGroupData("Impresión Modo Gráfico");

			tab.ControlDataCollection.Add(new LibRibbonButtonData {
				Label = "Configuraciones Generales",
				Command = ConfiguracionGeneralCommand,
				LargeImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/printerSettings.png", UriKind.Relative),
				ToolTipDescription = "Parámetros de Impresión Gráfica.",
				ToolTipTitle = "Configuración de Impresión para Reportes de Modo Gráfico"
			});

			tab.ControlDataCollection.Add(new LibRibbonButtonData {
				Label = "Márgenes Generales",
				Command = MargenesGeneralesCommand,
				LargeImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/generalMargins.png", UriKind.Relative),
				ToolTipDescription = "Márgenes Generales a usar en este Equipo.",
				ToolTipTitle = "Configuración de Impresión para Reportes de Modo Gráfico"
			});

			tab.ControlDataCollection.Add(new LibRibbonButtonData {
				Label = "Márgenes Especiales",
				Command = MargenesEspecialesCommand,
				LargeImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/reportMargins.png", UriKind.Relative),
				ToolTipDescription = "Márgenes Especiales aplicables a los Reportes.",
				ToolTipTitle = "Configuración de Impresión para Reportes de Modo Gráfico"
			});

			tab.ControlDataCollection.Add(new LibRibbonButtonData {
				Label = "Parámetros de Sesión",
				Command = ParametrosDeSesionCommand,
				LargeImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/edit.png", UriKind.Relative),
				ToolTipDescription = "Parámetros de Sesión.",
				ToolTipTitle = "Configuración de Impresión para Reportes de Modo Gráfico"
			});

			return tab;
		}

		/// <summary>
		/// Builds the three text-mode buttons; the last one has empty tooltip text.
		/// </summary>
		private LibRibbonGroupData CreateImpresionModoTextoRibbonGroup() {
			LibRibbonGroupData tab = new LibRibbonGroupData("Impresión Modo Texto");

			tab.ControlDataCollection.Add(new LibRibbonButtonData {
				Label = "Escoger impresora",
				Command = ImpresoraActualCommand,
				LargeImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/edit.png", UriKind.Relative),
				ToolTipDescription = "Escoger Impresora.",
				ToolTipTitle = "Escoger Impresora"
			});

			tab.ControlDataCollection.Add(new LibRibbonButtonData {
				Label = "Modelos de Impresora",
				Command = ModeloDeImpresoraCommand,
				LargeImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/edit.png", UriKind.Relative),
				ToolTipDescription = "Modelos de Impresora.",
				ToolTipTitle = "Modelos de Impresora"
			});

			tab.ControlDataCollection.Add(new LibRibbonButtonData {
				Label = "Información Adicional",
				Command = InformacionAdicionalCommand,
				LargeImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/edit.png", UriKind.Relative),
				ToolTipDescription = "",
				ToolTipTitle = ""
			});

			return tab;
		}
		#endregion Overrides

		#endregion Metodos

		#region Comandos

		#region Existencia

		/// <summary>
		/// Every CanExecute in this region returns true, so all seven commands are always enabled.
		/// </summary>
		private bool CanExecuteConfiguracionGeneralCommand() {
			return true;
		} //CanExecuteConfiguracionGeneralCommand

		private bool CanExecuteMargenesGeneralesCommand() {
			return true;
		} //CanExecuteMargenesGeneralesCommand

		private bool CanExecuteMargenesEspecialesCommand() {
			return true;
		} //CanExecuteMargenesEspecialesCommand

		private bool CanExecuteParametrosDeSesionCommand() {
			return true;
		} //CanExecuteParametrosDeSesionCommand

		private bool CanExecuteImpresoraActualCommand() {
			return true;
		} //CanExecuteImpresoraActualCommand

		private bool CanExecuteModelosDeImpresoraCommand() {
			return true;
		} //CanExecuteModelosDeImpresoraCommand

		private bool CanExecuteInformacionAdicionalCommand() {
			return true;
		} //CanExecuteInformacionAdicionalCommand

		#endregion Existencia

		#region Ejecucion

		private void ExecuteConfiguracionGeneralCommand() {
			try {
				var viewModel = CreateNewElementForConfiguracionGeneral();
				viewModel.InitializeViewModel(eAccionSR.Insertar);
				// Only this command reloads the list when ShowEditor returns true; the other
				// editor commands ignore its result.
				if (LibMessages.EditViewModel.ShowEditor(viewModel, true)) {
					SearchItems();
				}
			} catch (AccessViolationException) {
				throw;
			} catch (Exception exception) {
				LibMessages.RaiseError.ShowError(exception);
			}
		} //ExecuteConfiguracionGeneralCommand

		private void ExecuteMargenesGeneralesCommand() {
			try {
				var viewModel = CreateNewElementForMargenesGenerales();
				viewModel.InitializeViewModel(eAccionSR.Insertar);
				// The return value is ignored, so no SearchItems call follows a save here.
				LibMessages.EditViewModel.ShowEditor(viewModel, true); 
			} catch (AccessViolationException) {
				throw;
			} catch (Exception exception) {
				LibMessages.RaiseError.ShowError(exception);
			}
		} //ExecuteMargenesGeneralesCommand

		private void ExecuteMargenesEspecialesCommand() {
			try {
				var viewModel = CreateNewElementForMargenesEspeciales();
				viewModel.InitializeViewModel(eAccionSR.Insertar);
				LibMessages.EditViewModel.ShowEditor(viewModel, true);
			} catch (AccessViolationException) {
				throw;
			} catch (Exception exception) {
				LibMessages.RaiseError.ShowError(exception);
			}
		} //ExecuteMargenesEspecialesCommand

		private void ExecuteParametrosDeSesionCommand() {
			try {
				var viewModel = CreateNewElementForParametrosDeSesion();
				// Unlike the insert editors, this one is shown without an InitializeViewModel
				// call.
				LibMessages.EditViewModel.ShowEditor(viewModel, true);	
			} catch (AccessViolationException) {
				throw;
			} catch (Exception exception) {
				LibMessages.RaiseError.ShowError(exception);
			}
		} //ExecuteParametrosDeSesionCommand

		private void ExecuteImpresoraActualCommand() {
			try {
				var viewModel = CreateNewElementForImpresoraActual();
				viewModel.InitializeViewModel(eAccionSR.Insertar);
				LibMessages.EditViewModel.ShowEditor(viewModel, true);
			} catch (AccessViolationException) {
				throw;
			} catch (Exception exception) {
				LibMessages.RaiseError.ShowError(exception);
			}
		} //ExecuteImpresoraActualCommand

		private void ExecuteModelosDeImpresoraCommand() {
			try {
				// Printer models open as a modal search dialog over a new PrinterModelMngViewModel
				// rather than through ShowEditor, so no refresh follows this command.
				var searchView = new LibSearchView(new PrinterModelMngViewModel());
				searchView.ShowDialog();
			} catch (AccessViolationException) {
				throw;
			} catch (Exception exception) {
				LibMessages.RaiseError.ShowError(exception);
			}
		} //ExecuteModelosDeImpresoraCommand

		private void ExecuteInformacionAdicionalCommand() {
			try {
				var viewModel = CreateNewElementForInformacionAdicional();
				LibMessages.EditViewModel.ShowEditor(viewModel, true);
			} catch (AccessViolationException) {
				throw;
			} catch (Exception exception) {
				LibMessages.RaiseError.ShowError(exception);
			}
		} //ExecuteInformacionAdicionalCommand

		#endregion Ejecucion

		#endregion Comandos

		#region ILibClosableViewModel
		/// <summary>
		/// A plain auto-property that only stores whatever value is assigned to it.
		/// </summary>
		bool ILibClosableViewModel.CancelClosing {
			get;
			set;
		} //CancelClosing

		/// <summary>
		/// Always reads false and discards any value assigned to it.
		/// </summary>
		bool ILibClosableViewModel.IsClosing {
			get {
				return false;
			}
			set {
			}
		} //IsClosing


		void ILibClosableViewModel.OnClosed() {

		} //OnClosed

		/// <summary>
		/// Always returns false and performs no other action; OnClosed above is likewise empty.
		/// </summary>
		bool ILibClosableViewModel.OnClosing() {
			return false;
		} //OnClosing
		#endregion ILibClosableViewModel

		/// <summary>
		/// Rebuilds the summary only for the five listed titles and ignores any other module name.
		/// For example, "Impresora Actual" triggers a rebuild, while "Modelos de Impresora" does
		/// not. The titles must match the names sent with RefreshList exactly as S1IsEqualToS2
		/// compares them.
		/// </summary>
		void OnRefreshRequested(string valModuleName) {
			const string VAL_TITLE1 = "Parámetros de Impresión Gráfica";
			const string VAL_TITLE2 = "Márgenes Generales de Impresión";
			const string VAL_TITLE3 = "Parámetros de Sesión";
			const string VAL_TITLE4 = "Márgenes de los Reportes";
			const string VAL_TITLE5 = "Impresora Actual";

			if (LibString.S1IsEqualToS2(valModuleName, VAL_TITLE1) || LibString.S1IsEqualToS2(valModuleName, VAL_TITLE2) || LibString.S1IsEqualToS2(valModuleName, VAL_TITLE3) || LibString.S1IsEqualToS2(valModuleName, VAL_TITLE4) || LibString.S1IsEqualToS2(valModuleName, VAL_TITLE5)) {
				CurrentInfo = new PrinterSettingsViewModel();
				// Raised explicitly because assigning CurrentInfo does not notify, and without it
				// the bindings would keep showing the old summary.
				RaisePropertyChanged(() => CurrentInfo);
			}
		}
	}
}
