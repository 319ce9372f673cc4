/*
 * Loads one data file per data module into that module's table from a modal dialog. It walks two
 * parallel arrays, navigators and file names, on a worker thread, reading each file into a DataSet
 * and inserting only rows whose primary key is not already found. The constructor stores the
 * arrays and the action, and ConfigInputForAction then decides whether work starts once shown and
 * whether closing may cancel it. The worker never touches controls directly: every UI change goes
 * through the delegates built in InitializeEvents and passed to Invoke. The last of these is
 * EndImpExpProcess, which marks the end and closes the form, and FormClosing then aborts the
 * thread, asking the user first only while work is still running.
 */
namespace TelneVan.Navigator
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// Relies on the base form for btnExit, its click handler and InitializeEvents; this class
    /// overrides the handler and InitializeEvents to add its own behaviour.
    /// </summary>
    public class LibFrmImpXml : TelneVan.Base.LibFrmGenericForm
    {
        private IContainer components;
        /// <summary>
        /// The delegate fields that follow are bound in InitializeEvents to this form's UI methods,
        /// and the worker thread hands them to Invoke so each update runs on the thread that owns
        /// the controls.
        /// </summary>
        private TelneVan.DataTransfering.DlgtImportDisplayProgressObjects dLongTaskDisplayObjects;
        private TelneVan.DataTransfering.DlgtImportShowProgressBar dLongTaskShowProgress;
        private TelneVan.DataTransfering.DlgtImportInitProcessState dLongTaskInitState;
        private TelneVan.Base.DlgtAddProgress dLongTaskAddProgress;
        private TelneVan.Base.DlgtEndProcess dLongTaskEnd;
        private TelneVan.Base.DlgtSetText dSetTitle;
        private TelneVan.Base.DlgtSetText dSetFileName;
        protected Label lblFileName;
        protected Label lblTitProcessTitle;
        protected Panel pnlProcessState;
        private OpenFileDialog ofdSearchFile;
        /// <summary>
        /// Stays null until the first start, and it is never reset once set, so the null checks in
        /// btnContinue_Click and btnExit_Click mean "nothing has started yet".
        /// </summary>
        private Thread mThExecuteProcessAsync;
        /// <summary>
        /// When true, Shown starts the work at once and EndImpExpProcess skips its final message.
        /// </summary>
        private bool mStartInLoad;
        /// <summary>
        /// Paired by index with mArrayOfNavigators: entry i of each is loaded together, in
        /// ascending index order, so earlier entries are written before later ones.
        /// </summary>
        private string[] mArrayOfFileNames;
        private LibBaseNavigator[] mArrayOfNavigators;
        /// <summary>
        /// Holds element 0 until the worker starts, which lets the constructor build titles and
        /// info text, and then holds whichever navigator the loop is on.
        /// </summary>
        private TelneVan.Navigator.LibBaseNavigator insNavigator;
        /// <summary>
        /// Set only by EndImpExpProcess right before Close, so FormClosing can tell a normal finish
        /// from a user close and skip the question.
        /// </summary>
        private bool mEndProcessAlreadyInvoked;
        /// <summary>
        /// False only for Instalar; FormClosing then refuses every close while the thread exists
        /// and the end has not been reached.
        /// </summary>
        private bool mAllowCancelProcess;
        private bool mDisplaySucessMsg;
        private TelneVan.DefGen.eAccionSR mAction;
        /// <summary>
        /// Set only when Exit is pressed before any work has started.
        /// </summary>
        private bool mUserCancelAction;
        private string mProcessInformation;
        private ProgressBar pgbProcessState;
        protected TextBox txtFileName;
        protected Button btnContinue;
        protected Button btnSearchPath;
        private Label lneProcessInfo;
        private Label lneProcessStateInPanelBottom;
        private Label lneProcessStateInPanelTop;

        /// <summary>
        /// Expects both arrays non-null and of equal length; CanStartProcess checks this again
        /// before any work starts.
        /// </summary>
        public LibFrmImpXml(LibBaseNavigator[] initInsNavigators, TelneVan.DefGen.eAccionSR initAction, string[] initFileNames, bool initDisplaySuccessMsgAtEnd)
        {
            try
            {
                this.InitializeComponent();
                this.InitializeEvents();
                this.FormBorderStyle = FormBorderStyle.FixedDialog;
                if (((initInsNavigators == null) || (initFileNames == null)))
                {
                    TelneVan.Base.LibMsg.PM(@"El arreglo de navegadores y de nombres de archivos debe ser inicializado antes de llegar al formulario de importación.");
                }
                if ((initInsNavigators.Length != initFileNames.Length))
                {
                    TelneVan.Base.LibMsg.PM("El arreglo de navegadores y de nombres de archivos deben tener la misma longitud. Los ciclos se ejecutan por paridad, para cubrir caso Master-Detail");
                }
                this.btnSearchPath.BackColor = TelneVan.Base.LibColor.ButtonForSpecialActionBackColor();
                this.lblTitProcessTitle.ForeColor = TelneVan.Base.LibColor.LabelTitleForeColor();
                this.lneProcessStateInPanelBottom.Text = "";
                this.lneProcessStateInPanelTop.Text = "";
                this.mArrayOfNavigators = initInsNavigators;
                this.mArrayOfFileNames = initFileNames;
                // The text box and insNavigator show the first entry so the screen has something
                // to display before the loop moves through the rest.
                if ((this.mArrayOfFileNames.Length > 0))
                {
                    this.txtFileName.Text = this.mArrayOfFileNames[0];
                }
                if ((this.mArrayOfNavigators.Length > 0))
                {
                    this.insNavigator = this.mArrayOfNavigators[0];
                }
                this.mStartInLoad = false;
                this.mAllowCancelProcess = true;
                this.Text = "Importación de Datos desde Archivo RST";
                this.btnExit.Text = "&Cancelar";
                this.mAction = initAction;
                // Must run after mAction is set, and it overwrites the mStartInLoad and
                // mAllowCancelProcess defaults above for the three known actions.
                this.ConfigInputForAction(true);
                this.mDisplaySucessMsg = initDisplaySuccessMsgAtEnd;
            }
            catch (Exception exc)
            {
                TelneVan.Base.LibError.Show(exc);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Read by FormClosing to decide whether to abort without asking.
        /// </summary>
        protected bool EndProcessAlreadyInvoked
        {
            get
            {
                return this.mEndProcessAlreadyInvoked;
            }
            set
            {
                this.mEndProcessAlreadyInvoked = value;
            }
        }

        /// <summary>
        /// Lets the caller learn, after ShowDialog returns, that the user left before starting.
        /// </summary>
        public bool UserCancelAction
        {
            get
            {
                return this.mUserCancelAction;
            }
            set
            {
                this.mUserCancelAction = value;
            }
        }

        public string ProcessInformation
        {
            get
            {
                return this.mProcessInformation;
            }
            // A null or empty value is stored but leaves the label showing its previous text.
            set
            {
                this.mProcessInformation = value;
                if ((TelneVan.Base.LibString.Len(this.mProcessInformation) > 0))
                {
                    this.lneProcessInfo.Text = this.mProcessInformation;
                }
            }
        }

        public bool AllowCancelProcess
        {
            get
            {
                return this.mAllowCancelProcess;
            }
            set
            {
                this.mAllowCancelProcess = value;
            }
        }

        /// <summary>
        /// Once a thread exists this does nothing, so the load runs at most once per dialog even
        /// with repeated clicks or F6.
        /// </summary>
        private void btnContinue_Click(object sender, EventArgs e)
        {
            try
            {
                if (((this.mThExecuteProcessAsync == null) && this.CanStartProcess()))
                {
                    this.StartExecuteProcessAsync();
                }
            }
            catch (Exception exc)
            {
                TelneVan.Base.LibError.Show(exc);
            }
        }

        /// <summary>
        /// Only a press before the work starts counts as a user cancel; the base handler runs in
        /// both cases, and any close still passes through FormClosing.
        /// </summary>
        protected override void btnExit_Click(object sender, EventArgs e)
        {
            try
            {
                if ((this.mThExecuteProcessAsync == null))
                {
                    this.UserCancelAction = true;
                }
                base.btnExit_Click(sender, e);
            }
            catch (Exception exc)
            {
                TelneVan.Base.LibError.Show(exc);
            }
        }

        /// <summary>
        /// An empty result, as when the dialog is dismissed, keeps the current text.
        /// </summary>
        private void btnSearchPath_Click(object sender, EventArgs e)
        {
            try
            {
                string fileName = TelneVan.Base.LibDialog.SearchFilePath(this, this.ofdSearchFile, TelneVan.Base.LibDialog.Filter("Archivos de Datos", "rst"), "", true);
                if ((TelneVan.Base.LibString.Len(fileName) > 0))
                {
                    this.txtFileName.Text = fileName;
                }
            }
            catch (Exception exc)
            {
                TelneVan.Base.LibError.Show(exc);
            }
        }

        /// <summary>
        /// EnterLikeTab handles Enter first; Escape and F6 are only checked when it returns false.
        /// </summary>
        protected virtual void CheckForSpecialKeys(object sender, KeyEventArgs e)
        {
            try
            {
                if (!TelneVan.Base.LibBaseApi.EnterLikeTab(this, sender, e.KeyCode))
                {
                    if ((e.KeyCode == Keys.Escape))
                    {
                        this.btnExit_Click(sender, e);
                    }
                    else if ((e.KeyCode == Keys.F6))
                    {
                        this.btnContinue_Click(sender, e);
                    }
                }
            }
            catch (Exception exc)
            {
                TelneVan.Base.LibError.Show(exc);
            }
        }

        /// <summary>
        /// Requires non-null arrays of equal, non-zero length, and no empty file name. For example,
        /// names {"a.rst", ""} with two navigators give false because the second name has length 0.
        /// </summary>
        private bool CanStartProcess()
        {
            bool result = false;
            if (((((this.mArrayOfNavigators != null) && (this.mArrayOfFileNames != null)) && (this.mArrayOfFileNames.Length > 0)) && (this.mArrayOfNavigators.Length == this.mArrayOfFileNames.Length)))
            {
                result = true;
            }
            if (result)
            {
                for (int i = 0; (i < this.mArrayOfFileNames.Length); i = (i + 1))
                {
                    if ((this.mArrayOfFileNames[i].Length == 0))
                    {
                        result = false;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The action text builds the button caption; for example, action text "X" gives "&amp;X
        /// Datos", where &amp; makes the first letter the Alt key shortcut. Instalar starts on
        /// Shown, cannot be cancelled and also disables Exit. ReInstalar and Importar wait for the
        /// user and allow cancelling. Any other action keeps the constructor defaults.
        /// </summary>
        private void ConfigInputForAction(bool valSetProcessTitle)
        {
            string actionMsg = TelneVan.DefGen.LibEAccionSR.ToString(this.mAction);
            this.btnContinue.Text = ("&" + actionMsg + " Datos");
            if (valSetProcessTitle)
            {
                this.lblTitProcessTitle.Text = ((actionMsg + " datos de: ") + this.insNavigator.MessageName());
            }
            if ((this.mAction == TelneVan.DefGen.eAccionSR.Instalar))
            {
                this.mStartInLoad = true;
                this.mAllowCancelProcess = false;
                this.lneProcessInfo.Text = this.InstallInfo();
                TelneVan.Base.LibBaseApi.DisableControl(this.btnExit);
                TelneVan.Base.LibBaseApi.DisableControl(this.txtFileName);
                TelneVan.Base.LibBaseApi.DisableControl(this.btnSearchPath);
            }
            else
            {
                if ((this.mAction == TelneVan.DefGen.eAccionSR.ReInstalar))
                {
                    this.mStartInLoad = false;
                    this.mAllowCancelProcess = true;
                    this.lneProcessInfo.Text = this.ReinstallInfo();
                    TelneVan.Base.LibBaseApi.DisableControl(this.txtFileName);
                    TelneVan.Base.LibBaseApi.DisableControl(this.btnSearchPath);
                }
                else
                {
                    if ((this.mAction == TelneVan.DefGen.eAccionSR.Importar))
                    {
                        this.mStartInLoad = false;
                        this.mAllowCancelProcess = true;
                        this.lneProcessInfo.Text = "";
                        TelneVan.Base.LibBaseApi.DisableControl(this.txtFileName);
                        TelneVan.Base.LibBaseApi.DisableControl(this.btnSearchPath);
                    }
                }
            }
        }

        /// <summary>
        /// Shown for ReInstalar; it uses insNavigator, so the constructor must have set it first.
        /// </summary>
        private string ReinstallInfo()
        {
            System.Text.StringBuilder sbdGetMsg;
            string getMsg = "";
            sbdGetMsg = new System.Text.StringBuilder();
            sbdGetMsg.Append("Este proceso BORRARA los registros de " + this.insNavigator.MessageName() + " que usted tiene grabados y los sustituirá con los que vienen");
            sbdGetMsg.Append(" en el programa de instalación de " + TelneVan.DefGen.LibDefGen.CyretraName() + ".");
            sbdGetMsg.Append("\n" + "Presione el botón <" + TelneVan.DefGen.LibEAccionSR.ToString(this.mAction) + " Datos> para continuar con el proceso o el botón <Cancelar> para salir sin efectuar cambios.");
            sbdGetMsg.Append("\n\nNOTA: Una vez que el proceso se haya iniciado, no podrá ser cancelado.");
            getMsg = sbdGetMsg.ToString();
            return getMsg;
        }

        /// <summary>
        /// Shown for Instalar, where the process starts by itself and Exit is disabled.
        /// </summary>
        private string InstallInfo()
        {
            System.Text.StringBuilder sbdGetMsg;
            string getMsg = "";
            sbdGetMsg = new System.Text.StringBuilder();
            sbdGetMsg.Append("En este momento se están CREANDO los registros de " + this.insNavigator.MessageName() + " que vienen");
            sbdGetMsg.Append(" en el programa de instalación de " + TelneVan.DefGen.LibDefGen.CyretraName() + ".");
            sbdGetMsg.Append("\n\nNOTA: Este proceso no puede ser cancelado.");
            getMsg = sbdGetMsg.ToString();
            return getMsg;
        }

        /// <summary>
        /// Runs on the UI thread at the start of each file. It hides the bar and the bottom label
        /// until ShowProgressBar shows them again, so a file with no rows only leaves the
        /// "starting" line visible.
        /// </summary>
        private void DisplayProgressObjects(string valModuleName)
        {
            try
            {
                this.pgbProcessState.Visible = false;
                this.pnlProcessState.Visible = true;
                this.lneProcessStateInPanelBottom.Visible = false;
                this.lneProcessStateInPanelTop.Visible = true;
                this.lneProcessStateInPanelTop.Text = ("Iniciando proceso de importación de: " + valModuleName);
            }
            catch (Exception exc)
            {
                TelneVan.Base.LibError.Show(exc);
            }
        }

        /// <summary>
        /// The message is skipped when the work started on Shown or when the caller turned it off.
        /// The flag is set before Close so FormClosing aborts the finishing thread without asking.
        /// </summary>
        private void EndImpExpProcess()
        {
            try
            {
                if ((!this.mStartInLoad && this.mDisplaySucessMsg))
                {
                    TelneVan.Base.LibMsg.Information(this, ("El proceso de " + this.lblTitProcessTitle.Text + " ha  concluido."), this.Text);
                }
                this.EndProcessAlreadyInvoked = true;
                this.Close();
            }
            catch (Exception exc)
            {
                TelneVan.Base.LibError.Show(exc);
            }
        }

        /// <summary>
        /// Runs on the worker thread, and each iteration takes its file name and navigator from the
        /// arrays at the same index.
        /// </summary>
        protected void ExecuteProcess(object thObj)
        {
            try
            {
                DataSet dtsData;
                string fileName = thObj.ToString();
                int i = 0;
                for (; (i < this.mArrayOfFileNames.Length); i = (i + 1))
                {
                    this.insNavigator = this.mArrayOfNavigators[i];
                    fileName = this.mArrayOfFileNames[i];
                    string newValue = (TelneVan.DefGen.LibEAccionSR.ToString(this.mAction) + " datos de: " + this.insNavigator.MessageName());
                    // Invoke is synchronous, so the title, file name and panel are updated before
                    // the file is read.
                    this.Invoke(this.dSetTitle, new object[] { newValue });
                    this.Invoke(this.dSetFileName, new object[] { fileName });
                    System.Delegate method = this.dLongTaskDisplayObjects;
                    object[] args = new object[]{this.insNavigator.MessageName()};
                    this.Invoke(method, args);
                    dtsData = LibDb.Db.ReadFromXml(this.insNavigator.GetTableName(), fileName);
                    // A null DataSet skips this file and the loop goes on to the next pair.
                    if ((dtsData != null))
                    {
                        // Re-Instalar first deletes the stored records through the navigator's hook.
                        if ((this.mAction == TelneVan.DefGen.eAccionSR.ReInstalar))
                        {
                            this.insNavigator.ExecuteProcessBeforeReinstall();
                        }
                        this.InsertDataFromXML(dtsData);
                    }
                }
                // Reached only after every pair has been processed; the end delegate takes no
                // arguments.
                this.Invoke(this.dLongTaskEnd, null);
            }
            catch (Exception exc)
            {
                // The error is shown only when the state is exactly Running. While the thread is
                // being aborted its state carries AbortRequested, so the abort itself is not
                // reported.
                if ((this.mThExecuteProcessAsync.ThreadState == System.Threading.ThreadState.Running))
                {
                    TelneVan.Base.LibError.Show(exc);
                }
                // Turning cancelling on after a failure lets FormClosing offer the close question,
                // even for Instalar, instead of refusing every close.
                this.mAllowCancelProcess = true;
            }
        }

        /// <summary>
        /// Runs once per row. With Maximum 3, calls show "Registro 1 de 3" through "Registro 3 de
        /// 3", and a fourth call wraps Value back to 0. Refresh paints the label at once rather
        /// than at the next paint message.
        /// </summary>
        private void IncProgress()
        {
            try
            {
                int newValue = (this.pgbProcessState.Value + 1);
                if ((newValue > this.pgbProcessState.Maximum))
                {
                    newValue = 0;
                }
                this.pgbProcessState.Value = newValue;
                this.lneProcessStateInPanelTop.Text = ("Registro " + TelneVan.Base.LibConvert.ToStr(newValue) + " de " + TelneVan.Base.LibConvert.ToStr(this.pgbProcessState.Maximum));
                this.lneProcessStateInPanelTop.Refresh();
            }
            catch (Exception exc)
            {
                TelneVan.Base.LibError.Show(exc);
            }
        }

        /// <summary>
        /// Lays out the controls around the base form's btnExit; the constructor and
        /// ConfigInputForAction replace most of the placeholder Text values.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LibFrmImpXml));
            this.pnlProcessState = new System.Windows.Forms.Panel();
            this.lneProcessStateInPanelTop = new System.Windows.Forms.Label();
            this.pgbProcessState = new System.Windows.Forms.ProgressBar();
            this.lneProcessStateInPanelBottom = new System.Windows.Forms.Label();
            this.lblTitProcessTitle = new System.Windows.Forms.Label();
            this.btnContinue = new System.Windows.Forms.Button();
            this.btnSearchPath = new System.Windows.Forms.Button();
            this.txtFileName = new System.Windows.Forms.TextBox();
            this.lblFileName = new System.Windows.Forms.Label();
            this.lneProcessInfo = new System.Windows.Forms.Label();
            this.ofdSearchFile = new System.Windows.Forms.OpenFileDialog();
            this.pnlProcessState.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnExit
            // 
            this.btnExit.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.btnExit.Location = new System.Drawing.Point(400, 278);
            this.btnExit.Size = new System.Drawing.Size(151, 24);
            // 
            // pnlProcessState
            // 
            this.pnlProcessState.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.pnlProcessState.Controls.Add(this.lneProcessStateInPanelTop);
            this.pnlProcessState.Controls.Add(this.pgbProcessState);
            this.pnlProcessState.Controls.Add(this.lneProcessStateInPanelBottom);
            this.pnlProcessState.Location = new System.Drawing.Point(6, 204);
            this.pnlProcessState.Name = "pnlProcessState";
            this.pnlProcessState.Size = new System.Drawing.Size(544, 64);
            this.pnlProcessState.TabIndex = 29;
            // 
            // lneProcessStateInPanelTop
            // 
            this.lneProcessStateInPanelTop.ForeColor = System.Drawing.Color.DarkGoldenrod;
            this.lneProcessStateInPanelTop.Location = new System.Drawing.Point(8, 8);
            this.lneProcessStateInPanelTop.Name = "lneProcessStateInPanelTop";
            this.lneProcessStateInPanelTop.Size = new System.Drawing.Size(528, 16);
            this.lneProcessStateInPanelTop.TabIndex = 9;
            this.lneProcessStateInPanelTop.Text = "lneProcessStateInPanelTop";
            this.lneProcessStateInPanelTop.Visible = false;
            // 
            // pgbProcessState
            // 
            this.pgbProcessState.Location = new System.Drawing.Point(8, 24);
            this.pgbProcessState.Name = "pgbProcessState";
            this.pgbProcessState.Size = new System.Drawing.Size(528, 16);
            this.pgbProcessState.TabIndex = 10;
            this.pgbProcessState.Visible = false;
            // 
            // lneProcessStateInPanelBottom
            // 
            this.lneProcessStateInPanelBottom.ForeColor = System.Drawing.Color.DarkGoldenrod;
            this.lneProcessStateInPanelBottom.Location = new System.Drawing.Point(8, 40);
            this.lneProcessStateInPanelBottom.Name = "lneProcessStateInPanelBottom";
            this.lneProcessStateInPanelBottom.Size = new System.Drawing.Size(528, 16);
            this.lneProcessStateInPanelBottom.TabIndex = 11;
            this.lneProcessStateInPanelBottom.Text = "lneProcessStateInPanelBottom";
            this.lneProcessStateInPanelBottom.Visible = false;
            // 
            // lblTitProcessTitle
            // 
            this.lblTitProcessTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitProcessTitle.Location = new System.Drawing.Point(6, 3);
            this.lblTitProcessTitle.Name = "lblTitProcessTitle";
            this.lblTitProcessTitle.Size = new System.Drawing.Size(544, 24);
            this.lblTitProcessTitle.TabIndex = 28;
            this.lblTitProcessTitle.Text = "lblTitProcessTitle";
            this.lblTitProcessTitle.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // btnContinue
            // 
            this.btnContinue.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.btnContinue.FlatStyle = FlatStyle.Flat;
            this.btnContinue.Location = new System.Drawing.Point(231, 278);
            this.btnContinue.Name = "btnContinue";
            this.btnContinue.Size = new System.Drawing.Size(151, 24);
            this.btnContinue.TabIndex = 27;
            this.btnContinue.Text = "Continuar";
            // 
            // btnSearchPath
            // 
            this.btnSearchPath.Image = ((Image)(resources.GetObject("btnSearchPath.Image")));
            this.btnSearchPath.Location = new System.Drawing.Point(518, 165);
            this.btnSearchPath.Name = "btnSearchPath";
            this.btnSearchPath.Size = new System.Drawing.Size(24, 24);
            this.btnSearchPath.TabIndex = 26;
            // 
            // txtFileName
            // 
            this.txtFileName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtFileName.Location = new System.Drawing.Point(110, 165);
            this.txtFileName.Multiline = true;
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.ScrollBars = ScrollBars.Vertical;
            this.txtFileName.Size = new System.Drawing.Size(400, 32);
            this.txtFileName.TabIndex = 25;
            this.txtFileName.Text = "txtFileName";
            // 
            // lblFileName
            // 
            this.lblFileName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFileName.ForeColor = System.Drawing.Color.Navy;
            this.lblFileName.Location = new System.Drawing.Point(6, 165);
            this.lblFileName.Name = "lblFileName";
            this.lblFileName.Size = new System.Drawing.Size(104, 32);
            this.lblFileName.TabIndex = 24;
            this.lblFileName.Text = "Nombre del Archivo";
            // 
            // lneProcessInfo
            // 
            this.lneProcessInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lneProcessInfo.ForeColor = System.Drawing.Color.Black;
            this.lneProcessInfo.Location = new System.Drawing.Point(11, 32);
            this.lneProcessInfo.Name = "lneProcessInfo";
            this.lneProcessInfo.Size = new System.Drawing.Size(540, 125);
            this.lneProcessInfo.TabIndex = 30;
            this.lneProcessInfo.Text = "lneProcessInfo";
            // 
            // ofdSearchFile
            // 
            this.ofdSearchFile.FileName = "openFileDialog1";
            // 
            // LibFrmImpXml
            // 
            this.ClientSize = new System.Drawing.Size(561, 317);
            this.Controls.Add(this.lneProcessInfo);
            this.Controls.Add(this.pnlProcessState);
            this.Controls.Add(this.lblTitProcessTitle);
            this.Controls.Add(this.btnContinue);
            this.Controls.Add(this.btnSearchPath);
            this.Controls.Add(this.txtFileName);
            this.Controls.Add(this.lblFileName);
            this.Name = "LibFrmImpXml";
            this.Controls.SetChildIndex(this.btnExit, 0);
            this.Controls.SetChildIndex(this.lblFileName, 0);
            this.Controls.SetChildIndex(this.txtFileName, 0);
            this.Controls.SetChildIndex(this.btnSearchPath, 0);
            this.Controls.SetChildIndex(this.btnContinue, 0);
            this.Controls.SetChildIndex(this.lblTitProcessTitle, 0);
            this.Controls.SetChildIndex(this.pnlProcessState, 0);
            this.Controls.SetChildIndex(this.lneProcessInfo, 0);
            this.pnlProcessState.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Called from the constructor after InitializeComponent, because it needs the controls to
        /// exist. The delegates must be created here, before any thread starts, since the worker
        /// only passes them to Invoke.
        /// </summary>
        protected override void InitializeEvents()
        {
            this.Shown += new EventHandler(this.LibFrmImpXml_Shown);
            this.btnSearchPath.Click += new EventHandler(this.btnSearchPath_Click);
            this.btnSearchPath.KeyDown += new KeyEventHandler(this.CheckForSpecialKeys);
            this.btnContinue.Click += new EventHandler(this.btnContinue_Click);
            this.btnContinue.KeyDown += new KeyEventHandler(this.CheckForSpecialKeys);
            this.btnExit.KeyDown += new KeyEventHandler(this.CheckForSpecialKeys);
            this.txtFileName.KeyDown += new KeyEventHandler(this.CheckForSpecialKeys);
            this.FormClosing += new FormClosingEventHandler(this.LibFrmImpXml_FormClosing);
            this.dLongTaskDisplayObjects = new TelneVan.DataTransfering.DlgtImportDisplayProgressObjects(this.DisplayProgressObjects);
            this.dLongTaskInitState = new TelneVan.DataTransfering.DlgtImportInitProcessState(this.InitProcessState);
            this.dLongTaskShowProgress = new TelneVan.DataTransfering.DlgtImportShowProgressBar(this.ShowProgressBar);
            this.dLongTaskAddProgress = new TelneVan.Base.DlgtAddProgress(this.IncProgress);
            this.dLongTaskEnd = new TelneVan.Base.DlgtEndProcess(this.EndImpExpProcess);
            this.dSetTitle = new TelneVan.Base.DlgtSetText(this.SetTitle);
            this.dSetFileName = new TelneVan.Base.DlgtSetText(this.SetFileName);
        }

        /// <summary>
        /// Sets Maximum before resetting Value because the ProgressBar keeps Value inside its
        /// range. For example, 250 rows with the wait flag give Maximum 250, Value 0 and a caption
        /// ending in ". Espere un momento por favor...".
        /// </summary>
        private void InitProcessState(int valMaxRecords, string valCaption, bool valAddWaitTextToCaption)
        {
            try
            {
                this.pgbProcessState.Maximum = valMaxRecords;
                this.pgbProcessState.Value = 0;
                if (valAddWaitTextToCaption)
                {
                    valCaption = (valCaption + ". Espere un momento por favor...");
                }
                this.lneProcessStateInPanelBottom.Text = valCaption;
                this.lneProcessStateInPanelBottom.Refresh();
            }
            catch (Exception exc)
            {
                TelneVan.Base.LibError.Show(exc);
            }
        }

        /// <summary>
        /// Runs on the worker thread. It marks the navigator as restoring, then shows the bar sized
        /// to the row count. For each row it looks up the primary key and inserts the row only when
        /// it is not found, so existing records are left unchanged. Progress advances for every
        /// row. For example, with 3 rows where the second exists, 2 inserts happen and the bar ends
        /// at 3 of 3.
        /// </summary>
        private void InsertDataFromXML(DataSet valDataSet)
        {
            DataRow[] rows;
            int k;
            System.Data.DataRow dr;
            string sqlWhereClause;
            string strError;
            rows = LibDb.Db.GetRows(valDataSet, "");
            this.insNavigator.RestoringData = true;
            if (this.RowCountIsValid(rows))
            {
                TelneVan.Base.LibText.TruncStr(this.insNavigator.MessageName(), 40);
                this.Invoke(this.dLongTaskShowProgress, null);
                System.Delegate method = this.dLongTaskInitState;
                object[] args = new object[]{rows.Length, "Grabando los registros válidos de: " + this.insNavigator.MessageName(), true};
                this.Invoke(method, args);
                for (k = 0; (k < rows.Length); k = (k + 1))
                {
                    dr = rows[k];
                    sqlWhereClause = LibDb.Db.WhereClauseForPrimaryKeyValue(dr);
                    if ((this.insNavigator.SearchBySqlWhereClause(sqlWhereClause, false) == false))
                    {
                        this.insNavigator.InsertFromExternalDataRow(dr, out strError);
                        if ((TelneVan.Base.LibString.Len(strError) > 0))
                        {
                            throw new Exception(strError);
                        }
                    }
                    this.Invoke(this.dLongTaskAddProgress, null);
                }
            }
        }

        /// <summary>
        /// With no thread the close goes ahead. After the end, or with LibRM.PendingRequest, the
        /// thread is aborted without asking. Otherwise the user is asked, but only when cancelling
        /// is allowed; a "No" answer, or a case where cancelling is not allowed, sets e.Cancel and
        /// keeps the dialog open.
        /// </summary>
        private void LibFrmImpXml_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if ((this.mThExecuteProcessAsync != null))
                {
                    if ((TelneVan.Base.LibRM.PendingRequest || this.EndProcessAlreadyInvoked))
                    {
                        this.mThExecuteProcessAsync.Abort();
                    }
                    else
                    {
                        if ((this.mAllowCancelProcess && TelneVan.Base.LibMsg.YesNoMsg("El proceso aún no ha concluido, si cierra esta ventana el mismo será automáticamente cancelado y por lo tanto sus datos estarán incompletos.\nEstá seguro de que desea cerrar la ventana?", "Cerrar Ventana")))
                        {
                            this.mThExecuteProcessAsync.Abort();
                        }
                        else
                        {
                            e.Cancel = true;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                TelneVan.Base.LibError.Show(exc);
            }
        }

        /// <summary>
        /// With mStartInLoad set, the work starts as if Continue were clicked; the null sender and
        /// arguments are never read on that path. It starts once the dialog is shown, not on Load:
        /// under Mono the worker's Invoke calls made while the window is still being shown run on the
        /// worker's own thread.
        /// </summary>
        private void LibFrmImpXml_Shown(object sender, EventArgs e)
        {
            try
            {
                TelneVan.Base.LibApp.AddFormToCollection(this);
                if (this.mStartInLoad)
                {
                    this.btnContinue_Click(null, null);
                }
            }
            catch (Exception exc)
            {
                TelneVan.Base.LibError.Show(exc);
            }
        }

        /// <summary>
        /// Null and empty row arrays both count as nothing to insert.
        /// </summary>
        private bool RowCountIsValid(DataRow[] valRows)
        {
            if ((((valRows != null) && (valRows.Length > 0))))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Called through Invoke from the worker thread each time the loop moves to the next file.
        /// </summary>
        private void SetFileName(string valText)
        {
            try
            {
                this.txtFileName.Text = valText;
            }
            catch (Exception exc)
            {
                TelneVan.Base.LibError.Show(exc);
            }
        }

        /// <summary>
        /// Called through Invoke from the worker thread with the action and module name for the
        /// current pair.
        /// </summary>
        private void SetTitle(string valText)
        {
            try
            {
                this.lblTitProcessTitle.Text = valText;
            }
            catch (Exception exc)
            {
                TelneVan.Base.LibError.Show(exc);
            }
        }

        /// <summary>
        /// Overrides the mStartInLoad that ConfigInputForAction chose, then blocks until the dialog
        /// closes. It uses the main form as owner when one exists, and otherwise centers the dialog
        /// on the screen.
        /// </summary>
        public void StartInstallProcess(bool valStartInLoad)
        {
            this.mStartInLoad = valStartInLoad;
            if ((TelneVan.DefGen.LibDefGen.MainForm != null))
            {
                this.ShowDialog(TelneVan.DefGen.LibDefGen.MainForm);
            }
            else
            {
                this.StartPosition = FormStartPosition.CenterScreen;
                this.ShowDialog();
            }
        }

        /// <summary>
        /// Any earlier thread is aborted and joined before it is replaced, so only one worker
        /// exists at a time. The thread is named after the current navigator and receives the text
        /// box contents as its argument.
        /// </summary>
        private void StartExecuteProcessAsync()
        {
            string fileName = this.txtFileName.Text;
            if ((this.mThExecuteProcessAsync != null))
            {
                this.mThExecuteProcessAsync.Abort();
                this.mThExecuteProcessAsync.Join();
                this.mThExecuteProcessAsync = null;
            }
            this.mThExecuteProcessAsync = new Thread(new ParameterizedThreadStart(this.ExecuteProcess));
            this.mThExecuteProcessAsync.Name = ("Importar datos de " + this.insNavigator.MessageName());
            this.mThExecuteProcessAsync.Start(fileName);
        }

        /// <summary>
        /// Invoked once for each file that has rows, just before InitProcessState sets the range.
        /// </summary>
        private void ShowProgressBar()
        {
            try
            {
                this.lneProcessStateInPanelBottom.Visible = true;
                this.pgbProcessState.Visible = true;
            }
            catch (Exception exc)
            {
                TelneVan.Base.LibError.Show(exc);
            }
        }
    }
}
