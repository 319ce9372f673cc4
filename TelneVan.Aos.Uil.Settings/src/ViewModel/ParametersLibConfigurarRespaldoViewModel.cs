/*
 * View model for the automatic database backup settings: whether backups run, the interval in
 * days, the target folder, backup type, compression and restore error log handling. Most
 * properties write straight through to the loaded parameters record, mark it dirty and raise
 * change. Compression is the exception: it is held as display text and mapped back to the model
 * enum on every change. Switching automatic backup on or off resets the dependent fields and the
 * enabled state of their controls. InitializeLookAndFeel sets that state and the compression text
 * from the loaded record, and saving runs as the special action.
 */
using TelneVan.Aos.Base;
using TelneVan.Aos.Brl.Settings;
using TelneVan.Aos.Ccl.Settings;
using TelneVan.Aos.DefGen;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.UI.Mvvm.Validation;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;

namespace TelneVan.Aos.Uil.Settings.ViewModel {
    public class ParametersLibConfigurarRespaldoViewModel : LibInputViewModel<ParametersLib> {
        #region Constructores

        /// <summary>
        /// Starts from an empty record in the alternate modify action.
        /// </summary>
        public ParametersLibConfigurarRespaldoViewModel()
            : this(new ParametersLib(), eAccionSR.ModificarAlternativo) {
        }

        public ParametersLibConfigurarRespaldoViewModel(ParametersLib initModel, eAccionSR initAction)
            : base(initModel, initAction) {
            DefaultFocusedPropertyName = UseAutomaticBackupOfDatabasePropertyName;

            // On the Silent architecture with Vista or later, compression is forced to WinXP.
            // IsEnabledCompressionMode then returns false, so the user cannot change it back.
            if (LibSessionParameters.PlatformArchitecture == ePlatformArchitecture.Silent) {
                if (LibOSVersion.IsOSVistaOrHigher() && Model.CompressionModeAsEnum != eCompressionType.WinXP) {
                    Model.CompressionModeAsEnum = eCompressionType.WinXP;
                }
            }
        }

        #endregion //Constructores

        public override string ModuleName {
            get { return "Configuración general"; }
        }

        #region propiedades

        public const string UseAutomaticBackupOfDatabasePropertyName = "UseAutomaticBackupOfDatabase";

        /// <summary>
        /// A change here resets the interval, path and type through
        /// OnUseAutomaticBackupOfDatabaseChanged, after the model already holds the new value.
        /// </summary>
        public bool UseAutomaticBackupOfDatabase {
            get { return Model.UseAutomaticBackupOfDatabaseAsBool; }
            set {
                if (Model.UseAutomaticBackupOfDatabaseAsBool != value) {
                    Model.UseAutomaticBackupOfDatabaseAsBool = value;
                    IsDirty = true;
                    RaisePropertyChanged(UseAutomaticBackupOfDatabasePropertyName);
                    OnUseAutomaticBackupOfDatabaseChanged();
                }
            }
        }

        public const string CompressionModePropertyName = "CompressionMode";
        /// <summary>
        /// Display text for compression, kept only in the view model. It is null until
        /// InitializeLookAndFeel assigns it from the record.
        /// </summary>
        private string _CompressionMode;

        public string CompressionMode {
            get { return _CompressionMode; }
            set {
                // The field starts null and CompressionTypeToString never returns null, so the
                // first assignment always passes this check and sets IsDirty.
                if (_CompressionMode != value) {
                    _CompressionMode = value;
                    IsDirty = true;
                    RaisePropertyChanged(CompressionModePropertyName);
                    OnCompressionModeChanged();
                }
            }
        }

        public const string BackupTypePropertyName = "BackupType";

        public eBackUpType BackupType {
            get { return Model.BackupTypeAsEnum; }
            set {
                if (Model.BackupTypeAsEnum != value) {
                    Model.BackupTypeAsEnum = value;
                    IsDirty = true;
                    RaisePropertyChanged(BackupTypePropertyName);
                }
            }
        }

        public const string DaysBetweenEachBackupPropertyName = "DaysBetweenEachBackup";

        /// <summary>
        /// The interval is 0 while backup is off. While backup is on, values of 0 or less are
        /// bumped to 7 by OnDaysBetweenEachBackupChanged.
        /// </summary>
        public int DaysBetweenEachBackup {
            get { return Model.DaysBetweenEachBackup; }
            set {
                if (Model.DaysBetweenEachBackup != value) {
                    Model.DaysBetweenEachBackup = value;
                    IsDirty = true;
                    RaisePropertyChanged(DaysBetweenEachBackupPropertyName);
                    OnDaysBetweenEachBackupChanged();
                }
            }
        }

        public const string PathForAutomaticBackupPropertyName = "PathForAutomaticBackup";

        /// <summary>
        /// The attribute names PathForAutomaticBackupValidating as the check for this property.
        /// </summary>
        [LibCustomValidationAttribute("PathForAutomaticBackupValidating")]
        public string PathForAutomaticBackup {
            get { return Model.PathForAutomaticBackup; }
            set {
                if (Model.PathForAutomaticBackup != value) {
                    Model.PathForAutomaticBackup = value;
                    IsDirty = true;
                    RaisePropertyChanged(PathForAutomaticBackupPropertyName);
                }
            }
        }

        public const string OverwriteRestoreErrorLogPropertyName = "OverwriteRestoreErrorLog";

        public eOverwriteRestoreErrorLog OverwriteRestoreErrorLog {
            get { return Model.OverwriteRestoreErrorLogAsEnum; }
            set {
                if (Model.OverwriteRestoreErrorLogAsEnum != value) {
                    Model.OverwriteRestoreErrorLogAsEnum = value;
                    IsDirty = true;
                    RaisePropertyChanged(OverwriteRestoreErrorLogPropertyName);
                }
            }
        }

        public const string NombreOperadorPropertyName = "NombreOperador";

        public string NombreOperador {
            get { return Model.NombreOperador; }
            set {
                if (Model.NombreOperador != value) {
                    Model.NombreOperador = value;
                    IsDirty = true;
                    RaisePropertyChanged(NombreOperadorPropertyName);
                }
            }
        }

        public const string FechaUltimaModificacionPropertyName = "FechaUltimaModificacion";

        public DateTime FechaUltimaModificacion {
            get { return Model.FechaUltimaModificacion; }
            set {
                if (Model.FechaUltimaModificacion != value) {
                    Model.FechaUltimaModificacion = value;
                    IsDirty = true;
                    RaisePropertyChanged(FechaUltimaModificacionPropertyName);
                }
            }
        }

        /// <summary>
        /// The choices depend on the architecture: Window offers the two zip levels, and every
        /// other architecture offers the two Windows-version modes. These strings must match the
        /// cases in OnCompressionModeChanged, or a selection falls back to ZipDefaultComp.
        /// </summary>
        public string[] ArrayCompressionType {
            get {
                List<string> compTypeList = new List<string>();
                if (LibSessionParameters.PlatformArchitecture == ePlatformArchitecture.Window) {
                    compTypeList.Add(CompressionTypeToString(eCompressionType.ZipDefaultComp));
                    compTypeList.Add(CompressionTypeToString(eCompressionType.ZipMaxComp));

                    return compTypeList.ToArray();
                }
                else {
                    compTypeList.Add(CompressionTypeToString(eCompressionType.Win95Sr2));
                    compTypeList.Add(CompressionTypeToString(eCompressionType.WinXP));
                    return compTypeList.ToArray();
                }
            }
        }

        /// <summary>
        /// A new array holding only Full and Incremental is built on each read.
        /// </summary>
        public eBackUpType[] ArrayBackUpType {
            get {
                List<eBackUpType> backupTypeList = new List<eBackUpType>();
                backupTypeList.Add(eBackUpType.Full);
                backupTypeList.Add(eBackUpType.Incremental);
                return backupTypeList.ToArray();
            }
        }

        public eOverwriteRestoreErrorLog[] ArrayOverwriteRestoreErrorLog {
            // Offers every value of the enum.
            get { return LibEnumHelper<eOverwriteRestoreErrorLog>.GetValuesInArray(); }
        }

        /// <summary>
        /// Enabled state for the backup fields, following UseAutomaticBackupOfDatabase. The setter
        /// raises change even when the value is the same.
        /// </summary>
        public bool IsEnabledBackupConfiguration {
            get { return _IsEnabledBackupConfiguration; }
            set {
                _IsEnabledBackupConfiguration = value;
                RaisePropertyChanged("IsEnabledBackupConfiguration");
            }
        }
        private bool _IsEnabledBackupConfiguration;

        public bool IsVisibleCompressionMode {
            get { return _IsVisibleCompressionMode; }
            set {
                _IsVisibleCompressionMode = value;
                RaisePropertyChanged("IsVisibleCompressionMode");
            }
        }
        private bool _IsVisibleCompressionMode;

        /// <summary>
        /// Computed on each read: false only on Silent with Vista or later, matching the WinXP
        /// value the constructor forces there.
        /// </summary>
        public bool IsEnabledCompressionMode {
            get {
                if (LibSessionParameters.PlatformArchitecture == ePlatformArchitecture.Silent) {
                    return !LibOSVersion.IsOSVistaOrHigher();
                }
                else {
                    return true;
                }
            }
        }

        /// <summary>
        /// Always set from IsEnabledBackupConfiguration through SetEnabledBackupType, so both
        /// controls enable together.
        /// </summary>
        public bool IsEnabledBackupType {
            get { return _IsEnabledBackupType; }
            set {
                _IsEnabledBackupType = value;
                RaisePropertyChanged("IsEnabledBackupType");
            }
        }
        private bool _IsEnabledBackupType;

        /// <summary>
        /// Shown only for the Window architecture.
        /// </summary>
        public bool IsVisibleOverwriteRestoreErrorLog {
            get { return LibSessionParameters.PlatformArchitecture == ePlatformArchitecture.Window; }
        }

        #endregion //propiedades

        #region informaciòn de contexto

        protected override TelneVan.Aos.Base.ILibBusinessComponentWithSearch<IList<ParametersLib>, IList<ParametersLib>> GetBusinessComponent() {
            return new LibParametersLibNav();
        }

        /// <summary>
        /// The fields of valModel are not used: the single record with Secuencial 1 is always
        /// loaded through the ParametersLibGET stored procedure. Null input returns null, and an
        /// empty result also gives null through FirstOrDefault.
        /// </summary>
        protected override ParametersLib FindCurrentRecord(ParametersLib valModel) {
            if (valModel == null) {
                return null;
            }
            LibGpParams pFindParams = new LibGpParams();

            pFindParams.AddInInteger("Secuencial", 1);
            return BusinessComponent.GetData(eProcessMessageType.SpName, "ParametersLibGET", pFindParams.Get()).FirstOrDefault();
        }

        /// <summary>
        /// valCustomAction is ignored, so every special action saves. The window closes only when
        /// UpdateRecord returns true.
        /// </summary>
        protected override bool ExecuteSpecialAction(string valCustomAction) {
            DialogResult = UpdateRecord();
            CloseOnActionComplete = DialogResult;
            return DialogResult;
        }

        #endregion //información de contexto

        #region Comandos

        public RelayCommand ExecuteSearchDirectoryCommand { get; private set; }

        protected override void InitializeCommands() {
            base.InitializeCommands();
            ExecuteSearchDirectoryCommand = new RelayCommand(SearchDirectoryCommand);
        }

        /// <summary>
        /// Asks the folder browser for a target, starting from the current path, then either stores
        /// the choice or replaces it with the default user data path when it is a system folder.
        /// </summary>
        private void SearchDirectoryCommand() {
            try {
                string path = LibMessages.FolderBrowser.Send(this, "Seleccione directorio de destino", PathForAutomaticBackup);
                #region No puede ser directorio del sistema
                // The chosen path is compared with the Windows folder, the system folder, the
                // 32-bit system folder and both Program Files folders. On a 64-bit OS it is also
                // compared with the Program Files folder at the root of the system folder's drive.
                if (LibString.S1IsEqualToS2(path, Environment.GetFolderPath(Environment.SpecialFolder.Windows))
                    || LibString.S1IsEqualToS2(path, Environment.GetFolderPath(Environment.SpecialFolder.System))
                    || LibString.S1IsEqualToS2(path, Environment.GetFolderPath(Environment.SpecialFolder.SystemX86))
                    || LibString.S1IsEqualToS2(path, Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles))
                    || LibString.S1IsEqualToS2(path, Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86))
                    || (Environment.Is64BitOperatingSystem && LibString.S1IsEqualToS2(path, Path.Combine(Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)), "Program Files")))) {
                    LibMessages.MessageBox.Information(this, "Por medidas de seguridad del sistema operativo, no puede crearse el respaldo en la ruta especificada.", ModuleName);
                    // A refused choice is not simply dropped: the path is reset to the user data
                    // path for the program's initials.
                    PathForAutomaticBackup = LibDefGen.DataPathUser(LibDefGen.ProgramInfo.ProgramInitials);
                }
                else {
                    // The choice is stored without checking here that it exists;
                    // PathForAutomaticBackupValidating reports a folder that does not exist.
                    PathForAutomaticBackup = path;
                }
                #endregion
            }
            catch (AccessViolationException) {
                // AccessViolationException is rethrown so that the general handler below does not
                // swallow it.
                throw;
            }
            catch (PathTooLongException) {
                LibMessages.MessageBox.Error(this, "La ruta especificada, el nombre de archivo, o ambos son demasiado largos. El nombre de archivo completo debe ser menor de 260 caracteres, y el nombre del directorio debe ser inferior a 248 caracteres", ModuleName);
            }
            catch (Exception e) {
                // Any other failure is shown as an error, so the command itself does not throw.
                LibMessages.RaiseError.ShowError(e, ModuleName);
            }
        }

        #endregion //Comandos

        #region Public Methods

        /// <summary>
        /// Compression is visible for the Window and Silent architectures. The backup fields are
        /// enabled only when the loaded record has automatic backup on.
        /// </summary>
        protected override void InitializeLookAndFeel(ParametersLib valModel) {
            base.InitializeLookAndFeel(valModel);
            IsVisibleCompressionMode = LibSessionParameters.PlatformArchitecture == ePlatformArchitecture.Window ||
                                       LibSessionParameters.PlatformArchitecture == ePlatformArchitecture.Silent;

            IsEnabledBackupConfiguration = valModel.UseAutomaticBackupOfDatabaseAsBool;
            // This goes through the CompressionMode setter, so the text is mapped straight back to
            // the enum. For example, WinXP becomes the "Win NT/Me/2000/XP/Vista" text and then
            // WinXP again, while a value the mapping does not list ends up as ZipDefaultComp.
            CompressionMode = CompressionTypeToString(valModel.CompressionModeAsEnum);
            SetEnabledBackupType();
        }

        #endregion //Public Methods

        #region Private Methods

        #region validaciones

        /// <summary>
        /// Always passes in consult mode or when automatic backup is off. Otherwise the path must
        /// be non-empty and an existing directory, and the emptiness check comes first.
        /// </summary>
        private ValidationResult PathForAutomaticBackupValidating() {
            ValidationResult resultado = ValidationResult.Success;
            if (Action == eAccionSR.Consultar) {
                return ValidationResult.Success;
            }
            else if (UseAutomaticBackupOfDatabase) {
                if (LibString.IsNullOrEmpty(PathForAutomaticBackup)) {
                    resultado = new ValidationResult("La ruta para el respaldo automático es obligatoria.");
                }
                else if (!LibIO.DirExists(PathForAutomaticBackup)) {
                    resultado = new ValidationResult("La ruta especificada para el respaldo automático no existe");
                }
            }
            return resultado;
        }

        /// <summary>
        /// Turning backup on sets the interval to 7 days. Turning it off clears the interval to 0,
        /// the path to empty and the type to Full. Each change goes through its setter and raises
        /// change. The 0 interval survives because OnDaysBetweenEachBackupChanged acts only while
        /// backup is on.
        /// </summary>
        private void OnUseAutomaticBackupOfDatabaseChanged() {
            IsEnabledBackupConfiguration = UseAutomaticBackupOfDatabase;
            if (UseAutomaticBackupOfDatabase) {
                DaysBetweenEachBackup = 7;
            }
            else {
                DaysBetweenEachBackup = 0;
                PathForAutomaticBackup = string.Empty;
                BackupType = eBackUpType.Full;
            }
            SetEnabledBackupType();
        }

        /// <summary>
        /// Maps the enum to display text, and any unlisted value shows as "Compresión Tipo Uno".
        /// The texts must stay identical to those in OnCompressionModeChanged.
        /// </summary>
        private string CompressionTypeToString(eCompressionType valValue) {
            switch (valValue) {
                case eCompressionType.Win95Sr2:
                    return "Win 95/98";
                case eCompressionType.WinXP:
                    return "Win NT/Me/2000/XP/Vista";
                case eCompressionType.ZipDefaultComp:
                    return "Compresión Tipo Uno";
                case eCompressionType.ZipMaxComp:
                    return "Compresión Tipo Dos";
                default:
                    return "Compresión Tipo Uno";
            }
        }
        /// <summary>
        /// The reverse of CompressionTypeToString. Text it does not recognise, including null,
        /// falls back to ZipDefaultComp, the same default the forward mapping uses.
        /// </summary>
        private void OnCompressionModeChanged() {
            switch (_CompressionMode) {
                case "Win 95/98":
                    Model.CompressionModeAsEnum = eCompressionType.Win95Sr2;
                    break;
                case "Win NT/Me/2000/XP/Vista":
                    Model.CompressionModeAsEnum = eCompressionType.WinXP;
                    break;
                case "Compresión Tipo Uno":
                    Model.CompressionModeAsEnum = eCompressionType.ZipDefaultComp;
                    break;
                case "Compresión Tipo Dos":
                    Model.CompressionModeAsEnum = eCompressionType.ZipMaxComp;
                    break;
                default:
                    Model.CompressionModeAsEnum = eCompressionType.ZipDefaultComp;
                    break;
            }
        }

        /// <summary>
        /// While backup is on, an interval of 0 or less is reset to 7. For example, typing -3
        /// stores -3 and raises change, then this sets 7. That nested set runs this method again
        /// with 7 and stops there.
        /// </summary>
        public void OnDaysBetweenEachBackupChanged() {
            if (UseAutomaticBackupOfDatabase) {
                if (DaysBetweenEachBackup <= 0) {
                    DaysBetweenEachBackup = 7;
                }
            }
        }

        /// <summary>
        /// The backup type control always follows the enabled state of the backup configuration.
        /// </summary>
        private void SetEnabledBackupType() {
            IsEnabledBackupType = IsEnabledBackupConfiguration;
        }

        #endregion

        #endregion //Private Methods
    }
}
