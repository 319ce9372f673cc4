/*
 * Opens the print settings screen from a menu action. The constructor stores in a shared global
 * whether the full application is running. Ejecuta builds the management view model, runs its
 * search and look-and-feel setup, and wraps it in an input window.
 */
using System.Windows;
using TelneVan.Aos.ARRpt;
using TelneVan.Aos.Base;
using TelneVan.Aos.Base.Report;
using TelneVan.Aos.Ccl.PrnStt;
using TelneVan.Aos.Catching;
using TelneVan.Aos.UI.Wpf;
using TelneVan.Aos.Uil.PrnStt.ViewModel;
using TelneVan.Aos.Uil.PrnStt.Views;

namespace TelneVan.Aos.Uil.PrnStt
{
	public class LibConfigPrnSttMenu : ILibMenu
	{
		public LibConfigPrnSttMenu(bool initIsFullAOS = false)
		{
			LibPrnSttGlobals.IsFullAOS = initIsFullAOS;
		}

		//==========================================================================
		//Implementacion de miembros de la interface ILibMenu
		//==========================================================================
		void ILibMenu.Ejecuta(eAccionSR valAction, int valUseInterop)
		{
			LibConfigPrnSttMngViewModel viewModel = new LibConfigPrnSttMngViewModel();
			viewModel.ExecuteSearchAndInitLookAndFeel();

			LibInputView libView = new LibInputView(viewModel);

			// A value of 0 shows the window modeless and owned by the WPF main window. Any other
			// value shows it modally, so the call blocks until the window closes.
			if (valUseInterop == 0)
			{
				libView.Owner = Application.Current.MainWindow;
				libView.Show();
			}
			else
			{
				libView.ShowDialog();
			}
		}
	}
}
