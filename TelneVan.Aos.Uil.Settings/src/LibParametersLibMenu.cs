/*
 * Runs the initial parameters search and opens the search window: owned by the main window and
 * non-blocking under interop, otherwise a modal dialog. valAction is not used.
 */
using TelneVan.Aos.Base;
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.Uil.Settings.ViewModel;
using System.Windows;

namespace TelneVan.Aos.Uil.Settings {
	public class LibParametersLibMenu : ILibMenu {
		void ILibMenu.Ejecuta(eAccionSR valAction, int valUseInterop) {
			ParametersLibMngViewModel vm = new ParametersLibMngViewModel();
			vm.ExecuteSearchAndInitLookAndFeel();
			LibSearchView view = new LibSearchView(vm);
			if (valUseInterop == 0) {
				view.Owner = Application.Current.MainWindow;
				view.Show();
			}
			else {
				view.ShowDialog();
			}
		}
	}
}
