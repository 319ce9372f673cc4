/*
 * A WPF dialog that collects SQL Server connection data: server, database, a logic-unit directory,
 * the server date format, and either Windows or SQL authentication with a login and password. The
 * constructors route through InitLookAndFeel, which seeds the backing fields and controls and
 * decides whether this is a first run, judged by an empty server name. On a first run the
 * base-info panels are unlocked and must validate. Otherwise the Edit button unlocks them and the
 * Change button marks them for validation. Continue copies the control values into the fields
 * exposed by the read-only properties, and Test Connection opens a SqlConnection built straight
 * from the controls.
 */
using System;
using TelneVan.Aos.Base;
using TelneVan.Aos.DefGen;

namespace TelneVan.Aos.UI.Wpf {
    internal partial class LibFrmSqlLogin : LibFrmGeneric {
        /// <summary>
        /// Set true only by btnContinuar_Click after SetFormValues succeeds, so it stays false when
        /// the dialog is closed with Salir or the window's close box; callers read InfoIsSet after
        /// the dialog closes to know whether the other properties hold accepted values.
        /// </summary>
        bool _InfoIsSet;
        public bool InfoIsSet {
            get {
                return _InfoIsSet;
            }
        }
        /// <summary>
        /// Seeded from the constructor argument by InitLookAndFeel and later overwritten from
        /// txtServerName only by SetFormValuesOfBaseInfoForConnect; the same holds for _DbName and
        /// _LogicUnitName, so a default name shown in a text box reaches these fields only after
        /// Change or Continue.
        /// </summary>
        string _ServerName;
        public string ServerName {
            get {
                return _ServerName;
            }
        }
        string _DbName;
        public string DbName {
            get {
                return _DbName;
            }
        }
        string _LogicUnitName;
        public string LogicUnitName {
            get {
                return _LogicUnitName;
            }
        }
        /// <summary>
        /// Empty or the passed-in text until SetFormValuesOfBaseInfoForConnect runs; after that it
        /// is always one of "yyyy/MM/dd", "MM/dd/yyyy" or "dd/MM/yyyy", the same strings
        /// InitLookAndFeel maps back to radio buttons.
        /// </summary>
        string _ServerDateFormat;
        public string ServerDateFormat {
            get {
                return _ServerDateFormat;
            }
        }
        string _UserLogin;
        public string UserLogin {
            get {
                return _UserLogin;
            }
        }
        /// <summary>
        /// Left empty under Windows authentication; filled from the password box only when SQL
        /// authentication is checked at the time SetFormValues runs.
        /// </summary>
        string _UserPassword;
        public string UserPassword {
            get {
                return _UserPassword;
            }
        }
        /// <summary>
        /// When true, SetFormValuesOfBaseInfoForConnect validates the base info before accepting
        /// it; turned on by a first run or by the Change button, and turned off again when invalid
        /// data may be ignored.
        /// </summary>
        bool _BaseInfoOfConfigFileIsSet;
        bool BaseInfoOfConfigFileIsSet {
            get {
                return _BaseInfoOfConfigFileIsSet;
            }
        }
        /// <summary>
        /// True by default; a first run sets it false so that invalid base info blocks Continue
        /// instead of being dropped with a warning.
        /// </summary>
        bool _CanIgnoreInvalidChangesOfBaseInfoForConnect;
        bool CanIgnoreInvalidChangesOfBaseInfoForConnect {
            get {
                return _CanIgnoreInvalidChangesOfBaseInfoForConnect;
            }
        }
        bool _IsSelectedSqlAuthentication;
        public bool IsSelectedSqlAuthentication {
            get {
                return _IsSelectedSqlAuthentication;
            }
        }

        /// <summary>
        /// Constructor de la clase LibFrmSqlLogin
        /// </summary>
        public LibFrmSqlLogin(string initInitialsOfProgram) {
            InitializeComponent();
            InitializeEvents();
            // The empty server name passed below makes InitLookAndFeel treat this as a first run,
            // which overrides the two flag values set here.
            this._InfoIsSet = false;
            this._BaseInfoOfConfigFileIsSet = false;
            this._CanIgnoreInvalidChangesOfBaseInfoForConnect = true;
            this.InitLookAndFeel("", "", "", "", initInitialsOfProgram);
        }

        /// <summary>
        /// Constructor de la clase LibFrmSqlLogin
        /// </summary>
        public LibFrmSqlLogin(string initServerName, string initDbName, string initDateFormatInServer, string initLogicUnitName, string initInitialsOfProgram) {
            InitializeComponent();
            InitializeEvents();
            // Set before InitLookAndFeel so that the first-run branch there can still turn it off
            // when initServerName is empty.
            this._CanIgnoreInvalidChangesOfBaseInfoForConnect = true;
            this.InitLookAndFeel(initServerName, initDbName, initDateFormatInServer, initLogicUnitName, initInitialsOfProgram);
        }

        /// <summary>
        /// Hides every required-field marker and restores the default radio choices; because
        /// InitializeEvents has already run, checking rdbWinAuthentication goes through
        /// rdbAuthentication_Checked whenever it raises Checked.
        /// </summary>
        void InitVisualization() {
                this.lneServerNameReq.Visibility = System.Windows.Visibility.Hidden;
                this.lneDbNameReq.Visibility = System.Windows.Visibility.Hidden;
                this.lneLogicUnitNameReq.Visibility = System.Windows.Visibility.Hidden;
                this.rdbDateFormatDmy.IsChecked = true;
                this.rdbWinAuthentication.IsChecked = true;
            }

        void InitLookAndFeel(string valServerName, string valDbName, string valDateFormatInServer, string valLogicUnitName, string valInitialsOfProgram) {
            bool valIsFirstTimeInitApp = false;
            this.SetTitle(valInitialsOfProgram);
            // A first run is decided only by the server name; for example, valServerName ""
            // unlocks the base panels, disables Edit, sets _BaseInfoOfConfigFileIsSet and clears
            // _CanIgnoreInvalidChangesOfBaseInfoForConnect.
            valIsFirstTimeInitApp = LibString.Len(valServerName) == 0;
            this._ServerName = valServerName;
            this._DbName = valDbName;
            this._ServerDateFormat = valDateFormatInServer;
            this._LogicUnitName = valLogicUnitName;
            this.txtServerName.Text = valServerName;
            this.txtDbName.Text = valDbName;
            // Runs after the text boxes are filled but before the date-format branch below, so its
            // default Dmy choice is overridden when a known format was passed in.
            InitVisualization();
            this.txtServerName.Text = valServerName;
            // With no database name, the box shows LibProduct's database name for the given
            // initials, or for LibDefGen.ProgramInfo's initials when those are empty too.
            if(LibString.IsNullOrEmpty(valDbName, true)) {
                if(LibString.IsNullOrEmpty(valInitialsOfProgram, true)) {
                    this.txtDbName.Text = LibProduct.DataBaseName(LibDefGen.ProgramInfo.ProgramInitials);
                }
                else {
                    this.txtDbName.Text = LibProduct.DataBaseName(valInitialsOfProgram);
                }
            }
            else {
                this.txtDbName.Text = valDbName;
            }
            // The default directory always comes from LibDefGen.ProgramInfo's initials, even when
            // valInitialsOfProgram was supplied.
            if(LibString.IsNullOrEmpty(valLogicUnitName, true)) {
                this.txtLogicUnitName.Text = LibDefGen.DataPath(LibDefGen.ProgramInfo.ProgramInitials);
            }
            else {
                this.txtLogicUnitName.Text = valLogicUnitName;
            }
            // Maps the stored format back to a radio button; "yyyy/MM/dd" checks Ymd, "MM/dd/yyyy"
            // checks Mdy, and any other value, including empty, falls back to Dmy.
            if(LibString.S1IsEqualToS2(valDateFormatInServer, "yyyy/MM/dd")) {
                this.rdbDateFormatYmd.IsChecked = true;
            }
            else if(LibString.S1IsEqualToS2(valDateFormatInServer, "MM/dd/yyyy")) {
                this.rdbDateFormatMdy.IsChecked = true;
            }
            else {
                this.rdbDateFormatDmy.IsChecked = true;
            }
            // Outside a first run the base panels start locked and the Edit button is the only way
            // to unlock them.
            ActivateOptionsOfConfigBaseInfo(valIsFirstTimeInitApp);
            this.btnEditBaseIniFileInfo.IsEnabled = !valIsFirstTimeInitApp;
            // Change stays disabled until Edit is pressed.
            this.btnChangeBaseIniFileInfo.IsEnabled = false;
            this._BaseInfoOfConfigFileIsSet = valIsFirstTimeInitApp;
            if(valIsFirstTimeInitApp) {
                this._CanIgnoreInvalidChangesOfBaseInfoForConnect = false;
            }
        }

        /// <summary>
        /// The three Validating handlers only show or hide required markers and never set Cancel;
        /// both authentication radios share one Checked handler.
        /// </summary>
        void InitializeEvents() {
            txtServerName.Validating += new System.ComponentModel.CancelEventHandler(txtServerName_Validating);
            txtDbName.Validating += new System.ComponentModel.CancelEventHandler(txtDbName_Validating);
            txtLogicUnitName.Validating += new System.ComponentModel.CancelEventHandler(txtLogicUnitName_Validating);
            btnEditBaseIniFileInfo.Click += new System.Windows.RoutedEventHandler(btnEditBaseIniFileInfo_Click);
            btnChangeBaseIniFileInfo.Click += new System.Windows.RoutedEventHandler(btnChangeBaseIniFileInfo_Click);
            rdbWinAuthentication.Checked += new System.Windows.RoutedEventHandler(rdbAuthentication_Checked);
            rdbSqlAuthentication.Checked += new System.Windows.RoutedEventHandler(rdbAuthentication_Checked);
            btnSalir.Click += new System.Windows.RoutedEventHandler(btnSalir_Click);
            btnContinuar.Click += new System.Windows.RoutedEventHandler(btnContinuar_Click);
            btnSearchDir.Click += new System.Windows.RoutedEventHandler(btnSearchDir_Click);
            btnSearchServer.Click += new System.Windows.RoutedEventHandler(btnSearchServer_Click);
            btnTestConnection.Click += new System.Windows.RoutedEventHandler(btnTestConnection_Click);
        }

        void btnSearchServer_Click(object sender, System.Windows.RoutedEventArgs e) {
            try {
                LibFrmSqlBrowseServices frm = new LibFrmSqlBrowseServices();
                frm.Owner = this;
                frm.ShowDialog();
                // An empty ServiceName, as when the browse dialog is closed without a choice,
                // keeps the current server text.
                if(frm.ServiceName.Length > 0) {
                    this.txtServerName.Text = frm.ServiceName;
                }
            }
            catch(TelneVan.Aos.Catching.CyretraException exc) {
                LibExceptionDisplay.Show(exc, this, this.Title);
            }
            catch(Exception exc) {
                LibExceptionDisplay.Show(exc);
            }
        }

        void btnSalir_Click(object sender, System.Windows.RoutedEventArgs e) {
            try {
                this.Close();
            }
            catch(TelneVan.Aos.Catching.CyretraException exc) {
                LibExceptionDisplay.Show(exc, this, this.Title);
            }
            catch(Exception exc) {
                LibExceptionDisplay.Show(exc);
            }
        }

        /// <summary>
        /// The marker is updated only while its panel is enabled; it becomes visible when
        /// LibString.Len with its flag set reports zero. The database and server handlers below
        /// follow the same pattern.
        /// </summary>
        void txtLogicUnitName_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
            try {
                if(this.dpnLogicUnit.IsEnabled) {
                    if(LibString.Len(this.txtLogicUnitName.Text, true) > 0) {
                        this.lneLogicUnitNameReq.Visibility = System.Windows.Visibility.Hidden;
                    }
                    else {
                        this.lneLogicUnitNameReq.Visibility = System.Windows.Visibility.Visible;
                    }
                }
            }
            catch(TelneVan.Aos.Catching.CyretraException exc) {
                LibExceptionDisplay.Show(exc, this, this.Title);
            }
            catch(Exception exc) {
                LibExceptionDisplay.Show(exc);
            }
        }

        void txtDbName_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
            try {
                if(this.dpnDb.IsEnabled) {
                    if(LibString.Len(this.txtDbName.Text, true) > 0) {
                        this.lneDbNameReq.Visibility = System.Windows.Visibility.Hidden;
                    }
                    else {
                        this.lneDbNameReq.Visibility = System.Windows.Visibility.Visible;
                    }
                }
            }
            catch(TelneVan.Aos.Catching.CyretraException exc) {
                LibExceptionDisplay.Show(exc, this, this.Title);
            }
            catch(Exception exc) {
                LibExceptionDisplay.Show(exc);
            }
        }

        void txtServerName_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
            try {
                if(this.dpnServer.IsEnabled) {
                    if(LibString.Len(this.txtServerName.Text, true) > 0) {
                        this.lneServerNameReq.Visibility = System.Windows.Visibility.Hidden;
                    }
                    else {
                        this.lneServerNameReq.Visibility = System.Windows.Visibility.Visible;
                    }
                }
            }
            catch(TelneVan.Aos.Catching.CyretraException exc) {
                LibExceptionDisplay.Show(exc, this, this.Title);
            }
            catch(Exception exc) {
                LibExceptionDisplay.Show(exc);
            }
        }

        /// <summary>
        /// Marks the base info as set and copies and validates the controls at once; the boolean
        /// result is ignored here, but an invalid entry that may be ignored shows the error and
        /// clears the flag again.
        /// </summary>
        void btnChangeBaseIniFileInfo_Click(object sender, System.Windows.RoutedEventArgs e) {
            try {
                this._BaseInfoOfConfigFileIsSet = true;
                SetFormValuesOfBaseInfoForConnect();
            }
            catch(TelneVan.Aos.Catching.CyretraException exc) {
                LibExceptionDisplay.Show(exc, this, this.Title);
            }
            catch(Exception exc) {
                LibExceptionDisplay.Show(exc);
            }
        }

        /// <summary>
        /// Unlocks the base panels and swaps the two buttons; without a later press on Change,
        /// Continue still copies the edited values but skips their validation.
        /// </summary>
        void btnEditBaseIniFileInfo_Click(object sender, System.Windows.RoutedEventArgs e) {
            try {
                ActivateOptionsOfConfigBaseInfo(true);
                this.btnChangeBaseIniFileInfo.IsEnabled = true;
                this.btnEditBaseIniFileInfo.IsEnabled = false;
            }
            catch(TelneVan.Aos.Catching.CyretraException exc) {
                LibExceptionDisplay.Show(exc, this, this.Title);
            }
            catch(Exception exc) {
                LibExceptionDisplay.Show(exc);
            }
        }

        /// <summary>
        /// Turns the date-format, database, logic-unit and server panels on or off together; the
        /// validators read these IsEnabled values to decide whether to show markers.
        /// </summary>
        void ActivateOptionsOfConfigBaseInfo(bool valActivate) {
                this.dpnDateFormat.IsEnabled = valActivate;
                this.dpnDb.IsEnabled = valActivate;
                this.dpnLogicUnit.IsEnabled = valActivate;
                this.dpnServer.IsEnabled = valActivate;
            }

        /// <summary>
        /// Copies the credentials for the checked authentication mode; if neither radio is checked,
        /// the previous login values are kept. The result is that of the base-info step.
        /// </summary>
        bool SetFormValues() {
            bool result;
            if(this.rdbWinAuthentication.IsChecked == true) {
                this._IsSelectedSqlAuthentication = false;
                _UserLogin = "";
                _UserPassword = "";
            }
            else if(this.rdbSqlAuthentication.IsChecked == true) {
                this._IsSelectedSqlAuthentication = true;
                this._UserLogin = this.txtUserLogin.Text;
                this._UserPassword = this.psbUserPassword.Password;
            }
            result = SetFormValuesOfBaseInfoForConnect();
            return result;
        }

        /// <summary>
        /// The three names and the date format are copied into the fields even when validation
        /// fails afterwards.
        /// </summary>
        bool SetFormValuesOfBaseInfoForConnect() {
            bool result = true;
            this._ServerName = this.txtServerName.Text;
            this._DbName = this.txtDbName.Text;
            this._LogicUnitName = this.txtLogicUnitName.Text;
            if(this.rdbDateFormatYmd.IsChecked == true) {
                this._ServerDateFormat = "yyyy/MM/dd";
            }
            else if(this.rdbDateFormatMdy.IsChecked == true) {
                this._ServerDateFormat = "MM/dd/yyyy";
            }
            else {
                this._ServerDateFormat = "dd/MM/yyyy";
            }
            // For example, on a first run with an empty server, the result stays false and
            // Continue leaves the dialog open. After Change with a nonexistent directory, the
            // error is shown, the flag is cleared and true is returned, so the dialog still
            // closes.
            if(this._BaseInfoOfConfigFileIsSet) {
                result = IsValidInfoBaseForConnectToDbServer();
                if(result == false && _CanIgnoreInvalidChangesOfBaseInfoForConnect) {
                    LibNotifier.Error(this, "Los datos proporcionados en la sección de información base para la conexión están incompletos o incorrectos, por lo cual no serán guardados en el archivo de inicio.", "Información Base para la Coneción Incompleta");
                    this._BaseInfoOfConfigFileIsSet = false;
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Reads the properties, which were just copied from the controls, and checks in order a
        /// server name, a database name, and an existing logic-unit directory; the first failure
        /// stops the chain, so markers of later fields keep their state. A marker is shown only
        /// while its panel is enabled.
        /// </summary>
        bool IsValidInfoBaseForConnectToDbServer() {
            bool result = false;
            if(LibString.Len(ServerName, true) > 0) {
                this.lneServerNameReq.Visibility = System.Windows.Visibility.Hidden;
                if(LibString.Len(DbName, true) > 0) {
                    this.lneDbNameReq.Visibility = System.Windows.Visibility.Hidden;
                    if(LibIO.DirExists(LogicUnitName)) {
                        this.lneLogicUnitNameReq.Visibility = System.Windows.Visibility.Hidden;
                        result = true;
                    }
                    else {
                        if(this.dpnLogicUnit.IsEnabled) {
                            this.lneLogicUnitNameReq.Visibility = System.Windows.Visibility.Visible;
                        }
                    }
                }
                else {
                    if(this.dpnDb.IsEnabled) {
                        this.lneDbNameReq.Visibility = System.Windows.Visibility.Visible;
                    }
                }
            }
            else {
                if(this.dpnServer.IsEnabled) {
                    this.lneServerNameReq.Visibility = System.Windows.Visibility.Visible;
                }
            }
            return result;
        }

        /// <summary>
        /// Windows authentication clears and disables the login and password controls and hides
        /// their panel; any other state enables and shows them.
        /// </summary>
        void rdbAuthentication_Checked(object sender, System.Windows.RoutedEventArgs e) {
            try {
                if(this.rdbWinAuthentication.IsChecked == true) {
                    this.txtUserLogin.Text = "";
                    this.psbUserPassword.Password = "";
                    LibApiAwp.EnableControl(this.txtUserLogin, false);
                    LibApiAwp.EnableControl(this.psbUserPassword, false);
                    this.spnSqlAuthentication.Visibility = System.Windows.Visibility.Hidden;
                }
                else {
                    LibApiAwp.EnableControl(this.txtUserLogin, true);
                    LibApiAwp.EnableControl(this.psbUserPassword, true);
                    this.spnSqlAuthentication.Visibility = System.Windows.Visibility.Visible;
                }
            }
            catch(TelneVan.Aos.Catching.CyretraException exc) {
                LibExceptionDisplay.Show(exc, this, this.Title);
            }
            catch(Exception exc) {
                LibExceptionDisplay.Show(exc);
            }
        }

        void btnContinuar_Click(object sender, System.Windows.RoutedEventArgs e) {
            try {
                // Closes only when SetFormValues succeeds; on failure the dialog stays open with
                // the required markers showing what is missing.
                if(SetFormValues()) {
                    this._InfoIsSet = true;
                    this.Close();
                }
            }
            catch(TelneVan.Aos.Catching.CyretraException exc) {
                LibExceptionDisplay.Show(exc, this, this.Title);
            }
            catch(Exception exc) {
                LibExceptionDisplay.Show(exc);
            }
        }

        void btnSearchDir_Click(object sender, System.Windows.RoutedEventArgs e) {
            try {
                // Starts the WinForms folder picker at the current directory text and replaces
                // that text only when the user confirms with OK.
                System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog();
                dlg.Description = "Unidad lógica del Servidor";
                dlg.SelectedPath = this.txtLogicUnitName.Text;
                if(dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                    this.txtLogicUnitName.Text = dlg.SelectedPath;
                }
                dlg.Dispose();
            }
            catch(TelneVan.Aos.Catching.CyretraException exc) {
                LibExceptionDisplay.Show(exc, this, this.Title);
            }
            catch(Exception exc) {
                LibExceptionDisplay.Show(exc);
            }
        }

        /// <summary>
        /// With empty initials, the program name comes from LibDefGen.ProgramInfo when it is
        /// present; without it the label shows only the fixed title, with no " a: " suffix.
        /// </summary>
        void SetTitle(string valInitialsOfProgram) {
            string literalPartTitle = "Información Básica para la conexión";
            string literalPartProgramName = "";
            if(LibString.Len(valInitialsOfProgram) == 0) {
                if(LibDefGen.ProgramInfo != null) {
                    literalPartProgramName = " a: " + LibProduct.GetProgramName(LibDefGen.ProgramInfo.ProgramInitials);
                }
            }
            else {
                literalPartProgramName = " a: " + LibProduct.GetProgramName(valInitialsOfProgram);
            }
            this.lblIniFileInfo.Content = literalPartTitle + literalPartProgramName;
        }

        void btnTestConnection_Click(object sender, System.Windows.RoutedEventArgs e) {
            try {
                const string litCaptionDialog = "Probar Conexión";
                string sqlConnectionStringReturned = string.Empty;
                // Built from the controls rather than the stored fields, so a test works before
                // Continue and leaves the properties unchanged.
                string connectionToTry = this.BuilConnectionStringFromFormValues();
                bool connectionResult = TestSQLConnectionString(connectionToTry, out sqlConnectionStringReturned);
                if(connectionResult == true) {
                    LibNotifier.Information(this, "Conectado con Éxito", litCaptionDialog);
                }
                else {
                    // On failure the message is the base exception message that
                    // TestSQLConnectionString returns in its out parameter.
                    LibNotifier.Error(this, sqlConnectionStringReturned, "Falla en la Conexión");
                }
            }
            catch(TelneVan.Aos.Catching.CyretraException exc) {
                LibExceptionDisplay.Show(exc, this, this.Title);
            }
            catch(Exception exc) {
                LibExceptionDisplay.Show(exc);
            }
        }

        /// <summary>
        /// Sets Data Source and Initial Catalog from the text boxes, then either User ID and
        /// Password for SQL authentication or Integrated Security=true for Windows; if neither
        /// radio is checked, only the first two keys are present.
        /// </summary>
        string BuilConnectionStringFromFormValues() {
            System.Data.SqlClient.SqlConnectionStringBuilder builder = new System.Data.SqlClient.SqlConnectionStringBuilder();
            builder["Data Source"] = this.txtServerName.Text;
            builder["Initial Catalog"] = this.txtDbName.Text;
            if(this.rdbSqlAuthentication.IsChecked == true && this.rdbSqlAuthentication.IsChecked == true) {
                builder["User ID"] = this.txtUserLogin.Text;
                builder["Password"] = this.psbUserPassword.Password;
            }
            else if(this.rdbWinAuthentication.IsChecked == true && this.rdbWinAuthentication.IsChecked == true) {
                builder["Integrated Security"] = true;
            }
            return builder.ConnectionString;
        }

        /// <summary>
        /// Returns true only if Open succeeds; a SqlException yields false with its base message in
        /// outError, while other exception types, such as a malformed connection string, propagate
        /// to the caller. Any connection that was created is closed and disposed in the finally
        /// block.
        /// </summary>
        public static bool TestSQLConnectionString(string valConnectionString, out string outError) {
            System.Data.SqlClient.SqlConnection connection = null;
            bool result = false;
            outError = string.Empty;
            try {
                connection = new System.Data.SqlClient.SqlConnection(valConnectionString);
                connection.Open();
                result = true;
            }
            catch(System.Data.SqlClient.SqlException excSql) {
                outError = excSql.GetBaseException().Message;
                result = false;
            }
            finally {
                if(connection != null) {
                    connection.Close();
                    connection.Dispose();
                }
            }
            return result;
        }
    }

    /// <summary>
    /// Groups an owner window, a title and a message into one object through public fields.
    /// </summary>
    internal class ThreadNotificationData {
        public System.Windows.Window _Owner;
        public string _Title;
        public string _Message;
    }
}
