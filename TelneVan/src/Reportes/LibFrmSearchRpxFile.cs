/*
 * Shows a dialog that lists report layout files (rpx) from either the program's original or user
 * report folder, and returns the chosen file name. The constructor stores the title, filter and
 * program initials, then InitLookAndFeel fills the origin list and checks the Original button.
 * That button's CheckedChanged event fills the report combo, and every later switch between the
 * two folder buttons refills it from SelectReportPath. When running from the IDE, an extra list
 * lets the developer read another program's reports, and ProgramInitials then follows its
 * selection. Accepting copies the combo's selection into RpxFileNameSelected and closes the
 * dialog.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using TelneVan.Base;
using TelneVan.Navigator;
using TelneVan.IOMng;
using TelneVan.DefGen;
using TelneVan.Utilities;

namespace TelneVan.Reportes
{
   /// <summary>
	/// Ventana para buscar y seleccionar un archivo rpx.
   /// </summary> 
   public class LibFrmSearchRpxFile : LibFrmBaseForm
   {
      private System.ComponentModel.IContainer components = null;
      private System.Windows.Forms.Panel pnlIdeSearch;
      private System.Windows.Forms.ListBox lstSystemsOfOriginForReports;
      private System.Windows.Forms.Label lblSearchIn;
      private System.Windows.Forms.Panel panel1;
      private System.Windows.Forms.RadioButton rbFolderOrig;
      private System.Windows.Forms.RadioButton rbFolderUser;
      private System.Windows.Forms.Label lblReportLocation;
      private System.Windows.Forms.Label lblReportList;
      private System.Windows.Forms.ComboBox cmbReports;
      private System.Windows.Forms.Label lblReportPath;

      #region Class Construction and Destruction
      /// <summary>
      /// Stays empty until the user accepts, so a caller reading it after cancelling gets "".
      /// </summary>
      private string mRpxFileNameSelected = "";
      /// <summary>
      /// Nombre del archio rpx seleccionado.
      /// </summary>
      public string RpxFileNameSelected
      {
         get
         {
            return mRpxFileNameSelected;
         }
	   }
     	
      private string mReportTitle = "";
      private string[] mReportFilter;
      private string mProgramInitials = "";
      /// <summary>
      /// Builds the wildcard pattern for the file listing by wrapping each filter part in
      /// asterisks, so {"Fact","Mes"} gives "*Fact*Mes*". A null filter, an empty array or a single
      /// empty string all give "*".
      /// </summary>
      private string ReportFilter
      {
         get
         {
            if (mReportFilter == null) return "*";
            if (mReportFilter.Length == 1 && mReportFilter[0] == "") return "*";
            StringBuilder reportFilter = new StringBuilder("*");
            foreach (string curFilter in mReportFilter)
            {
               reportFilter.Append(curFilter);
               reportFilter.Append("*");
            }
            return reportFilter.ToString();
         }
      }

      /// <summary>
      /// Outside the IDE, or while the origin list is empty, this is the constructor's initials. In
      /// the IDE with items loaded, it is the list's selected item.
      /// </summary>
      private string ProgramInitials
      {
         get
         {
            string vProgramInitials = mProgramInitials;
            if (LibApp.IsRunningFromIde() && lstSystemsOfOriginForReports.Items.Count > 0)
            {
               vProgramInitials = lstSystemsOfOriginForReports.SelectedItem.ToString();
            }
            return vProgramInitials;
         }
      }
      /// <summary>
      /// Builder de LibFrmSearchRpxFile
      /// </summary>
      /// <param name="initReportTitle">Título del reporte seleccionado</param>
      /// <param name="initFilter">Filtro de los archivos a mostrar</param>
      /// <param name="initProgramInitials">Iniciales del programa</param>
      public LibFrmSearchRpxFile(string initReportTitle, string[] initFilter, string initProgramInitials)
         : base()
	   {
		   InitializeComponent();
         mReportTitle = initReportTitle;
         mReportFilter = initFilter;
         mProgramInitials = initProgramInitials;
         InitLookAndFeel();
         if (LibString.Len(mProgramInitials, true) == 0)
         {
            throw new ProgrammerException("Debe indicar las iniciales del producto para ejecutar la búsqueda de archivos rpx's.");
         }
         this.StartPosition = FormStartPosition.CenterScreen;

      }

      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }
		
      private void InitLookAndFeel()
      {
         Text = "Buscar Reporte - " + mReportTitle;
         btnStore.Text = "Aceptar";
         FillListBoxWithSystemsOfOrigin();
         // Checking Original raises rbFolder_CheckedChanged, which loads the combo, so the origin
         // list must already be filled for ProgramInitials to read it.
         rbFolderOrig.Checked = true;
      }

      private void FillListBoxWithSystemsOfOrigin()
      {
         lstSystemsOfOriginForReports.Items.Clear();
         if (LibApp.IsRunningFromIde())
         {
            LibBaseApi.EnableControl(lstSystemsOfOriginForReports);
            lstSystemsOfOriginForReports.Visible = true;

            // The list was just cleared, so ProgramInitials here falls back to the constructor's
            // initials.
            string[] arrayOfSystemsOfOrigin = LibReportMng.ListOfInitialsOfProgramsOfOrigin(ProgramInitials);
            if (arrayOfSystemsOfOrigin != null && arrayOfSystemsOfOrigin.Length > 0)
            {
               foreach (string curModuleOfOrigin in arrayOfSystemsOfOrigin)
               {
                  lstSystemsOfOriginForReports.Items.Add(curModuleOfOrigin);
               }
            }
            // Preselects the program's own initials, so ProgramInitials starts on the caller's
            // product.
            LibBaseApi.SelectElementInListBox(lstSystemsOfOriginForReports, mProgramInitials);
         }
         else 
         {
            LibBaseApi.DisableControl(lstSystemsOfOriginForReports);
            lstSystemsOfOriginForReports.Visible = false;
            pnlIdeSearch.Visible = false;
         }
      }

      private void FillComboBoxWithReports()
      {
         cmbReports.Items.Clear();
         cmbReports.Text = "";
         // The combo was cleared first, so a folder with no matching files leaves it empty with
         // nothing selected.
         lblReportPath.Text = "Path de Reportes: " + SelectReportPath();
         // Lists files with extension rpx that match ReportFilter. Entries are shown without their
         // extension, and that is the form RpxFileNameSelected returns.
         FileInfo[] rpxFilesInFolder = LibFile.ArrayOfFilesInPath(SelectReportPath(), "rpx", ReportFilter);
         if (rpxFilesInFolder != null && rpxFilesInFolder.Length > 0)
         {
            foreach (FileInfo curFile in rpxFilesInFolder)
            {
               cmbReports.Items.Add(LibFile.FileNameWithoutExtension(curFile.Name));
            }
            LibBaseApi.SelectFirstElementInComboBox(cmbReports);
         }
      }

      private string SelectReportPath()
      {
         // The second argument picks the folder: true for the original reports, false for the
         // user's copy.
         if (rbFolderOrig.Checked)
         {
            return LibWorkPaths.PathOfReports(ProgramInitials, true);
         }
         else
         {
            return LibWorkPaths.PathOfReports(ProgramInitials, false);
         }
      }
      #endregion  //Class Construction and Destruction

      #region Windows Form Designer generated code
      private void InitializeComponent()
      {
         this.pnlIdeSearch = new System.Windows.Forms.Panel();
         this.lblSearchIn = new System.Windows.Forms.Label();
         this.lstSystemsOfOriginForReports = new System.Windows.Forms.ListBox();
         this.panel1 = new System.Windows.Forms.Panel();
         this.rbFolderUser = new System.Windows.Forms.RadioButton();
         this.rbFolderOrig = new System.Windows.Forms.RadioButton();
         this.lblReportLocation = new System.Windows.Forms.Label();
         this.lblReportList = new System.Windows.Forms.Label();
         this.cmbReports = new System.Windows.Forms.ComboBox();
         this.lblReportPath = new System.Windows.Forms.Label();
         this.pnlIdeSearch.SuspendLayout();
         this.panel1.SuspendLayout();
         this.SuspendLayout();
         // 
         // btnStore
         // 
         this.btnStore.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
         this.btnStore.DialogResult = System.Windows.Forms.DialogResult.OK;
         this.btnStore.Location = new System.Drawing.Point(180, 218);
         // 
         // btnExit
         // 
         this.btnExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
         this.btnExit.Location = new System.Drawing.Point(402, 218);
         // 
         // txtLastModified
         // 
         this.txtLastModified.Location = new System.Drawing.Point(12, 529);
         this.txtLastModified.Visible = false;
         // 
         // lblLastModified
         // 
         this.lblLastModified.Location = new System.Drawing.Point(12, 513);
         this.lblLastModified.Visible = false;
         // 
         // pnlIdeSearch
         // 
         this.pnlIdeSearch.BackColor = System.Drawing.Color.DarkOliveGreen;
         this.pnlIdeSearch.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
         this.pnlIdeSearch.Controls.Add(this.lblSearchIn);
         this.pnlIdeSearch.Controls.Add(this.lstSystemsOfOriginForReports);
         this.pnlIdeSearch.Location = new System.Drawing.Point(12, 134);
         this.pnlIdeSearch.Name = "pnlIdeSearch";
         this.pnlIdeSearch.Size = new System.Drawing.Size(162, 31);
         this.pnlIdeSearch.TabIndex = 80;
         // 
         // lblSearchIn
         // 
         this.lblSearchIn.AutoSize = true;
         this.lblSearchIn.ForeColor = System.Drawing.Color.White;
         this.lblSearchIn.Location = new System.Drawing.Point(3, 8);
         this.lblSearchIn.Name = "lblSearchIn";
         this.lblSearchIn.Size = new System.Drawing.Size(55, 13);
         this.lblSearchIn.TabIndex = 81;
         this.lblSearchIn.Text = "Buscar en";
         // 
         // lstSystemsOfOriginForReports
         // 
         this.lstSystemsOfOriginForReports.FormattingEnabled = true;
         this.lstSystemsOfOriginForReports.Location = new System.Drawing.Point(64, 6);
         this.lstSystemsOfOriginForReports.Name = "lstSystemsOfOriginForReports";
         this.lstSystemsOfOriginForReports.Size = new System.Drawing.Size(95, 17);
         this.lstSystemsOfOriginForReports.TabIndex = 81;
         // 
         // panel1
         // 
         this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
         this.panel1.Controls.Add(this.rbFolderUser);
         this.panel1.Controls.Add(this.rbFolderOrig);
         this.panel1.Controls.Add(this.lblReportLocation);
         this.panel1.Location = new System.Drawing.Point(12, 12);
         this.panel1.Name = "panel1";
         this.panel1.Size = new System.Drawing.Size(162, 153);
         this.panel1.TabIndex = 81;
         // 
         // rbFolderUser
         // 
         this.rbFolderUser.AutoSize = true;
         this.rbFolderUser.Location = new System.Drawing.Point(24, 70);
         this.rbFolderUser.Name = "rbFolderUser";
         this.rbFolderUser.Size = new System.Drawing.Size(61, 17);
         this.rbFolderUser.TabIndex = 83;
         this.rbFolderUser.TabStop = true;
         this.rbFolderUser.Text = "Usuario";
         this.rbFolderUser.UseVisualStyleBackColor = true;
         this.rbFolderUser.CheckedChanged += new System.EventHandler(this.rbFolder_CheckedChanged);
         // 
         // rbFolderOrig
         // 
         this.rbFolderOrig.AutoSize = true;
         this.rbFolderOrig.Location = new System.Drawing.Point(25, 47);
         this.rbFolderOrig.Name = "rbFolderOrig";
         this.rbFolderOrig.Size = new System.Drawing.Size(60, 17);
         this.rbFolderOrig.TabIndex = 82;
         this.rbFolderOrig.TabStop = true;
         this.rbFolderOrig.Text = "Original";
         this.rbFolderOrig.UseVisualStyleBackColor = true;
         this.rbFolderOrig.CheckedChanged += new System.EventHandler(this.rbFolder_CheckedChanged);
         // 
         // lblReportLocation
         // 
         this.lblReportLocation.BackColor = System.Drawing.Color.Olive;
         this.lblReportLocation.ForeColor = System.Drawing.Color.White;
         this.lblReportLocation.Location = new System.Drawing.Point(0, 0);
         this.lblReportLocation.Name = "lblReportLocation";
         this.lblReportLocation.Size = new System.Drawing.Size(161, 20);
         this.lblReportLocation.TabIndex = 82;
         this.lblReportLocation.Text = "Carpeta de Origen del Reporte";
         this.lblReportLocation.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
         // 
         // lblReportList
         // 
         this.lblReportList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
         this.lblReportList.BackColor = System.Drawing.Color.Olive;
         this.lblReportList.ForeColor = System.Drawing.Color.White;
         this.lblReportList.Location = new System.Drawing.Point(180, 12);
         this.lblReportList.Name = "lblReportList";
         this.lblReportList.Size = new System.Drawing.Size(310, 20);
         this.lblReportList.TabIndex = 83;
         this.lblReportList.Text = "Reportes Disponibles";
         this.lblReportList.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
         // 
         // cmbReports
         // 
         this.cmbReports.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
         this.cmbReports.DropDownStyle = System.Windows.Forms.ComboBoxStyle.Simple;
         this.cmbReports.FormattingEnabled = true;
         this.cmbReports.Location = new System.Drawing.Point(180, 36);
         this.cmbReports.Name = "cmbReports";
         this.cmbReports.Size = new System.Drawing.Size(310, 141);
         this.cmbReports.TabIndex = 84;
         // 
         // lblReportPath
         // 
         this.lblReportPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
         this.lblReportPath.BackColor = System.Drawing.Color.Olive;
         this.lblReportPath.ForeColor = System.Drawing.Color.White;
         this.lblReportPath.Location = new System.Drawing.Point(12, 184);
         this.lblReportPath.Name = "lblReportPath";
         this.lblReportPath.Size = new System.Drawing.Size(478, 20);
         this.lblReportPath.TabIndex = 85;
         this.lblReportPath.Text = "Path de Reportes";
         this.lblReportPath.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         // 
         // LibFrmSearchRpxFile
         // 
         this.AcceptButton = this.btnStore;
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.CancelButton = this.btnExit;
         this.ClientSize = new System.Drawing.Size(509, 254);
         this.Controls.Add(this.lblReportPath);
         this.Controls.Add(this.pnlIdeSearch);
         this.Controls.Add(this.panel1);
         this.Controls.Add(this.lblReportList);
         this.Controls.Add(this.cmbReports);
         this.MinimizeBox = false;
         this.MinimumSize = new System.Drawing.Size(515, 280);
         this.Name = "LibFrmSearchRpxFile";
         this.Text = "LibFrmSearchRpxFile";
         this.Controls.SetChildIndex(this.btnStore, 0);
         this.Controls.SetChildIndex(this.btnExit, 0);
         this.Controls.SetChildIndex(this.cmbReports, 0);
         this.Controls.SetChildIndex(this.lblReportList, 0);
         this.Controls.SetChildIndex(this.panel1, 0);
         this.Controls.SetChildIndex(this.pnlIdeSearch, 0);
         this.Controls.SetChildIndex(this.txtLastModified, 0);
         this.Controls.SetChildIndex(this.lblLastModified, 0);
         this.Controls.SetChildIndex(this.lblReportPath, 0);
         this.pnlIdeSearch.ResumeLayout(false);
         this.pnlIdeSearch.PerformLayout();
         this.panel1.ResumeLayout(false);
         this.panel1.PerformLayout();
         this.ResumeLayout(false);
         this.PerformLayout();
      }
      #endregion

      #region Event Handlers

      protected override void btnStore_Click(object sender, EventArgs e)
      {
         try
         {
            // The base handler runs first; if it throws, the selection is not taken and the dialog
            // stays open showing the error.
            base.btnStore_Click(sender, e);
            mRpxFileNameSelected = LibBaseApi.SelectedElementInComboToStr(cmbReports);
            this.Close();
         }
         catch (Exception ex)
         {
            LibError.Show(ex);
         }
      }

      /// <summary>
      /// Both folder buttons share this handler, so one switch may run it for the button losing its
      /// check and again for the one gaining it. Each run rebuilds the combo from scratch.
      /// </summary>
      private void rbFolder_CheckedChanged(object sender, EventArgs e)
      {
         try
         {
            FillComboBoxWithReports();
         }
         catch (Exception ex)
         {
            LibError.Show(ex);
         }
      }
      #endregion
   }
}
