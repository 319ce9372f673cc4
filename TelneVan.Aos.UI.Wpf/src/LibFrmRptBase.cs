namespace TelneVan.Aos.UI.Wpf {
	/// <summary>
	/// Base de las ventanas de informes (LibReportsView): una ventana MVVM de LibFrmGeneric.
	/// </summary>
	public class LibFrmRptBase : LibFrmGeneric {
	}
}
