/*
 * Hosts the special-key dialog around a LibValidateKeyViewModel supplied by the caller, so the
 * caller can read its result once ShowDialog returns. It closes itself when the view model asks
 * and passes Closing and Closed on to the view model, reporting unexpected errors under the window
 * title.
 */
using static TelneVan.Aos.UI.Mvvm.Messaging.LibMessages;
using TelneVan.Aos.UI.Wpf.ViewModel;
using System;
using System.ComponentModel;

namespace TelneVan.Aos.UI.Wpf.Views {
	public partial class LibValidateKeyView :LibFrmGeneric {
		#region Construciones y Destructores
		public LibValidateKeyView(LibValidateKeyViewModel initViewModel) {
			InitializeComponent();
			DataContext = initViewModel;
			initViewModel.RequestClose += OnViewModelRequestClose;
			Closing += OnClosing;
			Closed += OnClosed;
		}
		#endregion //Construciones y Destructores
		#region Metodos Privados
		void OnViewModelRequestClose(object sender, EventArgs e) {
			try {
				var viewModel = DataContext as LibValidateKeyViewModel;
				if (IsModal() && viewModel != null) {
					// When shown modally, as LibUtil does, assigning the view model's DialogResult
					// closes the window and becomes ShowDialog's return value.
					DialogResult = viewModel.DialogResult;
				} else {
					Close();
				}
			} catch (AccessViolationException) {
				throw;
			} catch (Exception ex) {
				RaiseError.ShowError(ex, Title);
			}
		}
		void OnClosing(object sender, CancelEventArgs e) {
			try {
				var viewModel = DataContext as LibValidateKeyViewModel;
				if (viewModel != null) {
					// A true answer from the view model keeps the window open; the same flag is
					// stored back in CancelClosing.
					e.Cancel = viewModel.OnClosing();
					viewModel.CancelClosing = e.Cancel;
				}
			} catch (AccessViolationException) {
				throw;
			} catch (Exception ex) {
				RaiseError.ShowError(ex, Title);
			}
		}
		void OnClosed(object sender, EventArgs e) {
			try {
				var viewModel = DataContext as LibValidateKeyViewModel;
				if (viewModel != null) {
					viewModel.OnClosed();
				}
			} catch (AccessViolationException) {
				throw;
			} catch (Exception ex) {
				RaiseError.ShowError(ex, Title);
			}
		}
		#endregion //Metodos Privados

	}
}
