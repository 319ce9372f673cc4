/*
 * Support-key dialog of LibUtil.AllowProcessThroughSutKey. It tells the user which process needs
 * the key and shows a random four-digit serial to read out to support by phone; support answers
 * with a key. Continuar checks the typed key against the serial with the numeric scrambling of
 * LibProNum (DesEncriptaSoloNumerico with seed 7 must give back the serial). AllowRequest is true
 * only after a matching key; Cancelar, Escape or the window's X leave it false.
 * Plain code-built form (no resources).
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TelneVan.Base;
using TelneVan.DefGen;

namespace TelneVan.Protection
{
    /// <summary>
    /// Builds its controls in code, picks a serial once in the constructor and shows it with the
    /// process name and support phone before focusing the key box. A click on Continuar, F6 on any
    /// control, or Enter in the key box all lead to the same check, which compares the trimmed key
    /// against that serial. The check sets the flag that the caller reads through AllowRequest once
    /// the dialog has closed. A wrong key keeps the dialog open with the same serial, so the user
    /// can try again without calling support a second time.
    /// </summary>
    public class LibFrmValidateKey : System.Windows.Forms.Form
    {
        #region Variables
        //-------------------------------------------------------------------------------------
        private const int kKeySeed = 7;
        private string mProcessRequest;
        private string mCountry;
        private string mRandomSerial;
        private bool mAllowRequest;
        private Label lblInformation;
        private Label lblTitSerial;
        private Label lblSerial;
        private Label lblKey;
        private TextBox txtKey;
        private Button btnContinue;
        private Button btnCancel;
        #endregion //Variables

        #region Constructores
        //-------------------------------------------------------------------------------------
        public LibFrmValidateKey(string initProcessRequest, string initCountry)
        {
            // The controls must exist before InitLookAndFeel writes their Text and focus, so this
            // call has to come first.
            InitializeComponent();
            mProcessRequest = initProcessRequest;
            mCountry = initCountry;
            mAllowRequest = false;
            // The serial is kept as a string because KeyIsValid compares strings; it is set only
            // here, so it stays the same across failed attempts.
            mRandomSerial = LibConvert.ToStr(LibMath.GenerateIntRandomNumberInRange(1000, 9999));
            InitLookAndFeel();
        }
        #endregion //Constructores

        #region Propiedades
        //-------------------------------------------------------------------------------------
        public bool AllowRequest
        {
            get { return mAllowRequest; }
        }
        #endregion //Propiedades

        #region Windows Form Designer generated code
        //-------------------------------------------------------------------------------------
        private void InitializeComponent()
        {
            this.lblInformation = new System.Windows.Forms.Label();
            this.lblTitSerial = new System.Windows.Forms.Label();
            this.lblSerial = new System.Windows.Forms.Label();
            this.lblKey = new System.Windows.Forms.Label();
            this.txtKey = new System.Windows.Forms.TextBox();
            this.btnContinue = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblInformation
            // 
            this.lblInformation.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.lblInformation.Location = new System.Drawing.Point(16, 12);
            this.lblInformation.Name = "lblInformation";
            this.lblInformation.Size = new System.Drawing.Size(400, 56);
            // 
            // lblTitSerial
            // 
            this.lblTitSerial.ForeColor = System.Drawing.Color.Navy;
            this.lblTitSerial.Location = new System.Drawing.Point(16, 80);
            this.lblTitSerial.Name = "lblTitSerial";
            this.lblTitSerial.Size = new System.Drawing.Size(96, 20);
            this.lblTitSerial.Text = "Serial";
            this.lblTitSerial.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblSerial
            // 
            this.lblSerial.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblSerial.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold);
            this.lblSerial.Location = new System.Drawing.Point(120, 78);
            this.lblSerial.Name = "lblSerial";
            this.lblSerial.Size = new System.Drawing.Size(120, 24);
            this.lblSerial.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblKey
            // 
            this.lblKey.ForeColor = System.Drawing.Color.Navy;
            this.lblKey.Location = new System.Drawing.Point(16, 114);
            this.lblKey.Name = "lblKey";
            this.lblKey.Size = new System.Drawing.Size(96, 20);
            this.lblKey.Text = "Clave";
            this.lblKey.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtKey
            // 
            this.txtKey.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtKey.Location = new System.Drawing.Point(120, 114);
            this.txtKey.MaxLength = 20;
            this.txtKey.Name = "txtKey";
            this.txtKey.Size = new System.Drawing.Size(120, 20);
            this.txtKey.TabIndex = 0;
            this.txtKey.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CheckForSpecialKeys);
            // 
            // btnContinue
            // 
            this.btnContinue.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnContinue.Location = new System.Drawing.Point(200, 152);
            this.btnContinue.Name = "btnContinue";
            this.btnContinue.Size = new System.Drawing.Size(104, 24);
            this.btnContinue.TabIndex = 1;
            this.btnContinue.Text = "Continuar (F6)";
            this.btnContinue.Click += new System.EventHandler(this.btnContinue_Click);
            this.btnContinue.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CheckForSpecialKeys);
            // 
            // btnCancel
            // 
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.Location = new System.Drawing.Point(312, 152);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(104, 24);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancelar (Esc)";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.btnCancel.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CheckForSpecialKeys);
            // 
            // LibFrmValidateKey
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(432, 192);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnContinue);
            this.Controls.Add(this.txtKey);
            this.Controls.Add(this.lblKey);
            this.Controls.Add(this.lblSerial);
            this.Controls.Add(this.lblTitSerial);
            this.Controls.Add(this.lblInformation);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LibFrmValidateKey";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Validar Clave Especial";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion //Windows Form Designer generated code

        #region Metodos Privados
        //-------------------------------------------------------------------------------------
        private void InitLookAndFeel()
        {
            lblInformation.Text = "Usted acaba de solicitar la ejecución de \"" + mProcessRequest + "\"." + LibString.CRLF() +
                                  "Llame a " + LibDefGen.CyretraName() + " al " + LibDefGen.CyretraPhoneNumber(mCountry) +
                                  " e indique el serial que aparece en la pantalla.";
            lblSerial.Text = mRandomSerial;
            ActiveControl = txtKey;
        }
        //-------------------------------------------------------------------------------------
        private bool KeyIsValid(string valSerial, string valKey)
        {
            LibProNum vHelper = new LibProNum();
            // A match needs exact string equality with the decoded key: for serial "4821", the key
            // is accepted only if decoding with seed 7 gives "4821".
            return vHelper.DesEncriptaSoloNumerico(valKey, kKeySeed) == valSerial;
        }
        //-------------------------------------------------------------------------------------
        private void ValidateKeyAndClose()
        {
            // When the length check gives zero, the method returns without a message, the dialog
            // stays open and AllowRequest keeps its value.
            if (LibString.Len(txtKey.Text, true) == 0)
            {
                return;
            }
            // Trimming the key first means spaces typed around it do not cause a rejection.
            if (KeyIsValid(mRandomSerial, LibString.Trim(txtKey.Text)))
            {
                // The flag is set before Close so that the caller sees true when the modal dialog
                // returns.
                mAllowRequest = true;
                Close();
            }
            else
            {
                LibMsg.Error(this, "Clave incorrecta", "Validación");
                // Clearing the box and refocusing it lets the user type the key again for the same
                // serial.
                txtKey.Text = "";
                txtKey.Focus();
            }
        }
        #endregion //Metodos Privados

        #region Eventos
        //-------------------------------------------------------------------------------------
        private void btnContinue_Click(object sender, EventArgs e)
        {
            // Any exception from the check is reported here instead of escaping the click event,
            // and the dialog stays open.
            try
            {
                ValidateKeyAndClose();
            }
            catch (Exception vEx)
            {
                LibError.Show(vEx);
            }
        }
        //-------------------------------------------------------------------------------------
        private void btnCancel_Click(object sender, EventArgs e)
        {
            mAllowRequest = false;
            Close();
        }
        //-------------------------------------------------------------------------------------
        private void CheckForSpecialKeys(object sender, KeyEventArgs e)
        {
            try
            {
                // The text box and both buttons share this handler, so Escape and F6 work
                // whichever control has focus.
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        e.Handled = true;
                        mAllowRequest = false;
                        Close();
                        break;
                    case Keys.F6:
                        e.Handled = true;
                        ValidateKeyAndClose();
                        break;
                    case Keys.Return:
                        // Enter acts only in the key box; on a button it is left to the button
                        // itself.
                        if (sender == txtKey)
                        {
                            e.Handled = true;
                            // Suppressing the key press keeps the Enter from going on to the text
                            // box after the check has run.
                            e.SuppressKeyPress = true;
                            ValidateKeyAndClose();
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
