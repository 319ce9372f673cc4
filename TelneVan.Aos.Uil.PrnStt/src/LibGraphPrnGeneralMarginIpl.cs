/*
 * Reads and writes the general print margin records for a machine through a business component.
 * Each operation first calls RegistraCliente, which replaces _Reglas with either a remoting proxy
 * or a local LibGraphPrnGeneralMarginNav. It then wraps the single record in a list and passes it
 * with an action to DoAction. Insert and update run ValidateAll first, which only requires a
 * machine name. The explicit ILibView members cast their object argument and delegate to the typed
 * methods, and lookups replace ListGraphPrnGeneralMargin with whatever GetData returns.
 */
using System;
using System.Collections.Generic;
using TelneVan.Aos.Base;
using TelneVan.Aos.Brl.PrnStt;
using TelneVan.Aos.Ccl.PrnStt;

namespace TelneVan.Aos.Uil.PrnStt {
	public class LibGraphPrnGeneralMarginIpl : LibMRO, ILibView, IDisposable {
		private ILibBusinessComponent<IList<GraphPrnGeneralMargin>, IList<GraphPrnGeneralMargin>> _Reglas = null;

		public IList<GraphPrnGeneralMargin> ListGraphPrnGeneralMargin { get; set; }

		/// <summary>
		/// Starts with one blank record, so the list holds an entry before any lookup.
		/// </summary>
		public LibGraphPrnGeneralMarginIpl() {
			ListGraphPrnGeneralMargin = new List<GraphPrnGeneralMargin>();
			ListGraphPrnGeneralMargin.Add(new GraphPrnGeneralMargin());
		}

		/// <summary>
		/// Loads the margins for the given machine. The list built here is replaced by the result
		/// of FindAndSetObject.
		/// </summary>
		public LibGraphPrnGeneralMarginIpl(string initMachineName) {
			ListGraphPrnGeneralMargin = new List<GraphPrnGeneralMargin>();
			FindAndSetObject(initMachineName);
		}

		internal void Clear(GraphPrnGeneralMargin refRecord) {
			refRecord.Clear();
		}

		/// <summary>
		/// The component is chosen anew on each call from the inherited WorkWithRemoting flag, so a
		/// change of that flag takes effect on the next operation.
		/// </summary>
		private void RegistraCliente() {
			if (base.WorkWithRemoting) {
				_Reglas = (ILibBusinessComponent<IList<GraphPrnGeneralMargin>, IList<GraphPrnGeneralMargin>>)RegisterType();
			} else {
				_Reglas = new LibGraphPrnGeneralMarginNav();
			}
		}

		void ILibView.Clear(object refRecord) {
			Clear((GraphPrnGeneralMargin)refRecord);
		}

		void IDisposable.Dispose() {
			throw new NotImplementedException();
		}

		bool ILibView.InsertRecord(object refRecord, out string outErrorMsg) {
			return InsertRecord((GraphPrnGeneralMargin)refRecord, out outErrorMsg);
		}

		string ILibView.MessageName {
			get {
				return "Márgenes Generales de Impresión";
			}
		}

		bool ILibView.UpdateRecord(object refRecord, eAccionSR valAction, out string outErrorMsg) {
			return UpdateRecord((GraphPrnGeneralMargin)refRecord, valAction, out outErrorMsg);
		}

		bool ILibView.DeleteRecord(object refRecord) {
			return DeleteRecord((GraphPrnGeneralMargin)refRecord);
		}

		object ILibView.NextSequential(string valSequentialName) {
			throw new NotImplementedException();
		}

		bool ILibView.SpecializedUpdateRecord(object refRecord, string valAction, out string outErrorMsg) {
			throw new NotImplementedException();
		}

		internal bool InsertRecord(GraphPrnGeneralMargin refRecord, out string outErrorMsg) {
			bool vResult = false;
			if (ValidateAll(refRecord, eAccionSR.Insertar, out outErrorMsg)) {
				RegistraCliente();
				IList<GraphPrnGeneralMargin> refList = new List<GraphPrnGeneralMargin>();
				refList.Add(refRecord);
				vResult = _Reglas.DoAction(refList, eAccionSR.Insertar).Success;
			}
			return vResult;
		}

		internal bool UpdateRecord(GraphPrnGeneralMargin refRecord, eAccionSR valAction, out string outErrorMessage) {
			bool vResult = false;
			if (ValidateAll(refRecord, valAction, out outErrorMessage)) {
				RegistraCliente();
				IList<GraphPrnGeneralMargin> refList = new List<GraphPrnGeneralMargin>();
				refList.Add(refRecord);
				vResult = _Reglas.DoAction(refList, eAccionSR.Modificar).Success;
			}
			return vResult;
		}

		internal bool DeleteRecord(GraphPrnGeneralMargin refRecord) {
			bool res = false;
			RegistraCliente();
			IList<GraphPrnGeneralMargin> refList = new List<GraphPrnGeneralMargin>();
			refList.Add(refRecord);
			res = (_Reglas.DoAction(refList, eAccionSR.Eliminar)).Success;

			return res;
		}

		public void FindAndSetObject(string valMachineName) {
			RegistraCliente();
			LibGpParams param = new LibGpParams();
			// The machine name is sent as the MachineName input string, with 70 as its length, for
			// the GraphPrnGeneralMarginGET request.
			param.AddInString("MachineName", valMachineName, 70);
			ListGraphPrnGeneralMargin = _Reglas.GetData(eProcessMessageType.SpName, "GraphPrnGeneralMarginGET", param.Get());
		}

		public bool ValidateAll(GraphPrnGeneralMargin refRecord, eAccionSR valAction, out string outErrorMessage) {
			bool vResult = true;
			// Earlier messages are cleared once here, so the name check is told not to clear them
			// again. outErrorMessage receives whatever Information holds afterwards.
			ClearValidationInfo();
			vResult = IsValidMachineName(valAction, refRecord.MachineName, false);
			outErrorMessage = Information.ToString();
			return vResult;
		}

		public bool IsValidMachineName(eAccionSR valAction, string valMachineName, bool valCleanInfoBeforeStart) {
			bool vResult = true;
			// Queries and deletions skip the check and return true without touching the collected
			// messages.
			if (valAction == eAccionSR.Consultar || valAction == eAccionSR.Eliminar) {
				return true;
			}
			if (valCleanInfoBeforeStart) {
				ClearValidationInfo();
			}
			// For example, an insert with an empty name adds the required-field message for
			// 'Nombre del Equipo' and returns false.
			if (LibString.IsNullOrEmpty(valMachineName, true)) {
				BuildValidationInfo(MsgRequiredField("Nombre del Equipo"));
				vResult = false;
			}

			return vResult;
		}

		internal bool ChooseGraphPrnGeneralMargin() {
			FindAndSetObject(LibApp.MachineName());
			// True only when GetData returned a non-null list with at least one record for the
			// current machine.
			bool vResult = ListGraphPrnGeneralMargin != null && ListGraphPrnGeneralMargin.Count > 0;
			return vResult;
		}
	}
}
