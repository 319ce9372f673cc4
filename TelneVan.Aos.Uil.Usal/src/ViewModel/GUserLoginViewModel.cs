/*
 * The login's access to the users: finds the user of a login name, with its security rows and its
 * password as typed.
 */
using TelneVan.Aos.Ccl.Usal;

namespace TelneVan.Aos.Uil.Usal.ViewModel {
   public class GUserLoginViewModel {
      private readonly GUserLogin _Login;

      public GUserLoginViewModel(GUserLogin initLogin) {
         _Login = initLogin;
      }

      public GUser FindUserForLogin(string valUserName) {
         return new LibGUserIpl().FindUserForLogin(valUserName);
      }
   }
}
