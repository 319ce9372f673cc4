/*
 * Window for a report view model that forwards window life-cycle events to any
 * ILibClosableViewModel in its DataContext. The view model asks to close through RequestClose,
 * vetoes closing through OnClosing and is told about the close through OnClosed. The window also
 * reacts to MoveFocusIfNecessary messages addressed to its view model's title. Each handler shows
 * exceptions with the window title, except AccessViolationException, which it rethrows.
 */
using System;
using System.ComponentModel;
using System.Windows.Markup;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.UI.Wpf;
using TelneVan.Aos.Base;

namespace TelneVan.Aos.Uil
{
   public partial class LibReportsView : LibFrmRptBase, IComponentConnector
   {
      /// <summary>
      /// Null when the DataContext is not a LibReportsViewModel, for example a generic view model.
      /// </summary>
      private LibReportsViewModel InputViewModel
      {
         get
         {
            return DataContext as LibReportsViewModel;
         }
      }

      public LibReportsView( ILibClosableViewModel initViewModel )
         : base()
      {
         this.InitializeComponent();
         this.DataContext = initViewModel;
         // These subscriptions must exist before the window can be closed, since they carry the
         // view model's close request and veto into the window.
         initViewModel.RequestClose += this.OnViewModelRequestClose;
         this.Closing += OnClosing;
         this.Closed += OnClosed;
         LibMessages.MoveFocusIfNecessary.Register( this, OnMoveFocusIfNecessary );
      }


      private void OnViewModelRequestClose( object sender, EventArgs e )
      {
         try
         {
            ILibClosableViewModel vm = DataContext as ILibClosableViewModel;
            // For a modal window, setting DialogResult both closes it and returns the view model's
            // result to the ShowDialog caller. A modeless window is simply closed.
            if( this.IsModal() && vm != null )
            {
               this.DialogResult = vm.DialogResult;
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
         catch( Exception e1 )
         {
            LibMessages.RaiseError.ShowError( e1, this.Title );
         }
      }

      private void OnClosing( object sender, System.ComponentModel.CancelEventArgs e )
      {
         try
         {
            ILibClosableViewModel vm = DataContext as ILibClosableViewModel;
            if( vm != null )
            {
               // A true result from the view model cancels the close; the same value is written
               // back to CancelClosing so the view model knows the window stayed open.
               e.Cancel = vm.OnClosing();
               vm.CancelClosing = e.Cancel;
            }
         }
         catch( AccessViolationException )
         {
            throw;
         }
         catch( Exception e1 )
         {
            LibMessages.RaiseError.ShowError( e1, this.Title );
         }
      }

      private void OnClosed( object sender, EventArgs e )
      {
         try
         {
            ILibClosableViewModel vm = DataContext as ILibClosableViewModel;
            if( vm != null )
            {
               vm.OnClosed();
            }
         }
         catch( AccessViolationException )
         {
            throw;
         }
         catch( Exception e1 )
         {
            LibMessages.RaiseError.ShowError( e1, this.Title );
         }
      }

      private void OnMoveFocusIfNecessary( MoveFocusIfNecessaryMessage valMessage )
      {

         // The message is handled only when its module name matches the title of the current view
         // model, either the reports view model or, failing that, a generic one. Any other
         // DataContext ignores it.
         if( InputViewModel == null )
         {
            LibGenericViewModel genericViewModel = DataContext as LibGenericViewModel;
            if( genericViewModel == null || !LibString.S1IsEqualToS2( valMessage.ModuleName, genericViewModel.Title ) )
            {
               return;
            }
         }
         else if( !LibString.S1IsEqualToS2( valMessage.ModuleName, InputViewModel.Title ) )
         {
            return;
         }
         System.Windows.FrameworkElement focus = System.Windows.Input.Keyboard.FocusedElement as System.Windows.FrameworkElement;
         // Focus is moved from the focused element to its templated parent, for example from a
         // text box inside a control's template to the control that owns that template.
         if( focus != null && focus.TemplatedParent != null )
         {
            System.Windows.UIElement ui = focus.TemplatedParent as System.Windows.UIElement;
            if( ui != null )
            {
               ui.Focus();
            }
         }
      }
   }
}
