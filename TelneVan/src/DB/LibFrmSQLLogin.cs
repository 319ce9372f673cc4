/*
 * A modal dialog that collects SQL Server connection settings and returns them to the caller
 * through getter methods after it closes. The constructor fills the base section (server,
 * database, date format, server folder) from the caller's values through InitInfoOfIniFile. Both
 * Continue and Test Connection call SetFormValues, which copies the radio buttons and text boxes
 * into fields and then validates the base section. Only a successful Continue sets the flag that
 * InfoIsSet reports. Callers should check that flag before trusting the other getters.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using data = System.Data;
using Syncfusion.Windows.Forms.Grid;
using TelneVan.Base;
using TelneVan.DbAdo;

namespace TelneVan.DB {
	public class LibFrmSQLLogin : System.Windows.Forms.Form	{
		private RadioButton rbDSN;
		private RadioButton rbDsnLess;
		private TextBox txtDSN;
		private Button btnSalir;
		private Button btnContinuar;
		private System.ComponentModel.Container components;
		private string mSqlDataSourceName;
		private string mSqlUserID;
		private string mSqlUserPassword;
		private bool mSqlUseDataSourceName;
		private eAuthenticationMode mSqlAuthenticationMode;
		private Label lblServerName;
		private TextBox txtServerName;
		private Label lblDbName;
		private TextBox txtDbName;
		private Label lblLogicUnitName;
		private TextBox txtLogicUnitName;
		private Panel pnlDateFormatInServer;
		private RadioButton rdbDateFormatYmd;
		private RadioButton rdbDateFormatMdy;
		private RadioButton rdbDateFormatDmy;
		private Label lblDateFormatInServer;
		/// <summary>
		/// Becomes true only when Continue passes validation; it is never reset afterwards.
		/// </summary>
		private bool mInfoWasSet;
		/// <summary>
		/// When true, SetFormValues re-reads and validates the base section from the controls. It
		/// starts true only when no server name was supplied, and Apply Changes also sets it.
		/// </summary>
		private bool mBaseInfoOfIniFileIsSet;
		private string mServerName;
		private string mDbName;
		private string mDateFormatInServer;
		private Button btnChangeBaseIniFileInfo;
		private Button btnEditBaseIniFileInfo;
		private string mLogicUnitName;
		private Button btnTestConnection;
		private Label lblWait;
		private Panel pnlIniFileInfo;
		private Label lblIniFileInfo;
		private Label lblSecurity;
		private Panel pnlDsn;
		private Label lblUserLogin;
		private RadioButton rbSqlAuthentication;
		private Label lblUserPassword;
		private RadioButton rbWinAuthentication;
		private TextBox txtUserLogin;
		private TextBox txtUserPassword;
		private Panel pnlSecurity;
		/// <summary>
		/// True when the caller supplied a server name: invalid base edits are then dropped with
		/// one error message instead of blocking. False when the server name was blank, so invalid
		/// base info blocks Continue with specific alerts.
		/// </summary>
		private bool mCanIgnoreInvalidChangesOfBaseInfoForConnect;

		public LibFrmSQLLogin(string initServerName, string initDbName, string initDateFormatInServer, string initLogicUnitName) : base(){
			InitializeComponent();

			//Propiedades del Formulario
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Text = "Servidor de Base de Datos (Login)";
         mSqlDataSourceName     = "";
         mSqlUserID             = "";
         mSqlUserPassword       = "";
         mSqlUseDataSourceName  = false;
         // SetFormValues overwrites these fields from the controls, so the getters return these
         // initial values until Continue or Test Connection runs.
         mSqlAuthenticationMode = eAuthenticationMode.SqlServerAuthentication;
         // Changing Checked raises the CheckedChanged handlers, which clear and disable the DSN
         // text box and the credential boxes from the start.
         rbDsnLess.Checked      = true;
         rbWinAuthentication.Checked  =  true;
			mInfoWasSet = false;
			mBaseInfoOfIniFileIsSet  = false;
			mCanIgnoreInvalidChangesOfBaseInfoForConnect = true;
			// Must follow InitializeComponent because it writes to the text boxes and radio
			// buttons.
			InitInfoOfIniFile(initServerName, initDbName, initDateFormatInServer, initLogicUnitName);
			btnTestConnection.BackColor = LibColor.ButtonForSpecialActionBackColor();
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ){
			if(disposing)
				if(components != null)
					components.Dispose();

			base.Dispose(disposing);
		}
		#region Codigo generado por el diseñador de Windows Forms
		private void InitializeComponent() {
			this.txtDSN = new System.Windows.Forms.TextBox();
			this.rbDsnLess = new System.Windows.Forms.RadioButton();
			this.rbDSN = new System.Windows.Forms.RadioButton();
			this.btnSalir = new System.Windows.Forms.Button();
			this.btnContinuar = new System.Windows.Forms.Button();
			this.btnEditBaseIniFileInfo = new System.Windows.Forms.Button();
			this.pnlDateFormatInServer = new System.Windows.Forms.Panel();
			this.rdbDateFormatYmd = new System.Windows.Forms.RadioButton();
			this.rdbDateFormatMdy = new System.Windows.Forms.RadioButton();
			this.rdbDateFormatDmy = new System.Windows.Forms.RadioButton();
			this.lblDateFormatInServer = new System.Windows.Forms.Label();
			this.btnChangeBaseIniFileInfo = new System.Windows.Forms.Button();
			this.txtLogicUnitName = new System.Windows.Forms.TextBox();
			this.lblLogicUnitName = new System.Windows.Forms.Label();
			this.txtDbName = new System.Windows.Forms.TextBox();
			this.lblDbName = new System.Windows.Forms.Label();
			this.txtServerName = new System.Windows.Forms.TextBox();
			this.lblServerName = new System.Windows.Forms.Label();
			this.btnTestConnection = new System.Windows.Forms.Button();
			this.lblWait = new System.Windows.Forms.Label();
			this.pnlIniFileInfo = new System.Windows.Forms.Panel();
			this.lblIniFileInfo = new System.Windows.Forms.Label();
			this.lblSecurity = new System.Windows.Forms.Label();
			this.pnlDsn = new System.Windows.Forms.Panel();
			this.lblUserLogin = new System.Windows.Forms.Label();
			this.rbSqlAuthentication = new System.Windows.Forms.RadioButton();
			this.lblUserPassword = new System.Windows.Forms.Label();
			this.rbWinAuthentication = new System.Windows.Forms.RadioButton();
			this.txtUserLogin = new System.Windows.Forms.TextBox();
			this.txtUserPassword = new System.Windows.Forms.TextBox();
			this.pnlSecurity = new System.Windows.Forms.Panel();
			this.pnlDateFormatInServer.SuspendLayout();
			this.pnlIniFileInfo.SuspendLayout();
			this.pnlDsn.SuspendLayout();
			this.pnlSecurity.SuspendLayout();
			this.SuspendLayout();
			// 
			// txtDSN
			// 
			this.txtDSN.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtDSN.Location = new System.Drawing.Point(79, 3);
			this.txtDSN.Name = "txtDSN";
			this.txtDSN.Size = new System.Drawing.Size(304, 20);
			this.txtDSN.TabIndex = 2;
			// 
			// rbDsnLess
			// 
			this.rbDsnLess.Location = new System.Drawing.Point(7, 27);
			this.rbDsnLess.Name = "rbDsnLess";
			this.rbDsnLess.Size = new System.Drawing.Size(72, 16);
			this.rbDsnLess.TabIndex = 1;
			this.rbDsnLess.Text = "DSN-less";
			this.rbDsnLess.CheckedChanged += new System.EventHandler(this.rbDsnLess_CheckedChanged);
			// 
			// rbDSN
			// 
			this.rbDSN.Location = new System.Drawing.Point(7, 3);
			this.rbDSN.Name = "rbDSN";
			this.rbDSN.Size = new System.Drawing.Size(72, 16);
			this.rbDSN.TabIndex = 0;
			this.rbDSN.Text = "DSN";
			// 
			// btnSalir
			// 
			this.btnSalir.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnSalir.Location = new System.Drawing.Point(321, 283);
			this.btnSalir.Name = "btnSalir";
			this.btnSalir.Size = new System.Drawing.Size(72, 24);
			this.btnSalir.TabIndex = 3;
			this.btnSalir.Text = "&Salir";
			this.btnSalir.Click += new System.EventHandler(this.btnSalir_Click);
			// 
			// btnContinuar
			// 
			this.btnContinuar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnContinuar.Location = new System.Drawing.Point(241, 283);
			this.btnContinuar.Name = "btnContinuar";
			this.btnContinuar.Size = new System.Drawing.Size(72, 24);
			this.btnContinuar.TabIndex = 2;
			this.btnContinuar.Text = "&Continuar";
			this.btnContinuar.Click += new System.EventHandler(this.btnContinuar_Click);
			// 
			// btnEditBaseIniFileInfo
			// 
			this.btnEditBaseIniFileInfo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnEditBaseIniFileInfo.Location = new System.Drawing.Point(179, 118);
			this.btnEditBaseIniFileInfo.Name = "btnEditBaseIniFileInfo";
			this.btnEditBaseIniFileInfo.Size = new System.Drawing.Size(80, 24);
			this.btnEditBaseIniFileInfo.TabIndex = 9;
			this.btnEditBaseIniFileInfo.TabStop = false;
			this.btnEditBaseIniFileInfo.Text = "Editar";
			this.btnEditBaseIniFileInfo.Click += new System.EventHandler(this.btnEditBaseIniFileInfo_Click);
			// 
			// pnlDateFormatInServer
			// 
			this.pnlDateFormatInServer.Controls.Add(this.rdbDateFormatYmd);
			this.pnlDateFormatInServer.Controls.Add(this.rdbDateFormatMdy);
			this.pnlDateFormatInServer.Controls.Add(this.rdbDateFormatDmy);
			this.pnlDateFormatInServer.Controls.Add(this.lblDateFormatInServer);
			this.pnlDateFormatInServer.Location = new System.Drawing.Point(3, 82);
			this.pnlDateFormatInServer.Name = "pnlDateFormatInServer";
			this.pnlDateFormatInServer.Size = new System.Drawing.Size(376, 23);
			this.pnlDateFormatInServer.TabIndex = 8;
			// 
			// rdbDateFormatYmd
			// 
			this.rdbDateFormatYmd.AutoSize = true;
			this.rdbDateFormatYmd.Location = new System.Drawing.Point(288, 4);
			this.rdbDateFormatYmd.Name = "rdbDateFormatYmd";
			this.rdbDateFormatYmd.Size = new System.Drawing.Size(44, 17);
			this.rdbDateFormatYmd.TabIndex = 3;
			this.rdbDateFormatYmd.Text = "ymd";
			// 
			// rdbDateFormatMdy
			// 
			this.rdbDateFormatMdy.AutoSize = true;
			this.rdbDateFormatMdy.Location = new System.Drawing.Point(232, 4);
			this.rdbDateFormatMdy.Name = "rdbDateFormatMdy";
			this.rdbDateFormatMdy.Size = new System.Drawing.Size(44, 17);
			this.rdbDateFormatMdy.TabIndex = 2;
			this.rdbDateFormatMdy.Text = "mdy";
			// 
			// rdbDateFormatDmy
			// 
			this.rdbDateFormatDmy.AutoSize = true;
			this.rdbDateFormatDmy.Location = new System.Drawing.Point(176, 4);
			this.rdbDateFormatDmy.Name = "rdbDateFormatDmy";
			this.rdbDateFormatDmy.Size = new System.Drawing.Size(44, 17);
			this.rdbDateFormatDmy.TabIndex = 1;
			this.rdbDateFormatDmy.Text = "dmy";
			// 
			// lblDateFormatInServer
			// 
			this.lblDateFormatInServer.AutoSize = true;
			this.lblDateFormatInServer.Location = new System.Drawing.Point(0, 4);
			this.lblDateFormatInServer.Name = "lblDateFormatInServer";
			this.lblDateFormatInServer.Size = new System.Drawing.Size(155, 13);
			this.lblDateFormatInServer.TabIndex = 0;
			this.lblDateFormatInServer.Text = "Formato de Fecha del Servidor:";
			// 
			// btnChangeBaseIniFileInfo
			// 
			this.btnChangeBaseIniFileInfo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnChangeBaseIniFileInfo.Location = new System.Drawing.Point(267, 118);
			this.btnChangeBaseIniFileInfo.Name = "btnChangeBaseIniFileInfo";
			this.btnChangeBaseIniFileInfo.Size = new System.Drawing.Size(112, 24);
			this.btnChangeBaseIniFileInfo.TabIndex = 0;
			this.btnChangeBaseIniFileInfo.TabStop = false;
			this.btnChangeBaseIniFileInfo.Text = "Aplicar Cambios";
			this.btnChangeBaseIniFileInfo.Click += new System.EventHandler(this.btnChangeBaseIniFileInfo_Click);
			// 
			// txtLogicUnitName
			// 
			this.txtLogicUnitName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtLogicUnitName.Location = new System.Drawing.Point(139, 55);
			this.txtLogicUnitName.Name = "txtLogicUnitName";
			this.txtLogicUnitName.Size = new System.Drawing.Size(240, 20);
			this.txtLogicUnitName.TabIndex = 7;
			this.txtLogicUnitName.TabStop = false;
			// 
			// lblLogicUnitName
			// 
			this.lblLogicUnitName.Location = new System.Drawing.Point(3, 55);
			this.lblLogicUnitName.Name = "lblLogicUnitName";
			this.lblLogicUnitName.Size = new System.Drawing.Size(152, 16);
			this.lblLogicUnitName.TabIndex = 6;
			this.lblLogicUnitName.Text = "Unidad Lógica de Servidor:";
			// 
			// txtDbName
			// 
			this.txtDbName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtDbName.Location = new System.Drawing.Point(139, 31);
			this.txtDbName.Name = "txtDbName";
			this.txtDbName.Size = new System.Drawing.Size(240, 20);
			this.txtDbName.TabIndex = 5;
			this.txtDbName.TabStop = false;
			// 
			// lblDbName
			// 
			this.lblDbName.Location = new System.Drawing.Point(3, 31);
			this.lblDbName.Name = "lblDbName";
			this.lblDbName.Size = new System.Drawing.Size(128, 16);
			this.lblDbName.TabIndex = 4;
			this.lblDbName.Text = "Nombre Base de Datos:";
			// 
			// txtServerName
			// 
			this.txtServerName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtServerName.Location = new System.Drawing.Point(139, 7);
			this.txtServerName.Name = "txtServerName";
			this.txtServerName.Size = new System.Drawing.Size(240, 20);
			this.txtServerName.TabIndex = 3;
			this.txtServerName.TabStop = false;
			// 
			// lblServerName
			// 
			this.lblServerName.AutoSize = true;
			this.lblServerName.Location = new System.Drawing.Point(3, 9);
			this.lblServerName.Name = "lblServerName";
			this.lblServerName.Size = new System.Drawing.Size(106, 13);
			this.lblServerName.TabIndex = 2;
			this.lblServerName.Text = "Nombre del Servidor:";
			// 
			// btnTestConnection
			// 
			this.btnTestConnection.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnTestConnection.Location = new System.Drawing.Point(5, 283);
			this.btnTestConnection.Name = "btnTestConnection";
			this.btnTestConnection.Size = new System.Drawing.Size(120, 24);
			this.btnTestConnection.TabIndex = 4;
			this.btnTestConnection.TabStop = false;
			this.btnTestConnection.Text = "Probar Conexión";
			this.btnTestConnection.Click += new System.EventHandler(this.btnTestConnection_Click);
			// 
			// lblWait
			// 
			this.lblWait.ForeColor = System.Drawing.Color.DarkRed;
			this.lblWait.Location = new System.Drawing.Point(129, 287);
			this.lblWait.Name = "lblWait";
			this.lblWait.Size = new System.Drawing.Size(64, 16);
			this.lblWait.TabIndex = 5;
			this.lblWait.Text = "Espere...";
			this.lblWait.Visible = false;
			// 
			// pnlIniFileInfo
			// 
			this.pnlIniFileInfo.Controls.Add(this.btnEditBaseIniFileInfo);
			this.pnlIniFileInfo.Controls.Add(this.pnlDateFormatInServer);
			this.pnlIniFileInfo.Controls.Add(this.lblServerName);
			this.pnlIniFileInfo.Controls.Add(this.txtServerName);
			this.pnlIniFileInfo.Controls.Add(this.btnChangeBaseIniFileInfo);
			this.pnlIniFileInfo.Controls.Add(this.lblDbName);
			this.pnlIniFileInfo.Controls.Add(this.txtLogicUnitName);
			this.pnlIniFileInfo.Controls.Add(this.txtDbName);
			this.pnlIniFileInfo.Controls.Add(this.lblLogicUnitName);
			this.pnlIniFileInfo.Location = new System.Drawing.Point(5, 22);
			this.pnlIniFileInfo.Name = "pnlIniFileInfo";
			this.pnlIniFileInfo.Size = new System.Drawing.Size(392, 155);
			this.pnlIniFileInfo.TabIndex = 6;
			// 
			// lblIniFileInfo
			// 
			this.lblIniFileInfo.BackColor = System.Drawing.Color.Firebrick;
			this.lblIniFileInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblIniFileInfo.ForeColor = System.Drawing.Color.White;
			this.lblIniFileInfo.Location = new System.Drawing.Point(5, 5);
			this.lblIniFileInfo.Name = "lblIniFileInfo";
			this.lblIniFileInfo.Size = new System.Drawing.Size(392, 17);
			this.lblIniFileInfo.TabIndex = 7;
			this.lblIniFileInfo.Text = "Información Básica para la Conexión";
			// 
			// lblSecurity
			// 
			this.lblSecurity.BackColor = System.Drawing.Color.Firebrick;
			this.lblSecurity.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblSecurity.ForeColor = System.Drawing.Color.White;
			this.lblSecurity.Location = new System.Drawing.Point(5, 180);
			this.lblSecurity.Name = "lblSecurity";
			this.lblSecurity.Size = new System.Drawing.Size(392, 17);
			this.lblSecurity.TabIndex = 8;
			this.lblSecurity.Text = "Seguridad";
			// 
			// pnlDsn
			// 
			this.pnlDsn.Controls.Add(this.txtDSN);
			this.pnlDsn.Controls.Add(this.rbDSN);
			this.pnlDsn.Controls.Add(this.rbDsnLess);
			this.pnlDsn.Enabled = false;
			this.pnlDsn.Location = new System.Drawing.Point(551, 94);
			this.pnlDsn.Name = "pnlDsn";
			this.pnlDsn.Size = new System.Drawing.Size(392, 64);
			this.pnlDsn.TabIndex = 9;
			this.pnlDsn.Visible = false;
			// 
			// lblUserLogin
			// 
			this.lblUserLogin.Location = new System.Drawing.Point(195, 20);
			this.lblUserLogin.Name = "lblUserLogin";
			this.lblUserLogin.Size = new System.Drawing.Size(64, 16);
			this.lblUserLogin.TabIndex = 2;
			this.lblUserLogin.Text = "Login";
			// 
			// rbSqlAuthentication
			// 
			this.rbSqlAuthentication.Location = new System.Drawing.Point(163, 4);
			this.rbSqlAuthentication.Name = "rbSqlAuthentication";
			this.rbSqlAuthentication.Size = new System.Drawing.Size(160, 16);
			this.rbSqlAuthentication.TabIndex = 1;
			this.rbSqlAuthentication.Text = "Autenticación Sql Server";
			// 
			// lblUserPassword
			// 
			this.lblUserPassword.Location = new System.Drawing.Point(195, 44);
			this.lblUserPassword.Name = "lblUserPassword";
			this.lblUserPassword.Size = new System.Drawing.Size(64, 16);
			this.lblUserPassword.TabIndex = 3;
			this.lblUserPassword.Text = "Password";
			// 
			// rbWinAuthentication
			// 
			this.rbWinAuthentication.Location = new System.Drawing.Point(3, 4);
			this.rbWinAuthentication.Name = "rbWinAuthentication";
			this.rbWinAuthentication.Size = new System.Drawing.Size(160, 16);
			this.rbWinAuthentication.TabIndex = 0;
			this.rbWinAuthentication.Text = "Autenticación Windows";
			this.rbWinAuthentication.CheckedChanged += new System.EventHandler(this.rbWinAuthentication_CheckedChanged);
			// 
			// txtUserLogin
			// 
			this.txtUserLogin.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtUserLogin.Location = new System.Drawing.Point(259, 20);
			this.txtUserLogin.Name = "txtUserLogin";
			this.txtUserLogin.Size = new System.Drawing.Size(120, 20);
			this.txtUserLogin.TabIndex = 4;
			// 
			// txtUserPassword
			// 
			this.txtUserPassword.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtUserPassword.Location = new System.Drawing.Point(259, 44);
			this.txtUserPassword.Name = "txtUserPassword";
			this.txtUserPassword.PasswordChar = '*';
			this.txtUserPassword.Size = new System.Drawing.Size(120, 20);
			this.txtUserPassword.TabIndex = 5;
			// 
			// pnlSecurity
			// 
			this.pnlSecurity.Controls.Add(this.txtUserPassword);
			this.pnlSecurity.Controls.Add(this.txtUserLogin);
			this.pnlSecurity.Controls.Add(this.rbWinAuthentication);
			this.pnlSecurity.Controls.Add(this.lblUserPassword);
			this.pnlSecurity.Controls.Add(this.rbSqlAuthentication);
			this.pnlSecurity.Controls.Add(this.lblUserLogin);
			this.pnlSecurity.Location = new System.Drawing.Point(5, 197);
			this.pnlSecurity.Name = "pnlSecurity";
			this.pnlSecurity.Size = new System.Drawing.Size(392, 76);
			this.pnlSecurity.TabIndex = 10;
			// 
			// LibFrmSQLLogin
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.WhiteSmoke;
			this.ClientSize = new System.Drawing.Size(404, 322);
			this.Controls.Add(this.pnlSecurity);
			this.Controls.Add(this.pnlDsn);
			this.Controls.Add(this.lblSecurity);
			this.Controls.Add(this.lblIniFileInfo);
			this.Controls.Add(this.pnlIniFileInfo);
			this.Controls.Add(this.lblWait);
			this.Controls.Add(this.btnTestConnection);
			this.Controls.Add(this.btnContinuar);
			this.Controls.Add(this.btnSalir);
			this.Name = "LibFrmSQLLogin";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "frmSQLLogin";
			this.pnlDateFormatInServer.ResumeLayout(false);
			this.pnlDateFormatInServer.PerformLayout();
			this.pnlIniFileInfo.ResumeLayout(false);
			this.pnlIniFileInfo.PerformLayout();
			this.pnlDsn.ResumeLayout(false);
			this.pnlDsn.PerformLayout();
			this.pnlSecurity.ResumeLayout(false);
			this.pnlSecurity.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
		private void btnContinuar_Click(object sender, System.EventArgs e){
			// A false result keeps the dialog open so the user can correct the base section.
			if(SetFormValues()){
				mInfoWasSet = true;
				Close();
			}
		}
		private void btnSalir_Click(object sender, System.EventArgs e){
			try{
				Close();
			}catch{
			}
		}
		/// <summary>
		/// Fills the DSN fields, then the authentication fields, then the base section. Only the
		/// base-section result is returned, so the DSN and credential fields are updated even when
		/// validation fails. If neither radio button of a pair is checked, that pair's fields keep
		/// their previous values.
		/// </summary>
		private bool SetFormValues(){
			if(rbDSN.Checked){
				mSqlDataSourceName   = txtDSN.Text;
				mSqlUseDataSourceName= true;
			}else if(rbDsnLess.Checked){
				mSqlDataSourceName   = "";
				mSqlUseDataSourceName= false;
			}
			if(rbWinAuthentication.Checked){
				mSqlAuthenticationMode = eAuthenticationMode.WinAuthenticacion;
				mSqlUserID             = "";
				mSqlUserPassword       = "";
			}else if(rbSqlAuthentication.Checked){
				mSqlAuthenticationMode = eAuthenticationMode.SqlServerAuthentication;
				mSqlUserID             = txtUserLogin.Text;
				mSqlUserPassword       = txtUserPassword.Text; 
			}
			bool retValue = SetFormValuesOfBaseIniInfoForConnect();
			return retValue;
		}
		public string GetSqlDataSourceName(){
			return mSqlDataSourceName;
		}
		public string GetSqlUserId(){
			return mSqlUserID;
		}
		public string GetSqlUserPassword(){
			return mSqlUserPassword;
		}
		public bool GetSqlUseDsn(){
			return mSqlUseDataSourceName;
		}
		public eAuthenticationMode GetSqlAuthenticationMode(){
			return mSqlAuthenticationMode;
		}
		private void rbDsnLess_CheckedChanged(object sender, System.EventArgs e){
			if(rbDsnLess.Checked){
				txtDSN.Text = "";
				LibBaseApi.DisableControl(txtDSN);
			}else{
				LibBaseApi.EnableControl(txtDSN);
			}
		}
		private void rbWinAuthentication_CheckedChanged(object sender, System.EventArgs e){
			if(rbWinAuthentication.Checked){
				txtUserLogin.Text = "";
				txtUserPassword.Text = "";
				LibBaseApi.DisableControl(txtUserLogin);
				LibBaseApi.DisableControl(txtUserPassword);
			}else{
				LibBaseApi.EnableControl(txtUserLogin);
				LibBaseApi.EnableControl(txtUserPassword);
			}
		}
		public bool InfoIsSet(){
			return mInfoWasSet;
		}
		/// <summary>
		/// With an empty server name, disableControls is true: the base panel is enabled, Edit is
		/// disabled, the base info is flagged as set, and invalid input later blocks Continue. A
		/// non-empty name locks the panel and enables Edit. The date format maps "yyyy/MM/dd" to
		/// ymd and "MM/dd/yyyy" to mdy. Any other value, including an empty one, maps to dmy.
		/// </summary>
		private void InitInfoOfIniFile(string valServerName, string valDbName, string valDateFormatInServer, string valLogicUnitName){
			bool disableControls = false;
			disableControls = LibString.Len(valServerName) == 0;
			mServerName           = valServerName;
			mDbName               = valDbName;
			mDateFormatInServer   = valDateFormatInServer;
			mLogicUnitName        = valLogicUnitName;

			txtServerName.Text    = valServerName;
			txtDbName.Text        = valDbName;
			if(LibString.Len(valLogicUnitName) == 0){
				// Only the text box shows the application path. mLogicUnitName stays empty until
				// the base section is re-read.
				txtLogicUnitName.Text = LibApp.AppPath();
			}else{
				txtLogicUnitName.Text = valLogicUnitName;
			}

			if(LibString.S1IsEqualToS2(valDateFormatInServer, "yyyy/MM/dd")){
				rdbDateFormatYmd.Checked = true;
			}else if(LibString.S1IsEqualToS2(valDateFormatInServer, "MM/dd/yyyy")){
				rdbDateFormatMdy.Checked = true;
			}else{
				rdbDateFormatDmy.Checked = true;
			}
			ActivateOptionsOfIniFileBaseInfo(disableControls);
			LibBaseApi.EnableSpecialButton(btnEditBaseIniFileInfo, !disableControls, LibColor.ButtonForSpecialActionBackColor());
			LibBaseApi.EnableSpecialButton(btnChangeBaseIniFileInfo, false, LibColor.ButtonForSpecialActionBackColor());
			mBaseInfoOfIniFileIsSet = disableControls;
			if(disableControls){
				mCanIgnoreInvalidChangesOfBaseInfoForConnect = false;
			}
		}
		private void ActivateOptionsOfIniFileBaseInfo(bool valActivate){
			LibBaseApi.EnableControl(pnlIniFileInfo, valActivate);
		}
		public bool GetBaseInfoOfIniFileIsSet(){
			return mBaseInfoOfIniFileIsSet;
		}
		public string GetServerName(){
			return mServerName;
		}
		public string GetDbName(){
			return mDbName;
		}
		public string GetDateFormatInServer(){
			return mDateFormatInServer;
		}
		public string GetLogicUnitName(){
			return mLogicUnitName;
		}
		/// <summary>
		/// Unlocks the base panel for editing and swaps Edit for Apply Changes. The edits take
		/// effect only after Apply, Continue or Test reads them back.
		/// </summary>
		private void btnEditBaseIniFileInfo_Click(object sender, System.EventArgs e) {
			try{
				ActivateOptionsOfIniFileBaseInfo(true);
				LibBaseApi.EnableSpecialButton(btnChangeBaseIniFileInfo, true, LibColor.ButtonForSpecialActionBackColor());
				LibBaseApi.DisableControl(btnEditBaseIniFileInfo);
			}catch(Exception ex){
				LibError.Show(ex);
			}
		}

		/// <summary>
		/// Validates immediately and ignores the result. When invalid changes can be ignored, a
		/// failure shows the error and clears the set flag again, so later Continue clicks skip the
		/// base section.
		/// </summary>
		private void btnChangeBaseIniFileInfo_Click(object sender, System.EventArgs e) {
			try{
				mBaseInfoOfIniFileIsSet = true;
				SetFormValuesOfBaseIniInfoForConnect();
			}catch(Exception ex){
				LibError.Show(ex);
			}
		}		
		/// <summary>
		/// Returns true when the base section is not flagged as set. Otherwise it copies the text
		/// boxes and maps the checked date radio button back to a pattern, with dmy as the
		/// fallback. It then validates, showing alerts only when invalid changes cannot be ignored.
		/// Example: with a server name supplied and the database box cleared, validation fails, one
		/// error is shown, the flag is cleared, and true is returned. The fields get back the
		/// values they held before the copy.
		/// </summary>
		private bool SetFormValuesOfBaseIniInfoForConnect(){
			bool retValue = true;
			if(mBaseInfoOfIniFileIsSet){
				retValue   = false;
				string prevServerName = mServerName, prevDbName = mDbName, prevLogicUnitName = mLogicUnitName, prevDateFormatInServer = mDateFormatInServer;
				mServerName= txtServerName.Text;
				mDbName    = txtDbName.Text;
				mLogicUnitName = txtLogicUnitName.Text;
				if(rdbDateFormatYmd.Checked){
					mDateFormatInServer = "yyyy/MM/dd";
				}else if(rdbDateFormatMdy.Checked){
					mDateFormatInServer = "MM/dd/yyyy";
				}else{
					mDateFormatInServer = "dd/MM/yyyy";
				}
				retValue = IsValidInfoBaseForConnectToDbServer(!(mCanIgnoreInvalidChangesOfBaseInfoForConnect));
				if(!retValue && mCanIgnoreInvalidChangesOfBaseInfoForConnect){
					LibMsg.Error("Los datos proporcionados en la sección de información base para la conexión están incompletos o incorrectos, por lo cual no serán guardados en el archivo de inicio."
								, "Información Base para la Coneción Incompleta");
					mServerName = prevServerName;
					mDbName = prevDbName;
					mLogicUnitName = prevLogicUnitName;
					mDateFormatInServer = prevDateFormatInServer;
					mBaseInfoOfIniFileIsSet = false;
					retValue = true;
				}
			}
			return retValue;
		}
		/// <summary>
		/// Checks the server name, then the database name, then that the folder exists. Only the
		/// first failure produces an alert, and only when valShwoMsgs is true.
		/// </summary>
		private bool IsValidInfoBaseForConnectToDbServer(bool valShwoMsgs){
			bool retValue = false;
			
			if(LibString.Len(mServerName, true) > 0){
				if(LibString.Len(mDbName, true) > 0){
					if(LibIO.DirExists(mLogicUnitName)){
						retValue = true;
					}else{
						if(valShwoMsgs){
							LibMsg.Alert("Debe proporcionar una ruta existente para la Unidad Lógica de Servidor", "Datos para Conexión Incompletos");
						}
					}
				}else{
					if(valShwoMsgs){
						LibMsg.Alert("Debe proporcionar el nombre de la Base de Datos", "Datos para Conexión Incompletos");
					}
				}
			}else{
				if(valShwoMsgs){
					LibMsg.Alert("Debe proporcionar el nombre del Servidor", "Datos para Conexión Incompletos");
				}
			}
			return retValue;
		}
		/// <summary>
		/// Reads everything through the getters, so SetFormValues must have run first. A false
		/// result from LibConnection.TestConnection shows nothing. Only an exception produces the
		/// failure message.
		/// </summary>
		private void TestConnection(){
			bool useWinAuthentication = false;
			if(GetSqlAuthenticationMode() == eAuthenticationMode.WinAuthenticacion){
				useWinAuthentication = true;
			}
			string connectionString;
			eConnectionType connectionType = ServerTypeToConnectionType();  
			connectionString = LibConnection.ConnectionString(GetServerName(), GetDbName(), GetSqlDataSourceName()
															, useWinAuthentication, GetSqlUserId(), GetSqlUserPassword());
			try{
				if(LibConnection.TestConnection(connectionType, connectionString)){
					LibMsg.Success("Conectado con Exito");
				}
			}catch(Exception ex){
				LibMsg.ValidationError(this, "Falla en la Conexión.\n\n" + ex.Message, this.Text);
			}
		}
		/// <summary>
		/// SetFormValues may return false, and then no test runs. The wait label is hidden again on
		/// both the normal path and the exception path.
		/// </summary>
		private void btnTestConnection_Click(object sender, System.EventArgs e) {
			try{
				if(SetFormValues()){
					lblWait.Visible = true;
					TestConnection();
					lblWait.Visible = false;
				}
			}catch(Exception ex){
				lblWait.Visible = false;
				LibError.Show(ex);
			}
		}
		/// <summary>
		/// Always returns the SqlClient connection type, whatever is entered in the dialog.
		/// </summary>
		private eConnectionType ServerTypeToConnectionType(){
			return eConnectionType.CnSqlClient;
		}
	}
}
