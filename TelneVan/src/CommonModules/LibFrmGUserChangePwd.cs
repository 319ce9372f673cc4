/*
 * Password dialog of the "Seguridad" menu (LibMenuSecurity). It works in one of two modes, chosen
 * before ShowDialog:
 *  - InitLookAndFeelForChangePwd: the current user changes his own password; the current password
 *    must match the one of the session (LibCurrentUser).
 *  - InitLookAndFeelForReasignPwd: a new password is given to the user typed in the name box,
 *    which must exist in the user table.
 * In both the new password is typed twice and must not be blank, must differ from the current one
 * (own change), may be "JEFE" only for user JEFE, and must be accepted by
 * LibGUserNavigator.NewPasswordIsValid. It is then stored with ChangeUserPassword, and the session
 * copy is updated when the changed user is the current one.
 * Plain code-built form (no resources).
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TelneVan.Base;

namespace TelneVan.CommonModules
{
    /// <summary>
    /// The form is modal, and every control sends its KeyDown to CheckForSpecialKeys, so the
    /// shortcuts work from any field.
    /// </summary>
    public class LibFrmGUserChangePwd : System.Windows.Forms.Form
    {
        #region Variables
        //-------------------------------------------------------------------------------------
        private const string kUserJefe = "JEFE";
        /// <summary>
        /// Set only by the two InitLookAndFeel methods. IsValidInput reads it to decide whether the
        /// user must exist in the table or the current password must match the session.
        /// </summary>
        private bool mIsChangeOfOwnPassword;
        private Label lblUserName;
        private TextBox txtUserName;
        private Label lblCurrentPassword;
        private TextBox txtCurrentPassword;
        private Label lblNewPassword;
        private TextBox txtNewPassword;
        private Label lblVerifyPassword;
        private TextBox txtVerifyPassword;
        private Button btnContinue;
        private Button btnCancel;
        #endregion //Variables

        #region Constructores
        //-------------------------------------------------------------------------------------
        public LibFrmGUserChangePwd()
        {
            InitializeComponent();
            // The form starts in own-change mode, so a dialog shown without a further Init call
            // behaves as a change of the current user's own password.
            InitLookAndFeelForChangePwd();
        }
        #endregion //Constructores

        #region Windows Form Designer generated code
        //-------------------------------------------------------------------------------------
        private void InitializeComponent()
        {
            this.lblUserName = new System.Windows.Forms.Label();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.lblCurrentPassword = new System.Windows.Forms.Label();
            this.txtCurrentPassword = new System.Windows.Forms.TextBox();
            this.lblNewPassword = new System.Windows.Forms.Label();
            this.txtNewPassword = new System.Windows.Forms.TextBox();
            this.lblVerifyPassword = new System.Windows.Forms.Label();
            this.txtVerifyPassword = new System.Windows.Forms.TextBox();
            this.btnContinue = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblUserName
            // 
            this.lblUserName.ForeColor = System.Drawing.Color.Navy;
            this.lblUserName.Location = new System.Drawing.Point(16, 18);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Size = new System.Drawing.Size(128, 16);
            this.lblUserName.Text = "Usuario";
            // 
            // txtUserName
            // 
            this.txtUserName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtUserName.Location = new System.Drawing.Point(152, 16);
            this.txtUserName.MaxLength = 10;
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(136, 20);
            this.txtUserName.TabIndex = 0;
            this.txtUserName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CheckForSpecialKeys);
            // 
            // lblCurrentPassword
            // 
            this.lblCurrentPassword.ForeColor = System.Drawing.Color.Navy;
            this.lblCurrentPassword.Location = new System.Drawing.Point(16, 50);
            this.lblCurrentPassword.Name = "lblCurrentPassword";
            this.lblCurrentPassword.Size = new System.Drawing.Size(128, 16);
            this.lblCurrentPassword.Text = "Password Actual";
            // 
            // txtCurrentPassword
            // 
            this.txtCurrentPassword.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtCurrentPassword.Location = new System.Drawing.Point(152, 48);
            this.txtCurrentPassword.MaxLength = 10;
            this.txtCurrentPassword.Name = "txtCurrentPassword";
            this.txtCurrentPassword.PasswordChar = '*';
            this.txtCurrentPassword.Size = new System.Drawing.Size(136, 20);
            this.txtCurrentPassword.TabIndex = 1;
            this.txtCurrentPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CheckForSpecialKeys);
            // 
            // lblNewPassword
            // 
            this.lblNewPassword.ForeColor = System.Drawing.Color.Navy;
            this.lblNewPassword.Location = new System.Drawing.Point(16, 82);
            this.lblNewPassword.Name = "lblNewPassword";
            this.lblNewPassword.Size = new System.Drawing.Size(128, 16);
            this.lblNewPassword.Text = "Nuevo Password";
            // 
            // txtNewPassword
            // 
            this.txtNewPassword.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtNewPassword.Location = new System.Drawing.Point(152, 80);
            this.txtNewPassword.MaxLength = 10;
            this.txtNewPassword.Name = "txtNewPassword";
            this.txtNewPassword.PasswordChar = '*';
            this.txtNewPassword.Size = new System.Drawing.Size(136, 20);
            this.txtNewPassword.TabIndex = 2;
            this.txtNewPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CheckForSpecialKeys);
            // 
            // lblVerifyPassword
            // 
            this.lblVerifyPassword.ForeColor = System.Drawing.Color.Navy;
            this.lblVerifyPassword.Location = new System.Drawing.Point(16, 114);
            this.lblVerifyPassword.Name = "lblVerifyPassword";
            this.lblVerifyPassword.Size = new System.Drawing.Size(128, 16);
            this.lblVerifyPassword.Text = "Confirmar Password";
            // 
            // txtVerifyPassword
            // 
            this.txtVerifyPassword.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtVerifyPassword.Location = new System.Drawing.Point(152, 112);
            this.txtVerifyPassword.MaxLength = 10;
            this.txtVerifyPassword.Name = "txtVerifyPassword";
            this.txtVerifyPassword.PasswordChar = '*';
            this.txtVerifyPassword.Size = new System.Drawing.Size(136, 20);
            this.txtVerifyPassword.TabIndex = 3;
            this.txtVerifyPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CheckForSpecialKeys);
            // 
            // btnContinue
            // 
            this.btnContinue.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnContinue.Location = new System.Drawing.Point(72, 152);
            this.btnContinue.Name = "btnContinue";
            this.btnContinue.Size = new System.Drawing.Size(104, 24);
            this.btnContinue.TabIndex = 4;
            this.btnContinue.Text = "Continuar (F6)";
            this.btnContinue.Click += new System.EventHandler(this.btnContinue_Click);
            this.btnContinue.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CheckForSpecialKeys);
            // 
            // btnCancel
            // 
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.Location = new System.Drawing.Point(184, 152);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(104, 24);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancelar (Esc)";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.btnCancel.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CheckForSpecialKeys);
            // 
            // LibFrmGUserChangePwd
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(304, 192);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnContinue);
            this.Controls.Add(this.txtVerifyPassword);
            this.Controls.Add(this.lblVerifyPassword);
            this.Controls.Add(this.txtNewPassword);
            this.Controls.Add(this.lblNewPassword);
            this.Controls.Add(this.txtCurrentPassword);
            this.Controls.Add(this.lblCurrentPassword);
            this.Controls.Add(this.txtUserName);
            this.Controls.Add(this.lblUserName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LibFrmGUserChangePwd";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Cambiar Password";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion //Windows Form Designer generated code

        #region Metodos Publicos
        //-------------------------------------------------------------------------------------
        // El usuario actual cambia su propio password.
        public void InitLookAndFeelForChangePwd()
        {
            mIsChangeOfOwnPassword = true;
            Text = "Cambiar Password";
            // The name box is filled from the session and locked, so ChangePasswordAndClose always
            // acts on the logged-in user in this mode.
            txtUserName.Text = LibCurrentUser.UserName;
            txtUserName.ReadOnly = true;
            txtUserName.TabStop = false;
            lblCurrentPassword.Visible = true;
            txtCurrentPassword.Visible = true;
            // A top of 80 puts the new-password rows below the current-password row, with the
            // buttons at 152 and a client height of 192, which matches the designer layout.
            LayOutPasswordRows(80);
            ClearPasswords();
            ActiveControl = txtCurrentPassword;
        }
        //-------------------------------------------------------------------------------------
        // Se asigna un nuevo password al usuario que se indique.
        public void InitLookAndFeelForReasignPwd()
        {
            mIsChangeOfOwnPassword = false;
            Text = "Reiniciar Password";
            txtUserName.Text = "";
            txtUserName.ReadOnly = false;
            txtUserName.TabStop = true;
            lblCurrentPassword.Visible = false;
            txtCurrentPassword.Visible = false;
            // A top of 48 moves the rows up into the place of the hidden current-password row: the
            // buttons go to 120 and the height to 160.
            LayOutPasswordRows(48);
            ClearPasswords();
            ActiveControl = txtUserName;
        }
        #endregion //Metodos Publicos

        #region Metodos Privados
        //-------------------------------------------------------------------------------------
        // Coloca las filas del nuevo password a partir de valTop (debajo del password actual
        // cuando éste se pide) y los botones debajo de ellas.
        private void LayOutPasswordRows(int valTop)
        {
            lblNewPassword.Top = valTop + 2;
            txtNewPassword.Top = valTop;
            lblVerifyPassword.Top = valTop + 34;
            txtVerifyPassword.Top = valTop + 32;
            btnContinue.Top = valTop + 72;
            btnCancel.Top = valTop + 72;
            // Only the height changes, as valTop + 112, so the buttons keep 16 pixels below them.
            ClientSize = new Size(ClientSize.Width, valTop + 112);
        }
        //-------------------------------------------------------------------------------------
        private void ClearPasswords()
        {
            // The current-password box is also cleared, so text typed before a mode switch does
            // not carry over.
            txtCurrentPassword.Text = "";
            txtNewPassword.Text = "";
            txtVerifyPassword.Text = "";
        }
        //-------------------------------------------------------------------------------------
        private bool IsValidInput(LibGUserNavigator refGUserNavigator, string valUserName)
        {
            bool vResult = false;
            string vNewPassword = txtNewPassword.Text;
            // The caller has already trimmed the name. This catches an empty box, which is only
            // possible in reassign mode.
            if (LibString.Len(valUserName, true) == 0)
            {
                LibMsg.Alert(this, "Debe indicar el usuario.", Text);
            }
            else if (!mIsChangeOfOwnPassword && !refGUserNavigator.SearchByUserName(valUserName, false))
            {
                LibMsg.Alert(this, "No existe el usuario '" + valUserName + "'.", Text);
            }
            else if (mIsChangeOfOwnPassword && !LibString.S1IsEqualToS2(txtCurrentPassword.Text, LibCurrentUser.UserPassword))
            {
                LibMsg.Error(this, "El password que introdujo es incorrecto.", Text);
            }
            else if (LibString.Len(vNewPassword, true) == 0)
            {
                LibMsg.Alert(this, "El password no puede estar en blanco.", Text);
            }
            else if (mIsChangeOfOwnPassword && LibString.S1IsEqualToS2(vNewPassword, txtCurrentPassword.Text))
            {
                LibMsg.Warning(this, "Debe introducir un password distinto al actual.");
            }
            else if (!LibString.S1IsEqualToS2(valUserName, kUserJefe) && LibString.S1IsEqualToS2(vNewPassword, kUserJefe))
            {
                LibMsg.Warning(this, "El password introducido no es válido." + LibString.CRLF() + "Debe introducir un password diferente a 'JEFE'.");
            }
            else if (vNewPassword != LibString.Trim(txtVerifyPassword.Text))
            {
                LibMsg.Alert(this, "El valor introducido para confirmar no coincide con el password proporcionado.", Text);
            }
            else if (!refGUserNavigator.NewPasswordIsValid(vNewPassword))
            {
                LibMsg.Warning(this, "El password introducido no es válido." + LibString.CRLF() + "Debe introducir un password diferente.");
            }
            else
            {
                vResult = true;
            }
            // The checks run in order, and only the first failure is reported, with one message.
            return vResult;
        }
        //-------------------------------------------------------------------------------------
        private void ChangePasswordAndClose()
        {
            // One navigator is created for each attempt and shared with IsValidInput, so the
            // lookup of the user and the change run on the same instance.
            LibGUserNavigator vGUserNavigator = new LibGUserNavigator();
            string vUserName = LibString.Trim(txtUserName.Text);
            if (IsValidInput(vGUserNavigator, vUserName))
            {
                // The password is stored as typed, without trimming.
                vGUserNavigator.ChangeUserPassword(vUserName, txtNewPassword.Text);
                // Updating the session copy keeps later own-change checks in line with the stored
                // password, including when an administrator reassigns his own name.
                if (LibString.S1IsEqualToS2(vUserName, LibCurrentUser.UserName))
                {
                    LibCurrentUser.UserPassword = txtNewPassword.Text;
                }
                LibMsg.Information(this, "El password del usuario '" + vUserName + "' fue cambiado con éxito.", Text);
                // The dialog closes only after a successful change.
                Close();
            }
            else
            {
                // On failure only the new password and its confirmation are cleared. The user name
                // and the current password stay for another try.
                txtNewPassword.Text = "";
                txtVerifyPassword.Text = "";
            }
        }
        #endregion //Metodos Privados

        #region Eventos
        //-------------------------------------------------------------------------------------
        private void btnContinue_Click(object sender, EventArgs e)
        {
            try
            {
                // Any exception is shown through LibError.Show, and the dialog stays open.
                ChangePasswordAndClose();
            }
            catch (Exception vEx)
            {
                LibError.Show(vEx);
            }
        }
        //-------------------------------------------------------------------------------------
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
        //-------------------------------------------------------------------------------------
        private void CheckForSpecialKeys(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        e.Handled = true;
                        Close();
                        break;
                    case Keys.F6:
                        e.Handled = true;
                        // F6 does the same as the Continue button, from any control.
                        ChangePasswordAndClose();
                        break;
                    // Return is taken over only in text boxes. On buttons it keeps its default
                    // behaviour, which is a click.
                    case Keys.Return:
                        if (sender is TextBox)
                        {
                            e.Handled = true;
                            // SuppressKeyPress stops the Return key from also reaching the text
                            // box as a key press.
                            e.SuppressKeyPress = true;
                            if (sender == txtVerifyPassword)
                            {
                                ChangePasswordAndClose();
                            }
                            else
                            {
                                // Focus moves forward along the tab order, skipping controls that
                                // cannot take focus and wrapping at the end. This skips the locked
                                // name box in own-change mode and the hidden current-password box
                                // in reassign mode.
                                SelectNextControl((Control)sender, true, true, true, true);
                            }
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
