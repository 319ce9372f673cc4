/*
 * Asks a new password for a user (LibFrmGUserRequestPwd shows it). For a new user the password is
 * only kept in NuevoPassword for the user screen to save; for a password reset or change it is
 * saved for the user right away.
 */
using System.Collections.Generic;
using TelneVan.Aos.Base;
using TelneVan.Aos.Brl.Usal;
using TelneVan.Aos.Ccl.Usal;
using TelneVan.Aos.UI.Mvvm;

namespace TelneVan.Aos.Uil.Usal.ViewModel {
   public class GUserNewPwdViewModel : ViewModelBase {
      public GUserNewPwdViewModel(GUser initModel, eAccionSR initAction) {
         Model = initModel;
         Action = initAction;
         UserName = initModel.UserName;
         NuevoPassword = string.Empty;
      }

      public GUser Model { get; private set; }
      public eAccionSR Action { get; private set; }
      public string Title { get; set; }
      public string UserName { get; set; }
      public string NuevoPassword { get; private set; }

      public virtual void InitializeViewModel(eAccionSR valAction) {
         Action = valAction;
         NuevoPassword = string.Empty;
      }

      internal void AcceptPassword(string valPassword) {
         NuevoPassword = valPassword;
         if (Action == eAccionSR.ReiniciarPasswordUsuario || Action == eAccionSR.CambiarPassword) {
            Model.UserPassword = valPassword;
            new LibGUserNav().DoAction(new List<GUser>() { Model }, Action);
         }
      }
   }
}
