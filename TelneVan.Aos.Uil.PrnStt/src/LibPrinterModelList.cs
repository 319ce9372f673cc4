/*
 * A search-list module for printer models. Each entry point first calls RegistraCliente to pick
 * the business-rules object and then delegates to it. DoAction reloads the selected row by its
 * Model key through the PrinterModelGET procedure and checks CanBeChoosen. It then opens
 * LibFrmPrinterModelInput owned by the calling form. ChoosePrinterModel runs a lookup through
 * LibFkRetrieval with a GSPrinterModelSch search and a new instance of this class.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using TelneVan.Aos.Base;
using TelneVan.Aos.Catching;
using TelneVan.Aos.Ccl.PrnStt;
using TelneVan.Aos.Brl.PrnStt;
using TelneVan.Aos.Uil;
using TelneVan.Aos.UI.Wpf;
using TelneVan.Aos.Brl.PrnStt.Reports;
using TelneVan.Aos.Uil.PrnStt.Sch;
using ARRptM = TelneVan.Aos.Brl.PrnStt.Reports;

namespace TelneVan.Aos.Uil.PrnStt {
	sealed class LibPrinterModelList : LibUic, ILibDbSearchModule, ILibDbSearch {
		#region Constructors

		public LibPrinterModelList():base() {
			// Starts as a new empty PrinterModel. Outside the Record property, no member of this
			// class reads it.
			_Record = new TelneVan.Aos.Ccl.PrnStt.PrinterModel();
		}

		#endregion //Constructors

		#region Variables

		private PrinterModel _Record;
		private ILibBusinessMasterComponentWithSearch<System.Collections.Generic.IList<PrinterModel>, 
		System.Collections.Generic.IList<PrinterModel>> _Reglas;
		#endregion //Variables

		#region Properties

		public PrinterModel Record {
			get {
				return _Record;
			}
			set {
				_Record = value;
			}
		}
		#endregion //Properties

		#region Public Methods

		/// <summary>
		/// Runs at the start of every entry point and replaces _Reglas each time. With
		/// WorkWithRemoting it casts the RegisterType result, which throws if that object lacks the
		/// interface; otherwise it creates a local LibPrinterModelNav.
		/// </summary>
		private void RegistraCliente() {
			if (WorkWithRemoting) {
				_Reglas = (ILibBusinessMasterComponentWithSearch<System.Collections.Generic.IList<PrinterModel>, 
				System.Collections.Generic.IList<PrinterModel>>)RegisterType();
			} else {
				_Reglas = new LibPrinterModelNav();
			}
		}

		public bool CanBeChoosen(System.Collections.Generic.IList<PrinterModel> valRecord, eAccionSR valAction) {
			bool mcanBeChoosen = false;
			RegistraCliente();
			mcanBeChoosen = _Reglas.CanBeChoosen(valRecord, valAction);
			return mcanBeChoosen;
		}

		/// <summary>
		/// Reads the Model column of row 0 in the row XML, or an empty string if it is absent. It
		/// packs that value as a string parameter of length 30 for the stored procedure.
		/// </summary>
		private System.Text.StringBuilder GetPkParams(System.Xml.XmlDocument valXmlRowDocument) {
			LibXmlDataParse xmlData = new LibXmlDataParse(valXmlRowDocument);
			LibGpParams paramsForSP = new LibGpParams();
			string mModel = xmlData.GetString(0, "Model", System.String.Empty);
			paramsForSP.AddInString("Model", mModel, 30);
			xmlData = null;
			return paramsForSP.Get();
		}

		#endregion //Public Methods

		#region ILibDbSearch Members

		void ILibDbSearch.DoAction(object refCallingForm, eAccionSR valAction, string valExtendedAction, System.Xml.XmlDocument valXmlRow) {
			// Mostrar returns before anything is loaded or opened.
			if (valAction == eAccionSR.Mostrar) {
				return;
			}
			RegistraCliente();
			System.Collections.Generic.IList<PrinterModel> mListPrinterModel = _Reglas.GetData(eProcessMessageType.SpName, "PrinterModelGET", GetPkParams(valXmlRow), true);
			// A null or empty result means the selected row is no longer found, and it is reported
			// as an alert.
			if (mListPrinterModel != null && mListPrinterModel.Count>0) {
				if (_Reglas.CanBeChoosen(mListPrinterModel, valAction)) {
					LibPrinterModelIpl mPrinterModelIpl = new LibPrinterModelIpl();
					mPrinterModelIpl.ListPrinterModel = mListPrinterModel;
					LibFrmPrinterModelInput win = new LibFrmPrinterModelInput("Impresoras", valAction, valExtendedAction);
					// The window is shown modelessly only if initialization succeeds; otherwise it
					// is closed without being shown.
					if (win.InitLookAndFeelAndSetValues(mPrinterModelIpl.ListPrinterModel, mPrinterModelIpl)) {
						LibApiAwp.SetOwnerToWindow(win, refCallingForm);
						win.Show();
					}
					else {
						win.Close();
					}
				}
				else {
					throw new CyretraAlertException("No se puede escoger el registro.");
				}
			}
			else {
				throw new CyretraAlertException("El conjunto de registros seleccionados por usted en la búsqueda original ha sido modificado en la base de datos.\r\nPor favor, salga de la lista y vuelva a ejecutar la consulta para que se hagan visibles los cambios de los otros usuarios.");
			}
		}

		bool ILibDbSearch.GetData(string valQuery, ref System.Xml.XmlDocument refResulset, System.Text.StringBuilder valXmlParamsExpression) {
			bool wGetData = false;
			RegistraCliente();
			// valQuery is not passed on; the fixed module name "Impresoras" is sent instead.
			wGetData = _Reglas.GetDataFromModule("Impresoras", ref refResulset, valXmlParamsExpression);
			return wGetData;
		}

		bool ILibDbSearchModule.GetDataFromModule(string valModule, ref System.Xml.XmlDocument refXmlDocument, System.Text.StringBuilder valXmlParamsExpression) {
			RegistraCliente();
			return _Reglas.GetDataFromModule(valModule, ref refXmlDocument, valXmlParamsExpression);
		}

		TelneVan.Aos.Base.Report.ILibReportInfo ILibDbSearch.GetDataRetrievesInstance() {
			return new ARRptM.LibPrinterModelRpt();
		}

		#endregion //ILibDbSearch Members

		#region Static Methods

		public static bool ChoosePrinterModel(System.Windows.Window refOwner, ref XmlDocument refXmlDocument, List<LibSearchDefaultValues> valSearchCriteria, List<LibSearchDefaultValues> valFixedCriteria) {
			bool wModelResult = false;
			// refXmlDocument is passed by reference, so whatever ChooseRecord stores there reaches
			// the caller. The method returns ChooseRecord's result unchanged.
			wModelResult = LibFkRetrieval.ChooseRecord(refOwner, new GSPrinterModelSch(), ref refXmlDocument, valSearchCriteria, valFixedCriteria,"Impresoras",new LibPrinterModelList());
			return wModelResult;
		}

		#endregion //Static Methods
	}
}
