/*
 * Routes printer model menu actions. Insert opens an input window for a printer model. The install
 * and reinstall actions run file installation through the management view model and open no
 * window. Every other action opens the search window. A window is modeless and owned by the main
 * window when valUseInterop is 0, and modal otherwise.
 */
using System.Windows;
using TelneVan.Aos.Base;
using TelneVan.Aos.Catching;
using TelneVan.Aos.UI.Wpf;
using TelneVan.Aos.Uil.PrnStt.ViewModel;
using TelneVan.Aos.Uil.PrnStt.Views;
using TelneVan.Aos.DefGen;

namespace TelneVan.Aos.Uil.PrnStt
{
	public class LibPrinterModelMenu : ILibMenu
	{
		//==========================================================================
		//Implementacion de miembros de la interface ILibMenu
		//==========================================================================
		void ILibMenu.Ejecuta(eAccionSR valAction, int valUseInterop)
		{
			switch (valAction)
			{
				case eAccionSR.Insert:
					LibInputView libInputView = new LibInputView(CreateInputViewModel(valAction, valUseInterop));

					if (valUseInterop == 0)
					{
						libInputView.Owner = Application.Current.MainWindow;
						libInputView.Show();
					}
					else
					{
						libInputView.ShowDialog();
					}
					break;
				// Each install action builds a new management view model only to call its file
				// routine.
				case eAccionSR.InstallPrinterModel:
					PrinterModelMngViewModel prvViewModel = new PrinterModelMngViewModel();
					prvViewModel.InstallFromFile();
					break;
				case eAccionSR.ReInstallPrinterModel:
					PrinterModelMngViewModel viewModel = new PrinterModelMngViewModel();
					viewModel.ReInstallFromFile();
					break;
				// Any action without its own case here, including ones unrelated to models, ends
				// up at the search window.
				default:
					LibSearchView _libView = new LibSearchView(CreateMngViewModel(valAction, valUseInterop));

					if (valUseInterop == 0)
					{
						_libView.Owner = System.Windows.Application.Current.MainWindow;
						_libView.Show();
					}
					else
					{
						_libView.ShowDialog();
					}
					break;
			}
		}
		//==========================================================================
		private PrinterModelMngViewModel CreateMngViewModel(eAccionSR valAction, int valUseInterop)
		{
			PrinterModelMngViewModel retValue = new PrinterModelMngViewModel();

			return retValue;
		}
		//==========================================================================
		private PrinterModelViewModel CreateInputViewModel(eAccionSR valAction, int valUseInterop)
		{
			PrinterModelViewModel retValue = new PrinterModelViewModel();

			return retValue;
		}
		//==========================================================================
	}
}
