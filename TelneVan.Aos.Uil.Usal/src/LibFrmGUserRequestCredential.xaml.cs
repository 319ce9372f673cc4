/*
 * Asks the name and password of a user to authorize an operation (GUserLogin.RequestCredential):
 * IsValid says whether they belong to an active user, checked by the login itself.
 */
using System.Windows;
using TelneVan.Aos.Base;

namespace TelneVan.Aos.Uil.Usal {
   internal partial class LibFrmGUserRequestCredential : Window {
      private readonly ILibAppLogin _Login;

      public LibFrmGUserRequestCredential(GUserLogin initLogin, string initDescription) {
         InitializeComponent();
         _Login = initLogin;
         txbDescription.Text = initDescription;
         Loaded += (sender, e) => txtUserName.Focus();
      }

      public bool IsValid { get; private set; }

      private void btnOk_Click(object sender, RoutedEventArgs e) {
         IsValid = _Login.IsValid(txtUserName.Text, pswUserPassword.Password);
         if (IsValid) {
            Close();
         } else {
            MessageBox.Show(this, "No existen usuarios con estas características.", Title, MessageBoxButton.OK, MessageBoxImage.Warning);
            pswUserPassword.Password = string.Empty;
            txtUserName.Focus();
         }
      }
   }
}
