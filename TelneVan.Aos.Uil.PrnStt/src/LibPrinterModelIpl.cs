/*
 * A client-side view over printer-model records. Every data operation first resolves the business
 * component, either a remoting-registered object or a local LibPrinterModelNav, depending on
 * WorkWithRemoting. Insert and update validate that a model is given, then send a one-element
 * list. Delete is sent without validation. FindAndSetObject replaces ListPrinterModel with the
 * rows the PrinterModelGET procedure returns for a model. ChoosePrinterModel calls it with an
 * empty string and copies the first row's text-mode flag into LibImp.
 */
using System;
using System.Collections.Generic;
using TelneVan.Aos.Base;
using TelneVan.Aos.Base.Report;
using TelneVan.Aos.Brl.PrnStt;
using TelneVan.Aos.Ccl.PrnStt;

namespace TelneVan.Aos.Uil.PrnStt {
	public class LibPrinterModelIpl : LibMRO, ILibView, IDisposable {
		#region Attributes
		/// <summary>
		/// Null until RegistraCliente runs, and replaced on every data call.
		/// </summary>
		private ILibBusinessMasterComponent<IList<PrinterModel>, IList<PrinterModel>> _Reglas;
		
		private IList<PrinterModel> _ListPrinterModel;
		#endregion

		#region Properties
		public IList<PrinterModel> ListPrinterModel {
			get { return _ListPrinterModel; }
			set { _ListPrinterModel = value; }
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Holds one blank PrinterModel, so ListPrinterModel[0] exists for InitDetailForInsert.
		/// </summary>
		public LibPrinterModelIpl() {
			ListPrinterModel = new List<PrinterModel>();
			ListPrinterModel.Add(new PrinterModel());
		}

		/// <summary>
		/// Loads from the store right away; the resulting list can be empty, which callers check.
		/// </summary>
		public LibPrinterModelIpl(string initModel) {
			ListPrinterModel = new List<PrinterModel>();
			FindAndSetObject(initModel);
		}
		#endregion

		#region Methods
		#region Execution Methods
		internal void Clear(PrinterModel refRecord) {
			refRecord.Clear();
		}

		private void RegistraCliente() {
			if (WorkWithRemoting) {
				_Reglas = (ILibBusinessMasterComponent<IList<PrinterModel>, IList<PrinterModel>>)RegisterType();
			} else {
				_Reglas = new LibPrinterModelNav();
			}
		}

		#region Metodos de la Interface ILibView
		void ILibView.Clear(object refRecord) {
			Clear((PrinterModel)refRecord);
		}

		void IDisposable.Dispose() {
		}

		/// <summary>
		/// The ILibView members cast the object to PrinterModel, so any other type throws
		/// InvalidCastException.
		/// </summary>
		bool ILibView.InsertRecord(object refRecord, out string outErrorMsg) {
			return InsertRecord((PrinterModel)refRecord, out outErrorMsg);
		}

		string ILibView.MessageName {
			get { return "Impresoras"; }
		}

		bool ILibView.UpdateRecord(object refRecord, eAccionSR valAction, out string outErrorMsg) {
			return UpdateRecord((PrinterModel)refRecord, valAction, out outErrorMsg);
		}

		bool ILibView.DeleteRecord(object refRecord) {
			return DeleteRecord((PrinterModel)refRecord);
		}

		/// <summary>
		/// These two ILibView members throw NotSupportedException on every call.
		/// </summary>
		object ILibView.NextSequential(string valSequentialName) {
			throw new NotSupportedException();
		}

		bool ILibView.SpecializedUpdateRecord(object refRecord, string valAction, out string outErrorMsg) {
			throw new NotSupportedException();
		}
		#endregion
			
		/// <summary>
		/// outErrorMsg is always set by ValidateAll. If validation fails, the store is never
		/// contacted and the result is false; otherwise it is the Success flag of DoAction.
		/// </summary>
		internal bool InsertRecord(PrinterModel refRecord, out string outErrorMsg) {
			bool retValue = false;
			if (ValidateAll(refRecord, eAccionSR.Insertar, out outErrorMsg)) {
				RegistraCliente();
				IList<PrinterModel> recordList = new List<PrinterModel>();
				recordList.Add(refRecord);
				retValue = _Reglas.DoAction(recordList, eAccionSR.Insertar, null, true).Success;
			}
			return retValue;
		}

		/// <summary>
		/// valAction only selects the validation rules; the action sent to the store is always
		/// Actualizar.
		/// </summary>
		internal bool UpdateRecord(PrinterModel refRecord, eAccionSR valAction, out string outErrorMessage) {
			bool retValue = false;
			if (ValidateAll(refRecord, valAction, out outErrorMessage)) {
				RegistraCliente();
				IList<PrinterModel> recordList = new List<PrinterModel>();
				recordList.Add(refRecord);
				retValue = _Reglas.DoAction(recordList, eAccionSR.Actualizar, null, true).Success;
			}
			return retValue;
		}

		/// <summary>
		/// Sent to the store without any validation.
		/// </summary>
		internal bool DeleteRecord(PrinterModel refRecord) {
			bool retValue = false;
			RegistraCliente();
			IList<PrinterModel> recordList = new List<PrinterModel>();
			recordList.Add(refRecord);
			retValue = _Reglas.DoAction(recordList, eAccionSR.Eliminar, null, true).Success;
			return retValue;
		}

		public void FindAndSetObject(string valModel) {
			RegistraCliente();
			LibGpParams gpParams = new LibGpParams();
			// The model goes in as an input string parameter sized 30.
			gpParams.AddInString("Model", valModel, 30);
			ListPrinterModel = _Reglas.GetData(eProcessMessageType.SpName, "PrinterModelGET", gpParams.Get(), true);
		}
		#endregion

		#region Validation Methods
		/// <summary>
		/// Clears earlier validation messages first, then passes false so IsValidModel does not
		/// clear them a second time.
		/// </summary>
		public bool ValidateAll(PrinterModel refRecord, eAccionSR valAction, out string outErrorMessage) {
			bool retValue = true;
			ClearValidationInfo();

			retValue = IsValidModel(valAction, refRecord.Model, false);

			outErrorMessage = Information.ToString();
			return retValue;
		}

		public bool IsValidModel(eAccionSR valAction, string valModel, bool valCleanInfoBeforeStart) {
			bool retValue = true;

			// Display and delete skip the model check altogether.
			if ((valAction == eAccionSR.Desplegar) || (valAction == eAccionSR.Eliminar)) {
				return true;
			}

			if (valCleanInfoBeforeStart) {
				ClearValidationInfo();
			}

			// A model that LibString.IsNullOrEmpty (with its second argument true) treats as empty
			// adds a required-field message and fails.
			if (LibString.IsNullOrEmpty(valModel, true)) {
				BuildValidationInfo(MsgRequiredField("Modelo de Impresora"));
				retValue = false;
			}
			return retValue;
		}
		#endregion

		#region Initialize Detail Methods
		public void InitDetailForInsert() {
			InitDetailPriCodForInsert();
		}

		/// <summary>
		/// Needs ListPrinterModel[0] to exist, as the parameterless constructor ensures. It then
		/// adds one blank printer code and allows adding, editing and removing codes.
		/// </summary>
		private void InitDetailPriCodForInsert() {
			if (ListPrinterModel[0].DetailPrinterCode == null) {
				ListPrinterModel[0].DetailPrinterCode = new GBindingList<PrinterCode>();
			}
			Clear(ListPrinterModel[0]);
			ListPrinterModel[0].DetailPrinterCode.Add(new PrinterCode());
			ListPrinterModel[0].DetailPrinterCode.AllowNew = true;
			ListPrinterModel[0].DetailPrinterCode.AllowEdit = true;
			ListPrinterModel[0].DetailPrinterCode.AllowRemove = true;
		}
		#endregion

		/// <summary>
		/// Returns true when at least one model comes back; only then is LibImp's text-mode flag
		/// updated.
		/// </summary>
		internal bool ChoosePrinterModel() {
			FindAndSetObject(string.Empty);
			bool retValue = (ListPrinterModel != null && ListPrinterModel.Count > 0);
			if (retValue) {
				FillPrinterModelInfo();
			}
			return retValue;
		}

		/// <summary>
		/// Only the first model's flag is used, whatever the number of rows returned.
		/// </summary>
		private void FillPrinterModelInfo() {
			if (ListPrinterModel != null && ListPrinterModel.Count > 0) {
				PrinterModel pModel = ListPrinterModel[0];
				LibImp.CanPrintInTextMode = pModel.CanPrintInTextModeAsBool;
			}
		}
		#endregion
	}	
}
