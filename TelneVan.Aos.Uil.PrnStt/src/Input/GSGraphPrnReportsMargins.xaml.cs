/*
 * Lets the user pick a report and open a dialog that edits that report's margin, orientation and
 * paper-size settings. The constructor wires the button and text-box events, then fills the
 * information label. The search button and the text box's Validating event both run
 * SearchReportForChangeMargins. It returns at once on an empty name. Otherwise it queries the
 * margin list filtered by the typed name and passes the first row's ReportName to
 * SelectAndSetValuesOfReportMargin. That method opens the modal editor and clears the text box
 * afterwards.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Windows;
using System.Windows.Controls;
using TelneVan.Aos.Base;
using TelneVan.Aos.Catching;
using TelneVan.Aos.UI.Wpf;

namespace TelneVan.Aos.Uil.PrnStt.Input {
	/// <summary>
	/// Interaction logic for GSGraphPrnReportsMargins.xaml
	/// </summary>
	partial class GSGraphPrnReportsMargins : UserControl {
		public GSGraphPrnReportsMargins() {
			InitializeComponent();
			InitializeEvents();

			SetLookAndFeelForCurrentRecord();
		}

		/// <summary>
		/// The second paragraph is appended after a CRLF, so the label text must be assigned before
		/// the `+=`.
		/// </summary>
		void SetLookAndFeelForCurrentRecord() {
			lblInfoReportsMargins.Text = "La configuración de Márgenes Especiales le permite para el Reporte que seleccione, asignar las propiedades de Márgenes, Orientación de Página y Tamaño del Papel que usted considere necesarias para la correcta impresión en su impresora.";
			lblInfoReportsMargins.Text += LibString.CRLF() + "Las modificaciones aquí realizadas aplicarán para el reporte, lo cual significa que todos los usuarios que accesen al sistema también lo imprimirán con la configuración que usted haya designado.";
		}

		void InitializeEvents() {
			btnSearchReport.Click += btnSearchReport_Click;
			txtReportName.Validating += txtReportName_Validating;
		}

		/// <summary>
		/// The condition is built as "Gv_GraphPrnReportMargin_B1.ReportName=" plus the typed text
		/// and a column separator. The optimizable list is built from an empty string. Only row 0
		/// of the returned XML is used.
		/// </summary>
		void SearchReportForChangeMargins() {
			if (LibString.Len(txtReportName.Text) == 0) { return; }

			string valCondition = "";
			string valOptimizable = "";
			LibSearch oSearch = new LibSearch();

			System.Collections.Generic.List<LibSearchDefaultValues> condition = new System.Collections.Generic.List<LibSearchDefaultValues>();
			System.Collections.Generic.List<LibSearchDefaultValues> optimizable = new System.Collections.Generic.List<LibSearchDefaultValues>();

			valCondition = "Gv_GraphPrnReportMargin_B1.ReportName=" + txtReportName.Text
						+ LibText.ColumnSeparator();


			condition = oSearch.CreateListOfParameter(valCondition);
			optimizable = oSearch.CreateListOfParameter(valOptimizable);

			XmlDocument dataListOfChooseGraphPrnReportPhone = new XmlDocument();
			if (LibGraphPrnReportMarginList.ChooseGraphPrnReportMargin(null, ref dataListOfChooseGraphPrnReportPhone, condition, optimizable)) {
				LibXmlDataParse GpData = new LibXmlDataParse(dataListOfChooseGraphPrnReportPhone);
				SelectAndSetValuesOfReportMargin(GpData.GetString(0, "ReportName", ""));
			}
		}

		/// <summary>
		/// The editor opens in Modificar mode only when the named report's margin record loads.
		/// ShowDialog blocks, so the text box is cleared only after the dialog closes.
		/// </summary>
		private void SelectAndSetValuesOfReportMargin(string valReportName) {
			txtReportName.Text = valReportName;
			LibGraphPrnReportMarginIpl reportSelected = new LibGraphPrnReportMarginIpl();
			if (reportSelected.ChooseGraphPrnReportMargin(valReportName)) {
				LibFrmGraphPrnReportMarginInput frm = new LibFrmGraphPrnReportMarginInput("Márgenes de los Reportes", eAccionSR.Modificar, "");
				frm.InitLookAndFeelAndSetValues(reportSelected.ListGraphPrnReportMargin, reportSelected);
				frm.WindowStartupLocation = WindowStartupLocation.CenterScreen;
				frm.ShowDialog();
				txtReportName.Text = string.Empty;
			}
		}

		private void btnSearchReport_Click(object sender, RoutedEventArgs e) {
			try {
				SearchReportForChangeMargins();
			} catch (CyretraException oCyretraException) {
				LibExceptionDisplay.Show(oCyretraException, "Márgenes Especiales");
			} catch (Exception oException) {
				// AccessViolationException is rethrown unchanged. Every other non-CyretraException
				// is shown to the user and swallowed.
				if (oException is AccessViolationException) { throw; }
				LibExceptionDisplay.Show(oException);
			}
		}

		void txtReportName_Validating(object sender, CancelEventArgs e) {
			try {
				SearchReportForChangeMargins();
				// A text box that still holds text after the search cancels validation and keeps
				// focus there. For example, if the user types "X" and no report is chosen, the
				// text stays "X" and Cancel becomes true. A completed dialog clears the box, so
				// validation then passes.
				if (!LibString.IsNullOrEmpty(txtReportName.Text, true)) {
					e.Cancel = true;
				}
			} catch (CyretraException oCyretraException) {
				LibExceptionDisplay.Show(oCyretraException, "Márgenes Especiales");
			} catch (Exception oException) {
				if (oException is AccessViolationException) { throw; }
				LibExceptionDisplay.Show(oException);
			}
		}

	}
}
