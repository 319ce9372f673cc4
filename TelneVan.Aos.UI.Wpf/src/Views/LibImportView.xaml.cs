/*
 * Hosts an import window whose DataContext is the LibImportViewModel passed in, and relays the
 * window's lifecycle to it: Loaded calls OnLoad, Closing asks OnClosing whether to cancel, Closed
 * calls OnClosed, and the model's RequestClose event closes the window. Each handler rethrows
 * AccessViolationException and reports any other exception through LibMessages.RaiseError under
 * the window title. Handlers re-read DataContext each time, so if it no longer holds a
 * LibImportViewModel they do nothing, except the close request, which still closes the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using TelneVan.Aos.UI.Wpf.ViewModel;
using TelneVan.Aos.UI.Mvvm.Messaging;
using System.ComponentModel;
namespace TelneVan.Aos.UI.Wpf.Views
{
    /// <summary>
    /// Interaction logic for LibImportView.xaml
    /// </summary>
    public partial class LibImportView : LibFrmGeneric
    {
        public LibImportView(LibImportViewModel initViewModel) 
        {
            InitializeComponent();
            DataContext = initViewModel;
            // Lets the view model close this window by raising RequestClose.
            initViewModel.RequestClose += this.OnViewModelRequestClose;
            this.Closing += new CancelEventHandler(this.OnClosing);
            this.Closed += new EventHandler(this.OnClosed);
            this.Loaded += new RoutedEventHandler(this.OnLoaded);
        }


        private void OnViewModelRequestClose(object sender, EventArgs e)
        {
            try
            {
                LibImportViewModel viewModel = this.DataContext as LibImportViewModel;
                // In WPF, assigning DialogResult closes a window shown with ShowDialog and hands
                // the model's result to the caller.
                if (IsModal() && viewModel != null)
                {
                    this.DialogResult = viewModel.DialogResult;
                }
                else
                {
                    this.Close();
                }
            }
            catch (AccessViolationException)
            {
                // A bare throw rethrows with the original stack trace instead of showing a
                // message.
                throw;
            }
            catch (Exception ex)
            {
                LibMessages.RaiseError.ShowError(ex, this.Title);
            }
        }

        private void OnClosing(object sender, CancelEventArgs e)
        {
            try
            {
                LibImportViewModel viewModel = this.DataContext as LibImportViewModel;
                if (viewModel != null)
                {
                    // True from OnClosing keeps the window open; the outcome is copied to
                    // CancelClosing so the model knows whether closing went ahead.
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

        private void OnClosed(object sender, EventArgs e)
        {
            try
            {
                LibImportViewModel viewModel = this.DataContext as LibImportViewModel;
                if (viewModel != null)
                {
                    // Closed fires only when Closing was not cancelled, so this runs after a real
                    // close.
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

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                LibImportViewModel viewModel = this.DataContext as LibImportViewModel;
                if (viewModel != null)
                {
                    viewModel.OnLoad();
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
