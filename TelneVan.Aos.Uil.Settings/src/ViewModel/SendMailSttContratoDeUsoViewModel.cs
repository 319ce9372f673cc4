/*
 * The usage agreement of the mail settings: accepting it (the action of the window) stores the
 * acceptance in the settings record, or, when there is none yet, stores the default record, which
 * carries it.
 */
using System.Collections.Generic;
using System.Linq;
using TelneVan.Aos.Base;
using TelneVan.Aos.Brl.Settings;
using TelneVan.Aos.Ccl.SendMailStt;
using TelneVan.Aos.Ccl.Settings;
using TelneVan.Aos.UI.Mvvm;

namespace TelneVan.Aos.Uil.Settings.ViewModel {
	public class SendMailSttContratoDeUsoViewModel : LibInputViewModel<SendMailStt> {
		public SendMailSttContratoDeUsoViewModel()
			: base(new SendMailStt(), eAccionSR.Modificar) {
		}

		public override string ModuleName {
			get {
				return "Contrato de uso";
			}
		}

		protected override ILibBusinessComponentWithSearch<IList<SendMailStt>, IList<SendMailStt>> GetBusinessComponent() {
			return new LibSendMailSttNav();
		}

		protected override SendMailStt FindCurrentRecord(SendMailStt valModel) {
			LibGpParams vParams = new LibGpParams();
			vParams.AddInInteger("Consecutivo", 1);
			return BusinessComponent.GetData(eProcessMessageType.QuerySpecific, "SendMailSttGET", vParams.Get()).FirstOrDefault() ?? valModel;
		}

		protected override bool UpdateRecord() {
			LibGpParams vParams = new LibGpParams();
			vParams.AddInInteger("Consecutivo", 1);
			if (BusinessComponent.GetData(eProcessMessageType.QuerySpecific, "SendMailSttGET", vParams.Get()).Count == 0) {
				return ((ILibSendMailSttPdn)BusinessComponent).InsertDefaultRecord();
			}
			Model.IsUserAgreementAcceptedAsBool = true;
			return base.UpdateRecord();
		}
	}
}
