/*
 * Ties a window to its ILibClosableViewModel, which becomes the DataContext. The window listens to
 * the view model's RequestClose and to its own Closing and Closed events. Each handler shows any
 * error other than AccessViolationException with the window title and swallows it.
 */
using System;
using System.ComponentModel;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.UI.Mvvm.Messaging;

namespace TelneVan.Aos.UI.Wpf {
	/// <summary>
	/// Ventana de edición de un view model: sus botones de cinta arriba y su vista debajo. El view
	/// model decide cuándo cerrar (RequestClose) y si se puede cerrar (OnClosing).
	/// </summary>
	public partial class LibInputView : LibFrmGeneric {
		public LibInputView(ILibClosableViewModel initViewModel) {
			InitializeComponent();
			DataContext = initViewModel;
			initViewModel.RequestClose += OnViewModelRequestClose;
			Closing += OnClosing;
			Closed += OnClosed;
		}

		void OnViewModelRequestClose(object sender, EventArgs e) {
			try {
				ILibClosableViewModel viewModel = DataContext as ILibClosableViewModel;
				if (IsModal() && viewModel != null) {
					// On a dialog, setting DialogResult closes the window and hands the view
					// model's result to the caller of ShowDialog. A window not shown as a dialog
					// rejects DialogResult, so it uses Close instead.
					DialogResult = viewModel.DialogResult;
				} else {
					Close();
				}
			} catch (AccessViolationException) {
				throw;
			} catch (Exception ex) {
				LibMessages.RaiseError.ShowError(ex, Title);
			}
		}

		void OnClosing(object sender, CancelEventArgs e) {
			try {
				ILibClosableViewModel viewModel = DataContext as ILibClosableViewModel;
				if (viewModel != null) {
					e.Cancel = viewModel.OnClosing();
					// Tells the view model whether its own OnClosing vetoed the close.
					viewModel.CancelClosing = e.Cancel;
				}
			} catch (AccessViolationException) {
				throw;
			} catch (Exception ex) {
				LibMessages.RaiseError.ShowError(ex, Title);
			}
		}

		void OnClosed(object sender, EventArgs e) {
			try {
				ILibClosableViewModel viewModel = DataContext as ILibClosableViewModel;
				if (viewModel != null) {
					// Unsubscribing keeps a later RequestClose from reaching this closed window.
					viewModel.RequestClose -= OnViewModelRequestClose;
					viewModel.OnClosed();
				}
			} catch (AccessViolationException) {
				throw;
			} catch (Exception ex) {
				LibMessages.RaiseError.ShowError(ex, Title);
			}
		}
	}
}
