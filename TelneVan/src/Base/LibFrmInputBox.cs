/*
 * Modal one-line text prompt of LibMsg.InputBox. InitLookAndFeelAndShow shows the question and
 * waits; afterwards InputText holds the typed text and CancelPressed tells whether the user left
 * with Cancelar, Escape or the window's X (then InputText is empty).
 * Plain code-built form (no resources).
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TelneVan.Base
{
    /// <summary>
    /// The result lives in two fields that InitLookAndFeelAndShow resets before every showing and
    /// that only the two button handlers change, so one instance can be reused for several prompts.
    /// Aceptar, which is also the AcceptButton and so fires on Enter, is the only path that copies
    /// the typed text and clears the cancel flag. Closing with the window's X runs no handler at
    /// all, so the reset values "" and true remain and the caller reads a cancel. Returning early
    /// while LibRM.PendingRequest is set leaves those same values.
    /// </summary>
    public class LibFrmInputBox : System.Windows.Forms.Form
    {
        #region Variables
        //-------------------------------------------------------------------------------------
        private string mInputText;
        /// <summary>
        /// Starts true so that any exit that does not pass through btnOk_Click reads as a cancel.
        /// </summary>
        private bool mCancelPressed;
        private Label lblMessage;
        private TextBox txtInput;
        private Button btnOk;
        private Button btnCancel;
        #endregion //Variables

        #region Constructores
        //-------------------------------------------------------------------------------------
        public LibFrmInputBox()
        {
            InitializeComponent();
            mInputText = "";
            mCancelPressed = true;
        }
        #endregion //Constructores

        #region Propiedades
        //-------------------------------------------------------------------------------------
        public string InputText
        {
            get { return mInputText; }
        }
        //-------------------------------------------------------------------------------------
        public bool CancelPressed
        {
            get { return mCancelPressed; }
        }
        #endregion //Propiedades

        #region Windows Form Designer generated code
        //-------------------------------------------------------------------------------------
        private void InitializeComponent()
        {
            this.lblMessage = new System.Windows.Forms.Label();
            this.txtInput = new System.Windows.Forms.TextBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.ForeColor = System.Drawing.Color.Navy;
            this.lblMessage.Location = new System.Drawing.Point(16, 12);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(368, 48);
            this.lblMessage.Text = "lblMessage";
            // 
            // txtInput
            // 
            this.txtInput.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtInput.Location = new System.Drawing.Point(16, 64);
            this.txtInput.Name = "txtInput";
            this.txtInput.Size = new System.Drawing.Size(368, 20);
            this.txtInput.TabIndex = 0;
            // 
            // btnOk
            // 
            this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOk.Location = new System.Drawing.Point(200, 100);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(88, 24);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "Aceptar";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.Location = new System.Drawing.Point(296, 100);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 24);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancelar";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // LibFrmInputBox
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(400, 136);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.txtInput);
            this.Controls.Add(this.lblMessage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LibFrmInputBox";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "LibFrmInputBox";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion //Windows Form Designer generated code

        #region Metodos Publicos
        //-------------------------------------------------------------------------------------
        public void InitLookAndFeelAndShow(IWin32Window refOwner, string valTitle, string valMessage)
        {
            // Reset here and not only in the constructor, so a reused instance never reports the
            // answer to an earlier prompt.
            mInputText = "";
            mCancelPressed = true;
            if (LibString.Len(valTitle) == 0)
            {
                valTitle = LibMsg.DefaultTitle;
            }
            Text = valTitle;
            lblMessage.Text = valMessage;
            txtInput.Text = "";
            // Gives the text box the focus when the dialog opens, so the user can type at once.
            ActiveControl = txtInput;
            // The method returns before showing, so the caller gets "" and CancelPressed true, the
            // same as a cancel.
            if (LibRM.PendingRequest)
            {
                return;
            }
            if (refOwner != null)
            {
                // Centres over the owner window instead of the screen position set by
                // InitializeComponent.
                StartPosition = FormStartPosition.CenterParent;
                ShowDialog(refOwner);
            }
            else
            {
                ShowDialog();
            }
        }
        #endregion //Metodos Publicos

        #region Eventos
        //-------------------------------------------------------------------------------------
        private void btnOk_Click(object sender, EventArgs e)
        {
            // The text is read only here, when the dialog closes through Aceptar or Enter.
            mInputText = txtInput.Text;
            mCancelPressed = false;
            Close();
        }
        //-------------------------------------------------------------------------------------
        private void btnCancel_Click(object sender, EventArgs e)
        {
            mInputText = "";
            mCancelPressed = true;
            Close();
        }
        #endregion //Eventos
    }
}
