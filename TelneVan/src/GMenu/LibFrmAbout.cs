/*
 * "Acerca de" window of LibMenuG.ExecuteAbout. InitLookAndFeel fills it from LibDefGen: program
 * name and type, program version and date, library version, database type, server and name, the
 * working directory, today's date, the user given by the caller and the licence mode (multi-user,
 * demo, ...). Shown modeless; Aceptar or Escape closes it.
 * Plain code-built form (no resources).
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TelneVan.Base;
using TelneVan.DbAdo;
using TelneVan.DefGen;

namespace TelneVan.GMenu
{
    public class LibFrmAbout : System.Windows.Forms.Form
    {
        #region Variables
        //-------------------------------------------------------------------------------------
        private const int kCaptionWidth = 150;
        /// <summary>
        /// Vertical step between info rows; the labels are 2 pixels shorter so rows keep a small
        /// gap.
        /// </summary>
        private const int kRowHeight = 20;
        private Label lblProgramName;
        private Label lblProgramType;
        private Panel pnlInfo;
        private Label lblLicenseInfo;
        private Button btnOk;
        #endregion //Variables

        #region Constructores
        //-------------------------------------------------------------------------------------
        public LibFrmAbout()
        {
            // Only builds the controls; the caller must call InitLookAndFeel to fill the texts and
            // the info rows.
            InitializeComponent();
        }
        #endregion //Constructores

        #region Windows Form Designer generated code
        //-------------------------------------------------------------------------------------
        private void InitializeComponent()
        {
            this.lblProgramName = new System.Windows.Forms.Label();
            this.lblProgramType = new System.Windows.Forms.Label();
            this.pnlInfo = new System.Windows.Forms.Panel();
            this.lblLicenseInfo = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblProgramName
            // 
            this.lblProgramName.BackColor = System.Drawing.Color.SteelBlue;
            this.lblProgramName.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold);
            this.lblProgramName.ForeColor = System.Drawing.Color.White;
            this.lblProgramName.Location = new System.Drawing.Point(0, 0);
            this.lblProgramName.Name = "lblProgramName";
            this.lblProgramName.Size = new System.Drawing.Size(480, 40);
            this.lblProgramName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblProgramType
            // 
            this.lblProgramType.ForeColor = System.Drawing.Color.Navy;
            this.lblProgramType.Location = new System.Drawing.Point(16, 44);
            this.lblProgramType.Name = "lblProgramType";
            this.lblProgramType.Size = new System.Drawing.Size(448, 16);
            this.lblProgramType.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pnlInfo
            // 
            this.pnlInfo.Location = new System.Drawing.Point(16, 68);
            this.pnlInfo.Name = "pnlInfo";
            this.pnlInfo.Size = new System.Drawing.Size(448, 180);
            // 
            // lblLicenseInfo
            // 
            this.lblLicenseInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.5F);
            this.lblLicenseInfo.ForeColor = System.Drawing.Color.DimGray;
            this.lblLicenseInfo.Location = new System.Drawing.Point(16, 252);
            this.lblLicenseInfo.Name = "lblLicenseInfo";
            this.lblLicenseInfo.Size = new System.Drawing.Size(448, 32);
            this.lblLicenseInfo.Text = "El uso de este programa está sujeto a los términos expresados en la Licencia de Uso. Al utilizar este programa, implícitamente acepta dichos términos.";
            // 
            // btnOk
            // 
            this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOk.Location = new System.Drawing.Point(376, 292);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(88, 24);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "Aceptar";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // LibFrmAbout
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.CancelButton = this.btnOk;
            this.ClientSize = new System.Drawing.Size(480, 328);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lblLicenseInfo);
            this.Controls.Add(this.pnlInfo);
            this.Controls.Add(this.lblProgramType);
            this.Controls.Add(this.lblProgramName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LibFrmAbout";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Acerca de";
            this.ResumeLayout(false);
        }
        #endregion //Windows Form Designer generated code

        #region Metodos Publicos
        //-------------------------------------------------------------------------------------
        public void InitLookAndFeel(string valCurrentUser)
        {
            LibDefProg vProgramInfo = LibDefGen.ProgramInfo;
            LibDefDatabase vDataBaseInfo = LibDefGen.DataBaseInfo;
            // Clearing first is needed because AddInfoLine places rows by the panel's control
            // count; a second call would otherwise add rows below the old ones.
            pnlInfo.Controls.Clear();
            // With no program info the version rows are skipped and the rows after them move up,
            // since positions follow the control count.
            if (vProgramInfo != null)
            {
                Text = "Acerca de " + vProgramInfo.ProgramName;
                lblProgramName.Text = vProgramInfo.ProgramName + "®";
                lblProgramType.Text = vProgramInfo.ProgramType;
                AddInfoLine("Versión:", vProgramInfo.ProgramVersion + " del " + LibConvert.ToStr(vProgramInfo.DateOfVersion, "dd/MM/yyyy"));
                AddInfoLine("Versión Librería:", vProgramInfo.TelneVanVersion);
            }
            // The database rows follow the same rule when DataBaseInfo is null.
            if (vDataBaseInfo != null)
            {
                AddInfoLine("Tipo de Base de Datos:", DataBaseTypeName(vDataBaseInfo.DataBaseType));
                AddInfoLine("Servidor:", vDataBaseInfo.ServerName);
                AddInfoLine("Base de Datos:", vDataBaseInfo.DataBaseName);
            }
            // With every section present there are nine rows, which at 20 pixels fill the
            // 180-pixel panel exactly; a tenth row would fall below its visible area.
            AddInfoLine("Directorio de Trabajo:", LibWorkPaths.ProgramDir);
            AddInfoLine("Fecha:", LibConvert.ToStr(LibDate.Today(), "dd/MM/yyyy"));
            AddInfoLine("Usuario:", valCurrentUser);
            AddInfoLine("Modalidad:", LibDefGen.ProtectionSecurityInfoForPanelInMainForm().Trim());
        }
        #endregion //Metodos Publicos

        #region Metodos Privados
        //-------------------------------------------------------------------------------------
        private void AddInfoLine(string valCaption, string valValue)
        {
            // Each row adds two labels, so half the control count is the row index: after three
            // rows there are 6 controls and the next row starts at 60.
            int vTop = pnlInfo.Controls.Count / 2 * kRowHeight;
            Label vCaption = new Label();
            Label vValue = new Label();
            vCaption.ForeColor = Color.Navy;
            vCaption.Location = new Point(0, vTop);
            vCaption.Size = new Size(kCaptionWidth, kRowHeight - 2);
            vCaption.Text = valCaption;
            // Long values such as deep paths are cut with an ellipsis instead of wrapping into the
            // next row.
            vValue.AutoEllipsis = true;
            vValue.Location = new Point(kCaptionWidth, vTop);
            // The value column takes the rest of the panel width: 448 - 150 = 298 pixels.
            vValue.Size = new Size(pnlInfo.Width - kCaptionWidth, kRowHeight - 2);
            vValue.Text = valValue;
            pnlInfo.Controls.Add(vCaption);
            pnlInfo.Controls.Add(vValue);
        }
        //-------------------------------------------------------------------------------------
        private static string DataBaseTypeName(eDataBaseType valDataBaseType)
        {
            switch (valDataBaseType)
            {
                case eDataBaseType.DbSqlServer:
                    return "Microsoft SQL Server";
                case eDataBaseType.DbAccess:
                    return "Microsoft Access";
                // Other database types give an empty text, but the row is still added.
                default:
                    return "";
            }
        }
        #endregion //Metodos Privados

        #region Eventos
        //-------------------------------------------------------------------------------------
        private void btnOk_Click(object sender, EventArgs e)
        {
            // Enter and Escape also end here, since btnOk is both the accept and the cancel
            // button.
            Close();
        }
        #endregion //Eventos
    }
}
