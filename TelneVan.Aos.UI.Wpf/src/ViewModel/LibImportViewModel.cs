/*
 * Runs an install, reinstall or other import of a module's records from a file on a
 * BackgroundWorker, and exposes the progress to bound WPF controls. The execute command starts a
 * worker whose DoWork calls ProcessStep. ProcessStep reads and validates the file through the
 * ILibImpExp object, then for install or reinstall hands the validated XML to AddRecord. The
 * import routines report progress to LibProgressManager, whose event is forwarded to the worker
 * and applied to the progress properties on the UI thread. InitializeViewModel must supply the
 * action before the ribbon and texts are right, OnLoad starts the run itself when unattended, and
 * closing is refused while the worker is busy.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Xml;
using TelneVan.Aos.Base;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.UI.Mvvm.Ribbon;
using TelneVan.Aos.DefGen;

namespace TelneVan.Aos.UI.Wpf.ViewModel {
    /// <summary>
    /// Setters raise change notification only when the value actually differs, so bound controls
    /// refresh once per real change.
    /// </summary>
    public class LibImportViewModel : LibGenericViewModel {
        #region Constantes
        /// <summary>
        /// These names are passed to RaisePropertyChanged, and each must match its property's name
        /// exactly or the bindings will not refresh.
        /// </summary>
        public const string ProcessTitlePropertyName = "ProcessTitle";
        public const string ModuleNamePropertyName = "ModuleName";
        public const string FileNamePropertyName = "FileName";
		public const string ProgressPrimaryMessagePropertyName = "ProgressPrimaryMessage";
        public const string ProgressSecondaryMessagePropertyName = "ProgressSecondaryMessage";
        public const string ProgressValuePropertyName = "ProgressValue";
        public const string IsVisibleProgressPanelPropertyName = "IsVisibleProgressPanel";
        public const string ProgressMaximumPropertyName = "ProgressMaximum";
        public const string ProcessInfoPropertyName = "ProcessInfo";
        public const string SeparatorPropertyName = "Separator";
        public const string RunUnattendedPropertyName = "RunUnattended";
        #endregion Constantes

        #region Variables Instancia
        string _searchFileMessageTitle = "Seleccione el archivo.";
        /// <summary>
        /// Filter in the standard file dialog format of description|pattern pairs, giving three
        /// choices to the open-file message.
        /// </summary>
        string _searchFileMessageFilter = "Archivo .txt (*.txt)|*.txt|Archivo .xml (*.xml)|*.xml|Todos los archivos (*.*)|*.*";
        /// <summary>
        /// Install is the default until InitializeViewModel stores the real action, which then
        /// picks the ribbon label, info text, title and whether browsing is enabled.
        /// </summary>
        eActionImpExp _action = eActionImpExp.eAIE_Instalar;
        string _processTitle;
        string _moduleName;
        string _fileName;
        string _progressPrimaryMessage;
        string _progressSecondaryMessage;
        decimal _progressValue;
        /// <summary>
        /// The starting value of 100 is replaced by the read record count during validation, and
        /// again by the validated count before records are added.
        /// </summary>
        decimal _progressMaximum = 100;
        /// <summary>
        /// Set from the start of a run until it ends successfully or with an error;
        /// CanExecuteCancel and OnClosing both test it.
        /// </summary>
        BackgroundWorker _bWorker;
        bool _isVisibleProgressPanel;
        ILibImpExp _importExport;
        string _processInfo;
        /// <summary>
        /// The import routines report through this manager, and its event is forwarded to the
        /// worker.
        /// </summary>
        LibProgressManager _progressManager;
        string _separator;
        bool _runUnattended;
        #endregion Variables Instancia
		#region Propiedades
        public override string ModuleName {
            get {
                return _moduleName;
            }
        }
        public string ProcessTitle {
            get {
                return _processTitle;
            }
            set {
                if (_processTitle != value) {
                    _processTitle = value;
					RaisePropertyChanged(ProcessTitlePropertyName);
                }
            }
        }
        public string ProcessInfo {
            get {
                return _processInfo;
            }
            set {
                if (_processInfo != value) {
                    _processInfo = value;
                    RaisePropertyChanged(ProcessInfoPropertyName);
                }
            }
        }
        public string FileName {
            get {
                return _fileName;
            }
            set {
                if (_fileName != value) {
                    _fileName = value;
                    RaisePropertyChanged(FileNamePropertyName);
                }
            }
        }
		public string ProgressPrimaryMessage {
            get {
                return _progressPrimaryMessage;
            }
            set {
                if (_progressPrimaryMessage != value) {
                    _progressPrimaryMessage = value;
					RaisePropertyChanged(ProgressPrimaryMessagePropertyName);
                }
            }
        }
        public string ProgressSecondaryMessage {
            get {
                return _progressSecondaryMessage;
            }
            set {
                if (_progressSecondaryMessage != value) {
                    _progressSecondaryMessage = value;
					RaisePropertyChanged(ProgressSecondaryMessagePropertyName);
                }
            }
        }
        public decimal ProgressValue {
            get {
                return _progressValue;
            }
            set {
                if (_progressValue != value) {
                    _progressValue = value;
					RaisePropertyChanged(ProgressValuePropertyName);
                }
            }
        }
        public decimal ProgressMaximum {
            get {
                return _progressMaximum;
            }
            set {
                if (_progressMaximum != value) {
                    _progressMaximum = value;
                    RaisePropertyChanged(ProgressMaximumPropertyName);
                }
            }
        }
        public bool IsVisibleProgressPanel {
            get {
                return _isVisibleProgressPanel;
            }
            set {
                if (_isVisibleProgressPanel != value) {
                    _isVisibleProgressPanel = value;
                    RaisePropertyChanged(IsVisibleProgressPanelPropertyName);
                }
            }
        }
		public string SearchFileMessageTitle {
            get {
                return _searchFileMessageTitle;
            }
            set {
                _searchFileMessageTitle = value;
            }
        }
        public string SearchFileMessageFilter {
            get {
                return _searchFileMessageFilter;
            }
            set {
                _searchFileMessageFilter = value;
            }
        }
        public string Separator {
            get {
                return _separator;
            }
            set {
                if (_separator != value) {
                    _separator = value;
                    RaisePropertyChanged(SeparatorPropertyName);
                }
            }
        }
        /// <summary>
        /// Governs only the cancel alert and the completion notice; validation errors and failures
        /// are shown either way.
        /// </summary>
        public bool ShowMessages {
            get;
            set;
        }
        /// <summary>
        /// When true, OnLoad starts the process at once and the manual execute command stays
        /// disabled.
        /// </summary>
        public bool RunUnattended {
            get {
                return _runUnattended;
            }
            set {
                if (_runUnattended != value) {
                    _runUnattended = value;
                    RaisePropertyChanged(RunUnattendedPropertyName);
                }
            }
        }
		#endregion Propiedades
		#region Comandos
        public RelayCommand ExecuteActionCommand { get; private set; }
        public RelayCommand SearchPathCommand { get; private set; }
		#endregion Comandos
        /// <summary>
        /// Progress events are forwarded to _bWorker, which exists only once a run has started, so
        /// reports are expected only from inside the worker's DoWork.
        /// </summary>
        public LibImportViewModel(string initModuleName, ILibImpExp initImportExport){
            _moduleName = initModuleName;
            _importExport = initImportExport;
            _progressManager = new LibProgressManager(this);
            _progressManager.ReportProgressEvent += ProgressManager_ReportProgressEvent;
        }

        protected override void InitializeLookAndFeel() {
            base.InitializeLookAndFeel();
            // Only install and reinstall have an info text; any other action, such as import,
            // leaves ProcessInfo as it was.
            if (_action == eActionImpExp.eAIE_Instalar)
                ProcessInfo = InstallInfo();
            else if(_action == eActionImpExp.eAIE_Reinstalar)
                ProcessInfo = ReinstallInfo();
            // ActionStr yields only two labels, so a reinstall of module X gets the title
            // "Re-Instalar X" and every other action gets "Instalar X".
            Title = ActionStr() + " " + ModuleName;
        }

        /// <summary>
        /// Call after construction with the chosen action; the ribbon and look-and-feel are set up
        /// after the action is stored, so their labels follow it.
        /// </summary>
        internal void InitializeViewModel(eActionImpExp valAction)
        {
            _action = valAction;
            InitializeRibbon();
            InitializeLookAndFeel();
        }

        protected override void InitializeCommands(){
			base.InitializeCommands();
			ExecuteActionCommand = new RelayCommand(ExecuteExecuteActionCommand, CanExecuteExecuteActionCommand);
			SearchPathCommand = new RelayCommand(ExecuteSearchPathCommand, CanExecuteSearchPathCommand);
        }

		protected override void InitializeRibbon() {
			base.InitializeRibbon();
            // The button is added only when there is a module name and at least one tab, and the
            // first tab must also have a first group; inserting at position 0 puts the button at
            // the head of that group.
            if (!LibString.IsNullOrEmpty(ModuleName, true) && RibbonData.TabDataCollection != null && RibbonData.TabDataCollection.Count > 0)
            {
                RibbonData.TabDataCollection[0].Header = ModuleName;
                LibRibbonButtonData executeActionRibbonButtonData = CreateExecuteActionRibbonButtonData();
                RibbonData.TabDataCollection[0].GroupDataCollection[0].ControlDataCollection.Insert(0, executeActionRibbonButtonData);
            }
		}
        /// <summary>
        /// Binds ExecuteActionCommand, so InitializeCommands must already have created it when the
        /// ribbon is built.
        /// </summary>
        private LibRibbonButtonData CreateExecuteActionRibbonButtonData()
        {
            return new LibRibbonButtonData
            {
                Label = ActionStr() + " Datos",
                LargeImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/importExport.png", UriKind.Relative),
                Command = ExecuteActionCommand,
                ToolTipDescription = "Ejecutar el proceso.",
                ToolTipTitle = ModuleName + " (F6)",
                IsVisible = true
            };
        }
        /// <summary>
        /// Cancel is allowed only while no worker exists; it is disabled once a run starts and
        /// re-enabled when the run ends with an error or successfully.
        /// </summary>
        protected override bool CanExecuteCancel()
        {
            return _bWorker == null;
        }
        /// <summary>
        /// Requires a non-blank file name; unattended runs are started from OnLoad instead, so this
        /// command is disabled for them.
        /// </summary>
        bool CanExecuteExecuteActionCommand(){
            return !string.IsNullOrWhiteSpace(FileName) && !RunUnattended;
        }
        /// <summary>
        /// Browsing for a file is offered only for the import action; install and reinstall use a
        /// FileName set from outside.
        /// </summary>
        bool CanExecuteSearchPathCommand() {
            return _action == eActionImpExp.eAIE_Importar;
        }

        void ExecuteExecuteActionCommand() {
            try {
                // A second request while a run is still busy is ignored.
                if (_bWorker != null && _bWorker.IsBusy) {
                    return;
                }
                // A missing file is reported and closes the dialog with a false result; an
                // existing file starts the worker.
                if (LibIO.FileExists(FileName)) {
                    InitializeBackgroundWorker();
                    // Progress is reset and the panel shown before RunWorkerAsync, and cancel is
                    // re-queried so it turns disabled now that _bWorker is set.
                    ProgressValue = 0;
                    IsVisibleProgressPanel = true;
                    CancelCommand.RaiseCanExecuteChanged();
                    _bWorker.RunWorkerAsync();
                } else {
                    LibMessages.MessageBox.Error(this, "El archivo especificado para la importación (" + FileName + ") no fue proporcionado o no existe.", "Importación de Datos de " + this.ModuleName);
                    DialogResult = false;
                    RaiseRequestCloseEvent();
                }
            }catch(AccessViolationException) {
                throw;
            } catch(Exception ex) {
                LibMessages.RaiseError.ShowError(ex , ModuleName);
            }
        }
        void ExecuteSearchPathCommand() {
            try {
                // Opens the dialog in the user's documents folder, and the returned path replaces
                // FileName, which CanExecuteExecuteActionCommand then checks.
                FileName = LibMessages.OpenFile.Send(this, SearchFileMessageTitle, SearchFileMessageFilter, Environment.GetFolderPath(Environment.SpecialFolder.Personal));
            }
            catch (AccessViolationException) {
                throw;
            } 
            catch (Exception ex) {
                LibMessages.RaiseError.ShowError(ex, ModuleName);
            }
        }
        /// <summary>
        /// A new worker is built for each run, with progress reporting on so the manager's events
        /// can be forwarded, and cancellation through the worker off.
        /// </summary>
        void InitializeBackgroundWorker() {
            _bWorker = new BackgroundWorker();
            _bWorker.WorkerReportsProgress = true;
            _bWorker.WorkerSupportsCancellation = false;
           _bWorker.DoWork += BWorker_DoWork;
           _bWorker.ProgressChanged += BWorker_ProgressChanged;
           _bWorker.RunWorkerCompleted += BWorker_RunWorkerCompleted;
        }
        public override void OnClosed() {
        }

        /// <summary>
        /// While the worker is busy the user is warned and true is returned; otherwise the base
        /// class's answer is used.
        /// </summary>
        public override bool OnClosing() {
            if (_bWorker != null && _bWorker.IsBusy) {
                LibMessages.MessageBox.Alert(this, "El proceso de " + ActionStr() + " " + ModuleName + " no puede ser cancelado!", "Alerta!");
                return true;
            }   
            return base.OnClosing();
        }

        string ActionStr()
        {
            if (_action == eActionImpExp.eAIE_Reinstalar)
                return "Re-Instalar";
            return "Instalar";
        }

        /// <summary>
        /// The reinstall text embeds the module name and the button label from ActionStr, with line
        /// breaks written as embedded newlines.
        /// </summary>
        string ReinstallInfo()
        {
            StringBuilder info = new StringBuilder();
            info.Append("Este proceso ACTUALIZARA los registros de " + ModuleName + " que usted tiene grabados ");
            info.Append("\ny los sustituirá con los que vienen en el programa de instalación de " + LibDefGen.CyretraName());
            info.Append("\nPresione el botón.  <" + ActionStr() + " Datos>para continuar con el proceso o el");
            info.Append("\nbotón <Cancelar> para salir sin efectuar cambios.");
            info.Append("\n\nNOTA: Una vez que el proceso se haya iniciado, no podrá ser cancelado.");
            return info.ToString();
        }

        string InstallInfo()
        {
            StringBuilder info = new StringBuilder();
            info.Append("En este momento se están CREANDO los registros de " + ModuleName);
            info.Append("\n que vienen en el programa de instalación de " + LibDefGen.CyretraName() + ".");
            info.Append("\n\nNOTA: Este proceso no puede ser cancelado.");
            return info.ToString();
        }

        /// <summary>
        /// Runs on the worker thread. Validation fills xmlDocResult first. For install or
        /// reinstall, all validated records then go to AddRecord, with the reinstall flag true only
        /// for reinstall. Any other action stops after validation. The validation errors are
        /// returned in every case.
        /// </summary>
        StringBuilder ProcessStep(LibProgressManager refManager) {
            XmlDocument xmlDocResult = new XmlDocument();
            StringBuilder errors = ImportAndValidateFile(refManager, xmlDocResult);
            if (_action == eActionImpExp.eAIE_Instalar || _action == eActionImpExp.eAIE_Reinstalar) {
                LibXmlDataParse xmlDataDoc = new LibXmlDataParse(xmlDocResult);
                // The range switches from the read file's record count to the validated document's
                // count before records are added.
                ProgressMaximum = xmlDataDoc.Count();
                _importExport.AddRecord(LibXml.CreateXmlReader(xmlDocResult), refManager, _action != eActionImpExp.eAIE_Instalar);
            }
            return errors;
        }

        /// <summary>
        /// Reads the file through _importExport using Separator, then passes each top-level record
        /// in turn to VerifyIntegrityOfRecord, together with the result document and the error
        /// builder that is returned.
        /// </summary>
        private StringBuilder ImportAndValidateFile(LibProgressManager refManager, XmlDocument refXmlDocResult) {
            StringBuilder result = new StringBuilder();
            LibXmlDataParse xmlDataDocRead = new LibXmlDataParse(_importExport.ImportFile(FileName, Separator));
            // The counter starts at 1, so a 250-record file reports "Validando 1 de 250" through
            // "Validando 250 de 250"; the n0 format adds group separators to large counts.
            int i = 1;
            int count = xmlDataDocRead.Count();
            string msg = string.Empty;
            // The GpData root is created before validation so the result document has a root
            // element, and ProcessStep later parses this document.
            refXmlDocResult.AppendChild(refXmlDocResult.CreateElement("GpData"));
            ProgressMaximum = count;
            foreach (XmlNode nodeAux in xmlDataDocRead.Doc.DocumentElement) {
                // A pending cancellation on the manager stops validation early, and whatever was
                // validated so far is kept.
                if (refManager.CancellationPending) break;
                _importExport.VerifyIntegrityOfRecord(LibXml.CreateXmlReader(nodeAux), refXmlDocResult, result);
                msg = string.Format("Validando {0:n0} de {1:n0}", i, count);
                // The record index is the progress value, so with ProgressMaximum equal to count
                // the bar runs from 1 to the record count rather than as a percentage.
                refManager.ReportProgress(i, "Ejecutando por favor espere...", msg, false);
                ++i;
            }
            return result;
        }

        #region BackgroundWorker
        /// <summary>
        /// Forwards manager reports to the worker, which delivers them to ProgressChanged. The
        /// value is cut to int, and the two messages travel as a two-element array.
        /// </summary>
        void ProgressManager_ReportProgressEvent(object sender, LibReportProgressEventArgs e) {
            _bWorker.ReportProgress((int)e.PercentProgress, new string[] { e.PrimaryMessage, e.SecondaryMessage });
        }
        void BWorker_DoWork(object sender, DoWorkEventArgs e) {
             // The StringBuilder of validation errors becomes e.Result and is read back in the
             // completed handler.
             e.Result = ProcessStep(_progressManager);
         }
         /// <summary>
         /// DialogResult is set to true in every branch so the caller refreshes its list.
         /// </summary>
         void BWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
             if (e.Cancelled){ //El procedimiento se cancelo por el usuario
                 DialogResult = true;//Es true para actualizar la lista
                 if (ShowMessages) {
                     LibMessages.MessageBox.Alert(this, "La acción ha sido cancelada por el usuario.", ModuleName);
                 }
             }else if (e.Error != null) {//Hubo un error
                 // On failure the run state is cleared and cancel is re-enabled, but the dialog
                 // stays open while the error is shown.
                 DialogResult = true; //True para actualizar la lista
                 IsVisibleProgressPanel = false;
                 _bWorker = null;
                 CancelCommand.RaiseCanExecuteChanged();
                 LibMessages.RaiseError.ShowError(e.Error, "Error", ModuleName, "");
             } else { //Termino bien
                 // A non-empty validation error text is shown before the completion notice; the
                 // dialog then closes.
                 if (e.Result.ToString().Length > 0) {
                     LibMessages.MessageBox.Error(this, e.Result.ToString(), "Importación de Datos de " + ModuleName);
                 }
                 if (ShowMessages) {
                     LibMessages.MessageBox.Information(this, "El proceso de " + ActionStr() + " " + ModuleName + " ha concluido.", ModuleName);
                 }
                 IsVisibleProgressPanel = false;
                 _bWorker = null;
                 CancelCommand.RaiseCanExecuteChanged();
                 DialogResult = true; //Es true para actualizar la lista
                 RaiseRequestCloseEvent();
             }
         }
         void BWorker_ProgressChanged(object sender, ProgressChangedEventArgs e) {
             string[] userState = e.UserState as string[];
             // Index 0 holds the primary message and index 1 the secondary one, as packed by
             // ProgressManager_ReportProgressEvent.
             ProgressPrimaryMessage = userState[0];//Recibo el MsgInfo
             ProgressSecondaryMessage = userState[1];//Recibo el MemInfo
             // The current value, before assignment, decides the case. Within the maximum, the new
             // value is shown as it arrives. Once it has passed the maximum it drops to 0: with a
             // maximum of 100 and a value of 120, the next report sets 0.
             if (ProgressValue <= ProgressMaximum) {
                 ProgressValue = e.ProgressPercentage;
             } else if (ProgressValue > ProgressMaximum) {
                 ProgressValue = 0;
             }
         }
		#endregion BackgroundWorker
        #region Eventos
        /// <summary>
        /// In unattended mode the execute handler is called directly, bypassing CanExecute, which
        /// is false whenever RunUnattended is true.
        /// </summary>
        internal void OnLoad() {
            try {
                if (RunUnattended) {
                    ExecuteExecuteActionCommand();
                }
            } catch (AccessViolationException) {
                throw;
            } catch (Exception ex) {
                LibMessages.RaiseError.ShowError(ex, ModuleName);
            }
        }
        #endregion Eventos
    }
}
