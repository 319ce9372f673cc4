/*
 * A dialog that registers a report layout file in the report catalogue, recording its source
 * program, application type, install flag and optional branch. InitLookAndFeel must be called
 * before the dialog is shown, because it fills the lists and sets the current program, user and
 * file name that storing relies on. Pressing the store button runs InsertNewRecord. It probes
 * candidate folders in a fixed order and calls the catalogue insert, with the found file's last
 * access time, only when a probe succeeds. The dialog closes only when that insert reports
 * success.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using TelneVan.Base;
using TelneVan.DefGen;
namespace TelneVan.Utilities
{	
	internal class LibFrmReportMngInput : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblProgrammerName;
		private System.Windows.Forms.Label lblCvsFolder;
		private System.Windows.Forms.Label lblProgramInitials;
		private System.Windows.Forms.Label lblAppType;
		private System.Windows.Forms.ComboBox cmbCvsFolder;
		private System.Windows.Forms.ComboBox cmbProgramInitials;
		private System.Windows.Forms.ComboBox cmbAppType;
		private System.Windows.Forms.Label lneProgramName;
		private System.Windows.Forms.Button btnStore;
		private System.Windows.Forms.CheckBox chkApplyForInstall;
		private System.Windows.Forms.CheckBox chkIsBranchFile;
		private System.Windows.Forms.ListBox lstBranchs;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// These fields are set by InitLookAndFeel and read by InsertNewRecord; before that call
		/// they are null.
		/// </summary>
		private string mCurrentProgramInitials;
		private string mRpxFileName;
		private System.Windows.Forms.Label lblRpxFileName;
		private string mUserName;
		private System.Windows.Forms.GroupBox gbxAdditionalInfo;
		/// <summary>
		/// Reset to empty in InitLookAndFeel and overwritten on every store attempt that finds the
		/// file.
		/// </summary>
		private string mBranchName;

		public LibFrmReportMngInput()
		{
			InitializeComponent();
			this.StartPosition = FormStartPosition.CenterScreen;
		}
		
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblProgrammerName = new System.Windows.Forms.Label();
			this.lblCvsFolder = new System.Windows.Forms.Label();
			this.lblProgramInitials = new System.Windows.Forms.Label();
			this.lblAppType = new System.Windows.Forms.Label();
			this.cmbCvsFolder = new System.Windows.Forms.ComboBox();
			this.cmbProgramInitials = new System.Windows.Forms.ComboBox();
			this.cmbAppType = new System.Windows.Forms.ComboBox();
			this.lneProgramName = new System.Windows.Forms.Label();
			this.gbxAdditionalInfo = new System.Windows.Forms.GroupBox();
			this.lstBranchs = new System.Windows.Forms.ListBox();
			this.chkIsBranchFile = new System.Windows.Forms.CheckBox();
			this.chkApplyForInstall = new System.Windows.Forms.CheckBox();
			this.btnStore = new System.Windows.Forms.Button();
			this.lblRpxFileName = new System.Windows.Forms.Label();
			this.gbxAdditionalInfo.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblProgrammerName
			// 
			this.lblProgrammerName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblProgrammerName.ForeColor = System.Drawing.Color.Sienna;
			this.lblProgrammerName.Location = new System.Drawing.Point(8, 8);
			this.lblProgrammerName.Name = "lblProgrammerName";
			this.lblProgrammerName.Size = new System.Drawing.Size(408, 24);
			this.lblProgrammerName.TabIndex = 0;
			this.lblProgrammerName.Text = "lblProgrammerName";
			this.lblProgrammerName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblCvsFolder
			// 
			this.lblCvsFolder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblCvsFolder.ForeColor = System.Drawing.Color.Black;
			this.lblCvsFolder.Location = new System.Drawing.Point(8, 56);
			this.lblCvsFolder.Name = "lblCvsFolder";
			this.lblCvsFolder.Size = new System.Drawing.Size(128, 16);
			this.lblCvsFolder.TabIndex = 1;
			this.lblCvsFolder.Text = "Cambiar Cvs Actual";
			this.lblCvsFolder.Visible = false;
			// 
			// lblProgramInitials
			// 
			this.lblProgramInitials.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblProgramInitials.ForeColor = System.Drawing.Color.Black;
			this.lblProgramInitials.Location = new System.Drawing.Point(8, 56);
			this.lblProgramInitials.Name = "lblProgramInitials";
			this.lblProgramInitials.Size = new System.Drawing.Size(128, 16);
			this.lblProgramInitials.TabIndex = 3;
			this.lblProgramInitials.Text = "Programa de Origen";
			// 
			// lblAppType
			// 
			this.lblAppType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblAppType.ForeColor = System.Drawing.Color.Black;
			this.lblAppType.Location = new System.Drawing.Point(8, 80);
			this.lblAppType.Name = "lblAppType";
			this.lblAppType.Size = new System.Drawing.Size(128, 16);
			this.lblAppType.TabIndex = 6;
			this.lblAppType.Text = "Tipo de Aplicación";
			// 
			// cmbCvsFolder
			// 
			this.cmbCvsFolder.Location = new System.Drawing.Point(136, 56);
			this.cmbCvsFolder.Name = "cmbCvsFolder";
			this.cmbCvsFolder.Size = new System.Drawing.Size(104, 21);
			this.cmbCvsFolder.TabIndex = 2;
			this.cmbCvsFolder.Text = "cmbCvsFolder";
			this.cmbCvsFolder.Visible = false;
			// 
			// cmbProgramInitials
			// 
			this.cmbProgramInitials.Location = new System.Drawing.Point(136, 56);
			this.cmbProgramInitials.Name = "cmbProgramInitials";
			this.cmbProgramInitials.Size = new System.Drawing.Size(104, 21);
			this.cmbProgramInitials.TabIndex = 4;
			this.cmbProgramInitials.Text = "cmbProgramInitials";
			this.cmbProgramInitials.Click += new System.EventHandler(this.cmbProgramInitials_Click);
			this.cmbProgramInitials.Leave += new System.EventHandler(this.cmbProgramInitials_Leave);
			// 
			// cmbAppType
			// 
			this.cmbAppType.Location = new System.Drawing.Point(136, 80);
			this.cmbAppType.Name = "cmbAppType";
			this.cmbAppType.Size = new System.Drawing.Size(104, 21);
			this.cmbAppType.TabIndex = 7;
			this.cmbAppType.Text = "cmbAppType";
			// 
			// lneProgramName
			// 
			this.lneProgramName.ForeColor = System.Drawing.Color.DarkGoldenrod;
			this.lneProgramName.Location = new System.Drawing.Point(248, 56);
			this.lneProgramName.Name = "lneProgramName";
			this.lneProgramName.Size = new System.Drawing.Size(168, 40);
			this.lneProgramName.TabIndex = 5;
			this.lneProgramName.Text = "lneProgramName";
			this.lneProgramName.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// gbxAdditionalInfo
			// 
			this.gbxAdditionalInfo.Controls.Add(this.lstBranchs);
			this.gbxAdditionalInfo.Controls.Add(this.chkIsBranchFile);
			this.gbxAdditionalInfo.Controls.Add(this.chkApplyForInstall);
			this.gbxAdditionalInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.gbxAdditionalInfo.ForeColor = System.Drawing.Color.Sienna;
			this.gbxAdditionalInfo.Location = new System.Drawing.Point(8, 112);
			this.gbxAdditionalInfo.Name = "gbxAdditionalInfo";
			this.gbxAdditionalInfo.Size = new System.Drawing.Size(328, 72);
			this.gbxAdditionalInfo.TabIndex = 8;
			this.gbxAdditionalInfo.TabStop = false;
			this.gbxAdditionalInfo.Text = "Información Adicional";
			// 
			// lstBranchs
			// 
			this.lstBranchs.Location = new System.Drawing.Point(176, 40);
			this.lstBranchs.Name = "lstBranchs";
			this.lstBranchs.Size = new System.Drawing.Size(136, 17);
			this.lstBranchs.TabIndex = 2;
			// 
			// chkIsBranchFile
			// 
			this.chkIsBranchFile.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chkIsBranchFile.ForeColor = System.Drawing.Color.Black;
			this.chkIsBranchFile.Location = new System.Drawing.Point(16, 40);
			this.chkIsBranchFile.Name = "chkIsBranchFile";
			this.chkIsBranchFile.Size = new System.Drawing.Size(152, 16);
			this.chkIsBranchFile.TabIndex = 1;
			this.chkIsBranchFile.Text = "Es Archivo de Branch";
			this.chkIsBranchFile.Click += new System.EventHandler(this.chkIsBranchFile_Click);
			// 
			// chkApplyForInstall
			// 
			this.chkApplyForInstall.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chkApplyForInstall.ForeColor = System.Drawing.Color.Black;
			this.chkApplyForInstall.Location = new System.Drawing.Point(16, 16);
			this.chkApplyForInstall.Name = "chkApplyForInstall";
			this.chkApplyForInstall.Size = new System.Drawing.Size(152, 16);
			this.chkApplyForInstall.TabIndex = 0;
			this.chkApplyForInstall.Text = "Aplica para Instalación";
			// 
			// btnStore
			// 
			this.btnStore.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnStore.Location = new System.Drawing.Point(352, 176);
			this.btnStore.Name = "btnStore";
			this.btnStore.Size = new System.Drawing.Size(64, 24);
			this.btnStore.TabIndex = 9;
			this.btnStore.Text = "&Grabar";
			this.btnStore.Click += new System.EventHandler(this.btnStore_Click);
			// 
			// lblRpxFileName
			// 
			this.lblRpxFileName.ForeColor = System.Drawing.Color.DarkGoldenrod;
			this.lblRpxFileName.Location = new System.Drawing.Point(8, 32);
			this.lblRpxFileName.Name = "lblRpxFileName";
			this.lblRpxFileName.Size = new System.Drawing.Size(408, 24);
			this.lblRpxFileName.TabIndex = 10;
			this.lblRpxFileName.Text = "lblRpxFileName";
			this.lblRpxFileName.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// LibFrmReportMngInput
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.AliceBlue;
			this.ClientSize = new System.Drawing.Size(424, 213);
			this.Controls.Add(this.lblRpxFileName);
			this.Controls.Add(this.btnStore);
			this.Controls.Add(this.gbxAdditionalInfo);
			this.Controls.Add(this.lneProgramName);
			this.Controls.Add(this.cmbAppType);
			this.Controls.Add(this.cmbProgramInitials);
			this.Controls.Add(this.cmbCvsFolder);
			this.Controls.Add(this.lblAppType);
			this.Controls.Add(this.lblProgramInitials);
			this.Controls.Add(this.lblCvsFolder);
			this.Controls.Add(this.lblProgrammerName);
			this.Name = "LibFrmReportMngInput";
			this.Text = "LibFrmReportMngInput";
			this.gbxAdditionalInfo.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
		/// <summary>
		/// Fills the program, branch and application type lists, then selects AppNet as the default
		/// type. The source program starts as the caller's current program.
		/// </summary>
		public void InitLookAndFeel(string valCurrentProgramInitials, string valProgrammerName, string valUserName, string valRpxFileName)
		{
			this.lblProgrammerName.Text = valProgrammerName;
			mCurrentProgramInitials = valCurrentProgramInitials;
			mRpxFileName = valRpxFileName;
			mUserName = valUserName;
			this.Text = "Nuevo Reporte del Sistema " + LibProduct.GetProgramName(mCurrentProgramInitials);
			this.lblRpxFileName.Text = valRpxFileName;
			LibReportMng.FillComboWithProgramsInitials(cmbProgramInitials, mCurrentProgramInitials, false);
			LibReportMng.FillListWithBranchs(lstBranchs);
			new LibEApplicationType().FillComboBox(ref cmbAppType);
			LibBaseApi.SelectElementInComboBox(cmbAppType, LibEApplicationType.ToString(eApplicationType.AppNet));
			mBranchName = "";
			// With at most one branch entry there is nothing to pick, so branch marking is
			// disabled.
			if (lstBranchs.Items.Count <= 1) 
				chkIsBranchFile.Enabled = false;
			chkApplyForInstall.Checked = true;
			this.lneProgramName.Text = LibProduct.GetProgramName(mCurrentProgramInitials);
		}
		/// <summary>
		/// Returns an empty string unless the branch box is checked and the selected entry is not
		/// "Ninguno". Choosing "Ninguno" also unchecks the box, so the record is stored as not
		/// belonging to a branch.
		/// </summary>
		private string ValidateAndReturnNameOfBranch()
		{
			string vlName = "";
			if (chkIsBranchFile.Checked)
			{
				if (!LibString.S1IsEqualToS2(lstBranchs.SelectedValue.ToString(), "Ninguno"))
					vlName = lstBranchs.SelectedValue.ToString();
				else chkIsBranchFile.Checked = false;
			}
			return vlName;
		}
		private bool InsertNewRecord()
		{
			bool vlResult;
			string vlPathReportAndFile;
			string vlProgramInitials;
			string vlAppType;
			bool vlFileExists = false;
			vlResult = false;
			vlProgramInitials = LibBaseApi.SelectedElementInComboToStr(cmbProgramInitials);
			vlAppType = new LibEApplicationType().ToDBValue(LibBaseApi.SelectedElementInComboToStr(cmbAppType));
			// First probe uses both path flags true. If the file is missing there, the second
			// probe repeats with the fourth flag false.
			vlPathReportAndFile = LibReportMng.PathOfReport(vlProgramInitials, "", LibReportMng.AppTypeAsCvsModule(vlAppType), true, true) + mRpxFileName;
			if (!System.IO.File.Exists(vlPathReportAndFile))
			{
				vlPathReportAndFile = LibReportMng.PathOfReport(vlProgramInitials, "", LibReportMng.AppTypeAsCvsModule(vlAppType), false, true) + mRpxFileName;
				if (System.IO.File.Exists(vlPathReportAndFile)) 
					vlFileExists = true;
				else
				{
					// Only for the internal admin program, this probe uses an empty module and
					// swaps the "\Usuario\" segment for "\Informatica\".
					if (vlProgramInitials == LibProduct.GetInitialsAdmInterno())
					{
						vlPathReportAndFile = LibString.Replace(LibReportMng.PathOfReport(vlProgramInitials, "", "", false, true) + mRpxFileName, "\\Usuario\\", "\\Informatica\\");
						vlFileExists = System.IO.File.Exists(vlPathReportAndFile);
					}
					if (!vlFileExists)
					{
						// The shared library report folder is the last place searched.
						vlPathReportAndFile = LibReportMng.PathOfLibraryReports("", LibReportMng.AppTypeAsCvsModule(vlAppType)) + mRpxFileName;
						vlFileExists = System.IO.File.Exists(vlPathReportAndFile);
					}
				}
			}				
			else vlFileExists = true;
			if (vlFileExists)
			{
				// This must run before the insert arguments are read, because it may uncheck the
				// branch box and change the flag passed below.
				mBranchName = ValidateAndReturnNameOfBranch();
				// The access time comes from whichever probed path matched first.
				vlResult = LibReportMng.InsertRecordOfReport(mCurrentProgramInitials, vlProgramInitials, mRpxFileName,
					mUserName, System.IO.File.GetLastAccessTime(vlPathReportAndFile), chkApplyForInstall.Checked, 
					chkIsBranchFile.Checked, mBranchName, vlAppType, true);
			}
			else LibMsg.Warning(this, "El reporte no existe en la ruta que usted ha especificado");
			return vlResult;
		}

		/// <summary>
		/// Shows the name of the selected program in the program label; the Leave handler does the
		/// same when focus moves away.
		/// </summary>
		private void cmbProgramInitials_Click(object sender, System.EventArgs e)
		{
			try
			{
				lneProgramName.Text = LibProduct.GetProgramName(LibBaseApi.SelectedElementInComboToStr(cmbProgramInitials));
			}
			catch(Exception IException)
			{
				LibError.Show(IException);
			}
		}

		/// <summary>
		/// The branch list is shown only while the box is checked.
		/// </summary>
		private void chkIsBranchFile_Click(object sender, System.EventArgs e)
		{
			try
			{
				lstBranchs.Visible = chkIsBranchFile.Checked;
			}
			catch(Exception IException)
			{
				LibError.Show(IException);
			}
		}

		/// <summary>
		/// A false result, from a missing file or a failed insert, keeps the dialog open so the
		/// user can change the choices and retry.
		/// </summary>
		private void btnStore_Click(object sender, System.EventArgs e)
		{
			try
			{
				bool vlResult = false;
				vlResult = InsertNewRecord();
				if (vlResult) 
					this.Close();
			}
			catch(Exception IException)
			{
				LibError.Show(IException);
			}
		}

		private void cmbProgramInitials_Leave(object sender, System.EventArgs e)
		{
			try
			{
				this.lneProgramName.Text = LibProduct.GetProgramName(LibBaseApi.SelectedElementInComboToStr(cmbProgramInitials));
			}
			catch(Exception IException)
			{
				LibError.Show(IException);
			}
		}
	}
}
