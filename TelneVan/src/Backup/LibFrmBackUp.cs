/*
 * Dialog for backing up and restoring the program's data. It is set up by one of four
 * InitLookAndFeel methods:
 *  - ForBackUp: the user picks the kind of backup (current company, all companies in one file, or
 *    one file per company), the destination folder and the file name, and Continue runs it.
 *  - ForBackUpSpecial: the same, with the kind fixed by the text of the menu option.
 *  - ForAutomaticBackUp: no input; StartBackupProcess runs the backup at once (showing only the
 *    progress) and leaves BackupResult and AutomaticBackUpFileName for the caller.
 *  - ForRestore: the user picks a backup zip (or the caller gives one, which cannot be changed);
 *    Continue first reads it (unzips it into a temporary folder, checks program initials, database
 *    version and time zone through LibRestore, and lists the companies it holds), and a second
 *    Continue restores the checked companies.
 * A backup is LibBackUp's work: every program table is saved as <table>.rst (DataSet XML with
 * schema) in a temporary folder, filtered by the company for a one-company backup, and the folder
 * is zipped. A restore reads every .rst back and inserts its rows into the table of the same name
 * (the prefix IG<initials>_ plus the file name), row by row through the program's data adapters.
 * A row whose primary key already exists is updated with the values of the backup when
 * LibRestore.OverwriteTables is set, and left as it is otherwise. Rows refused by the database
 * (for example because their parent row is in a table not restored yet) are tried again in later
 * passes while any pass restores something; the rest are written to LibRestore.LogPathAndFileName,
 * which LibBackUpMenu prints as "REGISTROS NO RECUPERADOS". The version tables of the program are
 * never restored, and the library parameters only when LibRestore.OverwriteParameters is set.
 * The application takes part through ILibBackupRestore: GetSettings (controller table, current
 * company, initials), ExecuteProcessForRestoreCompany before each company is restored, and
 * ExecuteProcessAfterRestoreData at the end. All the work runs on the UI thread, because
 * LibBackUp updates the label and progress bar it is given directly.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using TelneVan.Base;
using TelneVan.DbAdo;
using TelneVan.DefGen;
using TelneVan.IOMng;

namespace TelneVan.Backup
{
    /// <summary>
    /// One instance serves a single mode, chosen by whichever InitLookAndFeel method runs.
    /// Continue, SetLayout, SetProcessIsRunning and the close handlers all branch on mMode.
    /// mSettings stays null until one of those methods has run, and HasController and every method
    /// that reads the controller settings dereference it, so an Init method has to be called before
    /// the window is shown or StartBackupProcess is used.
    /// </summary>
    public class LibFrmBackUp : System.Windows.Forms.Form
    {
        #region Tipos
        //-------------------------------------------------------------------------------------
        private enum eFormMode
        {
            /// <summary>
            /// BackUp and BackUpSpecial follow the same Continue path (ExecuteBackUpFromUserInput).
            /// They differ only in that BackUpSpecial disables the type group after choosing the
            /// type from the menu text.
            /// </summary>
            BackUp,
            BackUpSpecial,
            /// <summary>
            /// AutomaticBackUp is the only mode with no Continue case. Its buttons and close box
            /// are hidden, and StartBackupProcess drives it directly.
            /// </summary>
            AutomaticBackUp,
            /// <summary>
            /// Restore is the only mode that takes two steps. mRestoreFileRead tells Continue
            /// whether to read the zip or restore the checked items.
            /// </summary>
            Restore
        }
        //-------------------------------------------------------------------------------------
        // Empresa (registro de la tabla controladora) contenida en un respaldo; Consecutive -1 representa
        // toda la información del respaldo cuando éste no trae tabla controladora.
        private class CompanyItem
        {
            /// <summary>
            /// This is compared against the controller's consecutive column of every restored table
            /// in RowBelongsToRestoredCompanies. It is parsed through LibConvert.ToInt of its text
            /// form, so a backup value of "3" and a database value of 3 match.
            /// </summary>
            public int Consecutive;
            /// <summary>
            /// When the settings name no code field, or the row lacks that column, this holds the
            /// consecutive as text. CompanyExistsInDataBase compares it against the code column
            /// only when a code field is set.
            /// </summary>
            public string Code;
            /// <summary>
            /// Falls back to Code, so an item with neither a code field nor a name field shows its
            /// consecutive twice in ToString, for example "4 - 4".
            /// </summary>
            public string Name;
            public override string ToString()
            {
                // The list box, the per-company log lines and the restore history all use this
                // text. For example, Code "001" and Name "Central" give "001 - Central", while an
                // empty Code gives just "Central".
                if (Consecutive < 0)
                {
                    return Name;
                }
                return LibString.Len(Code) > 0 ? Code + " - " + Name : Name;
            }
        }
        //-------------------------------------------------------------------------------------
        // Filas de una tabla del respaldo que faltan por restaurar, con el último error de cada una.
        private class RestoreTableWork
        {
            public string TableName;
            /// <summary>
            /// PendingRows and PendingErrors are parallel lists: PendingErrors[i] is the last error
            /// met by PendingRows[i]. Before the first pass it is "". RestoreRowsOfTable replaces
            /// both lists together after each pass so the indices stay aligned.
            /// </summary>
            public List<DataRow> PendingRows = new List<DataRow>();
            public List<string> PendingErrors = new List<string>();
            /// <summary>
            /// RestoredRows counts inserted and overwritten rows. NotRestoredRows counts rows kept
            /// because they already existed, plus the rows still pending when the retry loop stops.
            /// </summary>
            public int RestoredRows;
            public int NotRestoredRows;
        }
        #endregion //Tipos

        #region Variables
        //-------------------------------------------------------------------------------------
        private eFormMode mMode;
        /// <summary>
        /// This is null in automatic backups and may be null from callers too, so every call
        /// through it is guarded.
        /// </summary>
        private ILibBackupRestore mInsBackupRestore;
        private recBackUpSettings mSettings;
        /// <summary>
        /// Created only by InitBackUpCommon. It serves the suggested names and the single-file
        /// backup, while automatic and per-company backups build their own workers, so its
        /// BackUpType is only changed by ExecuteBackUpFromUserInput.
        /// </summary>
        private LibBackUp mInsBackUp;
        /// <summary>
        /// In the interactive modes this is kept in step with the radio buttons, but
        /// ExecuteBackUpFromUserInput reads the buttons again through SelectedBackUpType.
        /// StartBackupProcess is the one reader that relies on the stored value.
        /// </summary>
        private eBackUpType mBackUpType;
        /// <summary>
        /// Handed to every LibBackUp worker as the parent of its temporary folder. In restore mode
        /// it is the program folder under which RESTAURAR is made.
        /// </summary>
        private string mParentPathForTempFolder;
        private string mDestinyBackupFolder;
        private bool mBackupResult;
        private string mAutomaticBackUpFileName;
        private int mCompaniesCheckedIndicesCount;
        /// <summary>
        /// Blocks a second Continue while work is running and cancels user closing in FormClosing.
        /// It is set by SetProcessIsRunning, or directly by StartBackupProcess, which does not
        /// touch the controls.
        /// </summary>
        private bool mProcessIsRunning;
        /// <summary>
        /// Raised around the program's own writes to txtFileName, so that txtFileName_TextChanged
        /// does not take them for a user picking another backup file.
        /// </summary>
        private bool mUpdatingSuggestedFileName;
        /// <summary>
        /// False means the next Continue reads the zip. True means the checked list describes the
        /// extracted files and the next Continue restores them. Any change to the file name sets it
        /// back to false.
        /// </summary>
        private bool mRestoreFileRead;
        /// <summary>
        /// Starts under the program folder, but ReadBackUpFile switches it to the system temp
        /// folder when that one cannot be created. Later steps read the .rst files from whichever
        /// folder it then holds.
        /// </summary>
        private string mRestoreTempFolder;
        /// <summary>
        /// Captured only when a read succeeds. The confirmation text, the log header and the
        /// history line therefore name the zip whose contents are actually extracted, even if the
        /// text box is later edited.
        /// </summary>
        private string mRestoreZipFileName;
        /// <summary>
        /// A running count across every table and every retry pass. It feeds the progress bar,
        /// whose maximum is the total of rows chosen for restoring.
        /// </summary>
        private int mRestoreProcessedRows;
        //-------------------------------------------------------------------------------------
        private Label lblTitProcessTitle;
        private Panel pnlBackUpType;
        private GroupBox grpBackUpType;
        private RadioButton rbtOneCompany;
        private RadioButton rbtAllCompanies;
        private RadioButton rbtAllCompaniesIndiv;
        private Panel pnlBackUpPath;
        private Label lblBackUpPath;
        private TextBox txtBackUpPath;
        private Button btnSearchBackUpPath;
        private Panel pnlFileName;
        private Label lblFileName;
        private TextBox txtFileName;
        private Button btnSearchFile;
        private Panel pnlCompanies;
        private Label lblCompanies;
        private CheckedListBox clbCompanies;
        private Panel pnlRestoreOptions;
        private CheckBox chkOverwriteTables;
        private CheckBox chkOverwriteParameters;
        private CheckBox chkOverwriteNoAsk;
        private Panel pnlProcessState;
        private Label lblProcessState;
        private ProgressBar pgbProcessState;
        private Button btnContinue;
        private Button btnExit;
        #endregion //Variables

        #region Constructores
        //-------------------------------------------------------------------------------------
        public LibFrmBackUp()
        {
            // The controls must exist before InitializeEvents wires their handlers. The
            // constructor only sets defaults; the mode, settings and layout come from an Init
            // method.
            InitializeComponent();
            InitializeEvents();
            mBackupResult = false;
            mAutomaticBackUpFileName = "";
            mCompaniesCheckedIndicesCount = 0;
            mProcessIsRunning = false;
            mRestoreFileRead = false;
            // This default is used until an Init method or SelectBackUpType replaces it.
            mBackUpType = eBackUpType.AllCompanies;
            lblTitProcessTitle.ForeColor = LibColor.LabelTitleForeColor();
            btnSearchBackUpPath.BackColor = LibColor.ButtonForSpecialActionBackColor();
            btnSearchFile.BackColor = LibColor.ButtonForSpecialActionBackColor();
        }
        #endregion //Constructores

        #region Propiedades
        //-------------------------------------------------------------------------------------
        // Resultado del último respaldo hecho con esta ventana.
        public bool BackupResult
        {
            // Reset at the start of StartBackupProcess and overwritten after each interactive
            // attempt, so it reflects the latest run only.
            get { return mBackupResult; }
        }
        //-------------------------------------------------------------------------------------
        // Ruta y nombre del zip creado por el respaldo automático; vacío si no se creó.
        public string AutomaticBackUpFileName
        {
            get { return mAutomaticBackUpFileName; }
        }
        //-------------------------------------------------------------------------------------
        // Cantidad de empresas marcadas que fueron restauradas (1 cuando se restauró toda la información de un
        // respaldo sin tabla controladora); 0 si no se restauró nada.
        public int CompaniesCheckedIndicesCount
        {
            // Set only after RestoreTables returns in ExecuteRestore. ExecuteRestore also uses it
            // afterwards to decide whether to report success and close the window.
            get { return mCompaniesCheckedIndicesCount; }
        }
        #endregion //Propiedades

        #region Inicialización según el proceso
        //-------------------------------------------------------------------------------------
        public void InitLookAndFeelForBackUp(ILibBackupRestore refZipInterface, string valProgramDir)
        {
            mMode = eFormMode.BackUp;
            InitBackUpCommon(refZipInterface, valProgramDir, "Respaldo de Datos");
            // The current company is preselected when there is one; otherwise all companies go in
            // one file.
            SelectBackUpType(HasCurrentCompany() ? eBackUpType.OneCompany : eBackUpType.AllCompanies);
        }
        //-------------------------------------------------------------------------------------
        // El texto del menú fija el tipo de respaldo: "Todas"/"Total"/"Todo" respalda todas las empresas
        // (con "Individual", un archivo por empresa); cualquier otro texto, la empresa actual.
        public void InitLookAndFeelForBackUpSpecial(ILibBackupRestore refZipInterface, string valProgramDir, string valTextActualMenu)
        {
            mMode = eFormMode.BackUpSpecial;
            InitBackUpCommon(refZipInterface, valProgramDir, valTextActualMenu);
            // For example, the menu text "Respaldo Total" gives AllCompanies and "Respaldo
            // Individual" gives AllCompaniesIndiv.
            eBackUpType backUpType = BackUpTypeFromMenuText(valTextActualMenu);
            // Both OneCompany and AllCompaniesIndiv fall back to AllCompanies when there is no
            // current company. For example, "Respaldo Individual" with current consecutive 0 ends
            // as one file with all companies.
            if (backUpType != eBackUpType.AllCompanies && !HasCurrentCompany())
            {
                backUpType = eBackUpType.AllCompanies;
            }
            SelectBackUpType(backUpType);
            // The group is disabled after the type is checked, and SetProcessIsRunning keeps it
            // disabled in this mode, so the menu's choice cannot be changed.
            LibBaseApi.DisableControl(grpBackUpType);
        }
        //-------------------------------------------------------------------------------------
        public void InitLookAndFeelForRestore(ILibBackupRestore refZipInterface, string valProgramDir, string valLogicUnitDir, string valBackUpFileName = "")
        {
            mMode = eFormMode.Restore;
            mInsBackupRestore = refZipInterface;
            // No LibBackUp worker is made in this mode, so mInsBackUp stays null.
            // UpdateSuggestedFileName and the radio handler both avoid it here.
            mSettings = CompleteSettings(refZipInterface != null ? refZipInterface.GetSettings() : null);
            mParentPathForTempFolder = valProgramDir;
            // The history file goes to the logic unit folder when there is one, and to the program
            // folder otherwise. The not-restored log is placed in the same folder.
            string historyFolder = LibString.Len(valLogicUnitDir) > 0 ? valLogicUnitDir : valProgramDir;
            LibRestore.HistoryFolder = PathWithSeparator(historyFolder);
            LibRestore.LogPathAndFileName = PathWithSeparator(NativePath(historyFolder)) + "Rest_NoRec.txt";
            LibRestore.ShowRestoreMessages = true;
            LibRestore.MyCurrentFrmInstance = this;
            // The extraction folder, for example "<program folder>/RESTAURAR/". It is shared with
            // LibRestore through its static TempFolder, which DeleteRestoreTempFolder points back
            // here before deleting.
            mRestoreTempFolder = PathWithSeparator(NativePath(valProgramDir)) + "RESTAURAR" + Path.DirectorySeparatorChar;
            LibRestore.TempFolder = mRestoreTempFolder;
            Text = "Restauración de Datos";
            lblTitProcessTitle.Text = "Restauración de Datos";
            lblFileName.Text = "Archivo de Respaldo";
            txtFileName.Text = valBackUpFileName;
            // A file given by the caller cannot be edited, and btnSearchFile is hidden just below
            // for the same condition, so the user can only read that backup.
            txtFileName.ReadOnly = LibString.Len(valBackUpFileName) > 0;
            // Default options: overwrite existing rows and parameters, and ask before each
            // company. ExecuteRestore copies these to LibRestore only when the user confirms.
            chkOverwriteTables.Checked = true;
            chkOverwriteParameters.Checked = true;
            chkOverwriteNoAsk.Checked = false;
            lblCompanies.Text = LibString.Len(mSettings.ControllerPromptForMessages) > 0 ? "Información contenida en el respaldo (" + mSettings.ControllerPromptForMessages + ")" : "Información contenida en el respaldo";
            btnContinue.Text = "&Leer Respaldo";
            btnSearchFile.Visible = !txtFileName.ReadOnly;
            SetLayout(pnlFileName, pnlCompanies, pnlRestoreOptions, pnlProcessState);
            // The list and options stay disabled until ReadBackUpFile has filled the list.
            // SetProcessIsRunning re-enables them only when mRestoreFileRead is set.
            EnableRestoreSelection(false);
        }
        //-------------------------------------------------------------------------------------
        // Prepara el respaldo automático; StartBackupProcess lo ejecuta.
        public void InitLookAndFeelForAutomaticBackUp(recBackUpSettings refSettings, string valParentPathForTempFolder, string valDestinyBackupFolder, eBackUpType valBackUpType)
        {
            mMode = eFormMode.AutomaticBackUp;
            mInsBackupRestore = null;
            // The caller's settings are completed in place when they lack the program initials or
            // database version, since CompleteSettings fills the same record it receives.
            mSettings = CompleteSettings(refSettings);
            mParentPathForTempFolder = valParentPathForTempFolder;
            mDestinyBackupFolder = valDestinyBackupFolder;
            mBackUpType = valBackUpType;
            Text = "Respaldo Automático de Datos";
            lblTitProcessTitle.Text = "Respaldo Automático de Datos";
            // With no close box and no buttons, the user cannot stop the run. StartBackupProcess
            // closes the window itself when it showed it.
            ControlBox = false;
            btnContinue.Visible = false;
            btnExit.Visible = false;
            // SetLayout also reads mMode here, which was set above, to size the window without
            // room for the buttons.
            SetLayout(pnlProcessState);
        }
        //-------------------------------------------------------------------------------------
        private void InitBackUpCommon(ILibBackupRestore refZipInterface, string valProgramDir, string valTitle)
        {
            mInsBackupRestore = refZipInterface;
            mSettings = CompleteSettings(refZipInterface != null ? refZipInterface.GetSettings() : null);
            // This must be set before NewBackUpWorker on the next line, which reads it as the
            // worker's temporary parent folder.
            mParentPathForTempFolder = valProgramDir;
            mInsBackUp = NewBackUpWorker(mSettings);
            Text = valTitle;
            lblTitProcessTitle.Text = valTitle;
            lblFileName.Text = "Nombre del Archivo";
            btnContinue.Text = "&Respaldar";
            btnSearchFile.Visible = false;
            rbtOneCompany.Text = "Empresa actual" + (LibString.Len(mSettings.ControllerCurrentName) > 0 ? ": " + mSettings.ControllerCurrentName : "");
            // Filled before the layout is set, so the folder is in place when the window first
            // shows.
            txtBackUpPath.Text = DefaultBackUpPath();
            // The type choice is offered only when the settings name a controller table and its
            // consecutive field. Without one, SelectedBackUpType reports AllCompanies whatever the
            // hidden buttons say.
            if (HasController())
            {
                SetLayout(pnlBackUpType, pnlBackUpPath, pnlFileName, pnlProcessState);
            }
            else
            {
                SetLayout(pnlBackUpPath, pnlFileName, pnlProcessState);
            }
            // Without a current company the first option stays disabled. The Init methods have
            // already moved the selection away from it in that case.
            rbtOneCompany.Enabled = HasCurrentCompany();
        }
        #endregion //Inicialización según el proceso

        #region Métodos llamados por LibBackUp y LibRestore
        //-------------------------------------------------------------------------------------
        // Ejecuta el respaldo automático; con valShowProgressWindow la ventana se muestra mientras dura.
        public void StartBackupProcess(bool valShowProgressWindow)
        {
            // Both results are cleared first, so a failed run leaves BackupResult false and
            // AutomaticBackUpFileName empty for the caller.
            mBackupResult = false;
            mAutomaticBackUpFileName = "";
            try
            {
                if (valShowProgressWindow)
                {
                    // The window is shown modeless and repainted before the synchronous work
                    // starts on this thread; otherwise it would not paint until the backup ended.
                    StartPosition = FormStartPosition.CenterScreen;
                    Show();
                    Refresh();
                }
                // Set directly, not through SetProcessIsRunning, because the automatic layout has
                // no input controls to disable. It still makes FormClosing refuse a user close.
                mProcessIsRunning = true;
                string destinyFolder = PathWithSeparator(NativePath(mDestinyBackupFolder));
                // The destination is created before the zip name is worked out, so
                // NameForZipOfAutomaticBackup gets an existing folder.
                LibIO.CreateDir(destinyFolder);
                // A fresh worker built from mSettings. The automatic mode never creates
                // mInsBackUp.
                LibBackUp insBackUp = NewBackUpWorker(mSettings);
                insBackUp.BackUpType = mBackUpType;
                string zipFileName = LibBackUp.NameForZipOfAutomaticBackup(destinyFolder, insBackUp.SuggestedFileName(mBackUpType, true));
                mBackupResult = ExecuteOneBackUp(insBackUp, zipFileName);
                if (mBackupResult)
                {
                    // The file name is exposed only when the zip was made and found on disk.
                    mAutomaticBackUpFileName = zipFileName;
                }
            }
            catch (Exception exception)
            {
                mBackupResult = false;
                // The warning appears only when the program has a main form. Otherwise the failure
                // is reported only through BackupResult.
                if (LibDefGen.MainForm != null)
                {
                    LibMsg.Warning("No se pudo realizar el respaldo automático de los datos:\n" + exception.Message);
                }
            }
            finally
            {
                mProcessIsRunning = false;
                // Only a window this method showed is closed here, and mProcessIsRunning is
                // cleared just before, so FormClosing lets it close.
                if (valShowProgressWindow)
                {
                    Close();
                }
            }
        }
        //-------------------------------------------------------------------------------------
        // Texto del estado del proceso y, si valCurrentRecord no es negativo, posición de la barra.
        public void ModifyProcessStateFromRestore(string valNewText, int valCurrentRecord)
        {
            // LibBackUp and LibRestore may call this from another thread. Invoke runs it again on
            // the UI thread and the first call returns without touching the controls.
            if (InvokeRequired)
            {
                Invoke(new Action<string, int>(ModifyProcessStateFromRestore), new object[] { valNewText, valCurrentRecord });
                return;
            }
            pnlProcessState.Visible = true;
            lblProcessState.Text = valNewText;
            if (valCurrentRecord >= 0)
            {
                // The bar's maximum grows instead of throwing when a caller reports more rows than
                // expected. For example, Maximum 100 and record 150 set both Maximum and Value to
                // 150. A negative record leaves the bar unchanged and changes only the text.
                if (valCurrentRecord > pgbProcessState.Maximum)
                {
                    pgbProcessState.Maximum = valCurrentRecord;
                }
                pgbProcessState.Value = Math.Max(valCurrentRecord, pgbProcessState.Minimum);
            }
            // Only the panel is repainted, because the UI thread stays busy until the process
            // ends.
            pnlProcessState.Refresh();
        }
        //-------------------------------------------------------------------------------------
        public void ReinitializeMaximumPropertyOfPgb(int valTotalRecords)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<int>(ReinitializeMaximumPropertyOfPgb), new object[] { valTotalRecords });
                return;
            }
            pgbProcessState.Minimum = 0;
            pgbProcessState.Value = 0;
            // Maximum is held at 1 or more so the bar keeps a valid range. For example, a restore
            // with 0 chosen rows gets Maximum 1 and Value 0.
            pgbProcessState.Maximum = Math.Max(valTotalRecords, 1);
            pgbProcessState.Refresh();
        }
        //-------------------------------------------------------------------------------------
        public void ShowRestoreProgressBar(bool valShow)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<bool>(ShowRestoreProgressBar), new object[] { valShow });
                return;
            }
            // The panel is made visible even when the bar is being hidden, so the state label
            // still shows.
            pnlProcessState.Visible = true;
            pgbProcessState.Visible = valShow;
            pnlProcessState.Refresh();
        }
        #endregion //Métodos llamados por LibBackUp y LibRestore

        #region Respaldo
        //-------------------------------------------------------------------------------------
        // Sin valores, las siglas y la versión de base de datos salen del programa actual.
        private static recBackUpSettings CompleteSettings(recBackUpSettings valSettings)
        {
            // Only empty values are filled; values the caller supplied are kept. When ProgramInfo
            // is null they stay empty.
            recBackUpSettings result = valSettings ?? new recBackUpSettings();
            if (LibString.Len(result.ProgramInitials) == 0 && LibDefGen.ProgramInfo != null)
            {
                result.ProgramInitials = LibDefGen.ProgramInfo.ProgramInitials;
            }
            if (LibString.Len(result.CurrentDataBaseVersion) == 0 && LibDefGen.ProgramInfo != null)
            {
                result.CurrentDataBaseVersion = LibDefGen.ProgramInfo.DataBaseVersion;
            }
            return result;
        }
        //-------------------------------------------------------------------------------------
        private bool HasController()
        {
            // Both the table and its consecutive field are required. Code and name fields are
            // optional and only shape the list texts and the company lookup.
            return LibString.Len(mSettings.ControllerTableName) > 0 && LibString.Len(mSettings.ControllerConsecutiveFieldName) > 0;
        }
        //-------------------------------------------------------------------------------------
        private bool HasCurrentCompany()
        {
            // A consecutive of 0 or less means there is no current company, so the "current
            // company" option cannot be used.
            return HasController() && mSettings.ControllerCurrentConsecutive > 0;
        }
        //-------------------------------------------------------------------------------------
        private static eBackUpType BackUpTypeFromMenuText(string valTextActualMenu)
        {
            string text = valTextActualMenu ?? "";
            // "Individual" is tested first, so a text such as "Todas las empresas Individual"
            // gives one file per company and not a single file.
            if (LibString.InStr(text, "Individual", false) >= 0)
            {
                return eBackUpType.AllCompaniesIndiv;
            }
            if (LibString.InStr(text, "Todas", false) >= 0 || LibString.InStr(text, "Total", false) >= 0 || LibString.InStr(text, "Todo", false) >= 0)
            {
                return eBackUpType.AllCompanies;
            }
            // Any text without those words, including an empty one, means the current company. The
            // Init method then downgrades it if no current company exists.
            return eBackUpType.OneCompany;
        }
        //-------------------------------------------------------------------------------------
        private LibBackUp NewBackUpWorker(recBackUpSettings valSettings)
        {
            // Reads mParentPathForTempFolder at call time, so the Init methods set that field
            // before creating workers.
            return new LibBackUp(valSettings, mParentPathForTempFolder);
        }
        //-------------------------------------------------------------------------------------
        private string DefaultBackUpPath()
        {
            // With a logic unit folder, backups go to its automatic backup folder. Otherwise they
            // go to the program folder, ending in a separator.
            if (LibString.Len(LibWorkPaths.LogicUnitDir) > 0)
            {
                return NativePath(LibWorkPaths.AutomaticBackUpDir(false));
            }
            return PathWithSeparator(NativePath(mParentPathForTempFolder));
        }
        //-------------------------------------------------------------------------------------
        private void SelectBackUpType(eBackUpType valBackUpType)
        {
            mBackUpType = valBackUpType;
            // Setting Checked also raises CheckedChanged, which updates the name again. That event
            // does not fire when the button was already checked, so the explicit
            // UpdateSuggestedFileName below covers that case.
            switch (valBackUpType)
            {
                case eBackUpType.OneCompany: rbtOneCompany.Checked = true; break;
                case eBackUpType.AllCompaniesIndiv: rbtAllCompaniesIndiv.Checked = true; break;
                default: rbtAllCompanies.Checked = true; break;
            }
            UpdateSuggestedFileName();
        }
        //-------------------------------------------------------------------------------------
        private eBackUpType SelectedBackUpType()
        {
            if (!HasController())
            {
                return eBackUpType.AllCompanies;
            }
            if (rbtOneCompany.Checked)
            {
                return eBackUpType.OneCompany;
            }
            if (rbtAllCompaniesIndiv.Checked)
            {
                return eBackUpType.AllCompaniesIndiv;
            }
            return eBackUpType.AllCompanies;
        }
        //-------------------------------------------------------------------------------------
        // Con un archivo por empresa los nombres salen de cada empresa, así que no se pide nombre.
        private void UpdateSuggestedFileName()
        {
            mUpdatingSuggestedFileName = true;
            eBackUpType backUpType = SelectedBackUpType();
            // For one file per company the box is disabled and given a hint text.
            // BackUpInputIsValid does not read it for that type.
            txtFileName.Enabled = backUpType != eBackUpType.AllCompaniesIndiv;
            if (backUpType == eBackUpType.AllCompaniesIndiv)
            {
                txtFileName.Text = "(nombre de cada empresa + fecha)";
            }
            else if (mInsBackUp != null)
            {
                txtFileName.Text = mInsBackUp.SuggestedFileName(backUpType, true);
            }
            mUpdatingSuggestedFileName = false;
        }
        //-------------------------------------------------------------------------------------
        private static string CleanFileName(string valFileName)
        {
            // The extension is removed because BackUpInputIsValid appends ".zip". For example, "
            // Copia.ZIP " becomes "Copia".
            string result = LibString.Trim(valFileName);
            if (result.EndsWith(".zip", StringComparison.OrdinalIgnoreCase))
            {
                result = result.Substring(0, result.Length - 4);
            }
            // The platform's invalid characters are removed first. The explicit list then removes
            // the Windows-forbidden ones even where the platform allows them, so "Copia:2/3"
            // becomes "Copia23".
            result = LibString.EraseInvalidCharsFromText(result, Path.GetInvalidFileNameChars());
            result = LibString.EraseInvalidCharsFromText(result, "\\/:*?\"<>|");
            return LibString.Trim(result);
        }
        //-------------------------------------------------------------------------------------
        // Carpetas del sistema donde no se permite dejar el respaldo.
        private static bool IsSystemFolder(string valPath)
        {
            Environment.SpecialFolder[] systemFolders = new Environment.SpecialFolder[] {
                Environment.SpecialFolder.Windows, Environment.SpecialFolder.System, Environment.SpecialFolder.SystemX86,
                Environment.SpecialFolder.ProgramFiles, Environment.SpecialFolder.ProgramFilesX86 };
            // Only exact matches are refused. For example, "C:\Windows\" matches C:\Windows, but
            // "C:\Windows\Temp" does not. Folders that Environment.GetFolderPath reports as empty
            // are skipped.
            string path = valPath.TrimEnd('\\', '/');
            foreach (Environment.SpecialFolder folder in systemFolders)
            {
                string systemPath = Environment.GetFolderPath(folder);
                if (LibString.Len(systemPath) > 0 && LibString.S1IsEqualToS2(path, systemPath.TrimEnd('\\', '/')))
                {
                    return true;
                }
            }
            return false;
        }
        //-------------------------------------------------------------------------------------
        private bool BackUpInputIsValid(out string outDestinyFolder, out string outZipFileName)
        {
            // Computed before any check, so the out value is set even when the method returns
            // false.
            outDestinyFolder = PathWithSeparator(NativePath(LibString.Trim(txtBackUpPath.Text)));
            outZipFileName = "";
            // The checks run in order (valid path, system folder, folder exists or can be created,
            // file name), and each failure shows its own message and stops.
            if (!LibIO.IsValidExpressionAsPath(LibString.Trim(txtBackUpPath.Text)))
            {
                LibMsg.Warning(this, "Debe indicar una carpeta válida para el respaldo.");
                return false;
            }
            if (IsSystemFolder(outDestinyFolder))
            {
                LibMsg.Information(this, "Por medidas de seguridad del sistema operativo, no puede crearse el respaldo en la ruta especificada.", Text);
                return false;
            }
            if (!LibIO.DirExists(outDestinyFolder) && !LibIO.CreateDir(outDestinyFolder))
            {
                LibMsg.Warning(this, "No se pudo crear la carpeta: " + outDestinyFolder);
                return false;
            }
            if (SelectedBackUpType() != eBackUpType.AllCompaniesIndiv)
            {
                // For one file per company outZipFileName stays "", because
                // ExecuteBackUpForEachCompany names each file itself.
                string fileName = CleanFileName(txtFileName.Text);
                if (LibString.Len(fileName) == 0)
                {
                    // A name left empty after cleaning falls back to the suggested name. For
                    // example, "???" cleans to "" and the worker's suggestion is used.
                    fileName = mInsBackUp.SuggestedFileName(SelectedBackUpType(), true);
                }
                outZipFileName = outDestinyFolder + fileName + ".zip";
                if (LibIO.FileExists(outZipFileName))
                {
                    // Answering No cancels the whole backup. Answering Yes leaves the old file for
                    // the zip step to overwrite.
                    if (!LibMsg.YesNoMsg(this, "El Archivo " + outZipFileName + " ya existe.\nDesea sobrescribirlo?", "Respaldo"))
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        //-------------------------------------------------------------------------------------
        private void ExecuteBackUpFromUserInput()
        {
            string destinyFolder;
            string zipFileName;
            if (!BackUpInputIsValid(out destinyFolder, out zipFileName))
            {
                return;
            }
            eBackUpType backUpType = SelectedBackUpType();
            bool result = false;
            int companiesCount = 0;
            Cursor previousCursor = Cursor.Current;
            try
            {
                // Controls are disabled and the flag raised before the long synchronous work. The
                // finally block below restores them even when the backup throws.
                SetProcessIsRunning(true);
                Cursor.Current = Cursors.WaitCursor;
                if (backUpType == eBackUpType.AllCompaniesIndiv)
                {
                    result = ExecuteBackUpForEachCompany(destinyFolder, out companiesCount);
                }
                else
                {
                    // The shared worker takes the chosen type, which decides whether LibBackUp
                    // filters the tables by the current company.
                    mInsBackUp.BackUpType = backUpType;
                    result = ExecuteOneBackUp(mInsBackUp, zipFileName);
                }
            }
            catch (Exception exception)
            {
                result = false;
                // An error is shown and counted as failure. The window stays open with a failure
                // message so the user can change the input and try again.
                LibError.Show(exception);
            }
            finally
            {
                Cursor.Current = previousCursor;
                SetProcessIsRunning(false);
            }
            // Set after the finally block, so it also records an exception as false.
            mBackupResult = result;
            if (result)
            {
                string message = "El proceso de Respaldo ha concluido.";
                if (backUpType == eBackUpType.AllCompaniesIndiv)
                {
                    message += "\nSe crearon " + LibConvert.ToStr(companiesCount) + " archivos en la carpeta: " + destinyFolder;
                }
                else
                {
                    message += "\nArchivo generado: " + zipFileName;
                }
                LibMsg.Information(this, message, Text);
                // The window closes only on success.
                Close();
            }
            else
            {
                ModifyProcessStateFromRestore("El respaldo no pudo completarse.", -1);
            }
        }
        //-------------------------------------------------------------------------------------
        // Guarda las tablas como .rst en la carpeta temporal del respaldo, las comprime en el zip y borra la carpeta.
        private bool ExecuteOneBackUp(LibBackUp refInsBackUp, string valZipFileName)
        {
            bool result = false;
            // The text is set with -1 so the bar keeps its position until LibBackUp drives it.
            ModifyProcessStateFromRestore("Preparando el respaldo...", -1);
            ShowRestoreProgressBar(true);
            if (!refInsBackUp.CreateTempFolder())
            {
                // Thrown before the try, so no cleanup is attempted for a folder that was never
                // created. Callers catch it as a failed backup.
                throw new IOException("No se pudo crear la carpeta temporal del respaldo: " + refInsBackUp.TempFolder);
            }
            try
            {
                // The label and bar are passed straight to LibBackUp, which updates them while it
                // saves each table.
                refInsBackUp.SaveDataIntoTextFiles(lblProcessState, pgbProcessState);
                ModifyProcessStateFromRestore("Comprimiendo la información en: " + valZipFileName, -1);
                // Success requires both ZipFiles returning true and the zip being found on disk.
                result = LibBackUp.ZipFiles(refInsBackUp.TempFolder, valZipFileName, null) && LibIO.FileExists(valZipFileName);
            }
            finally
            {
                // The temporary .rst folder is deleted whether saving or zipping succeeded or
                // threw.
                refInsBackUp.DeleteTempFolder();
            }
            return result;
        }
        //-------------------------------------------------------------------------------------
        // Un zip por cada empresa de la tabla controladora, con el nombre sugerido para cada una.
        private bool ExecuteBackUpForEachCompany(string valDestinyFolder, out int outCompaniesCount)
        {
            bool result = true;
            outCompaniesCount = 0;
            // One row per company, ordered by consecutive (see SqlForCompanies).
            DataTable companies = LibDb.Db.OpenResulsetAsTable(SqlForCompanies());
            if (!LibDataTable.DataTableHasRows(companies))
            {
                // With no companies, nothing is created and the method reports failure.
                LibMsg.Warning(this, "No hay información de " + mSettings.ControllerPromptForMessages + " para respaldar.");
                return false;
            }
            foreach (DataRow company in companies.Rows)
            {
                CompanyItem item = CompanyItemFromRow(company);
                // The title shows the company being saved, and is repainted because the UI thread
                // stays busy.
                lblTitProcessTitle.Text = Text + " - " + item.ToString();
                lblTitProcessTitle.Refresh();
                // Each worker gets its own copy of the settings with that company as current, so
                // LibBackUp filters its tables by it and suggests a name from it.
                recBackUpSettings companySettings = SettingsForCompany(item);
                LibBackUp insBackUp = NewBackUpWorker(companySettings);
                insBackUp.BackUpType = eBackUpType.OneCompany;
                string zipFileName = valDestinyFolder + insBackUp.SuggestedFileName(eBackUpType.OneCompany, true) + ".zip";
                if (ExecuteOneBackUp(insBackUp, zipFileName))
                {
                    outCompaniesCount++;
                }
                else
                {
                    // A failed company does not stop the loop; the remaining companies are still
                    // saved.
                    result = false;
                }
            }
            // For example, 3 companies with 2 saved return false with a count of 2. The caller
            // then shows the failure text and not the count.
            return result && outCompaniesCount > 0;
        }
        //-------------------------------------------------------------------------------------
        private string SqlForCompanies()
        {
            // For example, fields "Consecutivo, Codigo, Nombre" give "SELECT Consecutivo, Codigo,
            // Nombre FROM <controller table> ORDER BY Consecutivo". Missing optional fields are
            // left out.
            string fields = mSettings.ControllerConsecutiveFieldName;
            if (LibString.Len(mSettings.ControllerCodeFieldName) > 0)
            {
                fields += ", " + mSettings.ControllerCodeFieldName;
            }
            if (LibString.Len(mSettings.ControllerNameFieldName) > 0)
            {
                fields += ", " + mSettings.ControllerNameFieldName;
            }
            return "SELECT " + fields + " FROM " + mSettings.ControllerTableName + " ORDER BY " + mSettings.ControllerConsecutiveFieldName;
        }
        //-------------------------------------------------------------------------------------
        private CompanyItem CompanyItemFromRow(DataRow valRow)
        {
            CompanyItem result = new CompanyItem();
            // Columns are read by name, so the same method serves rows from the database and rows
            // from the backup's controller .rst.
            result.Consecutive = LibConvert.ToInt(LibConvert.ToStr(valRow[mSettings.ControllerConsecutiveFieldName]));
            // For example, consecutive 4 with no code column gives Code "4" and, with no name
            // column either, Name "4".
            result.Code = LibString.Len(mSettings.ControllerCodeFieldName) > 0 && valRow.Table.Columns.Contains(mSettings.ControllerCodeFieldName)
                ? LibString.Trim(LibConvert.ToStr(valRow[mSettings.ControllerCodeFieldName])) : LibConvert.ToStr(result.Consecutive);
            result.Name = LibString.Len(mSettings.ControllerNameFieldName) > 0 && valRow.Table.Columns.Contains(mSettings.ControllerNameFieldName)
                ? LibString.Trim(LibConvert.ToStr(valRow[mSettings.ControllerNameFieldName])) : result.Code;
            return result;
        }
        //-------------------------------------------------------------------------------------
        // Copia de la configuración con la empresa indicada como actual y sin otros controladores.
        private recBackUpSettings SettingsForCompany(CompanyItem valCompany)
        {
            // The copy is made field by field, so mSettings keeps its own current company while
            // each worker gets another.
            recBackUpSettings result = new recBackUpSettings();
            result.ControllerTableName = mSettings.ControllerTableName;
            result.ControllerConsecutiveFieldName = mSettings.ControllerConsecutiveFieldName;
            result.ControllerCodeFieldName = mSettings.ControllerCodeFieldName;
            result.ControllerNameFieldName = mSettings.ControllerNameFieldName;
            result.ControllerPromptForMessages = mSettings.ControllerPromptForMessages;
            result.ProgramInitials = mSettings.ProgramInitials;
            result.CurrentDataBaseVersion = mSettings.CurrentDataBaseVersion;
            result.ControllerCurrentConsecutive = valCompany.Consecutive;
            result.ControllerCurrentCode = valCompany.Code;
            result.ControllerCurrentName = valCompany.Name;
            return result;
        }
        #endregion //Respaldo

        #region Restauración
        //-------------------------------------------------------------------------------------
        // Prefijo de las tablas del programa, el mismo que LibBackUp exige para respaldarlas.
        private string TablePrefix()
        {
            // Built from "IG", part of the program initials, and "_". TableNameForRstFile and
            // TableIsValidForRestore both build full table names from it.
            return "IG" + LibString.Mid(mSettings.ProgramInitials, 0, 3) + "_";
        }
        //-------------------------------------------------------------------------------------
        private void EnableRestoreSelection(bool valEnabled)
        {
            clbCompanies.Enabled = valEnabled;
            chkOverwriteTables.Enabled = valEnabled;
            chkOverwriteParameters.Enabled = valEnabled;
            // The "do not ask" option is enabled only with a controller, since only controller
            // companies are asked about one by one.
            chkOverwriteNoAsk.Enabled = valEnabled && HasController();
        }
        //-------------------------------------------------------------------------------------
        // Vuelve al primer paso (leer el respaldo) cuando cambia el archivo escogido.
        private void ResetRestoreSelection()
        {
            // Forgets the read backup. The extracted files stay in the temp folder until a new
            // read recreates it or the window closes.
            mRestoreFileRead = false;
            clbCompanies.Items.Clear();
            btnContinue.Text = "&Leer Respaldo";
            EnableRestoreSelection(false);
        }
        //-------------------------------------------------------------------------------------
        private void DeleteRestoreTempFolder()
        {
            try
            {
                if (LibString.Len(mRestoreTempFolder) > 0 && LibIO.DirExists(mRestoreTempFolder))
                {
                    // LibRestore.TempFolder is static shared state, so it is pointed back at this
                    // window's folder before LibRestore deletes it.
                    LibRestore.TempFolder = mRestoreTempFolder;
                    LibRestore.DeleteTempFolder();
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
        //-------------------------------------------------------------------------------------
        // Primer paso: extrae el respaldo y verifica que pueda restaurarse en esta base de datos.
        private void ReadBackUpFile()
        {
            string zipFileName = LibString.Trim(txtFileName.Text);
            // A missing file stops the read before any folder is created.
            if (!LibIO.FileExists(zipFileName))
            {
                LibMsg.Warning(this, "El archivo especificado no existe.");
                return;
            }
            bool fileIsValid = false;
            Cursor previousCursor = Cursor.Current;
            try
            {
                SetProcessIsRunning(true);
                Cursor.Current = Cursors.WaitCursor;
                ModifyProcessStateFromRestore("Extrayendo la información del respaldo...", -1);
                LibRestore.TempFolder = mRestoreTempFolder;
                // When the folder under the program cannot be created, the system temp folder is
                // used instead. Later steps follow mRestoreTempFolder wherever it ends.
                if (!LibRestore.CreateTempFolder())
                {
                    mRestoreTempFolder = PathWithSeparator(Path.GetTempPath()) + "RESTAURAR" + Path.DirectorySeparatorChar;
                    LibRestore.TempFolder = mRestoreTempFolder;
                    LibRestore.CreateTempFolder();
                }
                LibRestore.UnZipFile(mRestoreTempFolder, zipFileName, true, false, true, null);
                // A zip without .rst files is not a data backup. It is refused with a warning and
                // its extracted files are deleted below.
                if (!LibFile.ExistFilesWithPatternInPath(mRestoreTempFolder, "*.rst"))
                {
                    LibMsg.Warning(this, "El archivo seleccionado no contiene información de respaldo de datos.");
                }
                else if (LibRestore.VersionInformationAppliesForRestoringData(mSettings.ProgramInitials, mSettings.CurrentDataBaseVersion)
                    && LibRestore.TimeZoneIsValidForRestoringData(mSettings.ProgramInitials))
                {
                    fileIsValid = FillCompaniesList();
                }
            }
            catch (Exception exception)
            {
                LibMsg.Error(this, "No se pudo leer el archivo de respaldo:\n" + zipFileName + "\n\n" + exception.Message, Text);
            }
            finally
            {
                Cursor.Current = previousCursor;
                SetProcessIsRunning(false);
            }
            // Only a read that reached FillCompaniesList moves to the second step. Any other
            // outcome deletes the extracted files and clears the state text.
            if (fileIsValid)
            {
                mRestoreFileRead = true;
                mRestoreZipFileName = zipFileName;
                btnContinue.Text = "&Restaurar Datos";
                EnableRestoreSelection(true);
                ModifyProcessStateFromRestore("Marque la información que desea restaurar y presione <Restaurar Datos>.", 0);
            }
            else
            {
                DeleteRestoreTempFolder();
                ModifyProcessStateFromRestore("", 0);
            }
        }
        //-------------------------------------------------------------------------------------
        // Empresas de la tabla controladora del respaldo, todas marcadas; sin ella, una sola línea con toda
        // la información del respaldo.
        private bool FillCompaniesList()
        {
            clbCompanies.Items.Clear();
            if (HasController())
            {
                // The controller's data is read from its own .rst in the extracted folder, not
                // from the database, so the list shows the companies inside the backup.
                string controllerFile = LibRestore.PathAndFileNameForTable(mSettings.ControllerTableName);
                DataTable controllerData = ReadRstFile(controllerFile);
                // A controller file that is missing, unreadable as tables, or lacks the
                // consecutive column leaves the list empty, and the whole-backup item below is
                // used instead.
                if (controllerData != null && controllerData.Columns.Contains(mSettings.ControllerConsecutiveFieldName))
                {
                    foreach (DataRow row in controllerData.Rows)
                    {
                        clbCompanies.Items.Add(CompanyItemFromRow(row), true);
                    }
                }
            }
            // The -1 item lets a backup without controller data be restored as a whole.
            // ExecuteRestore treats it as "restore everything".
            if (clbCompanies.Items.Count == 0)
            {
                CompanyItem allData = new CompanyItem();
                allData.Consecutive = -1;
                allData.Code = "";
                allData.Name = "Toda la información contenida en el respaldo";
                clbCompanies.Items.Add(allData, true);
            }
            // The method returns true in each case, since the list holds at least the whole-backup
            // item.
            return true;
        }
        //-------------------------------------------------------------------------------------
        private static DataTable ReadRstFile(string valPathAndFileName)
        {
            if (!LibIO.FileExists(valPathAndFileName))
            {
                return null;
            }
            DataSet data = new DataSet();
            // ReadSchema applies the schema written inside the .rst, so columns come back with
            // their saved types rather than as text.
            data.ReadXml(valPathAndFileName, XmlReadMode.ReadSchema);
            if (data.Tables.Count == 0)
            {
                return null;
            }
            // Only the first table is used, since each .rst holds one table.
            return data.Tables[0];
        }
        //-------------------------------------------------------------------------------------
        private List<CompanyItem> CheckedCompanies()
        {
            List<CompanyItem> result = new List<CompanyItem>();
            foreach (object item in clbCompanies.CheckedItems)
            {
                // The items keep the list order, which is the order of the controller .rst.
                result.Add((CompanyItem)item);
            }
            return result;
        }
        //-------------------------------------------------------------------------------------
        private bool CompanyExistsInDataBase(CompanyItem valCompany)
        {
            // With a code field set, companies are matched by code, so a company may exist under
            // another consecutive. Without one, the consecutive is used.
            if (LibString.Len(mSettings.ControllerCodeFieldName) > 0)
            {
                return RowsWhere(mSettings.ControllerTableName, mSettings.ControllerCodeFieldName + " = @Valor", new SqlParameter("@Valor", valCompany.Code)).Rows.Count > 0;
            }
            return RowsWhere(mSettings.ControllerTableName, mSettings.ControllerConsecutiveFieldName + " = @Valor", new SqlParameter("@Valor", valCompany.Consecutive)).Rows.Count > 0;
        }
        //-------------------------------------------------------------------------------------
        // Filas de la tabla que cumplen la condición, con sus valores pasados como parámetros.
        private static DataTable RowsWhere(string valTableName, string valWhereClause, params SqlParameter[] valParameters)
        {
            // The table name and the condition are joined into the SQL text, while the values
            // travel as SqlParameter objects.
            IDbDataAdapter adapter = LibDb.Db.InitDataAdapterOnlyWithSelectCommand("SELECT * FROM " + valTableName + " WHERE " + valWhereClause);
            foreach (SqlParameter parameter in valParameters)
            {
                adapter.SelectCommand.Parameters.Add(parameter);
            }
            return LibDb.Db.OpenDataSet(valTableName, adapter, false).Tables[0];
        }
        //-------------------------------------------------------------------------------------
        private eGender GenderOfControllerPrompt()
        {
            string prompt = LibString.Trim(mSettings.ControllerPromptForMessages);
            // Used to word the per-company question. For example, "Empresa" gives Female and
            // "Negocio" gives Male.
            return prompt.EndsWith("a", StringComparison.OrdinalIgnoreCase) ? eGender.Female : eGender.Male;
        }
        //-------------------------------------------------------------------------------------
        // Segundo paso: restaura las empresas marcadas, consultando a la aplicación por cada una.
        private void ExecuteRestore()
        {
            List<CompanyItem> companies = CheckedCompanies();
            if (companies.Count == 0)
            {
                LibMsg.Warning(this, "Debe marcar la información que desea restaurar.");
                return;
            }
            // The options are copied to LibRestore's static fields before the confirmation,
            // because the message below reads OverwriteTables and the later steps read all three.
            LibRestore.OverwriteTables = chkOverwriteTables.Checked;
            LibRestore.OverwriteParameters = chkOverwriteParameters.Checked;
            LibRestore.OverwriteNoAsk = chkOverwriteNoAsk.Checked;
            if (!LibMsg.YesNoMsg(this, "El proceso de restauración grabará en la base de datos actual la información del respaldo:\n" + mRestoreZipFileName
                + (LibRestore.OverwriteTables ? "\n\nLos registros que ya existen serán sustituidos por los del respaldo." : "\n\nLos registros que ya existen se conservarán.")
                + "\n\nDesea continuar?", "ADVERTENCIA"))
            {
                return;
            }
            Cursor previousCursor = Cursor.Current;
            bool restoreAll = false;
            List<int> consecutives = new List<int>();
            List<string> restoredNames = new List<string>();
            int notRestoredRows = 0;
            int restoredRows = 0;
            try
            {
                SetProcessIsRunning(true);
                Cursor.Current = Cursors.WaitCursor;
                // The log starts fresh before the loop, so refusals by the user or the application
                // are written to it too.
                StartRestoreLog();
                foreach (CompanyItem company in companies)
                {
                    // The whole-backup item skips the company questions. It is restored with every
                    // row of every table.
                    if (company.Consecutive < 0)
                    {
                        restoreAll = true;
                        restoredNames.Add(company.Name);
                        continue;
                    }
                    ModifyProcessStateFromRestore("Preparando la restauración de: " + company.ToString(), -1);
                    // Whether the company already exists changes the question LibRestore asks.
                    // LibRestore also receives OverwriteNoAsk through its static field.
                    bool alreadyExists = CompanyExistsInDataBase(company);
                    if (!LibRestore.ContinueProcessOfRestoreCompany(company.Name, mSettings.ControllerPromptForMessages, alreadyExists, GenderOfControllerPrompt()))
                    {
                        WriteRestoreLogLine(mSettings.ControllerPromptForMessages + " " + company.ToString() + ": no fue restaurada por decisión del usuario.");
                        continue;
                    }
                    // The application can veto a company after the user agreed. A vetoed company
                    // is logged and its rows are not restored.
                    if (mInsBackupRestore != null && !mInsBackupRestore.ExecuteProcessForRestoreCompany(company.Code))
                    {
                        WriteRestoreLogLine(mSettings.ControllerPromptForMessages + " " + company.ToString() + ": la aplicación no permitió restaurarla.");
                        continue;
                    }
                    consecutives.Add(company.Consecutive);
                    restoredNames.Add(company.ToString());
                }
                // When every company was refused, nothing is read or written, and
                // mCompaniesCheckedIndicesCount keeps its earlier value.
                if (restoreAll || consecutives.Count > 0)
                {
                    RestoreTables(restoreAll, consecutives, out restoredRows, out notRestoredRows);
                    // For example, 3 checked companies with 1 refused give 2. The whole-backup
                    // item gives 1.
                    mCompaniesCheckedIndicesCount = restoreAll ? 1 : consecutives.Count;
                    WriteRestoreHistory(restoredNames, restoredRows, notRestoredRows);
                    if (mInsBackupRestore != null)
                    {
                        // Runs once after all tables are written, not once per company.
                        mInsBackupRestore.ExecuteProcessAfterRestoreData();
                    }
                }
            }
            catch (Exception exception)
            {
                // The error goes to the log as well, so the log records why a restore stopped
                // halfway.
                WriteRestoreLogLine("ERROR: " + exception.Message);
                LibError.Show(exception);
            }
            finally
            {
                Cursor.Current = previousCursor;
                SetProcessIsRunning(false);
            }
            if (mCompaniesCheckedIndicesCount > 0)
            {
                // The extracted files are deleted only after a restore that counted companies.
                // Otherwise they stay for another attempt until the window closes.
                DeleteRestoreTempFolder();
                string message = "El proceso de Restauración de Datos ha concluido.\nSe recuperaron " + LibConvert.ToStr(restoredRows) + " registros.";
                if (notRestoredRows > 0)
                {
                    message += "\n" + LibConvert.ToStr(notRestoredRows) + " registros no pudieron ser recuperados; vea el detalle en:\n" + LibRestore.LogPathAndFileName;
                }
                LibMsg.Information(this, message, Text);
                Close();
            }
            else
            {
                ModifyProcessStateFromRestore("No se restauró ninguna información.", 0);
            }
        }
        //-------------------------------------------------------------------------------------
        // Nombre de la tabla de un .rst: el prefijo del programa más el nombre del archivo (LibBackUp
        // nombra cada archivo con el nombre de su tabla sin el prefijo).
        private string TableNameForRstFile(string valPathAndFileName)
        {
            // For example, ".../RESTAURAR/Clientes.rst" gives the program prefix followed by
            // "Clientes".
            return TablePrefix() + Path.GetFileNameWithoutExtension(valPathAndFileName);
        }
        //-------------------------------------------------------------------------------------
        // Las tablas de versión describen el programa instalado, no los datos: nunca se restauran.
        private bool TableIsValidForRestore(string valTableName)
        {
            // The version and installation tables are skipped without a log line. The parameters
            // table and tables missing from the database are skipped with a line explaining why.
            string prefix = TablePrefix();
            string[] neverRestored = new string[] { "Version", "VersionLib", "InstalledVersion", "CompanyInfo", "ParametrosMsdeManager" };
            foreach (string tableName in neverRestored)
            {
                if (LibString.S1IsEqualToS2(valTableName, prefix + tableName))
                {
                    return false;
                }
            }
            // This skip is decided at read time from OverwriteParameters, which ExecuteRestore set
            // from the check box.
            if (!LibRestore.OverwriteParameters && LibString.S1IsEqualToS2(valTableName, prefix + "ParametersLib"))
            {
                WriteRestoreLogLine("Tabla " + valTableName + ": no se restauró (los parámetros actuales se conservan).");
                return false;
            }
            // A table in the backup that this database lacks is skipped rather than failing the
            // whole restore.
            if (!LibDb.Db.TableExists(valTableName))
            {
                WriteRestoreLogLine("Tabla " + valTableName + ": no existe en la base de datos actual; su información no fue restaurada.");
                return false;
            }
            return true;
        }
        //-------------------------------------------------------------------------------------
        // Lee cada .rst del respaldo y graba sus filas (de las empresas escogidas) en su tabla. La tabla
        // controladora va primero; las filas rechazadas se reintentan mientras alguna pasada grabe algo.
        private void RestoreTables(bool valRestoreAll, List<int> valConsecutives, out int outRestoredRows, out int outNotRestoredRows)
        {
            outRestoredRows = 0;
            outNotRestoredRows = 0;
            List<RestoreTableWork> works = new List<RestoreTableWork>();
            string[] files = Directory.GetFiles(mRestoreTempFolder, "*.rst");
            // Sorting case-insensitively gives a fixed order of tables in every pass and in the
            // summary.
            Array.Sort(files, StringComparer.OrdinalIgnoreCase);
            int totalRows = 0;
            foreach (string file in files)
            {
                string tableName = TableNameForRstFile(file);
                if (!TableIsValidForRestore(tableName))
                {
                    continue;
                }
                ModifyProcessStateFromRestore("Leyendo del respaldo la tabla: " + tableName, -1);
                DataTable source = ReadRstFile(file);
                if (source == null)
                {
                    continue;
                }
                RestoreTableWork work = new RestoreTableWork();
                work.TableName = tableName;
                foreach (DataRow row in source.Rows)
                {
                    // Rows of companies not chosen are dropped here, so they are neither counted
                    // in the progress total nor logged.
                    if (RowBelongsToRestoredCompanies(row, valRestoreAll, valConsecutives))
                    {
                        work.PendingRows.Add(row);
                        // A placeholder keeps PendingErrors aligned with PendingRows until a pass
                        // records a real error.
                        work.PendingErrors.Add("");
                    }
                }
                totalRows += work.PendingRows.Count;
                // The controller table goes first, so company rows exist before the rows that
                // refer to them are inserted.
                if (HasController() && LibString.S1IsEqualToS2(tableName, mSettings.ControllerTableName))
                {
                    works.Insert(0, work);
                }
                else
                {
                    works.Add(work);
                }
            }
            mRestoreProcessedRows = 0;
            ReinitializeMaximumPropertyOfPgb(totalRows);
            ShowRestoreProgressBar(true);
            // Starts true only to enter the loop. Each pass then sets it again from what that pass
            // resolved.
            bool somethingRestored = true;
            int pass = 0;
            // The loop stops when a pass resolves nothing or no row is pending, so it ends after
            // at most one pass more than the rows it resolves. For example, 100 rows: pass 1
            // resolves 90, pass 2 resolves 8, pass 3 resolves 0, and 2 rows are logged.
            while (somethingRestored && PendingRowsCount(works) > 0)
            {
                somethingRestored = false;
                pass++;
                foreach (RestoreTableWork work in works)
                {
                    if (work.PendingRows.Count > 0 && RestoreRowsOfTable(work, pass) > 0)
                    {
                        somethingRestored = true;
                    }
                }
            }
            foreach (RestoreTableWork work in works)
            {
                // Rows still pending are logged with the error of their last attempt and counted
                // as not restored.
                for (int i = 0; i < work.PendingRows.Count; i++)
                {
                    work.NotRestoredRows++;
                    WriteRestoreLogLine("Tabla " + work.TableName + ", registro " + RowDescription(work.PendingRows[i]) + ": " + work.PendingErrors[i]);
                }
                outRestoredRows += work.RestoredRows;
                outNotRestoredRows += work.NotRestoredRows;
            }
            WriteRestoreLogLine("");
            WriteRestoreLogLine("RESUMEN");
            foreach (RestoreTableWork work in works)
            {
                WriteRestoreLogLine("Tabla " + work.TableName + ": " + LibConvert.ToStr(work.RestoredRows) + " registros recuperados, " + LibConvert.ToStr(work.NotRestoredRows) + " no recuperados.");
            }
            // The bar is set to the total at the end, whether or not every row was resolved.
            ModifyProcessStateFromRestore("Restauración concluida.", totalRows);
        }
        //-------------------------------------------------------------------------------------
        private bool RowBelongsToRestoredCompanies(DataRow valRow, bool valRestoreAll, List<int> valConsecutives)
        {
            // Rows are kept when everything is restored, when there is no controller, or when the
            // table has no consecutive column, as in shared tables. For example, with companies
            // {1, 3} chosen, a row with consecutive 2 is dropped.
            if (valRestoreAll || !HasController() || !valRow.Table.Columns.Contains(mSettings.ControllerConsecutiveFieldName))
            {
                return true;
            }
            object value = valRow[mSettings.ControllerConsecutiveFieldName];
            if (value == DBNull.Value)
            {
                // A row with a null consecutive belongs to no single company and is restored with
                // any selection.
                return true;
            }
            return valConsecutives.Contains(LibConvert.ToInt(LibConvert.ToStr(value)));
        }
        //-------------------------------------------------------------------------------------
        private static int PendingRowsCount(List<RestoreTableWork> valWorks)
        {
            int result = 0;
            foreach (RestoreTableWork work in valWorks)
            {
                result += work.PendingRows.Count;
            }
            return result;
        }
        //-------------------------------------------------------------------------------------
        // Una pasada sobre las filas pendientes de una tabla. Devuelve cuántas quedaron resueltas (grabadas,
        // actualizadas o conservadas); las que la base de datos rechaza quedan pendientes con su error.
        private int RestoreRowsOfTable(RestoreTableWork refWork, int valPass)
        {
            int resolved = 0;
            // The first pass shows the table name. Later passes add the retry number, for example
            // "(reintento 2)" on the third pass.
            ModifyProcessStateFromRestore("Restaurando la tabla: " + refWork.TableName + (valPass > 1 ? " (reintento " + LibConvert.ToStr(valPass - 1) + ")" : ""), mRestoreProcessedRows);
            // The condition matches no row, so the data set brings the table's columns and schema
            // with no data, ready to receive one new row at a time.
            IDbDataAdapter insertAdapter = LibDb.Db.InitDataAdapter("SELECT * FROM " + refWork.TableName + " WHERE 1 = 0");
            DataSet insertData = LibDb.Db.OpenDataSet(refWork.TableName, insertAdapter, true);
            DataTable destiny = insertData.Tables[0];
            // The key is looked up once per pass and used to find existing rows for every source
            // row.
            DataColumn[] primaryKey = PrimaryKeyOf(destiny, refWork.TableName);
            List<DataRow> stillPendingRows = new List<DataRow>();
            List<string> stillPendingErrors = new List<string>();
            foreach (DataRow sourceRow in refWork.PendingRows)
            {
                string errorMessage = "";
                bool done = false;
                DataRow newRow = destiny.NewRow();
                try
                {
                    CopyValuesToDestinyRow(sourceRow, newRow);
                    List<SqlParameter> keyValues = new List<SqlParameter>();
                    string whereClause = WhereClauseForKey(newRow, primaryKey, keyValues);
                    // With no key, nothing is looked up and every row goes to insert.
                    DataTable existingRows = LibString.Len(whereClause) > 0 ? RowsWhere(refWork.TableName, whereClause, keyValues.ToArray()) : null;
                    if (existingRows != null && existingRows.Rows.Count > 0)
                    {
                        // A row that already exists counts as resolved either way, so it is never
                        // retried. Only overwriting counts it as restored.
                        done = true;
                        if (LibRestore.OverwriteTables)
                        {
                            UpdateExistingRow(insertAdapter, existingRows, newRow, primaryKey);
                            refWork.RestoredRows++;
                        }
                        else
                        {
                            refWork.NotRestoredRows++;
                            WriteRestoreLogLine("Tabla " + refWork.TableName + ", registro " + RowDescription(sourceRow) + ": ya existe en la base de datos; se conservó el registro actual.");
                        }
                    }
                    else
                    {
                        // Rows are sent one at a time, so a refused row does not stop the others.
                        // AcceptChanges and Clear empty the table so the next update sends only
                        // the next row.
                        destiny.Rows.Add(newRow);
                        LibDb.Db.UpdateAdapter(insertAdapter, insertData);
                        insertData.AcceptChanges();
                        destiny.Clear();
                        done = true;
                        refWork.RestoredRows++;
                    }
                }
                catch (Exception exception)
                {
                    // The unsent row is discarded, so the next insert does not send it again. The
                    // row stays pending with this message.
                    insertData.RejectChanges();
                    errorMessage = exception.Message;
                }
                if (done)
                {
                    resolved++;
                    mRestoreProcessedRows++;
                    // The bar is repainted every 50 resolved rows rather than on each row.
                    if (mRestoreProcessedRows % 50 == 0)
                    {
                        ModifyProcessStateFromRestore(lblProcessState.Text, mRestoreProcessedRows);
                    }
                }
                else
                {
                    stillPendingRows.Add(sourceRow);
                    stillPendingErrors.Add(errorMessage);
                }
            }
            destiny.Clear();
            // The lists are swapped for the rows left pending, with their new errors, ready for
            // the next pass.
            refWork.PendingRows = stillPendingRows;
            refWork.PendingErrors = stillPendingErrors;
            ModifyProcessStateFromRestore(lblProcessState.Text, mRestoreProcessedRows);
            return resolved;
        }
        //-------------------------------------------------------------------------------------
        // Clave primaria del esquema leído; si el esquema no la trae, la del catálogo (sp_pkeys).
        private static DataColumn[] PrimaryKeyOf(DataTable valDestiny, string valTableName)
        {
            // The key comes from the schema loaded with the empty table when it has one. Otherwise
            // it comes from LibDb's key list for the table.
            if (valDestiny.PrimaryKey != null && valDestiny.PrimaryKey.Length > 0)
            {
                return valDestiny.PrimaryKey;
            }
            List<DataColumn> result = new List<DataColumn>();
            string keyList = LibDb.Db.PrimaryKeyList(valTableName);
            if (LibString.Len(keyList) > 0)
            {
                // Key names not found among the loaded columns are ignored. An empty result makes
                // WhereClauseForKey return "", so rows are inserted without a lookup.
                foreach (string columnName in LibString.Split(keyList, ","))
                {
                    string name = LibString.Trim(columnName);
                    if (valDestiny.Columns.Contains(name))
                    {
                        result.Add(valDestiny.Columns[name]);
                    }
                }
            }
            return result.ToArray();
        }
        //-------------------------------------------------------------------------------------
        // Copia las columnas del respaldo que existen en la tabla y pueden escribirse (no las de sólo lectura,
        // como timestamp, ni las autonuméricas); las columnas nuevas que no aceptan nulos reciben un valor por omisión.
        private static void CopyValuesToDestinyRow(DataRow valSourceRow, DataRow refDestinyRow)
        {
            foreach (DataColumn column in refDestinyRow.Table.Columns)
            {
                // Read-only and auto-increment columns are left for the database to fill.
                if (column.ReadOnly || column.AutoIncrement)
                {
                    continue;
                }
                // Columns are matched by name. Backup columns the table no longer has are ignored.
                if (valSourceRow.Table.Columns.Contains(column.ColumnName))
                {
                    refDestinyRow[column] = ValueForColumn(valSourceRow[column.ColumnName], column);
                }
                else if (!column.AllowDBNull)
                {
                    refDestinyRow[column] = DefaultValueForColumn(column);
                }
            }
        }
        //-------------------------------------------------------------------------------------
        private static object ValueForColumn(object valValue, DataColumn valColumn)
        {
            if (valValue == null || valValue == DBNull.Value)
            {
                return DBNull.Value;
            }
            object result = valValue;
            // Conversion uses the invariant culture, so a value read as "1.5" becomes 1.5 in a
            // decimal column. A failed conversion throws, and the caller keeps the row pending
            // with that message.
            if (valValue.GetType() != valColumn.DataType)
            {
                result = Convert.ChangeType(valValue, valColumn.DataType, CultureInfo.InvariantCulture);
            }
            string text = result as string;
            // Text longer than the column is cut to fit. For example, "ABCDE" in a column of
            // length 3 becomes "ABC".
            if (text != null && valColumn.MaxLength > 0 && text.Length > valColumn.MaxLength)
            {
                result = text.Substring(0, valColumn.MaxLength);
            }
            return result;
        }
        //-------------------------------------------------------------------------------------
        private static object DefaultValueForColumn(DataColumn valColumn)
        {
            Type type = valColumn.DataType;
            if (type == typeof(string))
            {
                return "";
            }
            if (type == typeof(bool))
            {
                return false;
            }
            if (type == typeof(DateTime))
            {
                // Dates get LibDb's minimum date value rather than DateTime.MinValue.
                return LibDb.Db.MinValueForDateType();
            }
            if (type == typeof(byte[]))
            {
                return DBNull.Value;
            }
            // Numeric types receive 0 in their own type. A type that Convert.ChangeType cannot
            // reach from 0 throws, and the caller keeps the row pending.
            return Convert.ChangeType(0, type, CultureInfo.InvariantCulture);
        }
        //-------------------------------------------------------------------------------------
        // "campo = @Clave0 AND ..." con los valores de la clave añadidos a refKeyValues; vacío si no hay clave.
        private static string WhereClauseForKey(DataRow valRow, DataColumn[] valPrimaryKey, List<SqlParameter> refKeyValues)
        {
            string result = "";
            foreach (DataColumn column in valPrimaryKey)
            {
                // A null key value is matched with IS NULL and takes no parameter.
                object value = valRow[column];
                string condition;
                if (value == DBNull.Value)
                {
                    condition = column.ColumnName + " IS NULL";
                }
                else
                {
                    // Parameter names are numbered by the list count before adding. For example,
                    // key (Consecutivo, Codigo) with values 1 and null gives "Consecutivo =
                    // @Clave0 AND Codigo IS NULL" with one parameter.
                    condition = column.ColumnName + " = @Clave" + LibConvert.ToStr(refKeyValues.Count);
                    refKeyValues.Add(new SqlParameter("@Clave" + LibConvert.ToStr(refKeyValues.Count), value));
                }
                result = LibText.AddElementToList(result, condition, " AND ");
            }
            return result;
        }
        //-------------------------------------------------------------------------------------
        // Sustituye los valores del registro existente (salvo la clave) por los del respaldo, grabándolo con los
        // comandos del adaptador de la tabla.
        private static void UpdateExistingRow(IDbDataAdapter valUpdateAdapter, DataTable valExistingRows, DataRow valNewRow, DataColumn[] valPrimaryKey)
        {
            // Exactly one existing row is required. Anything else throws, and the caller keeps the
            // row pending with this message.
            if (valExistingRows.Rows.Count != 1)
            {
                throw new InvalidOperationException("No se pudo leer el registro existente para sustituirlo.");
            }
            DataSet updateData = valExistingRows.DataSet;
            DataRow currentRow = valExistingRows.Rows[0];
            List<string> keyNames = new List<string>();
            foreach (DataColumn keyColumn in valPrimaryKey)
            {
                // Key names are compared in upper case, so the key columns are left untouched
                // whatever their case.
                keyNames.Add(keyColumn.ColumnName.ToUpperInvariant());
            }
            foreach (DataColumn column in updateData.Tables[0].Columns)
            {
                if (column.ReadOnly || column.AutoIncrement || keyNames.Contains(column.ColumnName.ToUpperInvariant()) || !valNewRow.Table.Columns.Contains(column.ColumnName))
                {
                    continue;
                }
                object newValue = valNewRow[column.ColumnName];
                // Only differing values are assigned. Assigning an equal value still marks a
                // DataRow as modified, so unchanged rows stay unchanged.
                if (!object.Equals(currentRow[column], newValue))
                {
                    currentRow[column] = newValue;
                }
            }
            bool dataSetHadChanges;
            // The row is saved through the adapter built for the insert step. Its change flag is
            // not used.
            LibDb.Db.UpdateRecord(valUpdateAdapter, updateData, out dataSetHadChanges);
        }
        //-------------------------------------------------------------------------------------
        // Los primeros valores del registro, para identificarlo en el archivo de registros no recuperados.
        private static string RowDescription(DataRow valRow)
        {
            StringBuilder result = new StringBuilder("[");
            // The first three columns by position identify the row. For example, "[Consecutivo=1,
            // Codigo=001, Nombre=Central]".
            int count = Math.Min(valRow.Table.Columns.Count, 3);
            for (int i = 0; i < count; i++)
            {
                if (i > 0)
                {
                    result.Append(", ");
                }
                result.Append(valRow.Table.Columns[i].ColumnName + "=" + LibString.Trim(LibConvert.ToStr(valRow[i])));
            }
            result.Append("]");
            return result.ToString();
        }
        //-------------------------------------------------------------------------------------
        private void StartRestoreLog()
        {
            try
            {
                // The previous log is deleted, so the file describes only this restore.
                LibIO.DeleteFile(LibRestore.LogPathAndFileName);
                WriteRestoreLogLine("REGISTROS NO RECUPERADOS");
                WriteRestoreLogLine("Respaldo: " + mRestoreZipFileName);
                WriteRestoreLogLine("Fecha: " + LibConvert.ToStr(LibDate.Today()) + " " + LibDate.CurrentHourAsStr);
                WriteRestoreLogLine("");
            }
            catch (IOException)
            {
            }
        }
        //-------------------------------------------------------------------------------------
        private static void WriteRestoreLogLine(string valLine)
        {
            try
            {
                // An empty log path turns logging into a no-op. Write errors are swallowed so
                // logging does not stop a restore.
                if (LibString.Len(LibRestore.LogPathAndFileName) > 0)
                {
                    LibIO.WriteLineInFile(LibRestore.LogPathAndFileName, valLine, true);
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
        //-------------------------------------------------------------------------------------
        // Una línea por restauración en Rest_Hist.txt, el histórico que muestra LibBackUpMenu.
        private void WriteRestoreHistory(List<string> valRestoredNames, int valRestoredRows, int valNotRestoredRows)
        {
            try
            {
                // For example, a line ends with "Restaurado: 001 - Central, 002 - Norte -
                // Registros recuperados: 850, no recuperados: 3".
                string line = LibConvert.ToStr(LibDate.Today()) + " " + LibDate.CurrentHourAsStr
                    + " - Usuario: " + LibCurrentUser.UserName
                    + " - Respaldo: " + mRestoreZipFileName
                    + " - Restaurado: " + string.Join(", ", valRestoredNames.ToArray())
                    + " - Registros recuperados: " + LibConvert.ToStr(valRestoredRows)
                    + ", no recuperados: " + LibConvert.ToStr(valNotRestoredRows);
                LibIO.WriteLineInFile(LibRestore.RestoreHistoryFileName(LibRestore.HistoryFolder), line, true);
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
        #endregion //Restauración

        #region Funciones generales
        //-------------------------------------------------------------------------------------
        // Con separador de carpetas distinto de la barra invertida, las barras invertidas de las rutas que arma
        // el programa (por ejemplo "RESPALDO DE DATA\\") pasan a ser ese separador.
        private static string NativePath(string valPath)
        {
            string path = valPath ?? "";
            if (Path.DirectorySeparatorChar == '\\')
            {
                return path;
            }
            return path.Replace('\\', Path.DirectorySeparatorChar);
        }
        //-------------------------------------------------------------------------------------
        private static string PathWithSeparator(string valPath)
        {
            string path = valPath ?? "";
            // An empty path stays empty, and paths already ending in either slash are kept as they
            // are. For example, "C:\Datos" becomes "C:\Datos\".
            if (path.Length == 0 || path.EndsWith("\\") || path.EndsWith("/"))
            {
                return path;
            }
            return path + Path.DirectorySeparatorChar;
        }
        //-------------------------------------------------------------------------------------
        // Muestra sólo los paneles indicados, uno debajo del otro, con los botones al final.
        private void SetLayout(params Panel[] valPanels)
        {
            // All panels are hidden first, so panels not listed disappear even if an earlier
            // layout showed them.
            Panel[] allPanels = new Panel[] { pnlBackUpType, pnlBackUpPath, pnlFileName, pnlCompanies, pnlRestoreOptions, pnlProcessState };
            foreach (Panel panel in allPanels)
            {
                panel.Visible = false;
            }
            int top = 36;
            foreach (Panel panel in valPanels)
            {
                panel.Top = top;
                panel.Visible = true;
                // Panels stack with a gap of 6. For example, the path (34), file name (34) and
                // state (52) panels sit at 36, 76 and 116, the buttons at 180, and the client
                // height becomes 216.
                top += panel.Height + 6;
            }
            btnContinue.Top = top + 6;
            btnExit.Top = top + 6;
            bool showButtons = mMode != eFormMode.AutomaticBackUp;
            // Without buttons, only 6 pixels are added below the last panel. For example, the
            // automatic layout with the state panel alone gives a height of 100.
            ClientSize = new Size(ClientSize.Width, showButtons ? top + 42 : top + 6);
        }
        //-------------------------------------------------------------------------------------
        private void SetProcessIsRunning(bool valRunning)
        {
            mProcessIsRunning = valRunning;
            btnContinue.Enabled = !valRunning;
            btnExit.Enabled = !valRunning;
            // The type group stays disabled in BackUpSpecial, even after a process ends.
            grpBackUpType.Enabled = !valRunning && mMode != eFormMode.BackUpSpecial;
            txtBackUpPath.Enabled = !valRunning;
            btnSearchBackUpPath.Enabled = !valRunning;
            btnSearchFile.Enabled = !valRunning;
            // In restore mode the box follows only the running state. In backup modes it also
            // stays disabled for one file per company.
            txtFileName.Enabled = !valRunning && (mMode == eFormMode.Restore || SelectedBackUpType() != eBackUpType.AllCompaniesIndiv);
            if (mMode == eFormMode.Restore)
            {
                // The list and options come back only once a backup has been read.
                EnableRestoreSelection(!valRunning && mRestoreFileRead);
            }
            // The whole window is repainted, because the UI thread does not return to its message
            // loop while the process runs.
            Refresh();
        }
        #endregion //Funciones generales

        #region Windows Form Designer generated code
        //-------------------------------------------------------------------------------------
        private void InitializeComponent()
        {
            this.lblTitProcessTitle = new System.Windows.Forms.Label();
            this.pnlBackUpType = new System.Windows.Forms.Panel();
            this.grpBackUpType = new System.Windows.Forms.GroupBox();
            this.rbtOneCompany = new System.Windows.Forms.RadioButton();
            this.rbtAllCompanies = new System.Windows.Forms.RadioButton();
            this.rbtAllCompaniesIndiv = new System.Windows.Forms.RadioButton();
            this.pnlBackUpPath = new System.Windows.Forms.Panel();
            this.lblBackUpPath = new System.Windows.Forms.Label();
            this.txtBackUpPath = new System.Windows.Forms.TextBox();
            this.btnSearchBackUpPath = new System.Windows.Forms.Button();
            this.pnlFileName = new System.Windows.Forms.Panel();
            this.lblFileName = new System.Windows.Forms.Label();
            this.txtFileName = new System.Windows.Forms.TextBox();
            this.btnSearchFile = new System.Windows.Forms.Button();
            this.pnlCompanies = new System.Windows.Forms.Panel();
            this.lblCompanies = new System.Windows.Forms.Label();
            this.clbCompanies = new System.Windows.Forms.CheckedListBox();
            this.pnlRestoreOptions = new System.Windows.Forms.Panel();
            this.chkOverwriteTables = new System.Windows.Forms.CheckBox();
            this.chkOverwriteParameters = new System.Windows.Forms.CheckBox();
            this.chkOverwriteNoAsk = new System.Windows.Forms.CheckBox();
            this.pnlProcessState = new System.Windows.Forms.Panel();
            this.lblProcessState = new System.Windows.Forms.Label();
            this.pgbProcessState = new System.Windows.Forms.ProgressBar();
            this.btnContinue = new System.Windows.Forms.Button();
            this.btnExit = new System.Windows.Forms.Button();
            this.pnlBackUpType.SuspendLayout();
            this.grpBackUpType.SuspendLayout();
            this.pnlBackUpPath.SuspendLayout();
            this.pnlFileName.SuspendLayout();
            this.pnlCompanies.SuspendLayout();
            this.pnlRestoreOptions.SuspendLayout();
            this.pnlProcessState.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblTitProcessTitle
            // 
            this.lblTitProcessTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitProcessTitle.Location = new System.Drawing.Point(8, 6);
            this.lblTitProcessTitle.Name = "lblTitProcessTitle";
            this.lblTitProcessTitle.Size = new System.Drawing.Size(544, 24);
            this.lblTitProcessTitle.TabIndex = 0;
            this.lblTitProcessTitle.Text = "lblTitProcessTitle";
            this.lblTitProcessTitle.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // pnlBackUpType
            // 
            this.pnlBackUpType.Controls.Add(this.grpBackUpType);
            this.pnlBackUpType.Location = new System.Drawing.Point(8, 36);
            this.pnlBackUpType.Name = "pnlBackUpType";
            this.pnlBackUpType.Size = new System.Drawing.Size(544, 96);
            this.pnlBackUpType.TabIndex = 1;
            // 
            // grpBackUpType
            // 
            this.grpBackUpType.Controls.Add(this.rbtOneCompany);
            this.grpBackUpType.Controls.Add(this.rbtAllCompanies);
            this.grpBackUpType.Controls.Add(this.rbtAllCompaniesIndiv);
            this.grpBackUpType.ForeColor = System.Drawing.Color.Navy;
            this.grpBackUpType.Location = new System.Drawing.Point(0, 0);
            this.grpBackUpType.Name = "grpBackUpType";
            this.grpBackUpType.Size = new System.Drawing.Size(544, 94);
            this.grpBackUpType.TabIndex = 0;
            this.grpBackUpType.TabStop = false;
            this.grpBackUpType.Text = "Tipo de Respaldo";
            // 
            // rbtOneCompany
            // 
            this.rbtOneCompany.ForeColor = System.Drawing.Color.Black;
            this.rbtOneCompany.Location = new System.Drawing.Point(12, 18);
            this.rbtOneCompany.Name = "rbtOneCompany";
            this.rbtOneCompany.Size = new System.Drawing.Size(520, 22);
            this.rbtOneCompany.TabIndex = 0;
            this.rbtOneCompany.Text = "Empresa actual";
            // 
            // rbtAllCompanies
            // 
            this.rbtAllCompanies.ForeColor = System.Drawing.Color.Black;
            this.rbtAllCompanies.Location = new System.Drawing.Point(12, 42);
            this.rbtAllCompanies.Name = "rbtAllCompanies";
            this.rbtAllCompanies.Size = new System.Drawing.Size(520, 22);
            this.rbtAllCompanies.TabIndex = 1;
            this.rbtAllCompanies.Text = "Todas las empresas (un solo archivo)";
            // 
            // rbtAllCompaniesIndiv
            // 
            this.rbtAllCompaniesIndiv.ForeColor = System.Drawing.Color.Black;
            this.rbtAllCompaniesIndiv.Location = new System.Drawing.Point(12, 66);
            this.rbtAllCompaniesIndiv.Name = "rbtAllCompaniesIndiv";
            this.rbtAllCompaniesIndiv.Size = new System.Drawing.Size(520, 22);
            this.rbtAllCompaniesIndiv.TabIndex = 2;
            this.rbtAllCompaniesIndiv.Text = "Todas las empresas (un archivo por empresa)";
            // 
            // pnlBackUpPath
            // 
            this.pnlBackUpPath.Controls.Add(this.lblBackUpPath);
            this.pnlBackUpPath.Controls.Add(this.txtBackUpPath);
            this.pnlBackUpPath.Controls.Add(this.btnSearchBackUpPath);
            this.pnlBackUpPath.Location = new System.Drawing.Point(8, 138);
            this.pnlBackUpPath.Name = "pnlBackUpPath";
            this.pnlBackUpPath.Size = new System.Drawing.Size(544, 34);
            this.pnlBackUpPath.TabIndex = 2;
            // 
            // lblBackUpPath
            // 
            this.lblBackUpPath.ForeColor = System.Drawing.Color.Navy;
            this.lblBackUpPath.Location = new System.Drawing.Point(0, 4);
            this.lblBackUpPath.Name = "lblBackUpPath";
            this.lblBackUpPath.Size = new System.Drawing.Size(104, 28);
            this.lblBackUpPath.TabIndex = 0;
            this.lblBackUpPath.Text = "Carpeta de Destino";
            // 
            // txtBackUpPath
            // 
            this.txtBackUpPath.Location = new System.Drawing.Point(104, 4);
            this.txtBackUpPath.Name = "txtBackUpPath";
            this.txtBackUpPath.Size = new System.Drawing.Size(400, 20);
            this.txtBackUpPath.TabIndex = 1;
            // 
            // btnSearchBackUpPath
            // 
            this.btnSearchBackUpPath.Location = new System.Drawing.Point(512, 2);
            this.btnSearchBackUpPath.Name = "btnSearchBackUpPath";
            this.btnSearchBackUpPath.Size = new System.Drawing.Size(28, 24);
            this.btnSearchBackUpPath.TabIndex = 2;
            this.btnSearchBackUpPath.Text = "...";
            // 
            // pnlFileName
            // 
            this.pnlFileName.Controls.Add(this.lblFileName);
            this.pnlFileName.Controls.Add(this.txtFileName);
            this.pnlFileName.Controls.Add(this.btnSearchFile);
            this.pnlFileName.Location = new System.Drawing.Point(8, 178);
            this.pnlFileName.Name = "pnlFileName";
            this.pnlFileName.Size = new System.Drawing.Size(544, 34);
            this.pnlFileName.TabIndex = 3;
            // 
            // lblFileName
            // 
            this.lblFileName.ForeColor = System.Drawing.Color.Navy;
            this.lblFileName.Location = new System.Drawing.Point(0, 4);
            this.lblFileName.Name = "lblFileName";
            this.lblFileName.Size = new System.Drawing.Size(104, 28);
            this.lblFileName.TabIndex = 0;
            this.lblFileName.Text = "Nombre del Archivo";
            // 
            // txtFileName
            // 
            this.txtFileName.Location = new System.Drawing.Point(104, 4);
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.Size = new System.Drawing.Size(400, 20);
            this.txtFileName.TabIndex = 1;
            // 
            // btnSearchFile
            // 
            this.btnSearchFile.Location = new System.Drawing.Point(512, 2);
            this.btnSearchFile.Name = "btnSearchFile";
            this.btnSearchFile.Size = new System.Drawing.Size(28, 24);
            this.btnSearchFile.TabIndex = 2;
            this.btnSearchFile.Text = "...";
            // 
            // pnlCompanies
            // 
            this.pnlCompanies.Controls.Add(this.lblCompanies);
            this.pnlCompanies.Controls.Add(this.clbCompanies);
            this.pnlCompanies.Location = new System.Drawing.Point(8, 218);
            this.pnlCompanies.Name = "pnlCompanies";
            this.pnlCompanies.Size = new System.Drawing.Size(544, 130);
            this.pnlCompanies.TabIndex = 4;
            // 
            // lblCompanies
            // 
            this.lblCompanies.ForeColor = System.Drawing.Color.Navy;
            this.lblCompanies.Location = new System.Drawing.Point(0, 0);
            this.lblCompanies.Name = "lblCompanies";
            this.lblCompanies.Size = new System.Drawing.Size(540, 18);
            this.lblCompanies.TabIndex = 0;
            this.lblCompanies.Text = "Información contenida en el respaldo";
            // 
            // clbCompanies
            // 
            this.clbCompanies.CheckOnClick = true;
            this.clbCompanies.IntegralHeight = false;
            this.clbCompanies.Location = new System.Drawing.Point(0, 20);
            this.clbCompanies.Name = "clbCompanies";
            this.clbCompanies.Size = new System.Drawing.Size(540, 108);
            this.clbCompanies.TabIndex = 1;
            // 
            // pnlRestoreOptions
            // 
            this.pnlRestoreOptions.Controls.Add(this.chkOverwriteTables);
            this.pnlRestoreOptions.Controls.Add(this.chkOverwriteParameters);
            this.pnlRestoreOptions.Controls.Add(this.chkOverwriteNoAsk);
            this.pnlRestoreOptions.Location = new System.Drawing.Point(8, 354);
            this.pnlRestoreOptions.Name = "pnlRestoreOptions";
            this.pnlRestoreOptions.Size = new System.Drawing.Size(544, 70);
            this.pnlRestoreOptions.TabIndex = 5;
            // 
            // chkOverwriteTables
            // 
            this.chkOverwriteTables.Location = new System.Drawing.Point(0, 0);
            this.chkOverwriteTables.Name = "chkOverwriteTables";
            this.chkOverwriteTables.Size = new System.Drawing.Size(540, 22);
            this.chkOverwriteTables.TabIndex = 0;
            this.chkOverwriteTables.Text = "Sustituir los registros que ya existen por los del respaldo";
            // 
            // chkOverwriteParameters
            // 
            this.chkOverwriteParameters.Location = new System.Drawing.Point(0, 23);
            this.chkOverwriteParameters.Name = "chkOverwriteParameters";
            this.chkOverwriteParameters.Size = new System.Drawing.Size(540, 22);
            this.chkOverwriteParameters.TabIndex = 1;
            this.chkOverwriteParameters.Text = "Restaurar también los parámetros generales del programa";
            // 
            // chkOverwriteNoAsk
            // 
            this.chkOverwriteNoAsk.Location = new System.Drawing.Point(0, 46);
            this.chkOverwriteNoAsk.Name = "chkOverwriteNoAsk";
            this.chkOverwriteNoAsk.Size = new System.Drawing.Size(540, 22);
            this.chkOverwriteNoAsk.TabIndex = 2;
            this.chkOverwriteNoAsk.Text = "No preguntar antes de restaurar cada empresa";
            // 
            // pnlProcessState
            // 
            this.pnlProcessState.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlProcessState.Controls.Add(this.lblProcessState);
            this.pnlProcessState.Controls.Add(this.pgbProcessState);
            this.pnlProcessState.Location = new System.Drawing.Point(8, 430);
            this.pnlProcessState.Name = "pnlProcessState";
            this.pnlProcessState.Size = new System.Drawing.Size(544, 52);
            this.pnlProcessState.TabIndex = 6;
            // 
            // lblProcessState
            // 
            this.lblProcessState.Location = new System.Drawing.Point(6, 4);
            this.lblProcessState.Name = "lblProcessState";
            this.lblProcessState.Size = new System.Drawing.Size(530, 18);
            this.lblProcessState.TabIndex = 0;
            // 
            // pgbProcessState
            // 
            this.pgbProcessState.Location = new System.Drawing.Point(6, 24);
            this.pgbProcessState.Name = "pgbProcessState";
            this.pgbProcessState.Size = new System.Drawing.Size(530, 20);
            this.pgbProcessState.TabIndex = 1;
            this.pgbProcessState.Visible = false;
            // 
            // btnContinue
            // 
            this.btnContinue.Location = new System.Drawing.Point(252, 490);
            this.btnContinue.Name = "btnContinue";
            this.btnContinue.Size = new System.Drawing.Size(136, 24);
            this.btnContinue.TabIndex = 7;
            this.btnContinue.Text = "Continuar";
            // 
            // btnExit
            // 
            this.btnExit.Location = new System.Drawing.Point(415, 490);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(136, 24);
            this.btnExit.TabIndex = 8;
            this.btnExit.Text = "&Salir";
            // 
            // LibFrmBackUp
            // 
            this.AcceptButton = null;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(560, 522);
            this.Controls.Add(this.lblTitProcessTitle);
            this.Controls.Add(this.pnlBackUpType);
            this.Controls.Add(this.pnlBackUpPath);
            this.Controls.Add(this.pnlFileName);
            this.Controls.Add(this.pnlCompanies);
            this.Controls.Add(this.pnlRestoreOptions);
            this.Controls.Add(this.pnlProcessState);
            this.Controls.Add(this.btnContinue);
            this.Controls.Add(this.btnExit);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LibFrmBackUp";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Respaldo de Datos";
            this.pnlBackUpType.ResumeLayout(false);
            this.grpBackUpType.ResumeLayout(false);
            this.pnlBackUpPath.ResumeLayout(false);
            this.pnlBackUpPath.PerformLayout();
            this.pnlFileName.ResumeLayout(false);
            this.pnlFileName.PerformLayout();
            this.pnlCompanies.ResumeLayout(false);
            this.pnlRestoreOptions.ResumeLayout(false);
            this.pnlProcessState.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        //-------------------------------------------------------------------------------------
        private void InitializeEvents()
        {
            // The three radio buttons share one handler, and F6 and Escape are caught through
            // KeyPreview at form level.
            this.Load += new EventHandler(this.LibFrmBackUp_Load);
            this.FormClosing += new FormClosingEventHandler(this.LibFrmBackUp_FormClosing);
            this.FormClosed += new FormClosedEventHandler(this.LibFrmBackUp_FormClosed);
            this.KeyDown += new KeyEventHandler(this.CheckForSpecialKeys);
            this.btnContinue.Click += new EventHandler(this.btnContinue_Click);
            this.btnExit.Click += new EventHandler(this.btnExit_Click);
            this.btnSearchBackUpPath.Click += new EventHandler(this.btnSearchBackUpPath_Click);
            this.btnSearchFile.Click += new EventHandler(this.btnSearchFile_Click);
            this.rbtOneCompany.CheckedChanged += new EventHandler(this.rbtBackUpType_CheckedChanged);
            this.rbtAllCompanies.CheckedChanged += new EventHandler(this.rbtBackUpType_CheckedChanged);
            this.rbtAllCompaniesIndiv.CheckedChanged += new EventHandler(this.rbtBackUpType_CheckedChanged);
            this.txtFileName.TextChanged += new EventHandler(this.txtFileName_TextChanged);
        }
        #endregion

        #region Eventos
        //-------------------------------------------------------------------------------------
        private void LibFrmBackUp_Load(object sender, EventArgs e)
        {
            try
            {
                // The form is registered when it loads and removed in FormClosed.
                LibApp.AddFormToCollection(this);
            }
            catch (Exception exception)
            {
                LibError.Show(exception);
            }
        }
        //-------------------------------------------------------------------------------------
        private void btnContinue_Click(object sender, EventArgs e)
        {
            try
            {
                // Guards against a second run arriving through F6 or a click queued while the
                // first run was busy.
                if (mProcessIsRunning)
                {
                    return;
                }
                switch (mMode)
                {
                    case eFormMode.BackUp:
                    case eFormMode.BackUpSpecial:
                        ExecuteBackUpFromUserInput();
                        break;
                    case eFormMode.Restore:
                        // The same button runs both restore steps: reading the zip first, then
                        // restoring the checked companies.
                        if (mRestoreFileRead)
                        {
                            ExecuteRestore();
                        }
                        else
                        {
                            ReadBackUpFile();
                        }
                        break;
                }
            }
            catch (Exception exception)
            {
                LibError.Show(exception);
            }
        }
        //-------------------------------------------------------------------------------------
        private void btnExit_Click(object sender, EventArgs e)
        {
            Close();
        }
        //-------------------------------------------------------------------------------------
        private void btnSearchBackUpPath_Click(object sender, EventArgs e)
        {
            try
            {
                using (FolderBrowserDialog fbdSearchPath = new FolderBrowserDialog())
                {
                    fbdSearchPath.Description = "Seleccione la carpeta de destino del respaldo";
                    string path = LibDialog.SearchFolderPath(this, fbdSearchPath, txtBackUpPath.Text);
                    if (LibString.Len(path) > 0)
                    {
                        // A system folder is refused here too, and the text box keeps its previous
                        // path.
                        if (IsSystemFolder(path))
                        {
                            LibMsg.Information(this, "Por medidas de seguridad del sistema operativo, no puede crearse el respaldo en la ruta especificada.", Text);
                        }
                        else
                        {
                            txtBackUpPath.Text = PathWithSeparator(path);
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
        private void btnSearchFile_Click(object sender, EventArgs e)
        {
            try
            {
                using (OpenFileDialog ofdSearchFile = new OpenFileDialog())
                {
                    string fileName = LibDialog.SearchFilePath(this, ofdSearchFile, LibDialog.Filter("Archivos de Respaldo", "zip"), "", true, true);
                    if (LibString.Len(fileName) > 0)
                    {
                        // Setting the text raises TextChanged, which sends a restore back to the
                        // reading step when a backup had already been read.
                        txtFileName.Text = fileName;
                    }
                }
            }
            catch (Exception exception)
            {
                LibError.Show(exception);
            }
        }
        //-------------------------------------------------------------------------------------
        private void rbtBackUpType_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                RadioButton radioButton = sender as RadioButton;
                // Unchecking a button also fires CheckedChanged, so only the newly checked button
                // acts. In restore mode the type buttons are ignored.
                if (radioButton != null && radioButton.Checked && mMode != eFormMode.Restore)
                {
                    mBackUpType = SelectedBackUpType();
                    UpdateSuggestedFileName();
                }
            }
            catch (Exception exception)
            {
                LibError.Show(exception);
            }
        }
        //-------------------------------------------------------------------------------------
        private void txtFileName_TextChanged(object sender, EventArgs e)
        {
            // Only user edits after a successful read reset the selection. The program's own
            // writes are skipped through mUpdatingSuggestedFileName.
            if (mMode == eFormMode.Restore && mRestoreFileRead && !mUpdatingSuggestedFileName)
            {
                ResetRestoreSelection();
            }
        }
        //-------------------------------------------------------------------------------------
        // Escape equivale a Salir y F6 a Continuar.
        private void CheckForSpecialKeys(object sender, KeyEventArgs e)
        {
            try
            {
                // The keys act only when their button is visible and enabled, so they follow the
                // same rules as the buttons during a process.
                if (e.KeyCode == Keys.Escape && btnExit.Visible && btnExit.Enabled)
                {
                    e.Handled = true;
                    Close();
                }
                else if (e.KeyCode == Keys.F6 && btnContinue.Visible && btnContinue.Enabled)
                {
                    e.Handled = true;
                    btnContinue_Click(sender, e);
                }
            }
            catch (Exception exception)
            {
                LibError.Show(exception);
            }
        }
        //-------------------------------------------------------------------------------------
        // Mientras corre un proceso la ventana no se cierra.
        private void LibFrmBackUp_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a close with reason UserClosing is cancelled while a process runs. Other
            // reasons, such as the system shutting down, still close the window.
            if (mProcessIsRunning && e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
            }
        }
        //-------------------------------------------------------------------------------------
        private void LibFrmBackUp_FormClosed(object sender, FormClosedEventArgs e)
        {
            // In restore mode the extracted files are deleted on any close, whether or not
            // anything was restored.
            if (mMode == eFormMode.Restore)
            {
                DeleteRestoreTempFolder();
            }
            LibApp.RemoveFormFromCollection(this);
        }
        #endregion //Eventos
    }
}
