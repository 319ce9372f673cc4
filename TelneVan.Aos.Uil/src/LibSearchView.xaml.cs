/*
 * Hosts a search view model and closes itself when the model raises RequestClose.
 */
using System;
using System.Windows;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.UI.Wpf;

namespace TelneVan.Aos.Uil {
	/// <summary>
	/// Interaction logic for LibSearchView.xaml
	/// </summary>
	public partial class LibSearchView : TelneVan.Aos.UI.Wpf.LibFrmGeneric {
		public LibSearchView(ILibSearchViewModel initViewModel) {
			this.InitializeComponent();
			this.DataContext = initViewModel;
			// Close requests from the model are routed to OnViewModelRequestClose; the window is
			// also registered with LibWindowsManager on creation.
			initViewModel.RequestClose += OnViewModelRequestClose;
			LibWindowsManager.RegisterOpenWindow(this);
		}

		void OnViewModelRequestClose(object sender, EventArgs e) {
			try {
				ILibSearchViewModel viewModel = sender as ILibSearchViewModel;
				// For a modal window, setting DialogResult closes it and passes the model's result
				// to ShowDialog. A modeless window, or a sender that is not the model, is simply
				// closed.
				if (IsModal() && viewModel != null)
					this.DialogResult = viewModel.DialogResult;
				else
					this.Close();
			} catch (AccessViolationException) {
				// Rethrown unchanged; any other exception is shown as an error under the window
				// title.
				throw;
			} catch (Exception excepcion) {
				LibMessages.RaiseError.ShowError(excepcion, Title);
			}
		}
	}
}
