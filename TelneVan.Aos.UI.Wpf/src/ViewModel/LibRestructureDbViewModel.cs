/*
 * Runs the database restructuring dialog. When composition completes, it gathers the imported
 * upgrade steps and keeps those whose target lies beyond the stored library or database version.
 * It then sorts library steps ahead of application steps, ordered by target version. The action
 * command first checks the stored program version against the minimum allowed. It then starts a
 * BackgroundWorker that validates the installation, opens a log, creates a lock file, optionally
 * backs up, runs library then application steps, and removes the lock. Progress returns through
 * ReportProgress, and the completion handler sets Status and DialogResult and requests close. The
 * UI SynchronizationContext captured at start lets the worker ask the user what to do when a
 * backup fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Threading;
using TelneVan.Aos.Base;
using TelneVan.Aos.Brl;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.Catching;
using TelneVan.Aos.DefGen;
using System.ComponentModel.Composition;
using TelneVan.Aos.Cnf;
using TelneVan.Aos.Brl.Backup;
using TelneVan.Aos.Dal;

namespace TelneVan.Aos.UI.Wpf.ViewModel {

    /// <summary>
    /// Both ReestructureLib and ReestructureApp filter Restructurations, so OnImportsSatisfied must
    /// have filled that list before the action command starts the worker.
    /// </summary>
    public class LibRestructureDbViewModel : LibGenericViewModel, IPartImportsSatisfiedNotification {

        /// <summary>
        /// Property names passed to RaisePropertyChanged, so each setter and any binding use one
        /// shared spelling.
        /// </summary>
        public const string RestructureInfoPropertyName = "RestructureInfo";
        public const string IsVisibleProgressPanelPropertyName = "IsVisibleProgressPanel";
        public const string ProgressPrimaryMessagePropertyName = "ProgressPrimaryMessage";
        public const string ProgressSecondaryMessagePropertyName = "ProgressSecondaryMessage";
        public const string ProgressValuePropertyName = "ProgressValue";
        public const string IsVisibleRestructuringLibPropertyName = "IsVisibleRestructuringLib";
        public const string RestructurationsPropertyName = "Restructurations";
        public const string BackupDatabasePropertyName = "BackupDatabase";
        public const string IsBusyPropertyName = "IsBusy";
        public const string CompletedRestructurationCountPropertyName = "CompletedRestructurationCount";
        public const string IsVisibleRequestVersionCommandPropertyName = "IsVisibleRequestVersionCommand";

        decimal _ProgressValue;
        string _ProgressPrimaryMessage;
        string _ProgressSecondaryMessage;
        bool _IsVisibleProgressPanel;
        bool _IsVisibleRestructuringLib;
        string _RestructureInfo;
        BackgroundWorker _BWorker;
        /// <summary>
        /// Composition fills this with every export of ILibRestructureToVersion; each instance is
        /// only created when OnImportsSatisfied reads its Value.
        /// </summary>
        [ImportMany(typeof(ILibRestructureToVersion))]
        List<Lazy<ILibRestructureToVersion>> _exportedRestructurations;
        bool _IsBusy;
        /// <summary>
        /// Filled in place by OnImportsSatisfied through Add, which raises no change notification;
        /// only assigning a different list through the property does.
        /// </summary>
        List<LibRestructurationViewModel> _Restructurations = new List<LibRestructurationViewModel>();
        /// <summary>
        /// The constructor overrides this default from the special session, so backup is on unless
        /// that session turns it off.
        /// </summary>
        bool _BackupDatabase = true;
        int _CompletedRestructurationCount;
        bool _IsVisibleRequestVersionCommand;
        string _LogFileName;
        LibLockFile _LockFile;
        /// <summary>
        /// Captured on the UI thread when the run starts; ExecuteAutomaticBackup uses it from the
        /// worker thread to show dialogs.
        /// </summary>
        SynchronizationContext _synchronizationContext;

        #region Propiedades

        /// <summary>
        /// Used as the title of every message box and error shown by this view model, so the demo
        /// suffix appears in all of them.
        /// </summary>
        public override string ModuleName {
            get {
                if (LibDefGen.IsDemoProgram) {
                    return LibDefGen.ProgramInfo.ProgramInitials + " - Reestructurar Base de Datos (DEMO)";
                } else {
                    return LibDefGen.ProgramInfo.ProgramInitials + " - Reestructurar Base de Datos";
                }
            }
        }

        public string RestructureInfo {
            get { return _RestructureInfo; }
            set {
                if (_RestructureInfo != value) {
                    _RestructureInfo = value;
                    this.RaisePropertyChanged(RestructureInfoPropertyName);
                }
            }
        }

        public bool IsVisibleProgressPanel {
            get { return _IsVisibleProgressPanel; }
            set {
                if (_IsVisibleProgressPanel != value) {
                    _IsVisibleProgressPanel = value;
                    this.RaisePropertyChanged(IsVisibleProgressPanelPropertyName);
                }
            }
        }

        /// <summary>
        /// Sets and gets the IsVisibleRestructuringLib property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public bool IsVisibleRestructuringLib {
            get { return _IsVisibleRestructuringLib; }
            set {
                if (_IsVisibleRestructuringLib != value) {
                    _IsVisibleRestructuringLib = value;
                    this.RaisePropertyChanged(IsVisibleRestructuringLibPropertyName);
                }
            }
        }

        public string ProgressPrimaryMessage {
            get { return _ProgressPrimaryMessage; }
            set {
                if (_ProgressPrimaryMessage != value) {
                    _ProgressPrimaryMessage = value;
                    this.RaisePropertyChanged(ProgressPrimaryMessagePropertyName);
                }
            }
        }

        public string ProgressSecondaryMessage {
            get { return _ProgressSecondaryMessage; }
            set {
                if (_ProgressSecondaryMessage != value) {
                    _ProgressSecondaryMessage = value;
                    this.RaisePropertyChanged(ProgressSecondaryMessagePropertyName);
                }
            }
        }

        public decimal ProgressValue {
            get { return _ProgressValue; }
            set {
                if (_ProgressValue != value) {
                    _ProgressValue = value;
                    this.RaisePropertyChanged(ProgressValuePropertyName);
                }
            }
        }

        public RelayCommand RequestVersionCommand { get; private set; }

        public RelayCommand ExecuteActionCommand { get; private set; }

        #endregion Propiedades

        #region Adicionales
        /// <summary>
        /// Stored versions given at construction: DatabaseCurrentVersionInDB selects application
        /// steps, CurrentVersionLibInDb selects library steps, and ProgramCurrentVersionInDb is
        /// checked against the minimum allowed program version.
        /// </summary>
        private string DatabaseCurrentVersionInDB {
            get;
            set;
        }
        private string CurrentVersionLibInDb {
            get;
            set;
        }
        private string ProgramCurrentVersionInDb {
            get;
            set;
        }
        /// <summary>
        /// NewAppVersion and NewDbVersion are written to the version record by UpgradeVersionInfo
        /// once the application steps finish.
        /// </summary>
        public string NewAppVersion { get; set; }
        public string NewDbVersion { get; set; }

        public List<LibRestructurationViewModel> Restructurations {
            get { return _Restructurations; }
            set {
                // Compares references, so reassigning the same list instance raises nothing, while
                // any new list raises the notification even if its content is equal.
                if (!ReferenceEquals(_Restructurations, value)) {
                    _Restructurations = value;
                    this.RaisePropertyChanged(RestructurationsPropertyName);
                }
            }
        }

        public ILibRestructureDb AppRestructure { get; private set; }

        public ILibRestructureDb LibRestructure { get; private set; }

        public bool BackupDatabase {
            get { return _BackupDatabase; }
            set {
                if (_BackupDatabase != value) {
                    _BackupDatabase = value;
                    this.RaisePropertyChanged(BackupDatabasePropertyName);
                }
            }
        }

        /// <summary>
        /// Read from the special session on every access; ExecuteAutomaticBackup relies on it to
        /// decide between prompting the user and rethrowing a backup error.
        /// </summary>
        public bool IsActiveNoBackupOnReest {
            get { return LibSpecialSession.IsActiveNoBackupOnReest(); }
        }

        public bool IsBusy {
            get { return _IsBusy; }
            set {
                if (_IsBusy != value) {
                    _IsBusy = value;
                    this.RaisePropertyChanged(IsBusyPropertyName);
                }
            }
        }

        /// <summary>
        /// Obtiene el total de restructuraciones de la base de datos a ejecutar
        /// </summary>
        public int RestructurationCount {
            get {
                // A null list counts as zero steps rather than failing.
                if (Restructurations == null) {
                    return 0;
                }
                return Restructurations.Count;
            }
        }

        /// <summary>
        /// Obtiene o establece el total de restructuraciones completadas
        /// </summary>
        public int CompletedRestructurationCount {
            get { return _CompletedRestructurationCount; }
            set {
                if (_CompletedRestructurationCount != value) {
                    _CompletedRestructurationCount = value;
                    this.RaisePropertyChanged(CompletedRestructurationCountPropertyName);
                }
            }
        }

        public bool IsVisibleRequestVersionCommand {
            get { return _IsVisibleRequestVersionCommand; }
            set {
                if (_IsVisibleRequestVersionCommand != value) {
                    _IsVisibleRequestVersionCommand = value;
                    this.RaisePropertyChanged(IsVisibleRequestVersionCommandPropertyName);
                }
            }
        }

        /// <summary>
        /// Stays at its default until ExecuteCancel or the completion handler sets Cancelled, Error
        /// or Success.
        /// </summary>
        public eRestructureDbStatus Status { get; private set; }

        /// <summary>
        /// Obtiene la ruta del log file
        /// </summary>
        public string LogFilePath {
            // Joins the program data folder with the name fixed in the constructor, so every write
            // in one dialog instance lands in the same file.
            get { return System.IO.Path.Combine(LibDefGen.DataPath(LibDefGen.ProgramInfo.ProgramInitials), _LogFileName); }
        }

        TelneVan.Aos.Base.ILibBackupSettings BackupSettings { get; set; }

        #endregion Adicionales

        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="LibRestructureDbViewModel"/> class.
        /// </summary>
        public LibRestructureDbViewModel(ILibRestructureDb initAppRestructure, ILibRestructureDb initLibRestructure,
            string initCurrentVersionLibInDb, string initDataBaseCurrentVersionInDb, string initProgramCurrentVersionInDb,
            string initNewAppVersion, string initNewDbVersion, string initConfigKeyForDbService, ILibBackupSettings initBackupSettings) {
            AppRestructure = initAppRestructure;
            LibRestructure = initLibRestructure;
            CurrentVersionLibInDb = initCurrentVersionLibInDb;
            DatabaseCurrentVersionInDB = initDataBaseCurrentVersionInDb;
            ProgramCurrentVersionInDb = initProgramCurrentVersionInDb;
            NewAppVersion = initNewAppVersion;
            NewDbVersion = initNewDbVersion;
            BackupSettings = initBackupSettings;
            // Both restructure objects are required, because the Reestructure methods and the
            // version checks call into them without a null check.
            if (initAppRestructure == null) {
                throw new NullReferenceException("No fueron proporcionados los valores requeridos para ejecutar la reestructuración de aplicación");
            }
            if (initLibRestructure == null) {
                throw new NullReferenceException("No fueron proporcionados los valores requeridos para ejecutar la reestructuración de librerías");
            }
            // The name is built once from the three-letter initials and a minute-resolution
            // timestamp, so the whole run logs into a single file.
            _LogFileName = string.Format("{0}DB_ReestLog_{1}.txt", LibDefGen.ProgramInfo.ProgramInitialsStr3, DateTime.Now.ToString("yyMMddhhmm"));
            _LockFile = new LibLockFile(LibWorkPaths.LogicUnitDir);
            // A run backs up by default, and only the special session flag turns this off; the
            // user can still change BackupDatabase before starting.
            BackupDatabase = !LibSpecialSession.IsActiveNoBackupOnReest();
        }

        /// <summary>
        /// Composition calls this after the ImportMany list is set; it keeps only the steps this
        /// database needs and orders them.
        /// </summary>
        public void OnImportsSatisfied() {
            if (_exportedRestructurations != null) {
                // RestructureToVersionComparer decides which exports are duplicates, and only the
                // first of each survives.
                List<Lazy<ILibRestructureToVersion>> temp = _exportedRestructurations.Distinct(new RestructureToVersionComparer()).ToList();

                // Both checks are evaluated once, so a step is never added for a side whose stored
                // version is already current.
                bool isRequiredLibRestructuration = IsRequiredLibRestructuration();
                bool isRequiredAppRestructuration = IsRequiredAppRestructuration();

                ILibRestructureToVersion restruct;
                foreach (var item in temp) {
                    restruct = item.Value;
                    if (restruct != null) {
                        // Library steps are tested against the stored library version, and every
                        // other step against the stored database version; each is also gated by
                        // its side's required flag.
                        if (restruct is ILibRestructuration) {
                            if (isRequiredLibRestructuration && restruct.HasToUpgradeToVersion(CurrentVersionLibInDb)) {
                                Restructurations.Add(new LibRestructurationViewModel(restruct));
                            }
                        } else {
                            if (restruct.HasToUpgradeToVersion(DatabaseCurrentVersionInDB.ToString())) {
                                if (isRequiredAppRestructuration) {
                                    Restructurations.Add(new LibRestructurationViewModel(restruct));
                                }
                            }
                        }
                    }
                }
            }
            // The sort runs even when nothing was imported. Nulls go last, library steps come
            // before application steps, and within a kind steps run in ascending NewDbVersion. For
            // example, app 3.2, lib 1.5 and app 3.1 are sorted to lib 1.5, app 3.1, app 3.2.
            Restructurations.Sort(
                delegate (LibRestructurationViewModel x, LibRestructurationViewModel y) {
                    if (x == null && y == null) {
                        return 0;
                    } else if (x == null) {
                        return 1;
                    } else if (y == null) {
                        return -1;
                    } else if (x.RestructureToVersion is ILibRestructuration && !(y.RestructureToVersion is ILibRestructuration)) {
                        return -1;
                    } else if (!(x.RestructureToVersion is ILibRestructuration) && y.RestructureToVersion is ILibRestructuration) {
                        return 1;
                    } else if (LibVersionApp.VersionAIsGreaterThanVersionB(x.RestructureToVersion.NewDbVersion, y.RestructureToVersion.NewDbVersion)) {
                        return 1;
                    } else if (LibVersionApp.VersionAIsGreaterThanVersionB(y.RestructureToVersion.NewDbVersion, x.RestructureToVersion.NewDbVersion)) {
                        return -1;
                    } else {
                        return 0;
                    }
                });
        }

        protected override void InitializeLookAndFeel() {
            base.InitializeLookAndFeel();
            this.RestructureInfo = RestructureInformation();
        }

        protected override void InitializeCommands() {
            base.InitializeCommands();
            this.RequestVersionCommand = new RelayCommand(ExecuteRequestVersionCommand, CanExecuteRequestVersionCommand);
            this.ExecuteActionCommand = new RelayCommand(ExecuteExecuteActionCommand, CanExecuteExecuteActionCommand);
        }

        /// <summary>
        /// Cancel is only enabled while no worker object exists; a successful run resets _BWorker
        /// to null and re-raises CanExecuteChanged.
        /// </summary>
        protected override bool CanExecuteCancel() {
            return _BWorker == null;
        }

        protected override void ExecuteCancel() {
            // The Cancelled status is only recorded when no run is in progress, because a running
            // worker cannot be stopped.
            if (_BWorker == null || !_BWorker.IsBusy) {
                this.Status = eRestructureDbStatus.Cancelled;
            }
            base.ExecuteCancel();
        }

        #region RequestVersionCommand
        /// <summary>
        /// The request-version button is enabled only while the stored program version is below the
        /// minimum the restructure accepts.
        /// </summary>
        bool CanExecuteRequestVersionCommand() {
            return !AppVersionIsValidToReestructure();
        }

        void ExecuteRequestVersionCommand() {
            try {
                // Builds the subject and body from the minimum version and hands them to the
                // default mail client. AccessViolationException is rethrown, and anything else is
                // logged and shown.
                Version minVersionAppAllowed = new Version(AppRestructure.GetMinVersionAppAllowedForReestructure());
                string userMailTo = "instalacion@support.example";
                string msgOldVersionRequest = BuildMailRequestOldVersionBody(minVersionAppAllowed);
                string msgSubject = BuildMailRequestOldVersionSubject(minVersionAppAllowed);
                LibDiagnostics.MailTo(userMailTo, msgSubject, msgOldVersionRequest);
            } catch (AccessViolationException) {
                throw;
            } catch (Exception ex) {
                this.WriteLog(string.Format("ERROR: [{0}] {1}", Environment.MachineName, ex.GetBaseException().Message));
                LibMessages.RaiseError.ShowError(ex, this.ModuleName);
            }
        }
        #endregion

        #region ExecuteActionCommand

        /// <summary>
        /// The action is blocked while a worker exists or once the request-version path has been
        /// shown, so the restructure cannot start twice or run with an old version.
        /// </summary>
        bool CanExecuteExecuteActionCommand() {
            return _BWorker == null && !IsVisibleRequestVersionCommand;
        }

        void ExecuteExecuteActionCommand() {
            try {
                // Guards against a second click while a run is in progress.
                if (_BWorker != null && _BWorker.IsBusy) {
                    return;
                }
                // This must be taken on the UI thread before the worker starts, because the
                // worker's backup prompts post back to it.
                _synchronizationContext = SynchronizationContext.Current;
                if (AppVersionIsValidToReestructure()) {
                    InitializeBackgroundWorker();
                    this.IsVisibleProgressPanel = true;
                    this.IsBusy = true;
                    // The worker now exists, so re-evaluating the commands disables Cancel and the
                    // action button for the duration of the run.
                    this.CancelCommand.RaiseCanExecuteChanged();
                    this.ExecuteActionCommand.RaiseCanExecuteChanged();
                    _BWorker.RunWorkerAsync();
                } else {
                    Version minVersionAppAllowed = new Version(AppRestructure.GetMinVersionAppAllowedForReestructure());
                    if (minVersionAppAllowed == null) {
                        LibMessages.MessageBox.Error(this, "El valor de control de versión para reestructuración de datos no fue asignado. Comuníquese con " + LibDefGen.CyretraName(), "Falta Información");
                    } else {
                        // Too old a program version shows the request-version button and disables
                        // the action until the dialog is reopened.
                        this.IsVisibleRequestVersionCommand = true;
                        this.ExecuteActionCommand.RaiseCanExecuteChanged();
                        string msgUpdateBeforeReestructure = BuildMsgUpdateBeforeReestructure(minVersionAppAllowed);
                        LibMessages.MessageBox.Alert(this, msgUpdateBeforeReestructure, "Versión Incorrecta");
                    }
                }
            } catch (AccessViolationException) {
                throw;
            } catch (Exception ex) {
                this.WriteLog(string.Format("ERROR: [{0}] {1}", Environment.MachineName, ex.GetBaseException().Message));
                LibMessages.RaiseError.ShowError(ex, this.ModuleName);
            }
        }

        /// <summary>
        /// A fresh worker is created for each run, with its handlers attached before
        /// RunWorkerAsync; progress reporting is on because NodifyProcessState uses it.
        /// </summary>
        void InitializeBackgroundWorker() {
            _BWorker = new BackgroundWorker();
            _BWorker.WorkerReportsProgress = true;
            _BWorker.WorkerSupportsCancellation = true;
            _BWorker.DoWork += new DoWorkEventHandler(BWorker_DoWork);
            _BWorker.ProgressChanged += new ProgressChangedEventHandler(BWorker_ProgressChanged);
            _BWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BWorker_RunWorkerCompleted);
        }

        /// <summary>
        /// Runs on a background thread. Exceptions are caught and stored in Result instead of
        /// escaping, so the completion handler checks Result as well as Error.
        /// </summary>
        void BWorker_DoWork(object sender, DoWorkEventArgs e) {
            try {
                RestructureDb(e);
            } catch (Exception ex) {
                this.WriteLog(string.Format("ERROR: [{0}] {1}", Environment.MachineName, ex.GetBaseException().Message));
                e.Result = ex;
            }
        }

        /// <summary>
        /// Runs on the UI thread with three outcomes. Cancelled comes from DoWork setting Cancel
        /// when the backup failed or was declined; the other two are error and success. Only
        /// success clears the panel and the worker, and every branch requests the dialog to close.
        /// </summary>
        void BWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {

            if (e.Cancelled) {
                this.Status = eRestructureDbStatus.Cancelled;
                LibMessages.MessageBox.Information(this, "El proceso de " + this.ModuleName + " ha sido cancelado.", this.ModuleName);
                this.DialogResult = false;
            } else if (e.Error != null || e.Result is Exception) {
                this.Status = eRestructureDbStatus.Error;
                if (e.Result is Exception) {
                    LibMessages.RaiseError.ShowError(e.Result as Exception, "Error", this.ModuleName, "");
                } else {
                    LibMessages.RaiseError.ShowError(e.Error, "Error", this.ModuleName, "");
                }

                // After any error the dialog result is false, and the user is told the program
                // will close.
                LibMessages.MessageBox.Warning(this, "El error ocurrido al reestructurar no garantiza el buen funcionamiento de su programa, por lo tanto el mismo se cerrará." +
                    "\nComuníquese con " + LibDefGen.CyretraName() + " para reportar el caso y recibir las instrucciones pertinentes.",
                    this.ModuleName);
                this.DialogResult = false;
            } else {
                this.Status = eRestructureDbStatus.Success;
                LibMessages.MessageBox.Information(this, "La Base de Datos ha sido actualizada", this.ModuleName);
                this.IsVisibleProgressPanel = false;
                this.IsBusy = false;
                _BWorker = null;
                this.CancelCommand.RaiseCanExecuteChanged();
                this.DialogResult = true;
            }
            this.RaiseRequestCloseEvent();
        }

        /// <summary>
        /// ProgressPercentage is added to the current value as an increment, not taken as an
        /// absolute value, and the sum is capped. For example, 95 plus 11 gives 106, which is
        /// stored as 100.
        /// </summary>
        void BWorker_ProgressChanged(object sender, ProgressChangedEventArgs e) {
            ProgressState progressState = e.UserState as ProgressState;
            this.ProgressPrimaryMessage = progressState.PrimaryMessage;
            this.ProgressSecondaryMessage = progressState.SecondaryMessage;

            int value = (int)(this.ProgressValue) + e.ProgressPercentage;

            if (value <= 100) {
                this.ProgressValue = value;
            } else {
                this.ProgressValue = 100;
            }
        }

        /// <summary>
        /// While the worker is busy, this shows an alert and returns true without consulting the
        /// base class.
        /// </summary>
        public override bool OnClosing() {
            if (_BWorker != null && _BWorker.IsBusy) {
                LibMessages.MessageBox.Alert(this, "El proceso de " + this.ModuleName + " no puede ser cancelado!", "Alerta!");
                return true;
            }
            return base.OnClosing();
        }
        #endregion

        /// <summary>
        /// Introductory text assigned to RestructureInfo when the look and feel is initialised.
        /// </summary>
        string RestructureInformation() {
            StringBuilder message = new StringBuilder();
            message.AppendLine("Por modificaciones en la estructura de la base de datos el programa debe ejecutar procesos de reestructuración.");

            return message.ToString();
        }

        /// <summary>
        /// Valida si la versión actual de la aplicación está dentro del rango de versiones permitidas para reestructurar
        /// </summary>
        bool AppVersionIsValidToReestructure() {
            bool result = true;
            if (AppRestructure != null) {
                result = LibVersionApp.VersionAIsGreaterOrEqualThanVersionB(this.ProgramCurrentVersionInDb, AppRestructure.GetMinVersionAppAllowedForReestructure());
            }
            return result;
        }

        /// <summary>
        /// The order of steps matters. The installation check comes first and throws on failure
        /// because it is called with true. The log opens before the lock file is created, and the
        /// backup runs while the lock exists, so every later exit path deletes the lock.
        /// </summary>
        void RestructureDb(DoWorkEventArgs valProcessArgs) {
            try {
                bool canContinue = InstallationMeetConditionsToAlterDatabase(true);
                if (canContinue) {

                    InitializeLog();
                    NotifyProcessState("Creando archivo de bloqueo...");
                    _LockFile.CreateLockFileOfRestructureDB();

                    if (BackupDatabase) {
                        this.NotifyProcessState("Creando respaldo de la data...");
                        // A failed or declined backup removes the lock at once and leaves
                        // canContinue false, which ends in a cancellation.
                        canContinue = ExecuteAutomaticBackup();
                        if (!canContinue) {
                            _LockFile.DeleteLockFileOfRestructureDB();
                        }
                    }
                }
                // Library steps run before application steps, and the lock is removed only after
                // both finish.
                if (canContinue) {
                    ReestructureLib();
                    ReestructureApp();
                    NotifyProcessState("Eliminando archivo de bloqueo...");
                    _LockFile.DeleteLockFileOfRestructureDB();
                    NotifyProcessState("Fin del proceso.");
                    FinalizeLog();
                } else {
                    // Setting Cancel makes the completion handler take its Cancelled branch.
                    valProcessArgs.Cancel = true;
                }
            } catch (Exception ex) {
                // Any failure, including the installation check's validation exception, removes
                // the lock file and becomes the worker's Result.
                _LockFile.DeleteLockFileOfRestructureDB();
                this.WriteLog(string.Format("ERROR: [{0}] {1}", Environment.MachineName, ex.GetBaseException().Message));
                valProcessArgs.Result = ex;
            }
        }

        /// <summary>
        /// Plain status messages advance the progress bar by one point.
        /// </summary>
        void NotifyProcessState(string valMesage) {
            NotifyProcessState(1, valMesage);
        }

        void NotifyProcessState(int valProgress, string valMesage) {
            ProgressState currState = new ProgressState();
            currState.PrimaryMessage = "Restructurando base de datos";
            currState.SecondaryMessage = valMesage;
            NodifyProcessState(valProgress, currState);
        }

        /// <summary>
        /// Progress is only reported while the worker is busy, but the message is always written to
        /// the log file.
        /// </summary>
        void NodifyProcessState(int valProgress, ProgressState valState) {
            if (_BWorker != null && _BWorker.IsBusy) {
                _BWorker.ReportProgress(valProgress, valState);
            }
            this.WriteLog(valState.SecondaryMessage);
        }

        /// <summary>
        /// Indica si la base de datos se puede reestructurar
        /// </summary>
        bool InstallationMeetConditionsToAlterDatabase(bool valShowMsg) {
            // Starts as false, and the first branch that matches in the chain below decides the
            // result.
            bool result = false;
            StringBuilder sbTxt = new StringBuilder();

            sbTxt.AppendLine("No se cumplen las condiciones para la reestructuración de la Base de Datos:");

            // A run from the IDE, or a current date equal to the date read from that app setting,
            // passes without the demo or master-computer checks.
            if (LibApp.IsRunningFromIde()
                || LibDate.F1IsEqualToF2(LibDate.Today(), LibConvert.ToDate(LibAppSettings.ReadAppSettingsKey("DEVQABACKDOOR")))) {
                result = true;
            } else if (LibDefGen.IsDemoProgram) {
                sbTxt.Append(LibText.BulletForLabelText());
                sbTxt.AppendLine("La aplicación no puede estar en modo demostrativo.");
            } else if (!LibDefGen.IsPcMaster()) {
                sbTxt.Append(LibText.BulletForLabelText());
                sbTxt.AppendLine("Usted posee una instalación Multiusuario y está ingresando con un Usuario Adicional (" + LibApp.MachineName() + "), este proceso debe ejecutarse desde el Computador Máster.");
                if (LibString.Len(LibDefGen.NameOfComputerMaster, true) > 0) {
                    sbTxt.AppendLine("El nombre del computador MASTER actualmente es: " + LibDefGen.NameOfComputerMaster);
                }
            } else {

                result = true;
            }

            // With valShowMsg true, a failed check throws a validation exception carrying the
            // gathered reasons; with false it just returns false.
            if (!result && valShowMsg) {
                throw new CyretraValidationException(sbTxt.ToString());
            }

            return result;
        }

        /// <summary>
        /// Ejecuta las restructuraciones de aplicación
        /// </summary>
        void ReestructureApp() {
            if (!IsRequiredAppRestructuration()) {
                return;
            }

            NotifyProcessState("Iniciando proceso de Actualización...");
            // Application steps, taken from the already sorted list, so they run in ascending
            // target version.
            List<LibRestructurationViewModel> restructurationsApp = Restructurations.Where(i => !(i.RestructureToVersion is ILibRestructuration)).ToList();

            // Each message advances progress by 90 divided by the step count plus three, using
            // integer division. With 5 steps that is 90 / 8 = 11 points per message.
            NotifyProcessState(90 / (Restructurations.Count + 3), "Eliminando vistas y sp de producto...");
            AppRestructure.DropAllViewsAndSps();

            if (restructurationsApp != null && restructurationsApp.Count > 0) {
                foreach (LibRestructurationViewModel restruct in restructurationsApp) {
                    NotifyProcessState(90 / (Restructurations.Count + 3), restruct.FriendlyDescription);
                    // Every step receives the stored database version, so each one decides from
                    // that starting point; the worker is passed along as well.
                    restruct.TryUpgradeToNewVersion(this.DatabaseCurrentVersionInDB.ToString(), _BWorker);
                    this.CompletedRestructurationCount += 1;
                }
            }

            NotifyProcessState(90 / (Restructurations.Count + 3), "Creando vistas y sp de producto...");
            AppRestructure.CreateAllViewsAndSps();

            NotifyProcessState(90 / (Restructurations.Count + 3), "Actualizando el número de versión de la base de datos...");
            // Records NewAppVersion and NewDbVersion, then adds the running program version to the
            // installed-version history.
            UpgradeVersionInfo();
            LibInstalledVersion.AddThisVersionToHistory(LibDefGen.ProgramInfo.ProgramVersion);
        }

        /// <summary>
        /// Ejecuta las restructuraciones de librerías
        /// </summary>
        void ReestructureLib() {
            if (!IsRequiredLibRestructuration()) {
                return;
            }

            NotifyProcessState("Iniciando proceso de Actualización de librería...");
            // Library steps, already sorted ahead of the application steps and by ascending target
            // version.
            List<LibRestructurationViewModel> restructurationsLib = Restructurations.Where(i => i.RestructureToVersion is ILibRestructuration).ToList();

            NotifyProcessState(90 / (Restructurations.Count + 3), "Eliminando vistas y sp de librería...");
            this.LibRestructure.DropAllViewsAndSps();

            if (restructurationsLib != null && restructurationsLib.Count > 0) {
                foreach (LibRestructurationViewModel restruct in restructurationsLib) {
                    NotifyProcessState(90 / (Restructurations.Count + 3), restruct.FriendlyDescription);
                    // Library steps start from the stored library version, not the database
                    // version.
                    restruct.TryUpgradeToNewVersion(this.CurrentVersionLibInDb, _BWorker);
                    this.CompletedRestructurationCount += 1;
                }
            }

            NotifyProcessState(90 / (Restructurations.Count + 3), "Creando vistas y sp de librerías...");
            this.LibRestructure.CreateAllViewsAndSps();

            NotifyProcessState(90 / (Restructurations.Count + 3), "Actualizando el número de versión de librerías...");
            // The running library version becomes the stored one, so IsRequiredLibRestructuration
            // turns false afterwards.
            UpgradeLibVersionInfo(LibDefGen.ProgramInfo.TelneVanVersion);
        }

        void UpgradeVersionInfo() {
            LibTpvCreator tpvCreator = new LibTpvCreator();
            tpvCreator.AddOrUpdateVersionApp(LibDefGen.ProgramInfo.ProgramInitials, NewAppVersion, NewDbVersion);
        }

        void UpgradeLibVersionInfo(string valNewLibVersion) {
            LibTpvCreator tpvCreator = new LibTpvCreator();
            tpvCreator.AddOrUpdateVersionLib(LibDefGen.ProgramInfo.ProgramInitials, valNewLibVersion);
        }

        /// <summary>
        /// Alert text shown when the stored program version is below the minimum; it names that
        /// minimum and the running version.
        /// </summary>
        string BuildMsgUpdateBeforeReestructure(Version valAppMinVersionAllowed) {
            StringBuilder sbMessage = new StringBuilder();
            sbMessage.AppendLine("Por modificaciones en la estructura de la base de datos, esta aplicación debe ejecutar los correspondientes procesos de reestructuración.");
            sbMessage.AppendLine();
            sbMessage.AppendLine("SIN EMBARGO,  la versión anterior de su software y base de datos, no son compatibles con los procesos de reestructuración a realizar.");
            sbMessage.AppendLine("Para ello usted debe:");
            sbMessage.AppendLine();
            sbMessage.AppendLine("    1. Instalar como mínimo una versión igual o superior a la '" + valAppMinVersionAllowed + "', ");
            sbMessage.AppendLine("       (si no la tiene a la mano en su DVD de instalación, presione el botón [Solicitud de Versión]) ");
            sbMessage.AppendLine("    2. Ejecutar el proceso de restructuración correspondiente.");
            sbMessage.AppendLine("    3. Una vez efectuado este proceso, usted podrá actualizar nuevamente a  la versión '" + LibDefGen.ProgramInfo.ProgramVersion + "' de " + LibDefGen.ProgramInfo.ProgramName + ".");

            return sbMessage.ToString();
        }

        string BuildMailRequestOldVersionSubject(Version valMinVersionAllowed) {
            return "Solicitud de Instalador del " + LibDefGen.ProgramInfo.ProgramInitials + " " + valMinVersionAllowed;
        }

        /// <summary>
        /// Mail body naming the stored and running program versions and requesting the minimum
        /// version's installer.
        /// </summary>
        string BuildMailRequestOldVersionBody(Version valAppMinVersionAllowed) {
            StringBuilder msg = new StringBuilder();

            msg.AppendLine("Srs. " + LibDefGen.CyretraName());
            msg.AppendLine();
            msg.AppendLine("Proceso de Reestructuración de Base de Datos");
            msg.AppendLine();
            msg.AppendLine("Software " + LibDefGen.ProgramInfo.ProgramName);
            msg.AppendLine("Por motivo del pase desde la versión " + ProgramCurrentVersionInDb + " hasta la versión " + LibDefGen.ProgramInfo.ProgramVersion);
            msg.AppendLine(", se requiere ejecutar previamente los procesos correspondientes a la reestructuración de la versión " + valAppMinVersionAllowed);
            msg.AppendLine("Solicito por medio del presente me sea enviada lo antes posible la versión " + valAppMinVersionAllowed);
            msg.AppendLine();
            msg.AppendLine("Gracias de antemano por su colaboración!");

            return msg.ToString();
        }

        /// <summary>
        /// Writes the log header with product, machine, user and start time; it is the only write
        /// that passes true as the last argument.
        /// </summary>
        void InitializeLog() {
            StringBuilder sbTxt = new StringBuilder();
            sbTxt.AppendLine("RESTRUCTURACIÓN DE BASE DE DATOS");
            sbTxt.AppendLine(".- PRODUCTO: " + LibDefGen.ProgramInfo.ProgramName);
            sbTxt.AppendLine(".- EQUIPO: " + Environment.MachineName);
            sbTxt.AppendLine(".- USUARIO: " + Environment.UserName);
            sbTxt.AppendLine(".- INICIO: " + DateTime.Now);
            sbTxt.AppendLine();
            sbTxt.AppendLine("ACCIONES");
            LibMessages.FileLog.Write(this.LogFilePath, sbTxt.ToString(), true);
        }

        void FinalizeLog() {
            StringBuilder sbTxt = new StringBuilder();
            sbTxt.AppendLine();
            sbTxt.AppendLine("FIN DE RESTRUCTURACIÓN DE BASE DE DATOS");
            sbTxt.AppendLine(".- FIN: " + DateTime.Now);
            LibMessages.FileLog.Write(this.LogFilePath, sbTxt.ToString(), false);
        }

        /// <summary>
        /// Each entry is prefixed with a 12-hour time of day.
        /// </summary>
        void WriteLog(string valLogValue) {
            string msg = string.Format(".- [{0}] {1}", DateTime.Now.ToString("hh:mm:ss"), valLogValue);
            LibMessages.FileLog.Write(this.LogFilePath, msg, false);
        }

        /// <summary>
        /// Ejecuta el Manejador automático de Backups
        /// </summary>
        bool ExecuteAutomaticBackup() {
            // Returns true when the backup succeeds, when an alert exception is raised, or when
            // the user chooses to continue after a backup error.
            string strResultDesc;
            bool result = false;
            try {
                result = LibAutomaticBackUp.ExecuteAutomaticBackup(LibWorkPaths.ProgramDir, LibWorkPaths.AutomaticBackUpDir(true), LibCurrentSettings.BackupType,
                    LibRestructurationHelper.BackupSettings, CreateMetadata(), out strResultDesc);
            } catch (AccessViolationException) {
                throw;
            } catch (CyretraAlertException) {
                result = true;
            } catch (Exception ex) {
                // With the special session active, the error is shown and the user is asked via
                // Send, which waits for the UI thread. Otherwise the error is rethrown, and
                // RestructureDb stores it as the run's error.
                if (this.IsActiveNoBackupOnReest) {
                    _synchronizationContext.Send(d => {
                        LibMessages.RaiseError.ShowError(ex, "Error", this.ModuleName, "");
                    }, null);
                    string msg = "No pudo crearse un respaldo de la base de datos. ¿Desea ignorar el error y continuar con la reestructuración o cancelar el proceso?";
                    string respuesta = string.Empty;
                    bool cancelar = false;
                    _synchronizationContext.Send(d => {
                        respuesta = LibMessages.MessageBox.RequestOption(null, this.ModuleName, "Error Respaldando Data", msg, new string[] { "Continuar", "Cancelar" }, out cancelar);
                    }, null);
                    // The run continues only if the prompt was not dismissed and the chosen option
                    // is not "Cancelar".
                    result = !cancelar && !LibString.S1IsEqualToS2(respuesta, "Cancelar");
                } else {
                    throw;
                }
            }
            return result;
        }

        /// <summary>
        /// Construye un metadata para el Backup
        /// </summary>
        string CreateMetadata() {
            // The metadata holds the initials on one line, then "V-version(database version)",
            // then the creation date and 24-hour time.
            StringBuilder sbMetadata = new StringBuilder();
            sbMetadata.AppendLine(LibDefGen.ProgramInfo.ProgramInitials);
            sbMetadata.Append("V-");
            sbMetadata.Append(LibDefGen.ProgramInfo.ProgramVersion);
            sbMetadata.Append("(");
            sbMetadata.Append(LibDefGen.ProgramInfo.DataBaseVersion);
            sbMetadata.AppendLine(")");
            sbMetadata.AppendLine(string.Format("Creado el día {0} a las {1}", LibConvert.ToStr(LibDate.Today()), DateTime.Now.ToString("HH:mm:ss")));
            return sbMetadata.ToString();
        }

        bool IsRequiredLibRestructuration() {
            // A library restructure is needed only when the running library version is strictly
            // greater than the stored one. For example, 5.2 against 5.1 needs one, and 5.1 against
            // 5.1 does not.
            return LibVersionApp.VersionAIsGreaterThanVersionB(LibDefGen.ProgramInfo.TelneVanVersion, CurrentVersionLibInDb);
        }

        bool IsRequiredAppRestructuration() {
            // An application restructure is needed only when the running database version is
            // strictly greater than the stored database version.
            return LibVersionApp.VersionAIsGreaterThanVersionB(LibDefGen.ProgramInfo.DataBaseVersion, DatabaseCurrentVersionInDB);
        }

        int CountAdditionalsSteps() {
            int result = 0;
            if (this.BackupDatabase) {
                result++;
            }
            if (IsRequiredLibRestructuration()) {
                result = result + 3;
            }
            if (IsRequiredAppRestructuration()) {
                result = result + 3;
            }
            return result;
        }

    }
}
