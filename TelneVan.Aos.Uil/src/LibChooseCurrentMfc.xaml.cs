/*
 * Hosts a closable view model as a dialog and links the model to the window's close, closing and
 * closed events. A close request from the model either sets the dialog result, when the window is
 * modal, or closes the window directly. While closing, the model can veto the close, and after
 * closing it is notified. Each handler rethrows AccessViolationException and shows any other
 * exception as an error under the window's title.
 */
namespace TelneVan.Aos.Uil
{
    using System;
    using TelneVan.Aos.UI.Mvvm;
    using TelneVan.Aos.UI.Mvvm.Messaging;
    using TelneVan.Aos.UI.Wpf;
    using System.ComponentModel;

    public partial class LibChooseCurrentMfc : LibFrmGeneric
    {

        public LibChooseCurrentMfc(ILibClosableViewModel initViewModel)
        {
            InitializeComponent();
            DataContext = initViewModel;
            // The window is the only subscriber shown for RequestClose, so the model decides when
            // the dialog ends.
            initViewModel.RequestClose += OnViewModelRequestClose;
            Closing += OnClosing;
            Closed += OnClosed;
        }

        void OnViewModelRequestClose(object sender, EventArgs e)
        {
            try
            {
                ILibClosableViewModel closableViewModel = DataContext as ILibClosableViewModel;
                if (IsModal() && closableViewModel != null)
                {
                    // In WPF, setting DialogResult on a window opened with ShowDialog closes it
                    // and returns that value, so Close is not called on this branch.
                    this.DialogResult = closableViewModel.DialogResult;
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
            catch (Exception exc)
            {
                LibMessages.RaiseError.ShowError(exc, Title);
            }
        }

        void OnClosing(object sender, CancelEventArgs e)
        {
            try
            {
                ILibClosableViewModel closableViewModel = DataContext as ILibClosableViewModel;
                if (closableViewModel != null)
                {
                    // A true result from the model's OnClosing keeps the window open, and the same
                    // value is stored back in CancelClosing.
                    e.Cancel = closableViewModel.OnClosing();
                    closableViewModel.CancelClosing = e.Cancel;
                }
            }
            catch (AccessViolationException)
            {
                throw;
            }
            catch (Exception exc)
            {
                LibMessages.RaiseError.ShowError(exc, Title);
            }
        }

        void OnClosed(object sender, EventArgs e)
        {
            try
            {
                ILibClosableViewModel closableViewModel = DataContext as ILibClosableViewModel;
                if (closableViewModel != null)
                {
                    // Runs only after a close that was not cancelled, once the window has closed.
                    closableViewModel.OnClosed();
                }
            }
            catch (AccessViolationException)
            {
                throw;
            }
            catch (Exception exc)
            {
                LibMessages.RaiseError.ShowError(exc, Title);
            }
        }
    }
}
