/*
 * Hosts the printer-settings screen by combining several child view models, one for each graphic
 * or text printing area, and saving them all through a single action. InitializeLookAndFeel builds
 * the children. The setters of PrinterModel, AditionalInfo and ReportsMargins copy each child's
 * ribbon controls into a group held here. Whenever the mode or sub-module selection changes,
 * AssertRibbonFromSelectedModule adds the group of the visible sub-module to the first ribbon tab
 * and removes the others. Validation and saving always cover the graphic settings and the general
 * margin, and cover the current printer only in some cases. OnClosing asks whether to save and
 * reuses the same action.
 */
using System;
using System.Collections.Generic;
using TelneVan.Aos.Base;
using TelneVan.Aos.Catching;
using TelneVan.Aos.Ccl.PrnStt;
using TelneVan.Aos.DefGen;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.UI.Mvvm.Ribbon;

namespace TelneVan.Aos.Uil.PrnStt.ViewModel {
    public class PrinterSettingsViewModel : LibGenericViewModel {

        #region Constants

        /// <summary>
        /// These strings are passed to RaisePropertyChanged, so each must match its property's name
        /// exactly or bindings will not refresh.
        /// </summary>
        public const string GraphPrnSettingsPropertyName = "GraphPrnSettings";
        public const string GraphPrnGeneralMarginPropertyName = "GraphPrnGeneralMargin";
        public const string GraphPrnReportsMarginsPropertyName = "GraphPrnReportsMargins";
        public const string AdvancedSettingsPropertyName = "AdvancedSettings";
        public const string CurrentPrinterPropertyName = "CurrentPrinter";
        public const string PrinterModelPropertyName = "PrinterModel";
        public const string AditionalInfoPropertyName = "AditionalInfo";
        public const string ReportsMarginsPropertyName = "ReportsMargins";
        public const string PrintTipsPropertyName = "PrintTips";
        public const string SelectedReportsMarginPropertyName = "SelectedReportsMargin";
        public const string SelectedModePropertyName = "SelectedMode";
        public const string SelectedGraphicModulePropertyName = "SelectedGraphicModule";
        public const string SelectedTextModulePropertyName = "SelectedTextModule";
        public const string IsSelectedPrinterModelModulePropertyName = "IsSelectedPrinterModelModule";

        #endregion

        #region Attributes

        private GraphPrnSettingsViewModel _GraphPrnSettings;
        private GraphPrnGeneralMarginViewModel _GraphPrnGeneralMargin;
        private GraphPrnReportMarginViewModel _GraphPrnReportsMargins;
        private AdvancedSettingsViewModel _AdvancedSettings;
        private CurrentPrinterViewModel _CurrentPrinter;
        private PrinterModelMngViewModel _PrinterModel;
        private ConfigPrnAditionalInfoViewModel _AditionalInfo;
        private GraphPrnReportMarginMngViewModel _ReportsMargins;
        private PrintTipsViewModel _PrintTips;
        /// <summary>
        /// These selection fields start at the first member of each enum, so a new screen opens in
        /// Graphic mode with GraphPrnSettings and CurrentPrinter selected.
        /// </summary>
        private ePrinterMode _SelectedMode;
        private ePrnSttGraphicModule _SelectedGraphicModule;
        private ePrnSttTextModule _SelectedTextModule;
        #endregion //Attributes

        #region Enums
        /// <summary>
        /// SelectedMode, SelectedGraphicModule and SelectedTextModule expose these enums as ints,
        /// so each member's position is the number the view sends: Graphic is 0 and Text is 1.
        /// Reordering the members changes what each number selects.
        /// </summary>
        private enum ePrinterMode {
            Graphic,
            Text
        }
        private enum ePrnSttGraphicModule {
            GraphPrnSettings,
            GraphPrnGeneralMargin,
            GraphPrnReportsMargins,
            AdvancedSettings
        }
        private enum ePrnSttTextModule {
            CurrentPrinter,
            PrinterModel,
            AditionalInfo
        }

        #endregion

        #region Properties
        public override string ModuleName {
            get {
                return "Configuración de Impresión";
            }
        }

        /// <summary>
        /// Read from LibApp on every get, not cached.
        /// </summary>
        public string ComputerName {
            get {
                return LibApp.MachineName();
            }
        }

        public GraphPrnSettingsViewModel GraphPrnSettings {
            get {
                return _GraphPrnSettings;
            }
            set {
                if (_GraphPrnSettings != value) {
                    _GraphPrnSettings = value;
                    RaisePropertyChanged(GraphPrnSettingsPropertyName);
                }
            }
        }

        public GraphPrnGeneralMarginViewModel GraphPrnGeneralMargin {
            get {
                return _GraphPrnGeneralMargin;
            }
            set {
                if (_GraphPrnGeneralMargin != value) {
                    _GraphPrnGeneralMargin = value;
                    RaisePropertyChanged(GraphPrnGeneralMarginPropertyName);
                }
            }
        }

        public GraphPrnReportMarginViewModel GraphPrnReportsMargins {
            get {
                return _GraphPrnReportsMargins;
            }
            set {
                if (_GraphPrnReportsMargins != value) {
                    _GraphPrnReportsMargins = value;
                    RaisePropertyChanged(GraphPrnReportsMarginsPropertyName);
                }
            }
        }	

        public AdvancedSettingsViewModel AdvancedSettings {
            get {
                return _AdvancedSettings;
            }
            set {
                if (_AdvancedSettings != value) {
                    _AdvancedSettings = value;
                    RaisePropertyChanged(AdvancedSettingsPropertyName);
                }
            }
        }

        public CurrentPrinterViewModel CurrentPrinter {
            get {
                return _CurrentPrinter;
            }
            set {
                if (_CurrentPrinter != value) {
                    _CurrentPrinter = value;
                    RaisePropertyChanged(CurrentPrinterPropertyName);
                }
            }
        }

        public PrinterModelMngViewModel PrinterModel {
            get {
                return _PrinterModel;
            }
            set {
                if (_PrinterModel != value) {
                    _PrinterModel = value;
                    RaisePropertyChanged(PrinterModelPropertyName);
                    // The ribbon group is rebuilt only after the change is announced. Assigning
                    // null keeps the previous PrinterModelRibbonGroup.
                    OnPrinterModelChanged();
                }
            }
        }

        public ConfigPrnAditionalInfoViewModel AditionalInfo {
            get {
                return _AditionalInfo;
            }
            set {
                if (_AditionalInfo != value) {
                    _AditionalInfo = value;
                    RaisePropertyChanged(AditionalInfoPropertyName);
                    OnAditionalInfoChanged();
                }
            }
        }

        public GraphPrnReportMarginMngViewModel ReportsMargins {
            get {
                return _ReportsMargins;
            }
            set {
                if (_ReportsMargins != value) {
                    _ReportsMargins = value;
                    RaisePropertyChanged(ReportsMarginsPropertyName);
                    OnReportsMarginsChanged();
                }
            }
        }

        public PrintTipsViewModel PrintTips {
            get {
                return _PrintTips;
            }
            set {
                if (_PrintTips != value) {
                    _PrintTips = value;
                    RaisePropertyChanged(PrintTipsPropertyName);
                }
            }
        }

        public RelayCommand ActionCommand { get; private set; }

        /// <summary>
        /// Evaluated again on every read through CurrentProgramUsePrnTextMode.
        /// </summary>
        public bool CurrentProgramUseTextMode {
            get {
                return CurrentProgramUsePrnTextMode();
            }
        }

        /// <summary>
        /// Starts from the base class's validation errors, then adds a Spanish heading and a
        /// message for each child whose Error is not blank. Because each message already ends in
        /// NewLine and the join adds another, every section prints as a heading line, a message
        /// line and a blank line. The current printer is listed only in text-mode programs, and
        /// only when its sub-module is selected or its PrinterModel is not blank.
        /// </summary>
        public override string Error {
            get {
                List<string> errors = new List<string>(BuildValidationErrors());
                if (!LibString.IsNullOrEmpty(GraphPrnSettings.Error, true)) {
                    errors.Add("Parámetros de Impresión Gráfica: ");
                    errors.Add(GraphPrnSettings.Error + Environment.NewLine);
                }
                if (!LibString.IsNullOrEmpty(GraphPrnGeneralMargin.Error, true)) {
                    errors.Add("Márgenes Generales de Impresión: ");
                    errors.Add(GraphPrnGeneralMargin.Error + Environment.NewLine);
                }
                //No se hace nada con errores en AdvancedSettings
                if (CurrentProgramUseTextMode) {
                    if (IsSelectedCurrentPrinterModule || !LibString.IsNullOrEmpty(CurrentPrinter.PrinterModel, true)) {
                        if (!LibString.IsNullOrEmpty(CurrentPrinter.Error, true)) {
                            errors.Add("Impresora Actual: ");
                            errors.Add(CurrentPrinter.Error + Environment.NewLine);
                        }
                    }
                }
                return string.Join(Environment.NewLine, errors);
            }
        }

        /// <summary>
        /// The current printer counts only in text-mode programs, and only when its sub-module is
        /// selected or it already has a non-blank PrinterModel. Report margins and advanced
        /// settings never affect the result.
        /// </summary>
        public override bool IsValid {
            get {
                if (CurrentProgramUseTextMode && (IsSelectedCurrentPrinterModule || !LibString.IsNullOrEmpty(CurrentPrinter.PrinterModel, true))) {
                    return GraphPrnSettings.IsValid && GraphPrnGeneralMargin.IsValid && 
                        CurrentPrinter.IsValid;
                }
                return GraphPrnSettings.IsValid && GraphPrnGeneralMargin.IsValid;
            }
        }

        /// <summary>
        /// Any int is cast to the enum without a range check. Setting 1 switches to Text, raises
        /// the notification and then updates the ribbon groups.
        /// </summary>
        public int SelectedMode {
            get {
                return (int)_SelectedMode;
            }
            // AssertRibbonFromSelectedModule reads PrinterModel, AditionalInfo and ReportsMargins,
            // so this setter and the two below must not change the value before
            // InitializeLookAndFeel has created those children.
            set {
                if ((int)_SelectedMode != value) {
                    _SelectedMode = (ePrinterMode)value;
                    RaisePropertyChanged(SelectedModePropertyName);
                    AssertRibbonFromSelectedModule();
                }
            }
        }

        public int SelectedGraphicModule {
            get {
                return (int)_SelectedGraphicModule;
            }
            set {
                if ((int)_SelectedGraphicModule != value) {
                    _SelectedGraphicModule = (ePrnSttGraphicModule)value;
                    RaisePropertyChanged(SelectedGraphicModulePropertyName);
                    AssertRibbonFromSelectedModule();
                }
            }
        }

        public int SelectedTextModule {
            get {
                return (int)_SelectedTextModule;
            }
            set {
                if ((int)_SelectedTextModule != value) {
                    _SelectedTextModule = (ePrnSttTextModule)value;
                    RaisePropertyChanged(SelectedTextModulePropertyName);
                    AssertRibbonFromSelectedModule();
                }
            }
        }

        /// <summary>
        /// True only in Text mode. SelectedTextModule keeps its value while Graphic mode is shown,
        /// so this returns true again on switching back to Text.
        /// </summary>
        public bool IsSelectedPrinterModelModule {
            get {
                return _SelectedMode == ePrinterMode.Text &&
                    _SelectedTextModule == ePrnSttTextModule.PrinterModel;
            }
        }

        public bool IsSelectedAditionalInfoModule {
            get {
                return _SelectedMode == ePrinterMode.Text &&
                    _SelectedTextModule == ePrnSttTextModule.AditionalInfo;
            }
        }

        public bool IsSelectedCurrentPrinterModule {
            get {
                return _SelectedMode == ePrinterMode.Text &&
                    _SelectedTextModule == ePrnSttTextModule.CurrentPrinter;
            }
        }

        public bool IsSelectedReportsMarginsModule {
            get {
                return _SelectedMode == ePrinterMode.Graphic &&
                    _SelectedGraphicModule == ePrnSttGraphicModule.GraphPrnReportsMargins;
            }
        }

        /// <summary>
        /// Filled by the On…Changed methods and added to or removed from the first tab by
        /// AssertRibbonFromSelectedModule.
        /// </summary>
        public LibRibbonGroupData PrinterModelRibbonGroup { get; set; }
        public LibRibbonGroupData AditionalInfoRibbonGroup { get; set; }
        public LibRibbonGroupData ReportsMarginsRibbonGroup { get; set; }

        /// <summary>
        /// Returned from OnClosing; true keeps the window open.
        /// </summary>
        public bool StopClosing { get; set; }
        /// <summary>
        /// Set true during initialization and cleared only after a successful save, so closing
        /// before saving always prompts.
        /// </summary>
        public bool IsDirty { get; set; }
        #endregion

        #region Public Methods

        public PrinterSettingsViewModel() { }

        #endregion

        #region Protected Methods

        protected override void InitializeCommands() {
            base.InitializeCommands();
            ActionCommand = new RelayCommand(ExecuteActionCommand, CanExecuteActionCommand);
        }

        /// <summary>
        /// Hides the application menu and puts the save-and-exit button first in the first group of
        /// the first tab, but only when tabs exist. The button copies ActionCommand when it is
        /// created, so InitializeCommands must have run first.
        /// </summary>
        protected override void InitializeRibbon() {
            base.InitializeRibbon();
            base.RibbonData.ApplicationMenuData = new LibRibbonMenuButtonData() {
                IsVisible = false
            };

            if (base.RibbonData.TabDataCollection != null && base.RibbonData.TabDataCollection.Count > 0) {
                base.RibbonData.TabDataCollection[0].GroupDataCollection[0].ControlDataCollection.Insert(0, CreateActionRibbonButton());
            }
        }

        /// <summary>
        /// Each record-based child gets a new record for this machine and is initialized in Nuevo
        /// mode. The subscription on CurrentPrinter forwards its key changes. The last five
        /// assignments run the setters that build the ribbon groups. GraphPrnReportsMargins is used
        /// only by CanExecuteActionCommand.
        /// </summary>
        protected override void InitializeLookAndFeel() {
            base.InitializeLookAndFeel();
            IsDirty = true;      

            GraphPrnGeneralMargin = new GraphPrnGeneralMarginViewModel(new GraphPrnGeneralMargin() {
                MachineName = LibApp.MachineName()
            }, eAccionSR.Nuevo);
            GraphPrnGeneralMargin.InitializeViewModel(eAccionSR.Nuevo);
            GraphPrnReportsMargins = new GraphPrnReportMarginViewModel(new GraphPrnReportMargin(), eAccionSR.Nuevo);
            GraphPrnReportsMargins.InitializeViewModel(eAccionSR.Nuevo);
            GraphPrnSettings = new GraphPrnSettingsViewModel(new GraphPrnSettings() {
                Consecutivo = 1
            }, eAccionSR.Nuevo);
            GraphPrnSettings.InitializeViewModel(eAccionSR.Nuevo);
            CurrentPrinter = new CurrentPrinterViewModel(new CurrentPrinter() {
                MachineName = LibApp.MachineName()
            }, eAccionSR.Nuevo);
            CurrentPrinter.InitializeViewModel(eAccionSR.Nuevo);
            CurrentPrinter.PropertyChanged += CurrentPrinter_PropertyChanged;
            PrinterModel = new PrinterModelMngViewModel();
            AdvancedSettings = new AdvancedSettingsViewModel();
            AditionalInfo = new ConfigPrnAditionalInfoViewModel();
            ReportsMargins = new GraphPrnReportMarginMngViewModel();
            PrintTips = new PrintTipsViewModel();
        }
        /// <summary>
        /// IsClosing stays true during a save so that ExecuteActionCommand does not raise a second
        /// close request. On Guardar, StopClosing is taken from IsDirty after saving, so a form
        /// that was not saved shows its errors, stays open and clears IsClosing. Cancelar keeps the window open and clears
        /// IsClosing. Any other answer, or no answer, leaves StopClosing false, and the window
        /// closes without saving.
        /// </summary>
        public override bool OnClosing() {
            IsClosing = true;
            StopClosing = false;
            if (IsDirty) {
                string sMessage = string.Format("¿Desea guardar los cambios efectuados en {0}?", ModuleName);
                bool abortPressed = false;
                string buttonPressed = LibMessages.MessageBox.RequestOption(this, sMessage, Title, new string[] { "Guardar", "No Guardar", "Cancelar" }, out abortPressed); ;
                if (LibString.S1IsEqualToS2(buttonPressed, "Guardar")) {
                    StopClosing = !(IsValid);
                    ExecuteActionCommand();
                    StopClosing = IsDirty;
                    IsClosing = !StopClosing;
                } else if (LibString.S1IsEqualToS2(buttonPressed, "No Guardar")) {
                    StopClosing = false;
                } else if (LibString.S1IsEqualToS2(buttonPressed, "Cancelar")) {
                    StopClosing = true;
                    IsClosing = false;
                }
            }
            return StopClosing;
        }

        #endregion

        #region Private Methods
        private LibRibbonButtonData CreateActionRibbonButton() {
            return new LibRibbonButtonData() {
                Label = "Modificar y Salir",
                Command = ActionCommand,
                LargeImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/saveAndClose.png", UriKind.Relative),
                ToolTipDescription = "Guarda los cambios en " + ModuleName + ".",
                ToolTipTitle = "Ejecutar Acción (F6)",
                IsVisible = true
            };
        }
        /// <summary>
        /// All three graphic children must be able to execute their action, including the
        /// report-margin child, which ExecuteActionCommand does not save.
        /// </summary>
        private bool CanExecuteActionCommand() {
            return GraphPrnSettings.ExecuteActionCommand.CanExecute(null)
                && GraphPrnGeneralMargin.ExecuteActionCommand.CanExecute(null)
                && GraphPrnReportsMargins.ExecuteActionCommand.CanExecute(null);
        }
        /// <summary>
        /// Validates first. It then saves in this order: graphic settings, general margin, the
        /// current printer (under the same condition used in Error), and the advanced-settings
        /// session parameters. LibInitPrnSttLibrary.Initialize runs only after all of these have
        /// been saved. If a child throws part way through, the children already saved stay saved
        /// and IsDirty stays true.
        /// </summary>
        private void ExecuteActionCommand() {
            try {
                if (!IsValid) {
                    LibMessages.RaiseError.ShowError(new CyretraValidationException(Error), ModuleName);
                    return;
                }
                GraphPrnSettings.ExecuteActionCommand.Execute(null);
                GraphPrnGeneralMargin.ExecuteActionCommand.Execute(null);

                if (CurrentProgramUseTextMode) {
                    if (IsSelectedCurrentPrinterModule || !LibString.IsNullOrEmpty(CurrentPrinter.PrinterModel, true)) {
                        CurrentPrinter.ExecuteActionCommand.Execute(null);
                    }
                }

                AdvancedSettings.ModificarParametrosDeSesionCommand.Execute(null);
                LibInitPrnSttLibrary.Initialize();
                // Clearing IsDirty stops a later OnClosing from asking again. The close request is
                // raised only when the save did not start from OnClosing.
                DialogResult = true;
                IsDirty = false;
                if (!IsClosing) {
                    RaiseRequestCloseEvent();
                }
            } catch (AccessViolationException) {
                throw;
            } catch (Exception ex) {
                LibMessages.RaiseError.ShowError(ex);
            }
        }
        /// <summary>
        /// True when the running product matches any of the six product initials. Only those
        /// programs check and save the current printer.
        /// </summary>
        internal static bool CurrentProgramUsePrnTextMode() {
            return LibDefGen.IsProduct(LibProduct.GetInitialsRet()) || LibDefGen.IsProduct(LibProduct.GetInitialsIva())
                || LibDefGen.IsProduct(LibProduct.GetInitialsSaw()) || LibDefGen.IsProduct(LibProduct.GetInitialsDer())
                || LibDefGen.IsProduct(LibProduct.GetInitialsWinNomina()) || LibDefGen.IsProduct(LibProduct.GetInitialsAdmEcuador());
        }

        /// <summary>
        /// Copies the controls from the child's first group of its first tab into a new group named
        /// after the child's ModuleName. The same control objects are shared, not cloned, and that
        /// tab and group must exist.
        /// </summary>
        private void OnPrinterModelChanged() {
            if (PrinterModel != null) {
                PrinterModelRibbonGroup = new LibRibbonGroupData(PrinterModel.ModuleName);
                foreach (LibRibbonControlData control in PrinterModel.RibbonData.TabDataCollection[0].GroupDataCollection[0].ControlDataCollection) {
                    PrinterModelRibbonGroup.ControlDataCollection.Add(control);
                }
            }
        }

        /// <summary>
        /// Same as OnPrinterModelChanged, except that controls labelled "Salir" are left out.
        /// </summary>
        private void OnAditionalInfoChanged() {
            if (AditionalInfo != null) {
                AditionalInfoRibbonGroup = new LibRibbonGroupData(AditionalInfo.ModuleName);
                foreach (LibRibbonControlData control in AditionalInfo.RibbonData.TabDataCollection[0].GroupDataCollection[0].ControlDataCollection) {
                    if (!LibString.S1IsEqualToS2(control.Label, "Salir")) {
                        AditionalInfoRibbonGroup.ControlDataCollection.Add(control);
                    }
                }
            }
        }
        private void OnReportsMarginsChanged() {
            if (ReportsMargins != null) {
                ReportsMarginsRibbonGroup = new LibRibbonGroupData(ReportsMargins.ModuleName);
                foreach (LibRibbonControlData control in ReportsMargins.RibbonData.TabDataCollection[0].GroupDataCollection[0].ControlDataCollection) {
                    ReportsMarginsRibbonGroup.ControlDataCollection.Add(control);
                }
            }
        }

        /// <summary>
        /// Each of the three groups is added when its sub-module is visible and is otherwise
        /// removed by ModuleName. For example, in Text mode with PrinterModel selected, the
        /// PrinterModel group is added and the AditionalInfo and ReportsMargins groups are removed.
        /// </summary>
        private void AssertRibbonFromSelectedModule() {
            if (IsSelectedPrinterModelModule) {
                RibbonData.TabDataCollection[0].AddTabGroupData(PrinterModelRibbonGroup);
            } else {
                RibbonData.RemoveRibbonGroup(PrinterModel.ModuleName);
            }
            if (IsSelectedAditionalInfoModule) {
                RibbonData.TabDataCollection[0].AddTabGroupData(AditionalInfoRibbonGroup);
            } else {
                RibbonData.RemoveRibbonGroup(AditionalInfo.ModuleName);
            }
            if (IsSelectedReportsMarginsModule) {
                RibbonData.TabDataCollection[0].AddTabGroupData(ReportsMarginsRibbonGroup);
            } else {
                RibbonData.RemoveRibbonGroup(ReportsMargins.ModuleName);
            }
        }

        /// <summary>
        /// Re-announces CurrentPrinter when the child's printer name, model or AppliesForPrinters
        /// changes, so that bindings going through this view model update.
        /// </summary>
        private void CurrentPrinter_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            try {
                // PrinterModelPropertyName is this class's constant, but its text "PrinterModel"
                // also matches the name of the CurrentPrinter child's property.
                if (LibString.S1IsEqualToS2(e.PropertyName, "PrinterName") || LibString.S1IsEqualToS2(e.PropertyName, PrinterModelPropertyName)
                    || LibString.S1IsEqualToS2(e.PropertyName, "AppliesForPrinters")
                ) {
                    RaisePropertyChanged(CurrentPrinterPropertyName);
                }
            } catch (AccessViolationException) {
                throw;
            } catch (Exception ex) {
                LibMessages.RaiseError.ShowError(ex);
            }
        }
        #endregion Private Methods
    }
}
