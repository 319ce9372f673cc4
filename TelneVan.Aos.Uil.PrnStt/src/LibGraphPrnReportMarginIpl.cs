/*
 * Reads and writes the print margin records of a named report through a business component with
 * search. Before each operation, RegistraCliente replaces _Reglas with a remoting proxy or a local
 * LibGraphPrnReportMarginNav. Insert, update and delete each wrap one record in a list and pass it
 * with an action to DoAction; only insert and update validate first, and validation requires just
 * a report name. The ILibView members cast and forward to the typed methods, and lookups overwrite
 * ListGraphPrnReportMargin with the GetData result.
 */
using System;
using System.Collections.Generic;
using TelneVan.Aos.Base;
using TelneVan.Aos.Brl.PrnStt;
using TelneVan.Aos.Ccl.PrnStt;

namespace TelneVan.Aos.Uil.PrnStt {
	public class LibGraphPrnReportMarginIpl : LibMRO, ILibView, IDisposable {
		private ILibBusinessComponentWithSearch<IList<GraphPrnReportMargin>, IList<GraphPrnReportMargin>> _Reglas = null;

		public IList<GraphPrnReportMargin> ListGraphPrnReportMargin { get; set; }
		
		/// <summary>
		/// The default instance holds one empty record, which gives an editor something to bind to
		/// before any search.
		/// </summary>
		public LibGraphPrnReportMarginIpl() {
			ListGraphPrnReportMargin = new List<GraphPrnReportMargin>();
			ListGraphPrnReportMargin.Add(new GraphPrnReportMargin());
		}

		/// <summary>
		/// The named constructor fetches the margins of that report, replacing the empty list it
		/// has just created.
		/// </summary>
		public LibGraphPrnReportMarginIpl(string initReportName) {
			ListGraphPrnReportMargin = new List<GraphPrnReportMargin>();
			FindAndSetObject(initReportName);
		}

		internal void Clear(GraphPrnReportMargin refRecord) {
			refRecord.Clear();
		}

		/// <summary>
		/// The inherited WorkWithRemoting flag is read on every call, so each operation gets a
		/// newly chosen component.
		/// </summary>
		private void RegistraCliente() {
			if (base.WorkWithRemoting) {
				_Reglas = (ILibBusinessComponentWithSearch<IList<GraphPrnReportMargin>, IList<GraphPrnReportMargin>>)RegisterType();
			} else {
				_Reglas = new LibGraphPrnReportMarginNav();
			}
		}

		void ILibView.Clear(object refRecord) {
			Clear((GraphPrnReportMargin)refRecord);
		}

		void IDisposable.Dispose() {
			throw new NotImplementedException();
		}

		bool ILibView.InsertRecord(object refRecord, out string outErrorMsg) {
			return InsertRecord((GraphPrnReportMargin)refRecord, out outErrorMsg);
		}

		string ILibView.MessageName {
			get {
				return "Márgenes de los Reportes";
			}
		}

		bool ILibView.UpdateRecord(object refRecord, eAccionSR valAction, out string outErrorMsg) {
			return UpdateRecord((GraphPrnReportMargin)refRecord, valAction, out outErrorMsg);
		}

		bool ILibView.DeleteRecord(object refRecord) {
			return DeleteRecord((GraphPrnReportMargin)refRecord);
		}

		object ILibView.NextSequential(string valSequentialName) {
			throw new NotImplementedException();
		}

		bool ILibView.SpecializedUpdateRecord(object refRecord, string valAction, out string outErrorMsg) {
			throw new NotImplementedException();
		}

		internal bool InsertRecord(GraphPrnReportMargin refRecord, out string outErrorMsg) {
			bool vResult = false;
			if (ValidateAll(refRecord, eAccionSR.Insertar, out outErrorMsg)) {
				RegistraCliente();
				IList<GraphPrnReportMargin> refList = new List<GraphPrnReportMargin>();
				refList.Add(refRecord);
				vResult = _Reglas.DoAction(refList, eAccionSR.Insertar).Success;
			}
			return vResult;
		}

		internal bool UpdateRecord(GraphPrnReportMargin refRecord, eAccionSR valAction, out string outErrorMessage) {
			bool vResult = false;
			if (ValidateAll(refRecord, valAction, out outErrorMessage)) {
				RegistraCliente();
				IList<GraphPrnReportMargin> refList = new List<GraphPrnReportMargin>();
				refList.Add(refRecord);
				vResult = _Reglas.DoAction(refList, eAccionSR.Modificar).Success;
			}
			return vResult;
		}

		internal bool DeleteRecord(GraphPrnReportMargin refRecord) {
			bool res = false;
			RegistraCliente();
			IList<GraphPrnReportMargin> refList = new List<GraphPrnReportMargin>();
			refList.Add(refRecord);
			res = (_Reglas.DoAction(refList, eAccionSR.Eliminar)).Success;

			return res;
		}

		public void FindAndSetObject(string valReportName) {
			RegistraCliente();
			LibGpParams param = new LibGpParams();
			// The report name is sent as the ReportName input string, with 255 as its length, for
			// the GraphPrnReportMarginGET request.
			param.AddInString("ReportName", valReportName, 255);
			ListGraphPrnReportMargin = _Reglas.GetData(eProcessMessageType.SpName, "GraphPrnReportMarginGET", param.Get());
		}

		public bool ValidateAll(GraphPrnReportMargin refRecord, eAccionSR valAction, out string outErrorMessage) {
			bool vResult = true;
			// Messages are cleared here once, and the report-name check is then called with false
			// so it keeps them. Information is copied to outErrorMessage afterwards.
			ClearValidationInfo();
			vResult = IsValidReportName(valAction, refRecord.ReportName, false);
			outErrorMessage = Information.ToString();
			return vResult;
		}

		public bool IsValidReportName(eAccionSR valAction, string valReportName, bool valCleanInfoBeforeStart) {
			bool vResult = true;
			// Consultar and Eliminar return true at once, leaving the collected messages
			// unchanged.
			if (valAction == eAccionSR.Consultar || valAction == eAccionSR.Eliminar) {
				return true;
			}
			if (valCleanInfoBeforeStart) {
				ClearValidationInfo();
			}
			// For example, an update with an empty report name records the required-field message
			// for 'Nombre del Informe' and fails.
			if (LibString.IsNullOrEmpty(valReportName, true)) {
				BuildValidationInfo(MsgRequiredField("Nombre del Informe"));
				vResult = false;
			}

			return vResult;
		}

		public bool ChooseGraphPrnReportMargin(string valReportName) {
			FindAndSetObject(valReportName);
			// Succeeds only when the lookup for that report produced a non-null list with at least
			// one entry.
			bool vResult = ListGraphPrnReportMargin != null && ListGraphPrnReportMargin.Count > 0;
			return vResult;
		}		
	}
}
