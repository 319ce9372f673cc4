/*
 * Keeps the printer record of one machine and sends reads, inserts, updates and deletes to a
 * business component picked on each call, either remote or local. Validation requires machine
 * name, printer name and model, except for Buscar and Borrar. ChooseCurrentPrinter reads the
 * record for the running machine and copies its printer name into LibImp. When that printer is no
 * longer installed, it deletes the record and reads again. CurrentPrinterExist runs the same check
 * on a fresh instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelneVan.Aos.DefGen;
using TelneVan.Aos.Base;
using TelneVan.Aos.Uil;
using TelneVan.Aos.Catching;
using TelneVan.Aos.ARRpt;
using TelneVan.Aos.Ccl.PrnStt;

namespace TelneVan.Aos.Uil.PrnStt {
	public class LibCurrentPrinterIpl:LibMRO, ILibView, IDisposable {
		/// <summary>
		/// Set by RegistraCliente, which every data method calls first, so it stays null until the
		/// first read or write.
		/// </summary>
		ILibBusinessComponentWithSearch<IList<CurrentPrinter>, IList<CurrentPrinter>> _Reglas;
		IList<CurrentPrinter> _ListCurrentPrinter;


		public static string MsgForLocateOptionChoosePrinter {
			get {
				return "\nPara accesar a la opción de Escoger Impresora, debe dirigirse en el menú G, seleccionar la opción 'Configuración de Impresión', una vez allí presione el botón 'Impresión Texto' y ubíquese en la pestaña 'Escoger Impresora'";
			}
		}

		#region Propiedades
		public IList<CurrentPrinter> ListCurrentPrinter {
			get {
				return _ListCurrentPrinter;
			}
			set {
				_ListCurrentPrinter = value;
			}
		}
		#endregion Propiedades
		#region Constructores
		/// <summary>
		/// The list is seeded with one empty record. ChooseCurrentPrinter replaces this list
		/// through FindAndSetObject before using it.
		/// </summary>
		public LibCurrentPrinterIpl() {
			ListCurrentPrinter = new List<CurrentPrinter>();
			ListCurrentPrinter.Add(new CurrentPrinter());
		}

		/// <summary>
		/// Reads at construction, so the list holds whatever CurrentPrinterGET returned for that
		/// machine.
		/// </summary>
		public LibCurrentPrinterIpl(string initMachineName) {
			ListCurrentPrinter = new List<CurrentPrinter>();
			FindAndSetObject(initMachineName);
		}


		#endregion Constructores
		#region Metodos Generados

		internal void Clear(CurrentPrinter refRecord) {
			refRecord.Clear();
		}

		#endregion Metodos Generados
		#region Metodos Generados AddOn


		/// <summary>
		/// Re-evaluated on every data call, so a change to WorkWithRemoting takes effect on the
		/// next operation.
		/// </summary>
		private void RegistraCliente() {
			if (WorkWithRemoting) {
				_Reglas = (ILibBusinessComponentWithSearch<IList<CurrentPrinter>, IList<CurrentPrinter>>)RegisterType();
			} else {
				_Reglas = new Brl.PrnStt.LibCurrentPrinterNav();
			}
		}

		#endregion Metodos Generados AddOn
		void ILibView.Clear(object refRecord) {
			Clear((CurrentPrinter)refRecord);
		}

		void IDisposable.Dispose() {
		}

		bool ILibView.InsertRecord(Object refRecord, out string outErrorMsg) {
			return InsertRecord((CurrentPrinter)refRecord, out outErrorMsg);
		}

		string ILibView.MessageName {
			get { return ("Impresora Actual");}
		}

		bool ILibView.UpdateRecord(object refRecord, eAccionSR valAction, out string outErrorMsg) {
			return UpdateRecord((CurrentPrinter)refRecord, valAction, out outErrorMsg);
		}

		bool ILibView.DeleteRecord(Object refRecord) {
			return DeleteRecord((CurrentPrinter)refRecord);
		}

		object ILibView.NextSequential(string valSequentialName) {
			return null;
		}

		bool ILibView.SpecializedUpdateRecord(object refRecord, string valAction, out string outErrorMsg) {
			outErrorMsg = string.Empty;
			return false;
		}

		#region Metodos Publicos
		/// <summary>
		/// When validation fails, it returns false with the collected message and never reaches the
		/// business component. The record is wrapped in a one-item list because DoAction takes a
		/// list.
		/// </summary>
		internal bool InsertRecord(CurrentPrinter refRecord, out string outErrorMsg) {
			bool result = false;
			if (ValidateAll(refRecord, eAccionSR.Insertar, out outErrorMsg)) {
				RegistraCliente();
				IList<CurrentPrinter> Lista = new List<CurrentPrinter>();
				Lista.Add(refRecord);
				result = _Reglas.DoAction(Lista, eAccionSR.Insertar, null).Success;
			}
			return result;
		}

		/// <summary>
		/// Validation runs with the caller's valAction, while the business call is always sent as
		/// Modificar.
		/// </summary>
		internal bool UpdateRecord(CurrentPrinter refRecord, eAccionSR valAction, out string outErrorMessage) {
			bool result = false;
			if (ValidateAll(refRecord, valAction, out outErrorMessage)) {
				RegistraCliente();
				IList<CurrentPrinter> Lista = new List<CurrentPrinter>();
				Lista.Add(refRecord);
				result = _Reglas.DoAction(Lista, eAccionSR.Modificar, null).Success;
			}
			return result;
		}

		/// <summary>
		/// No validation runs before the delete is sent.
		/// </summary>
		internal bool DeleteRecord(CurrentPrinter refRecord) {
			bool result = false;
			RegistraCliente();
			IList<CurrentPrinter> Lista = new List<CurrentPrinter>();
			Lista.Add(refRecord);
			result = _Reglas.DoAction(Lista, eAccionSR.Borrar, null).Success;
			return result;
		}



		/// <summary>
		/// Sends the machine name as a string parameter of length 70 to CurrentPrinterGET. The
		/// whole list is replaced by the result, which drops any seed record.
		/// </summary>
		public void FindAndSetObject(string valMachineName) {
			RegistraCliente();
			LibGpParams oGpParams = new LibGpParams();
			oGpParams.AddInString("MachineName", valMachineName, 70);
			ListCurrentPrinter = _Reglas.GetData(eProcessMessageType.SpName, "CurrentPrinterGET", oGpParams.Get());
		}
		#endregion Metodos Publicos

		#region Validaciones
		/// <summary>
		/// Validation info is cleared once here, and each check gets false, so every failing field
		/// adds its message. The ternaries keep result false once any check fails. For example, a
		/// record with a machine name but no printer name and no model returns false with two
		/// messages.
		/// </summary>
		public bool ValidateAll(CurrentPrinter refRecord, eAccionSR valAction, out string outErrorMessage) {
			bool result = true;
			ClearValidationInfo();
			result = IsValidMachineName(valAction, refRecord.MachineName, false);
			result = IsValidPrinterName(valAction, refRecord.PrinterName, false) ? result : false;
			result = IsValidPrinterModel(valAction, refRecord.PrinterModel, false) ? result : false;

			outErrorMessage = Information.ToString();
			return result;
		}

		/// <summary>
		/// Buscar and Borrar return true before any check, and they also leave the validation info
		/// untouched.
		/// </summary>
		public bool IsValidMachineName(eAccionSR valAction, string valMachineName, bool valCleanInfoBeforeStart) {
			bool result = true;
			if (valAction == eAccionSR.Buscar || valAction == eAccionSR.Borrar) {
				return true;
			}
			if (valCleanInfoBeforeStart) {
				this.ClearValidationInfo();
			}

			if (LibString.IsNullOrEmpty(valMachineName, true)) {
				BuildValidationInfo(MsgRequiredField("Nombre del Equipo"));
				result = false;
			}

			return result;
		}

		public bool IsValidPrinterName(eAccionSR valAction, string valPrinterName, bool valCleanInfoBeforeStart) {
			bool result = true;
			if (valAction == eAccionSR.Buscar || valAction == eAccionSR.Borrar) {
				return true;
			}
			if (valCleanInfoBeforeStart) {
				this.ClearValidationInfo();
			}

			if (LibString.IsNullOrEmpty(valPrinterName, true)) {
				BuildValidationInfo(MsgRequiredField("Nombre de la Impresora"));
				result = false;
			}

			return result;
		}

		public bool IsValidPrinterModel(eAccionSR valAction, string valPrinterModel, bool valCleanInfoBeforeStart) {
			bool result = true;
			if (valAction == eAccionSR.Buscar || valAction == eAccionSR.Borrar) {
				return true;
			}
			if (valCleanInfoBeforeStart) {
				this.ClearValidationInfo();
			}

			if (LibString.IsNullOrEmpty(valPrinterModel, true)) {
				BuildValidationInfo(MsgRequiredField("Modelo de Impresora"));
				result = false;
			}

			return result;
		}



		#endregion Validaciones
		#region Executor

		/// <summary>
		/// Does nothing on an empty or null list; otherwise copies the first record's printer name
		/// and sets fixed values 58 and 131.
		/// </summary>
		void FillCurrentPrinterInfo() {
			if (ListCurrentPrinter != null && ListCurrentPrinter.Count > 0) {
				CurrentPrinter objCurrentPrinter = ListCurrentPrinter[0];
				LibImp.PrinterName = objCurrentPrinter.PrinterName;
				LibImp.MaxLinPage = 58;
				LibImp.MaxChrLinCondensed80Columns = 131;
			}
		}

		CurrentPrinter GetCurrentPrinter() {
			CurrentPrinter result = null;
			if (ListCurrentPrinter != null && ListCurrentPrinter.Count > 0) {
				result = ListCurrentPrinter[0];
			}
			return result;
		}

		/// <summary>
		/// Uses LINQ Contains on a string array, so the name must match an installed printer
		/// exactly, including case.
		/// </summary>
		bool CurrentPrinterRemainsInstalledInThisMachine(string valPrinterName) {
			string[] installedPrinters = LibPrintDevices.ListNamesOfInstalledPrinters();
			bool result = installedPrinters.Contains(valPrinterName);
			return result;
		}

		/// <summary>
		/// Returns whether a record was read for this machine and still stands after the check below,
		/// which deletes it when its printer is no longer installed here.
		/// </summary>
		public bool ChooseCurrentPrinter() {
			FindAndSetObject(LibApp.MachineName());
			bool result = ListCurrentPrinter != null && ListCurrentPrinter.Count > 0;
			if (result) { // Pudo leer el registro correctamente
				FillCurrentPrinterInfo();
			}
			// Runs even when no record was read; GetCurrentPrinter then returns null and nothing
			// happens.
			CheckIfCurrentPrinterIsValidAndDeleteRecordIfNot();
			// Checked again because the validity check may have deleted the record and re-read an
			// empty list. In that case result was true, but the method returns false.
			return result && GetCurrentPrinter() != null;
		}

		public static bool CurrentPrinterExist() {
			bool result = false;
			LibCurrentPrinterIpl objCurrentPrinter = new LibCurrentPrinterIpl();
			result = objCurrentPrinter.ChooseCurrentPrinter();

			return result;
		}

		/// <summary>
		/// Calls back into ChooseCurrentPrinter, so the cycle repeats until the read returns no
		/// record, the printer is installed, or a delete fails.
		/// </summary>
		public void CheckIfCurrentPrinterIsValidAndDeleteRecordIfNot() {
			CurrentPrinter oCorrecntPrinter = GetCurrentPrinter();
			if (oCorrecntPrinter != null && !CurrentPrinterRemainsInstalledInThisMachine(oCorrecntPrinter.PrinterName)) {
				// Reads again only after the delete removed the record.
				if (DeleteRecord(oCorrecntPrinter)) {
					// Cleared before the re-read so a stale name does not stay in LibImp if no
					// record is found.
					LibImp.PrinterName = "";
					ChooseCurrentPrinter();
				}
			}
		}
		#endregion Executor
	}
}
