/*
 * Lets an administrator edit one user account in a form whose action (insert, copy, modify, view,
 * delete, activate, deactivate) decides which controls are usable and what storing does. The
 * caller constructs the form and then must call InitLookAndFeelAndSetValues, which builds the
 * local permission list and the checkbox tree, then loads the record from a navigator object.
 * Permissions move between three places: the tree's check marks, the mSecurityLevels collection
 * and the navigator's detail rows. Loading goes navigator, then collection, then tree. Storing
 * goes tree, then collection, then navigator. The mCanEdit flag lets code set check marks while
 * BeforeCheck blocks the user in read-only actions.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging ;
using System.ComponentModel ;
using System.Windows.Forms;
using System.Data.SqlClient;
using TelneVan.Base;
using TelneVan.Navigator;
using TelneVan.DefGen;
namespace TelneVan.CommonModules
{
	/// <summary>
	/// Form for a single user record. The navigation and store buttons, the last-modified fields,
	/// mAction, mActualRow and mCallingForm come from LibFrmBaseInput, which calls the overrides
	/// below.
	/// </summary>
	public class LibFrmGUserInput : LibFrmBaseInput
	{
		private System.ComponentModel.IContainer components;
        private Label lblCargo;
        private Label lblEMail;
        private TextBox txtCargo;
        private TextBox txtEMail;
        private Label lneStatus;
        private TreeView trvSecurity;
		/// <summary>
		/// Navigator holding the record being shown and its permission detail rows. It is created
		/// here for inserts and otherwise taken from the caller when one is given.
		/// </summary>
		private LibGUserNavigator insGUser ;
		/// <summary>
		/// One entry per module/action pair with a HasAccess flag. It is the bridge between the
		/// tree and the navigator's detail rows.
		/// </summary>
		private LibCollGUserSecurityLevels mSecurityLevels ;
        private Button btnExpandAll;
        private Button btnCheckAll;
        private Button btnUnCheckAll;
        private Button btnCollapseAll;
        private Label lblUserName;
        private Label lblFirstAndLastName;
        private TextBox txtUserName;
        private CheckBox chkIsSuperviser;
        private TextBox txtFirstAndLastName;
		/// <summary>
		/// True only while SetHasAccessPropertyInFormFromSecurityLevels writes check marks, so
		/// trvSecurity_BeforeCheck lets those writes through in read-only actions.
		/// </summary>
		private bool mCanEdit ;

		public LibFrmGUserInput()
		{
			try
			{
				InitializeComponent();
				// Runs after InitializeComponent because it attaches handlers to controls that
				// InitializeComponent creates.
				WriteFieldEvents ();
			}
			catch ( Exception Exc )
			{
				LibError.Show( Exc ) ;
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

        private void InitializeComponent()
        {
            this.lblUserName = new System.Windows.Forms.Label();
            this.lblFirstAndLastName = new System.Windows.Forms.Label();
            this.lblCargo = new System.Windows.Forms.Label();
            this.lblEMail = new System.Windows.Forms.Label();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.txtFirstAndLastName = new System.Windows.Forms.TextBox();
            this.txtCargo = new System.Windows.Forms.TextBox();
            this.txtEMail = new System.Windows.Forms.TextBox();
            this.lneStatus = new System.Windows.Forms.Label();
            this.chkIsSuperviser = new System.Windows.Forms.CheckBox();
            this.trvSecurity = new System.Windows.Forms.TreeView();
            this.btnExpandAll = new System.Windows.Forms.Button();
            this.btnCheckAll = new System.Windows.Forms.Button();
            this.btnUnCheckAll = new System.Windows.Forms.Button();
            this.btnCollapseAll = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnPrevious
            // 
            this.btnPrevious.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPrevious.TabIndex = 16;
            // 
            // btnNext
            // 
            this.btnNext.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnNext.TabIndex = 17;
            // 
            // btnStore
            // 
            this.btnStore.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnStore.TabIndex = 15;
            // 
            // btnExit
            // 
            this.btnExit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExit.TabIndex = 18;
            // 
            // txtLastModified
            // 
            this.txtLastModified.TabIndex = 14;
            // 
            // lblLastModified
            // 
            this.lblLastModified.TabIndex = 13;
            // 
            // lblUserName
            // 
            this.lblUserName.ForeColor = System.Drawing.Color.Navy;
            this.lblUserName.Location = new System.Drawing.Point(8, 8);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Size = new System.Drawing.Size(96, 16);
            this.lblUserName.TabIndex = 0;
            this.lblUserName.Text = "Nombre (Login)";
            // 
            // lblFirstAndLastName
            // 
            this.lblFirstAndLastName.ForeColor = System.Drawing.Color.Navy;
            this.lblFirstAndLastName.Location = new System.Drawing.Point(232, 32);
            this.lblFirstAndLastName.Name = "lblFirstAndLastName";
            this.lblFirstAndLastName.Size = new System.Drawing.Size(112, 16);
            this.lblFirstAndLastName.TabIndex = 6;
            this.lblFirstAndLastName.Text = "Nombre y Apellido";
            // 
            // lblCargo
            // 
            this.lblCargo.ForeColor = System.Drawing.Color.Navy;
            this.lblCargo.Location = new System.Drawing.Point(8, 56);
            this.lblCargo.Name = "lblCargo";
            this.lblCargo.Size = new System.Drawing.Size(96, 16);
            this.lblCargo.TabIndex = 8;
            this.lblCargo.Text = "Cargo";
            // 
            // lblEMail
            // 
            this.lblEMail.ForeColor = System.Drawing.Color.Navy;
            this.lblEMail.Location = new System.Drawing.Point(344, 56);
            this.lblEMail.Name = "lblEMail";
            this.lblEMail.Size = new System.Drawing.Size(56, 16);
            this.lblEMail.TabIndex = 10;
            this.lblEMail.Text = "E-mail";
            // 
            // txtUserName
            // 
            this.txtUserName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtUserName.Location = new System.Drawing.Point(104, 8);
            this.txtUserName.MaxLength = 10;
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(104, 20);
            this.txtUserName.TabIndex = 1;
            // 
            // txtFirstAndLastName
            // 
            this.txtFirstAndLastName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtFirstAndLastName.Location = new System.Drawing.Point(336, 32);
            this.txtFirstAndLastName.MaxLength = 40;
            this.txtFirstAndLastName.Name = "txtFirstAndLastName";
            this.txtFirstAndLastName.Size = new System.Drawing.Size(320, 20);
            this.txtFirstAndLastName.TabIndex = 7;
            // 
            // txtCargo
            // 
            this.txtCargo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtCargo.Location = new System.Drawing.Point(104, 56);
            this.txtCargo.MaxLength = 20;
            this.txtCargo.Name = "txtCargo";
            this.txtCargo.Size = new System.Drawing.Size(200, 20);
            this.txtCargo.TabIndex = 9;
            // 
            // txtEMail
            // 
            this.txtEMail.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtEMail.Location = new System.Drawing.Point(416, 56);
            this.txtEMail.MaxLength = 80;
            this.txtEMail.Name = "txtEMail";
            this.txtEMail.Size = new System.Drawing.Size(240, 20);
            this.txtEMail.TabIndex = 11;
            // 
            // lneStatus
            // 
            this.lneStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lneStatus.ForeColor = System.Drawing.Color.Blue;
            this.lneStatus.Location = new System.Drawing.Point(568, 8);
            this.lneStatus.Name = "lneStatus";
            this.lneStatus.Size = new System.Drawing.Size(104, 16);
            this.lneStatus.TabIndex = 4;
            this.lneStatus.Text = "Status";
            this.lneStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // chkIsSuperviser
            // 
            this.chkIsSuperviser.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkIsSuperviser.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chkIsSuperviser.ForeColor = System.Drawing.Color.Navy;
            this.chkIsSuperviser.Location = new System.Drawing.Point(8, 32);
            this.chkIsSuperviser.Name = "chkIsSuperviser";
            this.chkIsSuperviser.Size = new System.Drawing.Size(107, 16);
            this.chkIsSuperviser.TabIndex = 5;
            this.chkIsSuperviser.Text = "Es Supervisor";
            this.chkIsSuperviser.CheckedChanged += new System.EventHandler(this.chkIsSuperviser_CheckedChanged);
            // 
            // trvSecurity
            // 
            this.trvSecurity.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.trvSecurity.Location = new System.Drawing.Point(16, 88);
            this.trvSecurity.Name = "trvSecurity";
            this.trvSecurity.Size = new System.Drawing.Size(552, 152);
            this.trvSecurity.TabIndex = 12;
            this.trvSecurity.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.trvSecurity_AfterCheck);
            this.trvSecurity.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(this.trvSecurity_BeforeCheck);
            // 
            // btnExpandAll
            // 
            this.btnExpandAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExpandAll.Location = new System.Drawing.Point(584, 104);
            this.btnExpandAll.Name = "btnExpandAll";
            this.btnExpandAll.Size = new System.Drawing.Size(96, 24);
            this.btnExpandAll.TabIndex = 19;
            this.btnExpandAll.Text = "Extender Todo";
            this.btnExpandAll.Click += new System.EventHandler(this.btnExpandAll_Click);
            // 
            // btnCheckAll
            // 
            this.btnCheckAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCheckAll.Location = new System.Drawing.Point(584, 168);
            this.btnCheckAll.Name = "btnCheckAll";
            this.btnCheckAll.Size = new System.Drawing.Size(96, 24);
            this.btnCheckAll.TabIndex = 21;
            this.btnCheckAll.Text = "Marcar Todo";
            this.btnCheckAll.Click += new System.EventHandler(this.btnCheckAll_Click);
            // 
            // btnUnCheckAll
            // 
            this.btnUnCheckAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnUnCheckAll.Location = new System.Drawing.Point(584, 200);
            this.btnUnCheckAll.Name = "btnUnCheckAll";
            this.btnUnCheckAll.Size = new System.Drawing.Size(96, 24);
            this.btnUnCheckAll.TabIndex = 22;
            this.btnUnCheckAll.Text = "Desmarcar Todo";
            this.btnUnCheckAll.Click += new System.EventHandler(this.btnUnCheckAll_Click);
            // 
            // btnCollapseAll
            // 
            this.btnCollapseAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCollapseAll.Location = new System.Drawing.Point(584, 136);
            this.btnCollapseAll.Name = "btnCollapseAll";
            this.btnCollapseAll.Size = new System.Drawing.Size(96, 24);
            this.btnCollapseAll.TabIndex = 20;
            this.btnCollapseAll.Text = "Colapsar Todo";
            this.btnCollapseAll.Click += new System.EventHandler(this.btnCollapseAll_Click);
            // 
            // LibFrmGUserInput
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(696, 294);
            this.Controls.Add(this.btnCollapseAll);
            this.Controls.Add(this.btnUnCheckAll);
            this.Controls.Add(this.btnCheckAll);
            this.Controls.Add(this.btnExpandAll);
            this.Controls.Add(this.trvSecurity);
            this.Controls.Add(this.chkIsSuperviser);
            this.Controls.Add(this.lneStatus);
            this.Controls.Add(this.txtEMail);
            this.Controls.Add(this.txtCargo);
            this.Controls.Add(this.txtFirstAndLastName);
            this.Controls.Add(this.txtUserName);
            this.Controls.Add(this.lblEMail);
            this.Controls.Add(this.lblCargo);
            this.Controls.Add(this.lblFirstAndLastName);
            this.Controls.Add(this.lblUserName);
            this.Name = "LibFrmGUserInput";
            this.Text = "Usuario";
            this.Controls.SetChildIndex(this.lblUserName, 0);
            this.Controls.SetChildIndex(this.lblLastModified, 0);
            this.Controls.SetChildIndex(this.txtLastModified, 0);
            this.Controls.SetChildIndex(this.btnPrevious, 0);
            this.Controls.SetChildIndex(this.btnNext, 0);
            this.Controls.SetChildIndex(this.btnStore, 0);
            this.Controls.SetChildIndex(this.btnExit, 0);
            this.Controls.SetChildIndex(this.lblFirstAndLastName, 0);
            this.Controls.SetChildIndex(this.lblCargo, 0);
            this.Controls.SetChildIndex(this.lblEMail, 0);
            this.Controls.SetChildIndex(this.txtUserName, 0);
            this.Controls.SetChildIndex(this.txtFirstAndLastName, 0);
            this.Controls.SetChildIndex(this.txtCargo, 0);
            this.Controls.SetChildIndex(this.txtEMail, 0);
            this.Controls.SetChildIndex(this.lneStatus, 0);
            this.Controls.SetChildIndex(this.chkIsSuperviser, 0);
            this.Controls.SetChildIndex(this.trvSecurity, 0);
            this.Controls.SetChildIndex(this.btnExpandAll, 0);
            this.Controls.SetChildIndex(this.btnCheckAll, 0);
            this.Controls.SetChildIndex(this.btnUnCheckAll, 0);
            this.Controls.SetChildIndex(this.btnCollapseAll, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

		}


		/// <summary>
		/// Attaches the base form's select-all-on-enter and special-key handlers to the input
		/// controls. Only the login box gets a Validating check.
		/// </summary>
		private void WriteFieldEvents ()
		{
			txtUserName.Enter += new EventHandler ( SelectAllTextInTextBox ) ;
			txtUserName.KeyDown += new KeyEventHandler (  CheckForSpecialKeys ) ;
            txtUserName.Validating += new CancelEventHandler(txtUserName_Validating);			
			txtFirstAndLastName.Enter += new EventHandler ( SelectAllTextInTextBox ) ;
			txtFirstAndLastName.KeyDown += new KeyEventHandler (  CheckForSpecialKeys ) ;
			txtCargo.Enter += new EventHandler ( SelectAllTextInTextBox ) ;
			txtCargo.KeyDown += new KeyEventHandler (  CheckForSpecialKeys ) ;
			txtEMail.Enter += new EventHandler ( SelectAllTextInTextBox ) ;
			txtEMail.KeyDown += new KeyEventHandler (  CheckForSpecialKeys ) ;
			chkIsSuperviser.Enter += new EventHandler ( SelectAllTextInTextBox ) ;
			chkIsSuperviser.KeyDown += new KeyEventHandler (  CheckForSpecialKeys ) ;
            trvSecurity.KeyDown += new KeyEventHandler(CheckForSpecialKeys); 
		}



		protected override string TableName ()
		{
			return ( insGUser.GetTableName ()) ;
		}

		protected override string RequiredFields()
		{
			return "Nombre (login)" ;
		}

		/// <summary>
		/// Returns false, sets the action to Salir and closes the form when the navigator refuses
		/// the current row for a non-edit action. InitDefaultValues runs first because it builds
		/// the tree that SetFormValuesFromNavigator then checks. For insert and copy, a fresh
		/// navigator with an empty detail set is used and no values are loaded, so the fields start
		/// cleared.
		/// </summary>
		public bool InitLookAndFeelAndSetValues ( eAccionSR valAccion, LibGUserNavigator valInsUsuarioNav, Form refCallingForm )
		{
			bool vResult = true ;
			mAction = valAccion ;
			InitDefaultValues () ;
			mCallingForm = refCallingForm ;
			if ( mAction == eAccionSR.Insertar || mAction == eAccionSR.InsertarCopia )
			{
				insGUser = new LibGUserNavigator () ;
				insGUser.InitDetailDataSetForInsert () ;
			}
			else
			{
				if ( valInsUsuarioNav == null )
				{
					insGUser = new LibGUserNavigator () ;
				}
				else
				{
					insGUser = valInsUsuarioNav ;
				}
				// mActualRow is the position later used by IsFirstRow, IsLastRow, PrevRow and
				// NextRow.
				mActualRow = insGUser.CurrentRowIndex ( true ) ;
				SetFormValuesFromNavigator () ;
			}
			InitLookAndFeel () ;
			// Applies only to view, delete, activate and deactivate, where the current row must be
			// acceptable for that action.
			if ( ! ActionIsEditMode () )
			{
				if ( ! insGUser.CanBeChoosen ( mAction ) )
				{
					mAction = eAccionSR.Salir ;
					this.Close () ;
					vResult = false ;
				}
			}
			return ( vResult ) ;
		}

		/// <summary>
		/// Order matters here. The security collection must exist before ClrFormValues clears its
		/// flags, and FillTreeView adds the module and action nodes last.
		/// </summary>
		protected override void InitDefaultValues ()
		{
			base.InitDefaultValues () ;
			this.Text = "Usuario - " + LibEAccionSR.ToString ( mAction ) ;
			lblLastModified.Visible = false ;
			txtLastModified.Visible = false ;
			if ( mAction == eAccionSR.Insertar || mAction == eAccionSR.InsertarCopia )
			{
				btnPrevious.Visible = false ;
				btnNext.Visible = false ;
			}
			else
			{
				btnPrevious.Visible = true ;
				btnNext.Visible = true ;
				// Read-only actions disable every field but keep expand and collapse usable. For
				// actions other than Consultar, navigation is hidden and btnStore becomes the
				// confirm button.
				if ( ! ActionIsEditMode () )
				{
					DisableAllFields () ;
					LibBaseApi.EnableControl ( btnExpandAll ) ;
					LibBaseApi.EnableControl ( btnCollapseAll ) ;
					if ( mAction != eAccionSR.Consultar )
					{
						btnPrevious.Visible = false ;
						btnNext.Visible = false ;
						LibBaseApi.EnableControl ( btnStore ) ;
					}
				}
			}
			// The login is editable only when creating an account, since it identifies the record.
			LibBaseApi.EnableControl ( txtUserName, mAction == eAccionSR.Insertar || mAction == eAccionSR.InsertarCopia ) ;
			LibBaseApi.EnableControl ( lblUserName, mAction == eAccionSR.Insertar || mAction == eAccionSR.InsertarCopia ) ;
			InitLocalSecurityCollection () ;
			ClrFormValues () ;
			ConfigureTreeViewProperties () ;
			FillTreeView () ;
		}

		protected override void InitLookAndFeel ()
		{
			// Navigation buttons follow the row position. Inserts have no row, so they are
			// skipped.
			if ( mAction != eAccionSR.Insertar && mAction != eAccionSR.InsertarCopia )
			{
				LibBaseApi.EnableControl ( btnNext, ! insGUser.IsLastRow ( mActualRow ) ) ;
				LibBaseApi.EnableControl ( btnPrevious, ! insGUser.IsFirstRow ( mActualRow ) ) ;
				trvSecurity.ExpandAll () ;
			}
		}

		/// <summary>
		/// Check marks are first written into mSecurityLevels, and only then copied into the
		/// navigator's detail. Reversing these steps would store the previous permissions.
		/// </summary>
		private void SetNavigatorValuesFromForm ()
		{
			SetHasAccessPropertyInSecurityLevelsFromForm () ;
			insGUser.UserName = txtUserName.Text ;
			insGUser.FirstAndLastName = txtFirstAndLastName.Text ;
			insGUser.Cargo = txtCargo.Text ;
			insGUser.EMail = txtEMail.Text ;
			insGUser.IsSuperviser = chkIsSuperviser.Checked ;
			// New accounts, copies included, always start active.
			if ( mAction == eAccionSR.Insertar || mAction == eAccionSR.InsertarCopia )
			{
				insGUser.StatusAsEnum = eUserStatus.UsrActivo ;
			}
			insGUser.FillDetailNavigatorWithSecurityLevels ( mSecurityLevels ) ;
		}

		/// <summary>
		/// Fills the controls from the navigator's current row and fills the tree through
		/// mSecurityLevels. CanChangeValueIsSuperviser is false for every action but insert, copy
		/// and modify, so the supervisor box is disabled in read-only actions. In Modificar it is
		/// also disabled when this is the only active supervisor.
		/// </summary>
		private void SetFormValuesFromNavigator ()
		{
			txtUserName.Text = insGUser.UserName ;
			txtFirstAndLastName.Text = insGUser.FirstAndLastName ;
			txtCargo.Text = insGUser.Cargo ;
			txtEMail.Text = insGUser.EMail ;
			lneStatus.Text = insGUser.StatusAsStr ;
			chkIsSuperviser.Checked = insGUser.IsSuperviser ;
			insGUser.FillSecurityLevelsWithDetailNavigator ( mSecurityLevels ) ;
			SetHasAccessPropertyInFormFromSecurityLevels () ;
			if ( mAction != eAccionSR.Insertar && mAction != eAccionSR.InsertarCopia )
			{
				LibBaseApi.EnableControl ( chkIsSuperviser, CanChangeValueIsSuperviser () ) ;
			}
		}

		/// <summary>
		/// Resets the record state: every HasAccess flag is cleared and every node unchecked. On
		/// inserts the status label shows the status for value 0.
		/// </summary>
		protected override void ClrFormValues () 
		{
			base.ClrFormValues () ;
			mCanEdit = false ;
			if ( mAction == eAccionSR.Insertar || mAction == eAccionSR.InsertarCopia )
			{
				lneStatus.Text = new LibEUserStatus().ToString ( 0 ) ;
			}
			mSecurityLevels.ClearPropertyHasAccess () ;
			ResetTreeView ( false ) ;
			trvSecurity.CollapseAll () ;
		}

		/// <summary>
		/// Returns true only when an insert or update succeeds. Delete, activate and deactivate
		/// always return false. The password is requested on every insert attempt, before
		/// CanBeInserted, so a failed attempt asks again next time.
		/// </summary>
		protected override bool StoreRecord ( bool valStoreAndExit )
		{
			string vMessage ;
			bool vResult = false ;
			switch ( mAction )
			{
				case eAccionSR.Insertar :
					SetNavigatorValuesFromForm () ;
					insGUser.UserPassword = RequestPwd () ;
					if ( insGUser.CanBeInserted () )
					{
						vResult = insGUser.InsertMasterDetailRecord ( true, out vMessage ) ;
						if ( vResult )
						{
							// After a plain insert the form stays open and cleared for the next
							// account, whereas a copy closes on success.
							ClrFormValues () ;
						}
						else
						{
							LibMsg.ValidationError ( this, vMessage, insGUser.MessageName () ) ;
						}
					}
					txtUserName.Focus () ;
					break ;

				case eAccionSR.InsertarCopia :
					SetNavigatorValuesFromForm () ;
					insGUser.UserPassword = RequestPwd () ;
					if ( insGUser.CanBeInserted () )
					{
						vResult = insGUser.InsertMasterDetailRecord ( true, out vMessage ) ;
						if ( vResult )
						{
							mAction = eAccionSR.Salir ;
							this.Close ();
						}
						else
						{
							LibMsg.ValidationError ( this, vMessage, insGUser.MessageName () ) ;
							txtUserName.Focus () ;
						}
					}
					break ;
				
				case eAccionSR.Modificar :
					SetNavigatorValuesFromForm () ;
					vResult = insGUser.UpdateMasterDetailRecord ( eAccionSR.Modificar, true, out vMessage ) ;
					if ( vResult )
					{
						// When the edited account is the logged-in one, that user is read again so
						// the changed data takes effect for the session.
						if ( insGUser.UserName == LibCurrentUser.UserName )
						{
							LibGUserNavigator.ReadCurrentUserAgain () ;
						}
						if ( valStoreAndExit )
						{
							mAction = eAccionSR.Salir ;
							this.Close () ;
						}
						else
						{
							ClrFormValues () ;
						}
					}
					else
					{
						LibMsg.ValidationError ( this, vMessage, insGUser.MessageName () ) ;
					}
					// Focus moves even after a failed save, as long as the form stays open.
					if ( ! valStoreAndExit )
					{
						txtFirstAndLastName.Focus () ;
					}
					break ;

				// The result of DeleteRecord is not checked, and the form closes either way.
				case eAccionSR.Eliminar :
					SetNavigatorValuesFromForm () ;
					insGUser.DeleteRecord () ;
					this.Close () ;
					break ;

				case eAccionSR.Activar :
					if ( LibMsg.YesNoMsg ( "Está seguro de que desea activar al usuario '" + txtUserName.Text + "'", "Usuario" ) )
					{
						insGUser.StatusAsEnum = eUserStatus.UsrActivo ;
						// The message returned by UpdateRecord is shown when the update fails.
						if ( insGUser.UpdateRecord ( mAction, out vMessage ) )
						{
							mAction = eAccionSR.Salir ;
							this.Close () ;
						}
						else
						{
							LibMsg.ValidationError ( this, vMessage, insGUser.MessageName () ) ;
						}
					}
					break ;

				case eAccionSR.Desactivar :
					if ( LibMsg.YesNoMsg ( "Está seguro de que desea desactivar al usuario '" + txtUserName.Text + "'", "Usuario" ) )
					{
						insGUser.StatusAsEnum = eUserStatus.UsrInactivo ;
						if ( insGUser.UpdateRecord ( mAction, out vMessage ) )
						{
							mAction = eAccionSR.Salir ;
							this.Close () ;
						}
						else
						{
							LibMsg.ValidationError ( this, vMessage, insGUser.MessageName () ) ;
						}
					}
					break ;
				
				default :
					LibMsg.Warning ( "Falta Programarlo para esta acción" ) ;
					break ;
			}
			return ( vResult ) ;
		}

		/// <summary>
		/// In Modificar, leaving a record saves it first. A failed save keeps the user on the
		/// current record. After moving, the form closes if the new row cannot be used with the
		/// current action.
		/// </summary>
		protected override void PreviousOrNextRecord ( bool valPrevious )
		{
			bool vResult = true ;
			if ( mAction == eAccionSR.Modificar )
			{
				vResult = StoreRecord ( false ) ;
			}
			if ( vResult )
			{
				ClrFormValues () ;
				if ( valPrevious )
				{
					insGUser.PrevRow ( ref mActualRow, true ) ;
				}
				else
				{
					insGUser.NextRow ( ref mActualRow, true ) ;
				}
				SetFormValuesFromNavigator () ;
				InitLookAndFeel () ;
				if ( ! insGUser.CanBeChoosen ( mAction ) )
				{
					mAction = eAccionSR.Salir ;
					this.Close () ;
				}
			}
		}

		/// <summary>
		/// Loads permissions from another navigator's detail into the tree, leaving the text fields
		/// untouched.
		/// </summary>
		public void InitCollectionWithDetailNavigator ( LibGUserNavigator valInsGUserNavigator )
		{
			valInsGUserNavigator.FillSecurityLevelsWithDetailNavigator ( mSecurityLevels ) ;
			SetHasAccessPropertyInFormFromSecurityLevels () ;
		}

		/// <summary>
		/// Insert, copy and modify are the only actions that allow editing.
		/// </summary>
		private bool ActionIsEditMode ()
		{
			bool vResult = false ;
			if ( mAction == eAccionSR.Insertar || mAction == eAccionSR.Modificar || mAction == eAccionSR.InsertarCopia )
			{
				vResult = true ;
			}
			return ( vResult ) ;
		}

		private void ConfigureTreeViewProperties ()
		{
			trvSecurity.CheckBoxes = true ;
			trvSecurity.Indent = 40 ;
			trvSecurity.ForeColor = Color.Navy ;
		}

		/// <summary>
		/// The pairs offered in the tree come from the logged-in user's own security levels, with
		/// their HasAccess values copied. Null items are skipped.
		/// </summary>
		private void InitLocalSecurityCollection ()
		{
			mSecurityLevels = new LibCollGUserSecurityLevels () ;
			foreach ( LibItemGUserSecurityLevels vItemSecurity in LibCurrentUser.GUserSecurityLevels )
			{
				if ( vItemSecurity != null )
				{
					mSecurityLevels.Add ( vItemSecurity.ProjectModule, vItemSecurity.ProjectAction, vItemSecurity.HasAccess ) ;
				}
			}
		}

		/// <summary>
		/// Expects entries grouped by module. A module node is added whenever the module differs
		/// from the previous entry. For example, (A,x),(A,y),(B,x) gives A{x,y} and B{x}. If A
		/// reappears after B, a second A node is added, but its actions go under the first A,
		/// because NodeIndex returns the first match.
		/// </summary>
		private void FillTreeView ()
		{
			int vIndex ;
			LibItemGUserSecurityLevels vSecurity ;
			string vProjectModuleAct ;
			string vProjectModulePrev ;
			string vProjectAction = "" ;
			vProjectModulePrev = "" ;
			for ( vIndex = 0; vIndex < mSecurityLevels.Count; vIndex++ )
			{
				vSecurity = ( LibItemGUserSecurityLevels )mSecurityLevels[vIndex] ;
				if ( vSecurity != null )
				{
					vProjectModuleAct = vSecurity.ProjectModule ;
					vProjectAction = vSecurity.ProjectAction ;
					if ( vProjectModuleAct != vProjectModulePrev )
					{
						vProjectModulePrev = vProjectModuleAct ;
						AddNewModule ( vProjectModuleAct ) ;
					}
					AddNewAction ( vProjectModuleAct, vProjectAction ) ;
				}
			}
		}

		/// <summary>
		/// Sets every action node, then its module node. Setting the module raises AfterCheck,
		/// which sets the same value on the children again.
		/// </summary>
		private void ResetTreeView ( bool valHasAccessToOptions )
		{
			for ( int vI = 0; vI < trvSecurity.Nodes.Count; vI++ )
			{
				for ( int vJ = 0; vJ < trvSecurity.Nodes[vI].Nodes.Count; vJ++ )
				{
					trvSecurity.Nodes[vI].Nodes[vJ].Checked = valHasAccessToOptions ;
				}
				trvSecurity.Nodes[vI].Checked = valHasAccessToOptions ;
			}
		}

		private TreeNode NewNode ( string valText )
		{
			TreeNode vNode = new TreeNode ( valText ) ;
			return ( vNode ) ;
		}

		/// <summary>
		/// Returns the first top-level node with this exact text, or -1.
		/// </summary>
		private int NodeIndex ( string valText )
		{
			int vI ;
			int vResult = -1 ;
			for ( vI = 0; vI < trvSecurity.Nodes.Count; vI++ )
			{
				if ( trvSecurity.Nodes[vI].Text == valText )
				{
					vResult = vI ;
					break ;
				}
			}
			return ( vResult ) ;
		}

		/// <summary>
		/// The parent index must refer to an existing top-level node. Returns the first child with
		/// this text, or -1.
		/// </summary>
		private int ChildNodeIndex ( int valParentNodeIndex, string valText )
		{
			int vI ;
			int vResult = -1 ;
			for ( vI = 0; vI < trvSecurity.Nodes[valParentNodeIndex].Nodes.Count; vI++ )
			{
				if ( trvSecurity.Nodes[valParentNodeIndex].Nodes[vI].Text == valText )
				{
					vResult = vI ;
					break ;
				}
			}
			return ( vResult ) ;
		}

		private void AddNewModule ( string valModule )
		{
			trvSecurity.Nodes.Add ( NewNode ( valModule ) ) ;
		}

		private void AddNewAction ( string valModule, string valAction )
		{
			int vIndex = NodeIndex ( valModule ) ;
			if ( vIndex >= 0 )
			{
				trvSecurity.Nodes[vIndex].Nodes.Add ( NewNode ( valAction ) ) ;
			}
			else
			{
				LibMsg.Success ( "error no encontrado index" ) ;
			}
		}

		/// <summary>
		/// Only action nodes are read, so module check marks are not stored. Entries with no
		/// matching node keep their previous HasAccess.
		/// </summary>
		private void SetHasAccessPropertyInSecurityLevelsFromForm ()
		{
			int vIndex ;
			int vModuleIndex ;
			int vActionIndex ;
			for ( vIndex = 0; vIndex < mSecurityLevels.Count; vIndex++ )
			{
				LibItemGUserSecurityLevels vSecurity = ( LibItemGUserSecurityLevels )mSecurityLevels[vIndex] ;
				if ( vSecurity != null )
				{
					vModuleIndex = NodeIndex ( vSecurity.ProjectModule ) ;
					vActionIndex = ChildNodeIndex ( vModuleIndex, vSecurity.ProjectAction ) ;
					if ( vActionIndex >= 0 && vModuleIndex >= 0 )
					{
						vSecurity.HasAccess = trvSecurity.Nodes[vModuleIndex].Nodes[vActionIndex].Checked ;
					}
				}
			}
		}

		private void SetHasAccessPropertyInFormFromSecurityLevels ()
		{
			int vIndex ;
			int vModuleIndex ;
			int vActionIndex ;
			// Raised for the duration of the loop so BeforeCheck does not cancel these writes in
			// read-only actions.
			mCanEdit = true ;
			for ( vIndex = 0; vIndex < mSecurityLevels.Count; vIndex++ )
			{
				LibItemGUserSecurityLevels vSecurity = ( LibItemGUserSecurityLevels )mSecurityLevels[vIndex] ;
				if ( vSecurity != null )
				{
					vModuleIndex = NodeIndex ( vSecurity.ProjectModule ) ;
					vActionIndex = ChildNodeIndex ( vModuleIndex, vSecurity.ProjectAction ) ;
					if ( vActionIndex >= 0 && vModuleIndex >= 0 )
					{
						trvSecurity.Nodes[vModuleIndex].Nodes[vActionIndex].Checked = vSecurity.HasAccess ;
					}
				}
			}
			mCanEdit = false ;
		}

		private bool NodeHasAccessTo ( string valModule, string valAction )
		{
			bool vResult = false ;
			return ( vResult ) ;
		}

		private void ChangeValuesForChildNodesOf ( TreeNodeCollection vChildNodes, bool valNewValue )
		{
			foreach ( TreeNode vNode in vChildNodes )
			{
				vNode.Checked = valNewValue ;
			}
		}

		/// <summary>
		/// A top-level node's FullPath has no backslash separator, so only checking a module
		/// cascades to its actions. Checking an action never changes its module.
		/// </summary>
		private void trvSecurity_AfterCheck(object sender, TreeViewEventArgs Eea)
		{
			try
			{
				if ( LibString.InStr ( Eea.Node.FullPath, "\\" ) == -1 )
				{
					ChangeValuesForChildNodesOf ( Eea.Node.Nodes, Eea.Node.Checked ) ;
				}
			}
			catch ( Exception Exc )
			{
				LibError.Show ( Exc ) ;
			}	
		}

		/// <summary>
		/// Outside insert, copy and modify, user clicks on check boxes are cancelled. Programmatic
		/// writes pass only while mCanEdit is true.
		/// </summary>
		private void trvSecurity_BeforeCheck(object sender, TreeViewCancelEventArgs Eea)
		{
			try
			{
				if ( ! ActionIsEditMode () && ! mCanEdit )
				{
					Eea.Cancel = true ;
				}
			}
			catch ( Exception Exc )
			{
				LibError.Show ( Exc ) ;
			}	
		}

		/// <summary>
		/// Only a plain insert reacts. Checking the supervisor box grants every action, and
		/// unchecking it leaves the marks as they are.
		/// </summary>
		private void chkIsSuperviser_CheckedChanged(object sender, System.EventArgs Eea)
		{
			try
			{
				if ( mAction == eAccionSR.Insertar && chkIsSuperviser.Checked )
				{
					ResetTreeView ( true ) ;
				}
			}
			catch ( Exception Exc )
			{
				LibError.Show ( Exc ) ;
			}	
		}

		private void btnExpandAll_Click(object sender, EventArgs Eea)
		{
			try
			{
				trvSecurity.ExpandAll () ;
			}
			catch ( Exception Exc )
			{
				LibError.Show ( Exc ) ;
			}		
		}

		private void btnCollapseAll_Click(object sender, EventArgs Eea)
		{
			try
			{
				trvSecurity.CollapseAll () ;
			}
			catch ( Exception Exc )
			{
				LibError.Show ( Exc ) ;
			}		
		}

		private void btnCheckAll_Click(object sender, EventArgs Eea)
		{
			try
			{
				ResetTreeView ( true ) ;
			}
			catch ( Exception Exc )
			{
				LibError.Show ( Exc ) ;
			}		
		}

		private void btnUnCheckAll_Click(object sender, EventArgs Eea)
		{
			try
			{
				ResetTreeView ( false ) ;
			}
			catch ( Exception Exc )
			{
				LibError.Show ( Exc ) ;
			}		
		}

		/// <summary>
		/// In Modificar the flag can change only if some other active supervisor exists. It is
		/// false for every action but insert, copy and modify.
		/// </summary>
		private bool CanChangeValueIsSuperviser ()
		{
			bool vResult = false ;
			if ( mAction == eAccionSR.Insertar || mAction == eAccionSR.InsertarCopia )
			{
				vResult = true ;
			}
			else if ( mAction == eAccionSR.Modificar )
			{
				vResult = ! insGUser.IsUniqueActiveSuperviser () ;
			}
			return ( vResult ) ;
		}

		/// <summary>
		/// Cancelling keeps focus in the login box until the navigator accepts the name for the
		/// current action; not while the form opens or closes (Salir, close box).
		/// </summary>
		private void txtUserName_Validating(object sender, CancelEventArgs e)
		{
			string vMessage = "";
			try
			{
				if (FormIsShown && !FormIsClosing && !insGUser.IsValidUserName(mAction, txtUserName.Text, ref vMessage))
				{
					e.Cancel = true;
					LibMsg.ValidationError(this, vMessage, insGUser.MessageName());
				}
			}
			catch (Exception Exc)
			{
				LibError.Show(Exc);
			}
		}        

		/// <summary>
		/// Shows the password dialog modally and reads its Password before disposing it. Whatever
		/// the dialog holds is used, even if the user closed it without entering one.
		/// </summary>
		private string RequestPwd ()
		{
			string vResult = "" ;
			LibFrmGUserRequestPwd vInsFrmRequestPwd = new LibFrmGUserRequestPwd () ;
			vInsFrmRequestPwd.ShowDialog ( this ) ;
			vResult = vInsFrmRequestPwd.Password ;
			vInsFrmRequestPwd.Dispose () ;
			return ( vResult ) ;
		}
	}
}
