/*
 * Dialog that exports a table of a module to a delimited text file, or imports, installs or
 * re-installs the records of such a file into that table, through the module's ILibImpExp.
 * The work is done by LibImpExp: Export writes the tagged file; PrepareMfcImportProcess reads it
 * into a DataTable of strings, and this form walks its rows handing each one to the module
 * (DistributesFields, then AddRecord). Imports run on the worker thread mThExecuteProcessAsync,
 * which touches the controls only through Invoke; an export is short and runs on the UI thread.
 * The action is Importar until a derived form (LibFrmInstallTable) sets mAction. Instalar, or
 * StartProcessWithoutWaitForUserClick, starts the work as soon as the dialog is shown and closes
 * it at the end without a final message. While the worker runs, closing the dialog cancels it
 * only when mAllowCancelProcess is true and the user confirms.
 * Plain code-built form (no resources); btnExit and its click handler come from LibFrmGenericForm.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using TelneVan.Base;
using TelneVan.DefGen;
using TelneVan.Navigator;

namespace TelneVan.DataTransfering
{
    public class LibFrmImpExp : TelneVan.Base.LibFrmGenericForm
    {
        #region Variables
        //-------------------------------------------------------------------------------------
        // Falso: una vez iniciado, el proceso no puede cancelarse cerrando la ventana.
        protected bool mAllowCancelProcess;
        /// <summary>
        /// Decides the texts from ActionStr, whether the work is an export or an import, whether a
        /// lot is created (Importar only) and whether the work starts by itself (Instalar).
        /// </summary>
        protected eActionImpExp mAction;
        protected string mModuleName;
        // Nombre de la tabla con su prefijo (IG<siglas>_...).
        protected string mTableName;
        // Nulo mientras el proceso de importación no haya empezado; no se vuelve a poner en nulo.
        protected Thread mThExecuteProcessAsync;
        /// <summary>
        /// The module's interface, which supplies the navigator table and takes each record. When
        /// it is null, CanStartProcess refuses to start.
        /// </summary>
        private ILibImpExp mInsImpExp;
        /// <summary>
        /// Only controls whether a missing import file shows an error message; the process refuses
        /// to start either way.
        /// </summary>
        private bool mShowMsgIfFileMissing;
        private bool mStartProcessWithoutWaitForUserClick;
        /// <summary>
        /// Set in LibFrmImpExp_Shown just before the automatic start. It skips the overwrite
        /// question in CanStartProcess and the final messages in EndImpExpProcess.
        /// </summary>
        private bool mStartedWithoutUserClick;
        /// <summary>
        /// Set by EndImpExpProcess, or by Shown when the automatic start was refused. It blocks a
        /// second start and tells FormClosing that a close is not a cancellation.
        /// </summary>
        private bool mEndProcessAlreadyInvoked;
        /// <summary>
        /// Copied from the controls on the UI thread in StartExecuteProcessAsync, so the worker
        /// thread never reads the controls.
        /// </summary>
        private string mProcessFileName;
        private string mProcessDelimiter;
        /// <summary>
        /// Created once in InitializeImpExpEvents. The worker only passes them to InvokeInForm, so
        /// each wrapped method runs on the UI thread.
        /// </summary>
        private DlgtImportDisplayProgressObjects dDisplayProgressObjects;
        private DlgtImportInitProcessState dInitProcessState;
        private DlgtImportShowProgressBar dShowProgressBar;
        private DlgtAddProgress dAddProgress;
        private DlgtEndImpExpProcess dEndProcess;
        private DlgtSetText dShowError;
        /// <summary>
        /// Invoke passes the arguments as an object array, so ExecuteProcess must build it as a
        /// bool and then two ints, in this order.
        /// </summary>
        private delegate void DlgtEndImpExpProcess(bool valResult, int valRecordsAdded, int valRecordsRejected);
        //-------------------------------------------------------------------------------------
        protected Label lblTitProcessTitle;
        protected Label lblProcessFormatType;
        protected ComboBox cmbFormatType;
        protected Label lblFileName;
        protected TextBox txtFileName;
        protected Button btnSearchPath;
        protected Panel pnlProcessState;
        protected Button btnContinue;
        private Label lneProcessStateInPanelTop;
        private Label lneProcessStateInPanelBottom;
        private ProgressBar pgbProcessState;
        #endregion //Variables

        #region Constructores
        //-------------------------------------------------------------------------------------
        public LibFrmImpExp(string initModule, string initTableNameWithPrefix, ILibImpExp initInsImpExp, bool initShowMsgIfFileMissing)
        {
            // A failure anywhere in construction is shown, and the form is still created, possibly
            // with some texts left unset.
            try
            {
                InitializeComponent();
                // Must follow InitializeComponent, because it attaches handlers to btnContinue and
                // btnSearchPath, which are created there.
                InitializeImpExpEvents();
                mModuleName = initModule;
                mTableName = initTableNameWithPrefix;
                mInsImpExp = initInsImpExp;
                mShowMsgIfFileMissing = initShowMsgIfFileMissing;
                mAction = eActionImpExp.eAIE_Importar;
                mAllowCancelProcess = true;
                mStartProcessWithoutWaitForUserClick = false;
                mStartedWithoutUserClick = false;
                mEndProcessAlreadyInvoked = false;
                FormBorderStyle = FormBorderStyle.FixedDialog;
                LibEExportDelimiterType insDelimiterType = new LibEExportDelimiterType();
                // The selection in this combo becomes the delimiter through
                // SelectedElementInComboToDelimiter when the process starts.
                insDelimiterType.FillComboBox(ref cmbFormatType);
                lblTitProcessTitle.ForeColor = LibColor.LabelTitleForeColor();
                btnSearchPath.BackColor = LibColor.ButtonForSpecialActionBackColor();
                btnExit.Text = "&Salir";
                // These texts use mAction as it stands at this point, which was set to Importar
                // just above.
                btnContinue.Text = "&" + ActionStr() + " Datos";
                Text = ActionStr() + " Datos";
                lblTitProcessTitle.Text = ActionStr() + " datos de: " + mModuleName;
                txtFileName.Text = SuggestedFileName();
            }
            catch (Exception exception)
            {
                LibError.Show(exception);
            }
        }
        #endregion //Constructores

        #region Propiedades
        //-------------------------------------------------------------------------------------
        // Verdadero: el proceso empieza al mostrarse la ventana y ésta se cierra al terminar, sin mensaje final.
        public bool StartProcessWithoutWaitForUserClick
        {
            get { return mStartProcessWithoutWaitForUserClick; }
            set { mStartProcessWithoutWaitForUserClick = value; }
        }
        #endregion //Propiedades

        #region Windows Form Designer generated code
        //-------------------------------------------------------------------------------------
        private void InitializeComponent()
        {
            this.lblTitProcessTitle = new System.Windows.Forms.Label();
            this.lblProcessFormatType = new System.Windows.Forms.Label();
            this.cmbFormatType = new System.Windows.Forms.ComboBox();
            this.lblFileName = new System.Windows.Forms.Label();
            this.txtFileName = new System.Windows.Forms.TextBox();
            this.btnSearchPath = new System.Windows.Forms.Button();
            this.pnlProcessState = new System.Windows.Forms.Panel();
            this.lneProcessStateInPanelTop = new System.Windows.Forms.Label();
            this.lneProcessStateInPanelBottom = new System.Windows.Forms.Label();
            this.pgbProcessState = new System.Windows.Forms.ProgressBar();
            this.btnContinue = new System.Windows.Forms.Button();
            this.pnlProcessState.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblTitProcessTitle
            // 
            this.lblTitProcessTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitProcessTitle.Location = new System.Drawing.Point(8, 4);
            this.lblTitProcessTitle.Name = "lblTitProcessTitle";
            this.lblTitProcessTitle.Size = new System.Drawing.Size(544, 24);
            this.lblTitProcessTitle.TabIndex = 0;
            this.lblTitProcessTitle.Text = "lblTitProcessTitle";
            this.lblTitProcessTitle.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblProcessFormatType
            // 
            this.lblProcessFormatType.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProcessFormatType.ForeColor = System.Drawing.Color.Navy;
            this.lblProcessFormatType.Location = new System.Drawing.Point(8, 40);
            this.lblProcessFormatType.Name = "lblProcessFormatType";
            this.lblProcessFormatType.Size = new System.Drawing.Size(104, 21);
            this.lblProcessFormatType.TabIndex = 1;
            this.lblProcessFormatType.Text = "Formato";
            // 
            // cmbFormatType
            // 
            this.cmbFormatType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFormatType.Location = new System.Drawing.Point(112, 40);
            this.cmbFormatType.Name = "cmbFormatType";
            this.cmbFormatType.Size = new System.Drawing.Size(244, 21);
            this.cmbFormatType.TabIndex = 2;
            // 
            // lblFileName
            // 
            this.lblFileName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFileName.ForeColor = System.Drawing.Color.Navy;
            this.lblFileName.Location = new System.Drawing.Point(8, 72);
            this.lblFileName.Name = "lblFileName";
            this.lblFileName.Size = new System.Drawing.Size(104, 36);
            this.lblFileName.TabIndex = 3;
            this.lblFileName.Text = "Nombre del Archivo";
            // 
            // txtFileName
            // 
            this.txtFileName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtFileName.Location = new System.Drawing.Point(112, 72);
            this.txtFileName.Multiline = true;
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtFileName.Size = new System.Drawing.Size(400, 32);
            this.txtFileName.TabIndex = 4;
            // 
            // btnSearchPath
            // 
            this.btnSearchPath.Location = new System.Drawing.Point(520, 72);
            this.btnSearchPath.Name = "btnSearchPath";
            this.btnSearchPath.Size = new System.Drawing.Size(28, 24);
            this.btnSearchPath.TabIndex = 5;
            this.btnSearchPath.Text = "...";
            // 
            // pnlProcessState
            // 
            this.pnlProcessState.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlProcessState.Controls.Add(this.lneProcessStateInPanelTop);
            this.pnlProcessState.Controls.Add(this.pgbProcessState);
            this.pnlProcessState.Controls.Add(this.lneProcessStateInPanelBottom);
            this.pnlProcessState.Location = new System.Drawing.Point(8, 116);
            this.pnlProcessState.Name = "pnlProcessState";
            this.pnlProcessState.Size = new System.Drawing.Size(544, 72);
            this.pnlProcessState.TabIndex = 6;
            this.pnlProcessState.Visible = false;
            // 
            // lneProcessStateInPanelTop
            // 
            this.lneProcessStateInPanelTop.Location = new System.Drawing.Point(6, 4);
            this.lneProcessStateInPanelTop.Name = "lneProcessStateInPanelTop";
            this.lneProcessStateInPanelTop.Size = new System.Drawing.Size(528, 16);
            this.lneProcessStateInPanelTop.TabIndex = 0;
            // 
            // pgbProcessState
            // 
            this.pgbProcessState.Location = new System.Drawing.Point(6, 24);
            this.pgbProcessState.Name = "pgbProcessState";
            this.pgbProcessState.Size = new System.Drawing.Size(528, 20);
            this.pgbProcessState.TabIndex = 1;
            this.pgbProcessState.Visible = false;
            // 
            // lneProcessStateInPanelBottom
            // 
            this.lneProcessStateInPanelBottom.Location = new System.Drawing.Point(6, 48);
            this.lneProcessStateInPanelBottom.Name = "lneProcessStateInPanelBottom";
            this.lneProcessStateInPanelBottom.Size = new System.Drawing.Size(528, 16);
            this.lneProcessStateInPanelBottom.TabIndex = 2;
            this.lneProcessStateInPanelBottom.Visible = false;
            // 
            // btnContinue
            // 
            this.btnContinue.Location = new System.Drawing.Point(252, 200);
            this.btnContinue.Name = "btnContinue";
            this.btnContinue.Size = new System.Drawing.Size(136, 24);
            this.btnContinue.TabIndex = 7;
            this.btnContinue.Text = "Continuar";
            // 
            // btnExit
            // 
            this.btnExit.Location = new System.Drawing.Point(415, 200);
            this.btnExit.Size = new System.Drawing.Size(136, 24);
            this.btnExit.TabIndex = 8;
            // 
            // LibFrmImpExp
            // 
            this.ClientSize = new System.Drawing.Size(562, 236);
            this.Controls.Add(this.lblTitProcessTitle);
            this.Controls.Add(this.lblProcessFormatType);
            this.Controls.Add(this.cmbFormatType);
            this.Controls.Add(this.lblFileName);
            this.Controls.Add(this.txtFileName);
            this.Controls.Add(this.btnSearchPath);
            this.Controls.Add(this.pnlProcessState);
            this.Controls.Add(this.btnContinue);
            if (!this.Controls.Contains(this.btnExit))
            {
                this.Controls.Add(this.btnExit);
            }
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LibFrmImpExp";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "LibFrmImpExp";
            this.pnlProcessState.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        //-------------------------------------------------------------------------------------
        // Los delegados se crean antes de iniciar el hilo, que sólo los pasa a Invoke.
        private void InitializeImpExpEvents()
        {
            this.Load += new EventHandler(this.LibFrmImpExp_Load);
            this.Shown += new EventHandler(this.LibFrmImpExp_Shown);
            this.FormClosing += new FormClosingEventHandler(this.LibFrmImpExp_FormClosing);
            this.FormClosed += new FormClosedEventHandler(this.LibFrmImpExp_FormClosed);
            // KeyPreview is set in InitializeComponent, so this form-level handler sees Escape and
            // F6 before the focused control does.
            this.KeyDown += new KeyEventHandler(this.CheckForSpecialKeys);
            this.btnContinue.Click += new EventHandler(this.btnContinue_Click);
            this.btnSearchPath.Click += new EventHandler(this.btnSearchPath_Click);
            this.dDisplayProgressObjects = new DlgtImportDisplayProgressObjects(this.DisplayProgressObjects);
            this.dInitProcessState = new DlgtImportInitProcessState(this.InitProcessState);
            this.dShowProgressBar = new DlgtImportShowProgressBar(this.ShowProgressBar);
            this.dAddProgress = new DlgtAddProgress(this.IncProgress);
            this.dEndProcess = new DlgtEndImpExpProcess(this.EndImpExpProcess);
            this.dShowError = new DlgtSetText(this.ShowErrorOfProcess);
        }
        #endregion

        #region Funciones
        //-------------------------------------------------------------------------------------
        // Texto de la acción actual, usado en títulos y botones; Re-Instalar para la reinstalación.
        protected string ActionStr()
        {
            // The default branch covers Importar and any value not listed.
            switch (mAction)
            {
                case eActionImpExp.eAIE_Exportar: return "Exportar";
                case eActionImpExp.eAIE_Instalar: return "Instalar";
                case eActionImpExp.eAIE_Reinstalar: return "Re-Instalar";
                case eActionImpExp.eAIE_Convertir: return "Convertir";
                default: return "Importar";
            }
        }
        //-------------------------------------------------------------------------------------
        private bool IsExport()
        {
            return mAction == eActionImpExp.eAIE_Exportar;
        }
        //-------------------------------------------------------------------------------------
        private bool MustStartWithoutUserClick()
        {
            // Instalar always starts by itself, whatever the property holds.
            return mStartProcessWithoutWaitForUserClick || mAction == eActionImpExp.eAIE_Instalar;
        }
        //-------------------------------------------------------------------------------------
        // Carpeta de importación y exportación más el nombre de la tabla sin su prefijo.
        private string SuggestedFileName()
        {
            string path = LibWorkPaths.ImportExportDir;
            // A null table name is treated as empty, so the suggestion becomes just ".txt" after
            // the folder.
            string tableName = mTableName ?? "";
            int pos = LibString.InStr(tableName, "_");
            string fileName = LibString.Mid(tableName, pos + 1) + ".txt";
            // When no import/export folder is configured, only the bare file name is returned.
            if (LibString.Len(path) == 0)
            {
                return fileName;
            }
            return LibIO.AddSlashCharToEndOfPathIfRequired(path) + fileName;
        }
        //-------------------------------------------------------------------------------------
        // El archivo debe existir para importar; para exportar basta con una ruta válida.
        private bool CanStartProcess()
        {
            string fileName = LibString.Trim(txtFileName.Text);
            if (mInsImpExp == null)
            {
                LibMsg.PM("No fue proporcionada la interfaz de importación y exportación del módulo " + mModuleName + ".");
                return false;
            }
            if (IsExport())
            {
                // Rejects a path whose part after the last slash or backslash is empty, such as a
                // folder path ending in a separator.
                if (!LibIO.IsValidExpressionAsPath(fileName) || LibString.Len(FileNameOf(fileName)) == 0)
                {
                    LibMsg.Warning(this, "El nombre del archivo de exportación no es válido:\n" + fileName);
                    return false;
                }
                // An automatic start overwrites an existing file without asking. Answering No
                // returns false, and nothing starts.
                if (LibIO.FileExists(fileName) && !mStartedWithoutUserClick)
                {
                    return LibMsg.YesNoMsg(this, "El archivo " + fileName + " ya existe.\nDesea sobrescribirlo?", ActionStr() + " Datos");
                }
                return true;
            }
            // Importar, Instalar and Re-Instalar all read the file, so each of them requires that
            // it exists.
            if (!LibIO.FileExists(fileName))
            {
                if (mShowMsgIfFileMissing)
                {
                    LibMsg.Error(this, "El archivo especificado para la importación (" + fileName + ") no fue proporcionado o no existe.", "Importación de Datos de " + mModuleName);
                }
                return false;
            }
            return true;
        }
        //-------------------------------------------------------------------------------------
        private static string FileNameOf(string valPathAndFileName)
        {
            // Works with both separators. For "C:\dat\a.txt" the last '\' is at index 6 and '/'
            // gives -1, so Substring(7) returns "a.txt"; with no separator the whole string is
            // returned.
            int pos = Math.Max(valPathAndFileName.LastIndexOf('\\'), valPathAndFileName.LastIndexOf('/'));
            return valPathAndFileName.Substring(pos + 1);
        }
        //-------------------------------------------------------------------------------------
        // Bloquea los datos de entrada mientras corre el proceso; la salida sólo si puede cancelarse.
        private void LockInputWhileProcessRuns()
        {
            // Disabling btnContinue also blocks a second start from the button; F6 checks
            // btnContinue.Enabled for the same purpose.
            LibBaseApi.DisableControl(btnContinue);
            LibBaseApi.DisableControl(btnSearchPath);
            LibBaseApi.DisableControl(txtFileName);
            LibBaseApi.DisableControl(cmbFormatType);
            // When cancelling is allowed, btnExit stays enabled, so the user can close and answer
            // the question in FormClosing.
            if (!mAllowCancelProcess)
            {
                LibBaseApi.DisableControl(btnExit);
            }
        }
        //-------------------------------------------------------------------------------------
        private void StartExecuteProcessAsync()
        {
            mProcessFileName = LibString.Trim(txtFileName.Text);
            mProcessDelimiter = LibEExportDelimiterType.SelectedElementInComboToDelimiter(cmbFormatType);
            LockInputWhileProcessRuns();
            // Export returns before any thread is created, so mThExecuteProcessAsync stays null
            // for exports, and the guards rely on mEndProcessAlreadyInvoked instead.
            if (IsExport())
            {
                ExecuteExport();
                return;
            }
            mThExecuteProcessAsync = new Thread(new ParameterizedThreadStart(this.ExecuteProcess));
            // As a background thread it does not keep the process running once the foreground
            // threads have ended.
            mThExecuteProcessAsync.IsBackground = true;
            mThExecuteProcessAsync.Name = ActionStr() + " datos de " + mModuleName;
            // The file name goes in as the thread argument; ExecuteProcess falls back to
            // mProcessFileName when that argument is null.
            mThExecuteProcessAsync.Start(mProcessFileName);
        }
        //-------------------------------------------------------------------------------------
        // La exportación es una consulta y una escritura de archivo: corre en el hilo de la ventana.
        private void ExecuteExport()
        {
            bool result = false;
            // The previous cursor is restored in finally, so the wait cursor also goes away after
            // a failure.
            Cursor previousCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                DisplayProgressObjects(mModuleName);
                lneProcessStateInPanelTop.Text = "Exportando datos de: " + mModuleName + ". Espere un momento por favor...";
                // Refresh paints the text now, because the UI thread stays busy with the export
                // until Export returns.
                lneProcessStateInPanelTop.Refresh();
                LibImpExp insImpExp = new LibImpExp();
                result = insImpExp.Export(mInsImpExp, mModuleName, mTableName, mProcessFileName, mProcessDelimiter);
            }
            catch (Exception exception)
            {
                LibError.Show(exception);
            }
            finally
            {
                Cursor.Current = previousCursor;
            }
            // Sits outside the try, so the dialog ends even after a failure. The result is then
            // false, EndImpExpProcess shows no warning for a failed export, and the only message
            // is the one from LibError.Show.
            EndImpExpProcess(result, -1, -1);
        }
        //-------------------------------------------------------------------------------------
        // Corre en el hilo de trabajo: lee el archivo con LibImpExp y entrega cada registro al módulo.
        protected void ExecuteProcess(object thObj)
        {
            bool result = false;
            int recordsAdded = 0;
            int recordsRejected = 0;
            try
            {
                string fileName = (thObj == null) ? mProcessFileName : thObj.ToString();
                InvokeInForm(dDisplayProgressObjects, new object[] { mModuleName });
                result = ImportRecords(fileName, mProcessDelimiter, out recordsAdded, out recordsRejected);
            }
            catch (ThreadAbortException)
            {
                WriteResultLine("El proceso fue cancelado por el usuario.");
                return;
            }
            catch (Exception exception)
            {
                // Other errors are logged and shown on the UI thread. The method then falls
                // through, so the dialog still ends, with result false.
                WriteResultLine("ERROR: " + exception.Message);
                InvokeInForm(dShowError, new object[] { exception.Message });
            }
            InvokeInForm(dEndProcess, new object[] { result, recordsAdded, recordsRejected });
        }
        //-------------------------------------------------------------------------------------
        // Cada fila del archivo se pasa a DistributesFields con una fila nueva de la tabla del navegador
        // del módulo, y AddRecord graba el registro que el módulo armó con ella. Las filas que el módulo
        // rechaza se anotan, con el texto de error que devuelve, en el archivo de resultado.
        private bool ImportRecords(string valFileName, string valDelimiter, out int outRecordsAdded, out int outRecordsRejected)
        {
            bool result = false;
            outRecordsAdded = 0;
            outRecordsRejected = 0;
            StartResultFile(valFileName);
            // -1 means no lot. Only Importar creates one, so Instalar and Re-Instalar pass -1 to
            // the module.
            int lotConsecutive = -1;
            if (mAction == eActionImpExp.eAIE_Importar)
            {
                lotConsecutive = GenerateImportLot();
            }
            LibImpExp insImpExp = new LibImpExp();
            DataTable dtImport = null;
            // dtImport is filled through ref. When this returns false, no row is read and only the
            // failure line is written.
            if (insImpExp.PrepareMfcImportProcess(mInsImpExp, ref dtImport, mModuleName, mTableName, valFileName, valDelimiter, false, lotConsecutive))
            {
                // Sets the progress bar's maximum. For an empty file InitProcessState raises it to
                // 1, and the loop never runs.
                int totalRecords = dtImport.Rows.Count;
                // Both calls go through the synchronous Invoke, so the bar is visible before its
                // range is set.
                InvokeInForm(dShowProgressBar, null);
                InvokeInForm(dInitProcessState, new object[] { totalRecords, "Grabando los registros de: " + mModuleName, true });
                // The navigator table may be null; DistributesFields then receives a null row.
                DataTable dtNavigator = mInsImpExp.GetDtNavigator(mTableName);
                int rowIndex = 0;
                // The loop ends on the EofMfc cursor of insImpExp, while rowIndex indexes the same
                // rows. NextMfcRecord and rowIndex++ must advance together, or rows would be
                // skipped or read twice.
                while (!insImpExp.EofMfc(dtImport))
                {
                    DataRow importRow = dtImport.Rows[rowIndex];
                    DataRow navigatorRow = (dtNavigator != null) ? dtNavigator.NewRow() : null;
                    string errorLine = "";
                    bool recordAdded = false;
                    try
                    {
                        // AddRecord runs only when DistributesFields accepts the row. A false from
                        // either one counts the row as rejected, with any text the module put into
                        // errorLine.
                        if (mInsImpExp.DistributesFields(navigatorRow, importRow, mTableName, lotConsecutive, ref errorLine))
                        {
                            recordAdded = mInsImpExp.AddRecord(mTableName);
                        }
                    }
                    catch (ThreadAbortException)
                    {
                        // Rethrown, so a cancellation is not counted as a rejected row and reaches
                        // ExecuteProcess.
                        throw;
                    }
                    catch (Exception exception)
                    {
                        // The exception message is added after any text from the module, joined by
                        // " - ".
                        errorLine = LibText.AddElementToList(errorLine, exception.Message, " - ");
                    }
                    if (recordAdded)
                    {
                        outRecordsAdded++;
                    }
                    else
                    {
                        outRecordsRejected++;
                        // Rows are numbered from 1: rowIndex 2 is logged as "Línea 3". Without
                        // error text, a generic reason is written.
                        WriteResultLine("Línea " + LibConvert.ToStr(rowIndex + 1) + ": " + (LibString.Len(errorLine) > 0 ? errorLine : "el registro no fue grabado."));
                    }
                    insImpExp.NextMfcRecord();
                    rowIndex++;
                    // One step per row, so after 10 rows out of 10 the bar is full.
                    InvokeInForm(dAddProgress, null);
                }
                WriteResultLine("Se grabaron un total de: " + LibConvert.ToStr(outRecordsAdded) + " registros en la tabla '" + mTableName + "'.");
                // The lot number is logged only when a lot was created and at least one record was
                // saved.
                if (outRecordsAdded > 0 && lotConsecutive > 0)
                {
                    WriteResultLine("Número de Lote: " + LibConvert.ToStr(lotConsecutive) + ".");
                }
                mInsImpExp.DestroyNavigator(mTableName);
                // True means the file was processed, even when every row was rejected; for
                // example, 10 rows with none saved gives true, 0 added and 10 rejected.
                result = true;
            }
            else
            {
                WriteResultLine("No se pudo leer la estructura del archivo " + valFileName + ".");
            }
            return result;
        }
        //-------------------------------------------------------------------------------------
        // Lote de importación con el que el módulo marca los registros importados; -1 si no se pudo crear.
        private int GenerateImportLot()
        {
            int result = -1;
            try
            {
                LibImportLotNav insImportLot = new LibImportLotNav();
                // The number is taken from GenerateNextConsecutivo before the insert, and it is
                // returned only if InsertRecord succeeds.
                insImportLot.Consecutivo = insImportLot.GenerateNextConsecutivo();
                insImportLot.LotDate = LibDate.Today();
                // The description is cut to 255 characters and the user name to 10 before the
                // insert.
                insImportLot.LotDescription = LibString.Left("Importación de " + mModuleName, 255);
                insImportLot.LotUserName = LibString.Left(LibCurrentUser.UserName, 10);
                string errorMessage;
                if (insImportLot.InsertRecord(out errorMessage))
                {
                    result = insImportLot.Consecutivo;
                }
                else
                {
                    // On failure, -1 is returned and the import goes on without a lot; only the
                    // result file records why.
                    WriteResultLine("No se pudo crear el lote de importación. " + errorMessage);
                }
            }
            catch (ThreadAbortException)
            {
                // Rethrown, so a cancellation during lot creation stops the import instead of
                // being logged as a lot error.
                throw;
            }
            catch (Exception exception)
            {
                WriteResultLine("No se pudo crear el lote de importación. " + exception.Message);
            }
            return result;
        }
        //-------------------------------------------------------------------------------------
        private void StartResultFile(string valFileName)
        {
            // Write failures are ignored so that the result log can never stop the process.
            try
            {
                string resultFile = LibImportData.PathAndNameOfResultFile();
                // The previous result file is deleted, so the file holds only this run, starting
                // with the header lines below.
                LibIO.DeleteFile(resultFile);
                LibIO.WriteLineInFile(resultFile, ActionStr() + " datos de: " + mModuleName + " - " + LibConvert.ToStr(LibDate.Today()) + " " + LibDate.CurrentHourAsStr, true);
                LibIO.WriteLineInFile(resultFile, "Archivo: " + valFileName, true);
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
        //-------------------------------------------------------------------------------------
        private void WriteResultLine(string valLine)
        {
            try
            {
                // Called from both the worker and the UI thread. IO and access errors are ignored,
                // as in StartResultFile.
                LibIO.WriteLineInFile(LibImportData.PathAndNameOfResultFile(), valLine, true);
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
        //-------------------------------------------------------------------------------------
        // Invoke síncrono hacia el hilo de la ventana; no hace nada si la ventana ya se cerró.
        private void InvokeInForm(Delegate valMethod, object[] valArgs)
        {
            try
            {
                // If the window closes between this check and Invoke, the exceptions caught below
                // end the call quietly. Invoke waits until the UI method returns.
                if (!IsDisposed && IsHandleCreated)
                {
                    Invoke(valMethod, valArgs);
                }
            }
            catch (ObjectDisposedException)
            {
            }
            catch (InvalidOperationException)
            {
            }
        }
        #endregion //Funciones

        #region Estado del proceso
        //-------------------------------------------------------------------------------------
        private void DisplayProgressObjects(string valModuleName)
        {
            // Hides the bar and the bottom line until ShowProgressBar. Exports never call
            // ShowProgressBar, so they show only the top line.
            pnlProcessState.Visible = true;
            pgbProcessState.Visible = false;
            lneProcessStateInPanelBottom.Visible = false;
            lneProcessStateInPanelTop.Visible = true;
            lneProcessStateInPanelTop.Text = "Iniciando proceso de " + ActionStr() + " datos de: " + valModuleName;
            // An immediate repaint is needed on the export path, which blocks the UI thread.
            pnlProcessState.Refresh();
        }
        //-------------------------------------------------------------------------------------
        private void ShowProgressBar()
        {
            pgbProcessState.Visible = true;
            lneProcessStateInPanelBottom.Visible = true;
        }
        //-------------------------------------------------------------------------------------
        // Fija el máximo antes de reiniciar el valor, porque la barra mantiene el valor dentro de su rango.
        private void InitProcessState(int valMaxRecords, string valCaption, bool valAddWaitTextToCaption)
        {
            // For 0 records, Math.Max(0, 1) sets the maximum to 1, and Value 0 then lies inside
            // the range.
            pgbProcessState.Maximum = Math.Max(valMaxRecords, 1);
            pgbProcessState.Value = 0;
            if (valAddWaitTextToCaption)
            {
                valCaption = valCaption + ". Espere un momento por favor...";
            }
            lneProcessStateInPanelBottom.Text = valCaption;
            lneProcessStateInPanelBottom.Refresh();
        }
        //-------------------------------------------------------------------------------------
        private void IncProgress()
        {
            // Keeps Value from going past Maximum, which ProgressBar does not accept.
            if (pgbProcessState.Value < pgbProcessState.Maximum)
            {
                pgbProcessState.Value = pgbProcessState.Value + 1;
            }
        }
        //-------------------------------------------------------------------------------------
        private void ShowErrorOfProcess(string valMessage)
        {
            // Runs on the UI thread through dShowError. The worker waits in Invoke until the
            // message is dismissed.
            LibMsg.Error(this, "Ocurrió un error durante el proceso de " + ActionStr() + " datos de " + mModuleName + ":\n" + valMessage, Text);
        }
        //-------------------------------------------------------------------------------------
        // Marca el fin antes de cerrar, para que FormClosing no pregunte. El mensaje final se omite cuando el
        // proceso empezó sin esperar al usuario. valRecordsAdded es -1 para la exportación.
        private void EndImpExpProcess(bool valResult, int valRecordsAdded, int valRecordsRejected)
        {
            // Set first because the worker is still alive inside Invoke; without the flag, the
            // Close below would make FormClosing ask to cancel.
            mEndProcessAlreadyInvoked = true;
            if (!mStartedWithoutUserClick)
            {
                StringBuilder message = new StringBuilder();
                if (valResult)
                {
                    message.Append("El proceso de " + lblTitProcessTitle.Text + " ha concluido.");
                    if (IsExport())
                    {
                        message.Append("\nArchivo generado: " + mProcessFileName);
                    }
                    else
                    {
                        message.Append("\nSe grabaron " + LibConvert.ToStr(valRecordsAdded) + " registros.");
                        if (valRecordsRejected > 0)
                        {
                            message.Append("\n" + LibConvert.ToStr(valRecordsRejected) + " registros no fueron grabados; vea el detalle en:\n" + LibImportData.PathAndNameOfResultFile());
                        }
                    }
                    LibMsg.Information(this, message.ToString(), Text);
                }
                else if (!IsExport())
                {
                    LibMsg.Warning(this, "El proceso de " + lblTitProcessTitle.Text + " no pudo completarse.\nVea el detalle en: " + LibImportData.PathAndNameOfResultFile());
                }
            }
            if (valResult)
            {
                // DialogResult is set only on success; on failure it is left as it is.
                DialogResult = DialogResult.OK;
            }
            // Closes in every case, failure included.
            Close();
        }
        #endregion //Estado del proceso

        #region Eventos
        //-------------------------------------------------------------------------------------
        private void LibFrmImpExp_Load(object sender, EventArgs e)
        {
            try
            {
                // Paired with RemoveFormFromCollection in FormClosed.
                LibApp.AddFormToCollection(this);
            }
            catch (Exception exception)
            {
                LibError.Show(exception);
            }
        }
        //-------------------------------------------------------------------------------------
        // Instalar, o StartProcessWithoutWaitForUserClick, arranca el proceso en cuanto se ve la ventana;
        // si no puede arrancar (por ejemplo, no existe el archivo) la ventana se cierra.
        private void LibFrmImpExp_Shown(object sender, EventArgs e)
        {
            try
            {
                if (MustStartWithoutUserClick())
                {
                    // Set before btnContinue_Click, so CanStartProcess skips the overwrite
                    // question and EndImpExpProcess skips the final messages.
                    mStartedWithoutUserClick = true;
                    // Paints the window before the work, since an export blocks the UI thread
                    // until it ends.
                    Refresh();
                    btnContinue_Click(this, EventArgs.Empty);
                    // Three outcomes are possible. A finished export has already closed the window
                    // and set the flag. A started import has set the thread and stays open. A
                    // refused start has set neither, so the window closes here.
                    if (mThExecuteProcessAsync == null && !mEndProcessAlreadyInvoked)
                    {
                        mEndProcessAlreadyInvoked = true;
                        Close();
                    }
                }
            }
            catch (Exception exception)
            {
                LibError.Show(exception);
            }
        }
        //-------------------------------------------------------------------------------------
        // Sólo arranca una vez por ventana, aunque se pulse varias veces el botón o F6.
        protected virtual void btnContinue_Click(object sender, EventArgs e)
        {
            try
            {
                // CanStartProcess, with its questions, is reached only when nothing has started or
                // finished yet.
                if (mThExecuteProcessAsync == null && !mEndProcessAlreadyInvoked && CanStartProcess())
                {
                    StartExecuteProcessAsync();
                }
            }
            catch (Exception exception)
            {
                LibError.Show(exception);
            }
        }
        //-------------------------------------------------------------------------------------
        private void btnSearchPath_Click(object sender, EventArgs e)
        {
            try
            {
                string filter = LibDialog.Filter("Archivos de Texto", "txt") + "|" + LibDialog.Filter("Archivos CSV", "csv") + "|Todos los Archivos (*.*)|*.*";
                if (IsExport())
                {
                    using (SaveFileDialog sfdSearchFile = new SaveFileDialog())
                    {
                        sfdSearchFile.Filter = filter;
                        // Turned off because CanStartProcess already asks before overwriting.
                        sfdSearchFile.OverwritePrompt = false;
                        // Only the file-name part of the current text is offered to the dialog.
                        sfdSearchFile.FileName = FileNameOf(txtFileName.Text);
                        if (sfdSearchFile.ShowDialog(this) == DialogResult.OK)
                        {
                            txtFileName.Text = sfdSearchFile.FileName;
                        }
                    }
                }
                else
                {
                    using (OpenFileDialog ofdSearchFile = new OpenFileDialog())
                    {
                        string fileName = LibDialog.SearchFilePath(this, ofdSearchFile, filter, "", true, true);
                        // Only a non-empty result replaces the text box.
                        if (LibString.Len(fileName) > 0)
                        {
                            txtFileName.Text = fileName;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                LibError.Show(exception);
            }
        }
        //-------------------------------------------------------------------------------------
        // Escape equivale a Salir y F6 a Continuar.
        private void CheckForSpecialKeys(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Escape)
                {
                    e.Handled = true;
                    // Goes through btnExit, so Escape does whatever that button's click handler
                    // does.
                    btnExit.PerformClick();
                }
                else if (e.KeyCode == Keys.F6)
                {
                    e.Handled = true;
                    // The handler is called directly, so the Enabled check stands in for the
                    // disabled button; once the process has started, F6 does nothing.
                    if (btnContinue.Enabled)
                    {
                        btnContinue_Click(sender, e);
                    }
                }
            }
            catch (Exception exception)
            {
                LibError.Show(exception);
            }
        }
        //-------------------------------------------------------------------------------------
        // Con el proceso en curso, la ventana sólo se cierra (cancelándolo) si se permite y el usuario lo confirma.
        private void LibFrmImpExp_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Applies only to a live worker with no end yet; exports and finished runs close
                // without a question.
                if (mThExecuteProcessAsync != null && mThExecuteProcessAsync.IsAlive && !mEndProcessAlreadyInvoked)
                {
                    // When LibRM.PendingRequest is true, the worker is aborted without asking,
                    // even if cancelling is not allowed.
                    if (LibRM.PendingRequest)
                    {
                        mThExecuteProcessAsync.Abort();
                    }
                    else if (mAllowCancelProcess && LibMsg.YesNoMsg(this, "El proceso aún no ha concluido, si cierra esta ventana el mismo será automáticamente cancelado y por lo tanto sus datos estarán incompletos.\nEstá seguro de que desea cerrar la ventana?", "Cerrar Ventana"))
                    {
                        // Abort raises ThreadAbortException in the worker; ImportRecords rethrows
                        // it and ExecuteProcess logs the cancellation.
                        mThExecuteProcessAsync.Abort();
                    }
                    else
                    {
                        // The window stays open and the worker goes on. This also happens without
                        // any question when mAllowCancelProcess is false.
                        e.Cancel = true;
                    }
                }
            }
            catch (Exception exception)
            {
                LibError.Show(exception);
            }
        }
        //-------------------------------------------------------------------------------------
        private void LibFrmImpExp_FormClosed(object sender, FormClosedEventArgs e)
        {
            LibApp.RemoveFormFromCollection(this);
        }
        #endregion //Eventos
    }
}
