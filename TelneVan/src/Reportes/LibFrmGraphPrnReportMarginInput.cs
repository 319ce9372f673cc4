/*
 * Windows Forms dialog for entering or editing one record of per-report print settings: four
 * margins, orientation and paper size, each with a check box that decides whether its value is
 * used. The record lives in a LibGraphPrnReportMarginNav navigator. After construction,
 * InitLookAndFeelAndSetValues must run before anything else, because it attaches that navigator.
 * SetFormValuesFromNavigator copies navigator fields into the controls, and
 * SetNavigatorValuesFromForm copies them back before StoreRecord inserts, updates or deletes.
 * RealizaLosCalculos re-runs on every check box change so that each value control is enabled only
 * while its check box allows it. Validating handlers ask the navigator whether each typed number
 * is acceptable and keep focus on the control when it is not.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DataDynamics.ActiveReports.Document;
using TelneVan.Base;
using TelneVan.DefGen;
using TelneVan.Navigator;
namespace TelneVan.Reportes
{
	public class LibFrmGraphPrnReportMarginInput : LibFrmBaseInputNew
	{
		/// <summary>
		/// Navigator that holds the record being edited. It is null until
		/// InitLookAndFeelAndSetValues assigns it, so every member that dereferences it depends on
		/// that call having happened first.
		/// </summary>
		private LibGraphPrnReportMarginNav insGraphPrnReportMargin;

		private Label lblReportName;

		private TextBox txtReportName;

		private CheckBox chkUserSetTopMargin;

		private CheckBox chkUserSetLeftMargin;

		private CheckBox chkUserSetBottomMargin;

		private CheckBox chkUserSetRightMargin;

		private CheckBox chkUserSetOrientation;

		private CheckBox chkUserUseLetterPaperSize;

		private Label lblTitMargenes;

		private Label lblTitPaper;

		private NumericUpDown nudUserTopMargin;

		private NumericUpDown nudUserLeftMargin;

		private NumericUpDown nudUserBottomMargin;

		private NumericUpDown nudUserRightMargin;

		private Panel pnlPaperSize;

		private NumericUpDown nudUserPaperWidth;

		private NumericUpDown nudUserPaperHeight;

		private CheckBox chkUserSetPaperHeight;

		private CheckBox chkUserSetPaperWidth;

		private Panel pnlPaperOrientation;

		private RadioButton rdbPortrait;

		private RadioButton rdbLandscape;

		private Button btnRestoreDefaultSettings;

		private Label lblInfo;

		private IContainer components;

		/// <summary>
		/// Builds the controls, locks them for read-only actions and wires events. No record data
		/// is loaded here; InitLookAndFeelAndSetValues does that.
		/// </summary>
		public LibFrmGraphPrnReportMarginInput(string initRecordUserName, eAccionSR initAction)
			: base(initRecordUserName, initAction)
		{
			try
			{
				// Must come first, since every later step touches controls that this call creates.
				this.InitializeComponent();
				// Como en LibFrmPrnSettingsInput: bajo Mono las flechas se acoplan primero, para no tapar el final de los valores.
				foreach (NumericUpDown vNud in new NumericUpDown[] { this.nudUserTopMargin, this.nudUserLeftMargin, this.nudUserBottomMargin, this.nudUserRightMargin, this.nudUserPaperWidth, this.nudUserPaperHeight }) vNud.Controls[0].SendToBack();
				// When only viewing or deleting, every field is disabled.
				this.DisableAllFieldsIfActionIn(eAccionSR.Consultar, eAccionSR.Eliminar);
				// Wired after InitializeComponent so that layout assignments made there do not
				// raise the handlers.
				this.WriteFieldEvents();
				this.DeactivateCalculatedFields();
				// The report name can be typed only when inserting; for an existing record it
				// stays fixed.
				LibBaseApi.EnableControl(this.txtReportName, this.mAction == eAccionSR.Insertar);
				// Restoring original settings is offered only while modifying an existing record.
				LibBaseApi.EnableSpecialButton(this.btnRestoreDefaultSettings, this.mAction == eAccionSR.Modificar, LibColor.ButtonForSpecialActionBackColor());
				this.lblInfo.ForeColor = LibColor.LabelFeatureInfoForeColor();
				// Clears the placeholder text that the designer puts in this label.
				this.lblInfo.Text = "";
			}
			catch (Exception ex)
			{
				LibError.Show(ex);
			}
		}

		/// <summary>
		/// Drops the navigator reference but does not dispose it; only the designer component
		/// container is disposed here.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.insGraphPrnReportMargin = null;
				if (this.components != null)
				{
					this.components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout. The inherited navigation and store buttons are repositioned, and the
		/// tab order runs through the name, each margin check box and its value, then the
		/// orientation and paper controls. Every numeric box shows two decimals and steps by 0.01,
		/// and the new form leaves Minimum and Maximum at their defaults of 0 and 100. Paper width
		/// and height sit inside pnlPaperSize so they can be toggled as a group. The two radio
		/// buttons share pnlPaperOrientation, which makes them one exclusive group. Each
		/// SetChildIndex(x, 0) call moves x to the front, so controls named later are drawn over
		/// earlier ones.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblReportName = new Label();
			this.txtReportName = new TextBox();
			this.chkUserSetTopMargin = new CheckBox();
			this.chkUserSetLeftMargin = new CheckBox();
			this.chkUserSetBottomMargin = new CheckBox();
			this.chkUserSetRightMargin = new CheckBox();
			this.chkUserSetOrientation = new CheckBox();
			this.chkUserUseLetterPaperSize = new CheckBox();
			this.lblTitMargenes = new Label();
			this.lblTitPaper = new Label();
			this.nudUserTopMargin = new NumericUpDown();
			this.nudUserLeftMargin = new NumericUpDown();
			this.nudUserBottomMargin = new NumericUpDown();
			this.nudUserRightMargin = new NumericUpDown();
			this.pnlPaperSize = new Panel();
			this.nudUserPaperWidth = new NumericUpDown();
			this.nudUserPaperHeight = new NumericUpDown();
			this.chkUserSetPaperHeight = new CheckBox();
			this.chkUserSetPaperWidth = new CheckBox();
			this.pnlPaperOrientation = new Panel();
			this.rdbLandscape = new RadioButton();
			this.rdbPortrait = new RadioButton();
			this.btnRestoreDefaultSettings = new Button();
			this.lblInfo = new Label();
			((ISupportInitialize)this.nudUserTopMargin).BeginInit();
			((ISupportInitialize)this.nudUserLeftMargin).BeginInit();
			((ISupportInitialize)this.nudUserBottomMargin).BeginInit();
			((ISupportInitialize)this.nudUserRightMargin).BeginInit();
			this.pnlPaperSize.SuspendLayout();
			((ISupportInitialize)this.nudUserPaperWidth).BeginInit();
			((ISupportInitialize)this.nudUserPaperHeight).BeginInit();
			this.pnlPaperOrientation.SuspendLayout();
			base.SuspendLayout();
			this.btnPrevious.Location = new Point(392, 264);
			this.btnPrevious.Name = "btnPrevious";
			this.btnPrevious.TabIndex = 17;
			this.btnNext.Location = new Point(504, 264);
			this.btnNext.Name = "btnNext";
			this.btnNext.TabIndex = 18;
			this.btnStore.Location = new Point(280, 264);
			this.btnStore.Name = "btnStore";
			this.btnStore.TabIndex = 16;
			this.btnExit.Location = new Point(616, 264);
			this.btnExit.Name = "btnExit";
			this.btnExit.TabIndex = 19;
			this.txtLastModified.Name = "txtLastModified";
			this.txtLastModified.TabIndex = 22;
			this.lblLastModified.Name = "lblLastModified";
			this.lblLastModified.TabIndex = 21;
			this.lblReportName.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.lblReportName.ForeColor = Color.Navy;
			this.lblReportName.Location = new Point(14, 8);
			this.lblReportName.Name = "lblReportName";
			this.lblReportName.Size = new Size(182, 16);
			this.lblReportName.TabIndex = 0;
			this.lblReportName.Text = "Nombre del Reporte";
			this.txtReportName.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.txtReportName.Location = new Point(16, 24);
			this.txtReportName.MaxLength = 255;
			this.txtReportName.Multiline = true;
			this.txtReportName.Name = "txtReportName";
			this.txtReportName.Size = new Size(688, 40);
			this.txtReportName.TabIndex = 1;
			this.txtReportName.Text = "";
			this.chkUserSetTopMargin.CheckAlign = ContentAlignment.MiddleRight;
			this.chkUserSetTopMargin.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.chkUserSetTopMargin.ForeColor = Color.Navy;
			this.chkUserSetTopMargin.Location = new Point(16, 104);
			this.chkUserSetTopMargin.Name = "chkUserSetTopMargin";
			this.chkUserSetTopMargin.Size = new Size(168, 20);
			this.chkUserSetTopMargin.TabIndex = 4;
			this.chkUserSetTopMargin.Text = "Usar este Margen Superior";
			this.chkUserSetLeftMargin.CheckAlign = ContentAlignment.MiddleRight;
			this.chkUserSetLeftMargin.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.chkUserSetLeftMargin.ForeColor = Color.Navy;
			this.chkUserSetLeftMargin.Location = new Point(16, 128);
			this.chkUserSetLeftMargin.Name = "chkUserSetLeftMargin";
			this.chkUserSetLeftMargin.Size = new Size(168, 20);
			this.chkUserSetLeftMargin.TabIndex = 6;
			this.chkUserSetLeftMargin.Text = "Usar este Margen Izquierdo";
			this.chkUserSetBottomMargin.CheckAlign = ContentAlignment.MiddleRight;
			this.chkUserSetBottomMargin.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.chkUserSetBottomMargin.ForeColor = Color.Navy;
			this.chkUserSetBottomMargin.Location = new Point(16, 152);
			this.chkUserSetBottomMargin.Name = "chkUserSetBottomMargin";
			this.chkUserSetBottomMargin.Size = new Size(168, 20);
			this.chkUserSetBottomMargin.TabIndex = 8;
			this.chkUserSetBottomMargin.Text = "Usar este Margen Inferior";
			this.chkUserSetRightMargin.CheckAlign = ContentAlignment.MiddleRight;
			this.chkUserSetRightMargin.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.chkUserSetRightMargin.ForeColor = Color.Navy;
			this.chkUserSetRightMargin.Location = new Point(16, 176);
			this.chkUserSetRightMargin.Name = "chkUserSetRightMargin";
			this.chkUserSetRightMargin.Size = new Size(168, 20);
			this.chkUserSetRightMargin.TabIndex = 10;
			this.chkUserSetRightMargin.Text = "Usar este Margen Derecho";
			this.chkUserSetOrientation.CheckAlign = ContentAlignment.MiddleRight;
			this.chkUserSetOrientation.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.chkUserSetOrientation.ForeColor = Color.Navy;
			this.chkUserSetOrientation.Location = new Point(280, 104);
			this.chkUserSetOrientation.Name = "chkUserSetOrientation";
			this.chkUserSetOrientation.Size = new Size(176, 20);
			this.chkUserSetOrientation.TabIndex = 12;
			this.chkUserSetOrientation.Text = "Usar esta Orientación";
			this.chkUserUseLetterPaperSize.CheckAlign = ContentAlignment.MiddleRight;
			this.chkUserUseLetterPaperSize.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.chkUserUseLetterPaperSize.ForeColor = Color.Navy;
			this.chkUserUseLetterPaperSize.Location = new Point(280, 168);
			this.chkUserUseLetterPaperSize.Name = "chkUserUseLetterPaperSize";
			this.chkUserUseLetterPaperSize.Size = new Size(176, 20);
			this.chkUserUseLetterPaperSize.TabIndex = 14;
			this.chkUserUseLetterPaperSize.Text = "Usar Tamaño de Papel Carta";
			this.lblTitMargenes.BackColor = Color.SteelBlue;
			this.lblTitMargenes.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.lblTitMargenes.ForeColor = Color.White;
			this.lblTitMargenes.Location = new Point(16, 72);
			this.lblTitMargenes.Name = "lblTitMargenes";
			this.lblTitMargenes.Size = new Size(248, 16);
			this.lblTitMargenes.TabIndex = 2;
			this.lblTitMargenes.Text = "Márgenes";
			this.lblTitMargenes.TextAlign = ContentAlignment.MiddleCenter;
			this.lblTitPaper.BackColor = Color.SteelBlue;
			this.lblTitPaper.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.lblTitPaper.ForeColor = Color.White;
			this.lblTitPaper.Location = new Point(272, 72);
			this.lblTitPaper.Name = "lblTitPaper";
			this.lblTitPaper.Size = new Size(432, 16);
			this.lblTitPaper.TabIndex = 3;
			this.lblTitPaper.Text = "Papel";
			this.lblTitPaper.TextAlign = ContentAlignment.MiddleCenter;
			this.nudUserTopMargin.DecimalPlaces = 2;
			this.nudUserTopMargin.Increment = new decimal(new int[]
			{
				1,
				0,
				0,
				131072
			});
			this.nudUserTopMargin.Location = new Point(200, 104);
			this.nudUserTopMargin.Name = "nudUserTopMargin";
			this.nudUserTopMargin.Size = new Size(56, 20);
			this.nudUserTopMargin.TabIndex = 5;
			this.nudUserTopMargin.TextAlign = HorizontalAlignment.Right;
			this.nudUserLeftMargin.DecimalPlaces = 2;
			this.nudUserLeftMargin.Increment = new decimal(new int[]
			{
				1,
				0,
				0,
				131072
			});
			this.nudUserLeftMargin.Location = new Point(200, 128);
			this.nudUserLeftMargin.Name = "nudUserLeftMargin";
			this.nudUserLeftMargin.Size = new Size(56, 20);
			this.nudUserLeftMargin.TabIndex = 7;
			this.nudUserLeftMargin.TextAlign = HorizontalAlignment.Right;
			this.nudUserBottomMargin.DecimalPlaces = 2;
			this.nudUserBottomMargin.Increment = new decimal(new int[]
			{
				1,
				0,
				0,
				131072
			});
			this.nudUserBottomMargin.Location = new Point(200, 152);
			this.nudUserBottomMargin.Name = "nudUserBottomMargin";
			this.nudUserBottomMargin.Size = new Size(56, 20);
			this.nudUserBottomMargin.TabIndex = 9;
			this.nudUserBottomMargin.TextAlign = HorizontalAlignment.Right;
			this.nudUserRightMargin.DecimalPlaces = 2;
			this.nudUserRightMargin.Increment = new decimal(new int[]
			{
				1,
				0,
				0,
				131072
			});
			this.nudUserRightMargin.Location = new Point(200, 176);
			this.nudUserRightMargin.Name = "nudUserRightMargin";
			this.nudUserRightMargin.Size = new Size(56, 20);
			this.nudUserRightMargin.TabIndex = 11;
			this.nudUserRightMargin.TextAlign = HorizontalAlignment.Right;
			this.pnlPaperSize.Controls.Add(this.nudUserPaperWidth);
			this.pnlPaperSize.Controls.Add(this.nudUserPaperHeight);
			this.pnlPaperSize.Controls.Add(this.chkUserSetPaperHeight);
			this.pnlPaperSize.Controls.Add(this.chkUserSetPaperWidth);
			this.pnlPaperSize.Location = new Point(464, 160);
			this.pnlPaperSize.Name = "pnlPaperSize";
			this.pnlPaperSize.Size = new Size(240, 56);
			this.pnlPaperSize.TabIndex = 15;
			this.nudUserPaperWidth.DecimalPlaces = 2;
			this.nudUserPaperWidth.Increment = new decimal(new int[]
			{
				1,
				0,
				0,
				131072
			});
			this.nudUserPaperWidth.Location = new Point(172, 8);
			this.nudUserPaperWidth.Name = "nudUserPaperWidth";
			this.nudUserPaperWidth.Size = new Size(64, 20);
			this.nudUserPaperWidth.TabIndex = 1;
			this.nudUserPaperWidth.TextAlign = HorizontalAlignment.Right;
			this.nudUserPaperHeight.DecimalPlaces = 2;
			this.nudUserPaperHeight.Increment = new decimal(new int[]
			{
				1,
				0,
				0,
				131072
			});
			this.nudUserPaperHeight.Location = new Point(172, 32);
			this.nudUserPaperHeight.Name = "nudUserPaperHeight";
			this.nudUserPaperHeight.Size = new Size(64, 20);
			this.nudUserPaperHeight.TabIndex = 3;
			this.nudUserPaperHeight.TextAlign = HorizontalAlignment.Right;
			this.chkUserSetPaperHeight.CheckAlign = ContentAlignment.MiddleRight;
			this.chkUserSetPaperHeight.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.chkUserSetPaperHeight.ForeColor = Color.Navy;
			this.chkUserSetPaperHeight.Location = new Point(4, 32);
			this.chkUserSetPaperHeight.Name = "chkUserSetPaperHeight";
			this.chkUserSetPaperHeight.Size = new Size(160, 20);
			this.chkUserSetPaperHeight.TabIndex = 2;
			this.chkUserSetPaperHeight.Text = "Usar este Alto del Papel";
			this.chkUserSetPaperWidth.CheckAlign = ContentAlignment.MiddleRight;
			this.chkUserSetPaperWidth.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.chkUserSetPaperWidth.ForeColor = Color.Navy;
			this.chkUserSetPaperWidth.Location = new Point(4, 8);
			this.chkUserSetPaperWidth.Name = "chkUserSetPaperWidth";
			this.chkUserSetPaperWidth.Size = new Size(160, 20);
			this.chkUserSetPaperWidth.TabIndex = 0;
			this.chkUserSetPaperWidth.Text = "Usar este Ancho del Papel";
			this.pnlPaperOrientation.Controls.Add(this.rdbLandscape);
			this.pnlPaperOrientation.Controls.Add(this.rdbPortrait);
			this.pnlPaperOrientation.Location = new Point(464, 96);
			this.pnlPaperOrientation.Name = "pnlPaperOrientation";
			this.pnlPaperOrientation.Size = new Size(240, 48);
			this.pnlPaperOrientation.TabIndex = 13;
			this.rdbLandscape.CheckAlign = ContentAlignment.MiddleRight;
			this.rdbLandscape.ForeColor = Color.Navy;
			this.rdbLandscape.Location = new Point(8, 24);
			this.rdbLandscape.Name = "rdbLandscape";
			this.rdbLandscape.Size = new Size(104, 16);
			this.rdbLandscape.TabIndex = 1;
			this.rdbLandscape.Text = "Horizontal";
			this.rdbPortrait.CheckAlign = ContentAlignment.MiddleRight;
			this.rdbPortrait.ForeColor = Color.Navy;
			this.rdbPortrait.Location = new Point(8, 8);
			this.rdbPortrait.Name = "rdbPortrait";
			this.rdbPortrait.Size = new Size(104, 16);
			this.rdbPortrait.TabIndex = 0;
			this.rdbPortrait.Text = "Vertical";
			this.btnRestoreDefaultSettings.Location = new Point(152, 264);
			this.btnRestoreDefaultSettings.Name = "btnRestoreDefaultSettings";
			this.btnRestoreDefaultSettings.Size = new Size(96, 24);
			this.btnRestoreDefaultSettings.TabIndex = 20;
			this.btnRestoreDefaultSettings.TabStop = false;
			this.btnRestoreDefaultSettings.Text = "Reestablecer";
			this.lblInfo.Location = new Point(304, 136);
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Size = new Size(400, 28);
			this.lblInfo.TabIndex = 23;
			this.lblInfo.Text = "lblInfo";
			this.AutoScaleBaseSize = new Size(5, 13);
			base.ClientSize = new Size(720, 309);
			base.Controls.Add(this.lblInfo);
			base.Controls.Add(this.btnRestoreDefaultSettings);
			base.Controls.Add(this.pnlPaperOrientation);
			base.Controls.Add(this.pnlPaperSize);
			base.Controls.Add(this.nudUserRightMargin);
			base.Controls.Add(this.nudUserBottomMargin);
			base.Controls.Add(this.nudUserLeftMargin);
			base.Controls.Add(this.nudUserTopMargin);
			base.Controls.Add(this.lblTitPaper);
			base.Controls.Add(this.lblTitMargenes);
			base.Controls.Add(this.chkUserUseLetterPaperSize);
			base.Controls.Add(this.chkUserSetOrientation);
			base.Controls.Add(this.chkUserSetRightMargin);
			base.Controls.Add(this.chkUserSetBottomMargin);
			base.Controls.Add(this.chkUserSetLeftMargin);
			base.Controls.Add(this.chkUserSetTopMargin);
			base.Controls.Add(this.txtReportName);
			base.Controls.Add(this.lblReportName);
			base.Name = "LibFrmGraphPrnReportMarginInput";
			base.Controls.SetChildIndex(this.lblLastModified, 0);
			base.Controls.SetChildIndex(this.txtLastModified, 0);
			base.Controls.SetChildIndex(this.btnPrevious, 0);
			base.Controls.SetChildIndex(this.btnNext, 0);
			base.Controls.SetChildIndex(this.btnStore, 0);
			base.Controls.SetChildIndex(this.btnExit, 0);
			base.Controls.SetChildIndex(this.lblReportName, 0);
			base.Controls.SetChildIndex(this.txtReportName, 0);
			base.Controls.SetChildIndex(this.chkUserSetTopMargin, 0);
			base.Controls.SetChildIndex(this.chkUserSetLeftMargin, 0);
			base.Controls.SetChildIndex(this.chkUserSetBottomMargin, 0);
			base.Controls.SetChildIndex(this.chkUserSetRightMargin, 0);
			base.Controls.SetChildIndex(this.chkUserSetOrientation, 0);
			base.Controls.SetChildIndex(this.chkUserUseLetterPaperSize, 0);
			base.Controls.SetChildIndex(this.lblTitMargenes, 0);
			base.Controls.SetChildIndex(this.lblTitPaper, 0);
			base.Controls.SetChildIndex(this.nudUserTopMargin, 0);
			base.Controls.SetChildIndex(this.nudUserLeftMargin, 0);
			base.Controls.SetChildIndex(this.nudUserBottomMargin, 0);
			base.Controls.SetChildIndex(this.nudUserRightMargin, 0);
			base.Controls.SetChildIndex(this.pnlPaperSize, 0);
			base.Controls.SetChildIndex(this.pnlPaperOrientation, 0);
			base.Controls.SetChildIndex(this.btnRestoreDefaultSettings, 0);
			base.Controls.SetChildIndex(this.lblInfo, 0);
			((ISupportInitialize)this.nudUserTopMargin).EndInit();
			((ISupportInitialize)this.nudUserLeftMargin).EndInit();
			((ISupportInitialize)this.nudUserBottomMargin).EndInit();
			((ISupportInitialize)this.nudUserRightMargin).EndInit();
			this.pnlPaperSize.ResumeLayout(false);
			((ISupportInitialize)this.nudUserPaperWidth).EndInit();
			((ISupportInitialize)this.nudUserPaperHeight).EndInit();
			this.pnlPaperOrientation.ResumeLayout(false);
			base.ResumeLayout(false);
		}

		/// <summary>
		/// All inputs and the inherited buttons send KeyDown to the base CheckForSpecialKeys. Every
		/// check box's CheckedChanged runs RealizaLosCalculos, and each numeric box gets its own
		/// Validating handler. The radio buttons have no change handler; orientation is read only
		/// when the form is copied to the navigator.
		/// </summary>
		private void WriteFieldEvents()
		{
			this.btnPrevious.KeyDown += new KeyEventHandler(this.CheckForSpecialKeys);
			this.btnNext.KeyDown += new KeyEventHandler(this.CheckForSpecialKeys);
			this.btnStore.KeyDown += new KeyEventHandler(this.CheckForSpecialKeys);
			this.btnExit.KeyDown += new KeyEventHandler(this.CheckForSpecialKeys);
			this.txtReportName.Enter += new EventHandler(this.SelectAllTextInTextBox);
			this.txtReportName.KeyDown += new KeyEventHandler(this.CheckForSpecialKeys);
			this.chkUserSetTopMargin.KeyDown += new KeyEventHandler(this.CheckForSpecialKeys);
			this.chkUserSetTopMargin.CheckedChanged += new EventHandler(this.ActivateControlsIfCheckedChanged);
			this.nudUserTopMargin.KeyDown += new KeyEventHandler(this.CheckForSpecialKeys);
			this.nudUserTopMargin.Validating += new CancelEventHandler(this.nudUserTopMargin_Validating);
			this.chkUserSetLeftMargin.KeyDown += new KeyEventHandler(this.CheckForSpecialKeys);
			this.chkUserSetLeftMargin.CheckedChanged += new EventHandler(this.ActivateControlsIfCheckedChanged);
			this.nudUserLeftMargin.KeyDown += new KeyEventHandler(this.CheckForSpecialKeys);
			this.nudUserLeftMargin.Validating += new CancelEventHandler(this.nudUserLeftMargin_Validating);
			this.chkUserSetBottomMargin.KeyDown += new KeyEventHandler(this.CheckForSpecialKeys);
			this.chkUserSetBottomMargin.CheckedChanged += new EventHandler(this.ActivateControlsIfCheckedChanged);
			this.nudUserBottomMargin.KeyDown += new KeyEventHandler(this.CheckForSpecialKeys);
			this.nudUserBottomMargin.Validating += new CancelEventHandler(this.nudUserBottomMargin_Validating);
			this.chkUserSetRightMargin.KeyDown += new KeyEventHandler(this.CheckForSpecialKeys);
			this.chkUserSetRightMargin.CheckedChanged += new EventHandler(this.ActivateControlsIfCheckedChanged);
			this.nudUserRightMargin.KeyDown += new KeyEventHandler(this.CheckForSpecialKeys);
			this.nudUserRightMargin.Validating += new CancelEventHandler(this.nudUserRightMargin_Validating);
			this.chkUserSetOrientation.KeyDown += new KeyEventHandler(this.CheckForSpecialKeys);
			this.chkUserSetOrientation.CheckedChanged += new EventHandler(this.ActivateControlsIfCheckedChanged);
			this.rdbPortrait.KeyDown += new KeyEventHandler(this.CheckForSpecialKeys);
			this.rdbLandscape.KeyDown += new KeyEventHandler(this.CheckForSpecialKeys);
			this.chkUserUseLetterPaperSize.KeyDown += new KeyEventHandler(this.CheckForSpecialKeys);
			this.chkUserUseLetterPaperSize.CheckedChanged += new EventHandler(this.ActivateControlsIfCheckedChanged);
			this.chkUserSetPaperWidth.KeyDown += new KeyEventHandler(this.CheckForSpecialKeys);
			this.chkUserSetPaperWidth.CheckedChanged += new EventHandler(this.ActivateControlsIfCheckedChanged);
			this.nudUserPaperWidth.KeyDown += new KeyEventHandler(this.CheckForSpecialKeys);
			this.nudUserPaperWidth.Validating += new CancelEventHandler(this.nudUserPaperWidth_Validating);
			this.chkUserSetPaperHeight.KeyDown += new KeyEventHandler(this.CheckForSpecialKeys);
			this.chkUserSetPaperHeight.CheckedChanged += new EventHandler(this.ActivateControlsIfCheckedChanged);
			this.nudUserPaperHeight.KeyDown += new KeyEventHandler(this.CheckForSpecialKeys);
			this.nudUserPaperHeight.Validating += new CancelEventHandler(this.nudUserPaperHeight_Validating);
			this.btnRestoreDefaultSettings.Click += new EventHandler(this.btnRestoreDefaultSettings_Click);
		}

		/// <summary>
		/// Delegates to the navigator, so it fails if called before InitLookAndFeelAndSetValues has
		/// set it.
		/// </summary>
		protected override string TableName()
		{
			return this.insGraphPrnReportMargin.GetTableName();
		}

		/// <summary>
		/// Declares no required fields to the base form; the numeric validators and the navigator's
		/// insert and update calls do the checking.
		/// </summary>
		protected override string RequiredFields()
		{
			return "";
		}

		/// <summary>
		/// Attaches the navigator and loads the form. When inserting, a fresh cleared navigator is
		/// created and any passed one is ignored. Otherwise the passed navigator is used, or an
		/// empty one if null is passed, and the current row index is remembered for navigation. It
		/// returns false and closes the form when the record cannot be chosen for the current
		/// action; that check is skipped for inserts.
		/// </summary>
		public bool InitLookAndFeelAndSetValues(LibGraphPrnReportMarginNav valGraphPrnReportMargin, Form refCallingForm)
		{
			bool result = true;
			this.mCallingForm = refCallingForm;
			if (this.mAction == eAccionSR.Insertar)
			{
				this.insGraphPrnReportMargin = new LibGraphPrnReportMarginNav();
				this.insGraphPrnReportMargin.ClrRecord();
				this.SetFormValuesFromNavigator();
				this.SetDefaultFormValues();
			}
			else
			{
				if (valGraphPrnReportMargin == null)
				{
					valGraphPrnReportMargin = new LibGraphPrnReportMarginNav();
				}
				this.insGraphPrnReportMargin = valGraphPrnReportMargin;
				// mActualRow is what PrevRow and NextRow advance and what IsFirstRow and IsLastRow
				// test.
				this.mActualRow = this.insGraphPrnReportMargin.CurrentRowIndex(true);
				this.SetFormValuesFromNavigator();
			}
			this.SetLookAndFeelForCurrentRecord();
			if (this.mAction != eAccionSR.Insertar && !this.insGraphPrnReportMargin.CanBeChoosen(this.mAction))
			{
				result = false;
				this.Close();
			}
			return result;
		}

		/// <summary>
		/// For existing records, Next is disabled on the last row and Previous on the first row; an
		/// insert leaves them untouched.
		/// </summary>
		private void SetLookAndFeelForCurrentRecord()
		{
			if (this.mAction != eAccionSR.Insertar)
			{
				LibBaseApi.EnableControl(this.btnNext, !this.insGraphPrnReportMargin.IsLastRow(this.mActualRow));
				LibBaseApi.EnableControl(this.btnPrevious, !this.insGraphPrnReportMargin.IsFirstRow(this.mActualRow));
			}
		}

		/// <summary>
		/// Copies every control into the navigator, including numeric values whose check box is
		/// off. An unchecked margin therefore still stores the number shown.
		/// </summary>
		private void SetNavigatorValuesFromForm()
		{
			this.insGraphPrnReportMargin.ReportName = this.txtReportName.Text;
			this.insGraphPrnReportMargin.UserSetTopMargin = this.chkUserSetTopMargin.Checked;
			this.insGraphPrnReportMargin.UserTopMargin = this.nudUserTopMargin.Value;
			this.insGraphPrnReportMargin.UserSetLeftMargin = this.chkUserSetLeftMargin.Checked;
			this.insGraphPrnReportMargin.UserLeftMargin = this.nudUserLeftMargin.Value;
			this.insGraphPrnReportMargin.UserSetBottomMargin = this.chkUserSetBottomMargin.Checked;
			this.insGraphPrnReportMargin.UserBottomMargin = this.nudUserBottomMargin.Value;
			this.insGraphPrnReportMargin.UserSetRightMargin = this.chkUserSetRightMargin.Checked;
			this.insGraphPrnReportMargin.UserRightMargin = this.nudUserRightMargin.Value;
			this.insGraphPrnReportMargin.UserSetOrientation = this.chkUserSetOrientation.Checked;
			// Orientation is derived from the radio buttons, not from chkUserSetOrientation.
			this.insGraphPrnReportMargin.UserOrientation = this.GetOrientationValue();
			this.insGraphPrnReportMargin.UserUseLetterPaperSize = this.chkUserUseLetterPaperSize.Checked;
			this.insGraphPrnReportMargin.UserSetPaperWidth = this.chkUserSetPaperWidth.Checked;
			this.insGraphPrnReportMargin.UserPaperWidth = this.nudUserPaperWidth.Value;
			this.insGraphPrnReportMargin.UserSetPaperHeight = this.chkUserSetPaperHeight.Checked;
			this.insGraphPrnReportMargin.UserPaperHeight = this.nudUserPaperHeight.Value;
		}

		/// <summary>
		/// Clears the controls, then loads every field. Assigning a NumericUpDown value outside
		/// 0–100 throws, so navigator values must fall in that range.
		/// </summary>
		private void SetFormValuesFromNavigator()
		{
			this.ClearAllControls();
			this.txtReportName.Text = this.insGraphPrnReportMargin.ReportName;
			this.chkUserSetTopMargin.Checked = this.insGraphPrnReportMargin.UserSetTopMargin;
			this.nudUserTopMargin.Value = this.insGraphPrnReportMargin.UserTopMargin;
			this.chkUserSetLeftMargin.Checked = this.insGraphPrnReportMargin.UserSetLeftMargin;
			this.nudUserLeftMargin.Value = this.insGraphPrnReportMargin.UserLeftMargin;
			this.chkUserSetBottomMargin.Checked = this.insGraphPrnReportMargin.UserSetBottomMargin;
			this.nudUserBottomMargin.Value = this.insGraphPrnReportMargin.UserBottomMargin;
			this.chkUserSetRightMargin.Checked = this.insGraphPrnReportMargin.UserSetRightMargin;
			this.nudUserRightMargin.Value = this.insGraphPrnReportMargin.UserRightMargin;
			this.chkUserSetOrientation.Checked = this.insGraphPrnReportMargin.UserSetOrientation;
			this.SetOrientationValue(this.insGraphPrnReportMargin.UserOrientation);
			this.chkUserUseLetterPaperSize.Checked = this.insGraphPrnReportMargin.UserUseLetterPaperSize;
			this.chkUserSetPaperWidth.Checked = this.insGraphPrnReportMargin.UserSetPaperWidth;
			this.nudUserPaperWidth.Value = this.insGraphPrnReportMargin.UserPaperWidth;
			this.chkUserSetPaperHeight.Checked = this.insGraphPrnReportMargin.UserSetPaperHeight;
			this.nudUserPaperHeight.Value = this.insGraphPrnReportMargin.UserPaperHeight;
			this.txtLastModified.Text = this.insGraphPrnReportMargin.TextDateLastModifiedForInput();
			// Setting a check box to the state it already had raises no CheckedChanged, so this
			// final call guarantees that enabled states match the loaded values.
			this.RealizaLosCalculos();
		}

		/// <summary>
		/// Saves according to mAction and returns whether the insert or update succeeded. Delete
		/// and unhandled actions always return false.
		/// </summary>
		protected override bool StoreRecord(bool valStoreAndExit)
		{
			bool result = false;
			string text;
			switch (this.mAction)
			{
			case eAccionSR.Insertar:
				// After a successful insert the navigator is cleared and the form reset, so the
				// form stays open for the next entry. Either way focus returns to the name.
				this.SetNavigatorValuesFromForm();
				result = this.insGraphPrnReportMargin.InsertRecord(out text);
				if (result)
				{
					this.insGraphPrnReportMargin.ClrRecord();
					this.SetFormValuesFromNavigator();
					this.SetDefaultFormValues();
				}
				else
				{
					LibMsg.ValidationError(this, text, this.insGraphPrnReportMargin.MessageName());
				}
				LibBaseApi.SetFocus(this, this.txtReportName);
				break;
			// The form closes only when the update succeeds and the caller asked to store and
			// exit. mAction is set to Salir before Close, and a failure keeps the form open with
			// the message shown.
			case eAccionSR.Modificar:
				this.SetNavigatorValuesFromForm();
				result = this.insGraphPrnReportMargin.UpdateRecord(eAccionSR.Modificar, out text);
				if (result)
				{
					if (valStoreAndExit)
					{
						this.mAction = eAccionSR.Salir;
						this.Close();
					}
				}
				else
				{
					LibMsg.ValidationError(this, text, this.insGraphPrnReportMargin.MessageName());
				}
				if (!valStoreAndExit)
				{
					LibBaseApi.SetFocus(this, this.txtReportName);
				}
				break;
			// The form closes after DeleteRecord regardless of its outcome.
			case eAccionSR.Eliminar:
				this.SetNavigatorValuesFromForm();
				this.insGraphPrnReportMargin.DeleteRecord();
				this.Close();
				break;
			default:
				LibMsg.Warning("Falta Programarlo para esta acción");
				break;
			}
			return result;
		}

		/// <summary>
		/// While modifying, the current record is saved before moving, and a failed save cancels
		/// the move. Other actions move without saving.
		/// </summary>
		protected override void PreviousOrNextRecord(bool valPrevious)
		{
			bool flag = true;
			if (this.mAction == eAccionSR.Modificar)
			{
				flag = this.StoreRecord(false);
			}
			if (flag)
			{
				if (valPrevious)
				{
					this.insGraphPrnReportMargin.PrevRow(ref this.mActualRow);
				}
				else
				{
					this.insGraphPrnReportMargin.NextRow(ref this.mActualRow);
				}
				this.SetFormValuesFromNavigator();
				this.SetLookAndFeelForCurrentRecord();
				// The form closes when the row just reached cannot be chosen for the current
				// action.
				if (!this.insGraphPrnReportMargin.CanBeChoosen(this.mAction))
				{
					this.mAction = eAccionSR.Salir;
					this.Close();
				}
			}
		}

		private void DeactivateCalculatedFields()
		{
		}

		private void SetDefaultFormValues()
		{
		}

		/// <summary>
		/// Recomputes which value controls are enabled; it does nothing while viewing or deleting.
		/// Example: with letter paper checked and the width check box checked, the whole paper-size
		/// panel is disabled and the width box stays disabled.
		/// </summary>
		protected override void RealizaLosCalculos()
		{
			if (this.mAction != eAccionSR.Consultar && this.mAction != eAccionSR.Eliminar)
			{
				LibBaseApi.EnableControl(this.nudUserBottomMargin, this.chkUserSetBottomMargin.Checked);
				LibBaseApi.EnableControl(this.nudUserLeftMargin, this.chkUserSetLeftMargin.Checked);
				LibBaseApi.EnableControl(this.nudUserRightMargin, this.chkUserSetRightMargin.Checked);
				LibBaseApi.EnableControl(this.nudUserTopMargin, this.chkUserSetTopMargin.Checked);
				if (this.chkUserUseLetterPaperSize.Checked)
				{
					LibBaseApi.DisableAllControls(this.pnlPaperSize.Controls);
				}
				else
				{
					// EnableAllControls also enables both numeric boxes in the panel. That is why
					// the two lines at the end of this method must run after it, turning off any
					// box whose own check box is clear.
					LibBaseApi.EnableAllControls(this.pnlPaperSize.Controls);
				}
				// The orientation radios are enabled only while their check box is both checked
				// and itself enabled.
				if (this.chkUserSetOrientation.Checked && this.chkUserSetOrientation.Enabled)
				{
					LibBaseApi.EnableAllControls(this.pnlPaperOrientation.Controls);
				}
				else
				{
					LibBaseApi.DisableAllControls(this.pnlPaperOrientation.Controls);
				}
				LibBaseApi.EnableControl(this.nudUserPaperHeight, this.chkUserSetPaperHeight.Checked && !this.chkUserUseLetterPaperSize.Checked);
				LibBaseApi.EnableControl(this.nudUserPaperWidth, this.chkUserSetPaperWidth.Checked && !this.chkUserUseLetterPaperSize.Checked);
			}
		}

		/// <summary>
		/// Anything other than the Landscape radio being checked yields Portrait.
		/// </summary>
		private PageOrientation GetOrientationValue()
		{
			PageOrientation result = PageOrientation.Portrait;
			if (this.rdbLandscape.Checked)
			{
				result = PageOrientation.Landscape;
			}
			return result;
		}

		/// <summary>
		/// Any value other than Landscape selects Portrait, so exactly one radio ends up checked.
		/// </summary>
		private void SetOrientationValue(PageOrientation valValue)
		{
			if (valValue == PageOrientation.Landscape)
			{
				this.rdbLandscape.Checked = true;
				return;
			}
			this.rdbPortrait.Checked = true;
		}

		/// <summary>
		/// Refills the controls from the navigator's Original* properties, keeping the current
		/// report name. Nothing is written to the navigator until the record is stored.
		/// </summary>
		private void btnRestoreDefaultSettings_Click(object sender, EventArgs e)
		{
			try
			{
				this.txtReportName.Text = this.insGraphPrnReportMargin.ReportName;
				this.chkUserSetTopMargin.Checked = this.insGraphPrnReportMargin.OriginalSetTopMargin;
				this.nudUserTopMargin.Value = this.insGraphPrnReportMargin.OriginalTopMargin;
				this.chkUserSetLeftMargin.Checked = this.insGraphPrnReportMargin.OriginalSetLeftMargin;
				this.nudUserLeftMargin.Value = this.insGraphPrnReportMargin.OriginalLeftMargin;
				this.chkUserSetBottomMargin.Checked = this.insGraphPrnReportMargin.OriginalSetBottomMargin;
				this.nudUserBottomMargin.Value = this.insGraphPrnReportMargin.OriginalBottomMargin;
				this.chkUserSetRightMargin.Checked = this.insGraphPrnReportMargin.OriginalSetRightMargin;
				this.nudUserRightMargin.Value = this.insGraphPrnReportMargin.OriginalRightMargin;
				this.chkUserSetOrientation.Checked = this.insGraphPrnReportMargin.OriginalSetOrientation;
				this.SetOrientationValue(this.insGraphPrnReportMargin.OriginalOrientation);
				this.chkUserUseLetterPaperSize.Checked = this.insGraphPrnReportMargin.OriginalUseLetterPaperSize;
				this.chkUserSetPaperWidth.Checked = this.insGraphPrnReportMargin.OriginalSetPaperWidth;
				this.nudUserPaperWidth.Value = this.insGraphPrnReportMargin.OriginalPaperWidth;
				this.chkUserSetPaperHeight.Checked = this.insGraphPrnReportMargin.OriginalSetPaperHeight;
				this.nudUserPaperHeight.Value = this.insGraphPrnReportMargin.OriginalPaperHeight;
				this.txtLastModified.Text = this.insGraphPrnReportMargin.TextDateLastModifiedForInput();
				this.RealizaLosCalculos();
			}
			catch (Exception ex)
			{
				LibError.Show(ex);
			}
		}

		/// <summary>
		/// Shared CheckedChanged handler for all check boxes; it only refreshes enabled states.
		/// </summary>
		private void ActivateControlsIfCheckedChanged(object sender, EventArgs e)
		{
			try
			{
				this.RealizaLosCalculos();
			}
			catch (Exception ex)
			{
				LibError.Show(ex);
			}
		}

		/// <summary>
		/// The top margin is checked against paper height and the letter-size flag, as the bottom
		/// margin is; left and right margins are checked against width. Cancelling keeps focus in
		/// the box until the value passes. If an exception is shown instead, focus is allowed to
		/// leave.
		/// </summary>
		private void nudUserTopMargin_Validating(object sender, CancelEventArgs e)
		{
			try
			{
				string text = "";
				if (!this.insGraphPrnReportMargin.IsValidUserTopMargin(this.mAction, this.nudUserTopMargin.Value, this.chkUserUseLetterPaperSize.Checked, this.nudUserPaperHeight.Value, ref text))
				{
					e.Cancel = true;
					LibMsg.ValidationError(this, text, this.insGraphPrnReportMargin.MessageName());
				}
			}
			catch (Exception ex)
			{
				LibError.Show(ex);
			}
		}

		/// <summary>
		/// Same pattern as the top margin, but measured against the paper width box.
		/// </summary>
		private void nudUserLeftMargin_Validating(object sender, CancelEventArgs e)
		{
			try
			{
				string text = "";
				if (!this.insGraphPrnReportMargin.IsValidUserLeftMargin(this.mAction, this.nudUserLeftMargin.Value, this.chkUserUseLetterPaperSize.Checked, this.nudUserPaperWidth.Value, ref text))
				{
					e.Cancel = true;
					LibMsg.ValidationError(this, text, this.insGraphPrnReportMargin.MessageName());
				}
			}
			catch (Exception ex)
			{
				LibError.Show(ex);
			}
		}

		/// <summary>
		/// Same pattern as the top margin, validated against the paper height box.
		/// </summary>
		private void nudUserBottomMargin_Validating(object sender, CancelEventArgs e)
		{
			try
			{
				string text = "";
				if (!this.insGraphPrnReportMargin.IsValidUserBottomMargin(this.mAction, this.nudUserBottomMargin.Value, this.chkUserUseLetterPaperSize.Checked, this.nudUserPaperHeight.Value, ref text))
				{
					e.Cancel = true;
					LibMsg.ValidationError(this, text, this.insGraphPrnReportMargin.MessageName());
				}
			}
			catch (Exception ex)
			{
				LibError.Show(ex);
			}
		}

		/// <summary>
		/// Same pattern, validated against the paper width box.
		/// </summary>
		private void nudUserRightMargin_Validating(object sender, CancelEventArgs e)
		{
			try
			{
				string text = "";
				if (!this.insGraphPrnReportMargin.IsValidUserRightMargin(this.mAction, this.nudUserRightMargin.Value, this.chkUserUseLetterPaperSize.Checked, this.nudUserPaperWidth.Value, ref text))
				{
					e.Cancel = true;
					LibMsg.ValidationError(this, text, this.insGraphPrnReportMargin.MessageName());
				}
			}
			catch (Exception ex)
			{
				LibError.Show(ex);
			}
		}

		/// <summary>
		/// Paper width is validated on its own, without reference to the margins or the letter-size
		/// flag.
		/// </summary>
		private void nudUserPaperWidth_Validating(object sender, CancelEventArgs e)
		{
			try
			{
				string text = "";
				if (!this.insGraphPrnReportMargin.IsValidUserPaperWidth(this.mAction, this.nudUserPaperWidth.Value, ref text))
				{
					e.Cancel = true;
					LibMsg.ValidationError(this, text, this.insGraphPrnReportMargin.MessageName());
				}
			}
			catch (Exception ex)
			{
				LibError.Show(ex);
			}
		}

		/// <summary>
		/// Paper height is validated on its own, mirroring the width handler.
		/// </summary>
		private void nudUserPaperHeight_Validating(object sender, CancelEventArgs e)
		{
			try
			{
				string text = "";
				if (!this.insGraphPrnReportMargin.IsValidUserPaperHeight(this.mAction, this.nudUserPaperHeight.Value, ref text))
				{
					e.Cancel = true;
					LibMsg.ValidationError(this, text, this.insGraphPrnReportMargin.MessageName());
				}
			}
			catch (Exception ex)
			{
				LibError.Show(ex);
			}
		}
	}
}
