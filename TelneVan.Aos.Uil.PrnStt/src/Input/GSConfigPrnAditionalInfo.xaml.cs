/*
 * Lists the text-mode report definitions (.ID files) found in the printing-format folder, and
 * offers buttons to print rulers, print a test page and open the printing tips dialog. The ruler
 * and test-page actions both need a chosen printer that LibImp reports as able to print in text
 * mode. They ask for confirmation, open a printer handle, write to it, and close it in a finally
 * block. Each button handler shows CyretraException with a caption and other exceptions
 * generically, but rethrows AccessViolationException. InitializeControl runs the current-printer
 * and printer-model choosers; the model chooser is what sets LibImp.CanPrintInTextMode, the flag
 * the print actions check.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using TelneVan.Aos.Base;
using TelneVan.Aos.Catching;
using TelneVan.Aos.UI.Wpf;
using System.IO;
using TelneVan.Aos.Base.Report;
using TelneVan.Aos.UI.WpfControls;

namespace TelneVan.Aos.Uil.PrnStt.Input {
	/// <summary>
	/// Interaction logic for GSConfigPrnAditionalInfo.xaml
	/// </summary>
	internal partial class GSConfigPrnAditionalInfo : UserControl {
		#region Constructor
		public GSConfigPrnAditionalInfo() {
			InitializeComponent();
			InitializeEvents();
			// An empty pattern turns into the search "*.ID", so every report definition in the
			// folder is listed when the control is built.
			lstAvailablesTextModeReports.ItemsSource = ListOfIDFileNameWithPattern(string.Empty);
		}
		#endregion

		#region Initialize Events
		private void InitializeEvents() {
			btnPrintRules.Click += new RoutedEventHandler(btnPrintRules_Click);
			btnPrintTestPage.Click += new RoutedEventHandler(btnPrintTestPage_Click);
			btnPrintTips.Click += new RoutedEventHandler(btnPrintTips_Click);
		}
		#endregion

		#region Static methods
		/// <summary>
		/// Builds the search pattern as pattern + "." + extension, so ("AB*", "ID") searches
		/// "AB*.ID". Returns null rather than an empty array when the directory does not exist, so
		/// callers must check for null.
		/// </summary>
		public static FileInfo[] ArrayOfFilesInPath(string valPath, string valWithThisExtension, string valWhitThisPattern) {
			DirectoryInfo oPathInfo;
			FileInfo[] oListOfFiles = null;

			if (LibIO.DirExists(valPath)) {
				oPathInfo = new DirectoryInfo(valPath);
				oListOfFiles = oPathInfo.GetFiles(valWhitThisPattern + "." + valWithThisExtension);
				oPathInfo = null;
			}

			return oListOfFiles;
		}
		#endregion

		/// <summary>
		/// Turns each matching file name into a display name. For pattern "FAC",
		/// "FAC_VENTA_HOJA1.ID" loses "FAC" and ".ID" and becomes "_VENTA_HOJA1". Underscores then
		/// become spaces, "HOJA1" is deleted and the result is trimmed, giving "VENTA".
		/// </summary>
		private List<string> ListOfIDFileNameWithPattern(string valPattern) {
			List<string> resList = new List<string>();
			string fileName;

			// The pattern is upper-cased once and used both for the file search and for stripping
			// it out of each name.
			valPattern = LibString.UCase(valPattern);
			FileInfo[] arrayOfFilesInfo = ArrayOfFilesInPath(LibWorkPaths.PrintingFormatDir, "ID", valPattern + "*");
			if (arrayOfFilesInfo != null) {
				foreach (FileInfo fileInfo in arrayOfFilesInfo) {
					fileName = fileInfo.Name;
					fileName = LibString.Replace(fileName, valPattern, "");
					fileName = LibString.Replace(fileName, fileInfo.Extension, "");
					fileName = LibString.Replace(fileName, "_", " ");
					// Names containing HOJA2 are skipped, so a report split into HOJA1 and HOJA2
					// files is listed only once.
					if (LibString.InStr(fileName, "HOJA2", false) == -1) {
						fileName = LibString.Delete(fileName, "HOJA1", false);
						fileName = LibString.Trim(fileName);
						resList.Add(fileName);
					}
				}
			}
			return resList;
		}

		/// <summary>
		/// Checks run in order: a printer must be chosen, it must support text mode, and the user
		/// must confirm; only then is a handle opened.
		/// </summary>
		private void PrintRules() {
			string currentPrinter = LibImp.PrinterName;

			if (!LibString.IsNullOrEmpty(currentPrinter)) {
				if (LibImp.CanPrintInTextMode) {
					if (LibNotifier.Confirm(null, "Se procederá a imprimir las Reglas (Horizontal y Vertical) en la impresora " +
												currentPrinter + ".\n\nDesea Continuar?", "Impresión de Reglas")) {
						// The handle opened here is closed even when an exception is raised
						// while writing.
						LibImp.InitializePrinterFileHandle(currentPrinter, "Reglas");
						try {
							LibImp.PrintHorizontalRule(false);

							// The vertical ruler is offered while the handle is still open, so
							// both rulers go to the same printer job, separated by two empty
							// lines.
							if (LibNotifier.Confirm(null, "Desea imprimir la Regla Vertical?", "Impresión de Reglas")) {
								LibImp.WriteLn(string.Empty);
								LibImp.WriteLn(string.Empty);
								LibImp.PrintVerticalRule();
							}
						} finally {
							LibImp.ClosePrinterFileHandle();
						}
					}
				} else {
					LibNotifier.Alert(null, "La impresora '" + currentPrinter + "' no admite impresión en Modo Texto.","Impresión de Reglas");
				}
			} else {
				LibNotifier.Error(null, "Aún no ha sido escogida la impresora.\n" + LibCurrentPrinterIpl.MsgForLocateOptionChoosePrinter +
										"\n\nEste proceso será cancelado.", "Imprimir Reglas");
			}
		}

		/// <summary>
		/// Follows the same checks and handle lifetime as PrintRules, but writes only the test
		/// page.
		/// </summary>
		private void PrintTestPage() {
			string currentPrinter = LibImp.PrinterName;

			if (!LibString.IsNullOrEmpty(currentPrinter)) {
				if (LibImp.CanPrintInTextMode) {
					if (LibNotifier.Confirm(null, "Se procederá a imprimir la Página de Prueba en la impresora " +
												currentPrinter + ".\n\nDesea Continuar?", "Impresión de Página de Prueba")) {
						LibImp.InitializePrinterFileHandle(currentPrinter, "Pagina de Prueba");
						try {
							LibImp.PrintTestPage();
						} finally {
							LibImp.ClosePrinterFileHandle();
						}
					}
				} else {
					LibNotifier.Alert(null, "La impresora '" + currentPrinter + "' no admite impresión en Modo Texto.","Impresión de Página de Prueba");
				}
			} else {
				LibNotifier.Error(null, "Aún no ha sido escogida la impresora.\n" + LibCurrentPrinterIpl.MsgForLocateOptionChoosePrinter +
										"\n\nEste proceso será cancelado.", "Imprimir Página de Prueba");
			}
		}

		/// <summary>
		/// Shows the tips window modally, centred on the screen, and returns when it is closed.
		/// </summary>
		private void PrintTips() {
			LibFrmPrintTipsInput printTipsFrm = new LibFrmPrintTipsInput();
			printTipsFrm.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			printTipsFrm.ShowDialog();
		}

		/// <summary>
		/// The model chooser copies the first printer model's text-mode flag into
		/// LibImp.CanPrintInTextMode, which both print actions then check.
		/// </summary>
		internal void InitializeControl() {
			(new LibCurrentPrinterIpl()).ChooseCurrentPrinter();
			(new LibPrinterModelIpl()).ChoosePrinterModel();
		}

		void btnPrintRules_Click(object sender, RoutedEventArgs e) {
			try {
				PrintRules();
			} catch (CyretraException ex) {
				LibExceptionDisplay.Show(ex, null, "Información Adicional");
			} catch (Exception ex) {
				// An access violation is rethrown instead of shown, so it is not swallowed by the
				// generic handler.
				if (ex is AccessViolationException)
					throw;
				LibExceptionDisplay.Show(ex);
			}
		}

		void btnPrintTestPage_Click(object sender, RoutedEventArgs e) {
			try {
				PrintTestPage();
			} catch (CyretraException ex) {
				LibExceptionDisplay.Show(ex, null, "Información Adicional");
			} catch (Exception ex) {
				if (ex is AccessViolationException)
					throw;
				LibExceptionDisplay.Show(ex);
			}
		}

		void btnPrintTips_Click(object sender, RoutedEventArgs e) {
			try {
				PrintTips();
			} catch (CyretraException ex) {
				LibExceptionDisplay.Show(ex, null, "Información Adicional");
			} catch (Exception ex) {
				if (ex is AccessViolationException)
					throw;
				LibExceptionDisplay.Show(ex);
			}
		}
	}
}
