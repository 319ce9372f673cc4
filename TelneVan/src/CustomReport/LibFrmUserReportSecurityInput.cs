/*
 * Input form for records that tie a custom report configuration file (.urp) to a module name,
 * report title, SQL text and the users allowed to run it, supporting insert, modify, delete and
 * browsing between rows. After construction the caller must call InitLookAndFeelAndSetValues,
 * which sets insUserReportSecurity; every method that reads or writes a record goes through that
 * navigator. Form values are copied into the navigator by SetNavigatorValuesFromForm before
 * insert, update or delete, and back by SetFormValuesFromNavigator after loading, moving rows or a
 * successful insert. The file, title and SQL fields are filled from a .urp file rather than typed,
 * and a record is saved only if that file exists under the custom reports path.
 */
using TelneVan.Base;
using TelneVan.DefGen;
using TelneVan.IGCtrls;
using TelneVan.Navigator;
using TelneVan.IOMng;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace TelneVan.CustomReport
{
   public class LibFrmUserReportSecurityInput : LibFrmBaseInputNew
   {
      #region Miembros
      /// <summary>
      /// Navigator holding the current record and row operations; null until
      /// InitLookAndFeelAndSetValues runs.
      /// </summary>
      private LibUserReportSecurityNav insUserReportSecurity;
      private Label lblUrpFileName;
      private Label lblUrpModuleName;
      private Label lblUrpReportTitle;
      private Label lblUrpSqlSource;
      private TextBox txtUrpFileName;
      private TextBox txtUrpModuleName;
      private TextBox txtUrpReportTitle;
      private TextBox txtUrpSqlSource;
      private Label lblUsersWithAccess;
      private OpenFileDialog ofdSearch;
      private Button btnSearchFile;
      /// <summary>
      /// Checked items form the access list, joined with commas when stored and checked again by
      /// name when loaded.
      /// </summary>
      private TelneVan.IGCtrls.IGCheckedListBox clbUsers;
		private Button btnResyncSql;
		private IContainer components;
		#endregion
		#region Constructores
		public LibFrmUserReportSecurityInput(string initRecordUserName, eAccionSR initAction) :
			base(initRecordUserName,initAction)
		{ 
			try
			{
				InitializeComponent();
				// Delete and exit-without-asking modes show the record read-only.
				DisableAllFieldsIfActionIn(eAccionSR.SalirSinPreguntar, eAccionSR.Eliminar);
				WriteFieldEvents();
				DeactivateCalculatedFields();
				// Filled before any record is shown, since loading a record only checks items
				// already present in the list.
				LibUserReportSecurityNav.FillListBoxWithActiveUsers(clbUsers);

				// File search is offered only when inserting and SQL resync only when modifying,
				// matching the action checks inside their click handlers.
				LibBaseApi.SetVisibleAndEnabledButton(btnSearchFile,mAction == eAccionSR.Insertar, LibColor.ButtonForSpecialActionBackColor());
				LibBaseApi.SetVisibleAndEnabledButton(btnResyncSql,mAction == eAccionSR.Modificar, LibColor.ButtonForSpecialActionBackColor());
				// Mono dibuja el texto de un botón sólo si la línea entera cabe en el botón menos 4 px por lado (12 px de
				// los 20 de éstos); el relleno negativo le devuelve ese espacio sin mover el texto centrado.
				btnSearchFile.Padding = btnResyncSql.Padding = new Padding(0, -2, 0, -2);
				// These three come from the .urp file, so only the module name and the user list
				// are edited by hand.
				LibBaseApi.DisableControl(txtUrpFileName);
				LibBaseApi.DisableControl(txtUrpSqlSource);
				LibBaseApi.DisableControl(txtUrpReportTitle);
			}
			catch (Exception eX)
			{
				// Errors are shown rather than rethrown, so the form can still open with only part
				// of this setup done.
				LibError.Show(eX);
			}
		}
		#endregion
		#region Dispose
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				insUserReportSecurity = null;
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion
		#region Codigo generado por el diseñador de Windows Forms (WinForms)
		private void InitializeComponent()
		{
			this.lblUrpFileName = new System.Windows.Forms.Label();
			this.txtUrpFileName = new System.Windows.Forms.TextBox();
			this.lblUrpModuleName = new System.Windows.Forms.Label();
			this.txtUrpModuleName = new System.Windows.Forms.TextBox();
			this.lblUrpReportTitle = new System.Windows.Forms.Label();
			this.txtUrpReportTitle = new System.Windows.Forms.TextBox();
			this.lblUrpSqlSource = new System.Windows.Forms.Label();
			this.txtUrpSqlSource = new System.Windows.Forms.TextBox();
			this.lblUsersWithAccess = new System.Windows.Forms.Label();
			this.ofdSearch = new System.Windows.Forms.OpenFileDialog();
			this.btnSearchFile = new System.Windows.Forms.Button();
			this.clbUsers = new TelneVan.IGCtrls.IGCheckedListBox();
			this.btnResyncSql = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// btnPrevious
			// 
			this.btnPrevious.Location = new System.Drawing.Point(368, 350);
			this.btnPrevious.Name = "btnPrevious";
			this.btnPrevious.TabIndex = 9;
			// 
			// btnNext
			// 
			this.btnNext.Location = new System.Drawing.Point(480, 350);
			this.btnNext.Name = "btnNext";
			this.btnNext.TabIndex = 10;
			// 
			// btnStore
			// 
			this.btnStore.Location = new System.Drawing.Point(256, 350);
			this.btnStore.Name = "btnStore";
			this.btnStore.TabIndex = 8;
			// 
			// btnExit
			// 
			this.btnExit.Location = new System.Drawing.Point(592, 350);
			this.btnExit.Name = "btnExit";
			this.btnExit.TabIndex = 11;
			// 
			// txtLastModified
			// 
			this.txtLastModified.Location = new System.Drawing.Point(16, 350);
			this.txtLastModified.Name = "txtLastModified";
			// 
			// lblLastModified
			// 
			this.lblLastModified.Location = new System.Drawing.Point(16, 334);
			this.lblLastModified.Name = "lblLastModified";
			// 
			// lblUrpFileName
			// 
			this.lblUrpFileName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblUrpFileName.ForeColor = System.Drawing.Color.Navy;
			this.lblUrpFileName.Location = new System.Drawing.Point(14, 11);
			this.lblUrpFileName.Name = "lblUrpFileName";
			this.lblUrpFileName.Size = new System.Drawing.Size(133, 16);
			this.lblUrpFileName.TabIndex = 26;
			this.lblUrpFileName.Text = "Nombre del Archivo";
			// 
			// txtUrpFileName
			// 
			this.txtUrpFileName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtUrpFileName.Location = new System.Drawing.Point(147, 10);
			this.txtUrpFileName.MaxLength = 100;
			this.txtUrpFileName.Name = "txtUrpFileName";
			this.txtUrpFileName.Size = new System.Drawing.Size(413, 20);
			this.txtUrpFileName.TabIndex = 0;
			this.txtUrpFileName.TabStop = false;
			this.txtUrpFileName.Text = "";
			// 
			// lblUrpModuleName
			// 
			this.lblUrpModuleName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblUrpModuleName.ForeColor = System.Drawing.Color.Navy;
			this.lblUrpModuleName.Location = new System.Drawing.Point(14, 32);
			this.lblUrpModuleName.Name = "lblUrpModuleName";
			this.lblUrpModuleName.Size = new System.Drawing.Size(133, 16);
			this.lblUrpModuleName.TabIndex = 27;
			this.lblUrpModuleName.Text = "Módulo";
			// 
			// txtUrpModuleName
			// 
			this.txtUrpModuleName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtUrpModuleName.Location = new System.Drawing.Point(147, 32);
			this.txtUrpModuleName.MaxLength = 100;
			this.txtUrpModuleName.Name = "txtUrpModuleName";
			this.txtUrpModuleName.Size = new System.Drawing.Size(413, 20);
			this.txtUrpModuleName.TabIndex = 1;
			this.txtUrpModuleName.Text = "";
			// 
			// lblUrpReportTitle
			// 
			this.lblUrpReportTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblUrpReportTitle.ForeColor = System.Drawing.Color.Navy;
			this.lblUrpReportTitle.Location = new System.Drawing.Point(14, 56);
			this.lblUrpReportTitle.Name = "lblUrpReportTitle";
			this.lblUrpReportTitle.Size = new System.Drawing.Size(133, 16);
			this.lblUrpReportTitle.TabIndex = 29;
			this.lblUrpReportTitle.Text = "Título del Reporte";
			// 
			// txtUrpReportTitle
			// 
			this.txtUrpReportTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtUrpReportTitle.Location = new System.Drawing.Point(147, 56);
			this.txtUrpReportTitle.MaxLength = 100;
			this.txtUrpReportTitle.Name = "txtUrpReportTitle";
			this.txtUrpReportTitle.Size = new System.Drawing.Size(413, 20);
			this.txtUrpReportTitle.TabIndex = 2;
			this.txtUrpReportTitle.TabStop = false;
			this.txtUrpReportTitle.Text = "";
			// 
			// lblUrpSqlSource
			// 
			this.lblUrpSqlSource.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblUrpSqlSource.ForeColor = System.Drawing.Color.Navy;
			this.lblUrpSqlSource.Location = new System.Drawing.Point(14, 80);
			this.lblUrpSqlSource.Name = "lblUrpSqlSource";
			this.lblUrpSqlSource.Size = new System.Drawing.Size(133, 16);
			this.lblUrpSqlSource.TabIndex = 28;
			this.lblUrpSqlSource.Text = "SQL";
			// 
			// txtUrpSqlSource
			// 
			this.txtUrpSqlSource.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtUrpSqlSource.Location = new System.Drawing.Point(147, 80);
			this.txtUrpSqlSource.MaxLength = 7000;
			this.txtUrpSqlSource.Multiline = true;
			this.txtUrpSqlSource.Name = "txtUrpSqlSource";
			this.txtUrpSqlSource.Size = new System.Drawing.Size(565, 58);
			this.txtUrpSqlSource.TabIndex = 2;
			this.txtUrpSqlSource.TabStop = false;
			this.txtUrpSqlSource.Text = "";
			// 
			// lblUsersWithAccess
			// 
			this.lblUsersWithAccess.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblUsersWithAccess.ForeColor = System.Drawing.Color.Navy;
			this.lblUsersWithAccess.Location = new System.Drawing.Point(16, 144);
			this.lblUsersWithAccess.Name = "lblUsersWithAccess";
			this.lblUsersWithAccess.Size = new System.Drawing.Size(133, 16);
			this.lblUsersWithAccess.TabIndex = 29;
			this.lblUsersWithAccess.Text = "Usuarios con Acceso";
			// 
			// btnSearchFile
			// 
			this.btnSearchFile.Location = new System.Drawing.Point(584, 8);
			this.btnSearchFile.Name = "btnSearchFile";
			this.btnSearchFile.Size = new System.Drawing.Size(128, 20);
			this.btnSearchFile.TabIndex = 80;
			this.btnSearchFile.Text = "Buscar Archivo...";
			// 
			// clbUsers
			// 
			this.clbUsers.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.clbUsers.ColumnWidth = 120;
			this.clbUsers.ForeColor = System.Drawing.Color.Navy;
			this.clbUsers.Location = new System.Drawing.Point(8, 160);
			this.clbUsers.MultiColumn = true;
			this.clbUsers.Name = "clbUsers";
			this.clbUsers.Size = new System.Drawing.Size(712, 167);
			this.clbUsers.TabIndex = 81;
			// 
			// btnResyncSql
			// 
			this.btnResyncSql.Location = new System.Drawing.Point(16, 104);
			this.btnResyncSql.Name = "btnResyncSql";
			this.btnResyncSql.Size = new System.Drawing.Size(128, 20);
			this.btnResyncSql.TabIndex = 82;
			this.btnResyncSql.Text = "Resincronizar SQL";
			// 
			// LibFrmUserReportSecurityInput
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(728, 389);
			this.Controls.Add(this.btnResyncSql);
			this.Controls.Add(this.clbUsers);
			this.Controls.Add(this.btnSearchFile);
			this.Controls.Add(this.lblUsersWithAccess);
			this.Controls.Add(this.txtUrpSqlSource);
			this.Controls.Add(this.lblUrpSqlSource);
			this.Controls.Add(this.txtUrpReportTitle);
			this.Controls.Add(this.lblUrpReportTitle);
			this.Controls.Add(this.txtUrpModuleName);
			this.Controls.Add(this.lblUrpModuleName);
			this.Controls.Add(this.txtUrpFileName);
			this.Controls.Add(this.lblUrpFileName);
			this.Name = "LibFrmUserReportSecurityInput";
			this.Controls.SetChildIndex(this.lblLastModified, 0);
			this.Controls.SetChildIndex(this.txtLastModified, 0);
			this.Controls.SetChildIndex(this.btnPrevious, 0);
			this.Controls.SetChildIndex(this.btnNext, 0);
			this.Controls.SetChildIndex(this.btnStore, 0);
			this.Controls.SetChildIndex(this.btnExit, 0);
			this.Controls.SetChildIndex(this.lblUrpFileName, 0);
			this.Controls.SetChildIndex(this.txtUrpFileName, 0);
			this.Controls.SetChildIndex(this.lblUrpModuleName, 0);
			this.Controls.SetChildIndex(this.txtUrpModuleName, 0);
			this.Controls.SetChildIndex(this.lblUrpReportTitle, 0);
			this.Controls.SetChildIndex(this.txtUrpReportTitle, 0);
			this.Controls.SetChildIndex(this.lblUrpSqlSource, 0);
			this.Controls.SetChildIndex(this.txtUrpSqlSource, 0);
			this.Controls.SetChildIndex(this.lblUsersWithAccess, 0);
			this.Controls.SetChildIndex(this.btnSearchFile, 0);
			this.Controls.SetChildIndex(this.clbUsers, 0);
			this.Controls.SetChildIndex(this.btnResyncSql, 0);
			this.ResumeLayout(false);

		}
		#endregion
		#region Manejo del Form
		/// <summary>
		/// Hooked here rather than in InitializeComponent; each text box selects its text on entry
		/// and, like the four base buttons, routes keys to CheckForSpecialKeys.
		/// </summary>
		private void WriteFieldEvents()
		{
         btnPrevious.KeyDown += new System.Windows.Forms.KeyEventHandler(CheckForSpecialKeys);
         btnNext.KeyDown += new System.Windows.Forms.KeyEventHandler(CheckForSpecialKeys);
         btnStore.KeyDown += new System.Windows.Forms.KeyEventHandler(CheckForSpecialKeys);
         btnExit.KeyDown += new System.Windows.Forms.KeyEventHandler(CheckForSpecialKeys);
         txtUrpFileName.Enter += new System.EventHandler(SelectAllTextInTextBox);
         txtUrpFileName.KeyDown += new System.Windows.Forms.KeyEventHandler(CheckForSpecialKeys);
         txtUrpModuleName.Enter += new System.EventHandler(SelectAllTextInTextBox);
         txtUrpModuleName.KeyDown += new System.Windows.Forms.KeyEventHandler(CheckForSpecialKeys);
         txtUrpReportTitle.Enter += new System.EventHandler(SelectAllTextInTextBox);
         txtUrpReportTitle.KeyDown += new System.Windows.Forms.KeyEventHandler(CheckForSpecialKeys);
         txtUrpSqlSource.Enter += new System.EventHandler(SelectAllTextInTextBox);
         txtUrpSqlSource.KeyDown += new System.Windows.Forms.KeyEventHandler(CheckForSpecialKeys);
			btnSearchFile.Click += new EventHandler(btnSearchFile_Click);
			btnResyncSql.Click += new EventHandler(btnResyncSql_Click);
		}
      /// <summary>
      /// Reads from the navigator, so it is valid only after InitLookAndFeelAndSetValues.
      /// </summary>
      protected override string TableName()
		{
			return insUserReportSecurity.GetTableName();
		}
      protected override string RequiredFields()
      {
			return "Nombre del Archivo";
      }
		#endregion
		#region Manejo de la Clase de Navegacion
		/// <summary>
		/// Insert starts from a new cleared navigator with defaults applied; other actions use the
		/// given navigator, or a new one when null, at its current row. Returns false and closes
		/// the form when that record cannot be chosen for the action; insert never closes here.
		/// </summary>
		public bool InitLookAndFeelAndSetValues(LibUserReportSecurityNav valUserReportSecurity, Form refCallingForm)
		{
			bool result = true;
         mCallingForm = refCallingForm;
			if (mAction == eAccionSR.Insertar)
			{
				insUserReportSecurity = new LibUserReportSecurityNav();
				insUserReportSecurity.ClrRecord();
				SetFormValuesFromNavigator();
				SetDefaultFormValues();
			}
			else
			{
				if (valUserReportSecurity == null)
				{
					valUserReportSecurity = new LibUserReportSecurityNav();
				}
				insUserReportSecurity = valUserReportSecurity;
				mActualRow = insUserReportSecurity.CurrentRowIndex(true);
				SetFormValuesFromNavigator();
			}
			SetLookAndFeelForCurrentRecord();
			if (mAction != eAccionSR.Insertar && ! insUserReportSecurity.CanBeChoosen(mAction))
			{
				result = false;
				Close();
			}
			return result;
		}
		/// <summary>
		/// In insert mode the navigation buttons are left as they are.
		/// </summary>
		private void SetLookAndFeelForCurrentRecord()
		{
			if (mAction != eAccionSR.Insertar)
			{
            LibBaseApi.EnableControl(btnNext,!(insUserReportSecurity.IsLastRow(mActualRow)));
            LibBaseApi.EnableControl(btnPrevious,!(insUserReportSecurity.IsFirstRow(mActualRow)));
			}
		}
		private void SetNavigatorValuesFromForm()
		{ 
         insUserReportSecurity.UrpFileName = txtUrpFileName.Text;
         insUserReportSecurity.UrpModuleName = txtUrpModuleName.Text;
         insUserReportSecurity.UrpReportTitle = txtUrpReportTitle.Text;
         insUserReportSecurity.UrpSqlSource = txtUrpSqlSource.Text;
			// For example, two checked users become one string with both names separated by a
			// comma.
			insUserReportSecurity.SetUsersWithAccess(LibBaseApi.CheckedItemsToList(clbUsers,","));
		}
		private void SetFormValuesFromNavigator()
		{
			ClearAllControls();
         txtUrpFileName.Text = insUserReportSecurity.UrpFileName;
         txtUrpModuleName.Text = insUserReportSecurity.UrpModuleName;
         txtUrpReportTitle.Text = insUserReportSecurity.UrpReportTitle;
         txtUrpSqlSource.Text = insUserReportSecurity.UrpSqlSource;
			LibBaseApi.SelectEachItemOfListInListBox(clbUsers,insUserReportSecurity.GetUsersWithAccess());

			txtLastModified.Text = insUserReportSecurity.TextDateLastModifiedForInput();
			RealizaLosCalculos();
		}
		/// <summary>
		/// Returns true only after a successful insert or update; delete skips CanBeSaved, always
		/// closes and returns false. A false result stops PreviousOrNextRecord from moving.
		/// </summary>
		protected override bool StoreRecord(bool valStoreAndExit)
		{
			string message;
			bool result = false;
			switch (mAction)
			{
				case eAccionSR.Insertar:
					if (CanBeSaved())
					{
						SetNavigatorValuesFromForm();
						result = insUserReportSecurity.InsertRecord(out message);
						if (result)
						{
							// After a successful insert the form is cleared and reset so another
							// record can be entered at once.
							insUserReportSecurity.ClrRecord();
							SetFormValuesFromNavigator();
							SetDefaultFormValues();
						}
						else
						{
							LibMsg.ValidationError(this, message,insUserReportSecurity.MessageName());
						}
					}
					// Focus goes to the module name whether or not the insert succeeded, since the
					// file name box is disabled.
					LibBaseApi.SetFocus(this,txtUrpModuleName);
					break;
				case eAccionSR.Modificar:
					if (CanBeSaved())
					{
						SetNavigatorValuesFromForm();
						result = insUserReportSecurity.UpdateRecord(eAccionSR.Modificar, out message);
						if (result)
						{
							if (valStoreAndExit)
							{
								mAction = eAccionSR.Salir;
								Close();
							}
						}
						else
						{
							LibMsg.ValidationError(this, message,insUserReportSecurity.MessageName());
						}
						if (! valStoreAndExit)
						{
							LibBaseApi.SetFocus(this, txtUrpFileName);
						}
					}
					break;
				case eAccionSR.Eliminar:
					// Form values are copied into the navigator before deleting.
					SetNavigatorValuesFromForm();
					insUserReportSecurity.DeleteRecord();
					Close();
					break;
				default:
					LibMsg.Warning("Falta Programarlo para esta acción");
					break;
			}
         
			return result;
		}
		/// <summary>
		/// In modify mode the current record is saved first, and a failed check or update keeps the
		/// form on it; other modes move freely. After moving, the form closes if the new record
		/// cannot be chosen for the action.
		/// </summary>
		protected override void PreviousOrNextRecord(bool valPrevious)
		{
			bool canContinue = true;
			if (mAction == eAccionSR.Modificar)
			{
				canContinue = StoreRecord(false);
			}
			if (canContinue)
			{
				if (valPrevious)
				{
					insUserReportSecurity.PrevRow(ref mActualRow);
				}
				else
				{
					insUserReportSecurity.NextRow(ref mActualRow);
				}
				SetFormValuesFromNavigator();
				SetLookAndFeelForCurrentRecord();
				if (!insUserReportSecurity.CanBeChoosen(mAction))
				{
					mAction = eAccionSR.Salir;
					Close();
				}
			}
		}
		#endregion
		#region Data Entry
		private void DeactivateCalculatedFields()
		{
		}
		/// <summary>
		/// A new record starts with no user checked.
		/// </summary>
		private void SetDefaultFormValues()
		{
			LibBaseApi.SelectAllItemsInListBox(clbUsers,false);
		}
      protected override void RealizaLosCalculos()
      {
         if(mAction != eAccionSR.Consultar)
         {
            switch(mAction)
            {
               case eAccionSR.Insertar:
                  break;
               case eAccionSR.Modificar:
                  break;
               default:
                  break;
            }
         }
      }
      #endregion
		/// <summary>
		/// A cancelled dialog gives an empty name and changes nothing. Choosing sales.urp in any
		/// folder sets the file name to sales, and CanBeSaved then looks for sales.urp under
		/// CustomReportsPath, so the chosen file must also exist there.
		/// </summary>
		private void btnSearchFile_Click(object sender, EventArgs e)
		{
			string fileName ;
			try
			{
				if (mAction == eAccionSR.Insertar)
				{
					string filter = "Configuración de Reportes (*.urp)|*.urp";
					fileName = LibCommonDialog.SearchFileName(this, ofdSearch, "Buscar Archivo de Configuración de Reporte", filter);
					if (LibString.Len(fileName) > 0)
					{
						FillFieldsFromUrpFile(fileName);
						txtUrpFileName.Text = LibFile.FileNameWithoutExtension(fileName);
					}
				}
			}
			catch (Exception eX)
			{
				LibError.Show(eX);
			}
		}
		private void btnResyncSql_Click(object sender, EventArgs e)
		{
			try
			{
				if (mAction == eAccionSR.Modificar)
				{
					// Rebuilt from the stored name the same way CanBeSaved does, so only the file
					// under CustomReportsPath is read.
					string fileName = LibUserReport.CustomReportsPath() + txtUrpFileName.Text + ".urp";
					//Si el archivo existe se vuelve a mostrar el query.
					if (LibIO.FileExists(fileName))
					{
						txtUrpSqlSource.Text = LibUserReport.ReadReportSql(fileName);
					}
					else
					{
						LibMsg.Warning("No existe el archivo de configuración de reporte: '" + fileName + "'" + LibString.CRLF() + "El SQL no puede ser resincronizado.");
					}
				}
			}
			catch (Exception eX)
			{
				LibError.Show(eX);
			}
		}
		/// <summary>
		/// Only acts in insert mode; the file name box is set by the caller after this.
		/// </summary>
		private void FillFieldsFromUrpFile(string valFileName)
		{
			if (mAction == eAccionSR.Insertar)
			{
				txtUrpSqlSource.Text = LibUserReport.ReadReportSql(valFileName);
				txtUrpReportTitle.Text = LibUserReport.ReadReportTitle(valFileName);
			}
		}
		/// <summary>
		/// Checks run in order and only the first failure is shown: an empty file name fails only
		/// on insert, then the module name, then whether the .urp file exists. For example, an
		/// empty module name shows the module error and the file is not checked.
		/// </summary>
		private bool CanBeSaved()
		{
			bool result = false;
			string urpFileName = LibUserReport.CustomReportsPath() + txtUrpFileName.Text + ".urp";
			if (LibString.Len(txtUrpFileName.Text) == 0 && mAction == eAccionSR.Insertar)
			{
				LibMsg.Error(this, "No ha especificado el nombre del archivo de configuración del reporte.","ARCHIVO NO ESPECIFICADO");
			}
			else if (LibString.Len(txtUrpModuleName.Text,true) == 0)
			{
				LibMsg.Error(this, "No ha especificado el nombre del módulo al cual pertenece este reporte.","MODULO NO ESPECIFICADO");
			}
			else if (! LibIO.FileExists(urpFileName))
			{
				LibMsg.Error(this, "No existe el archivo '" + urpFileName + "' para la configuración del reporte.","ARCHIVO INEXISTENTE");
			}
			else
			{
				result = true;
			}
			return result;
		}
	}
}
