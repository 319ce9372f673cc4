/*
 * Search adapter for current-printer records. Every data call first runs RegistraCliente, which
 * picks the rules component: a remote one from RegisterType when WorkWithRemoting is set,
 * otherwise a local LibCurrentPrinterNav. The call is then forwarded to that component. DoAction
 * does nothing, and the static chooser opens a search form through LibFkRetrieval.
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
	sealed class LibCurrentPrinterList: LibUic, ILibDbSearchModule, ILibDbSearch {
		#region Constructores
		/// <summary>
		/// Set to a new CurrentPrinter in the constructor, so it is never null right after
		/// construction.
		/// </summary>
		CurrentPrinter _Record;

		public CurrentPrinter Record {
			get {
				return this._Record;
			}
			set { this._Record = value; }
		}
		public LibCurrentPrinterList() {
			_Record = new CurrentPrinter();
		}

		#endregion
		#region Miembros de ILibBusinessComponent

		/// <summary>
		/// Reassigned on every call by RegistraCliente. If the remote object does not implement
		/// this interface, the "as" cast leaves it null, and the next call through it throws
		/// NullReferenceException.
		/// </summary>
		ILibBusinessComponentWithSearch<IList<CurrentPrinter>, IList<CurrentPrinter>> _Reglas;

		void RegistraCliente() {
			if (this.WorkWithRemoting) {
				this._Reglas = RegisterType() as ILibBusinessComponentWithSearch<IList<CurrentPrinter>, IList<CurrentPrinter>>;
			} else {
				this._Reglas = new TelneVan.Aos.Brl.PrnStt.LibCurrentPrinterNav();
			}
		}

		public bool CanBeChoosen(IList<CurrentPrinter> valRecord, eAccionSR valAction) {
			bool result = false;
			RegistraCliente();
			result = this._Reglas.CanBeChoosen(valRecord, valAction);
			return result;
		}

		#endregion
		#region Miembros de ILibDbSearch

		/// <summary>
		/// Takes MachineName from row 0 of the XML, using "" when it is absent, and packs it as a
		/// string parameter with 70 as its size argument.
		/// </summary>
		StringBuilder GetPkParams(XmlDocument valXmlRowDocument) {
			LibXmlDataParse parse = new LibXmlDataParse(valXmlRowDocument);
			LibGpParams gpParams = new LibGpParams();
			string aVal_MachineName0 = parse.GetString(0, "MachineName", ""); // Valor Id
			gpParams.AddInString("MachineName", aVal_MachineName0, 70); // Pk Param Config
			parse = null;
			return gpParams.Get();
		}

		void ILibDbSearch.DoAction(object refCallingForm, eAccionSR valAction, string valExtendedAction, XmlDocument valXmlRow) {
			// No aplica
		}

		#endregion
		#region Miembros de ILibDbSearch
		/// <summary>
		/// valQuery is ignored; the module name "Impresora Actual" is always sent instead.
		/// </summary>
		bool ILibDbSearch.GetData(string valQuery, ref XmlDocument refResulset, StringBuilder valXmlParamsExpression) {
			bool result = false;
			RegistraCliente();
			result = this._Reglas.GetDataFromModule("Impresora Actual",	ref refResulset,valXmlParamsExpression);
			return result;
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
		/// Opens the printer model search form under the "Impresoras" caption, with a new
		/// LibCurrentPrinterList as the data source. refXmlDocument is passed by reference so that
		/// ChooseRecord can replace it.
		/// </summary>
		public static bool ChoosePrinterModel(Window refOwner, ref XmlDocument refXmlDocument, List<LibSearchDefaultValues> valSearchCriteria, List<LibSearchDefaultValues> valFixedCriteria) {
			bool result = false;
			Sch.GSPrinterModelSch searchForm = new TelneVan.Aos.Uil.PrnStt.Sch.GSPrinterModelSch();
			result = LibFkRetrieval.ChooseRecord(refOwner, searchForm, ref refXmlDocument, valSearchCriteria, valFixedCriteria, "Impresoras", new LibCurrentPrinterList());
			return result;
		}

		/// <summary>
		/// Throws NotImplementedException on every call.
		/// </summary>
		TelneVan.Aos.Base.Report.ILibReportInfo TelneVan.Aos.Base.ILibDbSearch.GetDataRetrievesInstance() {
			throw new NotImplementedException();
		}
		#endregion
	}
}
