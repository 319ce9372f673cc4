/*
 * Asks for a new password twice, and in Update mode asks for the current password first. F6,
 * raised as a routed command, validates the input. On success the new password goes into Password
 * and the window closes; otherwise the boxes are cleared and focus returns to the first control.
 * Escape sets IsCanceled and closes. Callers either read Password and IsCanceled after closing, or
 * use the view-model constructors, which hook Closed so that an accepted, non-empty password is
 * handed to the view model.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TelneVan.Aos.Base;
using TelneVan.Aos.UI.Wpf;
using TelneVan.Aos.Catching;
using TelneVan.Aos.Uil.Usal.ViewModel;

namespace TelneVan.Aos.Uil.Usal {
   internal partial class LibFrmGUserRequestPwd : LibFrmGeneric {
      #region Variables
      /// <summary>
      /// Reserved user name and password, compared ignoring case. Only the user with this name may
      /// choose this password.
      /// </summary>
      private static readonly string PasswordJefe = "JEFE";
      private static readonly string UserNameJefe = "JEFE";
      private string mPassword;
      private string mUserName;
      /// <summary>
      /// While true, the new password is checked on every change. ClrRecord sets it back to false.
      /// </summary>
      private bool mAllowValidateControl;
      /// <summary>
      /// Update requires the current password to be typed and the new one to differ from it. Any
      /// other action checks only the new password and its confirmation.
      /// </summary>
      protected eAccionSR mAction;
      /// <summary>
      /// The password that the current-password box must match, and that the new one must differ
      /// from. Only the three-argument constructor sets it.
      /// </summary>
      private string mCurrentPassword;
      /// <summary>
      /// Set by Escape. HandOnPassword reads it to skip handing on a password.
      /// </summary>
      private bool mIsCanceled;
      #endregion //Variables

      #region Constructores
      /// <summary>
      /// Asks for a password without showing the current-password panel.
      /// </summary>
      public LibFrmGUserRequestPwd(eAccionSR initAction, string initUserName) {
         InitializeComponent();
         Title = "Solicitud de Password";
         WindowStartupLocation = WindowStartupLocation.CenterScreen;
         mAction = initAction;
         lneUserName.Content = initUserName;
         UserName = initUserName;
         spnCurrentPsw.Visibility = Visibility.Collapsed;
         mIsCanceled = false;
         btnCancel.Visibility = Visibility.Visible;
         InitializeEvents();
      }

      /// <summary>
      /// Change mode: shows the current-password panel and keeps initPsw for IsValidCurrentPwd and
      /// for the rule that the new password must differ.
      /// </summary>
      public LibFrmGUserRequestPwd(eAccionSR initAction, string initUserName, string initPsw) {
         InitializeComponent();
         Title = "Cambiar Password";
         WindowStartupLocation = WindowStartupLocation.CenterScreen;
         mAction = initAction;
         lneUserName.Content = initUserName;
         UserName = initUserName;
         mCurrentPassword = initPsw;
         lblNewUserPassword.Content = "Nuevo Password";
         spnCurrentPsw.Visibility = Visibility.Visible;
         mIsCanceled = false;
         btnCancel.Visibility = Visibility.Visible;
         InitializeEvents();
      }

      /// <summary>
      /// Used by the user screens: asks a new password and hands the accepted one to the view
      /// model, which keeps it for a new user or saves it on a password reset.
      /// </summary>
      public LibFrmGUserRequestPwd(GUserNewPwdViewModel initViewModel, eAccionSR initAction)
         : this(initAction, initViewModel.UserName) {
         Title = initViewModel.Title;
         // Closed fires on every way of closing, including the title-bar button. HandOnPassword
         // passes nothing after Escape, or when Password was never set by a successful F6.
         Closed += (sender, e) => HandOnPassword(initViewModel);
      }

      /// <summary>
      /// Used by the user screens to change the current user's password: the current password of
      /// the view model must be typed first, as in Update mode.
      /// </summary>
      public LibFrmGUserRequestPwd(GUserChangePwdViewModel initViewModel, eAccionSR initAction)
         : this(eAccionSR.Update, initViewModel.UserName, initViewModel.CurrentPassword) {
         Title = initViewModel.Title;
         Closed += (sender, e) => HandOnPassword(initViewModel);
      }
      #endregion //Constructores

      #region Propiedades
      public string Password {
         get {
            return mPassword;
         }
         private set {
            mPassword = value;
         }
      }

      private string UserName {
         get {
            return mUserName;
         }
         set {
            mUserName = value;
         }
      }

      public bool IsCanceled {
         get {
            return mIsCanceled;
         }
         private set {
            mIsCanceled = value;
         }
      }
      #endregion //Propiedades

      #region Inicializacion
      private void InitializeEvents() {
         pswNewUserPassword.GotFocus += new RoutedEventHandler(pswNewUserPassword_GotFocus);
         pswNewUserPassword.PasswordChanged += new RoutedEventHandler(pswNewUserPassword_PasswordChanged);
         pswVerifyUserPassword.GotFocus += new RoutedEventHandler(pswVerifyUserPassword_GotFocus);
         pswCurrentUserPassword.GotFocus += new RoutedEventHandler(pswCurrentUserPassword_GotFocus);
         Loaded += new RoutedEventHandler(OnLoaded);
         this.PreviewKeyDown += new KeyEventHandler(CheckForSpecialKeys);
      }

      /// <summary>
      /// Command bindings are added here, so Escape and F6 take effect only after the window has
      /// loaded. Focus then moves to the first control.
      /// </summary>
      private void OnLoaded(object sender, RoutedEventArgs e) {
         try {
            CommandBindings.Add(new CommandBinding(LibRoutedCommand.EscCommand, OnEscCommand, EscCommandCanExecute));
            CommandBindings.Add(new CommandBinding(LibRoutedCommand.F6Command, OnF6Command));
            MoveFocus(new TraversalRequest(FocusNavigationDirection.First));

         } catch (TelneVan.Aos.Catching.CyretraException ex) {
            LibExceptionDisplay.Show(ex, this, Title);
         } catch (Exception ex) {
            if (ex is System.AccessViolationException) {
               throw;
            }
            LibExceptionDisplay.Show(ex);
         }
      }

      /// <summary>
      /// Turns Escape and F6 into the commands bound in OnLoaded and marks the key handled so it
      /// goes no further.
      /// </summary>
      private void CheckForSpecialKeys(object sender, KeyEventArgs e) {
         switch (e.Key) {
            case Key.Escape:
               LibRoutedCommand.EscCommand.Execute(null);
               e.Handled = true;
               break;
            case Key.F6:
               LibRoutedCommand.F6Command.Execute(null);
               e.Handled = true;
               break;
         }
      }
      #endregion //Inicializacion

      #region Eventos
      private void OnEscCommand(object sender, ExecutedRoutedEventArgs args) {
         try {
            DoCancelAndCloseIfAPplies();
         } catch (TelneVan.Aos.Catching.CyretraException ex) {
            LibExceptionDisplay.Show(ex, this, Title);
         } catch (Exception ex) {
            if (ex is System.AccessViolationException) {
               throw;
            }
            LibExceptionDisplay.Show(ex);
         }
         args.Handled = true;
      }

      private void EscCommandCanExecute(object sender, CanExecuteRoutedEventArgs e) {
         e.CanExecute = true;
      }

      private void OnF6Command(object sender, ExecutedRoutedEventArgs args) {
         try {
            CheckInfoAndCloseOrClearInput();
         } catch (TelneVan.Aos.Catching.CyretraException ex) {
            LibExceptionDisplay.Show(ex, this, Title);
         } catch (Exception ex) {
            if (ex is System.AccessViolationException) {
               throw;
            }
            LibExceptionDisplay.Show(ex);
         }
         args.Handled = true;
      }

      private void pswCurrentUserPassword_GotFocus(object sender, RoutedEventArgs e) {
         try {
            if (mAction == eAccionSR.Update) {
               pswCurrentUserPassword.SelectAll();
            }
         } catch (TelneVan.Aos.Catching.CyretraException ex) {
            LibExceptionDisplay.Show(ex, this, Title);
         } catch (Exception ex) {
            if (ex is System.AccessViolationException) {
               throw;
            }
            LibExceptionDisplay.Show(ex);
         }
      }

      /// <summary>
      /// Setting Handled only marks the event; the typed password stays in the box.
      /// </summary>
      private void pswNewUserPassword_PasswordChanged(object sender, RoutedEventArgs e) {
         try {
            if (mAllowValidateControl && !IsValidNewUserPwd(true)) {
               e.Handled = true;
            }
         } catch (TelneVan.Aos.Catching.CyretraException ex) {
            LibExceptionDisplay.Show(ex, this, Title);
         } catch (Exception ex) {
            if (ex is System.AccessViolationException) {
               throw;
            }
            LibExceptionDisplay.Show(ex);
         }
      }

      private void pswVerifyUserPassword_GotFocus(object sender, RoutedEventArgs e) {
         try {
            pswVerifyUserPassword.SelectAll();
         } catch (TelneVan.Aos.Catching.CyretraException ex) {
            LibExceptionDisplay.Show(ex, this, Title);
         } catch (Exception ex) {
            if (ex is System.AccessViolationException) {
               throw;
            }
            LibExceptionDisplay.Show(ex);
         }
      }

      private void pswNewUserPassword_GotFocus(object sender, RoutedEventArgs e) {
         try {
            pswNewUserPassword.SelectAll();
         } catch (TelneVan.Aos.Catching.CyretraException ex) {
            LibExceptionDisplay.Show(ex, this, Title);
         } catch (Exception ex) {
            if (ex is System.AccessViolationException) {
               throw;
            }
            LibExceptionDisplay.Show(ex);
         }
      }
      #endregion //Eventos

      #region Metodos
      /// <summary>
      /// The &amp;&amp; chain stops at the first failing check, so the user sees one message at a
      /// time. In Update mode the current password is checked first: a wrong one gives only its
      /// error and empties that box.
      /// </summary>
      private bool IsValidPassword() {
         bool result = false;
         if (mAction == eAccionSR.Update) {
            result = IsValidCurrentPwd(true) && IsValidNewUserPwd(true) && IsValidVerifyUserPassword(true);
         } else {
            result = IsValidNewUserPwd(true) && IsValidVerifyUserPassword(true);
         }
         return result;
      }

      /// <summary>
      /// After trimming, the values are compared case-sensitively. A new password "abc " matches
      /// the confirmation "abc", but "Abc" does not. On a mismatch the confirmation box is emptied.
      /// </summary>
      private bool IsValidVerifyUserPassword(bool valShowMsg) {
         bool result = true;
         string verifiedPassword = string.Empty;
         //Se guarda aparte por si  el caso de que haya blancos opuestos
         verifiedPassword = pswVerifyUserPassword.Password;
         // Both the confirmation and the new password are trimmed before they are compared.
         verifiedPassword = LibString.Trim(verifiedPassword);
         if (!LibString.Trim(pswNewUserPassword.Password).Equals(verifiedPassword, StringComparison.CurrentCulture)) {
            if (valShowMsg) {
               LibNotifier.Alert(this, "El valor introducido para confirmar no coincide con el password proporcionado.", Title);
            }
            pswVerifyUserPassword.Password = "";
            result = false;
         }
         return result;
      }

      /// <summary>
      /// Checks in this order: a blank password, the reserved password chosen by any other user,
      /// and in Update mode a new password equal to the current one ignoring case. The last warning
      /// is shown whatever valShowMsg says.
      /// </summary>
      private bool IsValidNewUserPwd(bool valShowMsg) {
         bool result = true;
         string newPassword = pswNewUserPassword.Password;
         if (LibString.IsNullOrEmpty(newPassword, true)) {
            if (valShowMsg) {
               LibNotifier.Alert(this, "El password no puede estar en blanco.", Title);
            }
            result = false;
         } else if (!CurrentUserIsJefe() && IsPasswordOfJefe(newPassword)) {
            if (valShowMsg) {
               LibNotifier.Warning(this, "El password introducido no es válido." + LibString.CRLF() + "Debe introducir un password diferente a 'JEFE'.");
            }
            result = false;
         } else if (mAction == eAccionSR.Update && newPassword.Equals(mCurrentPassword, StringComparison.CurrentCultureIgnoreCase)) {
            LibNotifier.Warning(this, "Debe introducir un password distinto al actual.");
            result = false;
         }
         return result;
      }

      /// <summary>
      /// The name match ignores case, so "jefe" also counts as the reserved user.
      /// </summary>
      private bool CurrentUserIsJefe() {
         bool result = false;
         if (UserNameJefe.Equals(UserName, StringComparison.CurrentCultureIgnoreCase)) {
            result = true;
         }
         return result;
      }

      private bool IsPasswordOfJefe(string valPassword) {
         bool result = false;
         if (PasswordJefe.Equals(valPassword, StringComparison.CurrentCultureIgnoreCase)) {
            result = true;
         }
         return result;
      }

      /// <summary>
      /// Empties the new and confirmation boxes and Password but leaves the current-password box as
      /// typed.
      /// </summary>
      private void ClrRecord() {
         pswNewUserPassword.Password = "";
         pswVerifyUserPassword.Password = "";
         mPassword = "";
         mAllowValidateControl = false;
      }

      /// <summary>
      /// A length of 0 or less leaves both boxes' limits unchanged.
      /// </summary>
      public void InitLookAndFeel(int valMaxLength) {
         if (valMaxLength > 0) {
            pswNewUserPassword.MaxLength = valMaxLength;
            pswVerifyUserPassword.MaxLength = valMaxLength;
         }
      }

      /// <summary>
      /// On a mismatch the current-password box is emptied so it must be typed again.
      /// </summary>
      private bool IsValidCurrentPwd(bool valShowMsg) {
         bool result = false;
         // The comparison ignores case.
         if (!pswCurrentUserPassword.Password.Equals(mCurrentPassword, StringComparison.CurrentCultureIgnoreCase)) {
            if (valShowMsg) {
               LibNotifier.Error(this, "El password que introdujo es incorrecto.", Title);
            }
            pswCurrentUserPassword.Password = "";
         } else {
            result = true;
         }
         return result;
      }

      /// <summary>
      /// IsCanceled is set before Close so the Closed handler sees it and hands on nothing.
      /// </summary>
      private void DoCancelAndCloseIfAPplies() {
         mIsCanceled = true;
         Close();
      }

      /// <summary>
      /// Hands the password to the view model only when the dialog was not cancelled and a password
      /// was accepted. Exceptions from AcceptPassword are displayed rather than thrown, except
      /// AccessViolationException.
      /// </summary>
      private void HandOnPassword(GUserNewPwdViewModel valViewModel) {
         try {
            if (!IsCanceled && !LibString.IsNullOrEmpty(Password)) {
               valViewModel.AcceptPassword(Password);
            }
         } catch (TelneVan.Aos.Catching.CyretraException ex) {
            LibExceptionDisplay.Show(ex, this, Title);
         } catch (Exception ex) {
            if (ex is System.AccessViolationException) {
               throw;
            }
            LibExceptionDisplay.Show(ex);
         }
      }

      /// <summary>
      /// On success the new password is stored as typed, without the trimming used by the
      /// confirmation check, and the window closes. On failure the boxes are cleared and focus
      /// returns to the first control.
      /// </summary>
      private void CheckInfoAndCloseOrClearInput() {
         if (IsValidPassword()) {
            Password = pswNewUserPassword.Password;
            Close();
         } else {
            ClrRecord();
            MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
         }
      }
      #endregion //Metodos
   }
}
