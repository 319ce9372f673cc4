/*
 * The mail settings module for the shell's "Configuración para el envío de correo" component: the
 * single settings record, edited through SendMailSttViewModel. There is no list report.
 */
using System.Collections.Generic;
using TelneVan.Aos.Base;
using TelneVan.Aos.Base.Report;
using TelneVan.Aos.Ccl.Settings;
using TelneVan.Aos.UI.Mvvm;

namespace TelneVan.Aos.Uil.Settings.ViewModel {
	public class SendMailSttMngViewModel : LibMngViewModel<SendMailSttViewModel, SendMailStt> {
		public override string ModuleName {
			get {
				return "Configuración para el envío de correo";
			}
		}

		public SendMailSttMngViewModel() {
			Title = ModuleName;
		}

		protected override SendMailSttViewModel CreateNewElement(SendMailStt valModel, eAccionSR valAction) {
			return new SendMailSttViewModel(valModel ?? new SendMailStt(), valAction);
		}

		protected override ILibBusinessComponentWithSearch<IList<SendMailStt>, IList<SendMailStt>> GetBusinessComponent() {
			return new TelneVan.Aos.Brl.Settings.LibSendMailSttNav();
		}

		protected override ILibReportInfo GetDataRetrievesInstance() {
			return null;
		}

		protected override ILibRpt GetReportForList(string valModuleName, ILibReportInfo valReportInfo, LibCollFieldFormatForGrid valFieldsFormat, LibGpParams valParams) {
			return null;
		}

		protected override bool CanExecutePrintCommand() {
			return false;
		}
	}
}
