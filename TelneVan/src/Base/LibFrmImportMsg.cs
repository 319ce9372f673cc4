/*
 * Dialog shown after an import file produced line errors; it lets the user view the error log or
 * go on importing. The constructor adds one empty page to the viewer's document. InitLookAndFeel
 * must be called before the form is shown, because it draws the explanatory text on that page. F5
 * replaces that document with a report built from the log file, once. F6 or the import button
 * closes the form with ContinueImporting set, and the caller reads that flag after the dialog
 * closes.
 */
namespace TelneVan.Base {
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	public class LibFrmImportMsg : LibFrmGenericForm {
		private System.Windows.Forms.Button btnImport;
		private System.Windows.Forms.Label lblTitImportInfo;
		private DataDynamics.ActiveReports.Viewer.Viewer arvImportError;
		private System.ComponentModel.Container components;
		private string mLogFileName;
		private System.Windows.Forms.Button btnVisualizeFile;
		/// <summary>
		/// True only after the import command; every other way of closing leaves it false.
		/// </summary>
		private bool mContinueImporting;
		private string mReportTitle;

		public LibFrmImportMsg() {
			try {
				InitializeComponent();
				InitDefaultValues();
			} catch (Exception bugTracking) {
				LibError.Show(bugTracking);
			}
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout. btnExit and ttpInfo are inherited from LibFrmGenericForm, which is why
		/// they are configured here but not created.
		/// </summary>
		private void InitializeComponent() {
			this.btnVisualizeFile = new System.Windows.Forms.Button();
			this.btnImport = new System.Windows.Forms.Button();
			this.arvImportError = new DataDynamics.ActiveReports.Viewer.Viewer();
			this.lblTitImportInfo = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// btnExit
			// 
			this.btnExit.Location = new System.Drawing.Point(48, 392);
			this.btnExit.Name = "btnExit";
			this.btnExit.Size = new System.Drawing.Size(112, 24);
			// 
			// btnVisualizeFile
			// 
			this.btnVisualizeFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnVisualizeFile.Location = new System.Drawing.Point(272, 392);
			this.btnVisualizeFile.Name = "btnVisualizeFile";
			this.btnVisualizeFile.Size = new System.Drawing.Size(112, 24);
			this.btnVisualizeFile.TabIndex = 1;
			this.btnVisualizeFile.Text = "<F5> Visualizar";
			this.ttpInfo.SetToolTip(this.btnVisualizeFile, "<F5> Visualizar");
			this.btnVisualizeFile.Click += new System.EventHandler(this.btnVisualizeFile_Click);
			// 
			// btnImport
			// 
			this.btnImport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnImport.Location = new System.Drawing.Point(496, 392);
			this.btnImport.Name = "btnImport";
			this.btnImport.Size = new System.Drawing.Size(112, 24);
			this.btnImport.TabIndex = 2;
			this.btnImport.Text = "<F6> Importar";
			this.ttpInfo.SetToolTip(this.btnImport, "<F6> Importar");
			this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
			// 
			// arvImportError
			// 
			this.arvImportError.BackColor = System.Drawing.SystemColors.Control;
			this.arvImportError.Location = new System.Drawing.Point(16, 40);
			this.arvImportError.Name = "arvImportError";
			this.arvImportError.ReportViewer.CurrentPage = 0;
			this.arvImportError.ReportViewer.MultiplePageCols = 3;
			this.arvImportError.ReportViewer.MultiplePageRows = 2;
			this.arvImportError.Size = new System.Drawing.Size(632, 336);
			this.arvImportError.TabIndex = 3;
			this.arvImportError.TableOfContents.Text = "Contents";
			this.arvImportError.TableOfContents.Width = 200;
			this.arvImportError.Toolbar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.arvImportError.Toolbar.Wrappable = false;
			// 
			// lblTitImportInfo
			// 
			this.lblTitImportInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblTitImportInfo.Location = new System.Drawing.Point(16, 8);
			this.lblTitImportInfo.Name = "lblTitImportInfo";
			this.lblTitImportInfo.Size = new System.Drawing.Size(632, 24);
			this.lblTitImportInfo.TabIndex = 4;
			this.lblTitImportInfo.Text = "lblTitImportInfo";
			this.lblTitImportInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// LibFrmImportMsg
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(664, 429);
			this.Controls.Add(this.lblTitImportInfo);
			this.Controls.Add(this.arvImportError);
			this.Controls.Add(this.btnImport);
			this.Controls.Add(this.btnVisualizeFile);
			this.Name = "LibFrmImportMsg";
			this.Text = "LibFrmImportMsg";
			this.Controls.SetChildIndex(this.btnVisualizeFile, 0);
			this.Controls.SetChildIndex(this.btnImport, 0);
			this.Controls.SetChildIndex(this.arvImportError, 0);
			this.Controls.SetChildIndex(this.lblTitImportInfo, 0);
			this.Controls.SetChildIndex(this.btnExit, 0);
			this.ResumeLayout(false);
		}

		private void InitDefaultValues() {
			StartPosition = FormStartPosition.CenterParent;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			lblTitImportInfo.ForeColor = LibColor.LabelTitleForeColor();
			AddEmptyPageToDocument();
			// The same key handler is attached to every control that can hold focus, so the
			// shortcut keys work wherever focus is.
			btnExit.KeyDown += new KeyEventHandler(CheckForSpecialKeys);
			btnImport.KeyDown += new KeyEventHandler(CheckForSpecialKeys);
			btnVisualizeFile.KeyDown += new KeyEventHandler(CheckForSpecialKeys);
			arvImportError.KeyDown += new KeyEventHandler(CheckForSpecialKeys);
		}

		private void AddEmptyPageToDocument() {
			DataDynamics.ActiveReports.Document.Page emptyPage = new DataDynamics.ActiveReports.Document.Page();
			emptyPage.Font = new Font("Courier New", 10f);
			arvImportError.Document.Pages.Add(emptyPage);
		}

		private void WriteImportInformationOnPage() {
			string information = InformationToDisplayInFirstPage();
			// Page zero exists only because the constructor added it. The text is drawn inside the
			// given box on that page.
			arvImportError.Document.Pages[0].DrawText(information, 0.34f, 0.34f, 5.55f, 8.33f);
		}

		private string InformationToDisplayInFirstPage() {
			string retValue = "Al momento de traducir el archivo de importación fueron detectados errores en algunas de las líneas que lo componen. Es conveniente que revise cuidadosamente los datos que desea ingresar al sistema antes de  continuar el proceso. ";
			retValue = retValue + LibString.CRLF() + LibString.CRLF();
			retValue = retValue + "Si usted desea visualizar las líneas con error, pulse la tecla F5 Estas líneas se encuentran grabadas en un archivo de formato texto que puede ser editado con cualquier procesador de palabras. El nombre del mismo es ";
			retValue = retValue + mLogFileName;
			retValue = retValue + LibString.CRLF() + LibString.CRLF();
			retValue = retValue + "En caso de continuar con el proceso de importar (Tecla F6), la información correspondiente a las líneas donde exista algún error no será incluida en los archivos de datos del sistema.";
			return retValue;
		}

		private void CheckForSpecialKeys(object sender, KeyEventArgs e) {
			try {
				// F5, F6 and Escape are handled only when LibBaseApi.EnterLikeTab returns false
				// for the key.
				if (!LibBaseApi.EnterLikeTab(this, sender, e.KeyCode)) {
					switch (e.KeyCode) {
						case Keys.F6:
							btnImport_Click(sender, e);
							break;
						case Keys.F5:
							// The click handler disables the button after the first view, so F5
							// shows the log at most once.
							if (btnVisualizeFile.Enabled) {
								btnVisualizeFile_Click(sender, e);
							}
							break;
						case Keys.Escape:
							btnExit_Click(sender, e);
							break;
					}
				}
			} catch (Exception bugTracking) {
				LibError.Show(bugTracking);
			}
		}

		private void btnVisualizeFile_Click(object sender, EventArgs e) {
			try {
				if (LibIO.FileExists(mLogFileName)) {
					// The heading switches to the log file name. If the log file is missing, the
					// click does nothing.
					lblTitImportInfo.Text = mLogFileName;
					LibBaseApi.DisableControl(btnVisualizeFile);
					ShowLogFile(mReportTitle);
				}
			} catch (Exception bugTracking) {
				LibError.Show(bugTracking);
			}
		}

		private void btnImport_Click(object sender, EventArgs e) {
			try {
				mContinueImporting = true;
				Close();
			} catch (Exception bugTracking) {
				LibError.Show(bugTracking);
			}
		}

		public bool ContinueImporting {
			get {
				return mContinueImporting;
			}
		}

		public void InitLookAndFeel(string valLogFileName, string valModuleName, string valReportTitle, string valFormText) {
			// Resets the flag so a reused form starts as not continuing. An empty title or caption
			// falls back to the default Spanish text.
			mContinueImporting = false;
			mLogFileName = valLogFileName;
			if (LibString.Len(valReportTitle) == 0) {
				mReportTitle = "Resumen de Líneas de errores";
			} else {
				mReportTitle = valReportTitle;
			}
			if (LibString.Len(valFormText) == 0) {
				this.Text = "Mensaje de Importación";
			} else {
				this.Text = valFormText;
			}
			lblTitImportInfo.Text = "Importación de: " + valModuleName;
			// Needs mLogFileName set above, because the drawn text includes the log file name.
			WriteImportInformationOnPage();
		}

		private void ShowLogFile(string valReportTitle) {
			DataDynamics.ActiveReports.ActiveReport3 report = new LibRpxInformeDeTextoGenerico();
			// The viewer gets the new document only when ConfigTextGenericReport returns true;
			// otherwise the first page stays as drawn.
			if (LibARGenericReport.ConfigTextGenericReport(report, valReportTitle, mLogFileName)) {
				arvImportError.Visible = true;
				report.PageSettings.Margins.Right = 0.34f;
				report.PageSettings.Margins.Left = 0.34f;
				report.PageSettings.Margins.Top = 0.069f;
				report.PageSettings.Margins.Bottom = 0.069f;
				// The document is attached before Run so the viewer shows the pages the report
				// produces.
				arvImportError.Document = report.Document;
				report.Run(true);
				arvImportError.Focus();
			}
		}
	}
}
