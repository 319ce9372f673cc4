/*
 * Error dialog of LibError. The constructor takes the exception data (message, stack trace, type,
 * last SQL sent, additional information and the module of the record being worked on); the
 * program and regional-settings information come through SetInfoOfProgram and SetInfoOfSettings.
 * Shown as is, it is the non-controlled error: the message on top and every detail below.
 * InitLookAndFeelForControledError turns it into the controlled error: a friendly message on the
 * given colour, with the details folded behind "Más información".
 * Copiar puts the whole report on the clipboard and Exportar writes it to a text file next to
 * the program. Errors inside this dialog are shown with a plain MessageBox, never through LibError,
 * so a failing error dialog cannot call itself again.
 * Plain code-built form (no resources).
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace TelneVan.Base
{
    /// <summary>
    /// Laid out entirely by InitializeComponent; LayOutButtons moves the buttons and resizes the
    /// form each time the details are shown or hidden.
    /// </summary>
    public class LibFrmError : System.Windows.Forms.Form
    {
        #region Variables
        //-------------------------------------------------------------------------------------
        private const int kDetailsHeight = 220;
        /// <summary>
        /// The fields below hold the raw text that ErrorInfo gathers into the report, so any change
        /// to them must be followed by RefreshDetails.
        /// </summary>
        private string mDescription;
        private string mStackTrace;
        private string mExceptionType;
        private string mLastSql;
        private string mAdditionalInfo;
        private string mRecordUserName;
        private string mCompanyName;
        private string mProgramName;
        private string mProgramVersion;
        private string mRegSettings;
        /// <summary>
        /// Taken when the dialog is built, not when the error happened or when it is shown.
        /// </summary>
        private string mDateAndTime;
        private Label lblTitle;
        private TextBox txtDescription;
        private Label lblExceptionType;
        private CheckBox chkMoreInfo;
        private TextBox txtDetails;
        private Button btnOk;
        private Button btnCopy;
        private Button btnExport;
        #endregion //Variables

        #region Constructores
        //-------------------------------------------------------------------------------------
        public LibFrmError(Form refOwner, string initDescription, string initStackTrace, string initExceptionType, string initLastSql, string initAdditionalInfo, string initRecordUserName)
        {
            InitializeComponent();
            mDescription = initDescription;
            mStackTrace = initStackTrace;
            mExceptionType = initExceptionType;
            mLastSql = initLastSql;
            mAdditionalInfo = initAdditionalInfo;
            mRecordUserName = initRecordUserName;
            mCompanyName = "";
            mProgramName = "";
            mProgramVersion = "";
            mRegSettings = "";
            mDateAndTime = DateTime.Now.ToShortDateString() + " - " + DateTime.Now.ToShortTimeString();
            // Owner is set only for a live form on this same thread, because setting a form's
            // Owner from another thread is not allowed in WinForms. Otherwise the dialog keeps the
            // screen-centred position from InitializeComponent.
            if (refOwner != null && !refOwner.IsDisposed && !refOwner.InvokeRequired)
            {
                Owner = refOwner;
                StartPosition = FormStartPosition.CenterParent;
            }
            Text = "*** ERROR ***";
            lblTitle.Text = "Error en Proceso";
            txtDescription.Text = NormalizeLineBreaks(mDescription);
            lblExceptionType.Text = "Tipo de Excepción: " + mExceptionType;
            // Checked starts as false, so setting it to true fires CheckedChanged, and
            // LayOutButtons then opens the details and sizes the form. The handler is already
            // attached by InitializeComponent at this point.
            chkMoreInfo.Checked = true;
            // At this point the report holds only the constructor data; SetInfoOfProgram and
            // SetInfoOfSettings rebuild it later.
            RefreshDetails();
        }
        #endregion //Constructores

        #region Windows Form Designer generated code
        //-------------------------------------------------------------------------------------
        private void InitializeComponent()
        {
            this.lblTitle = new System.Windows.Forms.Label();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.lblExceptionType = new System.Windows.Forms.Label();
            this.chkMoreInfo = new System.Windows.Forms.CheckBox();
            this.txtDetails = new System.Windows.Forms.TextBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCopy = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold);
            this.lblTitle.ForeColor = System.Drawing.Color.DarkRed;
            this.lblTitle.Location = new System.Drawing.Point(12, 8);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(536, 24);
            // 
            // txtDescription
            // 
            this.txtDescription.BackColor = System.Drawing.Color.White;
            this.txtDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.txtDescription.Location = new System.Drawing.Point(12, 36);
            this.txtDescription.Multiline = true;
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.ReadOnly = true;
            this.txtDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtDescription.Size = new System.Drawing.Size(536, 72);
            this.txtDescription.TabIndex = 4;
            // 
            // lblExceptionType
            // 
            this.lblExceptionType.Location = new System.Drawing.Point(12, 112);
            this.lblExceptionType.Name = "lblExceptionType";
            this.lblExceptionType.Size = new System.Drawing.Size(536, 16);
            // 
            // chkMoreInfo
            // 
            this.chkMoreInfo.Location = new System.Drawing.Point(12, 132);
            this.chkMoreInfo.Name = "chkMoreInfo";
            this.chkMoreInfo.Size = new System.Drawing.Size(160, 20);
            this.chkMoreInfo.TabIndex = 3;
            this.chkMoreInfo.Text = "Más información";
            this.chkMoreInfo.CheckedChanged += new System.EventHandler(this.chkMoreInfo_CheckedChanged);
            // 
            // txtDetails
            // 
            this.txtDetails.BackColor = System.Drawing.Color.White;
            this.txtDetails.Font = new System.Drawing.Font("Courier New", 8.25F);
            this.txtDetails.Location = new System.Drawing.Point(12, 156);
            this.txtDetails.Multiline = true;
            this.txtDetails.Name = "txtDetails";
            this.txtDetails.ReadOnly = true;
            this.txtDetails.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtDetails.Size = new System.Drawing.Size(536, kDetailsHeight);
            this.txtDetails.TabIndex = 5;
            this.txtDetails.WordWrap = false;
            // 
            // btnOk
            // 
            this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(96, 24);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "Aceptar";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCopy
            // 
            this.btnCopy.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new System.Drawing.Size(96, 24);
            this.btnCopy.TabIndex = 1;
            this.btnCopy.Text = "Copiar";
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // btnExport
            // 
            this.btnExport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(96, 24);
            this.btnExport.TabIndex = 2;
            this.btnExport.Text = "Exportar";
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // LibFrmError
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.CancelButton = this.btnOk;
            this.ClientSize = new System.Drawing.Size(560, 420);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.btnCopy);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.txtDetails);
            this.Controls.Add(this.chkMoreInfo);
            this.Controls.Add(this.lblExceptionType);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.lblTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LibFrmError";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "LibFrmError";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion //Windows Form Designer generated code

        #region Metodos Publicos
        //-------------------------------------------------------------------------------------
        public void SetInfoOfProgram(string valCurrentCompanyName, string valProgramName, string valProgramVersion, string valDataBaseVersion)
        {
            mCompanyName = valCurrentCompanyName;
            mProgramName = valProgramName;
            mProgramVersion = valProgramVersion;
            // The database version is appended only when present, so program version "V" with
            // database version "D" gives "V (D)".
            if (LibString.Len(valDataBaseVersion) > 0)
            {
                mProgramVersion = mProgramVersion + " (" + valDataBaseVersion + ")";
            }
            // Rebuilt so that the details box and any copy or export include the new program data.
            RefreshDetails();
        }
        //-------------------------------------------------------------------------------------
        public void SetInfoOfSettings(string valRegSettings)
        {
            mRegSettings = valRegSettings;
            RefreshDetails();
        }
        //-------------------------------------------------------------------------------------
        // Error controlado: se muestra el mensaje amigable sobre el color indicado y el detalle
        // técnico queda plegado.
        public void InitLookAndFeelForControledError(string valFriendlyMessage, Color valBackColor)
        {
            // Only the top part changes: the exception type line and the details text stay as the
            // constructor left them.
            Text = "ERROR";
            lblTitle.Text = "No se pudo completar la operación";
            BackColor = valBackColor;
            txtDescription.Text = NormalizeLineBreaks(valFriendlyMessage);
            // Setting this to false fires CheckedChanged, which hides the details and shrinks the
            // form. The user can still open them with the checkbox.
            chkMoreInfo.Checked = false;
        }
        #endregion //Metodos Publicos

        #region Metodos Privados
        //-------------------------------------------------------------------------------------
        private static string NormalizeLineBreaks(string valText)
        {
            if (valText == null)
            {
                return "";
            }
            // CRLF is first collapsed to LF so it is not doubled when LF is expanded: "a\r\nb\nc"
            // gives "a\r\nb\r\nc". A lone CR is left as it is.
            return valText.Replace("\r\n", "\n").Replace("\n", "\r\n");
        }
        //-------------------------------------------------------------------------------------
        private void RefreshDetails()
        {
            txtDetails.Text = NormalizeLineBreaks(ErrorInfo());
        }
        //-------------------------------------------------------------------------------------
        private void LayOutButtons()
        {
            // The buttons sit 12 pixels under whatever is lowest. With details shown, txtDetails
            // ends at 156+220=376, so vTop is 388 and the client height is 424. Folded, the
            // checkbox ends at 152, so vTop is 164 and the height is 200.
            int vTop = chkMoreInfo.Checked ? txtDetails.Bottom + 12 : chkMoreInfo.Bottom + 12;
            txtDetails.Visible = chkMoreInfo.Checked;
            btnOk.Location = new Point(452, vTop);
            btnExport.Location = new Point(348, vTop);
            btnCopy.Location = new Point(244, vTop);
            ClientSize = new Size(560, vTop + 36);
        }
        //-------------------------------------------------------------------------------------
        private string ErrorInfo()
        {
            // The sections always come in this order. A section whose value LibString.Len(value,
            // true) reports as empty is left out, caption included.
            StringBuilder vInfo = new StringBuilder();
            vInfo.AppendLine("*****************************************************");
            vInfo.AppendLine("Error en Proceso          " + mDateAndTime);
            vInfo.AppendLine("*****************************************************");
            AppendSection(vInfo, "Empresa:", mCompanyName);
            AppendSection(vInfo, "Nombre del Programa:", mProgramName);
            AppendSection(vInfo, "Versión del Programa:", mProgramVersion);
            AppendSection(vInfo, "Módulo:", mRecordUserName);
            AppendSection(vInfo, "Descripción:", mDescription);
            AppendSection(vInfo, "Tipo de Excepción:", mExceptionType);
            AppendSection(vInfo, "Pila de Llamadas:", mStackTrace);
            AppendSection(vInfo, "Última Sql ejecutada:", mLastSql);
            AppendSection(vInfo, "Información Adicional:", mAdditionalInfo);
            AppendSection(vInfo, "Configuración Regional:", mRegSettings);
            return vInfo.ToString();
        }
        //-------------------------------------------------------------------------------------
        private static void AppendSection(StringBuilder refInfo, string valCaption, string valValue)
        {
            if (LibString.Len(valValue, true) > 0)
            {
                refInfo.AppendLine(valCaption);
                refInfo.AppendLine(valValue);
                refInfo.AppendLine();
            }
        }
        #endregion //Metodos Privados

        #region Eventos
        //-------------------------------------------------------------------------------------
        private void chkMoreInfo_CheckedChanged(object sender, EventArgs e)
        {
            // The same handler runs for both states, so layout depends only on Checked and not on
            // how many times it is toggled.
            LayOutButtons();
        }
        //-------------------------------------------------------------------------------------
        private void btnOk_Click(object sender, EventArgs e)
        {
            Close();
        }
        //-------------------------------------------------------------------------------------
        private void btnCopy_Click(object sender, EventArgs e)
        {
            try
            {
                // The report is rebuilt here rather than copied from txtDetails, so it includes
                // every section even while the details are folded.
                Clipboard.SetText(NormalizeLineBreaks(ErrorInfo()));
            }
            catch (Exception)
            {
                // The clipboard can fail when another process holds it, so a plain MessageBox is
                // used here, as the dialog must not raise a new error report while showing one.
                MessageBox.Show(this, "No se pudo tener acceso al portapapeles, por favor intente nuevamente.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        //-------------------------------------------------------------------------------------
        private void btnExport_Click(object sender, EventArgs e)
        {
            // The file name is fixed and sits in the program folder, so each export goes to the
            // same file.
            string vFileName = LibApp.AppPath() + "Mensaje de Error.txt";
            try
            {
                LibIO.WriteLineInFile(vFileName, NormalizeLineBreaks(ErrorInfo()), false);
                MessageBox.Show(this, "Ha finalizado la exportación del error hacia el archivo: '" + vFileName + "'", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception vEx)
            {
                // Write failures, for example a program folder without write access, are reported
                // only in this message box and are not raised again.
                MessageBox.Show(this, "No se pudo exportar el error hacia el archivo '" + vFileName + "'." + LibString.CRLF() + vEx.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        #endregion //Eventos
    }
}
