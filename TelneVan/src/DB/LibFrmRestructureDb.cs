/*
 * Restructure dialog of QAdvDb.RestructureDbIfNeccesary. It tells the user that the database
 * structure must be brought up to this version and, on "Reestructurar", runs the upgrades on the
 * UI thread: first the library's (ILibRestructureDb of the library; null for programs on the old
 * VBA structure) and then the program's, each one given the current label and progress bar through
 * InitProgressObjects and its version found in the database through UpgradeToCurrentVersion. Every
 * upgrade step decides for itself from that version whether it applies. After each part the
 * matching version UPDATE (built by LibVersionLibNav / LibVersionNav) is executed, so the database
 * is stamped with the new versions only when the upgrades ran without error. A lock file marks the
 * restructure in the logic-unit folder while it runs.
 * HasToExitApp is false only after a successful restructure; leaving the dialog in any other way,
 * or an error during the process, tells the caller to close the program.
 * Plain code-built form (no resources).
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TelneVan.Base;
using TelneVan.DefGen;

namespace TelneVan.DB
{
    /// <summary>
    /// Shows why the program must restructure and, once the user confirms, runs four steps in
    /// order: the library part, its version stamp, the program part and its version stamp. The
    /// constructor stores the restructure objects, the versions found in the database and the
    /// version-stamp SQL, and builds the info text from them. btnRestructure_Click calls
    /// ExecuteRestructure and turns its outcome into mHasToExitApp. While the work runs, both
    /// buttons are disabled and mIsRunning makes FormClosing refuse every close. mAppRestructure
    /// must not be null because its methods are called without a check, while mLibRestructure and
    /// either SQL string may be absent.
    /// </summary>
    public class LibFrmRestructureDb : System.Windows.Forms.Form
    {
        #region Variables
        //-------------------------------------------------------------------------------------
        private ILibRestructureDb mAppRestructure;
        /// <summary>
        /// When null, the library upgrade is skipped, but the library version SQL still runs if it
        /// is not blank.
        /// </summary>
        private ILibRestructureDb mLibRestructure;
        /// <summary>
        /// Shown in the info text and passed to the program upgrade, so each of its steps can
        /// decide from it whether it applies.
        /// </summary>
        private string mDataBaseCurrentVersionInDb;
        private string mLibCurrentVersionInDb;
        /// <summary>
        /// Executed only when not blank. A blank string leaves the stored version unchanged.
        /// </summary>
        private string mSqlUpgradeVersionInfo;
        private string mSqlUpgradeVersionLibInfo;
        /// <summary>
        /// Set to false only after ExecuteRestructure returns without an exception.
        /// </summary>
        private bool mHasToExitApp;
        /// <summary>
        /// True only while btnRestructure_Click is doing its work; FormClosing cancels any close
        /// while it is set.
        /// </summary>
        private bool mIsRunning;
        private Label lblTitle;
        private Label lblInfo;
        private Label lblProcess;
        private ProgressBar pgbProcess;
        private Button btnRestructure;
        private Button btnExit;
        #endregion //Variables

        #region Constructores
        //-------------------------------------------------------------------------------------
        public LibFrmRestructureDb(ILibRestructureDb initAppRestructure, ILibRestructureDb initLibRestructure,
                                   string initDataBaseCurrentVersionInDb, string initLibCurrentVersionInDb,
                                   string initSqlUpgradeVersionInfo, string initSqlUpgradeVersionLibInfo)
        {
            InitializeComponent();
            mAppRestructure = initAppRestructure;
            mLibRestructure = initLibRestructure;
            mDataBaseCurrentVersionInDb = initDataBaseCurrentVersionInDb;
            mLibCurrentVersionInDb = initLibCurrentVersionInDb;
            mSqlUpgradeVersionInfo = initSqlUpgradeVersionInfo;
            mSqlUpgradeVersionLibInfo = initSqlUpgradeVersionLibInfo;
            // Starts as true, so leaving through Salir or the window's X tells the caller to close
            // the program.
            mHasToExitApp = true;
            mIsRunning = false;
            // Called after the fields are assigned because the info text reads the version fields.
            InitLookAndFeel();
        }
        #endregion //Constructores

        #region Propiedades
        //-------------------------------------------------------------------------------------
        public bool HasToExitApp
        {
            get { return mHasToExitApp; }
        }
        #endregion //Propiedades

        #region Windows Form Designer generated code
        //-------------------------------------------------------------------------------------
        private void InitializeComponent()
        {
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblInfo = new System.Windows.Forms.Label();
            this.lblProcess = new System.Windows.Forms.Label();
            this.pgbProcess = new System.Windows.Forms.ProgressBar();
            this.btnRestructure = new System.Windows.Forms.Button();
            this.btnExit = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = System.Drawing.Color.SteelBlue;
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold);
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.Location = new System.Drawing.Point(0, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(496, 32);
            this.lblTitle.Text = "Reestructurar Base de Datos";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblInfo
            // 
            this.lblInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.lblInfo.Location = new System.Drawing.Point(16, 44);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(464, 112);
            // 
            // lblProcess
            // 
            this.lblProcess.ForeColor = System.Drawing.Color.DarkGoldenrod;
            this.lblProcess.Location = new System.Drawing.Point(16, 164);
            this.lblProcess.Name = "lblProcess";
            this.lblProcess.Size = new System.Drawing.Size(464, 16);
            // 
            // pgbProcess
            // 
            this.pgbProcess.Location = new System.Drawing.Point(16, 184);
            this.pgbProcess.Name = "pgbProcess";
            this.pgbProcess.Size = new System.Drawing.Size(464, 16);
            this.pgbProcess.Visible = false;
            // 
            // btnRestructure
            // 
            this.btnRestructure.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRestructure.Location = new System.Drawing.Point(248, 216);
            this.btnRestructure.Name = "btnRestructure";
            this.btnRestructure.Size = new System.Drawing.Size(112, 24);
            this.btnRestructure.TabIndex = 0;
            this.btnRestructure.Text = "Reestructurar";
            this.btnRestructure.Click += new System.EventHandler(this.btnRestructure_Click);
            // 
            // btnExit
            // 
            this.btnExit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExit.Location = new System.Drawing.Point(368, 216);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(112, 24);
            this.btnExit.TabIndex = 1;
            this.btnExit.Text = "Salir";
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // LibFrmRestructureDb
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(496, 256);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.btnRestructure);
            this.Controls.Add(this.pgbProcess);
            this.Controls.Add(this.lblProcess);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.lblTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LibFrmRestructureDb";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Reestructurar Base de Datos";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LibFrmRestructureDb_FormClosing);
            this.ResumeLayout(false);
        }
        #endregion //Windows Form Designer generated code

        #region Metodos Privados
        //-------------------------------------------------------------------------------------
        private void InitLookAndFeel()
        {
            string vInfo;
            // Without ProgramInfo the title stays "Reestructurar Base de Datos" and the target
            // version is left out of the info text.
            if (LibDefGen.ProgramInfo != null)
            {
                Text = LibDefGen.ProgramInfo.ProgramInitials + " - Reestructurar Base de Datos";
                if (LibDefGen.IsDemoProgram)
                {
                    Text = Text + " (DEMO)";
                }
            }
            vInfo = "Por modificaciones en la estructura de la base de datos el programa debe ejecutar procesos de reestructuración.";
            vInfo = vInfo + LibString.CRLF() + LibString.CRLF();
            vInfo = vInfo + "Versión de la base de datos: " + mDataBaseCurrentVersionInDb;
            if (LibDefGen.ProgramInfo != null)
            {
                // Produces a line such as "Versión de la base de datos: <in database>  ->
                // <program's version>".
                vInfo = vInfo + "  ->  " + LibDefGen.ProgramInfo.DataBaseVersion;
            }
            vInfo = vInfo + LibString.CRLF() + "Versión de la librería: " + mLibCurrentVersionInDb;
            vInfo = vInfo + LibString.CRLF() + LibString.CRLF();
            vInfo = vInfo + "Asegúrese de que ningún otro usuario esté usando el programa y pulse [Reestructurar]. Si pulsa [Salir] el programa se cerrará.";
            lblInfo.Text = vInfo;
            lblProcess.Text = "";
            // Focuses Reestructurar so that pressing Enter starts the process.
            ActiveControl = btnRestructure;
        }
        //-------------------------------------------------------------------------------------
        private void SetCurrentProcess(string valProcess)
        {
            lblProcess.Text = valProcess;
            // Refresh repaints the label at once, because the work runs on the UI thread and
            // normal painting would wait until it finishes.
            lblProcess.Refresh();
        }
        //-------------------------------------------------------------------------------------
        private void ExecuteRestructure()
        {
            LibLockFile vLockFile = null;
            // No lock file is created when there is no logic-unit folder.
            if (LibString.Len(LibWorkPaths.LogicUnitDir) > 0)
            {
                vLockFile = new LibLockFile(LibWorkPaths.LogicUnitDir);
                vLockFile.CreateLockFileOfRestructureDB();
            }
            try
            {
                pgbProcess.Minimum = 0;
                // Resets the bar to an empty range before the upgrade objects receive it through
                // InitProgressObjects.
                pgbProcess.Maximum = 0;
                pgbProcess.Value = 0;
                pgbProcess.Visible = true;
                if (mLibRestructure != null)
                {
                    SetCurrentProcess("Actualizando la estructura de la librería...");
                    mLibRestructure.InitProgressObjects(lblProcess, pgbProcess);
                    mLibRestructure.UpgradeToCurrentVersion(mLibCurrentVersionInDb);
                }
                // The library version is written as soon as the library part succeeds. If the
                // program part then fails, the library stays stamped while the program version is
                // left unchanged.
                if (LibString.Len(mSqlUpgradeVersionLibInfo, true) > 0)
                {
                    SetCurrentProcess("Actualizando el número de versión de la librería...");
                    LibDb.Db.Execute(mSqlUpgradeVersionLibInfo);
                }
                SetCurrentProcess("Actualizando la estructura del programa...");
                // Called without a null check, so mAppRestructure must be set.
                mAppRestructure.InitProgressObjects(lblProcess, pgbProcess);
                mAppRestructure.UpgradeToCurrentVersion(mDataBaseCurrentVersionInDb);
                if (LibString.Len(mSqlUpgradeVersionInfo, true) > 0)
                {
                    SetCurrentProcess("Actualizando el número de versión de la base de datos...");
                    LibDb.Db.Execute(mSqlUpgradeVersionInfo);
                }
                // Fills the bar to whatever maximum the last upgrade step left it at.
                pgbProcess.Value = pgbProcess.Maximum;
                SetCurrentProcess("Fin del proceso.");
            }
            finally
            {
                // The finally block removes the lock file even when a step throws; the exception
                // still propagates to btnRestructure_Click.
                if (vLockFile != null)
                {
                    vLockFile.DeleteLockFileOfRestructureDB();
                }
            }
        }
        #endregion //Metodos Privados

        #region Eventos
        //-------------------------------------------------------------------------------------
        private void btnRestructure_Click(object sender, EventArgs e)
        {
            // Setting the flag and disabling both buttons first ensures that neither the buttons
            // nor the window's X can interrupt the run.
            mIsRunning = true;
            btnRestructure.Enabled = false;
            btnExit.Enabled = false;
            Cursor = Cursors.WaitCursor;
            try
            {
                ExecuteRestructure();
                mHasToExitApp = false;
                Cursor = Cursors.Default;
                // Must be reset before Close, otherwise FormClosing would cancel the form's own
                // close.
                mIsRunning = false;
                LibMsg.Information(this, "La base de datos fue reestructurada con éxito.", Text);
                Close();
            }
            catch (Exception vEx)
            {
                // On failure Reestructurar stays disabled, so there is no retry. Only Salir is
                // re-enabled, and mIsRunning is cleared so the dialog can close with HasToExitApp
                // still true.
                mHasToExitApp = true;
                Cursor = Cursors.Default;
                mIsRunning = false;
                SetCurrentProcess("La reestructuración no pudo completarse.");
                LibError.Show(vEx);
                LibMsg.Error(this, "La reestructuración de la base de datos no pudo completarse. El programa se cerrará.", Text);
                btnExit.Enabled = true;
                btnExit.Focus();
            }
        }
        //-------------------------------------------------------------------------------------
        private void btnExit_Click(object sender, EventArgs e)
        {
            // Closes without touching mHasToExitApp. Before a run it is still true, so the caller
            // exits.
            Close();
        }
        //-------------------------------------------------------------------------------------
        private void LibFrmRestructureDb_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (mIsRunning)
            {
                // Cancels every kind of close, including the window's X, until the restructure
                // handler has finished.
                e.Cancel = true;
            }
        }
        #endregion //Eventos
    }
}
