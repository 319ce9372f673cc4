/*
 * The notification settings module: the users' records for the search window and the shell's
 * "Configuración de Notificaciones" component. There is no list report for them.
 */
using System.Collections.Generic;
using TelneVan.Aos.Base;
using TelneVan.Aos.Base.Report;
using TelneVan.Aos.Brl.Settings;
using TelneVan.Aos.Ccl.Settings;
using TelneVan.Aos.UI.Mvvm;

namespace TelneVan.Aos.Uil.Settings.ViewModel {
	/// <summary>
	/// The search window's model for NotificationStt records. Each record it opens becomes a
	/// NotificationSttViewModel.
	/// </summary>
	public class NotificationSttMngViewModel : LibMngViewModel<NotificationSttViewModel, NotificationStt> {
		public override string ModuleName {
			get {
				return "Configuración de Notificaciones";
			}
		}

		public NotificationSttMngViewModel() {
			// For example, the title becomes "Buscar Configuración de Notificaciones".
			Title = "Buscar " + ModuleName;
		}

		protected override NotificationSttViewModel CreateNewElement(NotificationStt valModel, eAccionSR valAction) {
			// A null model is replaced by a new NotificationStt, so the element always has a
			// record to edit.
			return new NotificationSttViewModel(valModel ?? new NotificationStt(), valAction);
		}

		protected override ILibBusinessComponentWithSearch<IList<NotificationStt>, IList<NotificationStt>> GetBusinessComponent() {
			// Each call returns a new LibNotificationSttNav.
			return new LibNotificationSttNav();
		}

		/// <summary>
		/// No report data source exists, so null is returned.
		/// </summary>
		protected override ILibReportInfo GetDataRetrievesInstance() {
			return null;
		}

		protected override ILibRpt GetReportForList(string valModuleName, ILibReportInfo valReportInfo, LibCollFieldFormatForGrid valFieldsFormat, LibGpParams valParams) {
			return null;
		}

		/// <summary>
		/// Printing is always disabled, consistent with the null report above.
		/// </summary>
		protected override bool CanExecutePrintCommand() {
			return false;
		}
	}
}
