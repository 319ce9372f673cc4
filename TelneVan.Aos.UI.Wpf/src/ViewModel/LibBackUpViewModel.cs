/*
 * A backup screen's view model: the user picks a backup type, a destination folder and a file
 * name, and the ribbon or execute command starts the run. Executing validates the input, asks
 * before overwriting an existing zip, then runs LibBackUp on a BackgroundWorker. Progress reports
 * from the worker feed the bound progress properties. On completion the outcome is shown, an audit
 * entry is written only after success, and the window is asked to close. The _BWorker field is the
 * shared busy flag: while it is non-null, every command's CanExecute returns false and OnClosing
 * refuses to close.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using TelneVan.Aos.Base;
using TelneVan.Aos.Brl.Backup;
using TelneVan.Aos.Catching;
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.UI.Mvvm.Ribbon;
using TelneVan.Aos.UI.WpfControls;
using TelneVan.Aos.DefGen;

namespace TelneVan.Aos.UI.Wpf.ViewModel {
	public class LibBackUpViewModel : UI.Mvvm.LibGenericViewModel {
		#region Propiedades
		public override string ModuleName {
			get {
				// Any type other than BackUpWithCompanies gets the all-companies title, including
				// BackUpAllCompaniesIndividual.
				return (BackUpType == eBackUpType.BackUpWithCompanies) ? "Respaldo - Empresa Actual" : "Respaldo - Todas las Empresas";
			}
		}

		public eBackUpType BackUpType {
			get {
				return _BackUpType;
			}
			// The two visibility properties are computed from the type, so they are re-raised here
			// to let bound views refresh.
			set {
				if(_BackUpType != value) {
					_BackUpType = value;
					RaisePropertyChanged(BackUpTypePropertyName);
					RaisePropertyChanged(IsVisibleCompanyNamePropertyName);
					RaisePropertyChanged(IsVisibleBackUpFileNamePropertyName);
				}
			}
		}

		public string BackUpFileName {
			get {
				return _BackUpFileName;
			}
			set {
				if(_BackUpFileName != value) {
					// The value is stored sanitized, so reading it back can differ from what was
					// assigned. For example, "Mi.Empresa" becomes "MiEmpresa". The inequality
					// check compares against the raw value.
					_BackUpFileName = LimpiaNombreDeCaracteresEspeciales(value);
					RaisePropertyChanged(BackUpFileNamePropertyName);
					ExecuteActionCommand.RaiseCanExecuteChanged();
				}
			}
		}

		public string CompanyName {
			get {
				return _CompanyName;
			}
			set {
				if(_CompanyName != value) {
					_CompanyName = value;
					RaisePropertyChanged(CompanyNamePropertyName);
				}
			}
		}


		public string BackUpPath {
			get {
				return _BackUpPath;
			}
			set {
				if(_BackUpPath != value) {
					// An empty value falls back to the program data path, so BackUpPath does not
					// stay empty. Initialization and the rejected-folder case use DataPathUser
					// instead.
					if(LibString.IsNullOrEmpty(value, true)) {
						_BackUpPath = LibDefGen.DataPath(LibDefGen.ProgramInfo.ProgramInitials);
					}
					else {
						_BackUpPath = value;
					}
					RaisePropertyChanged(BackUpPathPropertyName);
					ExecuteActionCommand.RaiseCanExecuteChanged();
				}
			}
		}


		public bool IsVisibleCompanyName {
			get {
				return (BackUpType == eBackUpType.BackUpWithCompanies);
			}
		}

		public bool IsVisibleProgressPanel {
			get {
				return _IsVisibleProgressPanel;
			}
			set {
				if(_IsVisibleProgressPanel != value) {
					_IsVisibleProgressPanel = value;
					RaisePropertyChanged(IsVisibleProgressPanelPropertyName);
				}
			}
		}

		/// <summary>
		/// Offers only two of the types; BackUpAllCompaniesIndividual is reached through
		/// IsAllCompaniesIndiv.
		/// </summary>
		public eBackUpType[] ArrayBackUpType {
			get {
				return new[] { eBackUpType.BackUpWithCompanies, eBackUpType.BackUpAllCompanies };
			}
		}

		public RelayCommand ExecuteActionCommand {
			get;
			private set;
		}

		public RelayCommand SearchPathCommand {
			get;
			private set;
		}

		public string ProgressMessage {
			get {
				return _ProgressMessage;
			}
			set {
				if(_ProgressMessage != value) {
					_ProgressMessage = value;
					RaisePropertyChanged(ProgressMessagePropertyName);
				}
			}
		}

		public string ProgressCompanyName {
			get {
				return _ProgressCompanyName;
			}
			set {
				if(_ProgressCompanyName != value) {
					_ProgressCompanyName = value;
					RaisePropertyChanged(ProgressCompanyNamePropertyName);
				}
			}
		}

		public decimal ProgressValue {
			get {
				return _ProgressValue;
			}
			set {
				if(_ProgressValue != value) {
					_ProgressValue = value;
					RaisePropertyChanged(ProgressValuePropertyName);
				}
			}
		}

		public decimal ProgressMinimum {
			get {
				return _ProgressMinimum;
			}
			set {
				if(_ProgressMinimum != value) {
					_ProgressMinimum = value;
					RaisePropertyChanged(ProgressMinimumPropertyName);
				}
			}
		}

		public decimal ProgressMaximum {
			get {
				return _ProgressMaximum;
			}
			set {
				if(_ProgressMaximum != value) {
					_ProgressMaximum = value;
					RaisePropertyChanged(ProgressMaximumPropertyName);
				}
			}
		}

		public decimal ProgressPercent {
			get {
				return _ProgressPercent;
			}
			set {
				if(_ProgressPercent != value) {
					_ProgressPercent = value;
					RaisePropertyChanged(ProgressPercentPropertyName);
				}
			}
		}

		public bool IsAllCompanies {
			get {
				return BackUpType == eBackUpType.BackUpAllCompanies;
			}
			// Only true changes the type. False just re-raises both flags, so a pair of bound
			// radio buttons stays consistent with BackUpType.
			set {
				if(value) {
					BackUpType = eBackUpType.BackUpAllCompanies;
				}
				RaisePropertyChanged(IsAllCompaniesPropertyName);
				RaisePropertyChanged(IsAllCompaniesIndivPropertyName);
			}
		}

		public bool IsAllCompaniesIndiv {
			get {
				return BackUpType == eBackUpType.BackUpAllCompaniesIndividual;
			}
			set {
				if(value) {
					BackUpType = eBackUpType.BackUpAllCompaniesIndividual;
				}
				RaisePropertyChanged(IsAllCompaniesPropertyName);
				RaisePropertyChanged(IsAllCompaniesIndivPropertyName);
			}
		}

		/// <summary>
		/// True for both all-company types.
		/// </summary>
		public bool IsVisibleTypeBackupAllCompanies {
			get {
				return !(BackUpType == eBackUpType.BackUpWithCompanies);
			}
		}

		/// <summary>
		/// In individual mode the name is not used for the overwrite check or the audit path; the
		/// folder alone is used.
		/// </summary>
		public bool IsVisibleBackUpFileName {
			get {
				return !(BackUpType == eBackUpType.BackUpAllCompaniesIndividual);
			}
		}

		/// <summary>
		/// Filled by BWorker_DoWork from the backup call's return value and written to the audit
		/// log.
		/// </summary>
		private int CompanyCount {
			get;
			set;
		}
		#endregion Propiedades

		#region Constructores
		/// <summary>
		/// Defaults to the current-company backup, overriding the field's initial
		/// BackUpAllCompanies.
		/// </summary>
		public LibBackUpViewModel()
			: this(eBackUpType.BackUpWithCompanies) {
		}

		public LibBackUpViewModel(eBackUpType valeBackUpType)
			: base() {
			Initialize(valeBackUpType);
		}

		/// <summary>
		/// BackUpType must be set before Title and BackUpFileName because ModuleName and
		/// SuggestedFileName both read it.
		/// </summary>
		private void Initialize(eBackUpType valeBackUpType) {
			CompanyName = LibGlobalValues.Instance.BackupSettings.ControllerName;
			BackUpType = valeBackUpType;
			Title = ModuleName;
			BackUpFileName = SuggestedFileName(LibGlobalValues.Instance.BackupSettings.ControllerName);
			BackUpPath = LibDefGen.DataPathUser(LibDefGen.ProgramInfo.ProgramInitials);
			RibbonData.TabDataCollection[0].Header = ModuleName;
		}
		#endregion Constructores

		#region Metodos Generados

		/// <summary>
		/// Every CanExecute here tests _BWorker == null, so commands disable while a backup is
		/// running.
		/// </summary>
		protected override void InitializeCommands() {
			base.InitializeCommands();
			ExecuteActionCommand = new RelayCommand(ExecuteExecuteActionCommand, CanExecuteExecuteActionCommand);
			SearchPathCommand = new RelayCommand(ExecuteSearchPathCommand, CanExecuteSearchPathCommand);
		}

		protected override void InitializeRibbon() {
			base.InitializeRibbon();
			if(RibbonData.TabDataCollection != null && RibbonData.TabDataCollection.Count > 0) {
				// The Respaldar button goes first in the first group of the first tab.
				RibbonData.TabDataCollection[0].GroupDataCollection[0].ControlDataCollection.Insert(0, CreateExecuteActionRibbonButtonData());
			}
		}

		private LibRibbonButtonData CreateExecuteActionRibbonButtonData() {
			return new LibRibbonButtonData {
				Label = "Respaldar",
				LargeImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/zip.png", UriKind.Relative),
				Command = ExecuteActionCommand,
				ToolTipDescription = "Ejecutar proceso de respaldo de la data.",
				ToolTipTitle = "Respaldar (F6)",
				IsVisible = true
			};
		}

		/// <summary>
		/// Cancel stays disabled for as long as a worker instance exists.
		/// </summary>
		protected override bool CanExecuteCancel() {
			return _BWorker == null;
		}

		private bool CanExecuteExecuteActionCommand() {
			return _BWorker == null;
		}

		private bool CanExecuteSearchPathCommand() {
			return _BWorker == null;
		}

		private void ExecuteSearchPathCommand() {
			try {
				// The dialog opens at the current BackUpPath and returns the chosen folder.
				string sFolder = LibMessages.FolderBrowser.Send(this, "Seleccione directorio de destino", BackUpPath);

				// Rejects Windows, System and Program Files folders. On a 64-bit OS it also
				// rejects the drive root of the System folder plus "Program Files". This catches
				// the 64-bit folder when a 32-bit process gets the x86 folder for ProgramFiles.
				// For example, a System folder of C:\Windows\system32 gives C:\Program Files.
				if(LibString.S1IsEqualToS2(sFolder, Environment.GetFolderPath(Environment.SpecialFolder.Windows))
					|| LibString.S1IsEqualToS2(sFolder, Environment.GetFolderPath(Environment.SpecialFolder.System))
					|| LibString.S1IsEqualToS2(sFolder, Environment.GetFolderPath(Environment.SpecialFolder.SystemX86))
					|| LibString.S1IsEqualToS2(sFolder, Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles))
					|| LibString.S1IsEqualToS2(sFolder, Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86))
					|| (Environment.Is64BitOperatingSystem && LibString.S1IsEqualToS2(sFolder, System.IO.Path.Combine(System.IO.Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)), "Program Files")))) {
					// A rejected choice does not keep the previous path; it resets to the user
					// data path.
					LibMessages.MessageBox.Information(this, "Por medidas de seguridad del sistema operativo, no puede crearse el respaldo en la ruta especificada.", ModuleName);
					BackUpPath = LibDefGen.DataPathUser(LibDefGen.ProgramInfo.ProgramInitials);
				}
				else {
					BackUpPath = sFolder;
				}
			}
			catch(AccessViolationException) {
				// AccessViolationException is rethrown rather than reported; other exceptions
				// become messages.
				throw;
			}
			catch(PathTooLongException) {
				LibMessages.MessageBox.Error(this, "La ruta especificada, el nombre de archivo, o ambos son demasiado largos. El nombre de archivo completo debe ser menor de 260 caracteres, y el nombre del directorio debe ser inferior a 248 caracteres", ModuleName);
			}
			catch(Exception exc) {
				LibMessages.RaiseError.ShowError(exc, ModuleName);
			}
		}

		private void ExecuteExecuteActionCommand() {
			try {
				// IsValid and Error come from the base view model's validation.
				if(IsValid) {
					bool isValid = true;
					// Guards against starting a second run while the current worker is busy.
					if(_BWorker != null && _BWorker.IsBusy) {
						return;
					}
					if(BackUpType != eBackUpType.BackUpAllCompaniesIndividual) {
						if(LibString.IsNullOrEmpty(BackUpFileName, true)) {
							// A blank name is replaced with the suggestion for the current
							// controller.
							BackUpFileName = SuggestedFileName(LibGlobalValues.Instance.BackupSettings.ControllerName);
						}
						// The target is always the name without extension plus ".zip". For
						// example, a name "Nomina" in folder D:\Resp is checked as
						// D:\Resp\Nomina.zip.
						if(LibIO.FileExists(System.IO.Path.Combine(BackUpPath, LibFile.FileNameWithoutExtension(BackUpFileName) + ".zip"))) {
							// Yes deletes the old zip before the run; No clears isValid, so
							// nothing starts and no further message appears.
							if(LibMessages.MessageBox.YesNo(null, "El Archivo " + System.IO.Path.Combine(BackUpPath, LibFile.FileNameWithoutExtension(BackUpFileName)) + " ya existe." + Environment.NewLine + "Desea sobrescribirlo?", "Respaldo")) {
								LibIO.DeleteFile(System.IO.Path.Combine(BackUpPath, LibFile.FileNameWithoutExtension(BackUpFileName) + ".zip"));
							}
							else {
								isValid = false;
							}
						}
					}

					if(isValid) {
						// A fresh worker is created per run. Refreshing the three commands after
						// _BWorker is set makes them disable. RunWorkerAsync comes last so the UI
						// state is already updated.
						InitializeBackgroundWorker();
						IsVisibleProgressPanel = true;
						CancelCommand.RaiseCanExecuteChanged();
						ExecuteActionCommand.RaiseCanExecuteChanged();
						SearchPathCommand.RaiseCanExecuteChanged();
						_BWorker.RunWorkerAsync();
					}
				}
				else {
					LibMessages.RaiseError.ShowError(new CyretraValidationException(this.Error), ModuleName, ModuleName);
				}
			}
			catch(AccessViolationException) {
				throw;
			}
			catch(Exception exc) {
				LibMessages.RaiseError.ShowError(exc, ModuleName);
			}
		}

		public string SuggestedFileName(string valControllerName) {
			// Builds the name as a prefix followed by today's date in key order. The all-companies
			// type uses the program initials plus "Total"; other types use the sanitized
			// controller name.
			string ret = LibConvert.DateToKeyOrder(LibDate.Today());
			if(BackUpType == eBackUpType.BackUpAllCompanies) {
				return LibDefGen.ProgramInfo.ProgramInitials + "Total" + ret;
			}
			else {
				valControllerName = LimpiaNombreDeCaracteresEspeciales(valControllerName);
				return valControllerName + ret;
			}


		}

		/// <summary>
		/// Progress reporting is enabled for BWorker_ProgressChanged; cancellation support is
		/// turned off.
		/// </summary>
		private void InitializeBackgroundWorker() {
			_BWorker = new BackgroundWorker();
			_BWorker.WorkerReportsProgress = true;
			_BWorker.WorkerSupportsCancellation = false;
			_BWorker.DoWork += BWorker_DoWork;
			_BWorker.ProgressChanged += BWorker_ProgressChanged;
			_BWorker.RunWorkerCompleted += BWorker_RunWorkerCompleted;
		}

		/// <summary>
		/// Runs off the UI thread. The worker is handed to LibBackUp so it can report progress.
		/// Exceptions thrown here reach BWorker_RunWorkerCompleted as e.Error.
		/// </summary>
		void BWorker_DoWork(object sender, DoWorkEventArgs e) {
			LibBackUp backUp = new LibBackUp(LibDefGen.DataPath(LibDefGen.ProgramInfo.ProgramInitials));
			backUp.BackUpSettings = LibGlobalValues.Instance.BackupSettings;
			backUp.BackUpType = BackUpType;
			backUp.BackUpPath = BackUpPath;
			backUp.BackUpFileName = BackUpFileName;
			backUp.BWorker = _BWorker;
			if(BackUpType == eBackUpType.BackUpAllCompaniesIndividual) {
				// Individual mode uses a separate backup method; both return the count stored in
				// CompanyCount.
				CompanyCount = backUp.ExecuteBackupIndividual(eCompressionType.Zip, CreateMetadata());
			}
			else {
				CompanyCount = backUp.ExecuteBackUp(eCompressionType.Zip, CreateMetadata());
			}
		}

		/// <summary>
		/// Maps known error types to specific messages. Every error and success path ends by
		/// clearing _BWorker and requesting close.
		/// </summary>
		void BWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
			if(e.Cancelled) {
				LibMessages.MessageBox.Alert(this, "La acción ha sido cancelada por el usuario.", "Respaldar");
			}
			else {
				if(e.Error != null) {
					if(e.Error is AccessViolationException) {
						// Rethrowing skips the teardown below for this exception type.
						throw e.Error;
					}
					else if(e.Error is DiskFullException) {
						LibMessages.MessageBox.Error(this, "No hay suficiente espacio en el disco para realizar la accioón", ModuleName);
					}
					else if(e.Error is PathTooLongException) {
						LibMessages.MessageBox.Error(this, "La ruta especificada, el nombre de archivo, o ambos son demasiado largos. El nombre de archivo completo debe ser menor de 260 caracteres, y el nombre del directorio debe ser inferior a 248 caracteres", ModuleName);
					}
					else if(e.Error is UnauthorizedAccessException) {
						LibMessages.MessageBox.Error(this, "Acceso denegado para la ruta seleccionada", ModuleName);
					}
					else {
						LibMessages.RaiseError.ShowError(e.Error, ModuleName);
					}
					// After an error the panel hides and the worker is released. Because _BWorker
					// is null, Cancel re-enables before the close request.
					IsVisibleProgressPanel = false;
					_BWorker = null;
					CancelCommand.RaiseCanExecuteChanged();
					RaiseRequestCloseEvent();
				}
				else {
					// Forces the bar to full before the message, because reported progress may not
					// have reached the maximum.
					ProgressValue = ProgressMaximum;
					LibMessages.MessageBox.Information(this, "El proceso de Respaldo ha concluido.", ModuleName);
					// The audit entry is written only on success and after the user acknowledges
					// the message.
					ExecuteAuditProcess();
					IsVisibleProgressPanel = false;
					_BWorker = null;
					CancelCommand.RaiseCanExecuteChanged();
					RaiseRequestCloseEvent();
				}
			}
		}

		void BWorker_ProgressChanged(object sender, ProgressChangedEventArgs e) {
			// UserState may carry a progress notice. The company name changes only when the notice
			// has one; the message is always replaced.
			LibNoticationBackupProgess progressReport = e.UserState as LibNoticationBackupProgess;
			if(progressReport != null) {
				if(!LibString.IsNullOrEmpty(progressReport.ProgressCompanyName)) {
					ProgressCompanyName = progressReport.ProgressCompanyName;
				}
				ProgressMessage = progressReport.ProgressMessage;
			}

			// A percentage of 1 is treated as a one-step increment, and any other value is taken
			// as absolute. For example, value 40 with a report of 1 gives 41, and a report of 75
			// gives 75. Once the value passes 100, the next report resets it to 1.
			if(ProgressValue <= 100) {
				if(e.ProgressPercentage == 1) {
					ProgressValue = ProgressValue + 1;
				}
				else {
					ProgressValue = e.ProgressPercentage;
				}
			}
			else {
				ProgressValue = (decimal)1;
			}
		}

		/// <summary>
		/// While the worker is busy, the alert is shown and true is returned instead of delegating
		/// to the base close logic.
		/// </summary>
		public override bool OnClosing() {
			if(_BWorker != null && _BWorker.IsBusy) {
				LibMessages.MessageBox.Alert(this, "El proceso de respaldo no puede ser cancelado", "Alerta!");
				return true;
			}
			return base.OnClosing();
		}

		/// <summary>
		/// Three text lines: the program initials, "V-" plus program version and database version
		/// in parentheses, and the creation date and time. The text is passed to both backup
		/// methods.
		/// </summary>
		private string CreateMetadata() {
			StringBuilder sb = new StringBuilder();
			sb.AppendLine(LibDefGen.ProgramInfo.ProgramInitials);
			sb.Append("V-");
			sb.Append(LibDefGen.ProgramInfo.ProgramVersion);
			sb.Append("(");
			sb.Append(LibDefGen.ProgramInfo.DataBaseVersion);
			sb.AppendLine(")");
			sb.AppendLine(String.Format("Creado el dia {0} a las {1}", LibConvert.ToStr(LibDate.Today()), DateTime.Now.ToString("HH:mm:ss")));
			return sb.ToString();
		}

		/// <summary>
		/// Strips invalid path and file-name characters, then the set ";=, &lt;&gt;.-?", which
		/// includes space, dot and hyphen. For example, "Mi Empresa, C.A." becomes "MiEmpresaCA".
		/// </summary>
		private string LimpiaNombreDeCaracteresEspeciales(string valFilename) {
			valFilename = LibString.EraseInvalidCharsFromText(valFilename, System.IO.Path.GetInvalidPathChars());
			valFilename = LibString.EraseInvalidCharsFromText(valFilename, System.IO.Path.GetInvalidFileNameChars());
			valFilename = LibString.EraseInvalidCharsFromText(valFilename, ";=, <>.-?");
			return valFilename;
		}

		private void ExecuteAuditProcess() {
			string backupPath = BackUpPath;
			// The audit records the folder for individual backups and the full zip path otherwise,
			// matching the path checked before the run.
			if(BackUpType != eBackUpType.BackUpAllCompaniesIndividual) {
				backupPath = System.IO.Path.Combine(BackUpPath, LibFile.FileNameWithoutExtension(BackUpFileName) + ".zip");
			}
			LibBackupAudit auditObject = new LibBackupAudit();
			auditObject.WriteLog(LibDefGen.DataPath(LibDefGen.ProgramInfo.ProgramInitials), LibDefGen.ProgramInfo.ProgramInitials, backupPath, 
			BackUpType, eBackupMode.Manual, CompanyCount);
		}
		#endregion //Metodos Generados
		#region Variables

		private decimal _ProgressPercent;
		private decimal _ProgressMinimum;
		private decimal _ProgressValue;
		/// <summary>
		/// A maximum of 100 matches the 100 threshold used in BWorker_ProgressChanged.
		/// </summary>
		private decimal _ProgressMaximum = 100;
		private string _ProgressMessage;
		private string _ProgressCompanyName;
		private bool _IsVisibleProgressPanel;
		private eBackUpType _BackUpType = eBackUpType.BackUpAllCompanies;
		private string _BackUpPath;
		private string _CompanyName;
		private string _BackUpFileName;

		/// <summary>
		/// Null means idle; the field is set when a run starts and cleared when it ends with an
		/// error or success.
		/// </summary>
		private BackgroundWorker _BWorker = null;

		#endregion Variables
		#region Constantes
		/// <summary>
		/// Passed to RaisePropertyChanged, so each value must match its property name exactly for
		/// bindings to refresh.
		/// </summary>
		public const string BackUpTypePropertyName = "BackUpType";
		public const string BackUpFileNamePropertyName = "BackUpFileName";
		public const string CompanyNamePropertyName = "CompanyName";
		public const string IsVisibleCompanyNamePropertyName = "IsVisibleCompanyName";
		public const string BackUpPathPropertyName = "BackUpPath";
		public const string IsVisibleProgressPanelPropertyName = "IsVisibleProgressPanel";
		public const string ProgressMessagePropertyName = "ProgressMessage";
		public const string ProgressValuePropertyName = "ProgressValue";
		public const string ProgressMinimumPropertyName = "ProgressMinimum";
		public const string ProgressMaximumPropertyName = "ProgressMaximum";
		public const string ProgressPercentPropertyName = "ProgressPercent";
		public const string IsAllCompaniesPropertyName = "IsAllCompanies";
		public const string IsAllCompaniesIndivPropertyName = "IsAllCompaniesIndiv";
		public const string IsVisibleBackUpFileNamePropertyName = "IsVisibleBackUpFileName";
		public const string ProgressCompanyNamePropertyName = "ProgressCompanyName";		
		#endregion Constantes
	}
}
