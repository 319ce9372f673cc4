/*
 * Provides the input form for one printer model record: a model name, an "applies for" text, a
 * text-mode check box and a grid of printer codes with one characteristic column and seven code
 * columns. Values move from the LibPrinterModelNav navigator into the controls and the grid
 * DataTable through SetFormValuesFromNavigator, and move back through SetNavigatorValuesFromForm
 * before any insert, update or delete. After construction the caller must call
 * InitLookAndFeelAndSetValues, because the navigator stays null until then and TableName and the
 * store paths use it. The grid has adding new rows turned off and cancels row deletion, so its
 * rows come only from the navigator.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Grid;
using TelneVan.Base;
using TelneVan.DefGen;
using TelneVan.Grids;
using TelneVan.IGCtrls;
using TelneVan.Navigator;
namespace TelneVan.Reportes
{
    public class LibFrmPrinterModelInput : LibFrmBaseInputNew
    {
        //Datos Generales
        #region "Constantes para la Grilla de Datos Generales"
        private const int mGPrinterCodeColCharacteristic = 1;
        private const int mGPrinterCodeColCode1 = 2;
        private const int mGPrinterCodeColCode2 = 3;
        private const int mGPrinterCodeColCode3 = 4;
        private const int mGPrinterCodeColCode4 = 5;
        private const int mGPrinterCodeColCode5 = 6;
        private const int mGPrinterCodeColCode6 = 7;
        private const int mGPrinterCodeColCode7 = 8;
        /// <summary>
        /// Column 9 comes after mGPrinterCodeLastVisibleColumn, so the hide step covers it, and it
        /// gets no header or width.
        /// </summary>
        private const int mGPrinterCodeColPrinterModel = 9;
        #endregion
        /// <summary>
        /// Must equal mGPrinterCodeColCode7 (8). SetColumnsHiddenGridPrinterCode starts hiding at
        /// this value plus one, so raising it shows column 9 and lowering it hides code columns.
        /// </summary>
        private int mGPrinterCodeLastVisibleColumn = 8;
        /// <summary>
        /// Null until InitLookAndFeelAndSetValues assigns it. TableName, the store paths and the
        /// record navigation all dereference it.
        /// </summary>
        private LibPrinterModelNav insPrinterModel;
        private System.Windows.Forms.Label lblModel;
        private System.Windows.Forms.Label lblAppliesFor;
        private System.Windows.Forms.TextBox txtModel;
        private System.Windows.Forms.TextBox txtAppliesFor;
        private System.Windows.Forms.CheckBox chkCanPrintInTextMode;
        private System.Windows.Forms.TabControl tbcPrinterModel;
        private System.Windows.Forms.TabPage tbpSeccionPrinterCode;
        private System.ComponentModel.IContainer components = null;
        private TelneVan.IGCtrls.IGGridDataBound gdbPrinterCode;
        /// <summary>
        /// Filled by ref by the navigator and bound as the grid's DataSource. The same table is
        /// handed back to the navigator on store, and chkCanPrintInTextMode_Click writes into it
        /// directly.
        /// </summary>
        private System.Data.DataTable mDtGridPrinterCode = null;
        private System.Windows.Forms.Label lblTbcBgCover;


        /// <summary>
        /// Each step needs the controls that InitializeComponent creates, so that call comes first.
        /// The grid is read-only when viewing (Consultar) or deleting (Eliminar), and the model
        /// name can be typed only when inserting.
        /// </summary>
        public LibFrmPrinterModelInput(string initRecordUserName, TelneVan.DefGen.eAccionSR initAction)
            : base(initRecordUserName, initAction)
        {//Constructor
            try
            {
                InitializeComponent();
                DisableAllFieldsIfActionIn(eAccionSR.Consultar, eAccionSR.Eliminar);
                WriteFieldEvents();
                DeactivateCalculatedFields();
                // Any exception in these steps is shown through LibError.Show and not rethrown, so
                // the form can still be built in a partly set up state.
                LibGridBound.InitializeGridDataBound(ref gdbPrinterCode, this.mAction == eAccionSR.Consultar || this.mAction == eAccionSR.Eliminar);
                gdbPrinterCode.EnableAddNew = false;
                LibBaseApi.EnableControl(txtModel, this.mAction == eAccionSR.Insertar);
            }
            catch (Exception ex)
            {
                LibError.Show(ex);
            }
        }
        /// <summary>
        /// Releases the navigator reference and the designer components before base disposal runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                insPrinterModel = null;
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Lays out and names the controls. Each SetChildIndex(…, 0) call brings that control to
        /// the front, so the last one called, lblTbcBgCover, ends on top of the tab control.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblModel = new System.Windows.Forms.Label();
            this.txtModel = new System.Windows.Forms.TextBox();
            this.lblAppliesFor = new System.Windows.Forms.Label();
            this.txtAppliesFor = new System.Windows.Forms.TextBox();
            this.chkCanPrintInTextMode = new System.Windows.Forms.CheckBox();
            this.tbcPrinterModel = new System.Windows.Forms.TabControl();
            this.tbpSeccionPrinterCode = new System.Windows.Forms.TabPage();
            this.gdbPrinterCode = new TelneVan.IGCtrls.IGGridDataBound();
            this.lblTbcBgCover = new System.Windows.Forms.Label();
            this.tbcPrinterModel.SuspendLayout();
            this.tbpSeccionPrinterCode.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gdbPrinterCode)).BeginInit();
            this.SuspendLayout();
            // 
            // btnPrevious
            // 
            this.btnPrevious.Location = new System.Drawing.Point(368, 432);
            this.btnPrevious.Name = "btnPrevious";
            this.btnPrevious.TabIndex = 6;
            // 
            // btnNext
            // 
            this.btnNext.Location = new System.Drawing.Point(480, 432);
            this.btnNext.Name = "btnNext";
            this.btnNext.TabIndex = 7;
            // 
            // btnStore
            // 
            this.btnStore.Location = new System.Drawing.Point(256, 432);
            this.btnStore.Name = "btnStore";
            this.btnStore.TabIndex = 5;
            // 
            // btnExit
            // 
            this.btnExit.Location = new System.Drawing.Point(592, 432);
            this.btnExit.Name = "btnExit";
            this.btnExit.TabIndex = 8;
            // 
            // txtLastModified
            // 
            this.txtLastModified.Location = new System.Drawing.Point(16, 432);
            this.txtLastModified.Name = "txtLastModified";
            // 
            // lblLastModified
            // 
            this.lblLastModified.Location = new System.Drawing.Point(16, 416);
            this.lblLastModified.Name = "lblLastModified";
            // 
            // lblModel
            // 
            this.lblModel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblModel.ForeColor = System.Drawing.Color.Navy;
            this.lblModel.Location = new System.Drawing.Point(24, 11);
            this.lblModel.Name = "lblModel";
            this.lblModel.Size = new System.Drawing.Size(112, 16);
            this.lblModel.TabIndex = 23;
            this.lblModel.Text = "Modelo de Impresora";
            // 
            // txtModel
            // 
            this.txtModel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtModel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtModel.Location = new System.Drawing.Point(136, 10);
            this.txtModel.MaxLength = 30;
            this.txtModel.Name = "txtModel";
            this.txtModel.Size = new System.Drawing.Size(184, 20);
            this.txtModel.TabIndex = 0;
            this.txtModel.Text = "";
            // 
            // lblAppliesFor
            // 
            this.lblAppliesFor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAppliesFor.ForeColor = System.Drawing.Color.Navy;
            this.lblAppliesFor.Location = new System.Drawing.Point(24, 41);
            this.lblAppliesFor.Name = "lblAppliesFor";
            this.lblAppliesFor.Size = new System.Drawing.Size(100, 16);
            this.lblAppliesFor.TabIndex = 24;
            this.lblAppliesFor.Text = "Aplica Para";
            // 
            // txtAppliesFor
            // 
            this.txtAppliesFor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtAppliesFor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtAppliesFor.Location = new System.Drawing.Point(136, 40);
            this.txtAppliesFor.MaxLength = 100;
            this.txtAppliesFor.Multiline = true;
            this.txtAppliesFor.Name = "txtAppliesFor";
            this.txtAppliesFor.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtAppliesFor.Size = new System.Drawing.Size(592, 40);
            this.txtAppliesFor.TabIndex = 2;
            this.txtAppliesFor.Text = "";
            // 
            // chkCanPrintInTextMode
            // 
            this.chkCanPrintInTextMode.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkCanPrintInTextMode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkCanPrintInTextMode.ForeColor = System.Drawing.Color.Navy;
            this.chkCanPrintInTextMode.Location = new System.Drawing.Point(512, 8);
            this.chkCanPrintInTextMode.Name = "chkCanPrintInTextMode";
            this.chkCanPrintInTextMode.Size = new System.Drawing.Size(208, 20);
            this.chkCanPrintInTextMode.TabIndex = 1;
            this.chkCanPrintInTextMode.Text = "Puede Imprimir en Modo Texto?";
            // 
            // tbcPrinterModel
            // 
            this.tbcPrinterModel.Controls.Add(this.tbpSeccionPrinterCode);
            this.tbcPrinterModel.Location = new System.Drawing.Point(10, 86);
            this.tbcPrinterModel.Name = "tbcPrinterModel";
            this.tbcPrinterModel.SelectedIndex = 0;
            this.tbcPrinterModel.Size = new System.Drawing.Size(720, 330);
            this.tbcPrinterModel.TabIndex = 81;
            // 
            // tbpSeccionPrinterCode
            // 
            this.tbpSeccionPrinterCode.Controls.Add(this.gdbPrinterCode);
            this.tbpSeccionPrinterCode.Location = new System.Drawing.Point(4, 22);
            this.tbpSeccionPrinterCode.Name = "tbpSeccionPrinterCode";
            this.tbpSeccionPrinterCode.Size = new System.Drawing.Size(712, 304);
            this.tbpSeccionPrinterCode.TabIndex = 0;
            this.tbpSeccionPrinterCode.Text = "Códigos de Impresión";
            // 
            // gdbPrinterCode
            // 
            this.gdbPrinterCode.AllowDragSelectedCols = true;
            this.gdbPrinterCode.AllowInsertRowAfterCurrent = false;
            this.gdbPrinterCode.Location = new System.Drawing.Point(16, 16);
            this.gdbPrinterCode.Name = "gdbPrinterCode";
            this.gdbPrinterCode.ShowCurrentCellBorderBehavior = Syncfusion.Windows.Forms.Grid.GridShowCurrentCellBorder.GrayWhenLostFocus;
            this.gdbPrinterCode.Size = new System.Drawing.Size(688, 280);
            this.gdbPrinterCode.SmartSizeBox = false;
            this.gdbPrinterCode.SortBehavior = Syncfusion.Windows.Forms.Grid.GridSortBehavior.DoubleClick;
            this.gdbPrinterCode.TabIndex = 10;
            this.gdbPrinterCode.Text = "gdbPrinterCode";
            this.gdbPrinterCode.UseListChangedEvent = true;
            // 
            // lblTbcBgCover
            // 
            this.lblTbcBgCover.Location = new System.Drawing.Point(128, 80);
            this.lblTbcBgCover.Name = "lblTbcBgCover";
            this.lblTbcBgCover.Size = new System.Drawing.Size(616, 24);
            this.lblTbcBgCover.TabIndex = 82;
            // 
            // LibFrmPrinterModelInput
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(752, 469);
            this.Controls.Add(this.lblTbcBgCover);
            this.Controls.Add(this.tbcPrinterModel);
            this.Controls.Add(this.chkCanPrintInTextMode);
            this.Controls.Add(this.txtAppliesFor);
            this.Controls.Add(this.lblAppliesFor);
            this.Controls.Add(this.txtModel);
            this.Controls.Add(this.lblModel);
            this.Name = "LibFrmPrinterModelInput";
            this.Controls.SetChildIndex(this.lblLastModified, 0);
            this.Controls.SetChildIndex(this.txtLastModified, 0);
            this.Controls.SetChildIndex(this.btnPrevious, 0);
            this.Controls.SetChildIndex(this.btnNext, 0);
            this.Controls.SetChildIndex(this.btnStore, 0);
            this.Controls.SetChildIndex(this.btnExit, 0);
            this.Controls.SetChildIndex(this.lblModel, 0);
            this.Controls.SetChildIndex(this.txtModel, 0);
            this.Controls.SetChildIndex(this.lblAppliesFor, 0);
            this.Controls.SetChildIndex(this.txtAppliesFor, 0);
            this.Controls.SetChildIndex(this.chkCanPrintInTextMode, 0);
            this.Controls.SetChildIndex(this.tbcPrinterModel, 0);
            this.Controls.SetChildIndex(this.lblTbcBgCover, 0);
            this.tbcPrinterModel.ResumeLayout(false);
            this.tbpSeccionPrinterCode.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gdbPrinterCode)).EndInit();
            this.ResumeLayout(false);
        }
        /// <summary>
        /// Routes KeyDown on the buttons, text boxes and check box to the base CheckForSpecialKeys
        /// handler, and selects all text on entry. The grid gets its own key, validation, save and
        /// delete handlers.
        /// </summary>
        private void WriteFieldEvents()
        {//Evento del los eventos (kbd)!!!
            this.btnPrevious.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CheckForSpecialKeys);
            this.btnNext.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CheckForSpecialKeys);
            this.btnStore.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CheckForSpecialKeys);
            this.btnExit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CheckForSpecialKeys);
            this.txtModel.Enter += new System.EventHandler(this.SelectAllTextInTextBox);
            this.txtModel.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CheckForSpecialKeys);
            this.txtAppliesFor.Enter += new System.EventHandler(this.SelectAllTextInTextBox);
            this.txtAppliesFor.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CheckForSpecialKeys);
            this.chkCanPrintInTextMode.Enter += new System.EventHandler(this.SelectAllTextInTextBox);
            this.chkCanPrintInTextMode.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CheckForSpecialKeys);
            this.chkCanPrintInTextMode.Click += new System.EventHandler(this.chkCanPrintInTextMode_Click);
            this.gdbPrinterCode.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gdbPrinterCode_KeyDown);
            this.gdbPrinterCode.RowSaved += new GridRowEventHandler(this.gdbPrinterCode_RowSaved);
            this.gdbPrinterCode.CurrentCellValidating += new System.ComponentModel.CancelEventHandler(this.gdbPrinterCode_CurrentCellValidating);
            this.gdbPrinterCode.RowsDeleting += new GridRowRangeEventHandler(this.gdbPrinterCode_RowsDeleting);
            this.Load += new System.EventHandler(this.LibFrmPrinterModelInput_Load);
        }
        /// <summary>
        /// Takes the name from the navigator, so it fails if called before
        /// InitLookAndFeelAndSetValues.
        /// </summary>
        protected override string TableName()
        {//Nombre de la tabla
            return insPrinterModel.GetTableName();
        }
        /// <summary>
        /// Reports no required field names.
        /// </summary>
        protected override string RequiredFields()
        {
            return "";
        }
        /// <summary>
        /// Binds the form to a record and returns false when the form had to close. On insert it
        /// creates a fresh navigator, clears it, fills the form and then adds the default
        /// characteristic rows. Otherwise it uses the given navigator, or a new one when null is
        /// passed, and records its current row. Grid columns are formatted only after the DataTable
        /// is bound, so the columns exist.
        /// </summary>
        public bool InitLookAndFeelAndSetValues(LibPrinterModelNav valPrinterModel, System.Windows.Forms.Form refCallingForm)
        {
            bool vResult = true;

            this.mCallingForm = refCallingForm;
            if (mAction == eAccionSR.Insertar) //Cuando es una Inserción de Registro
            {
                insPrinterModel = new LibPrinterModelNav(false);
                this.insPrinterModel.ClrRecordAndInitDetailsForInput();
                SetFormValuesFromNavigator();
                SetDefaultFormValues();
            }
            else //Trae los datos de la BD, si es una modificación, elimina o consulta
            {
                if (valPrinterModel == null)
                {
                    valPrinterModel = new LibPrinterModelNav(false);
                }
                this.insPrinterModel = valPrinterModel;
                // mActualRow is the position that SetLookAndFeelForCurrentRecord and
                // PrevRow/NextRow work from.
                this.mActualRow = this.insPrinterModel.CurrentRowIndex(true);
                SetFormValuesFromNavigator();
            }
            FormatColumnsGridPrinterCode();
            SetLookAndFeelForCurrentRecord();

            // For the other actions, a record that the navigator refuses for this action closes
            // the form at once.
            if (mAction != eAccionSR.Insertar)
            {
                if (!this.insPrinterModel.CanBeChoosen(mAction))
                {
                    vResult = false;
                    Close();
                }
            }

            return vResult;
        }
        /// <summary>
        /// On insert there is no row position, so the Next and Previous buttons keep their state.
        /// Otherwise each button is disabled at its end of the rows, and a single row disables
        /// both.
        /// </summary>
        private void SetLookAndFeelForCurrentRecord()
        {
            if (this.mAction != eAccionSR.Insertar) //Cuando se actualiza o consulta la información
            {
                LibBaseApi.EnableControl(this.btnNext, !(this.insPrinterModel.IsLastRow(this.mActualRow)));
                LibBaseApi.EnableControl(this.btnPrevious, !(this.insPrinterModel.IsFirstRow(this.mActualRow)));
            }
        }
        /// <summary>
        /// The grid is updated before its DataTable is handed over, so the navigator reads the
        /// table after the grid edits.
        /// </summary>
        private void SetNavigatorValuesFromForm()
        {
            insPrinterModel.Model = this.txtModel.Text;
            insPrinterModel.AppliesFor = this.txtAppliesFor.Text;
            insPrinterModel.CanPrintInTextMode = this.chkCanPrintInTextMode.Checked;
            this.gdbPrinterCode.Update();
            insPrinterModel.PrinterCode_SetNavigatorWithGridDataTable(this.mDtGridPrinterCode);
        }
        /// <summary>
        /// ClearAllControls runs first, so no value from the previous record survives. The grid is
        /// then rebound to the navigator's detail rows.
        /// </summary>
        private void SetFormValuesFromNavigator()
        {
            this.ClearAllControls();
            this.txtModel.Text = insPrinterModel.Model;
            this.txtAppliesFor.Text = insPrinterModel.AppliesFor;
            this.chkCanPrintInTextMode.Checked = insPrinterModel.CanPrintInTextMode;
            txtLastModified.Text = insPrinterModel.TextDateLastModifiedForInput();
            SetGridPrinterCodeDataSourceWithNavigator(insPrinterModel);
            RealizaLosCalculos();
        }
        /// <summary>
        /// Returns true only when an insert or update succeeds. vResult is never set in the delete
        /// branch, so a delete returns false.
        /// </summary>
        protected override bool StoreRecord(bool valStoreAndExit)
        {//Guarda el registro, donde valStoreAndExit es verdadero si se quiere guardar y salir
            string vMessage;
            bool vResult = false;

            switch (mAction)
            {
                // After a successful insert the form is cleared and seeded again for the next
                // entry and stays open whatever valStoreAndExit says. If CanBeInserted refuses, no
                // message is shown here and false is returned.
                case eAccionSR.Insertar:
                    SetNavigatorValuesFromForm();
                    if (insPrinterModel.CanBeInserted())
                    {
                        vResult = insPrinterModel.InsertMasterDetailRecord(true, out vMessage);
                        if (vResult)
                        {
                            this.insPrinterModel.ClrRecordAndInitDetailsForInput();
                            SetFormValuesFromNavigator();
                            SetDefaultFormValues();
                        }
                        else
                        {
                            LibMsg.ValidationError(this, vMessage, insPrinterModel.MessageName());
                        }
                    }
                    txtModel.Focus();
                    break;
                // The form closes only when the update succeeds and valStoreAndExit is true. It
                // then sets mAction to Salir before Close.
                case eAccionSR.Modificar:
                    SetNavigatorValuesFromForm();
                    vResult = insPrinterModel.UpdateMasterDetailRecord(eAccionSR.Modificar, true, out vMessage);
                    if (vResult)
                    {
                        if (valStoreAndExit)
                        {
                            this.mAction = eAccionSR.Salir;
                            Close();
                        }
                    }
                    else
                    {
                        LibMsg.ValidationError(this, vMessage, insPrinterModel.MessageName());
                    }
                    if (!valStoreAndExit)
                    {
                        txtModel.Focus();
                    }
                    break;
                // The form values are copied to the navigator before the delete, and the form
                // closes whatever DeleteRecord does.
                case eAccionSR.Eliminar:
                    SetNavigatorValuesFromForm();
                    insPrinterModel.DeleteRecord();
                    Close();
                    break;
                default:
                    LibMsg.Warning("Falta Programarlo para esta acción");
                    break;
            }

            return vResult;
        }
        /// <summary>
        /// When modifying, the current record is saved first, and a failed save keeps the user on
        /// that record. After moving, the form is refilled, and it closes if the new record cannot
        /// be chosen for this action.
        /// </summary>
        protected override void PreviousOrNextRecord(bool valPrevious)
        {
            bool vValidate = true;
            if (this.mAction == eAccionSR.Modificar)
            {
                vValidate = this.StoreRecord(false);
            }
            if (vValidate)
            {
                if (valPrevious)
                {
                    this.insPrinterModel.PrevRow(ref mActualRow, true);
                }
                else
                {
                    this.insPrinterModel.NextRow(ref mActualRow, true);
                }
                SetFormValuesFromNavigator();
                SetLookAndFeelForCurrentRecord();
                if (!this.insPrinterModel.CanBeChoosen(mAction))
                {
                    mAction = eAccionSR.Salir;
                    Close();
                }
            }
        }
        private void DeactivateCalculatedFields()
        {
        }
        /// <summary>
        /// Only on insert: the navigator adds its set of characteristic rows to the grid table by
        /// ref.
        /// </summary>
        private void SetDefaultFormValues()
        {
            if (mAction == eAccionSR.Insertar)
            {
                this.insPrinterModel.PrinterCodeAddSetOfCharacteristicsForInsert(ref mDtGridPrinterCode);
            }
        }
        /// <summary>
        /// BeginUpdate and EndUpdate stop the grid from repainting during the rebind. The current
        /// cell is then moved to row 1 of the characteristic column and scrolled into view.
        /// </summary>
        private void SetGridPrinterCodeDataSourceWithNavigator(LibPrinterModelNav refPrinterModel)
        {
            this.gdbPrinterCode.BeginUpdate();
            refPrinterModel.PrinterCode_SetGridDataTableWithNavigator(ref mDtGridPrinterCode);
            this.gdbPrinterCode.DataSource = mDtGridPrinterCode;
            this.gdbPrinterCode.EndUpdate();
            this.gdbPrinterCode.CurrentCell.MoveTo(mGPrinterCodeColCharacteristic, 1, GridSetCurrentCellOptions.ScrollInView);
        }
        /// <summary>
        /// Hiding runs first and locking last. The other steps work by the column constants, so
        /// their order among themselves does not change the result.
        /// </summary>
        private void FormatColumnsGridPrinterCode()
        {
            SetColumnsHiddenGridPrinterCode();
            SetColumnsHeaderGridPrinterCode();
            SetColumnsWidthGridPrinterCode();
            SetColumnsStyleGridPrinterCode();
            SetColumnsLockGridPrinterCode();
        }
        private void SetColumnsHiddenGridPrinterCode()
        {
            LibGridBound.HideColumnsRange(this.gdbPrinterCode, mGPrinterCodeLastVisibleColumn + 1, -1);
        }
        private void SetColumnsHeaderGridPrinterCode()
        {
            LibGridBound.SetColumnHeader(this.gdbPrinterCode, mGPrinterCodeColCharacteristic, "Característica");
            LibGridBound.SetColumnHeader(this.gdbPrinterCode, mGPrinterCodeColCode1, "Cod");
            LibGridBound.SetColumnHeader(this.gdbPrinterCode, mGPrinterCodeColCode2, "Cod");
            LibGridBound.SetColumnHeader(this.gdbPrinterCode, mGPrinterCodeColCode3, "Cod");
            LibGridBound.SetColumnHeader(this.gdbPrinterCode, mGPrinterCodeColCode4, "Cod");
            LibGridBound.SetColumnHeader(this.gdbPrinterCode, mGPrinterCodeColCode5, "Cod");
            LibGridBound.SetColumnHeader(this.gdbPrinterCode, mGPrinterCodeColCode6, "Cod");
            LibGridBound.SetColumnHeader(this.gdbPrinterCode, mGPrinterCodeColCode7, "Cod");
        }
        /// <summary>
        /// The characteristic column gets width 40 and each of the seven code columns gets 3, in
        /// whatever units LibGridBound.SetColumnWidth uses.
        /// </summary>
        private void SetColumnsWidthGridPrinterCode()
        {
            LibGridBound.SetColumnWidth(this.gdbPrinterCode, mGPrinterCodeColCharacteristic, 40);
            LibGridBound.SetColumnWidth(this.gdbPrinterCode, mGPrinterCodeColCode1, 3);
            LibGridBound.SetColumnWidth(this.gdbPrinterCode, mGPrinterCodeColCode2, 3);
            LibGridBound.SetColumnWidth(this.gdbPrinterCode, mGPrinterCodeColCode3, 3);
            LibGridBound.SetColumnWidth(this.gdbPrinterCode, mGPrinterCodeColCode4, 3);
            LibGridBound.SetColumnWidth(this.gdbPrinterCode, mGPrinterCodeColCode5, 3);
            LibGridBound.SetColumnWidth(this.gdbPrinterCode, mGPrinterCodeColCode6, 3);
            LibGridBound.SetColumnWidth(this.gdbPrinterCode, mGPrinterCodeColCode7, 3);
        }
        private void SetColumnsStyleGridPrinterCode()
        {
        }
        /// <summary>
        /// Locking the characteristic column leaves only the code columns editable.
        /// </summary>
        private void SetColumnsLockGridPrinterCode()
        {
            LibGridBound.SetColumnLock(this.gdbPrinterCode, mGPrinterCodeColCharacteristic, true);
        }
        /// <summary>
        /// F8 jumps to the model box only when it is enabled, which means only while inserting.
        /// Every other key goes to the base grid key handler.
        /// </summary>
        private void gdbPrinterCode_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.F8:
                        if (txtModel.Enabled)
                        {
                            txtModel.Focus();
                        }
                        break;
                    default:
                        this.CheckForSpecialKeysForGrid(sender, e);
                        break;
                }
            }
            catch (Exception ex)
            {
                LibError.Show(ex);
            }
        }
        /// <summary>
        /// For code columns 2 to 8, the cell passes when its text is empty or when
        /// LibInOut.IsInputByte accepts it. A rejected cell is emptied and the edit is cancelled,
        /// so the user stays in the cell. Other columns always pass.
        /// </summary>
        private void gdbPrinterCode_CurrentCellValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            GridCurrentCell vCurrentCell;
            bool vValidate = true;
            vCurrentCell = this.gdbPrinterCode.CurrentCell;
            try
            {
                switch (vCurrentCell.ColIndex)
                {
                    case mGPrinterCodeColCode1:
                        // Example: clearing a code cell gives a text length of 0, so the cell
                        // passes without IsInputByte being called.
                        vValidate = (LibString.Len(vCurrentCell.Renderer.ControlText) == 0 || LibInOut.IsInputByte(vCurrentCell.Renderer.ControlText, true));
                        break;
                    case mGPrinterCodeColCode2:
                        vValidate = (LibString.Len(vCurrentCell.Renderer.ControlText) == 0 || LibInOut.IsInputByte(vCurrentCell.Renderer.ControlText, true));
                        break;
                    case mGPrinterCodeColCode3:
                        vValidate = (LibString.Len(vCurrentCell.Renderer.ControlText) == 0 || LibInOut.IsInputByte(vCurrentCell.Renderer.ControlText, true));
                        break;
                    case mGPrinterCodeColCode4:
                        vValidate = (LibString.Len(vCurrentCell.Renderer.ControlText) == 0 || LibInOut.IsInputByte(vCurrentCell.Renderer.ControlText, true));
                        break;
                    case mGPrinterCodeColCode5:
                        vValidate = (LibString.Len(vCurrentCell.Renderer.ControlText) == 0 || LibInOut.IsInputByte(vCurrentCell.Renderer.ControlText, true));
                        break;
                    case mGPrinterCodeColCode6:
                        vValidate = (LibString.Len(vCurrentCell.Renderer.ControlText) == 0 || LibInOut.IsInputByte(vCurrentCell.Renderer.ControlText, true));
                        break;
                    case mGPrinterCodeColCode7:
                        vValidate = (LibString.Len(vCurrentCell.Renderer.ControlText) == 0 || LibInOut.IsInputByte(vCurrentCell.Renderer.ControlText, true));
                        break;                        
                }
                if (!vValidate)
                {
                    vCurrentCell.Renderer.ControlValue = "";
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                LibError.Show(ex);
            }
        }
        /// <summary>
        /// Runs the form calculations each time a grid row is committed.
        /// </summary>
        private void gdbPrinterCode_RowSaved(object sender, GridRowEventArgs e)
        {
            try
            {
                RealizaLosCalculos();
            }
            catch (Exception ex)
            {
                LibError.Show(ex);
            }
        }
        protected override void RealizaLosCalculos()
        {
            if (mAction != eAccionSR.Consultar)
            {
                switch (mAction)
                {
                    default:
                        break;
                }
            }
            else
            {
            }
        }
        /// <summary>
        /// Setting StartPosition to Manual together with Location puts the form at the top-left of
        /// the screen.
        /// </summary>
        private void LibFrmPrinterModelInput_Load(object sender, System.EventArgs e)
        {
            try
            {
                this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
                this.Location = new System.Drawing.Point(0, 0);
            }
            catch (Exception ex)
            {
                LibError.Show(ex);
            }
        }
        /// <summary>
        /// Always cancels, so no row can be deleted from the grid. The catch block swallows
        /// anything thrown here.
        /// </summary>
        private void gdbPrinterCode_RowsDeleting(object sender, Syncfusion.Windows.Forms.Grid.GridRowRangeEventArgs e)
        {
            try
            {
                e.Cancel = true;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Checked already shows the new state when Click runs, so this works when the user clears
        /// the box. Every row then has DataTable columns 1 to 7 set to an empty string and column 0
        /// left unchanged. Example: with four rows, 28 cells are cleared.
        /// </summary>
        private void chkCanPrintInTextMode_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (!this.chkCanPrintInTextMode.Checked)
                {
                    for (int i = 0; i < this.mDtGridPrinterCode.Rows.Count; i++)
                    {
                        for (int j = 1; j <= 7; j++)
                        {
                            this.mDtGridPrinterCode.Rows[i][j] = "";
                        }
                    }
                }
            }
            catch (Exception ex) 
            { 
                LibError.Show(ex); 
            }
        }
    }
}
