/*
 * Hosts the database restructure dialog. The constructor builds LibRestructureDbViewModel from the
 * given restructure objects, version strings, config key and backup settings, lets
 * LibMefBootstrapper compose its parts, and binds it as DataContext. The window then forwards the
 * view model's close request and its own Closing and Closed events back to that view model.
 */
using System;
using System.ComponentModel;
using TelneVan.Aos.Base;
using TelneVan.Aos.UI.Composition;
using static TelneVan.Aos.UI.Mvvm.Messaging.LibMessages;
using TelneVan.Aos.UI.Wpf.ViewModel;

namespace TelneVan.Aos.UI.Wpf.Views {
	public partial class LibRestructureDbView :LibFrmGeneric {
		public LibRestructureDbView(ILibRestructureDb initAppRestructure, ILibRestructureDb initLibRestructure, string initCurrentVersionLib, string initDataBaseCurrentVersion, string initProgramCurrentVersionInDb, string initNewAppVersion, string initNewDbVersion, string initConfigKeyForDbService, ILibBackupSettings initBackupSettings) {
			InitializeComponent();
			LibRestructureDbViewModel viewModel = new LibRestructureDbViewModel(initAppRestructure, initLibRestructure, initCurrentVersionLib, initDataBaseCurrentVersion, initProgramCurrentVersionInDb, initNewAppVersion, initNewDbVersion, initConfigKeyForDbService, initBackupSettings);
			LibMefBootstrapper.ComposeParts(viewModel);
			DataContext = viewModel;
			// Each handler reads the view model back from DataContext instead of keeping a field
			// of its own.
			viewModel.RequestClose += OnViewModelRequestClose;
			Closing += OnClosing;
			Closed += OnClosed;
		}
		#region Method's

		void OnViewModelRequestClose(object sender, EventArgs e) {
			try {
				var viewModel = DataContext as LibRestructureDbViewModel;
				if (IsModal() && viewModel != null) {
					// For a modal window, setting DialogResult closes it and becomes ShowDialog's
					// return value; otherwise Close is called directly.
					DialogResult = viewModel.DialogResult;
				}else {
					Close();
				}
			} catch (AccessViolationException) {
				throw;
			} catch (Exception ex) {
				RaiseError.ShowError(ex, "Error");
			}
		}
		void OnClosing(object sender, CancelEventArgs e) {
			try {
				LibRestructureDbViewModel viewModel = DataContext as LibRestructureDbViewModel;
				if (viewModel != null) {
					// The view model decides whether closing is cancelled and is told the outcome
					// through CancelClosing.
					e.Cancel = viewModel.OnClosing();
					viewModel.CancelClosing = e.Cancel;
				}
			} catch (AccessViolationException) {
				throw;
			} catch (Exception ex) {
				RaiseError.ShowError(ex, "Error");
			}
		}

		void OnClosed(object sender, EventArgs e) {
			try {
				LibRestructureDbViewModel viewModel = DataContext as LibRestructureDbViewModel;
				if (viewModel != null) {
					viewModel.OnClosed();
				}
			} catch (AccessViolationException) {
				throw;
			} catch (Exception ex) {
				RaiseError.ShowError(ex, "Error");
			}
		}
	#endregion
	}
}
