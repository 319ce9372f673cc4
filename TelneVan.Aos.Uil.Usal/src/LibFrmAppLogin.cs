/*
 * Shows the application login window, where the user types a name and password and TryLogin checks
 * them through the ILibAppLogin object assigned to CyretraLogin. On success it stores the
 * credentials in UsrName and UsrPwd, sets DialogResult and closes with ExitApp false. Escape, the
 * exit button or too many failed tries close it with ExitApp true, which the caller reads once the
 * window has closed. The constructor fixes the layout from the DISABLEUIBASESTYLE app setting, the
 * special-session parameter and LibDefGen.IsInternalSystem.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using TelneVan.Aos.UI.Wpf;

namespace TelneVan.Aos.Uil.Usal {
   internal partial class LibFrmAppLogin : Window {
      #region Variables
      private string _usrName;
      private string _usrPwd;
      private TelneVan.Aos.Base.ILibAppLogin _CyretraLogin;
      /// <summary>
      /// Counts failed logins. A failure found while it is below 3 gives a warning, and a failure
      /// found while it is at 3 closes the window (see TryLogin).
      /// </summary>
      private byte _NroIntentos;
      /// <summary>
      /// The caller reads this after the window closes: true when the user quit or ran out of
      /// tries, false after a successful login.
      /// </summary>
      private bool _ExitApp;
      #endregion //Variables

      #region Constructores
      public LibFrmAppLogin() {
         InitializeComponent();
         // Runs in the constructor because WPF lets AllowsTransparency change only before the
         // window is first shown.
         InitializeAllowsTransparency();
         InitializeEvents();
         lblHelp.Content = InfoHelpEnterToProgram();
         lblRecuperaClave.Content = InfoRecuperaClave();
         NroIntentos = 0;
         ExitApp = false;
         // In this session state the login image is hidden and a plain white background takes its
         // place.
         if (LibSpecialSession.IsActiveNoPresParameter()) {
            imgLogin.Visibility = Visibility.Hidden;
            Background = Brushes.White;
         }
         Loaded += new RoutedEventHandler(LibFrmAppLogin_Loaded);
         if (LibDefGen.IsDemoProgram) {
            lblWindowsTitle.Content = lblWindowsTitle.Content + " - D E M O";
         }
         if (!(LibDefGen.IsInternalSystem())) {
            lblRecuperaClave.Visibility = Visibility.Collapsed; //Cuando sea un sistema interno mostrará la opción de recuperar clave.
         }
      }

      /// <summary>
      /// This requires CyretraLogin to be assigned first, otherwise it throws.
      /// </summary>
      public void InitializeProgInfo() {
         lblProgramInfo.Content = CyretraLogin.ProgramInfo();
         lblVersionInfo.Content = "V-" + CyretraLogin.VersionInfo();
      }

      /// <summary>
      /// Puts keyboard focus on the first focusable control once the window is shown, so the user
      /// can type the name at once.
      /// </summary>
      void LibFrmAppLogin_Loaded(object sender, RoutedEventArgs e) {
         try {
            this.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
         } catch (TelneVan.Aos.Catching.CyretraException ex) {
            LibExceptionDisplay.Show(ex, this, Title);
         } catch (Exception ex) {
            if (ex is System.AccessViolationException) {
               throw;
            }
            LibExceptionDisplay.Show(ex);
         }
      }

      private void InitializeEvents() {
         this.btnExit.Click += new RoutedEventHandler(btnExit_Click);
         this.btnOk.Click += new RoutedEventHandler(btnOk_Click);
         this.lblRecuperaClave.MouseDoubleClick += new MouseButtonEventHandler(lblRecuperaClave_MouseDoubleClick);
      }
      #endregion //Constructores

      #region Propiedades
      public string UsrName {
         get {
            return _usrName;
         }
         private set {
            _usrName = value;
         }
      }

      public string UsrPwd {
         get {
            return _usrPwd;
         }
         private set {
            _usrPwd = value;
         }
      }

      public TelneVan.Aos.Base.ILibAppLogin CyretraLogin {
         get {
            return _CyretraLogin;
         }
         set {
            _CyretraLogin = value;
         }
      }

      private byte NroIntentos {
         get {
            return _NroIntentos;
         }
         set {
            _NroIntentos = value;
         }
      }

      public bool ExitApp {
         get {
            return _ExitApp;
         }
         private set {
            _ExitApp = value;
         }
      }
      #endregion //Propiedades

      #region Eventos
      /// <summary>
      /// Escape quits with ExitApp true, and F6 submits the same way the OK button does. Enter on
      /// any element that is not a Button moves focus to the next control, so Enter walks from the
      /// name box to the password box. On a Button the key is left unhandled so the button acts on
      /// it.
      /// </summary>
      void Grid_PreviewKeyDown(object sender, KeyEventArgs e) {
         try {
            if (e.Key == Key.Escape) {
               SetExitAppValueAndClose(true);
            } else if (e.Key == Key.F6) {
               TryLogin();
            } else if (e.Key == Key.Enter) {
               UIElement element = e.OriginalSource as UIElement;
               // Compares the exact runtime type name, so a class derived from Button still takes
               // the focus-moving path.
               if (!element.GetType().ToString().Equals("System.Windows.Controls.Button", StringComparison.CurrentCultureIgnoreCase)) {
                  e.Handled = true;
                  element.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
               }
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

      void btnOk_Click(object sender, RoutedEventArgs e) {
         try {
            TryLogin();
         } catch (TelneVan.Aos.Catching.CyretraException ex) {
            LibExceptionDisplay.Show(ex, this, Title);
         } catch (Exception ex) {
            if (ex is System.AccessViolationException) {
               throw;
            }
            LibExceptionDisplay.Show(ex);
         }
      }

      void btnExit_Click(object sender, RoutedEventArgs e) {
         try {
            SetExitAppValueAndClose(true);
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
      /// Help text shown in the window with the name and password to use the first time the system
      /// is run.
      /// </summary>
      private string InfoHelpEnterToProgram() {
         string result = "Si es la primera vez que usa el sistema ingrese\n  Nombre del Usuario   : JEFE \n  Password                   : JEFE";
         return result;
      }

      /// <summary>
      /// Does nothing when the user name is empty. Trace of rejected pairs: failures 1, 2 and 3
      /// raise NroIntentos to 1, 2 and 3, each showing a warning, clearing both boxes and
      /// refocusing. The fourth failure finds 3, shows the error and closes with ExitApp true.
      /// </summary>
      private void TryLogin() {
         if (txtUserName.Text.Length > 0) {
            if (CyretraLogin.IsValid(txtUserName.Text, txtUserPassword.Password)) {
               UsrName = txtUserName.Text;
               UsrPwd = txtUserPassword.Password;
               // DialogResult true tells a ShowDialog caller that the login succeeded. UsrName and
               // UsrPwd are filled before it, so they are ready when the caller resumes.
               DialogResult = true;
               SetExitAppValueAndClose(false);
            } else {
               if (NroIntentos < 3) {
                  NroIntentos += 1;
                  MessageBox.Show("No existen usuarios con estas características.", "ALERTA", MessageBoxButton.OK, MessageBoxImage.Warning);
                  txtUserName.Text = "";
                  txtUserPassword.Password = "";
                  this.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
               } else {
                  MessageBox.Show("Las combinaciones de Nombre y Password introducidas no son correctas.\nLa Aplicación se cerrará.", "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                  SetExitAppValueAndClose(true);
               }
            }
         }
      }

      /// <summary>
      /// Sets ExitApp before Close so the value is already in place for code that reads it after
      /// the window closes.
      /// </summary>
      private void SetExitAppValueAndClose(bool valExitApp) {
         ExitApp = valExitApp;
         this.Close();
      }

      /// <summary>
      /// Transparency stays on unless DISABLEUIBASESTYLE is set. In that case the custom title bar
      /// is collapsed, the image margin is removed if the image is visible, and a standard bordered
      /// window is used. WPF accepts AllowsTransparency true only with WindowStyle None.
      /// </summary>
      private void InitializeAllowsTransparency() {
         bool allowsTransparency = true;
         if (DisableUiBaseStyle()) {
            allowsTransparency = false;
            gwTitleBar.Visibility = Visibility.Collapsed;
            if (imgLogin.Visibility == Visibility.Visible) {
               imgLogin.Margin = new Thickness(0);
            }
            this.WindowStyle = WindowStyle.SingleBorderWindow;
         }
         AllowsTransparency = allowsTransparency;
      }

      private bool DisableUiBaseStyle() {
         // An absent or empty setting is replaced by "N" before it reaches LibConvert.SNToBool.
         string _DisableUiBaseStyleValue = TelneVan.Aos.Cnf.LibAppSettings.ReadAppSettingsKey("DISABLEUIBASESTYLE");
         if (String.IsNullOrEmpty(_DisableUiBaseStyleValue)) {
            _DisableUiBaseStyleValue = "N";
         }
         return LibConvert.SNToBool(_DisableUiBaseStyleValue);
      }
      //Cuando sea un sistema interno mostrará la opción de recuperar clave.
      private void lblRecuperaClave_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e) {
         // Checks IsInternalSystem again even though the label is collapsed on other systems. The
         // recovery uses whatever is in the user-name box, and the notice appears only when
         // RecoverKey returns true.
         try {
            if (LibDefGen.IsInternalSystem()) {
               LibGUserIpl laux = new LibGUserIpl();
               if (laux.RecoverKey(txtUserName.Text)) {
                  MessageBox.Show(this.MensajeEnvioClave(), "Opción de recuperación de clave ", MessageBoxButton.OK, MessageBoxImage.Information);
               }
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
      /// Builds the fixed three-line notice shown after a successful key recovery. It uses no data
      /// from the recovery call.
      /// </summary>
      private string MensajeEnvioClave() {
         System.Text.StringBuilder mensaje = new System.Text.StringBuilder();
         mensaje.AppendLine("Se ha enviado un mensaje de correo electrónico a la dirección");
         mensaje.AppendLine("******@company.example");
         mensaje.AppendLine("Información oculta parcialmente para proteger su privacidad");
         return mensaje.ToString();
      }

      private string InfoRecuperaClave() {
         string result = "Recuperar \n Clave ";
         return result;
      }
      #endregion //Metodos
   }
}
