/*
 * Shows an automatic backup progress window that the user cannot close. The caller pushes each
 * update through ReportProgress into the view model. Any close attempt is refused with an alert
 * until ReportCompleted sets the completion flag and closes the window itself.
 */
using System;
using System.ComponentModel;
using System.Windows;
using TelneVan.Aos.UI.Wpf.ViewModel;
using TelneVan.Aos.DefGen;
using TelneVan.Aos.UI.Wpf;
using TelneVan.Aos.UI.Mvvm.Messaging;

namespace TelneVan.Aos.UI.Wpf.Views
{
	public partial class LibAutomaticBackupProgressView : LibFrmGeneric
	{
		/// <summary>
		/// Static, so every instance shares it, and each new window resets it to false in the
		/// constructor.
		/// </summary>
		static bool _ProgressComplete;

		public LibAutomaticBackupProgressViewModel ViewModel
		{
			get { return DataContext as LibAutomaticBackupProgressViewModel; }
		}

		public LibAutomaticBackupProgressView()
		{
			InitializeComponent();
			_ProgressComplete = false;
			DataContext = new LibAutomaticBackupProgressViewModel() { Title = "Respaldo Automático" };
			Closing += LibAutomaticBackupProgressView_Closing;
		}

		private void LibAutomaticBackupProgressView_Closing(Object sender, CancelEventArgs e)
		{
			try
			{
				if (!_ProgressComplete)
				{
					LibMessages.MessageBox.Alert(this, "Este proceso no puede ser cancelado", ViewModel.Title);
					e.Cancel = true;
				}
			}
			catch (AccessViolationException)
			{
				throw;
			}
			catch (Exception ex)
			{
				LibMessages.RaiseError.ShowError(ex);
			}
		}

		public void ReportProgress(double valProgressValue, string valProgressPrimaryMessage, string valProgressSecondaryMessage)
		{
			// ViewModel re-reads DataContext as the backup view model, so these assignments depend
			// on the constructor's view model still being the DataContext.
			ViewModel.ProgressValue = valProgressValue;
			ViewModel.ProgressPrimaryMessage = valProgressPrimaryMessage;
			ViewModel.ProgressSecondaryMessage = valProgressSecondaryMessage;
		}

		public void ReportCompleted()
		{
			// The flag must be set before Close, or the Closing handler would cancel this close as
			// well.
			_ProgressComplete = true;
			Close();
		}
	}
}
