/*
 * The security rows of the user screen. Besides the user's own rows, every level of the program's
 * catalogue (LibSecurityLevels) that the user does not have yet comes in without access, so a new
 * user starts from the whole catalogue.
 */
using System.Linq;
using TelneVan.Aos.Base;
using TelneVan.Aos.Ccl.Usal;
using TelneVan.Aos.UI.Mvvm;

namespace TelneVan.Aos.Uil.Usal.ViewModel {
   public class GUserSecurityMngViewModel : LibMngDetailViewModel<GUserSecurityViewModel, GUserSecurity> {
      public GUserSecurityMngViewModel(GUserViewModel initMaster, GBindingList<GUserSecurity> initDetail, eAccionSR initAction) {
         Master = initMaster;
         if (initAction != eAccionSR.Consultar && LibSecurityLevels.Levels != null) {
            foreach (CustomRole vLevel in LibSecurityLevels.Levels) {
               if (!initDetail.Any(s => LibString.S1IsEqualToS2(s.ProjectModule, vLevel.Module) && LibString.S1IsEqualToS2(s.ProjectAction, vLevel.Action))) {
                  initDetail.Add(new GUserSecurity() { UserName = initMaster.UserName, ProjectModule = vLevel.Module, ProjectAction = vLevel.Action, FunctionalGroup = vLevel.Group, FunctionalGroupLevel = vLevel.GroupLevel });
               }
            }
         }
         foreach (GUserSecurity vItem in initDetail) {
            Add(new GUserSecurityViewModel(Master, vItem, initAction));
         }
      }

      public GUserViewModel Master { get; private set; }

      public override string ModuleName {
         get { return "Seguridad x Usuario"; }
      }

      protected override GUserSecurityViewModel CreateNewElement(GUserSecurity valModel) {
         return new GUserSecurityViewModel(Master, valModel ?? new GUserSecurity(), eAccionSR.Insertar);
      }
   }
}
