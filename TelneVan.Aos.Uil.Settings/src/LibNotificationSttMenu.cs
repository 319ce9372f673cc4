/*
 * Builds a NotificationSttMngViewModel, runs its search setup, and shows it in a LibSearchView:
 * modeless and owned by the main window when valUseInterop is 0, otherwise modal.
 */
using System.Windows;
using TelneVan.Aos.Base;
using TelneVan.Aos.Uil.Settings.ViewModel;

namespace TelneVan.Aos.Uil.Settings {
	public class LibNotificationSttMenu : ILibMenu {
		void ILibMenu.Ejecuta(eAccionSR valAction, int valUseInterop) {
			NotificationSttMngViewModel vm = new NotificationSttMngViewModel();
			vm.ExecuteSearchAndInitLookAndFeel();
			LibSearchView search = new LibSearchView(vm);
			if (valUseInterop == 0) {
				search.Owner = Application.Current.MainWindow;
				search.Show();
			} else {
				search.ShowDialog();
			}
		}
	}
}
