namespace TelneVan.Aos.UI.Wpf.Views {
	/// <summary>
	/// Vista del módulo de Respaldo (UIMefLibBackUpRestore): estado del respaldo en la nube del
	/// LibBackUpRestoreMngViewModel que recibe como DataContext; las acciones están en la cinta.
	/// </summary>
	public partial class LibBackUpRestoreInfo {
		public LibBackUpRestoreInfo() {
			InitializeComponent();
		}
	}
}
