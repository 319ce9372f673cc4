/*
 * Start-up splash of LibProgramMain and LibVBProgramMain. It is shown modeless while the start-up
 * runs on the same thread, so AddProcess repaints it at once: each call adds the step to the list,
 * selects it and shows the program's name as soon as LibDefGen.ProgramInfo is known. The form is
 * also the owner passed to ILibRestructureDb.CreateTables.
 * Plain code-built form (no resources).
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TelneVan.Base;
using TelneVan.DefGen;

namespace TelneVan
{
    /// <summary>
    /// Fixed-border window with no control box; the blue name band spans the full 440-pixel width
    /// above the step list, and the step list has no tab stop, so it only shows progress and never
    /// takes input.
    /// </summary>
    public class LibFrmInitialReadings : System.Windows.Forms.Form
    {
        #region Variables
        //-------------------------------------------------------------------------------------
        private Label lblProgramName;
        private Label lblTitProcess;
        private ListBox lstProcesses;
        #endregion //Variables

        #region Constructores
        //-------------------------------------------------------------------------------------
        public LibFrmInitialReadings()
        {
            // The name set here is kept until the first AddProcess call that finds ProgramInfo
            // with non-empty initials.
            InitializeComponent();
            lblProgramName.Text = LibDefGen.CyretraName();
        }
        #endregion //Constructores

        #region Windows Form Designer generated code
        //-------------------------------------------------------------------------------------
        private void InitializeComponent()
        {
            this.lblProgramName = new System.Windows.Forms.Label();
            this.lblTitProcess = new System.Windows.Forms.Label();
            this.lstProcesses = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // lblProgramName
            // 
            this.lblProgramName.BackColor = System.Drawing.Color.SteelBlue;
            this.lblProgramName.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold);
            this.lblProgramName.ForeColor = System.Drawing.Color.White;
            this.lblProgramName.Location = new System.Drawing.Point(0, 0);
            this.lblProgramName.Name = "lblProgramName";
            this.lblProgramName.Size = new System.Drawing.Size(440, 56);
            this.lblProgramName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblTitProcess
            // 
            this.lblTitProcess.ForeColor = System.Drawing.Color.Navy;
            this.lblTitProcess.Location = new System.Drawing.Point(12, 64);
            this.lblTitProcess.Name = "lblTitProcess";
            this.lblTitProcess.Size = new System.Drawing.Size(416, 16);
            this.lblTitProcess.Text = "Iniciando el programa, espere un momento por favor...";
            // 
            // lstProcesses
            // 
            this.lstProcesses.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lstProcesses.IntegralHeight = false;
            this.lstProcesses.Location = new System.Drawing.Point(12, 84);
            this.lstProcesses.Name = "lstProcesses";
            this.lstProcesses.Size = new System.Drawing.Size(416, 140);
            this.lstProcesses.TabStop = false;
            // 
            // LibFrmInitialReadings
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(440, 236);
            this.ControlBox = false;
            this.Controls.Add(this.lstProcesses);
            this.Controls.Add(this.lblTitProcess);
            this.Controls.Add(this.lblProgramName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "LibFrmInitialReadings";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Inicio";
            this.ResumeLayout(false);
        }
        #endregion //Windows Form Designer generated code

        #region Metodos Publicos
        //-------------------------------------------------------------------------------------
        public void AddProcess(string valProcessDescription)
        {
            // ProgramInfo counts as known only when it exists and carries initials; until then the
            // band keeps the constructor's name and the caption stays "Inicio".
            if (LibDefGen.ProgramInfo != null && LibString.Len(LibDefGen.ProgramInfo.ProgramInitials) > 0)
            {
                // Set again on every later call, so the band and caption follow ProgramName if it
                // changes during start-up.
                lblProgramName.Text = LibDefGen.ProgramInfo.ProgramName;
                Text = LibDefGen.ProgramInfo.ProgramName;
            }
            lstProcesses.Items.Add(valProcessDescription);
            // Selecting the newest item keeps the current step in view as the list grows; with one
            // item the index is 1 - 1 = 0.
            lstProcesses.SelectedIndex = lstProcesses.Items.Count - 1;
            // Refresh paints at once, which the blocked message loop would not do; before Show
            // there is no visible window to paint.
            if (Visible)
            {
                Refresh();
            }
        }
        #endregion //Metodos Publicos
    }
}
