/*
 * Password prompt that LibFrmGUserInput shows when a new user is stored. The user types the
 * password twice; Continuar (F6) accepts it only when it is not blank, is not the reserved "JEFE"
 * and both entries match, and then Password holds it. Cancelar, Escape or the window's X leave
 * Password empty, which the user navigator then refuses as a missing password.
 * Plain code-built form (no resources).
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TelneVan.Base;

namespace TelneVan.CommonModules
{
    /// <summary>
    /// Collects a password through two masked fields and exposes it through the read-only Password
    /// once it has passed validation. Continuar, F6 and Return in the confirmation field all go
    /// through AcceptPasswordAndClose. That method calls IsValidPassword and then either stores the
    /// text and closes, or clears both fields so the user can try again. Every cancel path resets
    /// mPassword to empty before closing. The caller reads Password after the dialog closes. One
    /// key handler is attached to all four input controls, so the same keys work from each of them.
    /// </summary>
    public class LibFrmGUserRequestPwd : System.Windows.Forms.Form
    {
        #region Variables
        //-------------------------------------------------------------------------------------
        private const string kPasswordJefe = "JEFE";
        /// <summary>
        /// Stays empty from construction until a validated entry is stored, so Password is never
        /// null and is non-empty only after acceptance.
        /// </summary>
        private string mPassword;
        private Label lblUserPassword;
        private TextBox txtUserPassword;
        private Label lblVerifyUserPassword;
        private TextBox txtVerifyUserPassword;
        private Button btnContinue;
        private Button btnCancel;
        #endregion //Variables

        #region Constructores
        //-------------------------------------------------------------------------------------
        public LibFrmGUserRequestPwd()
        {
            InitializeComponent();
            mPassword = "";
            // Puts the cursor in the first password field when the dialog opens.
            ActiveControl = txtUserPassword;
        }
        #endregion //Constructores

        #region Propiedades
        //-------------------------------------------------------------------------------------
        public string Password
        {
            get { return mPassword; }
        }
        #endregion //Propiedades

        #region Windows Form Designer generated code
        //-------------------------------------------------------------------------------------
        private void InitializeComponent()
        {
            this.lblUserPassword = new System.Windows.Forms.Label();
            this.txtUserPassword = new System.Windows.Forms.TextBox();
            this.lblVerifyUserPassword = new System.Windows.Forms.Label();
            this.txtVerifyUserPassword = new System.Windows.Forms.TextBox();
            this.btnContinue = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblUserPassword
            // 
            this.lblUserPassword.ForeColor = System.Drawing.Color.Navy;
            this.lblUserPassword.Location = new System.Drawing.Point(16, 18);
            this.lblUserPassword.Name = "lblUserPassword";
            this.lblUserPassword.Size = new System.Drawing.Size(128, 16);
            this.lblUserPassword.Text = "Password";
            // 
            // txtUserPassword
            // 
            this.txtUserPassword.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtUserPassword.Location = new System.Drawing.Point(152, 16);
            this.txtUserPassword.MaxLength = 10;
            this.txtUserPassword.Name = "txtUserPassword";
            this.txtUserPassword.PasswordChar = '*';
            this.txtUserPassword.Size = new System.Drawing.Size(136, 20);
            this.txtUserPassword.TabIndex = 0;
            this.txtUserPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CheckForSpecialKeys);
            // 
            // lblVerifyUserPassword
            // 
            this.lblVerifyUserPassword.ForeColor = System.Drawing.Color.Navy;
            this.lblVerifyUserPassword.Location = new System.Drawing.Point(16, 50);
            this.lblVerifyUserPassword.Name = "lblVerifyUserPassword";
            this.lblVerifyUserPassword.Size = new System.Drawing.Size(128, 16);
            this.lblVerifyUserPassword.Text = "Confirmar Password";
            // 
            // txtVerifyUserPassword
            // 
            this.txtVerifyUserPassword.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtVerifyUserPassword.Location = new System.Drawing.Point(152, 48);
            this.txtVerifyUserPassword.MaxLength = 10;
            this.txtVerifyUserPassword.Name = "txtVerifyUserPassword";
            this.txtVerifyUserPassword.PasswordChar = '*';
            this.txtVerifyUserPassword.Size = new System.Drawing.Size(136, 20);
            this.txtVerifyUserPassword.TabIndex = 1;
            this.txtVerifyUserPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CheckForSpecialKeys);
            // 
            // btnContinue
            // 
            this.btnContinue.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnContinue.Location = new System.Drawing.Point(72, 88);
            this.btnContinue.Name = "btnContinue";
            this.btnContinue.Size = new System.Drawing.Size(104, 24);
            this.btnContinue.TabIndex = 2;
            this.btnContinue.Text = "Continuar (F6)";
            this.btnContinue.Click += new System.EventHandler(this.btnContinue_Click);
            this.btnContinue.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CheckForSpecialKeys);
            // 
            // btnCancel
            // 
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.Location = new System.Drawing.Point(184, 88);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(104, 24);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancelar (Esc)";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.btnCancel.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CheckForSpecialKeys);
            // 
            // LibFrmGUserRequestPwd
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(304, 128);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnContinue);
            this.Controls.Add(this.txtVerifyUserPassword);
            this.Controls.Add(this.lblVerifyUserPassword);
            this.Controls.Add(this.txtUserPassword);
            this.Controls.Add(this.lblUserPassword);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LibFrmGUserRequestPwd";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Solicitud de Password";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion //Windows Form Designer generated code

        #region Metodos Privados
        //-------------------------------------------------------------------------------------
        private bool IsValidPassword()
        {
            bool vResult = false;
            // The checks run in order and stop at the first failure, so the user sees only one
            // message. The reserved-word check looks only at the first field.
            if (LibString.Len(txtUserPassword.Text, true) == 0)
            {
                LibMsg.Alert(this, "El password no puede estar en blanco.", Text);
            }
            else if (LibString.S1IsEqualToS2(txtUserPassword.Text, kPasswordJefe))
            {
                LibMsg.Warning(this, "El password introducido no es válido." + LibString.CRLF() + "Debe introducir un password diferente a 'JEFE'.");
            }
            else if (LibString.Trim(txtUserPassword.Text) != LibString.Trim(txtVerifyUserPassword.Text))
            {
                LibMsg.Alert(this, "El valor introducido para confirmar no coincide con el password proporcionado.", Text);
            }
            else
            {
                vResult = true;
            }
            return vResult;
        }
        //-------------------------------------------------------------------------------------
        private void AcceptPasswordAndClose()
        {
            if (IsValidPassword())
            {
                mPassword = txtUserPassword.Text;
                Close();
            }
            else
            {
                // After any rejection both fields are cleared, so the user must retype the pair,
                // starting again in the first field.
                txtUserPassword.Text = "";
                txtVerifyUserPassword.Text = "";
                txtUserPassword.Focus();
            }
        }
        #endregion //Metodos Privados

        #region Eventos
        //-------------------------------------------------------------------------------------
        private void btnContinue_Click(object sender, EventArgs e)
        {
            // Exceptions raised during validation or by the message boxes are shown through
            // LibError instead of leaving the click handler.
            try
            {
                AcceptPasswordAndClose();
            }
            catch (Exception vEx)
            {
                LibError.Show(vEx);
            }
        }
        //-------------------------------------------------------------------------------------
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Keeps Password empty so the caller sees that no password was given.
            mPassword = "";
            Close();
        }
        //-------------------------------------------------------------------------------------
        private void CheckForSpecialKeys(object sender, KeyEventArgs e)
        {
            try
            {
                // This handler is attached to both text boxes and both buttons, so Escape and F6
                // behave the same whichever control has focus.
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        e.Handled = true;
                        mPassword = "";
                        Close();
                        break;
                    case Keys.F6:
                        e.Handled = true;
                        AcceptPasswordAndClose();
                        break;
                    case Keys.Return:
                        // Return is handled only in the text boxes. On a button it is left to the
                        // button's own handling.
                        if (sender is TextBox)
                        {
                            e.Handled = true;
                            // SuppressKeyPress stops the Return from also reaching the text box as
                            // a keystroke.
                            e.SuppressKeyPress = true;
                            if (sender == txtVerifyUserPassword)
                            {
                                AcceptPasswordAndClose();
                            }
                            else
                            {
                                // Return in the first field only moves focus on to the
                                // confirmation field.
                                txtVerifyUserPassword.Focus();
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
