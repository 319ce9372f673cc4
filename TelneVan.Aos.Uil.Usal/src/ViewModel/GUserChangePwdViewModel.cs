/*
 * A user changes its own password: the window asks the current one first (CurrentPassword, read
 * from the user's record) and then the new one.
 */
using System.Linq;
using TelneVan.Aos.Base;
using TelneVan.Aos.Brl.Usal;
using TelneVan.Aos.Ccl.Usal;

namespace TelneVan.Aos.Uil.Usal.ViewModel {
   public class GUserChangePwdViewModel : GUserNewPwdViewModel {
      public GUserChangePwdViewModel(GUser initModel, eAccionSR initAction)
         : base(initModel, initAction) {
      }

      public string CurrentPassword {
         get {
            LibGpParams vParams = new LibGpParams();
            vParams.AddInString("UserName", Model.UserName, 20);
            GUser vUser = new LibGUserNav().GetData(eProcessMessageType.SpName, "GUserGET", vParams.Get(), false).FirstOrDefault();
            return vUser == null ? string.Empty : vUser.UserPassword;
         }
      }
   }
}
