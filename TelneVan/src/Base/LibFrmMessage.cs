/*
 * Modal message dialog of LibMsg: a coloured band with the process title, the message text and
 * one button per option given by the caller. The four InitLookAndFeel*AndShow methods differ only
 * in the look (band colour, background, bold text, default button) and all show the dialog at
 * once. PressedResult then holds the text of the pressed option exactly as the caller passed it,
 * or "None" when the dialog was closed without pressing one (Escape or the window's X).
 * While LibRM.PendingRequest is set (Windows is ending the session) the dialog is not shown and
 * PressedResult stays "None".
 * Plain code-built form (no resources).
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TelneVan.Base
{
    /// <summary>
    /// Every public entry point runs InitLookAndFeel, which resets the result, fills the band and
    /// the text, rebuilds the buttons and resizes the window through FitMessageHeight, and then
    /// hands over to ShowMessage to open it modally. Each option button carries its caption in Tag,
    /// and btnOption_Click copies that into mPressedResult, which is the only place a real choice
    /// is recorded. Escape is caught in the form's KeyDown because KeyPreview is on and the form
    /// has no CancelButton, while the window's X runs no handler, so the reset "None" remains.
    /// Since the buttons, size and result are rebuilt on each call, an instance can be shown again.
    /// </summary>
    public class LibFrmMessage : System.Windows.Forms.Form
    {
        #region Variables
        //-------------------------------------------------------------------------------------
        private const string kNoneResult = "None";
        /// <summary>
        /// Drives the whole layout: the text box is 440 wide, the button panel 456, and the band
        /// and the client area 472.
        /// </summary>
        private const int kMessageWidth = 440;
        private string mPressedResult;
        private Label lblProcessTitle;
        private TextBox txtMessage;
        private FlowLayoutPanel pnlButtons;
        #endregion //Variables

        #region Constructores
        //-------------------------------------------------------------------------------------
        public LibFrmMessage()
        {
            InitializeComponent();
            // Set here as well so PressedResult reads "None" even on an instance that was never
            // shown.
            mPressedResult = kNoneResult;
        }
        #endregion //Constructores

        #region Propiedades
        //-------------------------------------------------------------------------------------
        // Texto de la opción pulsada; "None" si la ventana se cerró sin escoger.
        public string PressedResult
        {
            get { return mPressedResult; }
        }
        #endregion //Propiedades

        #region Windows Form Designer generated code
        //-------------------------------------------------------------------------------------
        private void InitializeComponent()
        {
            this.lblProcessTitle = new System.Windows.Forms.Label();
            this.txtMessage = new System.Windows.Forms.TextBox();
            this.pnlButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.SuspendLayout();
            // 
            // lblProcessTitle
            // 
            this.lblProcessTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.lblProcessTitle.ForeColor = System.Drawing.Color.White;
            this.lblProcessTitle.Location = new System.Drawing.Point(0, 0);
            this.lblProcessTitle.Name = "lblProcessTitle";
            this.lblProcessTitle.Padding = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.lblProcessTitle.Size = new System.Drawing.Size(kMessageWidth + 32, 28);
            this.lblProcessTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtMessage
            // 
            this.txtMessage.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.txtMessage.Location = new System.Drawing.Point(16, 40);
            this.txtMessage.Multiline = true;
            this.txtMessage.Name = "txtMessage";
            this.txtMessage.ReadOnly = true;
            this.txtMessage.Size = new System.Drawing.Size(kMessageWidth, 40);
            this.txtMessage.TabIndex = 1;
            this.txtMessage.TabStop = false;
            // 
            // pnlButtons
            // 
            this.pnlButtons.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.pnlButtons.Location = new System.Drawing.Point(8, 96);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(kMessageWidth + 16, 32);
            this.pnlButtons.TabIndex = 0;
            // 
            // LibFrmMessage
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(kMessageWidth + 32, 136);
            this.Controls.Add(this.pnlButtons);
            this.Controls.Add(this.txtMessage);
            this.Controls.Add(this.lblProcessTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LibFrmMessage";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "LibFrmMessage";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.LibFrmMessage_KeyDown);
            this.Shown += new System.EventHandler(this.LibFrmMessage_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion //Windows Form Designer generated code

        #region Metodos Publicos
        //-------------------------------------------------------------------------------------
        public void InitLookAndFeelAndShow(string valTitle, string valMessage, string valProcessName, string[] valArrayOfResponses)
        {
            // Steel blue band, Enter presses the first option, and no owner, so the window centres
            // on the screen.
            InitLookAndFeel(valTitle, valMessage, valProcessName, valArrayOfResponses, Color.SteelBlue, true);
            ShowMessage(null);
        }
        //-------------------------------------------------------------------------------------
        public void InitLookAndFeelForLibAndShow(IWin32Window refOwner, string valTitle, string valMessage, string valProcessTitle, string[] valArrayOfResponses, Color valProcessTitleBackColor)
        {
            InitLookAndFeel(valTitle, valMessage, valProcessTitle, valArrayOfResponses, valProcessTitleBackColor, true);
            ShowMessage(refOwner);
        }
        //-------------------------------------------------------------------------------------
        // Mensaje de programador: fondo salmón y sin botón por defecto, para que una tecla
        // Enter pulsada por inercia no lo cierre sin haberlo leído.
        public void InitLookAndFeelForProgrammerAndShow(IWin32Window refOwner, string valTitle, string valMessage, string valProcessTitle, string[] valArrayOfResponses)
        {
            InitLookAndFeel(valTitle, valMessage, valProcessTitle, valArrayOfResponses, Color.DarkRed, false);
            // Set after InitLookAndFeel because that call sets BackColor from LibColor, which
            // would otherwise override the salmon.
            BackColor = Color.Salmon;
            // The read-only text box must share the form's colour or the message would sit in a
            // differently coloured box.
            txtMessage.BackColor = BackColor;
            ShowMessage(refOwner);
        }
        //-------------------------------------------------------------------------------------
        // Aviso especial: el texto del mensaje va en negrita.
        public void InitLookAndFeelForSpecialInformationAndShow(IWin32Window refOwner, string valTitle, string valMessage, string valProcessTitle, string[] valArrayOfResponses, Color valProcessTitleBackColor)
        {
            InitLookAndFeel(valTitle, valMessage, valProcessTitle, valArrayOfResponses, valProcessTitleBackColor, true);
            // Bold glyphs are wider and wrap differently, so FitMessageHeight runs again to
            // measure with the new font, otherwise the last line could be cut off.
            txtMessage.Font = new Font(txtMessage.Font, FontStyle.Bold);
            FitMessageHeight();
            ShowMessage(refOwner);
        }
        #endregion //Metodos Publicos

        #region Metodos Privados
        //-------------------------------------------------------------------------------------
        private void InitLookAndFeel(string valTitle, string valMessage, string valProcessTitle, string[] valArrayOfResponses, Color valProcessTitleBackColor, bool valUseDefaultButton)
        {
            // Reset before the buttons are rebuilt so a reused instance never returns the previous
            // answer.
            mPressedResult = kNoneResult;
            if (LibString.Len(valTitle) == 0)
            {
                valTitle = LibMsg.DefaultTitle;
            }
            Text = valTitle;
            BackColor = LibColor.LibFrmMsgBackColor();
            txtMessage.BackColor = BackColor;
            lblProcessTitle.Text = valProcessTitle;
            lblProcessTitle.BackColor = valProcessTitleBackColor;
            // With no process title the band is hidden and FitMessageHeight starts the text at 16
            // instead of below the band.
            lblProcessTitle.Visible = LibString.Len(valProcessTitle) > 0;
            // A multiline TextBox breaks lines only on "\r\n". First every "\r\n" becomes "\n",
            // then every "\n" becomes "\r\n", so lone "\n" are converted and existing pairs are
            // not doubled: "a\nb\r\nc" becomes "a\r\nb\r\nc".
            txtMessage.Text = LibString.Replace(LibString.Replace(valMessage, "\r\n", "\n"), "\n", "\r\n");
            AddButtons(valArrayOfResponses, valUseDefaultButton);
            FitMessageHeight();
        }
        //-------------------------------------------------------------------------------------
        // Los botones se añaden de derecha a izquierda, así que se recorren al revés para que
        // queden en el orden en que los pasó el llamador.
        private void AddButtons(string[] valArrayOfResponses, bool valUseDefaultButton)
        {
            Button vButton;
            // Old buttons and the old AcceptButton are dropped so a reused form shows only the
            // options of this call.
            pnlButtons.Controls.Clear();
            AcceptButton = null;
            // Null or empty options still give one "Aceptar" button, so the dialog can always be
            // closed with a button.
            if (valArrayOfResponses == null || valArrayOfResponses.Length == 0)
            {
                valArrayOfResponses = new string[] { "Aceptar" };
            }
            // With { "Sí", "No" }, "No" (index 1) is added first and sits rightmost, then "Sí"
            // lands to its left; TabIndex follows the caller's index, so Tab also moves left to
            // right.
            for (int vIndex = valArrayOfResponses.Length - 1; vIndex >= 0; vIndex--)
            {
                vButton = new Button();
                vButton.Name = "btnOption" + LibConvert.ToStr(vIndex);
                vButton.Text = valArrayOfResponses[vIndex];
                // The caption is returned as the result, so two options with the same caption
                // cannot be told apart.
                vButton.Tag = valArrayOfResponses[vIndex];
                vButton.AutoSize = true;
                // AutoSize lets a long caption widen its button, never below 88 by 24.
                vButton.MinimumSize = new Size(88, 24);
                vButton.FlatStyle = FlatStyle.Flat;
                vButton.BackColor = Color.WhiteSmoke;
                vButton.TabIndex = vIndex;
                vButton.Click += new EventHandler(btnOption_Click);
                pnlButtons.Controls.Add(vButton);
            }
            if (valUseDefaultButton)
            {
                // The control added last is the caller's first option, the leftmost one: for {
                // "Sí", "No" } the panel holds [No, Sí] and index Count - 1 gives "Sí", which
                // Enter then presses.
                AcceptButton = (Button)pnlButtons.Controls[pnlButtons.Controls.Count - 1];
                ActiveControl = (Control)AcceptButton;
            }
            else
            {
                // With no AcceptButton the focus goes to the read-only text, so Enter presses no
                // option.
                ActiveControl = txtMessage;
            }
        }
        //-------------------------------------------------------------------------------------
        private void FitMessageHeight()
        {
            // Visible se lee como falso mientras la ventana no se ha mostrado, por eso se mira el
            // texto de la banda.
            int vTop = (LibString.Len(lblProcessTitle.Text) > 0) ? lblProcessTitle.Bottom + 12 : 16;
            // The width is capped at 440 and the height left open, with word wrapping, so the
            // measured height is that of the wrapped text as the box will show it.
            Size vTextSize = TextRenderer.MeasureText(txtMessage.Text + " ", txtMessage.Font, new Size(kMessageWidth, int.MaxValue), TextFormatFlags.WordBreak | TextFormatFlags.TextBoxControl);
            // The measured height plus 8, kept between 24 and 480: 60 gives 68, 10 gives 24, 600
            // gives 480.
            int vHeight = Math.Max(24, Math.Min(vTextSize.Height + 8, 480));
            txtMessage.Location = new Point(16, vTop);
            txtMessage.Size = new Size(kMessageWidth, vHeight);
            // A scroll bar appears only when the height was capped at 480, so the rest of the text
            // can still be reached.
            txtMessage.ScrollBars = (vTextSize.Height + 8 > 480) ? ScrollBars.Vertical : ScrollBars.None;
            // With the band's bottom at 28 the text starts at 40; a height of 68 ends it at 108,
            // the 32-high panel spans 120 to 152, and the client height becomes 160.
            pnlButtons.Location = new Point(8, txtMessage.Bottom + 12);
            ClientSize = new Size(kMessageWidth + 32, pnlButtons.Bottom + 8);
        }
        //-------------------------------------------------------------------------------------
        private void ShowMessage(IWin32Window refOwner)
        {
            if (LibRM.PendingRequest)
            {
                return;
            }
            if (refOwner != null)
            {
                // Centres over the owner window instead of the screen.
                StartPosition = FormStartPosition.CenterParent;
                ShowDialog(refOwner);
            }
            else
            {
                ShowDialog();
            }
        }
        #endregion //Metodos Privados

        #region Eventos
        //-------------------------------------------------------------------------------------
        private void btnOption_Click(object sender, EventArgs e)
        {
            mPressedResult = (string)((Button)sender).Tag;
            Close();
        }
        //-------------------------------------------------------------------------------------
        // El texto se muestra sin seleccionar aunque tenga el foco.
        private void LibFrmMessage_Shown(object sender, EventArgs e)
        {
            txtMessage.SelectionStart = 0;
            txtMessage.SelectionLength = 0;
        }
        //-------------------------------------------------------------------------------------
        private void LibFrmMessage_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                // Marked as handled so Escape is processed no further after the dialog records
                // "None" and closes.
                e.Handled = true;
                mPressedResult = kNoneResult;
                Close();
            }
        }
        #endregion //Eventos
    }
}
