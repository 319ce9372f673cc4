/*
 * The shell's calls into 010 and 012.
 */
using System.Threading;
using TelneVan.Aos.Base;
using TelneVan.Aos.Uil.PrnStt;
using TelneVan.Aos.Uil.Usal;

namespace TelneVan.Lib.Wpf {
   public partial class ShellViewModel {
      partial void ChooseUser() {
         GUserLogin vLogin = new GUserLogin();
         // A false ChooseUser changes nothing: the thread principal, LibCurrentUser and the
         // last-used company and MFC list keep the previous login's values.
         if (vLogin.ChooseUser()) {
            Thread.CurrentPrincipal = vLogin.CurrentPermissions;
            LibCurrentUser.UserName = vLogin.LoginUserName;
            LibCurrentUser.IsSuperviser = LibSecurityManager.CurrentUserIsSuperviser();
            // Kept even though this shell hides the company and MFC regions and chooses neither.
            LastUsedCompany = vLogin.LoginLastUsedCompany;
            LastUsedMfcList = vLogin.LoginLastUsedMfcList;
            CurrentUserName = vLogin.LoginUserName;
         }
      }

      /// <summary>
      /// Goes through the menu's ILibMenu entry with the consult action and zero.
      /// </summary>
      partial void ShowConfigPrnStt() {
         ((ILibMenu)new LibConfigPrnSttMenu(true)).Ejecuta(eAccionSR.Consultar, 0);
      }
   }
}
