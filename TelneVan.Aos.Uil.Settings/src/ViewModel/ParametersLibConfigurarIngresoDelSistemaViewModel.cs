/*
 * How the program starts the session with a company: the way the company is chosen, whether it
 * is asked at start-up and whether the last one used is taken. Saving runs as the special action,
 * as in the other parameters screens.
 */
using System.Collections.Generic;
using System.Linq;
using TelneVan.Aos.Base;
using TelneVan.Aos.Brl.Settings;
using TelneVan.Aos.Ccl.Settings;
using TelneVan.Aos.UI.Mvvm;

namespace TelneVan.Aos.Uil.Settings.ViewModel {
	/// <summary>
	/// Edits three start-up fields of the ParametersLib record.
	/// </summary>
	public class ParametersLibConfigurarIngresoDelSistemaViewModel : LibInputViewModel<ParametersLib> {
		public ParametersLibConfigurarIngresoDelSistemaViewModel(ParametersLib initModel, eAccionSR initAction)
			: base(initModel, initAction) {
		}

		public override string ModuleName {
			get {
				return "Configuración general";
			}
		}

		/// <summary>
		/// The mode is read and written through the model's enum form.
		/// </summary>
		public eChooseCompanyMode ChooseCompanyMode {
			get {
				return Model.ChooseCompanyModeAsEnum;
			}
			set {
				// The model changes, IsDirty is set and the change is announced only when the
				// value differs, so setting the same value leaves IsDirty as it was.
				if (Model.ChooseCompanyModeAsEnum != value) {
					Model.ChooseCompanyModeAsEnum = value;
					IsDirty = true;
					RaisePropertyChanged("ChooseCompanyMode");
				}
			}
		}

		public bool ChooseCompanyOnStartup {
			get {
				return Model.ChooseCompanyOnStartupAsBool;
			}
			set {
				// Same rule as ChooseCompanyMode: an equal value changes nothing.
				if (Model.ChooseCompanyOnStartupAsBool != value) {
					Model.ChooseCompanyOnStartupAsBool = value;
					IsDirty = true;
					RaisePropertyChanged("ChooseCompanyOnStartup");
				}
			}
		}

		public bool ChooseLastUsedCompany {
			get {
				return Model.ChooseLastUsedCompanyAsBool;
			}
			set {
				// Same rule as ChooseCompanyMode: an equal value changes nothing.
				if (Model.ChooseLastUsedCompanyAsBool != value) {
					Model.ChooseLastUsedCompanyAsBool = value;
					IsDirty = true;
					RaisePropertyChanged("ChooseLastUsedCompany");
				}
			}
		}

		/// <summary>
		/// Each read builds the array of eChooseCompanyMode values through LibEnumHelper, giving
		/// the modes ChooseCompanyMode can take.
		/// </summary>
		public eChooseCompanyMode[] ArrayFormaDeEscogerEmpresa {
			get {
				return LibEnumHelper<eChooseCompanyMode>.GetValuesInArray();
			}
		}

		protected override ILibBusinessComponentWithSearch<IList<ParametersLib>, IList<ParametersLib>> GetBusinessComponent() {
			return new LibParametersLibNav();
		}

		/// <summary>
		/// The passed model is only checked for null. The record is always read again with
		/// Secuencial 1 through ParametersLibGET, and the result is null when none comes back.
		/// </summary>
		protected override ParametersLib FindCurrentRecord(ParametersLib valModel) {
			if (valModel == null) {
				return null;
			}
			LibGpParams vParams = new LibGpParams();
			vParams.AddInInteger("Secuencial", 1);
			return BusinessComponent.GetData(eProcessMessageType.SpName, "ParametersLibGET", vParams.Get()).FirstOrDefault();
		}

		/// <summary>
		/// valCustomAction is not used. UpdateRecord's result is both the dialog result and whether
		/// the window closes, so a failed save keeps it open.
		/// </summary>
		protected override bool ExecuteSpecialAction(string valCustomAction) {
			DialogResult = UpdateRecord();
			CloseOnActionComplete = DialogResult;
			return DialogResult;
		}
	}
}
