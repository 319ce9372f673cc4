/*
 * Login window that takes a GUserLoginViewModel as its DataContext and routes closing through it.
 * A close request from the view model either sets DialogResult or closes the window. In Closing
 * the view model may cancel the close, and it is told once the window has closed.
 */
using System;
using System.Windows;
using System.Windows.Media;
using TelneVan.Aos.Base;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.UI.Wpf;
using TelneVan.Aos.Uil.Usal.ViewModel;

namespace TelneVan.Aos.Uil.Usal.Views
{
   internal partial class LibFrmAppLogin : LibFrmGeneric
   {
      public LibFrmAppLogin( GUserLoginViewModel initViewModel )
      {
         InitializeComponent();
         DataContext = initViewModel;
         initViewModel.RequestClose += OnViewModelRequestClose;
         Closing += OnClosing;
         Closed += OnClosed;
         // When this session check returns true, the login image is hidden but keeps its layout
         // space, and the background is set to white.
         if( LibSpecialSession.IsActiveNoPresParameter() )
         {
            this.imgLogin.Visibility = System.Windows.Visibility.Hidden;
            this.Background = Brushes.White;        
         }
      }

      private void OnViewModelRequestClose( object sender, EventArgs e )
      {
         try
         {
            GUserLoginViewModel vViewModel = DataContext as GUserLoginViewModel;
            // In a modal window, assigning DialogResult closes it and hands the value back to
            // ShowDialog; a non-modal window is closed directly instead.
            if( IsModal() && vViewModel != null )
            {
               this.DialogResult = vViewModel.DialogResult;
            }
            else
            {
               this.Close();
            }
         }
         catch( AccessViolationException )
         {
            throw;
         }
         catch( Exception ex )
         {
            LibMessages.RaiseError.ShowError( ex, this.Title );
         }
      }

      private void OnClosing( object sender, System.ComponentModel.CancelEventArgs e )
      {
         try
         {
            GUserLoginViewModel vViewModel = DataContext as GUserLoginViewModel;
            if( vViewModel != null )
            {
               // Both closing paths reach this handler, so the view model's OnClosing result can
               // cancel any close; the decision is also written back to CancelClosing.
               e.Cancel = vViewModel.OnClosing();
               vViewModel.CancelClosing = e.Cancel;
            }
         }
         catch( AccessViolationException )
         {
            throw;
         }
         catch( Exception ex )
         {
            LibMessages.RaiseError.ShowError( ex, this.Title );
         }
      }

      private void OnClosed( object sender, EventArgs e )
      {
         try
         {
            GUserLoginViewModel vViewModel = DataContext as GUserLoginViewModel;
            if( vViewModel != null )
            {
               // Reached only when Closing did not cancel the close.
               vViewModel.OnClosed();
            }
         }
         catch( AccessViolationException )
         {
            throw;
         }
         catch( Exception ex )
         {
            LibMessages.RaiseError.ShowError( ex, this.Title );
         }
      }
   }
}
