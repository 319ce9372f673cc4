/*
 * Hosts LibSqlBrowseServicesViewModel and passes the window's lifetime on to it. A close request
 * from the view model ends the window, Closing asks the view model whether to stay open, and
 * Closed notifies it. Each handler re-reads DataContext and skips the view-model call when the
 * cast gives null. Errors other than access violations are shown under the window title.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Windows;
using TelneVan.Aos.Catching;
using TelneVan.Aos.DefGen;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.UI.Wpf.ViewModel;

namespace TelneVan.Aos.UI.Wpf.Views
{
	public partial class LibSqlBrowseServicesView : LibFrmGeneric
	{
		public LibSqlBrowseServicesViewModel ViewModel
		{
			get { return DataContext as LibSqlBrowseServicesViewModel; }
		}

		public LibSqlBrowseServicesView()
		{
			InitializeComponent();
			LibSqlBrowseServicesViewModel viewModel = new LibSqlBrowseServicesViewModel();
			this.DataContext = viewModel;
			viewModel.RequestClose += OnViewModelRequestClose;

			Closing += OnClosing;
			Closed += OnClosed;
		}

		private void OnViewModelRequestClose(Object sender, EventArgs e)
		{
			try
			{
				LibSqlBrowseServicesViewModel viewModel = DataContext as LibSqlBrowseServicesViewModel;
				// When the window was opened with ShowDialog, setting DialogResult closes it and
				// returns the view model's result to the caller. A window that is not modal cannot
				// take a DialogResult, so it is closed directly.
				if (IsModal() && viewModel != null)
				{
					DialogResult = viewModel.DialogResult;
				}
				else
				{
					Close();
				}
			}
			catch (AccessViolationException)
			{
				throw;
			}
			catch (Exception ex)
			{
				LibMessages.RaiseError.ShowError(ex, this.Title);
			}
		}

		private void OnClosing(Object sender, CancelEventArgs e)
		{
			try
			{
				LibSqlBrowseServicesViewModel viewModel = DataContext as LibSqlBrowseServicesViewModel;
				if (viewModel != null)
				{
					// A true value from the view model keeps the window open. The final decision
					// is copied back into CancelClosing so the view model can tell whether the
					// close went ahead.
					e.Cancel = viewModel.OnClosing();
					viewModel.CancelClosing = e.Cancel;
				}
			}
			catch (AccessViolationException)
			{
				throw;
			}
			catch (Exception ex)
			{
				LibMessages.RaiseError.ShowError(ex, this.Title);
			}
		}

		private void OnClosed(Object sender, EventArgs e)
		{
			try
			{
				LibSqlBrowseServicesViewModel viewModel = DataContext as LibSqlBrowseServicesViewModel;
				if (viewModel != null)
				{
					viewModel.OnClosed();
				}
			}
			catch (AccessViolationException)
			{
				throw;
			}
			catch (Exception ex)
			{
				LibMessages.RaiseError.ShowError(ex, this.Title);
			}
		}
	}
}
