using TelneVan.Aos.UI.Mvvm;

namespace TelneVan.Aos.UI.Wpf {
	/// <summary>
	/// Ventana para los view models genéricos (no de entrada de datos): la misma ventana de
	/// LibInputView, que el manejador de mensajes elige cuando el mensaje pide la vista genérica.
	/// </summary>
	public class LibGenericView : LibInputView {
		public LibGenericView(ILibClosableViewModel initViewModel)
			: base(initViewModel) {
		}
	}
}
