/*
 * Shows modal WPF message dialogs: alerts, errors, information, validation summaries, yes/no and
 * accept/cancel questions, retry prompts, input boxes, option pickers and developer notices. Each
 * public method picks the texts, brushes, image and message type, then calls a private builder
 * (GeneralMessage, YesNoMessage, InputBoxMessage and similar). The builder wraps them in a
 * LibNotifierViewModel or LibRequestOptionViewModel and passes it to WindowForMessageBox. That
 * method creates and wires a LibFrmGeneric window, and ShowDialog blocks until it closes. Question
 * dialogs then read the answer back from the same view model, so it must not be shared between
 * windows.
 */
using System;
using System.Windows;
using System.Text;
using System.Windows.Controls;
using System.Diagnostics;
using TelneVan.Aos.Base;
using TelneVan.Aos.UI.Wpf.ViewModel;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.UI.Mvvm.Messaging;
using System.Windows.Media;

namespace TelneVan.Aos.UI.Wpf {
    public class LibNotifier {
        /// <summary>
        /// Each brush factory returns a new brush on every call. With only one gradient stop, the
        /// brush fills its area with that single colour.
        /// </summary>
        private static LinearGradientBrush WinBackgroundWhite() {
            LinearGradientBrush mRetVal = new LinearGradientBrush();
            mRetVal.GradientStops.Add(new GradientStop(Colors.White, 0.0));
            return mRetVal;
        }

        private static LinearGradientBrush WinBackgroundMintCream() {
            LinearGradientBrush mRetVal = new LinearGradientBrush();
            mRetVal.GradientStops.Add(new GradientStop(Colors.MintCream, 0.9));
            return mRetVal;
        }

        private static LinearGradientBrush TitleBackgroundBlue() {
            LinearGradientBrush mRetVal = new LinearGradientBrush();
            // StartPoint and EndPoint run the gradient axis horizontally, from the left edge to
            // the right edge at mid-height.
            mRetVal.StartPoint = new Point(0, 0.5);
            mRetVal.EndPoint = new Point(1, 0.5);
            mRetVal.GradientStops.Add(new GradientStop(Colors.SteelBlue, 0.0));
            return mRetVal;
        }

        private static LinearGradientBrush TitleBackgroundRed() {
            LinearGradientBrush mRetVal = new LinearGradientBrush();
            mRetVal.StartPoint = new Point(0, 0.5);
            mRetVal.EndPoint = new Point(1, 0.5);
            mRetVal.GradientStops.Add(new GradientStop(Colors.DarkRed, 0.0));
            return mRetVal;
        }

        private static LinearGradientBrush WinBackgroundForControlledError() {
            LinearGradientBrush mRetVal = new LinearGradientBrush();
            mRetVal.GradientStops.Add(new GradientStop(Colors.Gainsboro, 0.9));
            return mRetVal;
        }

        private static LinearGradientBrush TitleBackgroundForControlledError() {
            LinearGradientBrush mRetVal = new LinearGradientBrush();
            mRetVal.GradientStops.Add(new GradientStop(Colors.SteelBlue, 0.0));
            return mRetVal;
        }

        /// <summary>
        /// Shared path for every non-question message: it builds a Standard-type view model and
        /// shows it modally, ignoring the dialog result. The window background is set directly as
        /// well as being handed to the view model.
        /// </summary>
        private static void GeneralMessage(Window refOwner, string valMessage, string valTitle, string valMessageTitle, TextAlignment valTextAlig, Brush valTitleBackground, Brush valTitleForeground, Brush valWinBackground, eMessageImage valMessageImage) {
            LibNotifierViewModel messageBoxViewModel = new LibNotifierViewModel(valTitle, valMessageTitle, valMessage, valTitleBackground, valWinBackground, eMessageType.Standard, valMessageImage);
            Window vWindow = WindowForMessageBox(refOwner, messageBoxViewModel);
            vWindow.Background = valWinBackground;
            vWindow.ShowDialog();
        }
        public static void Alert(Window refOwner, string valMessage, string valTitle) {
            // "Alerta" is the window title; the caller's title goes to the header, which has a red
            // background.
            GeneralMessage(refOwner, valMessage, "Alerta", valTitle, TextAlignment.Left, TitleBackgroundRed(), Brushes.Black, WinBackgroundWhite(), eMessageImage.imWarning);
        }
        public static void CloseAllWindowsToPerformAction(Window refOwner, string valAction) {
            // Both flags are false, so only the first sentence is produced. For example, valAction
            // "respaldar" gives "Debe cerrar todas las pantallas para poder respaldar".
            GeneralMessage(refOwner, MsgCloseAllWindows(valAction, false, false), "IMPORTANTE", "Cerrar  Ventanas", TextAlignment.Center, TitleBackgroundBlue(), Brushes.Black, WinBackgroundWhite(), eMessageImage.imWarning);
        }

        /// <summary>
        /// valAction is appended with no separator or punctuation. The extra paragraph is added
        /// only when both flags are true, and the two AppendLine calls leave a blank line before
        /// it.
        /// </summary>
        private static string MsgCloseAllWindows(string valAction, bool valIsMultiuserVersion, bool valAllUsersMustExitApplication) {
            StringBuilder mRetVal = new StringBuilder();
            mRetVal.Append("Debe cerrar todas las pantallas para poder ");
            mRetVal.Append(valAction);
            if (valIsMultiuserVersion) {
                if (valAllUsersMustExitApplication) {
                    mRetVal.AppendLine();
                    mRetVal.AppendLine();
                    mRetVal.Append("Para asegurar la consistencia de su data, ");
                    mRetVal.Append("avise a los demás usuarios que salgan del sistema.");
                }
            }

            return mRetVal.ToString();
        }

        public static void Error(Window refOwner, string valMessage, string valTitle) {
            // A title that LibString.IsNullOrEmpty treats as empty falls back to "ERROR"; the
            // window title is always "Error".
            if(LibString.IsNullOrEmpty(valTitle, true)) {
                valTitle = "ERROR";
            }
            GeneralMessage(refOwner, valMessage, "Error", valTitle, TextAlignment.Left, TitleBackgroundRed(), Brushes.Maroon, WinBackgroundWhite(), eMessageImage.imError);
        }
        public static void FieldValueAlreadyExists(Window refOwner, string valFieldName, string valRecordMessageName) {
            // Built by plain concatenation. For example, "Código" and "Cliente" give "Este valor
            // de Código de Cliente ya existe."
            GeneralMessage(refOwner, "Este valor de " + valFieldName + " de " + valRecordMessageName + " ya existe.", "ADVERTENCIA",
            "Validación", TextAlignment.Center, TitleBackgroundBlue(), Brushes.Black, WinBackgroundWhite(), eMessageImage.imInformation);
        }
        public static void Information(Window refOwner, string valMessage, string valTitle) {
            if(LibString.IsNullOrEmpty(valTitle,true)){
                valTitle = "INFORMACIÓN";
            }
            GeneralMessage(refOwner, valMessage, "Información", valTitle, TextAlignment.Left, TitleBackgroundBlue(), Brushes.DarkBlue, WinBackgroundWhite(), eMessageImage.imInformation);
        }
        public static void InvalidInput(Window refOwner, string valMessage) {
            GeneralMessage(refOwner, valMessage, "Entrada Inválida de Datos", "Entrada Inválida de Datos", TextAlignment.Left, TitleBackgroundBlue(), Brushes.Black, WinBackgroundWhite(), eMessageImage.imInformation);
        }
        public static void ShowRequiredFields(Window refOwner, string valRequiredFields) {
            GeneralMessage(refOwner, MsgShowRequiredFields(valRequiredFields), "Atención", "Atención", TextAlignment.Center, TitleBackgroundBlue(), Brushes.Black, WinBackgroundWhite(), eMessageImage.imInformation);
        }

        /// <summary>
        /// The comma test picks singular or plural wording. "Nombre" gives "El campo Nombre es
        /// requerido.", while "Nombre, Apellido" gives "Los campos Nombre, Apellido son
        /// requeridos." A null argument throws on IndexOf.
        /// </summary>
        private static string MsgShowRequiredFields(string valRequiredFields) {
            StringBuilder mRetVal = new StringBuilder();
            if (valRequiredFields.IndexOf(",") < 0) {
                mRetVal.Append("El campo ");
                mRetVal.Append(valRequiredFields);
                mRetVal.Append(" es requerido.");
            }
            else {
                mRetVal.Append("Los campos ");
                mRetVal.Append(valRequiredFields);
                mRetVal.Append(" son requeridos.");
            }
            return mRetVal.ToString();
        }
        public static void Success(Window refOwner, string valMessage) {
            GeneralMessage(refOwner, valMessage, "ÉXITO", "ÉXITO", TextAlignment.Center, TitleBackgroundBlue(), Brushes.DarkBlue, WinBackgroundWhite(), eMessageImage.imInformation);
        }
        public static void ValidationError(Window refOwner, string valMessage, string valRecordUserName) {
            // An empty message shows no dialog at all; a null message throws here.
            if (valMessage.Length == 0) {
                return;
            }
            // A record name of "Error", in any case and after trimming, is dropped. Any other
            // non-blank name becomes a suffix, so "Cliente" yields the header "Validación de Datos
            // de Cliente". A null or blank name is left as it is.
            if(!String.IsNullOrWhiteSpace(valRecordUserName)){
                if(String.Equals(valRecordUserName.Trim(), "Error", StringComparison.InvariantCultureIgnoreCase)){
                    valRecordUserName = String.Empty;
                }else{
                    valRecordUserName = " de " + valRecordUserName;
                }
            }
            GeneralMessage(refOwner, MsgValidationError(valMessage), "Validación de Datos", "Validación de Datos" + valRecordUserName,
                           TextAlignment.Left, TitleBackgroundBlue(), Brushes.Black, WinBackgroundWhite(), eMessageImage.imError);
        }

        /// <summary>
        /// Every "&lt;-&gt;" separator becomes a newline plus an indented asterisk bullet, and an
        /// intro line plus one more bullet is put in front. "A&lt;-&gt;B" becomes the intro, then "
        /// *  A" and "    *  B" on their own lines. Text without the separator is returned
        /// unchanged.
        /// </summary>
        private static string MsgValidationError(string valMessage) {
            StringBuilder mRetVal = new StringBuilder();
            string mEnter = "\n    *  ";
            if (valMessage.IndexOf("<->") >= 0) {
                valMessage = valMessage.Replace("<->", mEnter);
                mRetVal.Append("Se han encontrado los siguientes errores al validar la entrada de datos:");
                mRetVal.Append(mEnter);
                mRetVal.Append(valMessage);
            } else {
                mRetVal.Append(valMessage);
            }
            return mRetVal.ToString();
        }

        public static void Warning(Window refOwner, string valMessage) {
            Warning(refOwner, valMessage, ""); 
        }

        public static void Warning(Window refOwner, string valMessage, string valMessageTitle) {
            // An empty title falls back to "Advertencia"; the window title is always
            // "ADVERTENCIA".
            if (LibString.IsNullOrEmpty(valMessageTitle)) {
                valMessageTitle = "Advertencia";
            }
            GeneralMessage(refOwner, valMessage, "ADVERTENCIA", valMessageTitle, TextAlignment.Center, TitleBackgroundBlue(), Brushes.Black, WinBackgroundWhite(), eMessageImage.imWarning);
        }

        /// <summary>
        /// Returns true only when ShowDialog returned true and the view model's YesNoResponse holds
        /// a value, in which case that value is returned. Closing the window any other way yields
        /// false. ShowDialog's result comes from the DialogResult that the RequestClose handler in
        /// WindowForMessageBox copies from the view model.
        /// </summary>
        private static bool YesNoMessage(Window refOwner, string valMessage, string valTitle, string valMessageTitle, TextAlignment valTextAlig) {
            bool mRetVal = false;
            LibNotifierViewModel yesNoMessageBoxViewModel = new LibNotifierViewModel(valTitle, valMessageTitle, valMessage,Brushes.Blue, WinBackgroundWhite(), eMessageType.SpecialYesNo, eMessageImage.imQuestion);
            Window vWindow = WindowForMessageBox(refOwner, yesNoMessageBoxViewModel);
            bool? isOk = vWindow.ShowDialog();
            if(isOk.HasValue && isOk.Value && yesNoMessageBoxViewModel.YesNoResponse.HasValue){
                mRetVal = yesNoMessageBoxViewModel.YesNoResponse.Value;
            }
            return mRetVal;
        }

        /// <summary>
        /// Same flow as YesNoMessage, using the SpecialAcceptCancel layout; false covers both
        /// Cancel and any close without a response.
        /// </summary>
        public static bool AcceptCancelMessage(Window refOwner, string valMessage, string valTitle, string valMessageTitle, TextAlignment valTextAlig) {
            bool mRetVal = false;
            LibNotifierViewModel acceptCancelMessageBoxViewModel = new LibNotifierViewModel(valTitle, valMessageTitle, valMessage, Brushes.Blue, WinBackgroundWhite(), eMessageType.SpecialAcceptCancel, eMessageImage.imQuestion);
            Window vWindow = WindowForMessageBox(refOwner, acceptCancelMessageBoxViewModel);
            bool? isOk = vWindow.ShowDialog();
            if (isOk.HasValue && isOk.Value && acceptCancelMessageBoxViewModel.YesNoResponse.HasValue) {
                mRetVal = acceptCancelMessageBoxViewModel.YesNoResponse.Value;
            }
            return mRetVal;
        }

        private static bool RetryCancelMessage(Window refOwner, string valMessage, string valTitle, string valMessageTitle, TextAlignment valTextAlig) {
            bool mRetVal = false;
            LibNotifierViewModel retryCancelMessageBoxViewModel = new LibNotifierViewModel(valTitle, valMessageTitle, valMessage, Brushes.Blue, WinBackgroundWhite(), eMessageType.SpecialRetryCancel, eMessageImage.imQuestion);
            Window vWindow = WindowForMessageBox(refOwner, retryCancelMessageBoxViewModel);
            bool? isOk = vWindow.ShowDialog();
            // Retry is recognised only by comparing the selected option text with "_Reintentar";
            // any other option gives false.
            if (isOk.HasValue && isOk.Value) {
                mRetVal = LibString.S1IsEqualToS2(retryCancelMessageBoxViewModel.SelectedOption, "_Reintentar");
            }
            return mRetVal;
        }
        
        private static bool InputBoxMessage(Window refOwner, string valMessage, string valTitle, string valMessageTitle, out string outResponse) {
            bool mRetVal = false;
            // The out value is set before the dialog, so callers always receive at least an empty
            // string.
            outResponse = "";
            LibNotifierViewModel inputBoxMessageBoxViewModel = new LibNotifierViewModel(valTitle, valMessageTitle, valMessage, Brushes.DarkBlue, WinBackgroundWhite(), eMessageType.SpecialInputBox, eMessageImage.imNone);
            // No owner is passed, whatever refOwner holds, so the input box is always unowned and
            // centred on the screen.
            Window vWindow = WindowForMessageBox(null, inputBoxMessageBoxViewModel);
            bool? isOk = vWindow.ShowDialog();
            if (isOk.HasValue && isOk.Value) {
                // The typed text is copied whenever the dialog returns true, even when the chosen
                // option was "_Cancelar"; only the return value tells the two apart.
                outResponse = inputBoxMessageBoxViewModel.InputText;
                mRetVal = !LibString.S1IsEqualToS2(inputBoxMessageBoxViewModel.SelectedOption, "_Cancelar");
            }
            return mRetVal;
        }
        public static bool Confirm(Window refOwner, string valMessage, string valTitle) {
            return YesNoMessage(refOwner, valMessage, "Confirmación", valTitle, TextAlignment.Left);
        }
        public static bool ConfirmExitDontStore(Window refOwner, string valMessageName) {
            StringBuilder mResp = new StringBuilder();
            mResp.Append("¿Desea salir sin grabar ");
            // With valMessageName "la factura", the first line reads "¿Desea salir sin grabar la
            // factura?." and a blank line separates it from the instructions.
            mResp.AppendLine(valMessageName + "?.");
            mResp.AppendLine();
            mResp.Append("Pulse [SI] para salir, [NO] para regresar a la pantalla.");
            return YesNoMessage(refOwner, mResp.ToString(), "Confirmar", valMessageName,TextAlignment.Center); 
        }
        public static bool InputBox(Window refOwner, string valMessage, string valTitle, out string outResponse) {
            // The caller's title serves as both the window title and the header.
            return InputBoxMessage(refOwner,valMessage, valTitle, valTitle,out outResponse);
        }
        public static bool OkCancelMsg(Window refOwner, string valMessage, string valTitle) {
            return AcceptCancelMessage(refOwner, valMessage, valTitle, valTitle, TextAlignment.Center);
        }
        public static bool RetryCancelMsg(Window refOwner, string valMessage, string valTitle) {
            return RetryCancelMessage(refOwner, valMessage, "REINTENTAR", valTitle, TextAlignment.Center);
        }
        public static string RequestOption(string valTitle, string valTitleMessage, string valMessage, string valProcessName, string[] valArrayOfResponses, out bool outCancelled) {
            string mDefaultButton = string.Empty;
            // A null or empty response list leaves the default button as an empty string;
            // otherwise the first response is the default.
            if (valArrayOfResponses != null && valArrayOfResponses.Length > 0) {
                mDefaultButton = valArrayOfResponses[0];
            }
            return RequestOption(valTitle, valTitleMessage, valMessage, valProcessName, valArrayOfResponses, mDefaultButton, out outCancelled);
        }

        public static string RequestOption(string valTitle, string valTitleMessage, string valMessage, string valProcessName, string[] valArrayOfResponses, string valDefaultButton, out bool outCancelled) {
            outCancelled = false;
            if (!LibString.IsNullOrEmpty(valProcessName)) {
                // The process name, when present, is added on its own line below the message.
                valMessage = valMessage + LibString.CRLF() + valProcessName;
            }
            LibRequestOptionViewModel requestOptionViewModel = new LibRequestOptionViewModel(valTitle, valTitleMessage, valMessage, Brushes.DarkBlue, WinBackgroundWhite(), valArrayOfResponses, valDefaultButton);
            // Like InputBoxMessage, the option window is never given an owner.
            Window vWindow = WindowForMessageBox(null, requestOptionViewModel);
            bool? isOk = vWindow.ShowDialog();
            // Cancelled means the dialog did not return true or no option was chosen.
            // SelectedOption is returned either way, so callers must check outCancelled before
            // using it.
            if (!(isOk.HasValue && isOk.Value) || string.IsNullOrWhiteSpace(requestOptionViewModel.SelectedOption)) {
                outCancelled = true;
            }
            return requestOptionViewModel.SelectedOption;
        }

        public static string RequestOption(string valTitle, string valTitleMessage, string valMessage, string[] valArrayOfResponses, out bool outCancelled) {
            // Passes an empty process name, so the message is shown as given and the first
            // response becomes the default button.
            return RequestOption(valTitle, valTitleMessage, valMessage, "", valArrayOfResponses, out outCancelled);
        }

        private static void NotificationMessage(Window refOwner, string valMessage, string valTitle, eMessageImage valMessageImage) {
            // The header is fixed at "INFORMACIÓN"; the caller's title becomes the window title.
            LibNotifierViewModel notificationMessageBoxViewModel = new LibNotifierViewModel(valTitle, "INFORMACIÓN", valMessage, Brushes.DarkBlue, WinBackgroundWhite(), eMessageType.Notifications, valMessageImage);
            Window vWindow = WindowForMessageBox(refOwner, notificationMessageBoxViewModel);
            vWindow.ShowDialog();
        }
        public void Notification(Window refOwner, string valMessage, string valTitle) {
            // An empty title falls back to "IMPORTANTE!!!"; a null title throws here.
            if (valTitle.Length == 0) {
                valTitle = "IMPORTANTE!!!";
            }
            NotificationMessage(refOwner, valMessage, valTitle, eMessageImage.imWarning);
        }

        private static void ProgrammerMessage(Window refOwner, string valMessage, string valTitle) {
            // The window title is fixed at "MENSAJE PROGRAMADOR"; the green header and mint-cream
            // background set these notices apart from user messages.
            LibNotifierViewModel programmerMessageBoxViewModel = new LibNotifierViewModel("MENSAJE PROGRAMADOR", valTitle, valMessage, Brushes.DarkGreen, WinBackgroundMintCream(), eMessageType.Programmer, eMessageImage.imWarning);
            Window vWindow = WindowForMessageBox(refOwner, programmerMessageBoxViewModel);
            vWindow.ShowDialog();
        }
        public static void CodeMissingFor(Window refOwner, string valProcessOrActionName) {
            // Routed through Programmer, so the call location is appended to the text.
            Programmer(refOwner, "Falta programar para:\r\n" + valProcessOrActionName, "Falta Programación");
        }
        public static void Deprecated(Window refOwner, string valNameOldRoutine, string valNameNewRoutine) {
            StringBuilder sb = new StringBuilder();
            sb.Append("No usar la rutina/función '");
            sb.Append(valNameOldRoutine);
            sb.Append("', utilizar '");
            sb.Append(valNameNewRoutine);
            sb.Append("'. Si hay cambios en la cantidad o tipo de datos de los parámetros, verifique con el encargado de librería.");
            Programmer(refOwner, sb.ToString(), "Código Obsoleto");
        }
        /// <summary>
        /// The stack text shows where the notice came from. StackFrame(n) skips n frames above
        /// Programmer, so frame 1 is the direct caller and frames 2 and 3 are the callers above it.
        /// When the call comes through CodeMissingFor, Deprecated or the two-argument overload,
        /// frame 1 is that wrapper. An empty title falls back to "ATENCIÓN!!!".
        /// </summary>
        public static void Programmer(Window refOwner, string valMessage, string valTitle) {
            StringBuilder vMsg = new StringBuilder();
            if (valTitle.Length == 0) {
                valTitle = "ATENCIÓN!!!";
            }
            vMsg.AppendLine(valMessage);
            vMsg.AppendLine("Message Invoked at:");
            vMsg.Append((new StackTrace(new StackFrame(1))).ToString());
            vMsg.Append((new StackTrace(new StackFrame(2))).ToString());
            vMsg.Append((new StackTrace(new StackFrame(3))).ToString());
            ProgrammerMessage(refOwner, vMsg.ToString(), valTitle);
        }

        public static void Programmer(Window refOwner, string valMessage) {
            Programmer(refOwner, valMessage, "");
        }

        internal static void ControlledError(string valMessage, eMessageImage valImageType, string valMessageTitle, string valWindowTitle) {
            // Shown with no owner. A blank window title becomes "Advertencia", and a blank header
            // reuses the window title, so either text may be omitted.
            string mTitle = LibString.IsNullOrEmpty(valWindowTitle, true) ? "Advertencia" : valWindowTitle;
            GeneralMessage(null, valMessage, mTitle, 
                           LibString.IsNullOrEmpty(valMessageTitle, true) ? mTitle : valMessageTitle,
                           TextAlignment.Left, TitleBackgroundForControlledError(), Brushes.Black,
                           WinBackgroundForControlledError(), valImageType);
        }

        /// <summary>
        /// Builds one dialog per view model: a fixed-size window that sizes to its content, with a
        /// minimum of 300 by 155. The view model is the DataContext, which supplies the bound title
        /// and the displayed content. The handlers wired here close over both the window and the
        /// view model.
        /// </summary>
        private static Window WindowForMessageBox(Window refOwner, ILibClosableViewModel valViewModel) {
            LibFrmGeneric vWindow = new LibFrmGeneric();
            vWindow.WindowStyle =  WindowStyle.SingleBorderWindow;
            vWindow.WindowStartupLocation =  WindowStartupLocation.CenterScreen;
            vWindow.ResizeMode =  ResizeMode.NoResize;
            vWindow.SizeToContent = SizeToContent.WidthAndHeight;
            vWindow.MinWidth = 300;
            vWindow.MinHeight = 155;
            vWindow.DataContext = valViewModel;
            // An owner that is null or not yet loaded leaves the dialog unowned and centred on the
            // screen. Otherwise it is centred over the owner.
            if (refOwner != null && refOwner.IsLoaded) {
                vWindow.Owner = refOwner;
                vWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            // Binds the window title to the view model's Title property through the DataContext.
            vWindow.SetBinding(Window.TitleProperty, new System.Windows.Data.Binding("Title"));
            // The main window's icon is copied only when an owner was given.
            if(Application.Current != null && refOwner != null) {
                vWindow.Icon = Application.Current.MainWindow.Icon;
            }
            // The view model closes the dialog by raising RequestClose. Assigning DialogResult to
            // a window opened with ShowDialog closes it, and that value becomes ShowDialog's
            // return, which the question methods test. Any failure other than an access violation
            // is reported through LibMessages instead of propagating.
            valViewModel.RequestClose += new EventHandler((s, e) => {
                try {
                    vWindow.DialogResult = valViewModel.DialogResult;
                } catch (AccessViolationException) {
                    throw;
                } catch (Exception meh) {
                    LibMessages.RaiseError.ShowError(meh, "Error");
                }
            });
            vWindow.Closing += new System.ComponentModel.CancelEventHandler((s, e) => {
                try {
                    // OnClosing returning true cancels the close, and the outcome is stored back
                    // on the view model as CancelClosing.
                    e.Cancel = valViewModel.OnClosing();
                        valViewModel.CancelClosing = e.Cancel;
                } catch (AccessViolationException) {
                    throw;
                } catch (Exception meh) {
                    LibMessages.RaiseError.ShowError(meh, "Error");
                }
            });
            vWindow.Closed += new EventHandler((s, e) => {
                try {
                    valViewModel.OnClosed();
                } catch (AccessViolationException) {
                    throw;
                } catch (Exception meh) {
                    LibMessages.RaiseError.ShowError(meh, "Error");
                }
            });
            ContentControl viewContainer = new ContentControl();
            viewContainer.Focusable = false;
            // A binding with no path uses the DataContext itself, so the view model becomes the
            // content and WPF renders it through the data template that matches its type. The
            // container is not focusable, so focus goes to the rendered view.
            viewContainer.SetBinding(ContentControl.ContentProperty, new System.Windows.Data.Binding());
            vWindow.Content = viewContainer;
            return vWindow;
        }
    }

}
