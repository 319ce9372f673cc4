/*
 * Edits the printing preferences of this machine through one form that serves graphic-mode and
 * text-mode (DOS) reports, each shown in its own tab control. Three navigator objects hold the
 * data: graphic print settings, per-machine general margins, and the current text-mode printer.
 * InitLookAndFeelAndSetValues must run after the constructor, because insGraphPrnSettings stays
 * null until then and TableName, StoreRecord and the copy methods all read the navigators.
 * SetFormValuesFromNavigator copies navigator values into the controls, and
 * SetNavigatorValuesFromForm copies them back, both before storing and before the exit check for
 * pending changes. A successful store in the Modificar action then pushes the saved values into
 * global state through ChooseCurrentGlobalRecordsAgain.
 */
using System;
using TelneVan.Base;

namespace TelneVan.Reportes {
   /// <summary>
   /// Builds on LibFrmBaseInputNew and overrides TableName, RequiredFields, StoreRecord,
   /// MustConfirmExitWithoutStoring and MessageNameForConfirmExit. It also uses the base's buttons,
   /// txtLastModified, ttpInfo, mAction, mActualRow, mCallingForm and FormIsClosing.
   /// </summary>
   public class LibFrmPrnSettingsInput : TelneVan.Navigator.LibFrmBaseInputNew {
      #region Variables
        /// <summary>
        /// Graphic print settings record. It is assigned in InitLookAndFeelAndSetValues, set back
        /// to null in Dispose, and supplies the table name and the message name used for store
        /// errors.
        /// </summary>
        private LibGraphPrnSettingsNav insGraphPrnSettings;
        /// <summary>
        /// Per-machine margins record. Its MachineName and four margin values map to lneMachineName
        /// and the four NumericUpDown boxes.
        /// </summary>
        private LibGraphPrnGeneralMarginNav insGraphPrnGeneralMargin;
        /// <summary>
        /// Current text-mode printer of this machine. When its CurrentRowIndex(false) is -1,
        /// StoreRecord inserts a row instead of updating one.
        /// </summary>
        private LibCurrentPrinterNav insCurrentPrinter;
        /// <summary>
        /// Shows the system default printer name. The constructor writes it once, and nothing in
        /// this form refreshes it afterwards.
        /// </summary>
        private System.Windows.Forms.Label lneCurrentPrinter;
        private System.Windows.Forms.CheckBox chkDisplayPrinterDialog;
        private System.Windows.Forms.ComboBox cmbPrintQuality;
        private System.Windows.Forms.Label lblPrintQuality;
        private System.Windows.Forms.CheckBox chkSpecifyPrintQuality;
        private System.Windows.Forms.Label lblSubTitGraphMode1;
        private System.Windows.Forms.CheckBox chkPrintPageNumber;
        private System.Windows.Forms.CheckBox chkPrintEmitDate;
        private System.Windows.Forms.Label lblSubTitGraphMode2;
        private System.Windows.Forms.CheckBox chkShowTraceOfReports;
        private System.Windows.Forms.Label lblSubTitGraphMode3;
        private System.Windows.Forms.Label lblSubTitGraphMode4;
        private System.Windows.Forms.Button btnPrnSettingsTextMode;
        private System.Windows.Forms.Button btnPrnSettingsGraphMode;
        private System.Windows.Forms.Button btnBarPreferences;
        private System.Windows.Forms.Label lblInfoAdicional;
        private System.Windows.Forms.NumericUpDown nudBottomMargin;
        private System.Windows.Forms.NumericUpDown nudRightMargin;
        private System.Windows.Forms.NumericUpDown nudTopMargin;
        private System.Windows.Forms.NumericUpDown nudLeftMargin;
        private System.Windows.Forms.Label lblBottomMargin;
        private System.Windows.Forms.Label lblRightMargin;
        private System.Windows.Forms.Label lblTopMargin;
        private System.Windows.Forms.Label lblLeftMargin;
        private System.Windows.Forms.Label lblInfoGeneralMargins;
        /// <summary>
        /// The graphic-mode tab pages. Only the advanced-settings page is enabled or disabled as a
        /// whole, by ShowOrHideAdvancedSettings.
        /// </summary>
        private System.Windows.Forms.TabPage tbpGMPrinter;
        private System.Windows.Forms.TabPage tbpGMReport;
        private System.Windows.Forms.TabPage tbpGMAdvancedSettings;
        private System.Windows.Forms.TabPage tbpGMGeneralMargins;
        private System.Windows.Forms.Label lblInfoAdvancedSettings;
        /// <summary>
        /// Left-hand panel holding the two buttons that switch between the text-mode and
        /// graphic-mode tab controls.
        /// </summary>
        private Syncfusion.Windows.Forms.Tools.GradientPanel gpnlPreferences;
        private System.Windows.Forms.Label lblPrnSettingsGraphMode;
        private System.Windows.Forms.Label lblPrnSettingsTextMode;
        private Syncfusion.Windows.Forms.Tools.GradientPanel gpnlHeaderText;
        /// <summary>
        /// Graphic-mode tab control. It overlaps tbcTextMode, and only its Visible flag, set by the
        /// ConfigScreen methods, decides which of the two the user sees.
        /// </summary>
        private System.Windows.Forms.TabControl tbcGraphMode;
        private System.Windows.Forms.Label lblTitHeaderPreferencesChoice;
        /// <summary>
        /// Moved to a slightly different point by each ConfigScreen method, because the two tab
        /// controls start at different heights (y 64 and y 56).
        /// </summary>
        private System.Windows.Forms.Label lblTbcBgCover;
        private System.Windows.Forms.TabPage tbpTMChoosePrinter;
        /// <summary>
        /// Filled with the installed printer names in the constructor.
        /// CurrentPrinter_SetNavigatorValuesFromForm reads the selected element back into the
        /// navigator.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbInstalledPrinters;
        /// <summary>
        /// Limited to 30 characters. Its Validating handler replaces typed text with a model picked
        /// from a list.
        /// </summary>
        private System.Windows.Forms.TextBox txtPrinterModel;
        private System.Windows.Forms.Label lblPrinterModel;
        private System.Windows.Forms.Label lblPrinterName;
        private System.Windows.Forms.Label lblSubTitTextMode1;
        private System.Windows.Forms.Label lblInfoChoosePrinter;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Comma-separated message names of the records that have unsaved changes.
        /// MustConfirmExitWithoutStoring fills it, and MessageNameForConfirmExit reads it, so the
        /// first must run before the second.
        /// </summary>
        private string mMessageNameOfRecordWithPendingChanges;
        #endregion Variables
        /// <summary>
        /// Holds the machine name that both the margins record and the current printer record are
        /// stored under.
        /// </summary>
        private System.Windows.Forms.Label lneMachineName;
        private System.Windows.Forms.Label lblMachineName;
        #region Constructores y Destructores
        /// <summary>
        /// The steps run in a fixed order. The quality combo is filled before SetDefaultFormValues
        /// selects Normal in it, and the grid is formatted before InitLookAndFeelAndSetValues fills
        /// it. Any exception is shown by LibError and stops the remaining steps, but the form
        /// object is still created.
        /// </summary>
        public LibFrmPrnSettingsInput( string initRecordUserName, TelneVan.DefGen.eAccionSR initAction )
            : base( initRecordUserName, initAction ) {
            try {
                InitializeComponent();
                // Mono acopla el cuadro de texto de un NumericUpDown (Fill) antes que sus flechas (Right): el cuadro pasa por
                // debajo de ellas y oculta el final de los valores alineados a la derecha. Las flechas (su primer control)
                // pasan al final, para acoplarse primero.
                foreach ( System.Windows.Forms.NumericUpDown vNud in new System.Windows.Forms.NumericUpDown[] { this.nudLeftMargin, this.nudTopMargin, this.nudRightMargin, this.nudBottomMargin } ) vNud.Controls[0].SendToBack();
                // In the Imprimir and Consultar actions every field is disabled, so the form only
                // displays values.
                this.DisableAllFieldsIfActionIn( new TelneVan.DefGen.eAccionSR[] { TelneVan.DefGen.eAccionSR.Imprimir, TelneVan.DefGen.eAccionSR.Consultar} );
                this.WriteFieldEvents();
                this.DeactivateCalculatedFields();
                // Record navigation is not used on this form. SetLookAndFeelForCurrentRecord later
                // changes only the Enabled state of these buttons, so they stay hidden.
                this.btnPrevious.Visible = false;
                this.btnNext.Visible = false;
                this.btnRestoreDefaultSettings.BackColor = TelneVan.Base.LibColor.ButtonForSpecialActionBackColor();
                this.btnTMPrintRules.BackColor = TelneVan.Base.LibColor.ButtonForSpecialActionBackColor();
                this.btnTMPrintTips.BackColor = TelneVan.Base.LibColor.ButtonForSpecialActionBackColor();
                this.btnTMPrintTestPage .BackColor = TelneVan.Base.LibColor.ButtonForSpecialActionBackColor();
                this.lneCurrentPrinter.Text = "Impresora  Actual:   " + LibImp.SystemDefaultPrinterName();
                this.lneCurrentPrinter.ForeColor = TelneVan.Base.LibColor.LabelTitleForeColor();               
                // Fills the quality combo with the print quality texts that
                // GraphPrnSettings_SetNavigatorValuesFromForm later converts back through ToInt.
                new TelneVan.Reportes.LibEPrintQuality().FillComboBox( ref this.cmbPrintQuality );
                LibImp.FillComboBoxWithPrinterName( this.cmbInstalledPrinters );
                // Runs before any values are loaded, so the advanced-mode flag is read only once,
                // when the form is built.
                this.ShowOrHideAdvancedSettings();
                this.FillLabelsOfDescriptiveInformations();
                // Sets the margins to zero and the quality to Normal. InitLookAndFeelAndSetValues
                // later overwrites these with the stored values.
                this.SetDefaultFormValues();
                this.lblTitHeaderPreferencesChoice.ForeColor = TelneVan.Base.LibColor.LabelTitleForeColor();
                // The form always opens on the graphic-mode tabs.
                this.ConfigScreenForPrnGraphMode();
                this.FormatGridOfCurrentPrinterEscCodeSequence();
                this.ActivateActionsAccordingToSecurityLevels();
                this.FillListBoxOfAvailablesTextModeReports();
                this.FillToolTipsOfSpecialsButtons();
            } catch ( Exception ex ) {
                TelneVan.Base.LibError.Show( ex );
            }
        }

        /// <summary>
        /// Only when disposing is true: drops the references to the three navigators and disposes
        /// the designer container, then always calls the base Dispose.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            if ( disposing ) {
                insGraphPrnSettings = null;
                insGraphPrnGeneralMargin = null;
                insCurrentPrinter = null;
                if ( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }
        #endregion Constructores y Destructores
        #region Windows Form Designer generated code
        #region Designer
        /// <summary>
        /// Text-mode tab control, with pages to choose a printer, view the current one, manage
        /// printer models and list the available .ID reports.
        /// </summary>
        private System.Windows.Forms.TabControl tbcTextMode;
        private System.Windows.Forms.TabPage tbpTMViewCurrentPrinter;
        private System.Windows.Forms.TextBox txtAppliesFor;
        private System.Windows.Forms.Label lblAppliesFor;
        private System.Windows.Forms.Label lblSubTitTextMode2;
        private System.Windows.Forms.Label lblCurrentPrinterModel;
        private System.Windows.Forms.Label lneCurrentPrinterModel;
        /// <summary>
        /// Two-column grid of feature names and escape sequences for the current printer model.
        /// FormatGridOfCurrentPrinterEscCodeSequence sets it up, and
        /// FillInfoOfCurrentPrinterForView fills it.
        /// </summary>
        private Syncfusion.Windows.Forms.Grid.GridControl gcuPrinterEscCodeSequence;
        private System.Windows.Forms.Label lblPrinterEscCodeSequence;
        private System.Windows.Forms.TabPage tbpTMPrinterModel;
        private System.Windows.Forms.Label lblSubTitTextMode3;
        private System.Windows.Forms.Label lblInfoPrinterModels;
        private Syncfusion.Windows.Forms.Tools.GradientPanel gpnlPrinterModelActions;
        private System.Windows.Forms.Button btnTMPrinterModelConsultar;
        private System.Windows.Forms.Button btnTMPrinterModelModificar;
        private System.Windows.Forms.Button btnTMPrinterModelInsertar;
        private System.Windows.Forms.Button btnTMPrinterModelInstalar;
        private System.Windows.Forms.Button btnTMPrinterModelEliminar;
        private System.Windows.Forms.TabPage tbpTMAdditionalInfo;
        /// <summary>
        /// Lists the report names built by ListOfIDFileNameWithPattern from the .ID files in the
        /// printing-format folder.
        /// </summary>
        private System.Windows.Forms.ListBox lstAvailableIds;
        private System.Windows.Forms.Label lblSubTitTextMode4;
        private System.Windows.Forms.Button btnTMPrintRules;
        private System.Windows.Forms.Button btnTMPrintTips;
        /// <summary>
        /// Printer model as loaded from the navigator. txtPrinterModel_Validating skips the
        /// selection list while the box is non-empty and still equal to this value; selections made
        /// later do not update it.
        /// </summary>
        private string mOriginalPrinterModel;
        /// <summary>
        /// This box and chkShowSqlInViewer and chkShowTraceOfReports are session parameters. They
        /// are read and written through static LibGraphPrnSettings methods, not through a navigator
        /// property.
        /// </summary>
        private System.Windows.Forms.CheckBox chkShowReportOnlyInViewer;
        private System.Windows.Forms.Label lblApplyForPrinters;
        private System.Windows.Forms.Label lneAppliesForPrinters;
        private System.Windows.Forms.CheckBox chkShowSqlInViewer;
        private System.Windows.Forms.Button btnTMPrintTestPage;
        private System.Windows.Forms.Button btnRestoreDefaultSettings;
        private System.Windows.Forms.Button btnTMPrinterModelAddMissing;
        /// <summary>
        /// Page that opens the per-report margin editor for a report chosen by name.
        /// </summary>
        private System.Windows.Forms.TabPage tbpGMSpecialMargins;
        private System.Windows.Forms.Label lblSubTitGraphMode5;
        private System.Windows.Forms.Label lblReportName;
        private System.Windows.Forms.TextBox txtReportName;
        private System.Windows.Forms.Button btnSearchReport;
        private System.Windows.Forms.Label lblInfoSpecialMargins;
        #endregion Designer
        /// <summary>
        /// Designer-built layout. The four margin boxes get 3 decimal places and an increment built
        /// with the decimal(int[]) constructor, whose scale of 2 gives 0.01, while Minimum and
        /// Maximum are left at the NumericUpDown defaults. The SetChildIndex(…, 0) calls each bring
        /// a control to the front, so the last one moved ends up topmost.
        /// </summary>
        private void InitializeComponent() {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(LibFrmPrnSettingsInput));
            this.gpnlPreferences = new Syncfusion.Windows.Forms.Tools.GradientPanel();
            this.btnBarPreferences = new System.Windows.Forms.Button();
            this.btnPrnSettingsTextMode = new System.Windows.Forms.Button();
            this.btnPrnSettingsGraphMode = new System.Windows.Forms.Button();
            this.lblPrnSettingsTextMode = new System.Windows.Forms.Label();
            this.lblPrnSettingsGraphMode = new System.Windows.Forms.Label();
            this.tbcGraphMode = new System.Windows.Forms.TabControl();
            this.tbpGMPrinter = new System.Windows.Forms.TabPage();
            this.btnRestoreDefaultSettings = new System.Windows.Forms.Button();
            this.lneCurrentPrinter = new System.Windows.Forms.Label();
            this.chkDisplayPrinterDialog = new System.Windows.Forms.CheckBox();
            this.cmbPrintQuality = new System.Windows.Forms.ComboBox();
            this.lblPrintQuality = new System.Windows.Forms.Label();
            this.chkSpecifyPrintQuality = new System.Windows.Forms.CheckBox();
            this.lblSubTitGraphMode1 = new System.Windows.Forms.Label();
            this.tbpGMGeneralMargins = new System.Windows.Forms.TabPage();
            this.lblInfoAdicional = new System.Windows.Forms.Label();
            this.nudBottomMargin = new System.Windows.Forms.NumericUpDown();
            this.nudRightMargin = new System.Windows.Forms.NumericUpDown();
            this.nudTopMargin = new System.Windows.Forms.NumericUpDown();
            this.nudLeftMargin = new System.Windows.Forms.NumericUpDown();
            this.lblBottomMargin = new System.Windows.Forms.Label();
            this.lblRightMargin = new System.Windows.Forms.Label();
            this.lblTopMargin = new System.Windows.Forms.Label();
            this.lblLeftMargin = new System.Windows.Forms.Label();
            this.lblSubTitGraphMode4 = new System.Windows.Forms.Label();
            this.lblInfoGeneralMargins = new System.Windows.Forms.Label();
            this.tbpGMAdvancedSettings = new System.Windows.Forms.TabPage();
            this.chkShowSqlInViewer = new System.Windows.Forms.CheckBox();
            this.chkShowReportOnlyInViewer = new System.Windows.Forms.CheckBox();
            this.lblInfoAdvancedSettings = new System.Windows.Forms.Label();
            this.lblSubTitGraphMode3 = new System.Windows.Forms.Label();
            this.chkShowTraceOfReports = new System.Windows.Forms.CheckBox();
            this.tbpGMReport = new System.Windows.Forms.TabPage();
            this.lblSubTitGraphMode2 = new System.Windows.Forms.Label();
            this.chkPrintPageNumber = new System.Windows.Forms.CheckBox();
            this.chkPrintEmitDate = new System.Windows.Forms.CheckBox();
            this.tbpGMSpecialMargins = new System.Windows.Forms.TabPage();
            this.lblInfoSpecialMargins = new System.Windows.Forms.Label();
            this.btnSearchReport = new System.Windows.Forms.Button();
            this.txtReportName = new System.Windows.Forms.TextBox();
            this.lblReportName = new System.Windows.Forms.Label();
            this.lblSubTitGraphMode5 = new System.Windows.Forms.Label();
            this.gpnlHeaderText = new Syncfusion.Windows.Forms.Tools.GradientPanel();
            this.lblTitHeaderPreferencesChoice = new System.Windows.Forms.Label();
            this.lblTbcBgCover = new System.Windows.Forms.Label();
            this.tbcTextMode = new System.Windows.Forms.TabControl();
            this.tbpTMChoosePrinter = new System.Windows.Forms.TabPage();
            this.lneAppliesForPrinters = new System.Windows.Forms.Label();
            this.lblApplyForPrinters = new System.Windows.Forms.Label();
            this.lblInfoChoosePrinter = new System.Windows.Forms.Label();
            this.lblSubTitTextMode1 = new System.Windows.Forms.Label();
            this.cmbInstalledPrinters = new System.Windows.Forms.ComboBox();
            this.txtPrinterModel = new System.Windows.Forms.TextBox();
            this.lblPrinterModel = new System.Windows.Forms.Label();
            this.lblPrinterName = new System.Windows.Forms.Label();
            this.tbpTMViewCurrentPrinter = new System.Windows.Forms.TabPage();
            this.btnTMPrintTestPage = new System.Windows.Forms.Button();
            this.btnTMPrintRules = new System.Windows.Forms.Button();
            this.lblPrinterEscCodeSequence = new System.Windows.Forms.Label();
            this.gcuPrinterEscCodeSequence = new Syncfusion.Windows.Forms.Grid.GridControl();
            this.lneCurrentPrinterModel = new System.Windows.Forms.Label();
            this.lblCurrentPrinterModel = new System.Windows.Forms.Label();
            this.lblAppliesFor = new System.Windows.Forms.Label();
            this.txtAppliesFor = new System.Windows.Forms.TextBox();
            this.lblSubTitTextMode2 = new System.Windows.Forms.Label();
            this.tbpTMPrinterModel = new System.Windows.Forms.TabPage();
            this.lblInfoPrinterModels = new System.Windows.Forms.Label();
            this.gpnlPrinterModelActions = new Syncfusion.Windows.Forms.Tools.GradientPanel();
            this.btnTMPrinterModelAddMissing = new System.Windows.Forms.Button();
            this.btnTMPrinterModelConsultar = new System.Windows.Forms.Button();
            this.btnTMPrinterModelModificar = new System.Windows.Forms.Button();
            this.btnTMPrinterModelInsertar = new System.Windows.Forms.Button();
            this.btnTMPrinterModelInstalar = new System.Windows.Forms.Button();
            this.btnTMPrinterModelEliminar = new System.Windows.Forms.Button();
            this.lblSubTitTextMode3 = new System.Windows.Forms.Label();
            this.tbpTMAdditionalInfo = new System.Windows.Forms.TabPage();
            this.btnTMPrintTips = new System.Windows.Forms.Button();
            this.lstAvailableIds = new System.Windows.Forms.ListBox();
            this.lblSubTitTextMode4 = new System.Windows.Forms.Label();
            this.lneMachineName = new System.Windows.Forms.Label();
            this.lblMachineName = new System.Windows.Forms.Label();
            this.gpnlPreferences.SuspendLayout();
            this.tbcGraphMode.SuspendLayout();
            this.tbpGMPrinter.SuspendLayout();
            this.tbpGMGeneralMargins.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudBottomMargin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRightMargin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTopMargin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLeftMargin)).BeginInit();
            this.tbpGMAdvancedSettings.SuspendLayout();
            this.tbpGMReport.SuspendLayout();
            this.tbpGMSpecialMargins.SuspendLayout();
            this.gpnlHeaderText.SuspendLayout();
            this.tbcTextMode.SuspendLayout();
            this.tbpTMChoosePrinter.SuspendLayout();
            this.tbpTMViewCurrentPrinter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcuPrinterEscCodeSequence)).BeginInit();
            this.tbpTMPrinterModel.SuspendLayout();
            this.gpnlPrinterModelActions.SuspendLayout();
            this.tbpTMAdditionalInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnPrevious
            // 
            this.btnPrevious.Location = new System.Drawing.Point( 368, 304 );
            this.btnPrevious.Name = "btnPrevious";
            this.btnPrevious.TabIndex = 7;
            // 
            // btnNext
            // 
            this.btnNext.Location = new System.Drawing.Point( 480, 304 );
            this.btnNext.Name = "btnNext";
            this.btnNext.TabIndex = 8;
            // 
            // btnStore
            // 
            this.btnStore.Location = new System.Drawing.Point( 384, 304 );
            this.btnStore.Name = "btnStore";
            this.btnStore.TabIndex = 6;
            // 
            // btnExit
            // 
            this.btnExit.Location = new System.Drawing.Point( 592, 304 );
            this.btnExit.Name = "btnExit";
            this.btnExit.TabIndex = 9;
            // 
            // txtLastModified
            // 
            this.txtLastModified.Location = new System.Drawing.Point( 168, 312 );
            this.txtLastModified.Name = "txtLastModified";
            // 
            // lblLastModified
            // 
            this.lblLastModified.Location = new System.Drawing.Point( 168, 296 );
            this.lblLastModified.Name = "lblLastModified";
            // 
            // gpnlPreferences
            // 
            this.gpnlPreferences.BackgroundColor = new Syncfusion.Drawing.BrushInfo( ( (Syncfusion.Drawing.PatternStyle)( 13 ) ), System.Drawing.SystemColors.Window, System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 188 ) ) ) ), ( (int)( ( (byte)( 208 ) ) ) ), ( (int)( ( (byte)( 245 ) ) ) ) ) );
            this.gpnlPreferences.Border3DStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
            this.gpnlPreferences.BorderColor = System.Drawing.Color.Black;
            this.gpnlPreferences.Controls.Add( this.btnBarPreferences );
            this.gpnlPreferences.Controls.Add( this.btnPrnSettingsTextMode );
            this.gpnlPreferences.Controls.Add( this.btnPrnSettingsGraphMode );
            this.gpnlPreferences.Controls.Add( this.lblPrnSettingsTextMode );
            this.gpnlPreferences.Controls.Add( this.lblPrnSettingsGraphMode );
            this.gpnlPreferences.Location = new System.Drawing.Point( 0, 0 );
            this.gpnlPreferences.Name = "gpnlPreferences";
            this.gpnlPreferences.Size = new System.Drawing.Size( 112, 344 );
            this.gpnlPreferences.TabIndex = 80;
            // 
            // btnBarPreferences
            // 
            this.btnBarPreferences.Enabled = false;
            this.btnBarPreferences.Location = new System.Drawing.Point( 0, 0 );
            this.btnBarPreferences.Name = "btnBarPreferences";
            this.btnBarPreferences.Size = new System.Drawing.Size( 112, 24 );
            this.btnBarPreferences.TabIndex = 83;
            this.btnBarPreferences.TabStop = false;
            this.btnBarPreferences.Text = "Preferencias";
            // 
            // btnPrnSettingsTextMode
            // 
            this.btnPrnSettingsTextMode.BackColor = System.Drawing.Color.Transparent;
            this.btnPrnSettingsTextMode.Image = ( (System.Drawing.Image)( resources.GetObject( "btnPrnSettingsTextMode.Image" ) ) );
            this.btnPrnSettingsTextMode.Location = new System.Drawing.Point( 24, 48 );
            this.btnPrnSettingsTextMode.Name = "btnPrnSettingsTextMode";
            this.btnPrnSettingsTextMode.Size = new System.Drawing.Size( 56, 48 );
            this.btnPrnSettingsTextMode.TabIndex = 81;
            // 
            // btnPrnSettingsGraphMode
            // 
            this.btnPrnSettingsGraphMode.BackColor = System.Drawing.Color.Transparent;
            this.btnPrnSettingsGraphMode.Image = ( (System.Drawing.Image)( resources.GetObject( "btnPrnSettingsGraphMode.Image" ) ) );
            this.btnPrnSettingsGraphMode.Location = new System.Drawing.Point( 24, 176 );
            this.btnPrnSettingsGraphMode.Name = "btnPrnSettingsGraphMode";
            this.btnPrnSettingsGraphMode.Size = new System.Drawing.Size( 56, 48 );
            this.btnPrnSettingsGraphMode.TabIndex = 82;
            // 
            // lblPrnSettingsTextMode
            // 
            this.lblPrnSettingsTextMode.BackColor = System.Drawing.Color.Transparent;
            this.lblPrnSettingsTextMode.Location = new System.Drawing.Point( 8, 96 );
            this.lblPrnSettingsTextMode.Name = "lblPrnSettingsTextMode";
            this.lblPrnSettingsTextMode.Size = new System.Drawing.Size( 96, 24 );
            this.lblPrnSettingsTextMode.TabIndex = 81;
            this.lblPrnSettingsTextMode.Text = "Impresión Texto (DOS)";
            this.lblPrnSettingsTextMode.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblPrnSettingsGraphMode
            // 
            this.lblPrnSettingsGraphMode.BackColor = System.Drawing.Color.Transparent;
            this.lblPrnSettingsGraphMode.Location = new System.Drawing.Point( 0, 224 );
            this.lblPrnSettingsGraphMode.Name = "lblPrnSettingsGraphMode";
            this.lblPrnSettingsGraphMode.Size = new System.Drawing.Size( 104, 24 );
            this.lblPrnSettingsGraphMode.TabIndex = 82;
            this.lblPrnSettingsGraphMode.Text = "Impresión Gráfica";
            this.lblPrnSettingsGraphMode.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tbcGraphMode
            // 
            this.tbcGraphMode.Controls.Add( this.tbpGMPrinter );
            this.tbcGraphMode.Controls.Add( this.tbpGMAdvancedSettings );
            this.tbcGraphMode.Controls.Add( this.tbpGMReport );
            this.tbcGraphMode.Controls.Add( this.tbpGMGeneralMargins );
            this.tbcGraphMode.Controls.Add( this.tbpGMSpecialMargins );
            this.tbcGraphMode.Location = new System.Drawing.Point( 128, 64 );
            this.tbcGraphMode.Name = "tbcGraphMode";
            this.tbcGraphMode.SelectedIndex = 0;
            this.tbcGraphMode.Size = new System.Drawing.Size( 552, 208 );
            this.tbcGraphMode.TabIndex = 81;
            // 
            // tbpGMPrinter
            // 
            this.tbpGMPrinter.Controls.Add( this.btnRestoreDefaultSettings );
            this.tbpGMPrinter.Controls.Add( this.lneCurrentPrinter );
            this.tbpGMPrinter.Controls.Add( this.chkDisplayPrinterDialog );
            this.tbpGMPrinter.Controls.Add( this.cmbPrintQuality );
            this.tbpGMPrinter.Controls.Add( this.lblPrintQuality );
            this.tbpGMPrinter.Controls.Add( this.chkSpecifyPrintQuality );
            this.tbpGMPrinter.Controls.Add( this.lblSubTitGraphMode1 );
            this.tbpGMPrinter.Location = new System.Drawing.Point( 4, 22 );
            this.tbpGMPrinter.Name = "tbpGMPrinter";
            this.tbpGMPrinter.Size = new System.Drawing.Size( 544, 182 );
            this.tbpGMPrinter.TabIndex = 0;
            this.tbpGMPrinter.Text = "Impresora";
            // 
            // btnRestoreDefaultSettings
            // 
            this.btnRestoreDefaultSettings.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnRestoreDefaultSettings.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRestoreDefaultSettings.Location = new System.Drawing.Point( 448, 144 );
            this.btnRestoreDefaultSettings.Name = "btnRestoreDefaultSettings";
            this.btnRestoreDefaultSettings.Size = new System.Drawing.Size( 80, 24 );
            this.btnRestoreDefaultSettings.TabIndex = 104;
            this.btnRestoreDefaultSettings.Text = "Restablecer";
            // 
            // lneCurrentPrinter
            // 
            this.lneCurrentPrinter.BackColor = System.Drawing.Color.Transparent;
            this.lneCurrentPrinter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lneCurrentPrinter.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.lneCurrentPrinter.ForeColor = System.Drawing.Color.Firebrick;
            this.lneCurrentPrinter.Location = new System.Drawing.Point( 16, 40 );
            this.lneCurrentPrinter.Name = "lneCurrentPrinter";
            this.lneCurrentPrinter.Size = new System.Drawing.Size( 432, 16 );
            this.lneCurrentPrinter.TabIndex = 103;
            this.lneCurrentPrinter.Text = "lneCurrentPrinter";
            this.lneCurrentPrinter.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chkDisplayPrinterDialog
            // 
            this.chkDisplayPrinterDialog.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkDisplayPrinterDialog.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.chkDisplayPrinterDialog.ForeColor = System.Drawing.Color.Navy;
            this.chkDisplayPrinterDialog.Location = new System.Drawing.Point( 16, 120 );
            this.chkDisplayPrinterDialog.Name = "chkDisplayPrinterDialog";
            this.chkDisplayPrinterDialog.Size = new System.Drawing.Size( 200, 20 );
            this.chkDisplayPrinterDialog.TabIndex = 101;
            this.chkDisplayPrinterDialog.Text = "Escoger Impresora al imprimir";
            // 
            // cmbPrintQuality
            // 
            this.cmbPrintQuality.Location = new System.Drawing.Point( 200, 96 );
            this.cmbPrintQuality.Name = "cmbPrintQuality";
            this.cmbPrintQuality.Size = new System.Drawing.Size( 184, 21 );
            this.cmbPrintQuality.TabIndex = 99;
            // 
            // lblPrintQuality
            // 
            this.lblPrintQuality.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.lblPrintQuality.ForeColor = System.Drawing.Color.Navy;
            this.lblPrintQuality.Location = new System.Drawing.Point( 16, 96 );
            this.lblPrintQuality.Name = "lblPrintQuality";
            this.lblPrintQuality.Size = new System.Drawing.Size( 200, 16 );
            this.lblPrintQuality.TabIndex = 102;
            this.lblPrintQuality.Text = "Calidad de Impresión";
            // 
            // chkSpecifyPrintQuality
            // 
            this.chkSpecifyPrintQuality.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkSpecifyPrintQuality.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.chkSpecifyPrintQuality.ForeColor = System.Drawing.Color.Navy;
            this.chkSpecifyPrintQuality.Location = new System.Drawing.Point( 16, 72 );
            this.chkSpecifyPrintQuality.Name = "chkSpecifyPrintQuality";
            this.chkSpecifyPrintQuality.Size = new System.Drawing.Size( 200, 20 );
            this.chkSpecifyPrintQuality.TabIndex = 100;
            this.chkSpecifyPrintQuality.Text = "Especificar Calidad de Impresión";
            // 
            // lblSubTitGraphMode1
            // 
            this.lblSubTitGraphMode1.BackColor = System.Drawing.Color.SteelBlue;
            this.lblSubTitGraphMode1.ForeColor = System.Drawing.Color.White;
            this.lblSubTitGraphMode1.Location = new System.Drawing.Point( 16, 16 );
            this.lblSubTitGraphMode1.Name = "lblSubTitGraphMode1";
            this.lblSubTitGraphMode1.Size = new System.Drawing.Size( 280, 16 );
            this.lblSubTitGraphMode1.TabIndex = 83;
            this.lblSubTitGraphMode1.Text = "   Parámetros de Impresión Gráfica";
            // 
            // tbpGMGeneralMargins
            // 
            this.tbpGMGeneralMargins.Controls.Add( this.lblInfoAdicional );
            this.tbpGMGeneralMargins.Controls.Add( this.nudBottomMargin );
            this.tbpGMGeneralMargins.Controls.Add( this.nudRightMargin );
            this.tbpGMGeneralMargins.Controls.Add( this.nudTopMargin );
            this.tbpGMGeneralMargins.Controls.Add( this.nudLeftMargin );
            this.tbpGMGeneralMargins.Controls.Add( this.lblBottomMargin );
            this.tbpGMGeneralMargins.Controls.Add( this.lblRightMargin );
            this.tbpGMGeneralMargins.Controls.Add( this.lblTopMargin );
            this.tbpGMGeneralMargins.Controls.Add( this.lblLeftMargin );
            this.tbpGMGeneralMargins.Controls.Add( this.lblSubTitGraphMode4 );
            this.tbpGMGeneralMargins.Controls.Add( this.lblInfoGeneralMargins );
            this.tbpGMGeneralMargins.Location = new System.Drawing.Point( 4, 22 );
            this.tbpGMGeneralMargins.Name = "tbpGMGeneralMargins";
            this.tbpGMGeneralMargins.Size = new System.Drawing.Size( 544, 182 );
            this.tbpGMGeneralMargins.TabIndex = 3;
            this.tbpGMGeneralMargins.Text = "Márgenes Generales";
            // 
            // lblInfoAdicional
            // 
            this.lblInfoAdicional.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.lblInfoAdicional.ForeColor = System.Drawing.Color.Sienna;
            this.lblInfoAdicional.Location = new System.Drawing.Point( 16, 160 );
            this.lblInfoAdicional.Name = "lblInfoAdicional";
            this.lblInfoAdicional.Size = new System.Drawing.Size( 312, 16 );
            this.lblInfoAdicional.TabIndex = 96;
            this.lblInfoAdicional.Text = "Todas las medidas están expresadas en pulgadas";
            // 
            // nudBottomMargin
            // 
            this.nudBottomMargin.DecimalPlaces = 3;
            this.nudBottomMargin.Increment = new decimal( new int[] {
            1,
            0,
            0,
            131072} );
            this.nudBottomMargin.Location = new System.Drawing.Point( 120, 112 );
            this.nudBottomMargin.Name = "nudBottomMargin";
            this.nudBottomMargin.Size = new System.Drawing.Size( 80, 20 );
            this.nudBottomMargin.TabIndex = 95;
            this.nudBottomMargin.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // nudRightMargin
            // 
            this.nudRightMargin.DecimalPlaces = 3;
            this.nudRightMargin.Increment = new decimal( new int[] {
            1,
            0,
            0,
            131072} );
            this.nudRightMargin.Location = new System.Drawing.Point( 120, 88 );
            this.nudRightMargin.Name = "nudRightMargin";
            this.nudRightMargin.Size = new System.Drawing.Size( 80, 20 );
            this.nudRightMargin.TabIndex = 93;
            this.nudRightMargin.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // nudTopMargin
            // 
            this.nudTopMargin.DecimalPlaces = 3;
            this.nudTopMargin.Increment = new decimal( new int[] {
            1,
            0,
            0,
            131072} );
            this.nudTopMargin.Location = new System.Drawing.Point( 120, 64 );
            this.nudTopMargin.Name = "nudTopMargin";
            this.nudTopMargin.Size = new System.Drawing.Size( 80, 20 );
            this.nudTopMargin.TabIndex = 91;
            this.nudTopMargin.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // nudLeftMargin
            // 
            this.nudLeftMargin.DecimalPlaces = 3;
            this.nudLeftMargin.Increment = new decimal( new int[] {
            1,
            0,
            0,
            131072} );
            this.nudLeftMargin.Location = new System.Drawing.Point( 120, 40 );
            this.nudLeftMargin.Name = "nudLeftMargin";
            this.nudLeftMargin.Size = new System.Drawing.Size( 80, 20 );
            this.nudLeftMargin.TabIndex = 89;
            this.nudLeftMargin.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblBottomMargin
            // 
            this.lblBottomMargin.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.lblBottomMargin.ForeColor = System.Drawing.Color.Navy;
            this.lblBottomMargin.Location = new System.Drawing.Point( 48, 112 );
            this.lblBottomMargin.Name = "lblBottomMargin";
            this.lblBottomMargin.Size = new System.Drawing.Size( 56, 16 );
            this.lblBottomMargin.TabIndex = 94;
            this.lblBottomMargin.Text = "Inferior";
            // 
            // lblRightMargin
            // 
            this.lblRightMargin.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.lblRightMargin.ForeColor = System.Drawing.Color.Navy;
            this.lblRightMargin.Location = new System.Drawing.Point( 48, 88 );
            this.lblRightMargin.Name = "lblRightMargin";
            this.lblRightMargin.Size = new System.Drawing.Size( 56, 16 );
            this.lblRightMargin.TabIndex = 92;
            this.lblRightMargin.Text = "Derecho";
            // 
            // lblTopMargin
            // 
            this.lblTopMargin.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.lblTopMargin.ForeColor = System.Drawing.Color.Navy;
            this.lblTopMargin.Location = new System.Drawing.Point( 48, 64 );
            this.lblTopMargin.Name = "lblTopMargin";
            this.lblTopMargin.Size = new System.Drawing.Size( 56, 16 );
            this.lblTopMargin.TabIndex = 90;
            this.lblTopMargin.Text = "Superior";
            // 
            // lblLeftMargin
            // 
            this.lblLeftMargin.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.lblLeftMargin.ForeColor = System.Drawing.Color.Navy;
            this.lblLeftMargin.Location = new System.Drawing.Point( 48, 40 );
            this.lblLeftMargin.Name = "lblLeftMargin";
            this.lblLeftMargin.Size = new System.Drawing.Size( 56, 16 );
            this.lblLeftMargin.TabIndex = 88;
            this.lblLeftMargin.Text = "Izquierdo";
            // 
            // lblSubTitGraphMode4
            // 
            this.lblSubTitGraphMode4.BackColor = System.Drawing.Color.SteelBlue;
            this.lblSubTitGraphMode4.ForeColor = System.Drawing.Color.White;
            this.lblSubTitGraphMode4.Location = new System.Drawing.Point( 16, 16 );
            this.lblSubTitGraphMode4.Name = "lblSubTitGraphMode4";
            this.lblSubTitGraphMode4.Size = new System.Drawing.Size( 280, 16 );
            this.lblSubTitGraphMode4.TabIndex = 84;
            this.lblSubTitGraphMode4.Text = "   Márgenes Generales a usar en este Equipo";
            // 
            // lblInfoGeneralMargins
            // 
            this.lblInfoGeneralMargins.BackColor = System.Drawing.Color.Transparent;
            this.lblInfoGeneralMargins.ForeColor = System.Drawing.Color.Maroon;
            this.lblInfoGeneralMargins.Location = new System.Drawing.Point( 224, 40 );
            this.lblInfoGeneralMargins.Name = "lblInfoGeneralMargins";
            this.lblInfoGeneralMargins.Size = new System.Drawing.Size( 304, 88 );
            this.lblInfoGeneralMargins.TabIndex = 97;
            this.lblInfoGeneralMargins.Text = "lblInfoGeneralMargins";
            // 
            // tbpGMAdvancedSettings
            // 
            this.tbpGMAdvancedSettings.Controls.Add( this.chkShowSqlInViewer );
            this.tbpGMAdvancedSettings.Controls.Add( this.chkShowReportOnlyInViewer );
            this.tbpGMAdvancedSettings.Controls.Add( this.lblInfoAdvancedSettings );
            this.tbpGMAdvancedSettings.Controls.Add( this.lblSubTitGraphMode3 );
            this.tbpGMAdvancedSettings.Controls.Add( this.chkShowTraceOfReports );
            this.tbpGMAdvancedSettings.Location = new System.Drawing.Point( 4, 22 );
            this.tbpGMAdvancedSettings.Name = "tbpGMAdvancedSettings";
            this.tbpGMAdvancedSettings.Size = new System.Drawing.Size( 544, 182 );
            this.tbpGMAdvancedSettings.TabIndex = 2;
            this.tbpGMAdvancedSettings.Text = "Opciones Avanzadas";
            // 
            // chkShowSqlInViewer
            // 
            this.chkShowSqlInViewer.ForeColor = System.Drawing.Color.Navy;
            this.chkShowSqlInViewer.Location = new System.Drawing.Point( 16, 88 );
            this.chkShowSqlInViewer.Name = "chkShowSqlInViewer";
            this.chkShowSqlInViewer.Size = new System.Drawing.Size( 224, 16 );
            this.chkShowSqlInViewer.TabIndex = 3;
            this.chkShowSqlInViewer.TabStop = false;
            this.chkShowSqlInViewer.Text = "Mostrar SQL en el Reporte";
            // 
            // chkShowReportOnlyInViewer
            // 
            this.chkShowReportOnlyInViewer.ForeColor = System.Drawing.Color.Navy;
            this.chkShowReportOnlyInViewer.Location = new System.Drawing.Point( 16, 64 );
            this.chkShowReportOnlyInViewer.Name = "chkShowReportOnlyInViewer";
            this.chkShowReportOnlyInViewer.Size = new System.Drawing.Size( 224, 16 );
            this.chkShowReportOnlyInViewer.TabIndex = 2;
            this.chkShowReportOnlyInViewer.TabStop = false;
            this.chkShowReportOnlyInViewer.Text = "Mostrar Reportes siempre por Pantalla";
            // 
            // lblInfoAdvancedSettings
            // 
            this.lblInfoAdvancedSettings.BackColor = System.Drawing.Color.Transparent;
            this.lblInfoAdvancedSettings.ForeColor = System.Drawing.Color.Maroon;
            this.lblInfoAdvancedSettings.Location = new System.Drawing.Point( 248, 40 );
            this.lblInfoAdvancedSettings.Name = "lblInfoAdvancedSettings";
            this.lblInfoAdvancedSettings.Size = new System.Drawing.Size( 288, 88 );
            this.lblInfoAdvancedSettings.TabIndex = 4;
            this.lblInfoAdvancedSettings.Text = "lblInfoAdvancedSettings";
            // 
            // lblSubTitGraphMode3
            // 
            this.lblSubTitGraphMode3.BackColor = System.Drawing.Color.SteelBlue;
            this.lblSubTitGraphMode3.ForeColor = System.Drawing.Color.White;
            this.lblSubTitGraphMode3.Location = new System.Drawing.Point( 16, 16 );
            this.lblSubTitGraphMode3.Name = "lblSubTitGraphMode3";
            this.lblSubTitGraphMode3.Size = new System.Drawing.Size( 280, 16 );
            this.lblSubTitGraphMode3.TabIndex = 0;
            this.lblSubTitGraphMode3.Text = "   Parámetros de Sesión";
            // 
            // chkShowTraceOfReports
            // 
            this.chkShowTraceOfReports.ForeColor = System.Drawing.Color.Navy;
            this.chkShowTraceOfReports.Location = new System.Drawing.Point( 16, 40 );
            this.chkShowTraceOfReports.Name = "chkShowTraceOfReports";
            this.chkShowTraceOfReports.Size = new System.Drawing.Size( 160, 16 );
            this.chkShowTraceOfReports.TabIndex = 1;
            this.chkShowTraceOfReports.TabStop = false;
            this.chkShowTraceOfReports.Text = "Mostrar Traza de Reportes";
            // 
            // tbpGMReport
            // 
            this.tbpGMReport.Controls.Add( this.lblSubTitGraphMode2 );
            this.tbpGMReport.Controls.Add( this.chkPrintPageNumber );
            this.tbpGMReport.Controls.Add( this.chkPrintEmitDate );
            this.tbpGMReport.Location = new System.Drawing.Point( 4, 22 );
            this.tbpGMReport.Name = "tbpGMReport";
            this.tbpGMReport.Size = new System.Drawing.Size( 544, 182 );
            this.tbpGMReport.TabIndex = 1;
            this.tbpGMReport.Text = "Reportes";
            // 
            // lblSubTitGraphMode2
            // 
            this.lblSubTitGraphMode2.BackColor = System.Drawing.Color.SteelBlue;
            this.lblSubTitGraphMode2.ForeColor = System.Drawing.Color.White;
            this.lblSubTitGraphMode2.Location = new System.Drawing.Point( 16, 16 );
            this.lblSubTitGraphMode2.Name = "lblSubTitGraphMode2";
            this.lblSubTitGraphMode2.Size = new System.Drawing.Size( 280, 16 );
            this.lblSubTitGraphMode2.TabIndex = 84;
            this.lblSubTitGraphMode2.Text = "   Parámetros de Encabezados de los Reportes";
            // 
            // chkPrintPageNumber
            // 
            this.chkPrintPageNumber.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkPrintPageNumber.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.chkPrintPageNumber.ForeColor = System.Drawing.Color.Navy;
            this.chkPrintPageNumber.Location = new System.Drawing.Point( 16, 64 );
            this.chkPrintPageNumber.Name = "chkPrintPageNumber";
            this.chkPrintPageNumber.Size = new System.Drawing.Size( 216, 20 );
            this.chkPrintPageNumber.TabIndex = 11;
            this.chkPrintPageNumber.Text = "Imprimir Nro de Página";
            // 
            // chkPrintEmitDate
            // 
            this.chkPrintEmitDate.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkPrintEmitDate.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.chkPrintEmitDate.ForeColor = System.Drawing.Color.Navy;
            this.chkPrintEmitDate.Location = new System.Drawing.Point( 16, 40 );
            this.chkPrintEmitDate.Name = "chkPrintEmitDate";
            this.chkPrintEmitDate.Size = new System.Drawing.Size( 216, 20 );
            this.chkPrintEmitDate.TabIndex = 10;
            this.chkPrintEmitDate.Text = "Imprimir Fecha de Emisión";
            // 
            // tbpGMSpecialMargins
            // 
            this.tbpGMSpecialMargins.Controls.Add( this.lblInfoSpecialMargins );
            this.tbpGMSpecialMargins.Controls.Add( this.btnSearchReport );
            this.tbpGMSpecialMargins.Controls.Add( this.txtReportName );
            this.tbpGMSpecialMargins.Controls.Add( this.lblReportName );
            this.tbpGMSpecialMargins.Controls.Add( this.lblSubTitGraphMode5 );
            this.tbpGMSpecialMargins.Location = new System.Drawing.Point( 4, 22 );
            this.tbpGMSpecialMargins.Name = "tbpGMSpecialMargins";
            this.tbpGMSpecialMargins.Size = new System.Drawing.Size( 544, 182 );
            this.tbpGMSpecialMargins.TabIndex = 4;
            this.tbpGMSpecialMargins.Text = "Márgenes Especiales";
            // 
            // lblInfoSpecialMargins
            // 
            this.lblInfoSpecialMargins.BackColor = System.Drawing.Color.Transparent;
            this.lblInfoSpecialMargins.ForeColor = System.Drawing.Color.Maroon;
            this.lblInfoSpecialMargins.Location = new System.Drawing.Point( 24, 80 );
            this.lblInfoSpecialMargins.Name = "lblInfoSpecialMargins";
            this.lblInfoSpecialMargins.Size = new System.Drawing.Size( 440, 88 );
            this.lblInfoSpecialMargins.TabIndex = 98;
            this.lblInfoSpecialMargins.Text = "lblInfoGeneralMargins";
            // 
            // btnSearchReport
            // 
            this.btnSearchReport.Location = new System.Drawing.Point( 472, 44 );
            this.btnSearchReport.Name = "btnSearchReport";
            this.btnSearchReport.Size = new System.Drawing.Size( 64, 24 );
            this.btnSearchReport.TabIndex = 88;
            this.btnSearchReport.Text = "Buscar";
            // 
            // txtReportName
            // 
            this.txtReportName.Location = new System.Drawing.Point( 152, 46 );
            this.txtReportName.Name = "txtReportName";
            this.txtReportName.Size = new System.Drawing.Size( 312, 20 );
            this.txtReportName.TabIndex = 87;
            this.txtReportName.Text = "txtReportName";
            // 
            // lblReportName
            // 
            this.lblReportName.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.lblReportName.ForeColor = System.Drawing.Color.Navy;
            this.lblReportName.Location = new System.Drawing.Point( 24, 48 );
            this.lblReportName.Name = "lblReportName";
            this.lblReportName.Size = new System.Drawing.Size( 128, 16 );
            this.lblReportName.TabIndex = 86;
            this.lblReportName.Text = "Nombre del Reporte";
            // 
            // lblSubTitGraphMode5
            // 
            this.lblSubTitGraphMode5.BackColor = System.Drawing.Color.SteelBlue;
            this.lblSubTitGraphMode5.ForeColor = System.Drawing.Color.White;
            this.lblSubTitGraphMode5.Location = new System.Drawing.Point( 16, 16 );
            this.lblSubTitGraphMode5.Name = "lblSubTitGraphMode5";
            this.lblSubTitGraphMode5.Size = new System.Drawing.Size( 280, 16 );
            this.lblSubTitGraphMode5.TabIndex = 85;
            this.lblSubTitGraphMode5.Text = "   Márgenes Especiales Aplicables a los Reportes";
            // 
            // gpnlHeaderText
            // 
            this.gpnlHeaderText.BackgroundColor = new Syncfusion.Drawing.BrushInfo( ( (Syncfusion.Drawing.PatternStyle)( 13 ) ), System.Drawing.SystemColors.Window, System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 188 ) ) ) ), ( (int)( ( (byte)( 208 ) ) ) ), ( (int)( ( (byte)( 245 ) ) ) ) ) );
            this.gpnlHeaderText.Border3DStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
            this.gpnlHeaderText.BorderColor = System.Drawing.Color.Black;
            this.gpnlHeaderText.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.gpnlHeaderText.Controls.Add( this.lblTitHeaderPreferencesChoice );
            this.gpnlHeaderText.Location = new System.Drawing.Point( 120, 0 );
            this.gpnlHeaderText.Name = "gpnlHeaderText";
            this.gpnlHeaderText.Size = new System.Drawing.Size( 568, 24 );
            this.gpnlHeaderText.TabIndex = 82;
            // 
            // lblTitHeaderPreferencesChoice
            // 
            this.lblTitHeaderPreferencesChoice.BackColor = System.Drawing.Color.Transparent;
            this.lblTitHeaderPreferencesChoice.Font = new System.Drawing.Font( "Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.lblTitHeaderPreferencesChoice.Location = new System.Drawing.Point( 8, 4 );
            this.lblTitHeaderPreferencesChoice.Name = "lblTitHeaderPreferencesChoice";
            this.lblTitHeaderPreferencesChoice.Size = new System.Drawing.Size( 552, 16 );
            this.lblTitHeaderPreferencesChoice.TabIndex = 0;
            this.lblTitHeaderPreferencesChoice.Text = "lblTitHeaderPreferencesChoice";
            this.lblTitHeaderPreferencesChoice.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblTbcBgCover
            // 
            this.lblTbcBgCover.Location = new System.Drawing.Point( 576, 56 );
            this.lblTbcBgCover.Name = "lblTbcBgCover";
            this.lblTbcBgCover.Size = new System.Drawing.Size( 216, 24 );
            this.lblTbcBgCover.TabIndex = 84;
            // 
            // tbcTextMode
            // 
            this.tbcTextMode.Controls.Add( this.tbpTMChoosePrinter );
            this.tbcTextMode.Controls.Add( this.tbpTMViewCurrentPrinter );
            this.tbcTextMode.Controls.Add( this.tbpTMPrinterModel );
            this.tbcTextMode.Controls.Add( this.tbpTMAdditionalInfo );
            this.tbcTextMode.Location = new System.Drawing.Point( 128, 56 );
            this.tbcTextMode.Name = "tbcTextMode";
            this.tbcTextMode.SelectedIndex = 0;
            this.tbcTextMode.Size = new System.Drawing.Size( 552, 232 );
            this.tbcTextMode.TabIndex = 85;
            // 
            // tbpTMChoosePrinter
            // 
            this.tbpTMChoosePrinter.BackColor = System.Drawing.SystemColors.Control;
            this.tbpTMChoosePrinter.Controls.Add( this.lneAppliesForPrinters );
            this.tbpTMChoosePrinter.Controls.Add( this.lblApplyForPrinters );
            this.tbpTMChoosePrinter.Controls.Add( this.lblInfoChoosePrinter );
            this.tbpTMChoosePrinter.Controls.Add( this.lblSubTitTextMode1 );
            this.tbpTMChoosePrinter.Controls.Add( this.cmbInstalledPrinters );
            this.tbpTMChoosePrinter.Controls.Add( this.txtPrinterModel );
            this.tbpTMChoosePrinter.Controls.Add( this.lblPrinterModel );
            this.tbpTMChoosePrinter.Controls.Add( this.lblPrinterName );
            this.tbpTMChoosePrinter.Location = new System.Drawing.Point( 4, 22 );
            this.tbpTMChoosePrinter.Name = "tbpTMChoosePrinter";
            this.tbpTMChoosePrinter.Size = new System.Drawing.Size( 544, 206 );
            this.tbpTMChoosePrinter.TabIndex = 0;
            this.tbpTMChoosePrinter.Text = "Escoger Impresora";
            // 
            // lneAppliesForPrinters
            // 
            this.lneAppliesForPrinters.ForeColor = System.Drawing.Color.DarkGoldenrod;
            this.lneAppliesForPrinters.Location = new System.Drawing.Point( 152, 104 );
            this.lneAppliesForPrinters.Name = "lneAppliesForPrinters";
            this.lneAppliesForPrinters.Size = new System.Drawing.Size( 384, 40 );
            this.lneAppliesForPrinters.TabIndex = 101;
            this.lneAppliesForPrinters.Text = "lneAppliesForPrinters";
            // 
            // lblApplyForPrinters
            // 
            this.lblApplyForPrinters.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.lblApplyForPrinters.ForeColor = System.Drawing.Color.Navy;
            this.lblApplyForPrinters.Location = new System.Drawing.Point( 16, 104 );
            this.lblApplyForPrinters.Name = "lblApplyForPrinters";
            this.lblApplyForPrinters.Size = new System.Drawing.Size( 128, 32 );
            this.lblApplyForPrinters.TabIndex = 100;
            this.lblApplyForPrinters.Text = "Aplica para las impresoras:";
            // 
            // lblInfoChoosePrinter
            // 
            this.lblInfoChoosePrinter.BackColor = System.Drawing.Color.Transparent;
            this.lblInfoChoosePrinter.ForeColor = System.Drawing.Color.Maroon;
            this.lblInfoChoosePrinter.Location = new System.Drawing.Point( 16, 152 );
            this.lblInfoChoosePrinter.Name = "lblInfoChoosePrinter";
            this.lblInfoChoosePrinter.Size = new System.Drawing.Size( 520, 48 );
            this.lblInfoChoosePrinter.TabIndex = 99;
            this.lblInfoChoosePrinter.Text = "lblInfoChoosePrinter";
            // 
            // lblSubTitTextMode1
            // 
            this.lblSubTitTextMode1.BackColor = System.Drawing.Color.DarkGreen;
            this.lblSubTitTextMode1.ForeColor = System.Drawing.Color.White;
            this.lblSubTitTextMode1.Location = new System.Drawing.Point( 16, 16 );
            this.lblSubTitTextMode1.Name = "lblSubTitTextMode1";
            this.lblSubTitTextMode1.Size = new System.Drawing.Size( 280, 16 );
            this.lblSubTitTextMode1.TabIndex = 84;
            this.lblSubTitTextMode1.Text = "   Cambiar de Impresora Actual";
            // 
            // cmbInstalledPrinters
            // 
            this.cmbInstalledPrinters.Location = new System.Drawing.Point( 152, 48 );
            this.cmbInstalledPrinters.Name = "cmbInstalledPrinters";
            this.cmbInstalledPrinters.Size = new System.Drawing.Size( 376, 21 );
            this.cmbInstalledPrinters.TabIndex = 14;
            this.cmbInstalledPrinters.Text = "cmbInstalledPrinters";
            // 
            // txtPrinterModel
            // 
            this.txtPrinterModel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtPrinterModel.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.txtPrinterModel.Location = new System.Drawing.Point( 152, 80 );
            this.txtPrinterModel.MaxLength = 30;
            this.txtPrinterModel.Name = "txtPrinterModel";
            this.txtPrinterModel.Size = new System.Drawing.Size( 184, 20 );
            this.txtPrinterModel.TabIndex = 15;
            this.txtPrinterModel.Text = "";
            // 
            // lblPrinterModel
            // 
            this.lblPrinterModel.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.lblPrinterModel.ForeColor = System.Drawing.Color.Navy;
            this.lblPrinterModel.Location = new System.Drawing.Point( 16, 80 );
            this.lblPrinterModel.Name = "lblPrinterModel";
            this.lblPrinterModel.Size = new System.Drawing.Size( 128, 16 );
            this.lblPrinterModel.TabIndex = 18;
            this.lblPrinterModel.Text = "Modelo de Impresora";
            // 
            // lblPrinterName
            // 
            this.lblPrinterName.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.lblPrinterName.ForeColor = System.Drawing.Color.Navy;
            this.lblPrinterName.Location = new System.Drawing.Point( 16, 48 );
            this.lblPrinterName.Name = "lblPrinterName";
            this.lblPrinterName.Size = new System.Drawing.Size( 128, 16 );
            this.lblPrinterName.TabIndex = 17;
            this.lblPrinterName.Text = "Nombre de la Impresora";
            // 
            // tbpTMViewCurrentPrinter
            // 
            this.tbpTMViewCurrentPrinter.BackColor = System.Drawing.SystemColors.Control;
            this.tbpTMViewCurrentPrinter.Controls.Add( this.btnTMPrintTestPage );
            this.tbpTMViewCurrentPrinter.Controls.Add( this.btnTMPrintRules );
            this.tbpTMViewCurrentPrinter.Controls.Add( this.lblPrinterEscCodeSequence );
            this.tbpTMViewCurrentPrinter.Controls.Add( this.gcuPrinterEscCodeSequence );
            this.tbpTMViewCurrentPrinter.Controls.Add( this.lneCurrentPrinterModel );
            this.tbpTMViewCurrentPrinter.Controls.Add( this.lblCurrentPrinterModel );
            this.tbpTMViewCurrentPrinter.Controls.Add( this.lblAppliesFor );
            this.tbpTMViewCurrentPrinter.Controls.Add( this.txtAppliesFor );
            this.tbpTMViewCurrentPrinter.Controls.Add( this.lblSubTitTextMode2 );
            this.tbpTMViewCurrentPrinter.Location = new System.Drawing.Point( 4, 22 );
            this.tbpTMViewCurrentPrinter.Name = "tbpTMViewCurrentPrinter";
            this.tbpTMViewCurrentPrinter.Size = new System.Drawing.Size( 544, 206 );
            this.tbpTMViewCurrentPrinter.TabIndex = 1;
            this.tbpTMViewCurrentPrinter.Text = "Ver Impresora Actual";
            // 
            // btnTMPrintTestPage
            // 
            this.btnTMPrintTestPage.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnTMPrintTestPage.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnTMPrintTestPage.Location = new System.Drawing.Point( 424, 136 );
            this.btnTMPrintTestPage.Name = "btnTMPrintTestPage";
            this.btnTMPrintTestPage.Size = new System.Drawing.Size( 112, 24 );
            this.btnTMPrintTestPage.TabIndex = 93;
            this.btnTMPrintTestPage.Text = "Imprimir Prueba";
            this.ttpInfo.SetToolTip( this.btnTMPrintTestPage, "Imprimir Págian de Prueba" );
            // 
            // btnTMPrintRules
            // 
            this.btnTMPrintRules.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnTMPrintRules.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnTMPrintRules.Location = new System.Drawing.Point( 424, 168 );
            this.btnTMPrintRules.Name = "btnTMPrintRules";
            this.btnTMPrintRules.Size = new System.Drawing.Size( 112, 24 );
            this.btnTMPrintRules.TabIndex = 92;
            this.btnTMPrintRules.Text = "Imprimir Reglas";
            // 
            // lblPrinterEscCodeSequence
            // 
            this.lblPrinterEscCodeSequence.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.lblPrinterEscCodeSequence.ForeColor = System.Drawing.Color.Navy;
            this.lblPrinterEscCodeSequence.Location = new System.Drawing.Point( 16, 96 );
            this.lblPrinterEscCodeSequence.Name = "lblPrinterEscCodeSequence";
            this.lblPrinterEscCodeSequence.Size = new System.Drawing.Size( 144, 16 );
            this.lblPrinterEscCodeSequence.TabIndex = 91;
            this.lblPrinterEscCodeSequence.Text = "Códigos de Impresión";
            // 
            // gcuPrinterEscCodeSequence
            // 
            this.gcuPrinterEscCodeSequence.ColWidthEntries.AddRange( new Syncfusion.Windows.Forms.Grid.GridColWidth[] {
            new Syncfusion.Windows.Forms.Grid.GridColWidth(0, 35)} );
            this.gcuPrinterEscCodeSequence.Location = new System.Drawing.Point( 16, 112 );
            this.gcuPrinterEscCodeSequence.Name = "gcuPrinterEscCodeSequence";
            this.gcuPrinterEscCodeSequence.SmartSizeBox = false;
            this.gcuPrinterEscCodeSequence.Size = new System.Drawing.Size( 376, 88 );
            this.gcuPrinterEscCodeSequence.TabIndex = 90;
            this.gcuPrinterEscCodeSequence.Text = "gcuPrinterEscCodeSequence";
            // 
            // lneCurrentPrinterModel
            // 
            this.lneCurrentPrinterModel.ForeColor = System.Drawing.Color.DarkGoldenrod;
            this.lneCurrentPrinterModel.Location = new System.Drawing.Point( 160, 40 );
            this.lneCurrentPrinterModel.Name = "lneCurrentPrinterModel";
            this.lneCurrentPrinterModel.Size = new System.Drawing.Size( 376, 16 );
            this.lneCurrentPrinterModel.TabIndex = 89;
            this.lneCurrentPrinterModel.Text = "lneCurrentPrinterModel";
            // 
            // lblCurrentPrinterModel
            // 
            this.lblCurrentPrinterModel.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.lblCurrentPrinterModel.ForeColor = System.Drawing.Color.Navy;
            this.lblCurrentPrinterModel.Location = new System.Drawing.Point( 16, 40 );
            this.lblCurrentPrinterModel.Name = "lblCurrentPrinterModel";
            this.lblCurrentPrinterModel.Size = new System.Drawing.Size( 128, 16 );
            this.lblCurrentPrinterModel.TabIndex = 88;
            this.lblCurrentPrinterModel.Text = "Modelo de Impresora";
            // 
            // lblAppliesFor
            // 
            this.lblAppliesFor.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.lblAppliesFor.ForeColor = System.Drawing.Color.Navy;
            this.lblAppliesFor.Location = new System.Drawing.Point( 16, 64 );
            this.lblAppliesFor.Name = "lblAppliesFor";
            this.lblAppliesFor.Size = new System.Drawing.Size( 144, 24 );
            this.lblAppliesFor.TabIndex = 87;
            this.lblAppliesFor.Text = "Aplica para las impresoras";
            // 
            // txtAppliesFor
            // 
            this.txtAppliesFor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtAppliesFor.Location = new System.Drawing.Point( 160, 64 );
            this.txtAppliesFor.Multiline = true;
            this.txtAppliesFor.Name = "txtAppliesFor";
            this.txtAppliesFor.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtAppliesFor.Size = new System.Drawing.Size( 376, 32 );
            this.txtAppliesFor.TabIndex = 86;
            this.txtAppliesFor.Text = "txtAppliesFor";
            // 
            // lblSubTitTextMode2
            // 
            this.lblSubTitTextMode2.BackColor = System.Drawing.Color.DarkGreen;
            this.lblSubTitTextMode2.ForeColor = System.Drawing.Color.White;
            this.lblSubTitTextMode2.Location = new System.Drawing.Point( 16, 16 );
            this.lblSubTitTextMode2.Name = "lblSubTitTextMode2";
            this.lblSubTitTextMode2.Size = new System.Drawing.Size( 280, 16 );
            this.lblSubTitTextMode2.TabIndex = 85;
            this.lblSubTitTextMode2.Text = "   Información de la Impresora Actual";
            // 
            // tbpTMPrinterModel
            // 
            this.tbpTMPrinterModel.BackColor = System.Drawing.SystemColors.Control;
            this.tbpTMPrinterModel.Controls.Add( this.lblInfoPrinterModels );
            this.tbpTMPrinterModel.Controls.Add( this.gpnlPrinterModelActions );
            this.tbpTMPrinterModel.Controls.Add( this.lblSubTitTextMode3 );
            this.tbpTMPrinterModel.Location = new System.Drawing.Point( 4, 22 );
            this.tbpTMPrinterModel.Name = "tbpTMPrinterModel";
            this.tbpTMPrinterModel.Size = new System.Drawing.Size( 544, 206 );
            this.tbpTMPrinterModel.TabIndex = 2;
            this.tbpTMPrinterModel.Text = "Modelos de Impresoras";
            // 
            // lblInfoPrinterModels
            // 
            this.lblInfoPrinterModels.BackColor = System.Drawing.Color.Transparent;
            this.lblInfoPrinterModels.ForeColor = System.Drawing.Color.Maroon;
            this.lblInfoPrinterModels.Location = new System.Drawing.Point( 16, 48 );
            this.lblInfoPrinterModels.Name = "lblInfoPrinterModels";
            this.lblInfoPrinterModels.Size = new System.Drawing.Size( 376, 144 );
            this.lblInfoPrinterModels.TabIndex = 100;
            this.lblInfoPrinterModels.Text = "lblInfoPrinterModels";
            // 
            // gpnlPrinterModelActions
            // 
            this.gpnlPrinterModelActions.BackgroundColor = new Syncfusion.Drawing.BrushInfo( ( (Syncfusion.Drawing.PatternStyle)( 13 ) ), System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 188 ) ) ) ), ( (int)( ( (byte)( 208 ) ) ) ), ( (int)( ( (byte)( 245 ) ) ) ) ), System.Drawing.Color.White );
            this.gpnlPrinterModelActions.Border3DStyle = System.Windows.Forms.Border3DStyle.Raised;
            this.gpnlPrinterModelActions.BorderColor = System.Drawing.Color.Black;
            this.gpnlPrinterModelActions.BorderSingle = System.Windows.Forms.ButtonBorderStyle.Outset;
            this.gpnlPrinterModelActions.Controls.Add( this.btnTMPrinterModelAddMissing );
            this.gpnlPrinterModelActions.Controls.Add( this.btnTMPrinterModelConsultar );
            this.gpnlPrinterModelActions.Controls.Add( this.btnTMPrinterModelModificar );
            this.gpnlPrinterModelActions.Controls.Add( this.btnTMPrinterModelInsertar );
            this.gpnlPrinterModelActions.Controls.Add( this.btnTMPrinterModelInstalar );
            this.gpnlPrinterModelActions.Controls.Add( this.btnTMPrinterModelEliminar );
            this.gpnlPrinterModelActions.Dock = System.Windows.Forms.DockStyle.Right;
            this.gpnlPrinterModelActions.Location = new System.Drawing.Point( 408, 0 );
            this.gpnlPrinterModelActions.Name = "gpnlPrinterModelActions";
            this.gpnlPrinterModelActions.Size = new System.Drawing.Size( 136, 206 );
            this.gpnlPrinterModelActions.TabIndex = 93;
            // 
            // btnTMPrinterModelAddMissing
            // 
            this.btnTMPrinterModelAddMissing.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnTMPrinterModelAddMissing.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnTMPrinterModelAddMissing.ForeColor = System.Drawing.Color.Black;
            this.btnTMPrinterModelAddMissing.Location = new System.Drawing.Point( 8, 80 );
            this.btnTMPrinterModelAddMissing.Name = "btnTMPrinterModelAddMissing";
            this.btnTMPrinterModelAddMissing.Size = new System.Drawing.Size( 120, 32 );
            this.btnTMPrinterModelAddMissing.TabIndex = 5;
            this.btnTMPrinterModelAddMissing.TabStop = false;
            this.btnTMPrinterModelAddMissing.Text = "Agregar Modelos Faltantes";
            // 
            // btnTMPrinterModelConsultar
            // 
            this.btnTMPrinterModelConsultar.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnTMPrinterModelConsultar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnTMPrinterModelConsultar.ForeColor = System.Drawing.Color.Black;
            this.btnTMPrinterModelConsultar.Location = new System.Drawing.Point( 16, 16 );
            this.btnTMPrinterModelConsultar.Name = "btnTMPrinterModelConsultar";
            this.btnTMPrinterModelConsultar.Size = new System.Drawing.Size( 104, 24 );
            this.btnTMPrinterModelConsultar.TabIndex = 1;
            this.btnTMPrinterModelConsultar.TabStop = false;
            this.btnTMPrinterModelConsultar.Text = "Consultar";
            // 
            // btnTMPrinterModelModificar
            // 
            this.btnTMPrinterModelModificar.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnTMPrinterModelModificar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnTMPrinterModelModificar.ForeColor = System.Drawing.Color.Black;
            this.btnTMPrinterModelModificar.Location = new System.Drawing.Point( 16, 48 );
            this.btnTMPrinterModelModificar.Name = "btnTMPrinterModelModificar";
            this.btnTMPrinterModelModificar.Size = new System.Drawing.Size( 104, 24 );
            this.btnTMPrinterModelModificar.TabIndex = 2;
            this.btnTMPrinterModelModificar.TabStop = false;
            this.btnTMPrinterModelModificar.Text = "Modificar";
            // 
            // btnTMPrinterModelInsertar
            // 
            this.btnTMPrinterModelInsertar.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnTMPrinterModelInsertar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnTMPrinterModelInsertar.ForeColor = System.Drawing.Color.Black;
            this.btnTMPrinterModelInsertar.Location = new System.Drawing.Point( 8, 168 );
            this.btnTMPrinterModelInsertar.Name = "btnTMPrinterModelInsertar";
            this.btnTMPrinterModelInsertar.Size = new System.Drawing.Size( 56, 24 );
            this.btnTMPrinterModelInsertar.TabIndex = 0;
            this.btnTMPrinterModelInsertar.Text = "Insertar";
            // 
            // btnTMPrinterModelInstalar
            // 
            this.btnTMPrinterModelInstalar.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnTMPrinterModelInstalar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnTMPrinterModelInstalar.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.btnTMPrinterModelInstalar.ForeColor = System.Drawing.Color.Black;
            this.btnTMPrinterModelInstalar.Location = new System.Drawing.Point( 8, 120 );
            this.btnTMPrinterModelInstalar.Name = "btnTMPrinterModelInstalar";
            this.btnTMPrinterModelInstalar.Size = new System.Drawing.Size( 120, 34 );
            this.btnTMPrinterModelInstalar.TabIndex = 4;
            this.btnTMPrinterModelInstalar.TabStop = false;
            this.btnTMPrinterModelInstalar.Text = "Reestablecer Modelos Originales";
            // 
            // btnTMPrinterModelEliminar
            // 
            this.btnTMPrinterModelEliminar.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnTMPrinterModelEliminar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnTMPrinterModelEliminar.ForeColor = System.Drawing.Color.Black;
            this.btnTMPrinterModelEliminar.Location = new System.Drawing.Point( 72, 168 );
            this.btnTMPrinterModelEliminar.Name = "btnTMPrinterModelEliminar";
            this.btnTMPrinterModelEliminar.Size = new System.Drawing.Size( 56, 24 );
            this.btnTMPrinterModelEliminar.TabIndex = 3;
            this.btnTMPrinterModelEliminar.Text = "Eliminar";
            // 
            // lblSubTitTextMode3
            // 
            this.lblSubTitTextMode3.BackColor = System.Drawing.Color.DarkGreen;
            this.lblSubTitTextMode3.ForeColor = System.Drawing.Color.White;
            this.lblSubTitTextMode3.Location = new System.Drawing.Point( 16, 16 );
            this.lblSubTitTextMode3.Name = "lblSubTitTextMode3";
            this.lblSubTitTextMode3.Size = new System.Drawing.Size( 280, 16 );
            this.lblSubTitTextMode3.TabIndex = 86;
            this.lblSubTitTextMode3.Text = "   Modelos de Impresoras Disponibles";
            // 
            // tbpTMAdditionalInfo
            // 
            this.tbpTMAdditionalInfo.BackColor = System.Drawing.SystemColors.Control;
            this.tbpTMAdditionalInfo.Controls.Add( this.btnTMPrintTips );
            this.tbpTMAdditionalInfo.Controls.Add( this.lstAvailableIds );
            this.tbpTMAdditionalInfo.Controls.Add( this.lblSubTitTextMode4 );
            this.tbpTMAdditionalInfo.Location = new System.Drawing.Point( 4, 22 );
            this.tbpTMAdditionalInfo.Name = "tbpTMAdditionalInfo";
            this.tbpTMAdditionalInfo.Size = new System.Drawing.Size( 544, 206 );
            this.tbpTMAdditionalInfo.TabIndex = 4;
            this.tbpTMAdditionalInfo.Text = "Información Adicional";
            // 
            // btnTMPrintTips
            // 
            this.btnTMPrintTips.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnTMPrintTips.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnTMPrintTips.Location = new System.Drawing.Point( 424, 168 );
            this.btnTMPrintTips.Name = "btnTMPrintTips";
            this.btnTMPrintTips.Size = new System.Drawing.Size( 104, 24 );
            this.btnTMPrintTips.TabIndex = 94;
            this.btnTMPrintTips.Text = "Tips de Impresión";
            // 
            // lstAvailableIds
            // 
            this.lstAvailableIds.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lstAvailableIds.Location = new System.Drawing.Point( 16, 40 );
            this.lstAvailableIds.Name = "lstAvailableIds";
            this.lstAvailableIds.Size = new System.Drawing.Size( 512, 119 );
            this.lstAvailableIds.TabIndex = 93;
            // 
            // lblSubTitTextMode4
            // 
            this.lblSubTitTextMode4.BackColor = System.Drawing.Color.DarkGreen;
            this.lblSubTitTextMode4.ForeColor = System.Drawing.Color.White;
            this.lblSubTitTextMode4.Location = new System.Drawing.Point( 16, 16 );
            this.lblSubTitTextMode4.Name = "lblSubTitTextMode4";
            this.lblSubTitTextMode4.Size = new System.Drawing.Size( 280, 16 );
            this.lblSubTitTextMode4.TabIndex = 92;
            this.lblSubTitTextMode4.Text = "   Informes Disponibles";
            // 
            // lneMachineName
            // 
            this.lneMachineName.ForeColor = System.Drawing.Color.DarkGoldenrod;
            this.lneMachineName.Location = new System.Drawing.Point( 232, 40 );
            this.lneMachineName.Name = "lneMachineName";
            this.lneMachineName.Size = new System.Drawing.Size( 400, 16 );
            this.lneMachineName.TabIndex = 88;
            this.lneMachineName.Text = "lneMachineName";
            // 
            // lblMachineName
            // 
            this.lblMachineName.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.lblMachineName.ForeColor = System.Drawing.Color.Navy;
            this.lblMachineName.Location = new System.Drawing.Point( 120, 40 );
            this.lblMachineName.Name = "lblMachineName";
            this.lblMachineName.Size = new System.Drawing.Size( 112, 16 );
            this.lblMachineName.TabIndex = 87;
            this.lblMachineName.Text = "Nombre del Equipo";
            // 
            // LibFrmPrnSettingsInput
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size( 5, 13 );
            this.ClientSize = new System.Drawing.Size( 696, 341 );
            this.Controls.Add( this.lneMachineName );
            this.Controls.Add( this.lblMachineName );
            this.Controls.Add( this.lblTbcBgCover );
            this.Controls.Add( this.tbcTextMode );
            this.Controls.Add( this.gpnlHeaderText );
            this.Controls.Add( this.tbcGraphMode );
            this.Controls.Add( this.gpnlPreferences );
            this.Name = "LibFrmPrnSettingsInput";
            this.Controls.SetChildIndex( this.btnPrevious, 0 );
            this.Controls.SetChildIndex( this.btnNext, 0 );
            this.Controls.SetChildIndex( this.gpnlPreferences, 0 );
            this.Controls.SetChildIndex( this.tbcGraphMode, 0 );
            this.Controls.SetChildIndex( this.btnStore, 0 );
            this.Controls.SetChildIndex( this.btnExit, 0 );
            this.Controls.SetChildIndex( this.lblLastModified, 0 );
            this.Controls.SetChildIndex( this.txtLastModified, 0 );
            this.Controls.SetChildIndex( this.gpnlHeaderText, 0 );
            this.Controls.SetChildIndex( this.tbcTextMode, 0 );
            this.Controls.SetChildIndex( this.lblTbcBgCover, 0 );
            this.Controls.SetChildIndex( this.lblMachineName, 0 );
            this.Controls.SetChildIndex( this.lneMachineName, 0 );
            this.gpnlPreferences.ResumeLayout( false );
            this.tbcGraphMode.ResumeLayout( false );
            this.tbpGMPrinter.ResumeLayout( false );
            this.tbpGMGeneralMargins.ResumeLayout( false );
            ((System.ComponentModel.ISupportInitialize)(this.nudBottomMargin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRightMargin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTopMargin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLeftMargin)).EndInit();
            this.tbpGMAdvancedSettings.ResumeLayout( false );
            this.tbpGMReport.ResumeLayout( false );
            this.tbpGMSpecialMargins.ResumeLayout( false );
            this.gpnlHeaderText.ResumeLayout( false );
            this.tbcTextMode.ResumeLayout( false );
            this.tbpTMChoosePrinter.ResumeLayout( false );
            this.tbpTMViewCurrentPrinter.ResumeLayout( false );
            ((System.ComponentModel.ISupportInitialize)(this.gcuPrinterEscCodeSequence)).EndInit();
            this.tbpTMPrinterModel.ResumeLayout( false );
            this.gpnlPrinterModelActions.ResumeLayout( false );
            this.tbpTMAdditionalInfo.ResumeLayout( false );
            this.ResumeLayout( false );

        }
        #endregion

        #region Writes
        /// <summary>
        /// Attaches every event handler. It is called once from the constructor; a second call
        /// would attach each handler again and run it twice.
        /// </summary>
        private void WriteFieldEvents() {
            // The base buttons share the CheckForSpecialKeys handler with the editable fields.
            this.btnPrevious.KeyDown += new System.Windows.Forms.KeyEventHandler( this.CheckForSpecialKeys );
            this.btnNext.KeyDown += new System.Windows.Forms.KeyEventHandler( this.CheckForSpecialKeys );
            this.btnStore.KeyDown += new System.Windows.Forms.KeyEventHandler( this.CheckForSpecialKeys );
            this.btnExit.KeyDown += new System.Windows.Forms.KeyEventHandler( this.CheckForSpecialKeys );

            this.chkSpecifyPrintQuality.Enter += new System.EventHandler( this.SelectAllTextInTextBox );
            this.chkSpecifyPrintQuality.KeyDown += new System.Windows.Forms.KeyEventHandler( this.CheckForSpecialKeys );
            // Keeps the quality combo enabled only while this box is checked.
            this.chkSpecifyPrintQuality.Click +=new EventHandler(chkSpecifyPrintQuality_Click);

            this.cmbPrintQuality.Enter += new System.EventHandler( this.SelectAllTextInTextBox );
            this.cmbPrintQuality.KeyDown += new System.Windows.Forms.KeyEventHandler( this.CheckForSpecialKeys );

            this.chkDisplayPrinterDialog.Enter += new System.EventHandler( this.SelectAllTextInTextBox );
            this.chkDisplayPrinterDialog.KeyDown += new System.Windows.Forms.KeyEventHandler( this.CheckForSpecialKeys );

            this.chkPrintEmitDate.Enter += new System.EventHandler( this.SelectAllTextInTextBox );
            this.chkPrintEmitDate.KeyDown += new System.Windows.Forms.KeyEventHandler( this.CheckForSpecialKeys );

            this.chkPrintPageNumber.Enter += new System.EventHandler( this.SelectAllTextInTextBox );
            this.chkPrintPageNumber.KeyDown += new System.Windows.Forms.KeyEventHandler( this.CheckForSpecialKeys ); 
            
            // Restoring defaults also stores the record and closes the form on success; see
            // btnRestoreDefaultSettings_Click.
            this.btnRestoreDefaultSettings.Click += new System.EventHandler( this.btnRestoreDefaultSettings_Click );
            
            this.nudLeftMargin.KeyDown += new System.Windows.Forms.KeyEventHandler( this.CheckForSpecialKeys );
            // Each margin box has its own Validating handler, which checks the value against its
            // LibARMargins bounds.
            this.nudLeftMargin.Validating += new System.ComponentModel.CancelEventHandler( this.nudLeftMargin_Validating );

            this.nudTopMargin.KeyDown += new System.Windows.Forms.KeyEventHandler( this.CheckForSpecialKeys );
            this.nudTopMargin.Validating += new System.ComponentModel.CancelEventHandler( this.nudTopMargin_Validating );

            this.nudRightMargin.KeyDown += new System.Windows.Forms.KeyEventHandler( this.CheckForSpecialKeys );
            this.nudRightMargin.Validating += new System.ComponentModel.CancelEventHandler( this.nudRightMargin_Validating );

            this.nudBottomMargin.KeyDown += new System.Windows.Forms.KeyEventHandler( this.CheckForSpecialKeys );
            this.nudBottomMargin.Validating += new System.ComponentModel.CancelEventHandler( this.nudBottomMargin_Validating );

            // These two buttons only switch which tab control is visible; they change no data.
            this.btnPrnSettingsTextMode.Click += new System.EventHandler( this.btnPrnSettingsTextMode_Click );
            this.btnPrnSettingsGraphMode.Click += new System.EventHandler( this.btnPrnSettingsGraphMode_Click );

            this.cmbInstalledPrinters.KeyDown += new System.Windows.Forms.KeyEventHandler( this.CheckForSpecialKeys );

            this.txtPrinterModel.Enter += new System.EventHandler( this.SelectAllTextInTextBox );
            this.txtPrinterModel.KeyDown += new System.Windows.Forms.KeyEventHandler( this.CheckForSpecialKeys );
            // A changed or empty printer model must be confirmed from a selection list before
            // focus can leave the box.
            this.txtPrinterModel.Validating += new System.ComponentModel.CancelEventHandler( this.txtPrinterModel_Validating );

            // The printer-model buttons all go through ExecuteActionPrinterModel, except Agregar
            // Modelos Faltantes, which calls AddMissing directly.
            this.btnTMPrinterModelConsultar.Click += new System.EventHandler( this.btnTMPrinterModelConsultar_Click );
            this.btnTMPrinterModelInsertar.Click += new System.EventHandler( this.btnTMPrinterModelInsertar_Click );
            this.btnTMPrinterModelModificar.Click += new System.EventHandler( this.btnTMPrinterModelModificar_Click );
            this.btnTMPrinterModelEliminar.Click += new System.EventHandler( this.btnTMPrinterModelEliminar_Click );
            this.btnTMPrinterModelInstalar.Click += new System.EventHandler( this.btnTMPrinterModelInstalar_Click );
            this.btnTMPrinterModelAddMissing.Click += new System.EventHandler(this.btnTMPrinterModelAddMissing_Click);
            this.btnTMPrintRules.Click += new System.EventHandler( this.btnTMPrintRules_Click );

            this.btnTMPrintTips.Click += new System.EventHandler( this.btnTMPrintTips_Click );

            this.btnTMPrintTestPage .Click += new System.EventHandler (this.btnTMPrintTestPage_Click );

            // The grid uses its own key handler instead of CheckForSpecialKeys.
            this.gcuPrinterEscCodeSequence.KeyDown += new System.Windows.Forms.KeyEventHandler( this.CheckForSpecialKeysForGrid );
            this.lstAvailableIds.KeyDown += new System.Windows.Forms.KeyEventHandler(  this.CheckForSpecialKeys );

            this.txtAppliesFor.KeyDown += new System.Windows.Forms.KeyEventHandler( this.CheckForSpecialKeys );

            this.chkShowReportOnlyInViewer.KeyDown += new System.Windows.Forms.KeyEventHandler( this.CheckForSpecialKeys );
            this.chkShowTraceOfReports.KeyDown += new System.Windows.Forms.KeyEventHandler( this.CheckForSpecialKeys );

            // The Buscar button and leaving the report-name box both run
            // SearchReportForChangeMargins.
            this.btnSearchReport.Click += new System.EventHandler( this.btnSearchReport_Click );
            this.txtReportName.KeyDown += new System.Windows.Forms.KeyEventHandler( this.CheckForSpecialKeys );
            this.txtReportName.Validating+=new System.ComponentModel.CancelEventHandler( this.txtReportName_Validating );
        }
        #endregion Writes    
       
        /// <summary>
        /// Depends on insGraphPrnSettings, so it cannot be called before
        /// InitLookAndFeelAndSetValues has assigned it.
        /// </summary>
        protected override string TableName() {
            return this.insGraphPrnSettings.GetTableName();
        }

        /// <summary>
        /// This form reports no required fields.
        /// </summary>
        protected override string RequiredFields() {
            return "";
        }

        #region Metodos que implementan la clase Base
        /// <summary>
        /// Called by the opener after construction. A null argument is replaced with a new
        /// navigator. The method loads the values into the controls, then returns false if any
        /// record cannot be chosen for the action or no printer is installed.
        /// </summary>
        public bool InitLookAndFeelAndSetValues( LibGraphPrnSettingsNav valGraphPrnSettings, LibGraphPrnGeneralMarginNav valGraphPrnGeneralMargin, LibCurrentPrinterNav valCurrentPrinter, System.Windows.Forms.Form refCallingForm ) {
            bool result = true;

            this.mCallingForm = refCallingForm;

            if (valGraphPrnSettings == null) {
                valGraphPrnSettings = new LibGraphPrnSettingsNav();
            }

            if (valGraphPrnGeneralMargin == null) {
                valGraphPrnGeneralMargin = new LibGraphPrnGeneralMarginNav();
            }

            if (valCurrentPrinter == null) {
                valCurrentPrinter = new LibCurrentPrinterNav(false );
            }

            this.insGraphPrnSettings = valGraphPrnSettings;
            this.insGraphPrnGeneralMargin = valGraphPrnGeneralMargin;
            this.insCurrentPrinter = valCurrentPrinter;

            // Position of the current settings row; SetLookAndFeelForCurrentRecord uses it to
            // enable or disable navigation.
            this.mActualRow = this.insGraphPrnSettings.CurrentRowIndex( true );
            SetFormValuesFromNavigator();
            this.SetLookAndFeelForCurrentRecord();

            // In the Insertar action the CanBeChoosen checks are skipped. Otherwise each failing
            // check sets the result to false and closes the form, so Close can run up to three
            // times.
            if (this.mAction != TelneVan.DefGen.eAccionSR.Insertar) {
                if (!this.insGraphPrnSettings.CanBeChoosen( this.mAction )) {
                    result = false;
                    this.Close();
                }

                if (!this.insGraphPrnGeneralMargin.CanBeChoosen( this.mAction )) {
                    result = false;
                    this.Close();
                }

                if (!this.insCurrentPrinter.CanBeChoosen( this.mAction )) {
                    result = false;
                    this.Close();
                }
            }

            // Runs for every action. It shows a message and returns false but does not close the
            // form, so the caller has to act on the false result.
            if (!LibImp.ThisMachineHasInstalledPrinters( false )) {
                TelneVan.Base.LibMsg.Information( TelneVan.DefGen.LibDefGen.MainForm, "Aparentemente aún no ha sido instalada ninguna impresora en este equipo." + '\n' + "Debe proceder primero a instalar alguna impresora, sólo entonces podrá accesar a esta opción." + '\n' + "Este proceso será cancelado.", "ERROR: Falla al detectar Impresoras Instaladas" );
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Enables Next unless the current row is the last one and Previous unless it is the first,
        /// outside the Insertar action.
        /// </summary>
        private void SetLookAndFeelForCurrentRecord() {
            if (this.mAction != TelneVan.DefGen.eAccionSR.Insertar) {
                TelneVan.Base.LibBaseApi.EnableControl( this.btnNext, !this.insGraphPrnSettings.IsLastRow( this.mActualRow ) );
                TelneVan.Base.LibBaseApi.EnableControl( this.btnPrevious, !this.insGraphPrnSettings.IsFirstRow( this.mActualRow ) );
            }
        }

        /// <summary>
        /// Copies the three groups from the controls into the navigators. The graphic-settings step
        /// also writes the three session parameters immediately.
        /// </summary>
        private void SetNavigatorValuesFromForm() {
            this.GraphPrnSettings_SetNavigatorValuesFromForm();
            this.GraphPrnGeneralMargins_SetNavigatorValuesFromForm();
            this.CurrentPrinter_SetNavigatorValuesFromForm();
        }
       
        /// <summary>
        /// Clears all controls first, then loads each group. The machine name written here from
        /// LibApp is overwritten in the next step by the margins record's MachineName, and that
        /// label text is what gets stored again.
        /// </summary>
        private void SetFormValuesFromNavigator() {
            this.ClearAllControls();
            this.lneMachineName.Text = TelneVan.Base.LibApp.MachineName();
            this.GraphPrnSettings_SetFormValuesFromNavigator();
            this.GraphPrnGeneralMargins_SetFormValuesFromNavigator();
            this.CurrentPrinter_SetFormValuesFromNavigator();
            this.txtLastModified.Text = this.insGraphPrnSettings.TextDateLastModifiedForInput();
        }

        /// <summary>
        /// Only the Modificar action is handled. All three records are written even after one
        /// fails, but messageError keeps the first failure: if the settings update fails, a later
        /// margin error is ignored because result is already false.
        /// </summary>
        protected override bool StoreRecord( bool valStoreAndExit ) {
            string messageError;
            bool result = false;

            switch (this.mAction) {
                case TelneVan.DefGen.eAccionSR.Modificar: {
                        this.SetNavigatorValuesFromForm();
                        // Receives the error text of each later step; it is copied into
                        // messageError only when it is the first failure.
                        string stepError = "";
                        result = this.insGraphPrnSettings.UpdateRecord( TelneVan.DefGen.eAccionSR.Modificar, out messageError );
                        if (!this.insGraphPrnGeneralMargin.UpdateRecord( TelneVan.DefGen.eAccionSR.Modificar, out stepError ) && result) {
                            result = false;
                            messageError = stepError;
                        }
                        // A row index of -1 means this machine has no current-printer row yet, so
                        // one is inserted. If the model name fails IsValidPrinterModelName,
                        // nothing is inserted and result keeps its value.
                        if (this.insCurrentPrinter.CurrentRowIndex( false ) == -1) {
                            if (this.insCurrentPrinter.IsValidPrinterModelName( TelneVan.DefGen.eAccionSR.Insertar, this.insCurrentPrinter.PrinterModel, ref stepError )) {
                                if (!this.insCurrentPrinter.InsertRecord( out stepError ) && result) {
                                    result = false;
                                    messageError = stepError;
                                }
                            }
                        } else {
                            if (!this.insCurrentPrinter.UpdateRecord( TelneVan.DefGen.eAccionSR.Modificar, out stepError ) && result) {
                                result = false;
                                messageError = stepError;
                            }
                        }

                        // Global state is refreshed only after every write succeeds.
                        // Store-and-exit then sets the action to Salir before closing.
                        if (result) {
                            ChooseCurrentGlobalRecordsAgain();
                            if (valStoreAndExit) {
                                this.mAction = TelneVan.DefGen.eAccionSR.Salir;
                                this.Close();
                            }
                        } else {
                            // Every failure, including a margin or printer one, is shown under the
                            // settings record's message name.
                            TelneVan.Base.LibMsg.ValidationError( this, messageError, this.insGraphPrnSettings.MessageName() );
                        }
                        // Runs on success and on failure whenever the form stays open.
                        if (!valStoreAndExit)
                            this.chkSpecifyPrintQuality.Focus();
                    }
                    break;
                // Any other action only shows a warning and returns false.
                default: {
                        TelneVan.Base.LibMsg.Warning( "Falta Programarlo para esta acción" );
                    }
                    break;
            }
            return result;
        }

        /// <summary>
        /// txtAppliesFor only displays the model's AppliesFor text, so the user cannot edit it.
        /// </summary>
        private void DeactivateCalculatedFields() {
            LibBaseApi.DisableControl( this.txtAppliesFor );
        }

        /// <summary>
        /// Starting values before the stored record is loaded: margins of 0 and Normal quality.
        /// </summary>
        private void SetDefaultFormValues() {
            this.DefaultValueNumericFields();
            LibBaseApi.SelectElementInComboBox( this.cmbPrintQuality, TelneVan.Reportes.LibEPrintQuality.ToString( TelneVan.Reportes.ePrintQuality.Normal));
        }

        /// <summary>
        /// Clears the printer and report tab controls and resets the quality to Normal, then stores
        /// with exit. The margins and the current printer are saved from whatever the form shows at
        /// that moment.
        /// </summary>
        private void btnRestoreDefaultSettings_Click( object sender, System.EventArgs e ) {
            try {
                this.SetDefaultFormValuesOfGraphPrnSettings();
                this.StoreRecord( true );
            } catch (Exception ex) {
                TelneVan.Base.LibError.Show( ex );
            }
        }

        /// <summary>
        /// Same rule as on load: the combo's enabled state follows the Checked state of the box.
        /// </summary>
        private void chkSpecifyPrintQuality_Click( object sender, System.EventArgs e ) {
            try {
                TelneVan.Base.LibBaseApi.EnableControl( this.cmbPrintQuality,chkSpecifyPrintQuality.Checked );
            } catch (Exception ex) {
                TelneVan.Base.LibError.Show( ex );
            }
        }

        /// <summary>
        /// Enables or disables, without hiding, every control on the advanced-settings tab
        /// according to ProgramIsInAdvancedWay.
        /// </summary>
        private void ShowOrHideAdvancedSettings() {
            if (TelneVan.DefGen.LibDefGen.ProgramIsInAdvancedWay ) {
                LibBaseApi.EnableAllControls( this.tbpGMAdvancedSettings.Controls );
            } else {
                LibBaseApi.DisableAllControls( this.tbpGMAdvancedSettings.Controls );
            }
        }

        /// <summary>
        /// Used only by the restore-defaults button. It touches the printer and report tabs but not
        /// the margins or the text-mode printer.
        /// </summary>
        private void SetDefaultFormValuesOfGraphPrnSettings() {
            LibBaseApi.ClearAllControls( this.tbpGMPrinter.Controls );
            LibBaseApi.ClearAllControls( this.tbpGMReport.Controls );
            LibBaseApi.SelectElementInComboBox( this.cmbPrintQuality, TelneVan.Reportes.LibEPrintQuality.ToString( TelneVan.Reportes.ePrintQuality.Normal ) );
        }

        private void GraphPrnSettings_SetNavigatorValuesFromForm() {
            this.insGraphPrnSettings.SpecifyPrintQuality = this.chkSpecifyPrintQuality.Checked;
            // Converts the combo text back to an int through LibEPrintQuality and casts it to
            // ePrintQuality.
            this.insGraphPrnSettings.PrintQuality = (TelneVan.Reportes.ePrintQuality) new TelneVan.Reportes.LibEPrintQuality().ToInt( this.cmbPrintQuality.Text );
            this.insGraphPrnSettings.DisplayPrinterDialog = this.chkDisplayPrinterDialog.Checked;
            this.insGraphPrnSettings.PrintEmitDate = this.chkPrintEmitDate.Checked;
            this.insGraphPrnSettings.PrintPageNumber = this.chkPrintPageNumber.Checked;
            // These static setters apply at once, so they take effect even when the later store
            // fails, and also whenever MustConfirmExitWithoutStoring runs.
            LibGraphPrnSettings.SetSPShowTraceOfReports( this.chkShowTraceOfReports.Checked );
            LibGraphPrnSettings.SetSPShowReportInViewer( this.chkShowReportOnlyInViewer.Checked );
            LibGraphPrnSettings.SetSPShowSQLInViewer( this.chkShowSqlInViewer.Checked );
        }

        /// <summary>
        /// Reverse of GraphPrnSettings_SetNavigatorValuesFromForm. The combo's enabled state is
        /// derived after the check box is set.
        /// </summary>
        private void GraphPrnSettings_SetFormValuesFromNavigator() {
            this.chkSpecifyPrintQuality.Checked = this.insGraphPrnSettings.SpecifyPrintQuality;
            TelneVan.Base.LibBaseApi.SelectElementInComboBox( this.cmbPrintQuality, this.insGraphPrnSettings.PrintQualityAsString );
            this.chkDisplayPrinterDialog.Checked = this.insGraphPrnSettings.DisplayPrinterDialog;
            this.chkPrintEmitDate.Checked = this.insGraphPrnSettings.PrintEmitDate;
            this.chkPrintPageNumber.Checked = this.insGraphPrnSettings.PrintPageNumber;
            this.txtLastModified.Text = this.insGraphPrnSettings.TextDateLastModifiedForInput();
            TelneVan.Base.LibBaseApi.EnableControl( this.cmbPrintQuality, this.chkSpecifyPrintQuality.Checked );
            this.chkShowTraceOfReports.Checked = LibGraphPrnSettings.GetSPShowTraceOfReports();
            this.chkShowReportOnlyInViewer.Checked = LibGraphPrnSettings.GetSPShowReportInViewer();
            this.chkShowSqlInViewer.Checked = LibGraphPrnSettings.GetSPShowSQLInViewer();
            this.txtLastModified.Text = this.insGraphPrnSettings.TextDateLastModifiedForInput();
        }

        /// <summary>
        /// The machine name comes from the label, which SetFormValuesFromNavigator filled from this
        /// same record.
        /// </summary>
        private void GraphPrnGeneralMargins_SetNavigatorValuesFromForm() {
            this.insGraphPrnGeneralMargin.MachineName = this.lneMachineName.Text;
            this.insGraphPrnGeneralMargin.LeftMargin = this.nudLeftMargin.Value;
            this.insGraphPrnGeneralMargin.TopMargin = this.nudTopMargin.Value;
            this.insGraphPrnGeneralMargin.RightMargin = this.nudRightMargin.Value;
            this.insGraphPrnGeneralMargin.BottomMargin = this.nudBottomMargin.Value;
        }

        /// <summary>
        /// Setting NumericUpDown.Value throws if the stored margin is outside the control's Minimum
        /// and Maximum; this method has no catch of its own.
        /// </summary>
        private void GraphPrnGeneralMargins_SetFormValuesFromNavigator() {
            this.lneMachineName.Text = this.insGraphPrnGeneralMargin.MachineName ;
            this.nudLeftMargin.Value = this.insGraphPrnGeneralMargin.LeftMargin;
            this.nudTopMargin.Value = this.insGraphPrnGeneralMargin.TopMargin;
            this.nudRightMargin.Value = this.insGraphPrnGeneralMargin.RightMargin;
            this.nudBottomMargin.Value = this.insGraphPrnGeneralMargin.BottomMargin;
        }

        /// <summary>
        /// Resets the four margins to 0; called from SetDefaultFormValues in the constructor.
        /// </summary>
        private void DefaultValueNumericFields() {
            this.nudLeftMargin.Value = 0;
            this.nudTopMargin.Value = 0;
            this.nudRightMargin.Value = 0;
            this.nudBottomMargin.Value = 0;
        }

        /// <summary>
        /// Converts the decimal value to float and cancels validation when it is above
        /// MaxLeftMargin or below MinLeftMargin. A cancelled Validating keeps focus in the box, and
        /// the message names "Izquierdo" with both limits.
        /// </summary>
        private void nudLeftMargin_Validating( object sender, System.ComponentModel.CancelEventArgs e ) {
            try {
                float valMargin;
                valMargin = TelneVan.Base.LibConvert.ToFloat(this.nudLeftMargin.Value);
                if (valMargin > TelneVan.Base.LibARMargins.MaxLeftMargin) {
                    e.Cancel = true;
                } else if (valMargin<LibARMargins.MinLeftMargin ) {
                    e.Cancel = true;
                }
                if (e.Cancel) {
                    this.ShowMessageInvalidMargin( "Izquierdo", TelneVan.Base.LibARMargins.MinLeftMargin, TelneVan.Base.LibARMargins.MaxLeftMargin);
                }
            } catch (Exception ex) {
                TelneVan.Base.LibError.Show( ex );
            }
        }

        /// <summary>
        /// Same check as the left margin, using the top bounds and the label "Superior".
        /// </summary>
        private void nudTopMargin_Validating( object sender, System.ComponentModel.CancelEventArgs e ) {
            try {
                float valMargin;
                valMargin = TelneVan.Base.LibConvert.ToFloat(this.nudTopMargin.Value);
                if (valMargin > TelneVan.Base.LibARMargins.MaxTopMargin) {
                    e.Cancel = true;
                } else if (valMargin < TelneVan.Base.LibARMargins.MinTopMargin) {
                    e.Cancel = true;
                }
                if (e.Cancel) {
                    this.ShowMessageInvalidMargin( "Superior", TelneVan.Base.LibARMargins.MinTopMargin, TelneVan.Base.LibARMargins.MaxTopMargin);
                }
            } catch (Exception ex) {
                TelneVan.Base.LibError.Show( ex );
            }
        }

        /// <summary>
        /// Same check as the left margin, using the right bounds and the label "Derecho".
        /// </summary>
        private void nudRightMargin_Validating( object sender, System.ComponentModel.CancelEventArgs e ) {
            try {
                float valMargin;
                valMargin = TelneVan.Base.LibConvert.ToFloat(this.nudRightMargin.Value);
                if (valMargin > TelneVan.Base.LibARMargins.MaxRightMargin) {
                    e.Cancel = true;
                } else if (valMargin < TelneVan.Base.LibARMargins.MinRightMargin) {
                    e.Cancel = true;
                }
                if (e.Cancel) {
                    this.ShowMessageInvalidMargin( "Derecho", TelneVan.Base.LibARMargins.MinRightMargin, TelneVan.Base.LibARMargins.MaxRightMargin);
                }
            } catch (Exception ex) {
                TelneVan.Base.LibError.Show( ex );
            }
        }
        
        /// <summary>
        /// Same check as the left margin, using the bottom bounds and the label "Inferior".
        /// </summary>
        private void nudBottomMargin_Validating( object sender, System.ComponentModel.CancelEventArgs e ) {
            try {
                float valMargin;
                valMargin = TelneVan.Base.LibConvert.ToFloat(this.nudBottomMargin.Value);
                if (valMargin > TelneVan.Base.LibARMargins.MaxBottomMargin) {
                    e.Cancel = true;
                } else if (valMargin < TelneVan.Base.LibARMargins.MinBottomMargin) {
                    e.Cancel = true;
                }
                if (e.Cancel) {
                    this.ShowMessageInvalidMargin( "Inferior", TelneVan.Base.LibARMargins.MinBottomMargin, TelneVan.Base.LibARMargins.MaxBottomMargin);
                }
            } catch (Exception ex) {
                TelneVan.Base.LibError.Show( ex );
            }
        }

        /// <summary>
        /// The limits are formatted with float.ToString, so the decimal separator follows the
        /// current culture. The message is shown under the margins record's message name.
        /// </summary>
        private void ShowMessageInvalidMargin( string valMargin, float valMinMargin, float valMaxMargin ) {
            string messageError;
            messageError = "El Margen " + valMargin + " debe ser mayor o igual a " + valMinMargin.ToString() + " y menor o igual a " + valMaxMargin.ToString();
            TelneVan.Base.LibMsg.ValidationError( this, messageError, this.insGraphPrnGeneralMargin.MessageName() );
        }

        /// <summary>
        /// Stores the machine name, the selected printer name and the typed model in the printer
        /// navigator.
        /// </summary>
        private void CurrentPrinter_SetNavigatorValuesFromForm() {
            this.insCurrentPrinter.MachineName = this.lneMachineName.Text;
            this.insCurrentPrinter.PrinterName = TelneVan.Base.LibBaseApi.SelectedElementInComboToStr( this.cmbInstalledPrinters );
            this.insCurrentPrinter.PrinterModel = this.txtPrinterModel.Text;
        }

        /// <summary>
        /// Keeps the loaded model in mOriginalPrinterModel so that Validating can tell when the
        /// user has changed it, then refreshes the read-only view tab.
        /// </summary>
        private void CurrentPrinter_SetFormValuesFromNavigator() {
            TelneVan.Base.LibBaseApi.SelectElementInComboBox( this.cmbInstalledPrinters, this.insCurrentPrinter.PrinterName );
            this.txtPrinterModel.Text = this.insCurrentPrinter.PrinterModel;
            this.mOriginalPrinterModel = this.insCurrentPrinter.PrinterModel;
            this.FillInfoOfCurrentPrinterForView();
        }

        /// <summary>
        /// Does nothing while the form is closing or in the Consultar and Eliminar actions.
        /// Otherwise an empty or changed model opens a list filtered by the typed text. Example:
        /// loaded "A", typed "B", so the list opens. Typing "A" again opens no list. Closing the
        /// list without a choice cancels, so focus stays.
        /// </summary>
        private void txtPrinterModel_Validating( object sender, System.ComponentModel.CancelEventArgs e ) {
           try{
                if (!this.FormIsClosing && this.mAction != TelneVan.DefGen.eAccionSR.Consultar && this.mAction != TelneVan.DefGen.eAccionSR.Eliminar) {
                    LibPrinterModelNav insLibPrinterModel = new LibPrinterModelNav(false);

                    if (this.txtPrinterModel.Text == "" || this.txtPrinterModel.Text != this.mOriginalPrinterModel) {
                        if (insLibPrinterModel.ShowListSelect(insLibPrinterModel.GetFN_Model(), this.txtPrinterModel.Text)) {
                            this.txtPrinterModel.Text = insLibPrinterModel.Model;
                            this.lneAppliesForPrinters.Text = insLibPrinterModel.AppliesFor;

                        } else {
                            e.Cancel = true;
                        }
                    }
                }
            } catch (Exception ex) {
                 TelneVan.Base.LibError.Show(ex);
            }
        }

        /// <summary>
        /// Whether a printer is chosen is decided by LibImp.PrinterName, not by the navigator. Each
        /// code entry is split at its first ";" into feature and sequence. Example: with 0-based
        /// positions, "Bold;X" gives position 4, so "Bold" goes in column 1 and "X" in column 2.
        /// Grid rows start at 1 because row 0 is the header.
        /// </summary>
        private void FillInfoOfCurrentPrinterForView() {
            if (TelneVan.Base.LibString.Len( LibImp.PrinterName )==0) {
                this.lneCurrentPrinterModel.Text = "Aún no se ha seleccionado la impresora que usará este equipo.";
                this.lblPrinterEscCodeSequence.Visible = false;
                this.gcuPrinterEscCodeSequence.Visible = false;
            } else {
                this.gcuPrinterEscCodeSequence.Visible = true;
                this.lblPrinterEscCodeSequence.Visible = true;
                this.lneCurrentPrinterModel.Text = this.insCurrentPrinter.PrinterModel;
                LibPrinterModelNav insLibPrinterModel = new LibPrinterModelNav(false);
                System.Collections.Specialized.StringCollection controlSequenceCodes = insLibPrinterModel.PrinterCodeSequenceInformationOnlyForView(this.lneCurrentPrinterModel.Text);
                // When the model has no codes, neither the grid row count nor txtAppliesFor is
                // changed, so both keep their earlier contents.
                if (controlSequenceCodes.Count > 0) {
                    this.txtAppliesFor.Text = insLibPrinterModel.AppliesFor;
                    this.gcuPrinterEscCodeSequence.RowCount = controlSequenceCodes.Count;
                    for (int i = 0; i < controlSequenceCodes.Count; i++) {
                        int position = TelneVan.Base.LibString.InStr( controlSequenceCodes[i], ";" );
                        this.gcuPrinterEscCodeSequence[i + 1, 1].CellValue = TelneVan.Base.LibString.Mid( controlSequenceCodes[i], 0, position );
                        this.gcuPrinterEscCodeSequence[i + 1, 2].CellValue = TelneVan.Base.LibString.Mid( controlSequenceCodes[i], position + 1 );
                    }
                }
                insLibPrinterModel = null;
                TelneVan.Grids.LibGridUnbound.InitNavigationMode( this.gcuPrinterEscCodeSequence, true );
            }
            // Runs in both branches, so the applies-for label on the choose-printer tab mirrors
            // whatever txtAppliesFor holds.
            this.lneAppliesForPrinters.Text = this.txtAppliesFor.Text;
        }

        /// <summary>
        /// Two data columns titled Característica and Secuencia de Escape. The row-header column 0
        /// is given width 0, and the numbered headers are turned off.
        /// </summary>
        private void FormatGridOfCurrentPrinterEscCodeSequence() {
            TelneVan.Grids.LibGridUnbound.SetCyretraDefaultStyle( this.gcuPrinterEscCodeSequence );
            this.gcuPrinterEscCodeSequence.DefaultGridBorderStyle = Syncfusion.Windows.Forms.Grid.GridBorderStyle.Standard;
            this.gcuPrinterEscCodeSequence.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.gcuPrinterEscCodeSequence.DefaultRowHeight = 15;
            this.gcuPrinterEscCodeSequence.Model.RowHeights[0] = 15;
            this.gcuPrinterEscCodeSequence.ColCount = 2;
            TelneVan.Grids.LibGridUnbound.SetColumnWidth( this.gcuPrinterEscCodeSequence, 1, 200 );
            TelneVan.Grids.LibGridUnbound.SetColumnWidth( this.gcuPrinterEscCodeSequence, 2, 150);
            TelneVan.Grids.LibGridUnbound.SetColumnWidth( this.gcuPrinterEscCodeSequence, 0, 0);
            TelneVan.Grids.LibGridUnbound.SetColumnHeader( this.gcuPrinterEscCodeSequence, 1, "Característica" );
            TelneVan.Grids.LibGridUnbound.SetColumnHeader( this.gcuPrinterEscCodeSequence, 2, "Secuencia de Escape" );
            this.gcuPrinterEscCodeSequence.Model.Options.NumberedColHeaders = false;
            this.gcuPrinterEscCodeSequence.Model.Options.NumberedRowHeaders = false;
        }

        /// <summary>
        /// Prints through a new current-printer navigator, separate from insCurrentPrinter.
        /// </summary>
        private void btnTMPrintRules_Click( object sender, System.EventArgs e ) {
            try {
                LibCurrentPrinterNav insCurrentPrinterNav = new LibCurrentPrinterNav(false);
                insCurrentPrinterNav.PrintRules();
                insCurrentPrinterNav = null;
            } catch (Exception ex) {
                TelneVan.Base.LibError.Show( ex );
            }
        }

        private void btnTMPrinterModelConsultar_Click( object sender, System.EventArgs e ) {
            try {
                ExecuteActionPrinterModel( TelneVan.DefGen.eAccionSR.Consultar );
            } catch (Exception ex) {
                TelneVan.Base.LibError.Show( ex );
            }
        }

        private void btnTMPrinterModelInsertar_Click( object sender, System.EventArgs e ) {
            try {
                ExecuteActionPrinterModel( TelneVan.DefGen.eAccionSR.Insertar );
            } catch (Exception ex) {
                TelneVan.Base.LibError.Show( ex );
            }
        }

        private void btnTMPrinterModelModificar_Click( object sender, System.EventArgs e ) {
            try {
                ExecuteActionPrinterModel( TelneVan.DefGen.eAccionSR.Modificar );
            } catch (Exception ex) {
                TelneVan.Base.LibError.Show( ex );
            }
        }

        private void btnTMPrinterModelEliminar_Click( object sender, System.EventArgs e ) {
            try {
                ExecuteActionPrinterModel( TelneVan.DefGen.eAccionSR.Eliminar );
            } catch (Exception ex) {
                TelneVan.Base.LibError.Show( ex );
            }
        }

        /// <summary>
        /// After the original models are reinstalled, the form closes with the Salir action if no
        /// printer name is set any longer.
        /// </summary>
        private void btnTMPrinterModelInstalar_Click( object sender, System.EventArgs e ) {
            try {
                ExecuteActionPrinterModel( TelneVan.DefGen.eAccionSR.Instalar );
                if (TelneVan.Base.LibString.Len( LibImp.PrinterName )==0) {
                    this.mAction = TelneVan.DefGen.eAccionSR.Salir;
                    this.Close();
                }
            } catch (Exception ex) {
                TelneVan.Base.LibError.Show( ex );
            }
        }

        /// <summary>
        /// Instalar reinstalls the models. Insertar opens a modal model input form with no
        /// navigator and this form as caller. Every other action opens the search form for "Modelos
        /// de Impresoras" with that action. This form's own fields are not reloaded afterwards.
        /// </summary>
        private void ExecuteActionPrinterModel( TelneVan.DefGen.eAccionSR valAction ) {
            LibPrinterModelNav insLibPrinterModel;
            if (valAction == TelneVan.DefGen.eAccionSR.Instalar) {
                insLibPrinterModel = new LibPrinterModelNav(false);
                insLibPrinterModel.InstallPrinters();
            } else if (valAction == DefGen.eAccionSR.Insertar) {
                LibFrmPrinterModelInput frmPrinterModelNewInput = new LibFrmPrinterModelInput( "Modelos de Impresoras", TelneVan.DefGen.eAccionSR.Insertar );
                frmPrinterModelNewInput.InitLookAndFeelAndSetValues( null, this );
                frmPrinterModelNewInput.ShowDialog();
                frmPrinterModelNewInput.Dispose();
            } else {
                insLibPrinterModel = new LibPrinterModelNav(false);
                TelneVan.Navigator.LibFrmSearch insSearch = new Navigator.LibFrmSearch();
                insSearch.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
                insSearch.InitLookAndFeel( valAction, "Modelos de Impresoras", insLibPrinterModel.GetTableName(), insLibPrinterModel );
                insSearch.ShowDialog();
                insSearch.Dispose();
            }
        }

        /// <summary>
        /// Builds the explanatory texts for the info labels of five tabs; CRLF splits them into
        /// paragraphs.
        /// </summary>
        private void FillLabelsOfDescriptiveInformations() {
            string infoForGeneralMarginTab = "Los Reportes que utilizan Márgenes Generales, tomarán la configuración que usted" +
                " aquí asigne al momento de prepararse para Mostrar ó Imprimir." + TelneVan.Base.LibString.CRLF() +
                "Esta configuración sólo aplica para este computador.";

            string infoForSpecialMarginTab = "La configuración de Márgenes Especiales le permite para el Reporte que seleccione," + 
                " asignar las propiedades de Márgenes, Orientación de Página y Tamaño del Papel que usted considere necesarias para la correcta impresión en su impresora." + TelneVan.Base.LibString.CRLF() +
                "Las modificaciones aquí realizadas aplicarán para el reporte, lo cual significa que todos los usuarios que accesen al sistema también lo imprimirán con la configuración que usted haya designado.";


            string infoForAdvancedSettings = "Los parámetros de sesión, son valores que permanecen activos únicamente para el" + 
                " usuario actual y se deshabilitan automáticamente cuando usted sale de la aplicación.";

            string infoForPrinterTab = "Los códigos de impresión del modelo de impresora que usted seleccione en este " +
                "apartado serán los utilizados por este equipo cada vez que se vaya a imprimir una planilla " +
                " o cualquier otro informe con extensión \".ID\" que se haya distribuido junto con su ejecutable.";

            string infoForPrinterModelTab = "En este apartado usted puede consultar los Modelos de Impresoras con los cuales " +
                "trabaja el sistema actual." + TelneVan.Base.LibString.CRLF() +
                TelneVan.Base.LibString.CRLF() +
                "Los Modelos existentes, en general no son Modificables, si requiere configurar los códigos de" +
                " impresión para un modelo de impresora no presente en esta lista, seleccione el Modelo" +
                " llamado 'ZZ-01 Generico Modificable'. Debe tener a mano el manual de la impresora para que pueda" +
                " ingresar correctamente los códigos de impresión que la misma utiliza, ya que de ellos depende" +
                " la efectiva impresión de los informes." + TelneVan.Base.LibString.CRLF() +
                TelneVan.Base.LibString.CRLF() +
                "Para tener acceso a todas las opciones debe Activar Modo Avanzado.";

            this.lblInfoGeneralMargins.Text = infoForGeneralMarginTab;
            this.lblInfoAdvancedSettings.Text = infoForAdvancedSettings;
            this.lblInfoChoosePrinter.Text = infoForPrinterTab;
            this.lblInfoPrinterModels.Text = infoForPrinterModelTab;
            this.lblInfoSpecialMargins.Text = infoForSpecialMarginTab;
        }

        /// <summary>
        /// Called only after a successful store. It reloads the current settings, reapplies the
        /// session parameters, writes the saved margins into LibCurrentGeneralMargin and chooses
        /// the current printer again.
        /// </summary>
        private void ChooseCurrentGlobalRecordsAgain() {
            this.insGraphPrnSettings.ChooseCurrentSettings();
            LibGraphPrnSettings.SetSPShowTraceOfReports( this.chkShowTraceOfReports.Checked );
            LibGraphPrnSettings.SetSPShowReportInViewer( this.chkShowReportOnlyInViewer.Checked );
            LibGraphPrnSettings.SetSPShowSQLInViewer( this.chkShowSqlInViewer.Checked );

            LibCurrentGeneralMargin.FillValues(
                this.insGraphPrnGeneralMargin.MachineName,
                this.insGraphPrnGeneralMargin.LeftMargin,
                this.insGraphPrnGeneralMargin.TopMargin,
                this.insGraphPrnGeneralMargin.RightMargin,
                this.insGraphPrnGeneralMargin.BottomMargin );
            this.insCurrentPrinter.ChooseCurrentPrinter( true );
        }

        private void btnPrnSettingsTextMode_Click( object sender, EventArgs e ) {
            try {
                ConfigScreenForPrnTextMode();
            } catch (Exception ex) {
                TelneVan.Base.LibError.Show( ex );
            }
        }

        private void btnPrnSettingsGraphMode_Click( object sender, EventArgs e ) {
            try {
                ConfigScreenForPrnGraphMode();
            } catch (Exception ex) {
                TelneVan.Base.LibError.Show( ex );
            }
        }

        /// <summary>
        /// Shows the graphic tabs, highlights their button with the same light blue as the panels'
        /// gradient and sets the header text.
        /// </summary>
        private void ConfigScreenForPrnGraphMode() {
            this.lblTitHeaderPreferencesChoice.Text = "Configuración de Impresión para Reportes de Modo Gráfico";
            this.tbcGraphMode.Visible = true;
            this.tbcTextMode.Visible = false;
            this.lblTbcBgCover.Location = new System.Drawing.Point(578, 60);
            this.btnPrnSettingsGraphMode.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(188)))), ((int)(((byte)(208)))), ((int)(((byte)(245)))));
            this.btnPrnSettingsTextMode.BackColor = System.Drawing.Color.Transparent;
        }

        /// <summary>
        /// Mirror of ConfigScreenForPrnGraphMode for the text-mode tabs.
        /// </summary>
        private void ConfigScreenForPrnTextMode() {
            this.lblTitHeaderPreferencesChoice.Text = "Configuración de Impresión para Reportes de Modo Texto (DOS)";
            this.tbcTextMode.Visible = true;
            this.tbcGraphMode.Visible = false;
            this.lblTbcBgCover.Location = new System.Drawing.Point(576, 55);
            this.btnPrnSettingsTextMode.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(188)))), ((int)(((byte)(208)))), ((int)(((byte)(245)))));
            this.btnPrnSettingsGraphMode.BackColor = System.Drawing.Color.Transparent;
        }

        /// <summary>
        /// Insertar and Eliminar for models are shown only when running from the IDE or with the
        /// programmer session parameter, and even then are enabled only in advanced mode.
        /// Modificar, Agregar Modelos Faltantes and the reinstall button depend on advanced mode
        /// alone.
        /// </summary>
        private void ActivateActionsAccordingToSecurityLevels() {
            bool inProgrammer = TelneVan.Base.LibApp.IsRunningFromIde() || TelneVan.DefGen.LibSpecialSession.IsActiveProgrammerParameter();
            if (inProgrammer ) {
                TelneVan.Base.LibBaseApi.HideControl( this.btnTMPrinterModelInsertar, false );
                TelneVan.Base.LibBaseApi.HideControl( this.btnTMPrinterModelEliminar, false );
                TelneVan.Base.LibBaseApi.EnableControl( this.btnTMPrinterModelInsertar, TelneVan.DefGen.LibDefGen.ProgramIsInAdvancedWay);
                TelneVan.Base.LibBaseApi.EnableControl( this.btnTMPrinterModelEliminar, TelneVan.DefGen.LibDefGen.ProgramIsInAdvancedWay );
            } else {
                TelneVan.Base.LibBaseApi.HideControl( this.btnTMPrinterModelInsertar, true );
                TelneVan.Base.LibBaseApi.HideControl( this.btnTMPrinterModelEliminar, true );
                TelneVan.Base.LibBaseApi.EnableControl( this.btnTMPrinterModelInsertar, false );
                TelneVan.Base.LibBaseApi.EnableControl( this.btnTMPrinterModelEliminar, false );
            }
            TelneVan.Base.LibBaseApi.EnableControl( this.btnTMPrinterModelModificar, TelneVan.DefGen.LibDefGen.ProgramIsInAdvancedWay );
            TelneVan.Base.LibBaseApi.EnableControl( this.btnTMPrinterModelAddMissing, TelneVan.DefGen.LibDefGen.ProgramIsInAdvancedWay );
            TelneVan.Base.LibBaseApi.EnableControl( this.btnTMPrinterModelInstalar, TelneVan.DefGen.LibDefGen.ProgramIsInAdvancedWay );
        }

        /// <summary>
        /// The names arrive as one comma-joined string and are split again. An empty result splits
        /// into a single empty string, which becomes one blank entry in the list.
        /// </summary>
        private void FillListBoxOfAvailablesTextModeReports()
        {
            this.lstAvailableIds.Items.Clear();
            string availables = ListOfIDFileNameWithPattern("",",");
            string[] itemsAvailables = availables.Split(',');
            foreach (string  item in itemsAvailables)
            {
                this.lstAvailableIds.Items.Add(item);
            }
        }

        /// <summary>
        /// Returns the display names of the .ID files in the printing-format folder that match the
        /// upper-cased pattern followed by "*", joined by valDelimiter. When the file array is null
        /// it returns an empty string.
        /// </summary>
        private string  ListOfIDFileNameWithPattern(string valPattern,string valDelimiter)
        {
            string result = "";
            valPattern = TelneVan.Base.LibString.UCase( valPattern );
            System.IO.FileInfo[] arrOfFilesInPath = TelneVan.IOMng.LibFile.ArrayOfFilesInPath(TelneVan.DefGen.LibWorkPaths.PrintingFormatDir , "ID", valPattern +"*" );
            if (arrOfFilesInPath == null)
            {
                return "";
            }

            for (int i = 0; i < arrOfFilesInPath.Length; i++)
            {
                string currentFileName = arrOfFilesInPath[i].Name;
                currentFileName = TelneVan.Base.LibString.Replace(currentFileName , valPattern , "" );
                // After the extension is removed, underscores become spaces. Example: a file name
                // that reaches this step as "VENTAS_HOJA1.ID" becomes "VENTAS HOJA1".
                currentFileName = TelneVan.Base.LibString.Replace(currentFileName , arrOfFilesInPath[i].Extension, "" );
                currentFileName = TelneVan.Base.LibString.Replace(currentFileName , "_" ," ");

                // Names containing HOJA2 are left out. For the others HOJA1 is deleted and the
                // result trimmed, so "VENTAS HOJA1" is listed as "VENTAS".
                if (TelneVan.Base.LibString.InStr( currentFileName, "HOJA2", false )== - 1 )
                {
                    currentFileName = TelneVan.Base.LibString.Delete( currentFileName,"HOJA1", false  );
                    currentFileName = TelneVan.Base.LibString.Trim(currentFileName);
                    if (result != "")
                    {
                        result += valDelimiter;
                    }
                    result += currentFileName;
                }

            }
            return  result;
        }

        private void btnTMPrintTips_Click( object sender, EventArgs e ) {
            try {
                LibLibraryRpt.PrintPrintingTips();
            } catch (Exception ex) {
                TelneVan.Base.LibError.Show( ex );
            }
        }

        /// <summary>
        /// The test-page tooltip set in the designer is replaced here with a different text.
        /// </summary>
        private void FillToolTipsOfSpecialsButtons()
        {
            this.ttpInfo.SetToolTip(this.btnRestoreDefaultSettings, "Restablecer valores predeterminados");
            this.ttpInfo.SetToolTip(this.btnTMPrintRules, "Imprimir Reglas");
            this.ttpInfo.SetToolTip(this.btnTMPrintTips, "Imprimir Tips de Impresión");
            this.ttpInfo.SetToolTip(this.btnTMPrintTestPage, "Imprimir Página de Prueba");
        }

        /// <summary>
        /// Copies the form into the navigators first, which also applies the session parameters,
        /// then collects the message names of each modified record in order: printer, settings,
        /// margins. Example: printer and margins changed gives "printer name, margins name". Any
        /// name makes the result true.
        /// </summary>
        protected override bool MustConfirmExitWithoutStoring() {
            bool result =false;
            this.mMessageNameOfRecordWithPendingChanges = "";
            this .SetNavigatorValuesFromForm();
            if(this.insCurrentPrinter .RecordWasModifiedByCurrentUser ()){
                this.mMessageNameOfRecordWithPendingChanges =this.insCurrentPrinter .MessageName ();
            }

            if(this.insGraphPrnSettings.RecordWasModifiedByCurrentUser()){
                this.mMessageNameOfRecordWithPendingChanges = TelneVan.Base.LibText.AddElementToList(this.mMessageNameOfRecordWithPendingChanges , this.insGraphPrnSettings.MessageName(),", ");
            }
            if (this.insGraphPrnGeneralMargin.RecordWasModifiedByCurrentUser()) {
                this.mMessageNameOfRecordWithPendingChanges = TelneVan.Base.LibText.AddElementToList(this.mMessageNameOfRecordWithPendingChanges , this.insGraphPrnGeneralMargin.MessageName(), ", ");
            }
            if(TelneVan.Base.LibString.Len(this.mMessageNameOfRecordWithPendingChanges) >0){
                result =true;
            }
            return result;
        }

        /// <summary>
        /// Relies on MustConfirmExitWithoutStoring having filled the list; otherwise it falls back
        /// to a fixed title.
        /// </summary>
        protected override string MessageNameForConfirmExit() {
            if (TelneVan.Base.LibString.Len( this.mMessageNameOfRecordWithPendingChanges )>0) {
                return this.mMessageNameOfRecordWithPendingChanges;
            } 
            return "Configuración de Impresión";
        }

        /// <summary>
        /// Prints through a new current-printer navigator, separate from insCurrentPrinter.
        /// </summary>
        private void btnTMPrintTestPage_Click(object sender, EventArgs e)
        {
            try
            {
                LibCurrentPrinterNav insCurrentPrinterNav = new LibCurrentPrinterNav(false);
                insCurrentPrinterNav.PrintTestPage();
                insCurrentPrinterNav = null;
            }
            catch (Exception ex)
            {
                TelneVan.Base.LibError.Show(ex);
            }
        }

        /// <summary>
        /// Runs AddMissing on a new model navigator; nothing on this form is refreshed afterwards.
        /// </summary>
        private void btnTMPrinterModelAddMissing_Click(object sender, EventArgs e)
        {
            try
            {
                LibPrinterModelNav insLibPrinterModel = new LibPrinterModelNav(false);
                insLibPrinterModel.AddMissing(true, true);
                insLibPrinterModel = null;
            }
            catch (Exception ex)
            {
                TelneVan.Base.LibError.Show(ex);
            }
        }

        /// <summary>
        /// Runs only when LibString.Len of the report name, called with true as its second
        /// argument, is above zero. It opens a list filtered on ReportName and passes the chosen
        /// name on. Validating also calls it whenever focus leaves the box, including when focus
        /// moves to Buscar.
        /// </summary>
        private void SearchReportForChangeMargins() {
            if (TelneVan.Base.LibString.Len( this.txtReportName.Text,true ) >0) {
                TelneVan.Reportes.LibGraphPrnReportMarginNav graphPrnReportMarginSnapShop = new TelneVan.Reportes.LibGraphPrnReportMarginNav();
                if (graphPrnReportMarginSnapShop.ShowListSelect("ReportName", this.txtReportName.Text)) {
                    this.SelectAndSetValuesOfReportMargin(graphPrnReportMarginSnapShop.ReportName);
                }
            }
        }

        private void btnSearchReport_Click(object sender, EventArgs e) {
            try {
                this.SearchReportForChangeMargins();
            } catch (Exception ex) {
                TelneVan.Base.LibError.Show(ex);
            }
        }

        /// <summary>
        /// Writes the chosen name back into the box, because DoActionOnSelectedRecordOfReportMargin
        /// reads it from there.
        /// </summary>
        private void SelectAndSetValuesOfReportMargin( string valSelectedReportName ) {
            this.txtReportName.Text = valSelectedReportName;
            DoActionOnSelectedRecordOfReportMargin();
        }

        /// <summary>
        /// When SearchByReportName finds the report, a modal margin editor opens in the Modificar
        /// action only if its InitLookAndFeelAndSetValues succeeds. The editor is disposed whether
        /// it was shown or not.
        /// </summary>
        private void DoActionOnSelectedRecordOfReportMargin() {
            TelneVan.Reportes.LibGraphPrnReportMarginNav graphPrnReportMarginNav = new TelneVan.Reportes.LibGraphPrnReportMarginNav();
            TelneVan.Reportes.LibFrmGraphPrnReportMarginInput frmGraphPrnReportMarginInput;
            if (graphPrnReportMarginNav.SearchByReportName(this.txtReportName .Text , true )) {
                frmGraphPrnReportMarginInput = new TelneVan.Reportes.LibFrmGraphPrnReportMarginInput("Márgenes Especiales", TelneVan.DefGen.eAccionSR.Modificar);
                if (frmGraphPrnReportMarginInput.InitLookAndFeelAndSetValues(graphPrnReportMarginNav, this)) {
                    frmGraphPrnReportMarginInput.ShowDialog(this);
                }
                frmGraphPrnReportMarginInput.Dispose();
            }
        }

        /// <summary>
        /// Exceptions from the search are shown by LibError, and Cancel is never set, so focus
        /// always leaves the box.
        /// </summary>
        private void txtReportName_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
            try {
                this.SearchReportForChangeMargins();
            } catch (Exception ex) {
                TelneVan.Base.LibError.Show(ex);
            }
        }
      
        #endregion Metodos que implementan la clase Base
    }
}
