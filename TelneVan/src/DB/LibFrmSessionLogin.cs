/*
 * Log-in dialog shown by LibProgramMain and LibVBProgramMain once the database is connected. The
 * user name and password are checked by LibGUserNavigator.IsValidUser, which on success also makes
 * that user the current one (ChooseCurrentUser). An empty user name is ignored. The first three
 * wrong attempts clear the fields and let the user retry; the fourth closes the dialog with the
 * exit flag set. GetExitProgram is true unless a user was accepted, so Salir, Escape and the
 * window's X all mean "leave the program".
 * Plain code-built form (no resources).
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TelneVan.Base;
using TelneVan.CommonModules;

namespace TelneVan.DB
{
    /// <summary>
    /// Closing the form by any route other than an accepted login leaves the exit flag set, so the
    /// caller reads the outcome through GetExitProgram or the DialogResult.
    /// </summary>
    public class LibFrmSessionLogin : System.Windows.Forms.Form
    {
        #region Variables
        //-------------------------------------------------------------------------------------
        private const int kMaxRetries = 3;
        /// <summary>
        /// Only tested for null in TryLogin; the user check itself goes through LibGUserNavigator
        /// and does not receive this object.
        /// </summary>
        private QAdvDb mDb;
        /// <summary>
        /// Supplies the program name, version and help texts that InitLookAndFeel puts on the
        /// labels.
        /// </summary>
        private LibSessionLogin mSessionLogin;
        private string mDataBaseVersion;
        private bool mExitProgram;
        /// <summary>
        /// Counts failures that were allowed a retry. Over the first three failures it goes 0 → 1 →
        /// 2 → 3; a failure when it already equals kMaxRetries closes the dialog.
        /// </summary>
        private int mNumberOfRetries;
        private Label lblTitle;
        private Label lblProgramName;
        private Label lblVersion;
        private Label lblUserName;
        private TextBox txtUserName;
        private Label lblUserPassword;
        private TextBox txtUserPassword;
        private Label lblHelp;
        private Button btnOk;
        private Button btnExit;
        #endregion //Variables

        #region Constructores
        //-------------------------------------------------------------------------------------
        public LibFrmSessionLogin(QAdvDb initDb, string initProgramInitials, string initProgramVersion, string initDataBaseVersion)
        {
            // Must run first, because InitLookAndFeel writes into the labels and text boxes it
            // creates.
            InitializeComponent();
            mDb = initDb;
            mSessionLogin = new LibSessionLogin(initProgramInitials, initProgramVersion);
            mDataBaseVersion = initDataBaseVersion;
            // Starting at true means that Escape, Salir or the window's X report exit without any
            // further code.
            mExitProgram = true;
            mNumberOfRetries = 0;
            // Called last, because it reads mSessionLogin and mDataBaseVersion, which are set just
            // above.
            InitLookAndFeel();
        }
        #endregion //Constructores

        #region Windows Form Designer generated code
        //-------------------------------------------------------------------------------------
        private void InitializeComponent()
        {
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblProgramName = new System.Windows.Forms.Label();
            this.lblVersion = new System.Windows.Forms.Label();
            this.lblUserName = new System.Windows.Forms.Label();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.lblUserPassword = new System.Windows.Forms.Label();
            this.txtUserPassword = new System.Windows.Forms.TextBox();
            this.lblHelp = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnExit = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = System.Drawing.Color.SteelBlue;
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.Location = new System.Drawing.Point(0, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(392, 32);
            this.lblTitle.Text = "Ingreso al Sistema";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblProgramName
            // 
            this.lblProgramName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.lblProgramName.ForeColor = System.Drawing.Color.Navy;
            this.lblProgramName.Location = new System.Drawing.Point(16, 40);
            this.lblProgramName.Name = "lblProgramName";
            this.lblProgramName.Size = new System.Drawing.Size(360, 20);
            this.lblProgramName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblVersion
            // 
            this.lblVersion.ForeColor = System.Drawing.Color.Navy;
            this.lblVersion.Location = new System.Drawing.Point(16, 60);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(360, 16);
            this.lblVersion.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblUserName
            // 
            this.lblUserName.ForeColor = System.Drawing.Color.Navy;
            this.lblUserName.Location = new System.Drawing.Point(40, 92);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Size = new System.Drawing.Size(120, 16);
            this.lblUserName.Text = "Nombre del Usuario";
            // 
            // txtUserName
            // 
            this.txtUserName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtUserName.Location = new System.Drawing.Point(168, 90);
            this.txtUserName.MaxLength = 10;
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(160, 20);
            this.txtUserName.TabIndex = 0;
            this.txtUserName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CheckForSpecialKeys);
            // 
            // lblUserPassword
            // 
            this.lblUserPassword.ForeColor = System.Drawing.Color.Navy;
            this.lblUserPassword.Location = new System.Drawing.Point(40, 122);
            this.lblUserPassword.Name = "lblUserPassword";
            this.lblUserPassword.Size = new System.Drawing.Size(120, 16);
            this.lblUserPassword.Text = "Password";
            // 
            // txtUserPassword
            // 
            this.txtUserPassword.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtUserPassword.Location = new System.Drawing.Point(168, 120);
            this.txtUserPassword.MaxLength = 10;
            this.txtUserPassword.Name = "txtUserPassword";
            this.txtUserPassword.PasswordChar = '*';
            this.txtUserPassword.Size = new System.Drawing.Size(160, 20);
            this.txtUserPassword.TabIndex = 1;
            this.txtUserPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CheckForSpecialKeys);
            // 
            // lblHelp
            // 
            this.lblHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lblHelp.ForeColor = System.Drawing.Color.DimGray;
            this.lblHelp.Location = new System.Drawing.Point(40, 152);
            this.lblHelp.Name = "lblHelp";
            this.lblHelp.Size = new System.Drawing.Size(320, 44);
            // 
            // btnOk
            // 
            this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOk.Location = new System.Drawing.Point(104, 208);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(88, 24);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "Aceptar";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            this.btnOk.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CheckForSpecialKeys);
            // 
            // btnExit
            // 
            this.btnExit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExit.Location = new System.Drawing.Point(200, 208);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(88, 24);
            this.btnExit.TabIndex = 3;
            this.btnExit.Text = "Salir";
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            this.btnExit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CheckForSpecialKeys);
            // 
            // LibFrmSessionLogin
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(392, 248);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lblHelp);
            this.Controls.Add(this.txtUserPassword);
            this.Controls.Add(this.lblUserPassword);
            this.Controls.Add(this.txtUserName);
            this.Controls.Add(this.lblUserName);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.lblProgramName);
            this.Controls.Add(this.lblTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LibFrmSessionLogin";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Ingreso al Sistema";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion //Windows Form Designer generated code

        #region Metodos Publicos
        //-------------------------------------------------------------------------------------
        // Verdadero salvo que se haya aceptado un usuario.
        public bool GetExitProgram()
        {
            return mExitProgram;
        }
        #endregion //Metodos Publicos

        #region Metodos Privados
        //-------------------------------------------------------------------------------------
        private void InitLookAndFeel()
        {
            string vProgramName = mSessionLogin.InfoProgramName();
            lblProgramName.Text = vProgramName;
            lblVersion.Text = mSessionLogin.InfoProgramVersion();
            // The database version is appended in parentheses after the program version only when
            // a non-empty one was passed in.
            if (LibString.Len(mDataBaseVersion) > 0)
            {
                lblVersion.Text = lblVersion.Text + " (" + mDataBaseVersion + ")";
            }
            lblHelp.Text = mSessionLogin.InfoHelpEnterToProgram();
            if (TelneVan.DefGen.LibDefGen.IsDemoProgram)
            {
                lblTitle.Text = lblTitle.Text + " - D E M O";
            }
            // With an empty program name the caption keeps the text set in InitializeComponent.
            if (LibString.Len(vProgramName) > 0)
            {
                Text = "Ingreso al Sistema - " + vProgramName;
            }
            // Puts the cursor in the user name box when the dialog opens.
            ActiveControl = txtUserName;
        }
        //-------------------------------------------------------------------------------------
        private void TryLogin()
        {
            // A name that Len, with its second argument, counts as empty returns silently, so
            // Enter or F6 on a blank form uses up no retry.
            if (LibString.Len(txtUserName.Text, true) == 0)
            {
                return;
            }
            // With no connection the dialog closes at once with the exit flag set, so no user is
            // validated.
            if (mDb == null)
            {
                LibMsg.Error(this, "No hay conexión con la base de datos.", "ERROR");
                SetExitProgramAndClose(true);
                return;
            }
            LibGUserNavigator vGUserNavigator = new LibGUserNavigator();
            // The name is trimmed but the password is passed exactly as typed, so spaces in it
            // count.
            if (vGUserNavigator.IsValidUser(LibString.Trim(txtUserName.Text), txtUserPassword.Text))
            {
                SetExitProgramAndClose(false);
            }
            else if (mNumberOfRetries < kMaxRetries)
            {
                // The counter is raised before the message, so the third failure leaves it at
                // kMaxRetries and the next failure takes the else branch.
                mNumberOfRetries++;
                LibMsg.Alert(this, "No existen usuarios con estas características.", "ALERTA");
                // Both fields are cleared and focus returns to the name box, ready for the next
                // attempt.
                txtUserName.Text = "";
                txtUserPassword.Text = "";
                txtUserName.Focus();
            }
            else
            {
                LibMsg.Error(this, "Las combinaciones de Nombre y Password introducidas no son correctas.\nLa Aplicación se cerrará.", "ERROR");
                SetExitProgramAndClose(true);
            }
        }
        //-------------------------------------------------------------------------------------
        private void SetExitProgramAndClose(bool valExitProgram)
        {
            // All closes go through this method, which keeps the flag and the DialogResult in
            // agreement: true gives Cancel and false gives OK.
            mExitProgram = valExitProgram;
            DialogResult = valExitProgram ? DialogResult.Cancel : DialogResult.OK;
            Close();
        }
        #endregion //Metodos Privados

        #region Eventos
        //-------------------------------------------------------------------------------------
        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                // Any exception from validation is shown, and the dialog stays open with the flag
                // and the retry count unchanged.
                TryLogin();
            }
            catch (Exception vEx)
            {
                LibError.Show(vEx);
            }
        }
        //-------------------------------------------------------------------------------------
        private void btnExit_Click(object sender, EventArgs e)
        {
            SetExitProgramAndClose(true);
        }
        //-------------------------------------------------------------------------------------
        // Enter pasa del nombre al password y desde el password intenta el ingreso; F6 intenta el
        // ingreso desde cualquier control y Escape sale del programa.
        private void CheckForSpecialKeys(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        e.Handled = true;
                        SetExitProgramAndClose(true);
                        break;
                    case Keys.F6:
                        e.Handled = true;
                        TryLogin();
                        break;
                    case Keys.Return:
                        // Enter on the buttons falls through to break without being handled, so
                        // the button itself receives the key.
                        if (sender == txtUserName)
                        {
                            e.Handled = true;
                            // SuppressKeyPress keeps the Enter key from reaching the text box once
                            // focus has moved or the login has been tried.
                            e.SuppressKeyPress = true;
                            txtUserPassword.Focus();
                        }
                        else if (sender == txtUserPassword)
                        {
                            e.Handled = true;
                            e.SuppressKeyPress = true;
                            TryLogin();
                        }
                        break;
                }
            }
            catch (Exception vEx)
            {
                LibError.Show(vEx);
            }
        }
        #endregion //Eventos
    }
}
