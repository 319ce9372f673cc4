/*
 * Gathers the program's messenger traffic into nested static classes, each pairing Send-style
 * methods that build a message object and post it on Messenger.Default under one MessageTypes
 * token with Register methods that subscribe a recipient to that same token. Senders and receivers
 * never hold references to each other; they meet only through the token and the message's type.
 * Dialog-style methods either capture a local in a callback or read properties back off the
 * message right after Send returns. The value they hand back is whatever a registered recipient
 * filled in during the send, or the preset default when nothing handled it. The editor helpers
 * first check a license lock flag.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Windows;
using TelneVan.Aos.Base;
using TelneVan.Aos.Catching;
using TelneVan.Aos.Cnf;
using TelneVan.Aos.Dal;
using TelneVan.Aos.DefGen;
using TelneVan.Aos.UI.Mvvm.Helpers;

namespace TelneVan.Aos.UI.Mvvm.Messaging {
   /// <summary>
   /// La clase LibMessages tiene como proposito servir de Manejador de Mensajes entre el activador de los mensajes y el receptor de mensajes
   /// la clase tiene una coleccion o miembros agrupados por las distintas funcionalidades que presta el MM
   /// </summary>
   public class LibMessages {
      /// <summary>
      /// Static auto-property, so one value is shared process-wide by every view that reads it.
      /// </summary>
      public static bool AllowButtonsToGetFocus { get; set; }

      /// <summary>
      /// The type itself is never instantiated: every member is static, and the private constructor
      /// keeps outside code from creating instances.
      /// </summary>
      private LibMessages() {
      }

      /// <summary>
      /// Exception reporting. Full error dialogs travel as LibExceptionDialogMessage on the
      /// RaiseError token. Friendly, controlled errors travel as LibControlledErrorMessage on the
      /// separate ControlledErrorMessage token.
      /// </summary>
      public static class RaiseError {
         /// <summary>
         /// The literal "Error" goes into the parameter named valRecordUserName of the next
         /// overload. The caption is then chosen there from the exception's type.
         /// </summary>
         public static void ShowError(Exception valEx) {
            ShowError(valEx, "Error");
         }
         /// <summary>
         /// The caption starts as "Error" and switches to "Alerta" only for a CyretraException
         /// whose ExceptionManagementType is Alert or ControlledError. For example, a
         /// CyretraException marked ControlledError is shown as "Alerta", while an
         /// ArgumentException always keeps "Error".
         /// </summary>
         public static void ShowError(Exception valEx, string valRecordUserName) {
            string caption = "Error";
            if (valEx is CyretraException) {
               eExceptionManagementType type = ((CyretraException)valEx).ExceptionManagementType;
               if (type == eExceptionManagementType.Alert || type == eExceptionManagementType.ControlledError) {
                  caption = "Alerta";
               }
            }
            ShowError(valEx, caption, valRecordUserName);
         }
         /// <summary>
         /// Flattens Exception.Data into one "key: value" line per entry, in the dictionary's
         /// enumeration order. An entry Id=5 becomes "Id: 5" followed by a newline. A null
         /// exception, or one with no Data entries, yields an empty string.
         /// </summary>
         public static void ShowError(Exception valEx, string valCaption, string valRecordUserName) {
            StringBuilder aditionalInformation = new StringBuilder();
            if ((valEx != null) && (valEx.Data != null)) {
               foreach (System.Collections.DictionaryEntry de in valEx.Data) {
                  aditionalInformation.AppendLine(string.Format("{0}: {1}", de.Key, de.Value));
               }
            }
            ShowError(valEx, valCaption, valRecordUserName, aditionalInformation.ToString());
         }

         /// <summary>
         /// Every ShowError overload ends here. The message carries the exception, caption, extra
         /// text and user name, and the method returns without waiting for any result.
         /// </summary>
         public static void ShowError(Exception valEx, string valCaption, string valRecordUserName, string valInformacionAdicional) {
            LibExceptionDialogMessage message = new LibExceptionDialogMessage(valEx, valCaption);
            message.InformacionAdicional = valInformacionAdicional;
            message.RecordUserName = valRecordUserName;
            Messenger.Default.Send(message, MessageTypes.RaiseError);
         }

         /// <summary>
         /// The friendly text and the display flag ride inside the message unchanged. How they are
         /// shown is left entirely to the recipient registered through RegisterControlledError.
         /// </summary>
         public static void ShowControlledError(Exception valException, string valFriendlyMessage, string valRecordUserName, bool valDisplayWithLookForProgrammer) {
            LibControlledErrorMessage controlledErrorMessage = new LibControlledErrorMessage(valException, valFriendlyMessage, valRecordUserName, valDisplayWithLookForProgrammer);
            Messenger.Default.Send(controlledErrorMessage, MessageTypes.ControlledErrorMessage);
         }

         /// <summary>
         /// "Advertencia" lands in the four-argument overload's third parameter, valRecordUserName,
         /// and the display flag defaults to false.
         /// </summary>
         public static void ShowControlledError(Exception valException, string valFriendlyMessage) {
            ShowControlledError(valException, valFriendlyMessage, "Advertencia", false);
         }
         /// <summary>
         /// The value of valTitle is forwarded into the valRecordUserName position of the
         /// four-argument overload.
         /// </summary>
         public static void ShowControlledError(Exception valException, string valFriendlyMessage, string valTitle) {
            ShowControlledError(valException, valFriendlyMessage, valTitle, false);
         }
         /// <summary>
         /// This overload of Register passes an extra true argument, which RegisterControlledError
         /// below does not. Whichever overload is used, a recipient only hears messages sent on the
         /// matching token.
         /// </summary>
         public static void Register(object valRecipient, Action<LibExceptionDialogMessage> valAction) {
            Messenger.Default.Register(valRecipient, MessageTypes.RaiseError, true, valAction);
         }
         public static void RegisterControlledError(object valRecipient, Action<LibControlledErrorMessage> valAction) {
            Messenger.Default.Register(valRecipient, MessageTypes.ControlledErrorMessage, valAction);
         }
      }
      /// <summary>
      /// Each method here presets a default result, wraps the text in a DialogMessage whose
      /// callback writes into a captured local, sets button, icon and caption, and sends on its own
      /// token. Separate tokens let a view handle each kind of box differently, even though they
      /// share the DialogMessage type.
      /// </summary>
      public static class MessageBox {
         /// <summary>
         /// The result defaults to OK. It changes only if a recipient invokes the message's
         /// callback before Send returns.
         /// </summary>
         public static MessageBoxResult Information(object valSender, string valContent, string valCaption) {
            MessageBoxResult result = MessageBoxResult.OK;
            DialogMessage message = new DialogMessage(valSender, valContent, r => result = r);
            message.Button = MessageBoxButton.OK;
            message.Icon = MessageBoxImage.Asterisk;
            message.Caption = valCaption;
            Messenger.Default.Send(message, MessageTypes.InformationMessage);
            return result;
         }
         /// <summary>
         /// Same shape as Information, but uses the Exclamation icon and the WarningMessage token.
         /// </summary>
         public static MessageBoxResult Warning(object valSender, string valContent, string valCaption) {
            MessageBoxResult result = MessageBoxResult.OK;
            DialogMessage message = new DialogMessage(valSender, valContent, r => result = r);
            message.Button = MessageBoxButton.OK;
            message.Icon = MessageBoxImage.Exclamation;
            message.Caption = valCaption;
            Messenger.Default.Send(message, MessageTypes.WarningMessage);
            return result;
         }
         /// <summary>
         /// The result defaults to No, so the method returns true only when a recipient reports
         /// Yes. Having no recipient, or closing the box without answering, yields false.
         /// </summary>
         public static bool YesNo(object valSender, string valContent, string valCaption) {
            MessageBoxResult result = MessageBoxResult.No;
            DialogMessage message = new DialogMessage(valSender, valContent, r => result = r);
            message.Button = MessageBoxButton.YesNo;
            message.Icon = MessageBoxImage.Question;
            message.Caption = valCaption;
            Messenger.Default.Send(message, MessageTypes.YesNoMessage);
            return result == MessageBoxResult.Yes;
         }
         /// <summary>
         /// The answer arrives through the callback as a string, while cancellation is read from
         /// the message's Canceled property after Send returns. With no recipient, the method
         /// returns an empty string and whatever Canceled holds on a fresh message. The title also
         /// becomes the Caption.
         /// </summary>
         public static string RequestOption(object valSender, string valTitle, string valTitleMessage, string valMessage, string[] valArrayOfResponses, out bool outCanceled) {
            string result = string.Empty;
            LibRequestOptionDialogMessage message = new LibRequestOptionDialogMessage(valSender, valTitle, valTitleMessage, valMessage, valArrayOfResponses, r => result = r);
            message.Button = MessageBoxButton.YesNo;
            message.Icon = MessageBoxImage.Question;
            message.Title = valTitle;
            message.TitleMessage = valTitleMessage;
            message.Message = valMessage;
            message.Caption = valTitle;
            Messenger.Default.Send(message, MessageTypes.RequestOptionMessage);
            outCanceled = message.Canceled;
            return result;
         }
         /// <summary>
         /// Short form: valCaption fills both the title and the title message, and valContent
         /// becomes the body message.
         /// </summary>
         public static string RequestOption(object valSender, string valContent, string valCaption, string[] valArrayOfResponses, out bool outCanceled) {
            return RequestOption(valSender, valCaption, valCaption, valContent, valArrayOfResponses, out outCanceled);
         }
         /// <summary>
         /// Alert, ValidationError, Error and Programmer all use an OK button with the Hand icon.
         /// They differ only in the token each one sends on.
         /// </summary>
         public static MessageBoxResult Alert(object valSender, string valContent, string valCaption) {
            MessageBoxResult result = MessageBoxResult.OK;
            DialogMessage message = new DialogMessage(valSender, valContent, r => result = r);
            message.Button = MessageBoxButton.OK;
            message.Icon = MessageBoxImage.Hand;
            message.Caption = valCaption;
            Messenger.Default.Send(message, MessageTypes.AlertMessage);
            return result;
         }
         /// <summary>
         /// Here the caption is the module name rather than free text, and the message goes out on
         /// the ValidationMessage token.
         /// </summary>
         public static MessageBoxResult ValidationError(object valSender, string valContent, string valModuleName) {
            MessageBoxResult result = MessageBoxResult.OK;
            DialogMessage message = new DialogMessage(valSender, valContent, r => result = r);
            message.Button = MessageBoxButton.OK;
            message.Icon = MessageBoxImage.Hand;
            message.Caption = valModuleName;
            Messenger.Default.Send(message, MessageTypes.ValidationMessage);
            return result;
         }
         public static MessageBoxResult Error(object valSender, string valContent, string valCaption) {
            MessageBoxResult result = MessageBoxResult.OK;
            DialogMessage message = new DialogMessage(valSender, valContent, r => result = r);
            message.Button = MessageBoxButton.OK;
            message.Icon = MessageBoxImage.Hand;
            message.Caption = valCaption;
            Messenger.Default.Send(message, MessageTypes.ErrorMessage);
            return result;
         }
         /// <summary>
         /// Sends with an empty caption.
         /// </summary>
         public static MessageBoxResult Programmer(object valSender, string valContent) {
            return Programmer(valSender, valContent, "");
         }
         public static MessageBoxResult Programmer(object valSender, string valContent, string valCaption) {
            MessageBoxResult result = MessageBoxResult.OK;
            DialogMessage message = new DialogMessage(valSender, valContent, r => result = r);
            message.Button = MessageBoxButton.OK;
            message.Icon = MessageBoxImage.Hand;
            message.Caption = valCaption;
            Messenger.Default.Send(message, MessageTypes.ProgramerMessage);
            return result;
         }
         /// <summary>
         /// The recipient's action receives the same DialogMessage instance the sender built. This
         /// lets it call the message's callback to set the sender's result.
         /// </summary>
         public static void RegisterInformation(object valRecipient, Action<DialogMessage> valAction) {
            Messenger.Default.Register(valRecipient, MessageTypes.InformationMessage, valAction);
         }
         public static void RegisterWarning(object valRecipient, Action<DialogMessage> valAction) {
            Messenger.Default.Register(valRecipient, MessageTypes.WarningMessage, valAction);
         }
         public static void RegisterYesNo(object valRecipient, Action<DialogMessage> valAction) {
            Messenger.Default.Register(valRecipient, MessageTypes.YesNoMessage, valAction);
         }
         /// <summary>
         /// The type argument is spelled out so the action is registered for
         /// LibRequestOptionDialogMessage on this token. Without it, RequestOption's messages would
         /// not reach this action.
         /// </summary>
         public static void RegisterRequestOption(object valRecipient, Action<LibRequestOptionDialogMessage> valAction) {
            Messenger.Default.Register<LibRequestOptionDialogMessage>(valRecipient, MessageTypes.RequestOptionMessage, valAction);
         }
         public static void RegisterAlert(object valRecipient, Action<DialogMessage> valAction) {
            Messenger.Default.Register(valRecipient, MessageTypes.AlertMessage, valAction);
         }
         public static void RegisterValidation(object valRecipient, Action<DialogMessage> valAction) {
            Messenger.Default.Register(valRecipient, MessageTypes.ValidationMessage, valAction);
         }
         public static void RegisterError(object valRecipient, Action<DialogMessage> valAction) {
            Messenger.Default.Register(valRecipient, MessageTypes.ErrorMessage, valAction);
         }
         /// <summary>
         /// Subscribes to the same ProgramerMessage token that Programmer sends on.
         /// </summary>
         public static void RegisterProgramaer(object valRecipient, Action<DialogMessage> valAction) {
            Messenger.Default.Register(valRecipient, MessageTypes.ProgramerMessage, valAction);
         }
      }

      /// <summary>
      /// Opens view models in editor windows. The shorter ShowEditor overloads fill every omitted
      /// flag with false and all end in the five-argument form.
      /// </summary>
      public static class EditViewModel {
         public static bool ShowEditor(ViewModelBase valViewModel) {
            return ShowEditor(valViewModel, false, false);
         }
         public static bool ShowEditor(ViewModelBase valViewModel, bool valShowInputAsModal) {
            return ShowEditor(valViewModel, valShowInputAsModal, false);
         }
         public static bool ShowEditor(ViewModelBase valViewModel, bool valShowInputAsModal, bool valWindowsCanResize) {
            return ShowEditor(valViewModel, valShowInputAsModal, valWindowsCanResize, false, false);
         }
         public static bool ShowEditor(ViewModelBase valViewModel, bool valShowInputAsModal, bool valWindowsCanResize, bool valShowMaximized) {
            return ShowEditor(valViewModel, valShowInputAsModal, valWindowsCanResize, valShowMaximized, false);
         }

         /// <summary>
         /// When LockAccessToActionsForFailedLicenseRevalidation is set, no editor message is sent.
         /// Instead an Alert appears, captioned with the program name, " V-" and the version, and
         /// the method returns false. Otherwise the window flags are copied onto the message, and
         /// DialogResult is read back after Send, once the recipient has had a chance to set it.
         /// </summary>
         public static bool ShowEditor(ViewModelBase valViewModel, bool valShowInputAsModal, bool valWindowsCanResize, bool valShowMaximized, bool valUseGenericView) {
            bool result = false;
            if (!LibDefGen.LockAccessToActionsForFailedLicenseRevalidation) {
               LibViewModelEditionMessage message = new LibViewModelEditionMessage(valViewModel);
               message.ShowInputAsModal = valShowInputAsModal;
               message.WindowsCanResize = valWindowsCanResize;
               message.ShowMaximized = valShowMaximized;
               message.UseGenericView = valUseGenericView;
               Messenger.Default.Send(message, MessageTypes.ViewModelEdition);
               result = message.DialogResult;
            } else {
               LibMessages.MessageBox.Alert(valViewModel, MessageBySecurityDetection(), LibDefGen.ProgramInfo.ProgramName + " V-" + LibDefGen.ProgramInfo.ProgramVersion);
            }
            return result;
         }

         /// <summary>
         /// Applies the same license gate as ShowEditor. Only IsOnTopWindows is set here, so
         /// modality, resizing, maximizing and generic-view options keep the message's own
         /// defaults.
         /// </summary>
         public static bool ShowTopmostEditor(ViewModelBase valViewModel) {
            bool result = false;
            if (!LibDefGen.LockAccessToActionsForFailedLicenseRevalidation) {
               LibViewModelEditionMessage message = new LibViewModelEditionMessage(valViewModel);
               message.IsOnTopWindows = true;
               Messenger.Default.Send(message, MessageTypes.ViewModelEdition);
               result = message.DialogResult;
            } else {
               LibMessages.MessageBox.Alert(valViewModel, MessageBySecurityDetection(), LibDefGen.ProgramInfo.ProgramName + " V-" + LibDefGen.ProgramInfo.ProgramVersion);
            }
            return result;
         }

         public static void Register(object valRecipient, Action<LibViewModelEditionMessage> valAction) {
            Messenger.Default.Register(valRecipient, MessageTypes.ViewModelEdition, valAction);
         }
         /// <summary>
         /// Builds fixed Spanish text with a blank line between its two sentences. It is used as
         /// the alert body whenever the license lock blocks an editor.
         /// </summary>
         private static string MessageBySecurityDetection() {
            StringBuilder strBuild = new StringBuilder();
            strBuild.AppendLine("El programa se encuentra en DEMO por lo que no podrá ejecutar esta acción.");
            strBuild.AppendLine();
            strBuild.AppendLine("Para corregir debe salir del Sistema y volver a ingresar.");
            return strBuild.ToString();
         }
         /// <summary>
         /// These overloads fill omitted flags with false and forward to the five-argument
         /// ShowEditorForRead.
         /// </summary>
         public static bool ShowEditorForRead(ViewModelBase valViewModel, bool valShowInputAsModal, bool valWindowsCanResize) {
            return ShowEditorForRead(valViewModel, valShowInputAsModal, valWindowsCanResize, false, false);
         }
         public static bool ShowEditorForRead(ViewModelBase valViewModel, bool valShowInputAsModal, bool valWindowsCanResize, bool valShowMaximized) {
            return ShowEditorForRead(valViewModel, valShowInputAsModal, valWindowsCanResize, valShowMaximized, false);
         }
         /// <summary>
         /// Builds the same message and uses the same token as ShowEditor, but it never consults
         /// the license lock flag. It sends regardless of that flag's value.
         /// </summary>
         public static bool ShowEditorForRead(ViewModelBase valViewModel, bool valShowInputAsModal, bool valWindowsCanResize, bool valShowMaximized, bool valUseGenericView) {
            LibViewModelEditionMessage message = new LibViewModelEditionMessage(valViewModel);
            message.ShowInputAsModal = valShowInputAsModal;
            message.WindowsCanResize = valWindowsCanResize;
            message.ShowMaximized = valShowMaximized;
            message.UseGenericView = valUseGenericView;
            Messenger.Default.Send(message, MessageTypes.ViewModelEdition);
            return message.DialogResult;
         }
      }

      /// <summary>
      /// Plain and typed notifications share the Notification token. The message type,
      /// NotificationMessage or NotificationMessage&lt;T&gt;, decides which registered actions
      /// receive each one.
      /// </summary>
      public static class Notification {
         public static void Send(string valNotification) {
            NotificationMessage message = new NotificationMessage(valNotification);
            Messenger.Default.Send(message, MessageTypes.Notification);
         }
         /// <summary>
         /// T travels as the content type, so only actions registered through Register&lt;T&gt;
         /// with the same T receive it.
         /// </summary>
         public static void Send<T>(T valContent, string valNotification) {
            NotificationMessage<T> message = new NotificationMessage<T>(valContent, valNotification);
            Messenger.Default.Send(message, MessageTypes.Notification);
         }
         public static void Register(object valRecipient, Action<NotificationMessage> valAction) {
            Messenger.Default.Register(valRecipient, MessageTypes.Notification, valAction);
         }
         public static void Register<T>(object valRecipient, Action<NotificationMessage<T>> valAction) {
            Messenger.Default.Register(valRecipient, MessageTypes.Notification, valAction);
         }
      }
      /// <summary>
      /// The LibFKRetrivalViewModel acts as the message itself. TRecord is used only as the Type
      /// handed to it, and valSearchRecordsFunc is what the recipient's window can call to load
      /// records. The selected item is returned only when DialogResult comes back true; otherwise
      /// the result is null.
      /// </summary>
      public static class FKRetrivalWindow {
         public static object ChooseValue<TRecord>(string valModuleName, ObservableCollection<LibGridColumModel> valVisibleColumns, string valCaption, Func<string, LibSearchCriteria, Type, string, System.Collections.IEnumerable> valSearchRecordsFunc, LibSearchCriteria valDefaultCriteria, LibSearchCriteria valFixedCriteria, string valOrderByMember) {
            var message = new LibFKRetrivalViewModel(valModuleName, valVisibleColumns, valCaption, valSearchRecordsFunc, typeof(TRecord), valDefaultCriteria, valFixedCriteria, valOrderByMember);
            Messenger.Default.Send(message, MessageTypes.FKRetrival);
            if (message.DialogResult) {
               return message.SelectedItem;
            }
            return null;
         }
         public static void Register(object recipient, Action<LibFKRetrivalViewModel> valAction) {
            Messenger.Default.Register(recipient, MessageTypes.FKRetrival, valAction);
         }
      }

      /// <summary>
      /// The message is the bare module-name string. Recipients therefore get only the name and
      /// must decide for themselves whether it concerns them.
      /// </summary>
      public static class RefreshList {
         public static void Send(string valModuleName) {
            Messenger.Default.Send(valModuleName, MessageTypes.RefresList);
         }
         /// <summary>
         /// Subscribes with the extra true argument, like RaiseError.Register.
         /// </summary>
         public static void Register(object valRecipient, Action<string> valAction) {
            Messenger.Default.Register(valRecipient, MessageTypes.RefresList, true, valAction);
         }
      }
      /// <summary>
      /// Progress reports, do-work payloads and completion notices all go out on the single
      /// ReportProgress token. Only the message type tells them apart for the registered actions.
      /// </summary>
      public static class BackgroundWorker {
         public static void ReportProgress(LibReportProgressEventArgs valArgs) {
            Messenger.Default.Send(valArgs, MessageTypes.ReportProgress);
         }
         /// <summary>
         /// Defaults: no secondary message, the message is shown, the bar is determinate and the
         /// report-progress view is not used.
         /// </summary>
         public static void ReportProgress(double valProgress, string valMessage) {
            ReportProgress(valProgress, valMessage, string.Empty, true, false, false);
         }
         /// <summary>
         /// The progress value is fixed at 0 because an indeterminate bar does not show a value.
         /// </summary>
         public static void ReportProgress(string valMessage, bool valProgressBarIsIndeterminate) {
            ReportProgress(0, valMessage, string.Empty, true, valProgressBarIsIndeterminate, false);
         }
         public static void ReportProgress(double valProgress, string valMessage, string valSecondaryMessage, bool valShowMessage) {
            ReportProgress(valProgress, valMessage, valSecondaryMessage, valShowMessage, false, false);
         }
         public static void ReportProgress(double valProgress, string valMessage, bool valUseReportProgressView) {
            ReportProgress(valProgress, valMessage, string.Empty, true, false, valUseReportProgressView);
         }
         public static void ReportProgress(string valMessage, bool valProgressBarIsIndeterminate, bool valUseReportProgressView) {
            ReportProgress(0, valMessage, string.Empty, true, valProgressBarIsIndeterminate, valUseReportProgressView);
         }
         public static void ReportProgress(double valProgress, string valMessage, string valSecondaryMessage, bool valShowMessage, bool valProgressBarIsIndeterminate) {
            ReportProgress(valProgress, valMessage, valSecondaryMessage, valShowMessage, valProgressBarIsIndeterminate, false);
         }
         /// <summary>
         /// All ReportProgress overloads that build a message end here. IsIndeterminate and
         /// UseReportProgressView are set after construction because the constructor takes only the
         /// first four values.
         /// </summary>
         public static void ReportProgress(double valProgress, string valMessage, string valSecondaryMessage, bool valShowMessage, bool valProgressBarIsIndeterminate, bool valUseReportProgressView) {
            LibReportProgressEventArgs message = new LibReportProgressEventArgs(valProgress, valMessage, valSecondaryMessage, valShowMessage);
            message.IsIndeterminate = valProgressBarIsIndeterminate;
            message.UseReportProgressView = valUseReportProgressView;
            Messenger.Default.Send(message, MessageTypes.ReportProgress);
         }
         public static void RegisterReportProgress(object valRecipient, Action<LibReportProgressEventArgs> valAction) {
            Messenger.Default.Register(valRecipient, MessageTypes.ReportProgress, true, valAction);
         }
         /// <summary>
         /// Sends an arbitrary object on the progress token.
         /// </summary>
         public static void ReportDoWork(object valPram) {
            Messenger.Default.Send(valPram, MessageTypes.ReportProgress);
         }
         /// <summary>
         /// Registers an Action&lt;object&gt; on the same token used for progress and completion
         /// messages.
         /// </summary>
         public static void RegisterReportDoWork(object valRecipient, Action<object> valAction) {
            Messenger.Default.Register(valRecipient, MessageTypes.ReportProgress, true, valAction);
         }
         public static void ReportProgressCompleted(LibProgressCompletedEventArgs.eReason valReason, object valResult) {
            LibProgressCompletedEventArgs message = new LibProgressCompletedEventArgs(valReason, valResult);
            Messenger.Default.Send(message, MessageTypes.ReportProgress);
         }
         /// <summary>
         /// Maps a BackgroundWorker result to a reason, checking Error last so it wins over
         /// Cancelled. For example, Cancelled=true together with an Error gives Error. Result is
         /// read only on success, because RunWorkerCompletedEventArgs.Result throws when Error is
         /// set or the work was cancelled.
         /// </summary>
         public static void ReportProgressCompleted(System.ComponentModel.RunWorkerCompletedEventArgs valArgs) {
            LibProgressCompletedEventArgs.eReason reason = LibProgressCompletedEventArgs.eReason.Successful;
            if (valArgs.Cancelled) {
               reason = LibProgressCompletedEventArgs.eReason.Cancelled;
            }
            if (valArgs.Error != null) {
               reason = LibProgressCompletedEventArgs.eReason.Error;
            }
            LibProgressCompletedEventArgs message = new LibProgressCompletedEventArgs(reason, reason == LibProgressCompletedEventArgs.eReason.Successful ? valArgs.Result : null);
            Messenger.Default.Send(message, MessageTypes.ReportProgress);
         }
         public static void RegisterReportProgressCompleted(object valRecipient, Action<LibProgressCompletedEventArgs> valAction) {
            Messenger.Default.Register(valRecipient, MessageTypes.ReportProgress, true, valAction);
         }
      }
      /// <summary>
      /// The caller builds the LibImportExportMessage itself. This class only routes it on the
      /// ImportExport token.
      /// </summary>
      public static class ImportExport {
         public static void Import(LibImportExportMessage valMessage) {
            Messenger.Default.Send(valMessage, MessageTypes.ImportExport);
         }
         public static void RegisterImport(object valRecipient, Action<LibImportExportMessage> valAction) {
            Messenger.Default.Register(valRecipient, MessageTypes.ImportExport, true, valAction);
         }
      }
      /// <summary>
      /// Returns the FullName of whatever the recipient passes to the callback. If no file is
      /// reported during Send, the result is an empty string.
      /// </summary>
      public static class OpenFile {
         public static string Send(object valSender, string valTitle) {
            string selectedFile = string.Empty;
            LibFileDialogMessage message = new LibFileDialogMessage(valSender, valTitle, fi => {
               selectedFile = fi.FullName;
            });
            Messenger.Default.Send(message, MessageTypes.OpenFile);
            return selectedFile;
         }
         /// <summary>
         /// Same as above, with Filter and InitialDirectory set on the message before it is sent.
         /// </summary>
         public static string Send(object valSender, string valTitle, string valFilter, string valInitialDirectory) {
            string selectedFile = string.Empty;
            LibFileDialogMessage message = new LibFileDialogMessage(valSender, valTitle, fi => {
               selectedFile = fi.FullName;
            });
            message.Filter = valFilter;
            message.InitialDirectory = valInitialDirectory;
            Messenger.Default.Send(message, MessageTypes.OpenFile);
            return selectedFile;
         }
         /// <summary>
         /// Lets a caller send a message whose callback and options it prepared itself.
         /// </summary>
         public static void Send(LibFileDialogMessage valMessage) {
            Messenger.Default.Send(valMessage, MessageTypes.OpenFile);
         }
         public static void Register(object recipient, Action<LibFileDialogMessage> valAction) {
            Messenger.Default.Register(recipient, MessageTypes.OpenFile, valAction);
         }
         /// <summary>
         /// Goes through the same steps and token as the four-argument Send.
         /// </summary>
         public static string SendForImport(object valSender, string valTitle, string valFilter, string valInitialDirectory) {
            string selectedFile = string.Empty;
            LibFileDialogMessage message = new LibFileDialogMessage(valSender, valTitle, fi => {
               selectedFile = fi.FullName;
            });
            message.Filter = valFilter;
            message.InitialDirectory = valInitialDirectory;
            Messenger.Default.Send(message, MessageTypes.OpenFile);
            return selectedFile;
         }
      }
      /// <summary>
      /// Save dialogs use a caller-built LibFileDialogMessage on their own SaveFile token, separate
      /// from OpenFile.
      /// </summary>
      public static class SaveFile {
         public static void Send(LibFileDialogMessage valMessage) {
            Messenger.Default.Send(valMessage, MessageTypes.SaveFile);
         }
         public static void Register(object recipient, Action<LibFileDialogMessage> valAction) {
            Messenger.Default.Register(recipient, MessageTypes.SaveFile, valAction);
         }
      }
      /// <summary>
      /// Defaults the root to the user's Personal special folder.
      /// </summary>
      public static class FolderBrowser {
         public static string Send(object valSender, string valDescription) {
            return Send(valSender, valDescription, Environment.SpecialFolder.Personal);
         }
         /// <summary>
         /// Returns the chosen folder's FullName, or an empty string if the recipient never invokes
         /// the callback.
         /// </summary>
         public static string Send(object valSender, string valDescription, Environment.SpecialFolder valRootFolder) {
            string selectedFolder = string.Empty;
            LibFolderBrowserMessage message = new LibFolderBrowserMessage(valSender, valDescription, di => {
               selectedFolder = di.FullName;
            });
            message.RootFolder = valRootFolder;
            Messenger.Default.Send(message, MessageTypes.FolderBrowser);
            return selectedFolder;
         }
         public static void Register(object recipient, Action<LibFolderBrowserMessage> valAction) {
            Messenger.Default.Register(recipient, MessageTypes.FolderBrowser, valAction);
         }
         /// <summary>
         /// Passes the root as a path string through StringRootFolder instead of a SpecialFolder
         /// value.
         /// </summary>
         public static string Send(object valSender, string valDescription, string valRootFolder) {
            string selectedFolder = string.Empty;
            LibFolderBrowserMessage message = new LibFolderBrowserMessage(valSender, valDescription, di => {
               selectedFolder = di.FullName;
            });
            message.StringRootFolder = valRootFolder;
            Messenger.Default.Send(message, MessageTypes.FolderBrowser);
            return selectedFolder;
         }

         /// <summary>
         /// In cloud mode, unless the app setting allows otherwise, the selection must start with
         /// LibWorkPaths.ImportExportDir. Anything else, including an empty result, is replaced by
         /// that directory, and refMsg receives the explanation. In every other case refMsg is left
         /// untouched. Path.Combine with a single argument simply returns that path.
         /// </summary>
         public static string SendForExport(object valSender, string valDescription, string valRootFolder, ref string refMsg) {
            string selectedFolder = string.Empty;
            LibFolderBrowserMessage message = new LibFolderBrowserMessage(valSender, valDescription, di => {
               selectedFolder = di.FullName;
            });
            message.StringRootFolder = valRootFolder;
            Messenger.Default.Send(message, MessageTypes.FolderBrowser);
            if (LibDefGen.IsRunningCloudMode() && !AllowExportOutsideUlsInCyretraCloud() && !LibString.S1StartsWithS2(selectedFolder, LibWorkPaths.ImportExportDir)) {
               refMsg = "La ruta seleccionada es inválida en el escenario Gálac Cloud. Se va a colocar la ruta por defecto.";
               selectedFolder = Path.Combine(LibWorkPaths.ImportExportDir);
            }
            return selectedFolder;
         }

         /// <summary>
         /// Reads the app-settings key. A missing or empty value gives false, "S" or "N" is
         /// converted by LibConvert.SNToBool, and any other text also gives false.
         /// </summary>
         private static bool AllowExportOutsideUlsInCyretraCloud() {
            bool resul = false;
            string vAllowExportOutside = LibAppSettings.ReadAppSettingsKey("AllowExportOutsideUlsInCyretraCloud");
            if (LibString.IsNullOrEmpty(vAllowExportOutside)) {
               resul = false;
            } else if (LibString.S1IsEqualToS2(vAllowExportOutside, "S") || LibString.S1IsEqualToS2(vAllowExportOutside, "N")) {
               return LibConvert.SNToBool(vAllowExportOutside);
            }
            return resul;
         }
      }

      /// <summary>
      /// Report views share the ViewModelEdition token with the editors. The
      /// LibViewModelReportViewMessage type keeps them apart from LibViewModelEditionMessage
      /// handlers.
      /// </summary>
      public static class ReportsView {
         public static bool ShowReportsView(LibReportsViewModel valViewModel) {
            return ShowReportsView(valViewModel, false);
         }

         /// <summary>
         /// DialogResult is read back from the message after Send, so it reflects what the
         /// recipient set during delivery.
         /// </summary>
         public static bool ShowReportsView(LibReportsViewModel valViewModel, bool valShowInputAsModal) {
            LibViewModelReportViewMessage message = new LibViewModelReportViewMessage(valViewModel);
            message.ShowInputAsModal = valShowInputAsModal;
            Messenger.Default.Send(message, MessageTypes.ViewModelEdition);
            return message.DialogResult;
         }
         public static void Register(object valRecipient, Action<LibViewModelReportViewMessage> valAction) {
            Messenger.Default.Register(valRecipient, MessageTypes.ViewModelEdition, valAction);
         }
         /// <summary>
         /// Only carries the path, report name and address to the recipient. Nothing is read back
         /// from the message.
         /// </summary>
         public static void ShowSendReportsToEmailView(string valPath, string valReportname, string valEmailAddress) {
            SendReportsToEmailMessage message = new SendReportsToEmailMessage();
            message.Path = valPath;
            message.ReportName = valReportname;
            message.EmailAddress = valEmailAddress;
            Messenger.Default.Send(message, MessageTypes.SendReportToEmailMessage);
         }
         public static void RegisterShowSendReportsToEmailView(object valRecipient, Action<SendReportsToEmailMessage> valAction) {
            Messenger.Default.Register(valRecipient, MessageTypes.SendReportToEmailMessage, valAction);
         }
         /// <summary>
         /// Like the e-mail variant, but it carries a phone number and a message text on its own
         /// token.
         /// </summary>
         public static void ShowSendReportsToWhatsAppView(string valPath, string valReportname, string valPhoneNumber, string valMessage) {
            SendReportToWhatsAppMessage message = new SendReportToWhatsAppMessage();
            message.Path = valPath;
            message.ReportName = valReportname;
            message.PhoneNumber = valPhoneNumber;
            message.Message = valMessage;
            Messenger.Default.Send(message, MessageTypes.SendReportToWhatsAppMessage);
         }
         public static void RegisterShowSendReportsToWhatsAppView(object valRecipient, Action<SendReportToWhatsAppMessage> valAction) {
            Messenger.Default.Register(valRecipient, MessageTypes.SendReportToWhatsAppMessage, valAction);
         }
      }
      /// <summary>
      /// Returns the InstanceName left on the message by the recipient during Send. If no one
      /// handles it, the result is whatever a new message holds.
      /// </summary>
      public static class SqlBrowseServices {
         public static string Send() {
            SqlBrowseServicesMessage message = new SqlBrowseServicesMessage();
            Messenger.Default.Send(message, MessageTypes.SqlBrowseServices);
            return message.InstanceName;
         }
         public static void Register(object valRecipient, Action<SqlBrowseServicesMessage> valAction) {
            Messenger.Default.Register(valRecipient, MessageTypes.SqlBrowseServices, valAction);
         }
         /// <summary>
         /// Removes only the registration that matches this recipient, token and action.
         /// </summary>
         public static void Unregister(object valRecipient, Action<SqlBrowseServicesMessage> valAction) {
            Messenger.Default.Unregister(valRecipient, MessageTypes.SqlBrowseServices, valAction);
         }

      }
       /// <summary>
       /// Any file writing is left to the registered recipient. This class only packages the path,
       /// the text and the CreateNewFile flag.
       /// </summary>
       public static class FileLog {
         public static void Write(string valPath, string valLogInfo) {
            // Defaults CreateNewFile to false.
            Write(valPath, valLogInfo, false);
         }
         public static void Write(string valPath, string valLogInfo, bool valCreateNewFile) {
            FileLogMessage message = new FileLogMessage() {
               Path = valPath,
               LogInfo = valLogInfo,
               CreateNewFile = valCreateNewFile
            };
            Messenger.Default.Send(message, MessageTypes.FileLog);
         }
         public static void Register(object valRecipient, Action<FileLogMessage> valAction) {
            Messenger.Default.Register(valRecipient, MessageTypes.FileLog, valAction);
         }
      }
      /// <summary>
      /// Copies every argument onto an AboutMessage one-for-one and sends it. No value is validated
      /// or transformed here.
      /// </summary>
      public static class AboutView {
         public static void ShowAboutView(string valProgramName, string valProgramType, DateTime valProgramVersionDate, string valProgramVersion,
                                          string valLibVersion, DateTime valLibVersionDate, string valTypeDatabase, string valDatabaseServer, string valWorkingDirectory,
                                          DateTime valDateComputer, string valCurrentUser, string valCountry, string valCyretraWebSite, string valCyretraEMail, string valCyretraPhoneNumber, string valIconoName) {
            AboutMessage message = new AboutMessage();
            message.ProgramName = valProgramName;
            message.ProgramType = valProgramType;
            message.ProgramVersionDate = valProgramVersionDate;
            message.ProgramVersion = valProgramVersion;
            message.LibVersion = valLibVersion;
            message.LibVersionDate = valLibVersionDate;
            message.TypeDatabase = valTypeDatabase;
            message.DatabaseServer = valDatabaseServer;
            message.WorkingDirectory = valWorkingDirectory;
            message.DateComputer = valDateComputer;
            message.CurrentUser = valCurrentUser;
            message.Country = valCountry;
            message.CyretraWebSite = valCyretraWebSite;
            message.CyretraEMail = valCyretraEMail;
            message.CyretraPhoneNumber = valCyretraPhoneNumber;
            message.IconoName = valIconoName;
            Messenger.Default.Send(message, MessageTypes.AboutMessage);
         }
         public static void RegisterShowAboutView(object valRecipient, Action<AboutMessage> valAction) {
            Messenger.Default.Register(valRecipient, MessageTypes.AboutMessage, valAction);
         }
      }

      public static class MoveFocusIfNecessary {
         /// <summary>
         /// Returns ModuleName read back after Send. A recipient may rewrite it during delivery;
         /// otherwise the caller gets its own input back.
         /// </summary>
         public static string Send(string valModuleName) {
            MoveFocusIfNecessaryMessage message = new MoveFocusIfNecessaryMessage();
            message.ModuleName = valModuleName;
            Messenger.Default.Send(message, MessageTypes.MoveFocusIfNecessaryMessage);
            return message.ModuleName;
         }
         public static void Register(object valRecipient, Action<MoveFocusIfNecessaryMessage> valAction) {
            Messenger.Default.Register(valRecipient, MessageTypes.MoveFocusIfNecessaryMessage, valAction);
         }
         public static void Unregister(object valRecipient, Action<MoveFocusIfNecessaryMessage> valAction) {
            Messenger.Default.Unregister(valRecipient, MessageTypes.MoveFocusIfNecessaryMessage, valAction);
         }
      }

      /// <summary>
      /// Sends an empty MessageBase, so the token alone tells the recipient what to show.
      /// </summary>
      public static class AboutCyretraView {
         public static void ShowAboutCyretraView() {
            MessageBase message = new MessageBase();
            Messenger.Default.Send(message, MessageTypes.AboutCyretraMessage);
         }
         public static void RegisterShowAboutCyretraView(object valRecipient, Action<MessageBase> valAction) {
            Messenger.Default.Register(valRecipient, MessageTypes.AboutCyretraMessage, valAction);
         }
      }
   }
}
