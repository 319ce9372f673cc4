/*
 * The advanced parameters (GSParametersLibConfiguracionAvanzadaView): whether business
 * transactions are allowed. Saving runs as the special action, as in the other parameters screens.
 */
using System.Collections.Generic;
using System.Linq;
using TelneVan.Aos.Base;
using TelneVan.Aos.Brl.Settings;
using TelneVan.Aos.Ccl.Settings;
using TelneVan.Aos.UI.Mvvm;

namespace TelneVan.Aos.Uil.Settings.ViewModel {
	/// <summary>
	/// Edits only the business-transactions flag of the ParametersLib record.
	/// </summary>
	public class ParametersLibConfiguracionAvanzadaViewModel : LibInputViewModel<ParametersLib> {
		public ParametersLibConfiguracionAvanzadaViewModel(ParametersLib initModel, eAccionSR initAction)
			: base(initModel, initAction) {
		}

		public override string ModuleName {
			get {
				return "Configuración general";
			}
		}

		public bool AllowBusinessTransactions {
			get {
				return Model.AllowBusinessTransactionsAsBool;
			}
			set {
				// The model changes, IsDirty is set and the change is announced only when the
				// value differs. Setting the same value leaves IsDirty as it was.
				if (Model.AllowBusinessTransactionsAsBool != value) {
					Model.AllowBusinessTransactionsAsBool = value;
					IsDirty = true;
					RaisePropertyChanged("AllowBusinessTransactions");
				}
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
		/// valCustomAction is not used. The window closes only when UpdateRecord succeeds, and that
		/// result is also the dialog result.
		/// </summary>
		protected override bool ExecuteSpecialAction(string valCustomAction) {
			DialogResult = UpdateRecord();
			CloseOnActionComplete = DialogResult;
			return DialogResult;
		}
	}
}
