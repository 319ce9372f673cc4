/*
 * A Windows Forms window for entering, editing, viewing or deleting one import-lot record with
 * three fields: date, description and user name. The behaviour comes from mAction, set by the base
 * form. A caller constructs the form and then must call InitLookAndFeelAndSetValues before
 * anything else, because that call supplies the insImportLot navigator the other methods read.
 * SetFormValuesFromNavigator copies the navigator's fields into the controls, and
 * SetNavigatorValuesFromForm copies them back. StoreRecord and PreviousOrNextRecord work through
 * those two copies, and mActualRow tracks the navigator's current row while moving between rows.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using TelneVan.Base;
using TelneVan.DefGen;
using TelneVan.Navigator;
using TelneVan.CommonModules;

namespace TelneVan.DataTransfering 
{
   	public class LibFrmImportLotInput : TelneVan.Navigator.LibFrmBaseInputNew 
   	{
      	/// <summary>
      	/// Navigator that holds the record shown on the form. It stays null until
      	/// InitLookAndFeelAndSetValues assigns it.
      	/// </summary>
      	LibImportLotNav 			insImportLot;

      	#region WinForm Variables	
		private System.Windows.Forms.Label 		lblLotDate;
		private System.Windows.Forms.Label 		lblLotDescription;
		private System.Windows.Forms.Label 		lblLotUserName;
		private System.Windows.Forms.DateTimePicker dtpLotDate;
		private System.Windows.Forms.TextBox 		txtLotDescription;
		private System.Windows.Forms.TextBox 		txtLotUserName;
		/// <summary>
		/// Shows "Lote Nº" followed by the lot's consecutive number. DeactivateCalculatedFields
		/// keeps it hidden while inserting.
		/// </summary>
		private System.Windows.Forms.Label 		lneConsecutivo;
		private System.ComponentModel.IContainer components = null;				
		#endregion

		#region Constructores
		public LibFrmImportLotInput(string initRecordUserName, TelneVan.DefGen.eAccionSR initAction) : base(initRecordUserName, initAction) 
		{
			try
			{
		   		//
				// Required for Windows Form Designer support
				//
				InitializeComponent();

		   		// In Consultar and Eliminar modes the record is only shown, so these two actions
		   		// are passed to have the fields disabled.
		   		int[] aArrayOfActions = new int[]{(int) eAccionSR.Consultar, (int) eAccionSR.Eliminar};
		   		DisableAllFieldsIfActionIn(aArrayOfActions);

				WriteFieldEvents();
				// Must run after InitializeComponent, because it reads lneConsecutivo, which
				// InitializeComponent creates.
				DeactivateCalculatedFields();
				lneConsecutivo.ForeColor = TelneVan.Base.LibColor.LabelCalculatedFieldForeColor();
			}
			catch(Exception aException)
			{
		   		// Construction errors are shown to the user rather than rethrown, so the
		   		// constructor still returns a form.
		   		LibError.Show(aException);
			}
		}
		#endregion

		#region Metodos Sobreescritos
		/// <summary>
		/// Usada por el framework para saber el nombre de la tabla que se esta usando
		/// </summary>
		/// <returns>Nombre de la Tabla</returns>
		protected override string TableName()
		{
		   return insImportLot.GetTableName();
		}
		/// <summary>
		/// Usada por el framework para saber cuales son los campos required
		/// </summary>
		/// <returns>Campos Required</returns>
		protected override string RequiredFields()
		{
			// An empty list means no field is declared required at this level.
			return "";
		}
		#endregion

   		#region Dispose
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
			    // Only the reference is dropped here; the navigator is not disposed.
			    insImportLot = null;

				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Codigo generado por el Diseñador de Windows Forms

		private void InitializeComponent()
		{
			this.lblLotDate = new System.Windows.Forms.Label();
			this.dtpLotDate = new System.Windows.Forms.DateTimePicker();
			this.lblLotDescription = new System.Windows.Forms.Label();
			this.txtLotDescription = new System.Windows.Forms.TextBox();
			this.lblLotUserName = new System.Windows.Forms.Label();
			this.txtLotUserName = new System.Windows.Forms.TextBox();
			this.lneConsecutivo = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// btnPrevious
			// 
			this.btnPrevious.Location = new System.Drawing.Point(368, 160);
			this.btnPrevious.Name = "btnPrevious";
			this.btnPrevious.TabIndex = 7;
			// 
			// btnNext
			// 
			this.btnNext.Location = new System.Drawing.Point(480, 160);
			this.btnNext.Name = "btnNext";
			this.btnNext.TabIndex = 8;
			// 
			// btnStore
			// 
			this.btnStore.Location = new System.Drawing.Point(256, 160);
			this.btnStore.Name = "btnStore";
			this.btnStore.TabIndex = 6;
			// 
			// btnExit
			// 
			this.btnExit.Location = new System.Drawing.Point(592, 160);
			this.btnExit.Name = "btnExit";
			this.btnExit.TabIndex = 9;
			// 
			// txtLastModified
			// 
			this.txtLastModified.Location = new System.Drawing.Point(16, 160);
			this.txtLastModified.Name = "txtLastModified";
			// 
			// lblLastModified
			// 
			this.lblLastModified.Location = new System.Drawing.Point(16, 144);
			this.lblLastModified.Name = "lblLastModified";
			// 
			// lblLotDate
			// 
			this.lblLotDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblLotDate.ForeColor = System.Drawing.Color.Navy;
			this.lblLotDate.Location = new System.Drawing.Point(14, 11);
			this.lblLotDate.Name = "lblLotDate";
			this.lblLotDate.Size = new System.Drawing.Size(200, 16);
			this.lblLotDate.TabIndex = 25;
			this.lblLotDate.Text = "Fecha de Importación";
			// 
			// dtpLotDate
			// 
			this.dtpLotDate.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.dtpLotDate.CustomFormat = "dd/MM/yyyy";
			this.dtpLotDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.dtpLotDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpLotDate.Location = new System.Drawing.Point(214, 10);
			this.dtpLotDate.Name = "dtpLotDate";
			this.dtpLotDate.Size = new System.Drawing.Size(184, 20);
			this.dtpLotDate.TabIndex = 0;
			// 
			// lblLotDescription
			// 
			this.lblLotDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblLotDescription.ForeColor = System.Drawing.Color.Navy;
			this.lblLotDescription.Location = new System.Drawing.Point(14, 41);
			this.lblLotDescription.Name = "lblLotDescription";
			this.lblLotDescription.Size = new System.Drawing.Size(200, 16);
			this.lblLotDescription.TabIndex = 26;
			this.lblLotDescription.Text = "Descripción";
			// 
			// txtLotDescription
			// 
			this.txtLotDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtLotDescription.Location = new System.Drawing.Point(214, 40);
			this.txtLotDescription.MaxLength = 255;
			this.txtLotDescription.Multiline = true;
			this.txtLotDescription.Name = "txtLotDescription";
			this.txtLotDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtLotDescription.Size = new System.Drawing.Size(378, 48);
			this.txtLotDescription.TabIndex = 1;
			this.txtLotDescription.Text = "";
			// 
			// lblLotUserName
			// 
			this.lblLotUserName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblLotUserName.ForeColor = System.Drawing.Color.Navy;
			this.lblLotUserName.Location = new System.Drawing.Point(14, 96);
			this.lblLotUserName.Name = "lblLotUserName";
			this.lblLotUserName.Size = new System.Drawing.Size(200, 16);
			this.lblLotUserName.TabIndex = 27;
			this.lblLotUserName.Text = "Usuario que realizó la Importación";
			// 
			// txtLotUserName
			// 
			this.txtLotUserName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtLotUserName.Location = new System.Drawing.Point(214, 96);
			this.txtLotUserName.MaxLength = 10;
			this.txtLotUserName.Name = "txtLotUserName";
			this.txtLotUserName.Size = new System.Drawing.Size(184, 20);
			this.txtLotUserName.TabIndex = 2;
			this.txtLotUserName.Text = "";
			// 
			// lneConsecutivo
			// 
			this.lneConsecutivo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lneConsecutivo.ForeColor = System.Drawing.Color.DarkGoldenrod;
			this.lneConsecutivo.Location = new System.Drawing.Point(608, 0);
			this.lneConsecutivo.Name = "lneConsecutivo";
			this.lneConsecutivo.Size = new System.Drawing.Size(136, 32);
			this.lneConsecutivo.TabIndex = 80;
			this.lneConsecutivo.Text = "lneConsecutivo";
			this.lneConsecutivo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lneConsecutivo.Visible = false;
			// 
			// LibFrmImportLotInput
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(752, 205);
			this.Controls.Add(this.lneConsecutivo);
			this.Controls.Add(this.txtLotUserName);
			this.Controls.Add(this.lblLotUserName);
			this.Controls.Add(this.txtLotDescription);
			this.Controls.Add(this.lblLotDescription);
			this.Controls.Add(this.dtpLotDate);
			this.Controls.Add(this.lblLotDate);
			this.Name = "LibFrmImportLotInput";
			this.Controls.SetChildIndex(this.lblLastModified, 0);
			this.Controls.SetChildIndex(this.txtLastModified, 0);
			this.Controls.SetChildIndex(this.btnPrevious, 0);
			this.Controls.SetChildIndex(this.btnNext, 0);
			this.Controls.SetChildIndex(this.btnStore, 0);
			this.Controls.SetChildIndex(this.btnExit, 0);
			this.Controls.SetChildIndex(this.lblLotDate, 0);
			this.Controls.SetChildIndex(this.dtpLotDate, 0);
			this.Controls.SetChildIndex(this.lblLotDescription, 0);
			this.Controls.SetChildIndex(this.txtLotDescription, 0);
			this.Controls.SetChildIndex(this.lblLotUserName, 0);
			this.Controls.SetChildIndex(this.txtLotUserName, 0);
			this.Controls.SetChildIndex(this.lneConsecutivo, 0);
			this.ResumeLayout(false);

		}
		#endregion

		#region OnEvents
		/// <summary>
		/// Called once, from the constructor. A second call would attach every handler again, so
		/// each event would fire twice.
		/// </summary>
		private void WriteFieldEvents()
		{
			this.btnPrevious.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CheckForSpecialKeys);
			this.btnNext.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CheckForSpecialKeys);
			this.btnStore.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CheckForSpecialKeys);
			this.btnExit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CheckForSpecialKeys);

			this.dtpLotDate.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CheckForSpecialKeys);
			this.dtpLotDate.Validating += new CancelEventHandler(base.ValidateDateField);

			this.txtLotDescription.Enter += new System.EventHandler(this.SelectAllTextInTextBox);
			this.txtLotDescription.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CheckForSpecialKeys);

			this.txtLotUserName.Enter += new System.EventHandler(this.SelectAllTextInTextBox);
			this.txtLotUserName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CheckForSpecialKeys);
			// Checks the typed user name against the list of users (see
			// txtLotUserName_Validating).
			this.txtLotUserName.Validating += new CancelEventHandler(this.txtLotUserName_Validating);
		}

		/// <summary>
		/// Returns true only when an insert or update succeeds. In the Eliminar and default
		/// branches aResult is never set, so those paths return false.
		/// </summary>
		protected override bool StoreRecord(bool valStoreAndExit)
		{
		   	string    		       aReasonForFailure;
		   	bool              	   aResult = false;

			switch(mAction)
			{
	   			case eAccionSR.Insertar		: 					          
	   			{
	   			    SetNavigatorValuesFromForm();
					aResult = insImportLot.InsertRecord(out aReasonForFailure);
                    if (aResult)
                    {
                        // After a successful insert the navigator and form are cleared, so the
                        // next lot can be typed without reopening the window.
                        insImportLot.ClrRecord();
                        SetFormValuesFromNavigator();
                        SetDefaultFormValues();
                    }
                    else
                    {
                        LibMsg.ValidationError(this, aReasonForFailure, insImportLot.MessageName());
                    }
	   			    // Focus returns to the date field after an insert, whether it succeeded or
	   			    // failed.
	   			    LibBaseApi.SetFocus(this, dtpLotDate);
	   				break;
	   			}	
	   			case eAccionSR.Modificar	: 
			   	{
	   			    SetNavigatorValuesFromForm();
					aResult  = insImportLot.UpdateRecord(eAccionSR.Modificar, out aReasonForFailure);
                    if (aResult)
                    {
                        // With valStoreAndExit true, the form closes only on a successful update.
                        // A failed update keeps it open with the message shown.
                        if (valStoreAndExit)
                        {
                            mAction = eAccionSR.Salir;
                            Close();
                        }
                    }
                    else
                    {
                        LibMsg.ValidationError(this, aReasonForFailure, insImportLot.MessageName());
                    }
                    if (!valStoreAndExit)
                    {
                        LibBaseApi.SetFocus(this, dtpLotDate);
                    }
                    break;
			   	}
	   			case eAccionSR.Eliminar		: 
			   	{
				    SetNavigatorValuesFromForm();
					// The delete result is not checked. The form closes and the method returns
					// false in every case.
					insImportLot.DeleteRecord();
					Close();
			   	    break;
			   	}
				default			:	
				{
					LibMsg.Warning("Falta Programarlo para esta acción");
					break;
				}
			}
		    return aResult;
		}

		/// <summary>
		/// In Modificar mode the current edits are saved first, and a failed save keeps the form on
		/// the same row. After moving, the form closes if the new row cannot be chosen for the
		/// current action.
		/// </summary>
		protected override void PreviousOrNextRecord(bool valPrevious)
		{
		   	bool			   aRecordPassedValidations = true;

		   	if(mAction == eAccionSR.Modificar)
		   	{
		   		aRecordPassedValidations = StoreRecord(false);
		   	}

		   	if(aRecordPassedValidations)
		   	{
				if(valPrevious)
				{
					// mActualRow is passed by reference so the navigator can update it to the new
					// row's index.
					insImportLot.PrevRow(ref mActualRow);
				}
				else
				{
					insImportLot.NextRow(ref mActualRow); 
				}

				SetFormValuesFromNavigator();
				SetLookAndFeelForCurrentRecord();
				
				if(! insImportLot.CanBeChoosen(mAction))
				{
					mAction = eAccionSR.Salir;
					Close();
				}
		   	}
		}

		/// <summary>
		/// Runs only in editable modes and only when the box has text, so an empty user name is
		/// accepted. A name chosen from the list replaces the typed text. Closing the list without
		/// a choice sets Cancel, which keeps focus in the box.
		/// </summary>
		private void txtLotUserName_Validating(object sender, CancelEventArgs e)
		{
			try
			{
				if((mAction != eAccionSR.Consultar)&&(mAction != eAccionSR.Eliminar))
				{
		   		    if(LibString.Len(txtLotUserName.Text) > 0)
		   		    {
					    LibGUserNavigator aGUser = new LibGUserNavigator();
						aGUser.UserName = txtLotUserName.Text;
						if(aGUser.ShowListSelect("UserName", txtLotUserName.Text))
						{
						    AssignFieldValuesFromConnectionGUser(aGUser);
						}
						else
						{
							e.Cancel = true;
						}
			   	    }
				}
			}
			catch(Exception aException)
			{
		   		LibError.Show(aException);
			}
		}
		#endregion

		#region Metodos de Control de la Ventana

		/// <summary>
		/// Returns false, and closes the form, when an existing record cannot be chosen for
		/// mAction. In insert mode valImportLot is ignored and a fresh, cleared navigator is
		/// created.
		/// </summary>
		public bool InitLookAndFeelAndSetValues(LibImportLotNav valImportLot, Form refCallingForm)
		{
		    bool aResult = true;
			mCallingForm = refCallingForm;
			if(mAction == eAccionSR.Insertar)
			{
				insImportLot = new LibImportLotNav();
				insImportLot.ClrRecord();
	   			SetFormValuesFromNavigator();
				SetDefaultFormValues();
			}
			else
			{
		   		if (valImportLot == null)
				{
					// A null navigator is replaced with a new one so the rest of the method always
					// has an instance.
					valImportLot = new LibImportLotNav();
				}
			    insImportLot = valImportLot;
		   		// mActualRow starts at the navigator's current row, so the Previous/Next buttons
		   		// and row moves begin from there.
		   		mActualRow = insImportLot.CurrentRowIndex(true);
	   			SetFormValuesFromNavigator();
			}
			SetLookAndFeelForCurrentRecord();
			if((mAction != eAccionSR.Insertar) && !insImportLot.CanBeChoosen(mAction))
			{
				aResult = false;
				Close();
			}
			return aResult;
		}

		/// <summary>
		/// When not inserting, Next is disabled on the last row and Previous on the first. In
		/// insert mode the buttons are left as they are.
		/// </summary>
		private void SetLookAndFeelForCurrentRecord()
		{
		   	if(mAction != eAccionSR.Insertar)
		   	{
		   		LibBaseApi.EnableControl(btnNext, ! insImportLot.IsLastRow(mActualRow));
		   		LibBaseApi.EnableControl(btnPrevious, ! insImportLot.IsFirstRow(mActualRow));
		   	}
		}

		private void SetNavigatorValuesFromForm()
		{
		    insImportLot.LotDate = dtpLotDate.Value; 
		    insImportLot.LotDescription = txtLotDescription.Text; 
		    insImportLot.LotUserName = txtLotUserName.Text; 
		}

		private void SetFormValuesFromNavigator()
		{
		    // The controls are cleared before the navigator values are written.
		    ClearAllControls();
		    dtpLotDate.Value = insImportLot.LotDate; 
		    txtLotDescription.Text = insImportLot.LotDescription; 
		    txtLotUserName.Text = insImportLot.LotUserName; 
		    txtLastModified.Text = insImportLot.TextDateLastModifiedForInput();

			// RealizaLosCalculos currently does nothing in any mode.
			RealizaLosCalculos();
		    // The number is converted with LibConvert.ToStr and the "," argument before being
		    // appended to the "Lote Nº " prefix.
		    lneConsecutivo.Text = "Lote Nº " + LibConvert.ToStr(insImportLot.Consecutivo, ",");
		}

		private void AssignFieldValuesFromConnectionGUser(LibGUserNavigator insGUser)
		{
			txtLotUserName.Text = insGUser.UserName;
		}

		private void DeactivateCalculatedFields()
		{
			lneConsecutivo.Visible = (mAction != eAccionSR.Insertar);
		}

		/// <summary>
		/// Empty, so after ClrRecord the form shows only the navigator's cleared values.
		/// </summary>
		private void SetDefaultFormValues()
		{
		}
		#endregion

		#region Metodos del Calculo
		protected override void RealizaLosCalculos()
		{
		   	if(mAction != eAccionSR.Consultar)
		   	{
		   	}
		}
		#endregion
	}
}
