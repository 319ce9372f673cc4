/*
 * A dialog built on LibFrmImpExp that loads a table's data from a fixed CSV installation file,
 * either as a first install or as a reinstall that first erases the table's rows. Each constructor
 * builds the controls, then sets the mode, locks the file, format and browse controls, and fills
 * in the explanatory text. Callers open it modally through StartInstallProcess or
 * StartReInstallProcess. The continue click deletes old data when required, then hands control to
 * the base import.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using TelneVan.Base;
using TelneVan.DataTransfering;
using TelneVan.DefGen;
using static LibDb;

namespace TelneVan.Navigator
{
	public class LibFrmInstallTable : LibFrmImpExp
	{
		#region Constructores
		
		/// <summary>
		/// Passes true as the base's last argument, which the other overload exposes as
		/// initShowMessageIfFileNotExists. Any exception during construction is shown through
		/// LibError instead of propagating.
		/// </summary>
		public LibFrmInstallTable(bool initCalledFromCreateTable, string initFileName, string initModule, string initTableNameWithPrefix, ILibImpExp initInsImpExp) : base(initModule, initTableNameWithPrefix, initInsImpExp, true)
		{
			try
			{
				// InitializeComponent must run first because it creates lneProcessInfo, which
				// InitializeForm writes to.
				InitializeComponent();
				InitializeForm(initCalledFromCreateTable, initFileName, initModule, initTableNameWithPrefix, initInsImpExp);
			}
			catch (Exception exception)
			{
				LibError.Show(exception);
			}
		}

		public LibFrmInstallTable(bool initCalledFromCreateTable, string initFileName, string initModule, string initTableNameWithPrefix, ILibImpExp initInsImpExp, bool initShowMessageIfFileNotExists) : base(initModule, initTableNameWithPrefix, initInsImpExp, initShowMessageIfFileNotExists)
		{
			try
			{
				InitializeComponent();
				InitializeForm(initCalledFromCreateTable, initFileName, initModule, initTableNameWithPrefix, initInsImpExp);
			}
			catch (Exception exception)
			{
				LibError.Show(exception);
			}
		}
		#endregion //Constructores

		#region Variables
		Label lneProcessInfo;
		/// <summary>
		/// Set to true in InitializeForm; StartReInstallProcess can override it, and
		/// btnContinue_Click reads it to decide whether to wipe the table.
		/// </summary>
		bool mCallDropAllRecordsBeforeReinstall;
		#endregion //Variables

		#region Funciones Privadas
		private void InitializeForm(bool initCalledFromCreateTable, string initFileName, string initModule, string initTableNameWithPrefix, ILibImpExp initInsImpExp)
		{
			FormBorderStyle = FormBorderStyle.FixedDialog;
			mAllowCancelProcess = false;
			mCallDropAllRecordsBeforeReinstall = true;
			// True means a first install and false a reinstall. Later methods and the click
			// handler branch on mAction.
			if (initCalledFromCreateTable)
			{
				mAction = eActionImpExp.eAIE_Instalar;
			}
			else
			{
				mAction = eActionImpExp.eAIE_Reinstalar;
			}
			LibBaseApi.SelectElementInComboBox(cmbFormatType, LibEExportDelimiterType.ToString(eExportDelimiterType.Csv));
			txtFileName.Text = initFileName;
			LibBaseApi.DisableControl(cmbFormatType);
			LibBaseApi.DisableControl(txtFileName);
			LibBaseApi.DisableControl(btnSearchPath);
			btnExit.Text = "&Cancelar";
			btnContinue.Text = "&" + ActionStr() + " Datos";
			Text = ActionStr() + " Datos";
			lblTitProcessTitle.Text = ActionStr() + " datos de: " +  mModuleName;
			// A first install has its exit button disabled from the start. A reinstall keeps the
			// button enabled until the process begins.
			if (mAction == eActionImpExp.eAIE_Instalar)
			{
				lneProcessInfo.Text = InstallInfo();
				LibBaseApi.DisableControl(btnExit);
			}
			else
			{
				lneProcessInfo.Text = ReinstallInfo();
			}
		}

		public void StartInstallProcess()
		{
			if (LibDefGen.MainForm != null)
			{
				ShowDialog(LibDefGen.MainForm) ;
			}
			else
			{
				StartPosition =	FormStartPosition.CenterScreen;
				ShowDialog() ;
			}
		}

		/// <summary>
		/// Does nothing unless the form was built for a reinstall. Passing valWaitForClick as false
		/// sets StartProcessWithoutWaitForUserClick to true. Both branches centre the dialog on
		/// screen.
		/// </summary>
		public void StartReInstallProcess(bool valWaitForClick, bool valExecuteDropAllRecords)
		{
			if (mAction == eActionImpExp.eAIE_Reinstalar)
			{
				mCallDropAllRecordsBeforeReinstall = valExecuteDropAllRecords;
				StartProcessWithoutWaitForUserClick = !valWaitForClick;
				if (LibDefGen.MainForm != null)
				{
					StartPosition =	FormStartPosition.CenterScreen;
					ShowDialog(LibDefGen.MainForm) ;
				}
				else
				{
					StartPosition =	FormStartPosition.CenterScreen;
					ShowDialog() ;
				}
			}
		}

		/// <summary>
		/// Default reinstall: waits for the user's click and erases the existing rows first.
		/// </summary>
		public void StartReInstallProcess()
		{
			StartReInstallProcess(true, true);
		}

		private string ReinstallInfo()
		{
			string tmp = "";
			StringBuilder sb;
			
			sb = new StringBuilder();
			sb.Append("Este proceso BORRARA los registros de " + mModuleName + " que usted tiene grabados y los sustituirá con los que vienen");
			sb.Append(" en el programa de instalación de " + LibDefGen.CyretraName() + ".");
			sb.Append("\nPresione el botón <" + ActionStr() + " Datos> para continuar con el proceso o el botón <Cancelar> para salir sin efectuar cambios.");
			sb.Append("\n\nNOTA: Una vez que el proceso se haya iniciado, no podrá ser cancelado.");
			tmp = sb.ToString();
			return tmp;
		}
			
		private string InstallInfo()
		{
			string tmp = "";
			StringBuilder sb;
			
			sb = new StringBuilder();
			sb.Append("En este momento se están CREANDO los registros de " + mModuleName + " que vienen" );
			sb.Append(" en el programa de instalación de " + LibDefGen.CyretraName() + ".");
			sb.Append("\n\nNOTA: Este proceso no puede ser cancelado.");
			tmp = sb.ToString();
			return tmp; 
		}
		#endregion// Funciones Privadas

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lneProcessInfo = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblProcessFormatType
			// 
			this.lblProcessFormatType.Location = new System.Drawing.Point(8, 206);
			this.lblProcessFormatType.Visible = false;
			// 
			// cmbFormatType
			// 
			this.cmbFormatType.Location = new System.Drawing.Point(112, 206);
			this.cmbFormatType.Size = new System.Drawing.Size(244, 21);
			this.cmbFormatType.Visible = false;
			// 
			// lblFileName
			// 
			this.lblFileName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblFileName.Location = new System.Drawing.Point(8, 168);
			this.lblFileName.Size = new System.Drawing.Size(104, 54);
			this.lblFileName.Text = "Nombre del Archivo de Instalación";
			// 
			// txtFileName
			// 
			this.txtFileName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtFileName.Location = new System.Drawing.Point(112, 168);
			this.txtFileName.Size = new System.Drawing.Size(400, 43);
			// 
			// btnSearchPath
			// 
			this.btnSearchPath.Location = new System.Drawing.Point(520, 169);
			// 
			// btnContinue
			// 
			this.btnContinue.Location = new System.Drawing.Point(252, 310);
			this.btnContinue.Size = new System.Drawing.Size(136, 24);
			// 
			// lblTitProcessTitle
			// 
			this.lblTitProcessTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			// 
			// pnlProcessState
			// 
			this.pnlProcessState.Location = new System.Drawing.Point(8, 230);
			// 
			// btnExit
			// 
			this.btnExit.Location = new System.Drawing.Point(415, 310);
			this.btnExit.Size = new System.Drawing.Size(136, 24);
			// 
			// lneProcessInfo
			// 
			this.lneProcessInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lneProcessInfo.ForeColor = System.Drawing.Color.Black;
			this.lneProcessInfo.Location = new System.Drawing.Point(8, 37);
			this.lneProcessInfo.Name = "lneProcessInfo";
			this.lneProcessInfo.Size = new System.Drawing.Size(540, 125);
			this.lneProcessInfo.TabIndex = 25;
			this.lneProcessInfo.Text = "lneProcessInfo";
			// 
			// LibFrmInstallTable
			// 
			this.ClientSize = new System.Drawing.Size(562, 354);
			this.Controls.Add(this.lneProcessInfo);
			this.Name = "LibFrmInstallTable";
			this.Controls.SetChildIndex(this.btnContinue, 0);
			this.Controls.SetChildIndex(this.btnExit, 0);
			this.Controls.SetChildIndex(this.lneProcessInfo, 0);
			this.Controls.SetChildIndex(this.lblProcessFormatType, 0);
			this.Controls.SetChildIndex(this.cmbFormatType, 0);
			this.Controls.SetChildIndex(this.lblFileName, 0);
			this.Controls.SetChildIndex(this.txtFileName, 0);
			this.Controls.SetChildIndex(this.btnSearchPath, 0);
			this.Controls.SetChildIndex(this.lblTitProcessTitle, 0);
			this.Controls.SetChildIndex(this.pnlProcessState, 0);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#region Eventos
		protected override void btnContinue_Click(object sender, EventArgs e)
		{
			try
			{
				// The pre-steps run only while no asynchronous process exists, so clicking again
				// does not delete the table a second time.
				if (mThExecuteProcessAsync == null)
				{
					if (mAction == eActionImpExp.eAIE_Reinstalar && CallDropAllRecordsBeforeReinstall)
					{
						// The deletion runs before the base handler imports the file, so the
						// reinstall replaces the existing rows rather than adding to them.
						LibDb.Db.DeleteAllDataForTable(mTableName);
					}

					if(!mAllowCancelProcess)
					{
						LibBaseApi.DisableControl(btnExit);
					}

				}
				base.btnContinue_Click(sender, e);
			}

			catch (Exception exception)
			{
				LibError.Show(exception);
			}
		}


		#endregion //Eventos


		#region Propiedades
		private bool CallDropAllRecordsBeforeReinstall { get{ return mCallDropAllRecordsBeforeReinstall; } }
		#endregion // Propiedades
	}
}
