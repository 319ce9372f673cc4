/*
 * The manager uses this per-item view model for LibConfigPrnStt records, passing the model and
 * action straight to LibInputViewModel. The parameterless constructor opens an empty model in
 * Consultar mode. No record lookup or business component is provided, because FindCurrentRecord
 * and GetBusinessComponent return null and InitializeLookAndFeel only calls the base.
 */
using System.Collections.Generic;
using TelneVan.Aos.Base;
using TelneVan.Aos.Ccl.PrnStt;
using TelneVan.Aos.UI.Mvvm;

namespace TelneVan.Aos.Uil.PrnStt.ViewModel {
	public class LibConfigPrnSttViewModel : LibInputViewModel<LibConfigPrnStt> {
		#region Propiedades
		public override string ModuleName { get { return "Configuración de Impresión"; } }

		#endregion Propiedades

		#region Constructores

		public LibConfigPrnSttViewModel()
			: this(new LibConfigPrnStt(), eAccionSR.Consultar) {
		}

		public LibConfigPrnSttViewModel(LibConfigPrnStt initModel, eAccionSR initAction)
			: base(initModel, initAction) {
		}
		#endregion Constructores

		#region Metodos

		#region Overrides

		protected override void InitializeLookAndFeel(LibConfigPrnStt valModel) {
			base.InitializeLookAndFeel(valModel);
		} //InitializeLookAndFeel

		protected override LibConfigPrnStt FindCurrentRecord(LibConfigPrnStt valModel) {
			return null;
		}

		protected override ILibBusinessComponentWithSearch<IList<LibConfigPrnStt>, IList<LibConfigPrnStt>> GetBusinessComponent() {
			return null;
		} //GetBusinessComponent

		#endregion Overrides

		#endregion Metodos
	}
}
