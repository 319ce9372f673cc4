/*
 * Search adapter for report margin records, built the same way as the other list adapters. Every
 * data call first runs RegistraCliente to pick the remote or local rules component, then forwards
 * the call. DoAction is the path that opens a record: it reloads the chosen row by its report
 * name, checks that it can be chosen for the action, and shows the margin input window. The static
 * chooser opens the margin search form through LibFkRetrieval.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using TelneVan.Aos.Base;
using TelneVan.Aos.Catching;
using TelneVan.Aos.UI.Wpf;
using TelneVan.Aos.Ccl.PrnStt;
using TelneVan.Aos.Base.Report;
using System.Windows;

namespace TelneVan.Aos.Uil.PrnStt {
	/// <summary>
	/// Both ILibDbSearch region blocks below implement the same interface. GetData ignores valQuery
	/// and always queries the "Márgenes de los Reportes" module.
	/// </summary>
	sealed class LibGraphPrnReportMarginList: LibUic, ILibDbSearchModule, ILibDbSearch {
		#region Constructores
		GraphPrnReportMargin _Record;

		public GraphPrnReportMargin Record {
			get {
				return this._Record;
			}
			set { this._Record = value; }
		}
		public LibGraphPrnReportMarginList() {
			_Record = new GraphPrnReportMargin();
		}
		
		#endregion
		#region Miembros de ILibBusinessComponent

		ILibBusinessComponentWithSearch<IList<GraphPrnReportMargin>, IList<GraphPrnReportMargin>> _Reglas;

		void RegistraCliente() {
			if (this.WorkWithRemoting) {
				this._Reglas = RegisterType() as ILibBusinessComponentWithSearch<IList<GraphPrnReportMargin>, IList<GraphPrnReportMargin>>;
			} else {
				this._Reglas = new TelneVan.Aos.Brl.PrnStt.LibGraphPrnReportMarginNav();
			}
		}

		public bool CanBeChoosen(IList<GraphPrnReportMargin> valRecord, eAccionSR valAction) {
			bool result = false;
			RegistraCliente();
			result = this._Reglas.CanBeChoosen(valRecord, valAction);
			return result;
		}

		#endregion
		#region Miembros de ILibDbSearch

		/// <summary>
		/// Takes ReportName from row 0, using "" when it is absent, and packs it as a string
		/// parameter with 255 as its size argument. That parameter is the key for the
		/// GraphPrnReportMarginGET stored procedure.
		/// </summary>
		StringBuilder GetPkParams(XmlDocument valXmlRowDocument) {
			LibXmlDataParse parse = new LibXmlDataParse(valXmlRowDocument);
			LibGpParams gpParams = new LibGpParams();
			string aVal_ReportName0 = parse.GetString(0, "ReportName", ""); // Valor Id
			gpParams.AddInString("ReportName", aVal_ReportName0, 255); // Pk Param Config
			parse = null;
			return gpParams.Get();
		}

		/// <summary>
		/// The row is fetched again from the database, not taken from the list. A null or empty
		/// result means it changed or was removed since the search, and raises an alert asking the
		/// user to rerun the query. If CanBeChoosen rejects the rows, a different alert is raised.
		/// When InitLookAndFeelAndSetValues fails, the window is closed without ever being shown.
		/// Otherwise it gets the calling form as owner and is opened modeless with Show.
		/// </summary>
		void ILibDbSearch.DoAction(object refCallingForm, eAccionSR valAction, string valExtendedAction, XmlDocument valXmlRow) {
			if (valAction == eAccionSR.RetrieveFromDocument) return; // No se retrieva desde un documento.
			RegistraCliente();
			IList<GraphPrnReportMargin> setRecords = _Reglas.GetData(eProcessMessageType.SpName, "GraphPrnReportMarginGET", GetPkParams(valXmlRow));
			if (setRecords != null && setRecords.Count > 0) {
				if (_Reglas.CanBeChoosen(setRecords, valAction)) {
					LibGraphPrnReportMarginIpl ipl = new LibGraphPrnReportMarginIpl();
					ipl.ListGraphPrnReportMargin = setRecords;
					LibFrmGraphPrnReportMarginInput frmR =
						new LibFrmGraphPrnReportMarginInput("Márgenes de los Reportes", valAction, valExtendedAction);
					if (frmR.InitLookAndFeelAndSetValues(ipl.ListGraphPrnReportMargin, ipl)) {
						LibApiAwp.SetOwnerToWindow(frmR, refCallingForm);
						frmR.Show();
					} else {
						frmR.Close();
					}
				} else {
					throw new CyretraAlertException("No se puede escoger el registro.");
				};
			} else {
				throw new CyretraAlertException("El conjunto de registros seleccionados por usted en la búsqueda original ha sido modificado en la base de datos.\r\nPor favor, salga de la lista y vuelva a ejecutar la consulta para que se hagan visibles los cambios de los otros usuarios.");
			}
		}

		#endregion
		#region ILibDbSearch
		bool ILibDbSearch.GetData(string valQuery, ref XmlDocument refResulset, StringBuilder valXmlParamsExpression) {
			bool result = false;
			RegistraCliente();
			result = this._Reglas.GetDataFromModule("Márgenes de los Reportes", ref refResulset, valXmlParamsExpression);
			return result;
		}

		/// <summary>
		/// Throws NotImplementedException on every call.
		/// </summary>
		ILibReportInfo ILibDbSearch.GetDataRetrievesInstance() {
			throw new NotImplementedException("No aplica para este módulo");
		}
		#endregion
		#region Miembros de ILibDbSearchModule
		bool ILibDbSearchModule.GetDataFromModule(string valModule, ref XmlDocument refXmlDocument, StringBuilder valXmlParamsExpression) {
			bool result = false;
			RegistraCliente();
			result = this._Reglas.GetDataFromModule(valModule, ref refXmlDocument, valXmlParamsExpression);
			return result;
		}
		#endregion

		#region Static
		/// <summary>
		/// Opens the margin search form, with a new instance of this class as the data source.
		/// ChooseRecord's result is returned unchanged.
		/// </summary>
		public static bool ChooseGraphPrnReportMargin(Window refOwner, ref XmlDocument refXmlDocument, List<LibSearchDefaultValues> valSearchCriteria, List<LibSearchDefaultValues> valFixedCriteria) {
			bool result = false;
			Sch.GSGraphPrnReportMarginSch searchForm = new TelneVan.Aos.Uil.PrnStt.Sch.GSGraphPrnReportMarginSch();
			result = LibFkRetrieval.ChooseRecord(refOwner, searchForm, ref refXmlDocument, valSearchCriteria, valFixedCriteria, "Márgenes de los Reportes", new LibGraphPrnReportMarginList());
			return result;
		}
		#endregion
	}
}
