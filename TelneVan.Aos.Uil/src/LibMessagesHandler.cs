/*
 * Connects the messaging bus to concrete WPF and Windows Forms UI. RegisterMessages subscribes one
 * static handler per LibMessages channel, all under the private _Default instance as recipient.
 * Each handler turns the incoming message into a dialog, window, notifier call, data import or
 * file write. Results go back through the message object itself, either by setting properties such
 * as DialogResult or InstanceName or by calling its ProcessCallback or Execute method, so senders
 * read them once the handler returns. RegisterMessages must run before any of these messages are
 * sent, or nothing answers them. The only state shared between calls is _ProgressView, which the
 * progress and progress-completed handlers use together to keep one progress window across many
 * reports.
 */
using System;
using System.Collections.Generic;
using TelneVan.Aos.UI;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.UI.Mvvm;
using System.Windows.Forms.Integration;
using TelneVan.Aos.UI.Wpf;
using System.Windows;
using CyretraCatching = TelneVan.Aos.Catching;
using Microsoft.Win32;
using TelneVan.Aos.Catching;
using TelneVan.Aos.DefGen;
using WinForms = System.Windows.Forms;
using TelneVan.Aos.UI.Wpf.Views;
using TelneVan.Aos.ARRpt;
using TelneVan.Aos.Base;

namespace TelneVan.Aos.Uil
{
   public class LibMessagesHandler
   {
      /// <summary>
      /// Sole instance, reachable only inside the class because the constructor is private; it
      /// serves as the recipient token for every registration below.
      /// </summary>
      private static LibMessagesHandler _Default = new LibMessagesHandler();
      /// <summary>
      /// Progress window currently on screen, or null when none is. It is created by the first
      /// progress report and cleared by the completion message.
      /// </summary>
      private static LibAutomaticBackupProgressView _ProgressView = null;
      private LibMessagesHandler()
      {

      }

      /// <summary>
      /// Subscribes every handler in this class and also lets LibRestructurationHelper add its own,
      /// so one call at startup wires the whole UI side of the messaging.
      /// </summary>
      public static void RegisterMessages()
      {
         LibMessages.EditViewModel.Register( _Default, OnEditViewModel );
         LibMessages.FKRetrivalWindow.Register( _Default, OnFKRetrivalWindow );
         LibMessages.RaiseError.Register( _Default, OnRaiseError );
         LibMessages.MessageBox.RegisterInformation( _Default, OnInformationMessage );
         LibMessages.MessageBox.RegisterWarning( _Default, OnWarningMessage );
         LibMessages.MessageBox.RegisterYesNo( _Default, OnYesNoMessage );
         LibMessages.MessageBox.RegisterRequestOption( _Default, OnRequestOptionMessage );
         LibMessages.MessageBox.RegisterAlert( _Default, OnAlertMessage );
         LibMessages.ImportExport.RegisterImport( _Default, OnImport );
         LibMessages.OpenFile.Register( _Default, OnOpenFileMessage );
         LibMessages.SaveFile.Register( _Default, OnSaveFileMessage );
         LibMessages.ReportsView.Register( _Default, OnReportsView );
         LibMessages.MessageBox.RegisterValidation( _Default, OnValidationMessage );
         LibMessages.MessageBox.RegisterError( _Default, OnErrorMessage );
         LibMessages.FolderBrowser.Register( _Default, OnFolderBrowserMessage );
         LibMessages.FileLog.Register( _Default, OnFileLog );
         LibRestructurationHelper.RegisterMessages();
         LibMessages.ReportsView.RegisterShowSendReportsToEmailView( _Default, OnSendReportsToEmailView );
         LibMessages.RaiseError.RegisterControlledError( _Default, OnControlledErrorMessage );
         LibMessages.MessageBox.RegisterProgramaer( _Default, OnProgrammerMessage );
         LibMessages.AboutView.RegisterShowAboutView( _Default, OnShowAboutView );
         LibMessages.BackgroundWorker.RegisterReportProgress( _Default, OnReportProgress );
         LibMessages.BackgroundWorker.RegisterReportProgressCompleted( _Default, OnReportProgressCompleted );
         LibMessages.ReportsView.RegisterShowSendReportsToWhatsAppView( _Default, OnSendReportsToWhatsAppView );
         LibMessages.AboutCyretraView.RegisterShowAboutCyretraView( _Default, OnShowAboutCyretraView );
         LibMessages.SqlBrowseServices.Register( _Default, OnSqlBrowseServices );
      }


      /// <summary>
      /// Chooses the window from the view model type. LibChooseCurrentMfcViewModel gets its own
      /// dialog, and any other content gets a LibInputView or, when UseGenericView is set, a
      /// LibGenericView. The content must implement ILibClosableViewModel, because it is cast
      /// without a check.
      /// </summary>
      private static void OnEditViewModel( LibViewModelEditionMessage valMessage )
      {
         if( valMessage.Content is LibChooseCurrentMfcViewModel )
         {
            LibChooseCurrentMfc vwchooseMFC = new LibChooseCurrentMfc( ( ILibClosableViewModel )valMessage.Content );

            if( valMessage.WindowsCanResize )
            {
               vwchooseMFC.ResizeMode = ResizeMode.CanResize;
            }

            // The current-MFC chooser is always modal; its result is copied to the message for the
            // sender.
            valMessage.DialogResult = vwchooseMFC.ShowDialog().Value;
         }
         else
         {

            // An input view is built first and then replaced when the generic view is requested,
            // so exactly one of the two reaches the window manager.
            LibFrmGeneric newInputView = new LibInputView( ( ILibClosableViewModel )valMessage.Content );
            if( valMessage.UseGenericView )
            {
               newInputView = new LibGenericView( ( ILibClosableViewModel )valMessage.Content );
            }
            // Lets a WPF window opened from a Windows Forms host receive keyboard input when shown
            // modeless.
            ElementHost.EnableModelessKeyboardInterop( newInputView );
            // If the window manager already reports this view as open, the existing window is
            // brought forward and nothing new is shown or registered, so DialogResult stays as it
            // was.
            if( LibWindowsManager.IsOpenForOnRecordAction( newInputView ) )
            {
               LibWindowsManager.BringToFront( newInputView );
            }
            else
            {
               LibWindowsManager.RegisterOpenWindow( newInputView );
               // On-top mode wins over every other flag: the window is maximized, fixed in size
               // and always modal.
               if( valMessage.IsOnTopWindows )
               {
                  newInputView.WindowState = WindowState.Maximized;
                  // SizeToContent must be Manual so content sizing does not override the maximized
                  // size.
                  newInputView.SizeToContent = SizeToContent.Manual;
                  newInputView.ResizeMode = ResizeMode.NoResize;
                  valMessage.DialogResult = newInputView.ShowDialog().GetValueOrDefault();
               }
               else
               {
                  if( valMessage.ShowMaximized )
                  {
                     newInputView.WindowState = WindowState.Maximized;
                     newInputView.ResizeMode = ResizeMode.CanResize;
                     newInputView.SizeToContent = SizeToContent.Manual;
                  }
                  else
                  {
                     if( valMessage.WindowsCanResize )
                     {
                        newInputView.ResizeMode = ResizeMode.CanResize;
                     }
                  }
                  // DialogResult is set only on the modal paths; a modeless window leaves it
                  // unchanged and returns at once.
                  if( valMessage.ShowInputAsModal )
                  {
                     valMessage.DialogResult = newInputView.ShowDialog().GetValueOrDefault();
                  }
                  else
                  {
                     // Topmost is switched on only while showing, so the window opens above the
                     // others without staying pinned on top.
                     newInputView.Topmost = true;
                     newInputView.Show();
                     newInputView.Topmost = false;
                  }
               }

            }
         }
      }

      private static void OnFKRetrivalWindow( LibFKRetrivalViewModel valViewModel )
      {
         LibFKRetrivalView rptView = new LibFKRetrivalView( valViewModel );
         rptView.ShowDialog();
      }

      private static void OnRaiseError( LibExceptionDialogMessage valMessage )
      {
         LibExceptionDisplay.Show( valMessage.Content, valMessage.RecordUserName, valMessage.InformacionAdicional );
      }

      private static void OnInformationMessage( DialogMessage valMessage )
      {
         LibNotifier.Information( (Window)null, valMessage.Content, valMessage.Caption );
      }

      private static void OnRequestOptionMessage( LibRequestOptionDialogMessage valMessage )
      {
         bool checkBoxResult = false;
         // The chosen response text and the state of the dialog's check box are both handed back
         // through the callback.
         string result = LibNotifier.RequestOption( valMessage.Title, valMessage.TitleMessage, valMessage.Message, valMessage.ArrayOfResponses, out checkBoxResult );
         valMessage.ProcessCallback( result, checkBoxResult );
      }

      private static void OnWarningMessage( DialogMessage valMessage )
      {
         LibNotifier.Warning( (Window)null, valMessage.Content, valMessage.Caption );
      }

      private static void OnYesNoMessage( DialogMessage valMessage )
      {
         // The bool is mapped onto MessageBoxResult, so the callback only ever receives Yes or No,
         // never Cancel.
         bool isQuestionTrue = LibNotifier.Confirm( ( Window )null, valMessage.Content, valMessage.Caption );
         MessageBoxResult messageBoxResult = MessageBoxResult.No;
         if( isQuestionTrue )
         {
            messageBoxResult = MessageBoxResult.Yes;
         }

         valMessage.ProcessCallback( messageBoxResult );
      }

      private static void OnAlertMessage( DialogMessage valMessage )
      {
         LibNotifier.Alert( (Window)null, valMessage.Content, valMessage.Caption );
      }

      private static void OnImport( LibImportExportMessage valMessage )
      {
         // A file imported while a table is being created goes through InstallData. Otherwise
         // ReInstallData runs with the message's ShowMessage flag and a fixed false for its last
         // argument.
         if( valMessage.CalledFromCreateTable )
         {
            LibImportExport.InstallData( valMessage.FileName, valMessage.ModuleName, valMessage.Module, valMessage.Separator );
         }
         else
         {
            LibImportExport.ReInstallData( valMessage.FileName, valMessage.ModuleName, valMessage.Module, valMessage.Separator, valMessage.ShowMessage, false );
         }
      }

      private static void OnOpenFileMessage( LibFileDialogMessage valMessage )
      {
         try
         {
            // Every dialog option comes from the message except Multiselect, which is forced off
            // so FileName holds the one chosen file.
            OpenFileDialog dialog = new OpenFileDialog()
            {
               AddExtension = valMessage.AddExtension,
               CheckFileExists = valMessage.CheckFileExists,
               CheckPathExists = valMessage.CheckPathExists,
               DefaultExt = valMessage.DefaultExt,
               Filter = valMessage.Filter,
               FilterIndex = valMessage.FilterIndex,
               InitialDirectory = valMessage.InitialDirectory,
               Title = valMessage.Title,
               ValidateNames = valMessage.ValidateNames,
               Multiselect = false
            };
            // Execute runs only when the user confirms; on cancel or close the sender hears
            // nothing back.
            if( dialog.ShowDialog().GetValueOrDefault( false ) )
            {
               var result = new System.IO.FileInfo( dialog.FileName );
               valMessage.Execute( result );
            }
         }
         catch( Exception e )
         {
            // Any failure, including one thrown inside the sender's Execute callback, is reported
            // through the error dialog and not passed back to the sender.
            LibMessages.RaiseError.ShowError( e, "Error" );
         }
      }


      private static void OnSaveFileMessage( LibFileDialogMessage valMessage )
      {
         try
         {
            // Same setup as the open dialog, without Multiselect, which the save dialog does not
            // offer.
            SaveFileDialog dialog = new SaveFileDialog()
            {
               AddExtension = valMessage.AddExtension,
               CheckFileExists = valMessage.CheckFileExists,
               CheckPathExists = valMessage.CheckPathExists,
               DefaultExt = valMessage.DefaultExt,
               Filter = valMessage.Filter,
               FilterIndex = valMessage.FilterIndex,
               InitialDirectory = valMessage.InitialDirectory,
               Title = valMessage.Title,
               ValidateNames = valMessage.ValidateNames
            };

            if( dialog.ShowDialog().GetValueOrDefault( false ) )
            {
               var result = new System.IO.FileInfo( dialog.FileName );
               valMessage.Execute( result );
            }
         }
         catch( System.IO.PathTooLongException )
         {
            LibMessages.MessageBox.Error( null, "La ruta especificada, el nombre de archivo, o ambos son demasiado largos. El nombre de archivo completo debe ser menor de 260 caracteres, y el nombre del directorio debe ser inferior a 248 caracteres", "ERROR" );
         }
         catch( Exception e )
         {
            LibMessages.RaiseError.ShowError( e, "Error" );
         }
      }

      private static void OnFolderBrowserMessage( LibFolderBrowserMessage valMessage )
      {
         try
         {
            WinForms.FolderBrowserDialog dialog = new WinForms.FolderBrowserDialog() { Description = valMessage.Description };


            // A blank StringRootFolder means the special-folder RootFolder is used. Otherwise the
            // text path is preselected and RootFolder keeps its default, so only one of the two
            // settings takes effect.
            if( LibString.IsNullOrEmpty( valMessage.StringRootFolder, true ) )
            {
               dialog.RootFolder = valMessage.RootFolder;
            }
            else
            {
               dialog.SelectedPath = valMessage.StringRootFolder;
            }
            dialog.ShowNewFolderButton = valMessage.ShowNewFolderButton;
            
            // The chosen folder is passed on as a DirectoryInfo, and only after OK.
            if( dialog.ShowDialog() == WinForms.DialogResult.OK )
            {
               var result = new System.IO.DirectoryInfo( dialog.SelectedPath );
               valMessage.Execute( result );
            }
         }
         catch( System.IO.PathTooLongException )
         {
            LibMessages.MessageBox.Error( null, "La ruta especificada, el nombre de archivo, o ambos son demasiado largos. El nombre de archivo completo debe ser menor de 260 caracteres, y el nombre del directorio debe ser inferior a 248 caracteres", "ERROR" );
         }
         catch( Exception e )
         {
            LibMessages.RaiseError.ShowError( e, "Error" );
         }
      }      

      private static void OnReportsView( LibViewModelReportViewMessage valMessage )
      {
         // Every reports view is registered with the window manager, with no check for an open
         // copy, unlike the input views above.
         LibReportsView rptView = new LibReportsView( ( ILibClosableViewModel )valMessage.Content );
         LibWindowsManager.RegisterOpenWindow( rptView );
         if( valMessage.ShowInputAsModal )
         {
            rptView.ShowDialog();
         }
         else
         {
            // Keyboard interop is enabled only for the modeless case; the modal path uses
            // ShowDialog directly.
            ElementHost.EnableModelessKeyboardInterop( rptView );
            rptView.Show();
         }
      }

      private static void OnValidationMessage( DialogMessage valMessage )
      {
         LibNotifier.ValidationError( (Window)null, valMessage.Content, valMessage.Caption );
      }

      private static void OnErrorMessage( DialogMessage valMessage )
      {
         LibNotifier.Error( (Window)null, valMessage.Content, valMessage.Caption );
      }

      private static void OnFileLog( FileLogMessage valMessage )
      {
         // CreateNewFile truncates or creates the file; otherwise text is appended, and the file
         // is created if it does not exist.
         System.IO.FileMode fileMode = valMessage.CreateNewFile ? System.IO.FileMode.Create : System.IO.FileMode.Append;
         // Each message opens, writes one line and closes the file, so the handle is released
         // between messages. Errors from File.Open are not caught here and reach whoever sent the
         // message.
         using( var sw = new System.IO.StreamWriter( System.IO.File.Open( valMessage.Path, fileMode, System.IO.FileAccess.Write ) ) )
         {
            sw.WriteLine( valMessage.LogInfo );
         }
      }

      private static void OnSendReportsToEmailView( SendReportsToEmailMessage valMessage )
      {
         LibSendEmailDialogInput rptView = new LibSendEmailDialogInput( valMessage.Path, valMessage.ReportName, valMessage.EmailAddress );
         rptView.ShowDialog();
      }

      private static void OnSendReportsToWhatsAppView( SendReportToWhatsAppMessage valMessage )
      {
         LibSendWhatsAppDialogInput rptView = new LibSendWhatsAppDialogInput( valMessage.Path, valMessage.ReportName, valMessage.PhoneNumber, valMessage.Message );
         rptView.ShowDialog();
      }

      private static void OnControlledErrorMessage( LibControlledErrorMessage valMessage )
      {
         LibExceptionDisplay.ShowControlledError( valMessage.Content, valMessage.FriendlyMessage, valMessage.RecordUserName );
      }

      private static void OnProgrammerMessage( DialogMessage valMessage )
      {
         LibNotifier.Programmer( (Window)null, valMessage.Content, valMessage.Caption );
      }

      private static void OnShowAboutView( AboutMessage valMessage )
      {
         LibAboutView aboutView = new LibAboutView( valMessage );
         aboutView.ShowDialog();
      }
      private static void OnShowAboutCyretraView( MessageBase valMessage )
      {
         LibAboutCyretraView aboutCyretraView = new LibAboutCyretraView();
         aboutCyretraView.ShowDialog();
      }

      private static void OnSqlBrowseServices( SqlBrowseServicesMessage valMessage )
      {
         LibSqlBrowseServicesView browseView = new LibSqlBrowseServicesView();
         browseView.ShowDialog();
         // Read after the modal dialog closes, so the sender finds the selected instance on the
         // message once the send returns.
         valMessage.InstanceName = browseView.ViewModel.SelectedInstance;
      }

        /// <summary>
        /// The first report that asks for the view creates it, fills in the first values and shows
        /// it modally. Later reports arriving while _ProgressView is set only update it. Reports
        /// with UseReportProgressView off are ignored.
        /// </summary>
        private static void OnReportProgress( LibReportProgressEventArgs valArgs )
      {
         if(valArgs.UseReportProgressView)
         {
            if( _ProgressView == null )
            {
               _ProgressView = new LibAutomaticBackupProgressView();
               _ProgressView.ReportProgress( valArgs.PercentProgress, valArgs.PrimaryMessage, valArgs.SecondaryMessage );
               _ProgressView.ShowDialog();
            }
            else
            {
               _ProgressView.ReportProgress( valArgs.PercentProgress, valArgs.PrimaryMessage, valArgs.SecondaryMessage );
            }
         }
      }

      /// <summary>
      /// Closing is left to the view's ReportCompleted; clearing the field afterwards makes the
      /// next progress report open a fresh window. A completion with no open view does nothing.
      /// </summary>
      private static void OnReportProgressCompleted( LibProgressCompletedEventArgs valArgs )
      {
         if( _ProgressView != null )
         {
            _ProgressView.ReportCompleted();
            _ProgressView = null;
         }
      }
   }
}
