/*
 * Drives a WPF login form that gathers SQL Server connection settings (server, database, the
 * server's logical-unit folder, authentication mode and server date format), tests them and writes
 * them to the application configuration. Setters notify the view and re-query the Connect and Test
 * commands, which are enabled only while IsValid holds under the Required and custom validators
 * declared on the properties. The constructor seeds values, runs InitializeLookAndFeel to fill
 * defaults, then picks the date format. The commands must already exist when the constructor body
 * runs, because the connection setters call RaiseCanExecuteChanged on them and only
 * InitializeCommands creates them. Connecting hands an XML parameter block and the connection
 * values to LibAppConfig under CnnKeyName, then closes the dialog with DialogResult true.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Data.SqlClient;
using System.Xml;
using TelneVan.Aos.Base;
using TelneVan.Aos.Cnf;
using TelneVan.Aos.DefGen;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.UI.Mvvm.Validation;
using TelneVan.Aos.UI.Mvvm.Ribbon;
using TelneVan.Aos.Catching;
using System.Windows;

namespace TelneVan.Aos.UI.Wpf.ViewModel {
	public class LibSqlLoginViewModel : LibGenericViewModel {
		#region Constantes
		/// <summary>
		/// Names passed to RaisePropertyChanged; each must match its property's name exactly, or
		/// bindings will not see the change.
		/// </summary>
		public const string ServerNamePropertyName = "ServerName";
		public const string DatabaseNamePropertyName = "DatabaseName";
		public const string LogicUnitNamePropertyName = "LogicUnitName";
		public const string UserLoginPropertyName = "UserLogin";
		public const string UserPasswordPropertyName = "UserPassword";
		public const string UseDateFormatDmyPropertyName = "UseDateFormatDmy";
		public const string UseDateFormatMdyPropertyName = "UseDateFormatMdy";
		public const string UseDateFormatYmdPropertyName = "UseDateFormatYmd";
		public const string UseWindowsAuthenticationPropertyName = "UseWindowsAuthentication";
		public const string UseSqlAuthenticationPropertyName = "UseSqlAuthentication";
		public const string IsEditingInfoPropertyName = "IsEditingInfo";
		public const string InitialsOfProgramPropertyName = "InitialsOfProgram";
		public const string SubTitlePropertyName = "SubTitle";
		#endregion
		#region Variables
		/// <summary>
		/// Both constructors overwrite this with their module name, which is also the caption used
		/// for error messages.
		/// </summary>
		private string m_ModuleName = "Servidor de Base de Datos (Login)";
		private string m_SubTitle;
		private string m_ServerName;
		private string m_DatabaseName;
		private string m_LogicUnitName;
		private string m_UserLogin;
		private string m_UserPassword;
		private string m_InitialsOfProgram;
		private bool m_UseDateFormatDmy;
		private bool m_UseDateFormatMdy;
		private bool m_UseDateFormatYmd;
		private bool m_UseWindowsAuthentication;
		private bool m_UseSqlAuthentication;
		private bool m_IsEditingInfo;
		#endregion
		#region Propiedades
		/// <summary>
		/// Used as the title when an exception is shown through RaiseError.
		/// </summary>
		public override string ModuleName {
			get {
				return m_ModuleName;
			}
		}
		public string SubTitle {
			get { return m_SubTitle; }
			set {
				if (m_SubTitle != value) {
					m_SubTitle = value;
					RaisePropertyChanged(SubTitlePropertyName);
				}
			}
		}
		/// <summary>
		/// Each connection setter raises CanExecuteChanged on both Connect and Test, so the ribbon
		/// buttons re-check IsValid as soon as any required value changes.
		/// </summary>
		[Required(ErrorMessage = "El campo Servidor es requerido.")]
		public string ServerName {
			get { return m_ServerName; }
			set {
				if (m_ServerName != value) {
					m_ServerName = value;
					RaisePropertyChanged(ServerNamePropertyName);
					ExecuteActionCommand.RaiseCanExecuteChanged();
					TestConnectionCommand.RaiseCanExecuteChanged();
				}
			}
		}
		/// <summary>
		/// IsValidDatabaseName applies an extra prefix check, but only when CnnKeyName is the audit
		/// key.
		/// </summary>
		[LibCustomValidation("IsValidDatabaseName")]
		[Required(ErrorMessage = "El campo Base de Datos es requerido.")]
		public string DatabaseName {
			get { return m_DatabaseName; }
			set {
				if (m_DatabaseName != value) {
					m_DatabaseName = value;
					RaisePropertyChanged(DatabaseNamePropertyName);
					ExecuteActionCommand.RaiseCanExecuteChanged();
					TestConnectionCommand.RaiseCanExecuteChanged();
				}
			}
		}
		[Required(ErrorMessage = "El campo Unidad Lógica del Servidor es requerido.")]
		public string LogicUnitName {
			get { return m_LogicUnitName; }
			set {
				if (m_LogicUnitName != value) {
					m_LogicUnitName = value;
					RaisePropertyChanged(LogicUnitNamePropertyName);
					ExecuteActionCommand.RaiseCanExecuteChanged();
					TestConnectionCommand.RaiseCanExecuteChanged();
				}
			}
		}
		/// <summary>
		/// IsValidUserLogin requires a non-empty value only under SQL authentication; with Windows
		/// authentication an empty login is valid.
		/// </summary>
		[LibCustomValidation("IsValidUserLogin")]
		public string UserLogin {
			get { return m_UserLogin; }
			set {
				if (m_UserLogin != value) {
					m_UserLogin = value;
					RaisePropertyChanged(UserLoginPropertyName);
					ExecuteActionCommand.RaiseCanExecuteChanged();
					TestConnectionCommand.RaiseCanExecuteChanged();
				}
			}
		}
		[LibCustomValidation("IsValidUserPassword")]
		public string UserPassword {
			get { return m_UserPassword; }
			set {
				if (m_UserPassword != value) {
					m_UserPassword = value;
					RaisePropertyChanged(UserPasswordPropertyName);
					ExecuteActionCommand.RaiseCanExecuteChanged();
					TestConnectionCommand.RaiseCanExecuteChanged();
				}
			}
		}
		/// <summary>
		/// Derives the format string from the three radio flags, first true flag wins. With
		/// UseDateFormatMdy set it returns "MM/dd/yyyy"; with no flag set it returns an empty
		/// string. This value is what gets saved.
		/// </summary>
		public string DateFormatInServer {
			get {
				string LocFormat = string.Empty;
				if (UseDateFormatDmy) LocFormat = "dd/MM/yyyy";
				else if (UseDateFormatMdy) LocFormat = "MM/dd/yyyy";
				else if (UseDateFormatYmd) LocFormat = "yyyy/MM/dd";
				return LocFormat;
			}
		}
		public string InitialsOfProgram {
			get { return m_InitialsOfProgram; }
			set {
				if (m_InitialsOfProgram != value) {
					m_InitialsOfProgram = value;
					RaisePropertyChanged(InitialsOfProgramPropertyName);
				}
			}
		}
		/// <summary>
		/// Setting this to true clears the other two flags by writing their fields directly, so
		/// only this flag raises a change notification.
		/// </summary>
		public bool UseDateFormatDmy {
			get { return m_UseDateFormatDmy; }
			set {
				if (m_UseDateFormatDmy != value) {
					m_UseDateFormatDmy = value;
					RaisePropertyChanged(UseDateFormatDmyPropertyName);
					m_UseDateFormatMdy = !value;
					m_UseDateFormatYmd = !value;
				}
			}
		}
		public bool UseDateFormatMdy {
			get { return m_UseDateFormatMdy; }
			set {
				if (m_UseDateFormatMdy != value) {
					m_UseDateFormatMdy = value;
					RaisePropertyChanged(UseDateFormatMdyPropertyName);
					m_UseDateFormatDmy = !value;
					m_UseDateFormatYmd = !value;
				}
			}
		}
		public bool UseDateFormatYmd {
			get { return m_UseDateFormatYmd; }
			set {
				if (m_UseDateFormatYmd != value) {
					m_UseDateFormatYmd = value;
					RaisePropertyChanged(UseDateFormatYmdPropertyName);
					m_UseDateFormatDmy = !value;
					m_UseDateFormatMdy = !value;
				}
			}
		}
		/// <summary>
		/// Also raises change for UserLogin and UserPassword, since their validators depend on the
		/// authentication mode and must be re-queried by the view.
		/// </summary>
		public bool UseWindowsAuthentication {
			get { return m_UseWindowsAuthentication; }
			set {
				if (m_UseWindowsAuthentication != value) {
					m_UseWindowsAuthentication = value;
					RaisePropertyChanged(UseWindowsAuthenticationPropertyName);
					ExecuteActionCommand.RaiseCanExecuteChanged();
					TestConnectionCommand.RaiseCanExecuteChanged();
					RaisePropertyChanged(UserPasswordPropertyName);
					RaisePropertyChanged(UserLoginPropertyName);
				}
			}
		}
		public bool UseSqlAuthentication {
			get {
				return m_UseSqlAuthentication;
			}
			set {
				if (m_UseSqlAuthentication != value) {
					m_UseSqlAuthentication = value;
					RaisePropertyChanged(UseSqlAuthenticationPropertyName);
					ExecuteActionCommand.RaiseCanExecuteChanged();
					TestConnectionCommand.RaiseCanExecuteChanged();
					RaisePropertyChanged(UserPasswordPropertyName);
					RaisePropertyChanged(UserLoginPropertyName);
				}
			}
		}
		/// <summary>
		/// Gates the search buttons and the edit/apply buttons; the edit command turns it on and
		/// the apply command turns it off.
		/// </summary>
		public bool IsEditingInfo {
			get { return m_IsEditingInfo; }
			set {
				if (m_IsEditingInfo != value) {
					m_IsEditingInfo = value;
					RaisePropertyChanged(IsEditingInfoPropertyName);
					ChangeBaseIniFileInfoCommand.RaiseCanExecuteChanged();
					EditBaseIniFileInfoCommand.RaiseCanExecuteChanged();
					SearchServerCommand.RaiseCanExecuteChanged();
					SearchLogicUnitCommand.RaiseCanExecuteChanged();
				}
			}
		}
		/// <summary>
		/// Set by the constructor when any initial server, database, date format or logical unit
		/// value is given; it enables the edit/apply buttons.
		/// </summary>
		public bool IsSetBaseInfoOfConfigFile { get; set; }
		/// <summary>
		/// Key under which the connection is saved. Comparing it with CnnKeyNameBDDAudit switches
		/// on the audit-specific validation and preloading.
		/// </summary>
		public string CnnKeyName { get; set; }
		/// <summary>
		/// Passed through unchanged to LibAppConfig.CreateAppConfig when saving.
		/// </summary>
		public bool EncryptCS { get; set; }
		#endregion
		#region Comandos
		public RelayCommand SearchServerCommand { get; private set; }
		public RelayCommand SearchLogicUnitCommand { get; private set; }
		public RelayCommand EditBaseIniFileInfoCommand { get; private set; }
		public RelayCommand ChangeBaseIniFileInfoCommand { get; private set; }
		public RelayCommand TestConnectionCommand { get; private set; }
		public RelayCommand ExecuteActionCommand { get; private set; }
		#endregion
		#region Constructores
		/// <summary>
		/// Connection key that marks the audit database; used by IsValidDatabaseName and
		/// InitializeCurrentInfoBDDAudit.
		/// </summary>
		private string CnnKeyNameBDDAudit { get { return "DatosCyretra"; } }
		/// <summary>
		/// Passes empty strings for server, database, date format and logical unit. That leaves
		/// IsSetBaseInfoOfConfigFile false, so edit/apply stay disabled and IsEditingInfo starts
		/// on.
		/// </summary>
		public LibSqlLoginViewModel(string initModuleName, string initInitialsOfProgram)
			: this(initModuleName, string.Empty, string.Empty, string.Empty, string.Empty, initInitialsOfProgram) {
		}
		/// <summary>
		/// SubTitle is built before InitialsOfProgram is set, so it uses the argument directly.
		/// Setting ServerName first lets InitializeLookAndFeel decide IsEditingInfo from it.
		/// </summary>
		public LibSqlLoginViewModel(string initModuleName, string initServerName, string initDbName, string initDateFormatInServer, string initLogicUnitName, string initInitialsOfProgram) {
			this.m_ModuleName = initModuleName;
			this.SubTitle = BuildSubTitle(initInitialsOfProgram);
			this.ServerName = initServerName;
			this.DatabaseName = initDbName;
			this.LogicUnitName = initLogicUnitName;
			this.InitialsOfProgram = initInitialsOfProgram;
			if (!LibString.IsNullOrEmpty(initServerName, true) || !LibString.IsNullOrEmpty(initDbName, true)
				|| !LibString.IsNullOrEmpty(initDateFormatInServer, true) || !LibString.IsNullOrEmpty(initLogicUnitName, true)) {
				this.IsSetBaseInfoOfConfigFile = true;
			}
			// After InitializeLookAndFeel all three date flags are false, so the line below always
			// turns exactly one on through its setter.
			InitializeLookAndFeel();
			// Example: "yyyy/MM/dd" selects Ymd and "MM/dd/yyyy" selects Mdy. Any other value,
			// including empty, falls back to Dmy, i.e. "dd/MM/yyyy".
			if (LibString.S1IsEqualToS2(initDateFormatInServer, "yyyy/MM/dd")) { this.UseDateFormatYmd = true; } else if (LibString.S1IsEqualToS2(initDateFormatInServer, "MM/dd/yyyy")) { this.UseDateFormatMdy = true; } else { this.UseDateFormatDmy = true; }
		}
		/// <summary>
		/// Fills defaults only where the constructor left values empty, and starts in editing mode
		/// when no server is known.
		/// </summary>
		protected override void InitializeLookAndFeel() {
			base.InitializeLookAndFeel();
			UseWindowsAuthentication = true;
			UseDateFormatDmy = true;
			IsEditingInfo = LibString.IsNullOrEmpty(ServerName, true);
			// Clears all date flags again after the Dmy setter above; the constructor then picks
			// the real format.
			m_UseDateFormatYmd = false;
			m_UseDateFormatMdy = false;
			m_UseDateFormatDmy = false;
			// With no database name, it is derived from the program initials. When those are empty
			// too, the initials come from LibDefGen.ProgramInfo and are stored back into
			// InitialsOfProgram.
			if (LibString.IsNullOrEmpty(DatabaseName, true)) {
				if (LibString.IsNullOrEmpty(InitialsOfProgram, true)) {
					this.InitialsOfProgram = LibDefGen.ProgramInfo.ProgramInitials;
					DatabaseName = LibProduct.DataBaseName(LibDefGen.ProgramInfo.ProgramInitials);
				} else {
					DatabaseName = LibProduct.DataBaseName(InitialsOfProgram);
				}
			}
			if (LibString.IsNullOrEmpty(LogicUnitName, true)) {
				// The default logical unit always comes from LibDefGen.ProgramInfo's initials,
				// even when InitialsOfProgram was given.
				LogicUnitName = LibDefGen.DataPath(LibDefGen.ProgramInfo.ProgramInitials);
			}
		}
		protected override void InitializeCommands() {
			base.InitializeCommands();
			SearchServerCommand = new RelayCommand(ExecuteSearchServerCommand, CanExecuteSearchServerCommand);
			SearchLogicUnitCommand = new RelayCommand(ExecuteSearchLogicUnitCommand, CanExecuteSearchLogicUnitCommand);
			EditBaseIniFileInfoCommand = new RelayCommand(ExecuteEditBaseIniFileInfoCommand, CanExecuteEditBaseIniFileInfoCommand);
			ChangeBaseIniFileInfoCommand = new RelayCommand(ExecuteChangeBaseIniFileInfoCommand, CanExecuteChangeBaseIniFileInfoCommand);
			TestConnectionCommand = new RelayCommand(ExecuteTestConnectionCommand, CanExecuteTestConnectionCommand);
			ExecuteActionCommand = new RelayCommand(ExecuteExecuteActionCommand, CanExecuteExecuteActionCommand);
		}
		/// <summary>
		/// Only touches the ribbon when at least one tab exists. Connect goes first and Test
		/// Connection second in the first group of the first tab, and the advanced-options group is
		/// appended to that tab.
		/// </summary>
		protected override void InitializeRibbon() {
			base.InitializeRibbon();
			if (this.RibbonData.TabDataCollection != null && this.RibbonData.TabDataCollection.Count > 0) {
				this.RibbonData.TabDataCollection[0].GroupDataCollection[0].ControlDataCollection.Insert(0, CreateExecuteActionRibbonButtonData());
				this.RibbonData.TabDataCollection[0].GroupDataCollection[0].ControlDataCollection.Insert(1, CreateTestConnectionRibbonButtonData());
				this.RibbonData.TabDataCollection[0].AddTabGroupData(CreateAdvancedOptionsRibbonGroup());
			}
		}
		private LibRibbonButtonData CreateExecuteActionRibbonButtonData() {
			return new LibRibbonButtonData {
				Label = "Conectar",
				LargeImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/serverConnection.png", UriKind.Relative),
				Command = ExecuteActionCommand,
				ToolTipDescription = "Conecta contra el servidor especificado.",
				ToolTipTitle = "Conectar (F6)",
				IsVisible = true
			};
		}
		private LibRibbonControlData CreateTestConnectionRibbonButtonData() {
			return new LibRibbonButtonData {
				Label = "Probar Conexión",
				LargeImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/testDbConnection.png", UriKind.Relative),
				Command = TestConnectionCommand,
				ToolTipDescription = "Ejecuta prueba de conectividad contra el servidor especificado.",
				ToolTipTitle = "Probar Conexión (F6)",
				IsVisible = true
			};
		}
		private LibRibbonGroupData CreateAdvancedOptionsRibbonGroup() {
			LibRibbonGroupData LocGroup = new LibRibbonGroupData("Modificar Datos de Conexión");
			LocGroup.ControlDataCollection.Add(new LibRibbonButtonData {
				Label = "Editar Información",
				Command = EditBaseIniFileInfoCommand,
				SmallImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/edit.png", UriKind.Relative),
				ToolTipDescription = "Permite editar la información de conexión.",
				ToolTipTitle = "Editar Información"
			});
			LocGroup.ControlDataCollection.Add(new LibRibbonButtonData {
				Label = "Aplicar Cambios",
				Command = ChangeBaseIniFileInfoCommand,
				SmallImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/accept.png", UriKind.Relative),
				ToolTipDescription = "Ejecuta proceso de respaldo de la base de datos.",
				ToolTipTitle = "Solicitar Versión de Corte"
			});
			return LocGroup;
		}
		#endregion
		#region Métodos
		/// <summary>
		/// Searching for a server or folder is possible only in editing mode.
		/// </summary>
		private bool CanExecuteSearchServerCommand() {
			return IsEditingInfo;
		}
		private bool CanExecuteSearchLogicUnitCommand() {
			return IsEditingInfo;
		}
		private bool CanExecuteEditBaseIniFileInfoCommand() {
			return IsSetBaseInfoOfConfigFile;
		}
		private bool CanExecuteChangeBaseIniFileInfoCommand() {
			return IsSetBaseInfoOfConfigFile;
		}
		/// <summary>
		/// IsValid is the combined result of the validators on the properties, so Test and Connect
		/// enable and disable together.
		/// </summary>
		internal bool CanExecuteTestConnectionCommand() {
			return this.IsValid;
		}
		internal bool CanExecuteExecuteActionCommand() {
			return this.IsValid;
		}
		private void ExecuteSearchServerCommand() {
			try {
				// As the older login window: with no instance chosen, the server typed stays.
				string vInstanceName = LibMessages.SqlBrowseServices.Send();
				if (!LibString.IsNullOrEmpty(vInstanceName, true)) {
					this.ServerName = vInstanceName;
				}
			} catch (AccessViolationException) { throw; } catch (Exception exc) {
				TelneVan.Aos.UI.Mvvm.Messaging.LibMessages.RaiseError.ShowError(exc, this.ModuleName);
			}
		}
		/// <summary>
		/// Whatever the folder browser returns is assigned as is, without an empty check like the
		/// one in the server search.
		/// </summary>
		private void ExecuteSearchLogicUnitCommand() {
			try {
				this.LogicUnitName = TelneVan.Aos.UI.Mvvm.Messaging.LibMessages.FolderBrowser.Send(this, "Seleccione la ruta para la Unidad Lógica del Servidor", Environment.SpecialFolder.Desktop);
			} catch (AccessViolationException) { throw; } catch (Exception exc) {
				TelneVan.Aos.UI.Mvvm.Messaging.LibMessages.RaiseError.ShowError(exc, this.ModuleName);
			}
		}
		private void ExecuteEditBaseIniFileInfoCommand() {
			try {
				this.IsEditingInfo = true;
			} catch (AccessViolationException) { throw; } catch (Exception exc) {
				TelneVan.Aos.UI.Mvvm.Messaging.LibMessages.RaiseError.ShowError(exc, this.ModuleName);
			}
		}
		private void ExecuteChangeBaseIniFileInfoCommand() {
			try {
				this.IsEditingInfo = false;
			} catch (AccessViolationException) { throw; } catch (Exception exc) {
				TelneVan.Aos.UI.Mvvm.Messaging.LibMessages.RaiseError.ShowError(exc, this.ModuleName);
			}
		}
		/// <summary>
		/// The connection string is built from the current form values, not the saved
		/// configuration. A failed open shows the SqlException's base message, while other
		/// exceptions reach RaiseError through the catch below.
		/// </summary>
		internal void ExecuteTestConnectionCommand() {
			try {
				string outError = string.Empty;
				string localCnnString = BuilConnectionStringFromFormValues();
				bool result = TestSQLConnectionString(localCnnString, out outError);
				if (result) {
					LibMessages.MessageBox.Information(this, "Conectado con Éxito", "Probar Conexión");
				} else {
					LibMessages.MessageBox.Error(this, outError, "Falla en la Conexión");
				}
			} catch (AccessViolationException) { throw; } catch (Exception exc) {
				TelneVan.Aos.UI.Mvvm.Messaging.LibMessages.RaiseError.ShowError(exc, this.ModuleName);
			}
		}
		/// <summary>
		/// If saving throws, the error is shown and DialogResult and the close request are skipped,
		/// so the dialog stays open.
		/// </summary>
		internal void ExecuteExecuteActionCommand() {
			try {
				SaveConfigurationInfo(CnnKeyName, ServerName, DatabaseName, UserLogin, UserPassword, this.LogicUnitName, this.DateFormatInServer, this.UseSqlAuthentication, this.EncryptCS);
				this.DialogResult = true;
				RaiseRequestCloseEvent();
			} catch (AccessViolationException) { throw; } catch (Exception exc) {
				TelneVan.Aos.UI.Mvvm.Messaging.LibMessages.RaiseError.ShowError(exc, this.ModuleName);
			}
		}
		/// <summary>
		/// SQL authentication takes precedence: with UseSqlAuthentication set, login and password
		/// are used and Integrated Security is omitted. Example under Windows authentication: "srv"
		/// and "db" give "Data Source=srv;Initial Catalog=db;Integrated Security=True". With
		/// neither flag set, no credential keys are added.
		/// </summary>
		internal string BuilConnectionStringFromFormValues() {
			SqlConnectionStringBuilder localCnnStringBuilder = new SqlConnectionStringBuilder();
			localCnnStringBuilder["Data Source"] = ServerName;
			localCnnStringBuilder["Initial Catalog"] = DatabaseName;
			if (UseSqlAuthentication) {
				localCnnStringBuilder["User ID"] = UserLogin;
				localCnnStringBuilder["Password"] = UserPassword;
			} else if (UseWindowsAuthentication) {
				localCnnStringBuilder["Integrated Security"] = true;
			}
			return localCnnStringBuilder.ConnectionString;
		}
		/// <summary>
		/// Returns true only if Open succeeds. Only SqlException is caught and turned into
		/// outError; other exceptions from the constructor or Open propagate to the caller. The
		/// finally block closes and disposes the connection on both paths.
		/// </summary>
		public static bool TestSQLConnectionString(string valConnectionString, out string outError) {
			bool success = false;
			outError = string.Empty;
			SqlConnection conn = null;
			try {
				conn = new SqlConnection(valConnectionString);
				conn.Open();
				success = true;
			} catch (SqlException exc) {
				outError = exc.GetBaseException().Message;
				success = false;
			} finally {
				if (conn != null) {
					conn.Close();
					conn.Dispose();
				}
			}
			return success;
		}
		/// <summary>
		/// With empty initials, the program name comes from LibDefGen.ProgramInfo when it exists;
		/// otherwise only the base sentence is returned, with no program suffix.
		/// </summary>
		private string BuildSubTitle(string valInitialsOfProgram) {
			string locSubTitle = "Introduzca la información básica para la conexión";
			string locSubTitle2 = "";
			if (LibString.Len(valInitialsOfProgram) == 0) {
				if (LibDefGen.ProgramInfo != null) {
					locSubTitle2 = " a la base de datos de: " + LibProduct.GetProgramName(LibDefGen.ProgramInfo.ProgramInitials);
				}
			} else {
				locSubTitle2 = " a la base de datos de: " + LibProduct.GetProgramName(valInitialsOfProgram);
			}
			return locSubTitle + locSubTitle2;
		}
		private ValidationResult IsValidUserLogin() {
			ValidationResult localResult = ValidationResult.Success;
			if (this.UseSqlAuthentication && LibString.IsNullOrEmpty(this.UserLogin, true)) {
				localResult = new ValidationResult("El campo Login es requerido.");
			}
			return localResult;
		}
		private ValidationResult IsValidUserPassword() {
			ValidationResult localResult = ValidationResult.Success;
			if (this.UseSqlAuthentication && LibString.IsNullOrEmpty(this.UserPassword, true)) {
				localResult = new ValidationResult("El campo Password es requerido.");
			}
			return localResult;
		}
		/// <summary>
		/// With SQL authentication the overload that takes login and password is used; with Windows
		/// authentication they are not passed at all.
		/// </summary>
		private void SaveConfigurationInfo(string valCnnKeyName, string valServerName, string valDbName, string valUserLogin, string valUserPassword, string valLogicUnitName, string valServerDateFormat, bool valSqlAuthentication, bool valEncryptCS) {
			LibAppConfig appConfig = new LibAppConfig();
			if (valSqlAuthentication) {
				appConfig.CreateAppConfig(CreateConfigurationParameters(valLogicUnitName, valServerDateFormat, valCnnKeyName), valCnnKeyName, valServerName, valDbName, valUserLogin, valUserPassword, valEncryptCS);
			} else {
				appConfig.CreateAppConfig(CreateConfigurationParameters(valLogicUnitName, valServerDateFormat, valCnnKeyName), valCnnKeyName, valServerName, valDbName, valEncryptCS);
			}
		}
		/// <summary>
		/// Builds a small XML block holding the logical unit and the date format. The element names
		/// depend on the connection key: a null or empty key, or "Datos" in any case, keeps the
		/// long default names. Otherwise every "Datos" substring is removed and the rest becomes a
		/// suffix. Example: "DatosCyretra" gives
		/// "&lt;root&gt;&lt;ULSCyretra&gt;…&lt;/ULSCyretra&gt;&lt;FFSCyretra&gt;dd/MM/yyyy&lt;/FFSCyretra&gt;&lt;/root&gt;".
		/// </summary>
		private string CreateConfigurationParameters(string valLogicUnitName, string valServerDateFormat, string valCnnKeyName) {
			XmlDocument LocConfigFile = new XmlDocument();
			string LocUnidadLogicaServidorKey = "UNIDADLOGICASERVIDOR";
			string LocFormatoDeFechaServidorKey = "FORMATODEFECHAENELSERVIDOR";
			LocConfigFile.AppendChild(LocConfigFile.CreateElement("root"));
			if (!LibString.IsNullOrEmpty(valCnnKeyName, true) && !valCnnKeyName.Equals("Datos", StringComparison.CurrentCultureIgnoreCase)) {
				// Replace is case-sensitive, so a key like "datosX" keeps its text and yields
				// "ULSdatosX".
				LocUnidadLogicaServidorKey = "ULS" + valCnnKeyName.Replace("Datos", "");
				LocFormatoDeFechaServidorKey = "FFS" + valCnnKeyName.Replace("Datos", "");
			}
			XmlElement localUnidadLogicaServ = LocConfigFile.CreateElement(LocUnidadLogicaServidorKey);
			localUnidadLogicaServ.InnerText = valLogicUnitName;
			XmlElement localFormatoDeFechaServidor = LocConfigFile.CreateElement(LocFormatoDeFechaServidorKey);
			localFormatoDeFechaServidor.InnerText = valServerDateFormat;
			LocConfigFile.DocumentElement.AppendChild(localUnidadLogicaServ);
			LocConfigFile.DocumentElement.AppendChild(localFormatoDeFechaServidor);
			return LocConfigFile.InnerXml;
		}
		/// <summary>
		/// For the audit key only, the database name must be present and start with "GALACDB"; for
		/// every other key this validator always passes.
		/// </summary>
		private ValidationResult IsValidDatabaseName() {
			ValidationResult localResult = ValidationResult.Success;
			if (LibString.S1IsEqualToS2(this.CnnKeyName, this.CnnKeyNameBDDAudit)) {
				if (LibString.IsNullOrEmpty(this.DatabaseName, true)) {
					localResult = new ValidationResult("El nombre de la base de datos es requerido.");
				} else if (!LibString.S1StartsWithS2(this.DatabaseName, "GALACDB")) {
					localResult = new ValidationResult("El nombre de la base de datos es inválido, debe ser GALACDB");
				}
			}
			return localResult;
		}
		/// <summary>
		/// Preloads the form from the stored audit connection and takes it out of editing mode, but
		/// only when CnnKeyName is the audit key and a stored string exists. Any Integrated
		/// Security value other than "true" (case-insensitive) is read as SQL authentication, and
		/// the stored user and password are loaded. CnnKeyName must be set before this is called.
		/// </summary>
		public void InitializeCurrentInfoBDDAudit() {
			if (LibString.S1IsEqualToS2(CnnKeyName, CnnKeyNameBDDAudit)) {
				LibAppConfig appConfig = new LibAppConfig();
				string cnnString = appConfig.ReadCnn(CnnKeyNameBDDAudit);
				if (!LibString.IsNullOrEmpty(cnnString)) {
					this.IsEditingInfo = false;
					string integratedSecurityValue = appConfig.ExtractCnnParameterValue(CnnKeyNameBDDAudit, "Integrated Security");
					if (!integratedSecurityValue.Equals("true", StringComparison.CurrentCultureIgnoreCase)) {
						this.UseSqlAuthentication = true;
						this.UseWindowsAuthentication = false;
						this.UserLogin = appConfig.ExtractCnnParameterValue(CnnKeyNameBDDAudit, "User ID");
						this.UserPassword = appConfig.ExtractCnnParameterValue(CnnKeyNameBDDAudit, "Password");
					} else {
						this.UseWindowsAuthentication = true;
						this.UseSqlAuthentication = false;
					}
				}
			}
		}
		#endregion
	}
}
