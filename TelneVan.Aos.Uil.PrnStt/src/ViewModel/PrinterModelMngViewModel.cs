/*
 * Drives the search and management screen for printer models, built on the generic master list
 * view model with LibPrinterModelNav as its data source. The constructor sets the title and sort
 * column and runs the first search. The ribbon and the command checks then narrow what the user
 * may do. Insert and delete need a programmer session. Edit and restore need a security right or
 * advanced mode. Restoring reloads models and then their codes from XML files in the tables
 * folder. Edit and view open a new detail view model on the selected model.
 */
using TelneVan.Aos.Ccl.PrnStt;
using System;
using System.Collections.Generic;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.UI.Mvvm.Ribbon;
using TelneVan.Aos.Catching;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.Base.Report;
using TelneVan.Aos.Base;
using TelneVan.Aos.DefGen;
using TelneVan.Aos.Brl.Contracts;
using TelneVan.Aos.Brl.PrnStt;
using TelneVan.Aos.UI.Wpf;

namespace TelneVan.Aos.Uil.PrnStt.ViewModel {
    /// <summary>
    /// Tags the class with install-values metadata naming its own type, next to the
    /// ILibMefInstallValues interface whose InstallFromFile it implements below.
    /// </summary>
    [LibMefInstallValuesMetadata(typeof(PrinterModelMngViewModel))]
    public class PrinterModelMngViewModel : LibMngMasterViewModel<PrinterModelViewModel, PrinterModel>, ILibMefInstallValues {
        #region Variables

        #endregion
        #region Commands  
        /// <summary>
        /// Created in InitializeCommands and bound to the restore button that InitializeRibbon adds
        /// to the ribbon.
        /// </summary>
        public RelayCommand ReInstalCommand { get; private set; }
        #endregion
        #region Var Controls

        #endregion
        #region Propiedades

        public override string ModuleName {
            get {
                return "Modelo de Impresora";
            }
        }

        #endregion
        #region Constructores
        /// <summary>
        /// Title becomes "Buscar Modelo de Impresora". OrderByMember is set before SearchItems so
        /// that the first load is already sorted by the Model column.
        /// </summary>
        public PrinterModelMngViewModel()
            : base() {
            Title = "Buscar " + ModuleName;
            OrderByMember = "Model";
            SearchItems();
        }
        #endregion
        #region Metodos
        #region Heredados

        /// <summary>
        /// A null model is replaced by an empty PrinterModel, so the returned view model always
        /// wraps a non-null model.
        /// </summary>
        protected override PrinterModelViewModel CreateNewElement(PrinterModel valModel, eAccionSR valAction) {
            if (valModel == null) {
                valModel = new PrinterModel();
            }
            return new PrinterModelViewModel(valModel, valAction);
        }

        /// <summary>
        /// Each call builds a new LibPrinterModelNav; the detail view model uses the same navigator
        /// type.
        /// </summary>
        protected override Base.ILibBusinessMasterComponentWithSearch<System.Collections.Generic.IList<PrinterModel>, System.Collections.Generic.IList<PrinterModel>> GetBusinessComponent() {
            return new LibPrinterModelNav();
        }

        protected override Base.Report.ILibReportInfo GetDataRetrievesInstance() {
            return null;
        }

        protected override TelneVan.Aos.Base.ILibRpt GetReportForList(string valModuleName, Base.Report.ILibReportInfo valReportInfo, LibCollFieldFormatForGrid valFieldsFormat, Base.LibGpParams valParams) {
            return new TelneVan.Aos.ARRpt.Reports.LibGenericList(valModuleName, valReportInfo, valFieldsFormat, valParams);
        }

        /// <summary>
        /// The base commands are created first. ReInstalCommand has to exist before
        /// CreateReInstalRibbonButtonData reads it, or the restore button would be bound to null.
        /// </summary>
        protected override void InitializeCommands() {
            base.InitializeCommands();
            ReInstalCommand = new RelayCommand(ExecuteReInstalCommand, CanExecuteReInstalCommand);
        }

        /// <summary>
        /// Runs only when the base ribbon produced at least one tab. "Imprimir Lista" is always
        /// removed. Insert and delete are removed outside a programmer session. The first control
        /// of the first group of the first tab is retitled "Activar", and the restore button is
        /// appended to that same group, so that tab must have a group holding a control.
        /// </summary>
        protected override void InitializeRibbon() {
            base.InitializeRibbon();
            if (RibbonData.TabDataCollection != null && RibbonData.TabDataCollection.Count > 0) {
                RibbonData.RemoveRibbonControl("Consultas", "Imprimir Lista");
                if (!LibSpecialSession.IsActiveProgrammerParameter()) {
                    RibbonData.RemoveRibbonControl("Administrar", "Insertar");
                    RibbonData.RemoveRibbonControl("Administrar", "Eliminar");
                }
                RibbonData.TabDataCollection[0].GroupDataCollection[0].ControlDataCollection[0].ToolTipTitle = "Activar";
                RibbonData.TabDataCollection[0].GroupDataCollection[0].AddRibbonControlData(CreateReInstalRibbonButtonData());
            }
        }
        
        /// <summary>
        /// IsVisible is computed once, when the button is built: the button is hidden when the
        /// database is read-only. Enabling is left to CanExecuteReInstalCommand.
        /// </summary>
        private LibRibbonButtonData CreateReInstalRibbonButtonData() {
            LibRibbonButtonData viewModelButtonData = new LibRibbonButtonData();
            viewModelButtonData.Label = "Restablecer";
            viewModelButtonData.Command = ReInstalCommand;
            viewModelButtonData.LargeImage = new Uri("/TelneVan.Aos.Uil.PrnStt;component/Images/print_model_reinstall.png", UriKind.Relative);
            viewModelButtonData.ToolTipDescription = "Restablecer Modelo de Impresoaras";
            viewModelButtonData.ToolTipTitle = "Restablecer";
            viewModelButtonData.IsVisible = !LibDefGen.DataBaseInfo.IsReadOnlyRMDB;
            return viewModelButtonData;
        }

        /// <summary>
        /// Adds ReInstalCommand to the base refresh, so its enabled state is re-evaluated whenever
        /// the other commands are.
        /// </summary>
        protected override void ExecuteCommandsRaiseCanExecuteChanged() {
            base.ExecuteCommandsRaiseCanExecuteChanged();
            ReInstalCommand.RaiseCanExecuteChanged();
        }

        protected override bool CanExecuteSearchCommand() {
            return CanSearch;
        }

        /// <summary>
        /// Also requires a programmer session, matching the removal of the Insertar button in
        /// InitializeRibbon.
        /// </summary>
        protected override bool CanExecuteCreateCommand() {
            return CanCreate && LibSpecialSession.IsActiveProgrammerParameter();
        }

        protected override bool CanExecuteReadCommand() {
            return CanRead;           
        }

        /// <summary>
        /// Printing is always disabled here.
        /// </summary>
        protected override bool CanExecutePrintCommand() {
            return false;
        }

        /// <summary>
        /// Needs CanUpdate and a selected row. In full AOS the user must hold the "Modificar Modelo
        /// de Impresora" right under "Configuración de Impresión". Otherwise only the advanced-mode
        /// flag decides.
        /// </summary>
        protected override bool CanExecuteUpdateCommand() {
            if (CanUpdate && CurrentItem != null) {
                if (LibPrnSttGlobals.IsFullAOS) {
                    return LibSecurityManager.CurrentUserHasAccessTo("Configuración de Impresión", "Modificar Modelo de Impresora");
                } else {
                    return LibDefGen.ProgramIsInAdvancedWay;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Needs CanDelete, a selected row and a programmer session.
        /// </summary>
        protected override bool CanExecuteDeleteCommand() {
            return CanDelete && CurrentItem != null && LibSpecialSession.IsActiveProgrammerParameter();
        }

        /// <summary>
        /// Module access is always granted; each command does its own gating.
        /// </summary>
        protected override bool HasAccessToModule() {
            return true;
        }

        /// <summary>
        /// No selection is needed, since restore works on the whole list. The rule has the same two
        /// branches as update, but checks the "Restablecer Modelo de Impresora" right.
        /// </summary>
        private bool CanExecuteReInstalCommand() {
            if (LibPrnSttGlobals.IsFullAOS) {
                return LibSecurityManager.CurrentUserHasAccessTo("Configuración de Impresión", "Restablecer Modelo de Impresora");
            } else {
                return LibDefGen.ProgramIsInAdvancedWay;
            }
        }

        /// <summary>
        /// AccessViolationException is rethrown. Any other failure during the restore is shown in
        /// the error dialog.
        /// </summary>
        private void ExecuteReInstalCommand() {
            try {
                ReInstallFromFile();
            } catch (AccessViolationException) {
                throw;
            } catch (Exception generalEx) {
                LibMessages.RaiseError.ShowError(generalEx);
            }
        }

        #region ILibMefInstallValues Members
        /// <summary>
        /// PrnModel.xml is loaded first, and PrnCode.xml only if that succeeds, because codes
        /// belong to models. The result is true only when both loads succeed. For example, if the
        /// model file fails, the code file is never read and false is returned.
        /// </summary>
        public bool InstallFromFile() {
            bool result = false;
            string _path = System.IO.Path.Combine(LibWorkPaths.PathOfTablesRst(true), "PrnModel.xml");
            string _pathCodes = System.IO.Path.Combine(LibWorkPaths.PathOfTablesRst(true), @"PrnCode.xml");
            if (LibImportExport.InstallData(_path, "Modelo de Impresora", new LibPrinterModelImpExp(), string.Empty)) {
                result = LibImportExport.InstallData(_pathCodes, "Códigos de Impresora", new LibPrinterCodeImpExp(), string.Empty);
            }
            return result;
        }
        #endregion
        /// <summary>
        /// Follows the same model-then-codes order as InstallFromFile, but calls ReInstallData,
        /// passing false,false for the model file and true,true for the code file.
        /// </summary>
        internal bool ReInstallFromFile() {
            bool result = false;
            string _path = System.IO.Path.Combine(LibWorkPaths.PathOfTablesRst(true), "PrnModel.xml");
            string _pathCodes = System.IO.Path.Combine(LibWorkPaths.PathOfTablesRst(true), @"PrnCode.xml");
            if (LibImportExport.ReInstallData(_path, "Modelo de Impresora", new LibPrinterModelImpExp(), string.Empty, false, false)) {
                result = LibImportExport.ReInstallData(_pathCodes, "Códigos de Impresora", new LibPrinterCodeImpExp(), string.Empty, true, true);
            }
            return result;
        }

        /// <summary>
        /// Wraps the selected model in a one-item list, and the business component must accept it
        /// for Modificar. The editor then gets a new PrinterModelViewModel built from
        /// CurrentItem.GetModel() and initialized for Modificar. With no selection, a warning
        /// appears only when the list has rows. Alert exceptions show as warnings and other
        /// exceptions as errors.
        /// </summary>
        protected override void ExecuteUpdateCommand() {
            try {
                if (CurrentItem != null) {
                    IList<TelneVan.Aos.Ccl.PrnStt.PrinterModel> _data = new List<TelneVan.Aos.Ccl.PrnStt.PrinterModel>();
                    _data.Add(CurrentItem.GetModel());
                    if (BusinessComponent.CanBeChoosen(_data, eAccionSR.Modificar) && _data.Count > 0) {
                        PrinterModelViewModel _viewModel = new PrinterModelViewModel(CurrentItem.GetModel(), eAccionSR.Modificar);
                        _viewModel.InitializeViewModel(eAccionSR.Modificar);
                        LibMessages.EditViewModel.ShowEditor(_viewModel, true);
                    }
                } else {
                    if (Items != null && Items.Count > 0) {
                        LibMessages.MessageBox.Warning(this, "Debe seleccionar un elemento de la lista para ejecutar la acción.", Title);
                    }
                }
            } catch (AccessViolationException) {
                throw;
            } catch (CyretraAlertException Ex) {
                LibMessages.MessageBox.Warning(this, Ex.Message, ModuleName);
            } catch (Exception generalEx) {
                LibMessages.RaiseError.ShowError(generalEx, ModuleName);
            }
        }

        /// <summary>
        /// Same path as ExecuteUpdateCommand, but with eAccionSR.Consultar, so the editor opens for
        /// viewing.
        /// </summary>
        protected override void ExecuteReadCommand() {
            try {
                if (CurrentItem != null) {
                    IList<TelneVan.Aos.Ccl.PrnStt.PrinterModel> _data = new List<TelneVan.Aos.Ccl.PrnStt.PrinterModel>();
                    _data.Add(CurrentItem.GetModel());
                    if (BusinessComponent.CanBeChoosen(_data, eAccionSR.Consultar) && _data.Count > 0) {
                        PrinterModelViewModel _viewModel = new PrinterModelViewModel(CurrentItem.GetModel(), eAccionSR.Consultar);
                        _viewModel.InitializeViewModel(eAccionSR.Consultar);
                        LibMessages.EditViewModel.ShowEditor(_viewModel, true);
                    }
                } else {
                    if (Items != null && Items.Count > 0) {
                        LibMessages.MessageBox.Warning(this, "Debe seleccionar un elemento de la lista para ejecutar la acción.", Title);
                    }
                }
            } catch (AccessViolationException) {
                throw;
            } catch (CyretraAlertException Ex) {
                LibMessages.MessageBox.Warning(this, Ex.Message, ModuleName);
            } catch (Exception generalEx) {
                LibMessages.RaiseError.ShowError(generalEx, ModuleName);
            }
        }
        #endregion
        #endregion
    }
}
