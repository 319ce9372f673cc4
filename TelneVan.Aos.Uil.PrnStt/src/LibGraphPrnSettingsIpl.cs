using System;
using System.Collections.Generic;
using TelneVan.Aos.Base;
using TelneVan.Aos.Brl.PrnStt;
using TelneVan.Aos.Ccl.PrnStt;

namespace TelneVan.Aos.Uil.PrnStt {
	/// <summary>
	/// View logic for the graphic print options, one record (Consecutivo 1). Saving stores the
	/// record, or adds it when there is none yet.
	/// </summary>
	public class LibGraphPrnSettingsIpl : LibMRO, ILibView {
		private const int CurrentSettingsConsecutive = 1;
		private ILibBusinessComponentWithSearch<IList<GraphPrnSettings>, IList<GraphPrnSettings>> _Reglas = null;

		public IList<GraphPrnSettings> ListGraphPrnSettings { get; set; }

		/// <summary>
		/// Reads the current record; the list is empty when there is none.
		/// </summary>
		public LibGraphPrnSettingsIpl() {
			RegistraCliente();
			LibGpParams param = new LibGpParams();
			param.AddInInteger("Consecutivo", CurrentSettingsConsecutive);
			ListGraphPrnSettings = _Reglas.GetData(eProcessMessageType.SpName, "GraphPrnSettingsGET", param.Get());
		}

		private void RegistraCliente() {
			if (base.WorkWithRemoting) {
				_Reglas = (ILibBusinessComponentWithSearch<IList<GraphPrnSettings>, IList<GraphPrnSettings>>)RegisterType();
			} else {
				_Reglas = new LibGraphPrnSettingsNav();
			}
		}

		void ILibView.Clear(object refRecord) {
			((GraphPrnSettings)refRecord).Clear();
		}

		bool ILibView.InsertRecord(object refRecord, out string outErrorMsg) {
			outErrorMsg = string.Empty;
			RegistraCliente();
			return _Reglas.DoAction(new List<GraphPrnSettings>() { (GraphPrnSettings)refRecord }, eAccionSR.Insertar).Success;
		}

		string ILibView.MessageName {
			get {
				return "Configuración de Impresión Gráfica";
			}
		}

		/// <summary>
		/// Stores the record as the current one; when it was never stored, it is added.
		/// </summary>
		bool ILibView.UpdateRecord(object refRecord, eAccionSR valAction, out string outErrorMsg) {
			GraphPrnSettings vRecord = (GraphPrnSettings)refRecord;
			outErrorMsg = string.Empty;
			vRecord.Consecutivo = CurrentSettingsConsecutive;
			RegistraCliente();
			LibGpParams param = new LibGpParams();
			param.AddInInteger("Consecutivo", CurrentSettingsConsecutive);
			eAccionSR vAction = _Reglas.GetData(eProcessMessageType.SpName, "GraphPrnSettingsGET", param.Get()).Count > 0 ? eAccionSR.Modificar : eAccionSR.Insertar;
			return _Reglas.DoAction(new List<GraphPrnSettings>() { vRecord }, vAction).Success;
		}

		bool ILibView.DeleteRecord(object refRecord) {
			RegistraCliente();
			return _Reglas.DoAction(new List<GraphPrnSettings>() { (GraphPrnSettings)refRecord }, eAccionSR.Eliminar).Success;
		}

		object ILibView.NextSequential(string valSequentialName) {
			return null;
		}

		bool ILibView.SpecializedUpdateRecord(object refRecord, string valAction, out string outErrorMsg) {
			outErrorMsg = string.Empty;
			return false;
		}
	}
}
