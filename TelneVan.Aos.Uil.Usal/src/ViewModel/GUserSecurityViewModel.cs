/*
 * One security row of the user screen: whether the user has access to an action of a module.
 */
using TelneVan.Aos.Base;
using TelneVan.Aos.Ccl.Usal;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.UI.Mvvm.Helpers;

namespace TelneVan.Aos.Uil.Usal.ViewModel {
   public class GUserSecurityViewModel : LibInputDetailViewModel<GUserSecurity> {
      /// <summary>
      /// The name RaisePropertyChanged sends from HasAccess, so it must match that property's name
      /// for the bound grid cell to refresh.
      /// </summary>
      public const string HasAccessPropertyName = "HasAccess";

      public GUserSecurityViewModel(GUserViewModel initMaster, GUserSecurity initModel, eAccionSR initAction)
         : base(initModel, initAction) {
         Master = initMaster;
      }

      public GUserViewModel Master { get; private set; }

      public override string ModuleName {
         get { return "Seguridad x Usuario"; }
      }

      /// <summary>
      /// Group, module and action are read-only grid columns read straight from the model, so only
      /// HasAccess can be edited in the grid.
      /// </summary>
      [LibGridColum("Grupo")]
      public string FunctionalGroup {
         get { return Model.FunctionalGroup; }
      }

      [LibGridColum("Módulo")]
      public string ProjectModule {
         get { return Model.ProjectModule; }
      }

      [LibGridColum("Acción")]
      public string ProjectAction {
         get { return Model.ProjectAction; }
      }

      [LibGridColum("Tiene Acceso", eGridColumType.Bool)]
      public bool HasAccess {
         get { return Model.HasAccessAsBool; }
         set {
            // Assigning the value the model already holds does nothing, so the row is not marked
            // dirty and no notification goes out. Switching false to true stores true in the
            // model, sets IsDirty and notifies the grid.
            if (Model.HasAccessAsBool != value) {
               Model.HasAccessAsBool = value;
               IsDirty = true;
               RaisePropertyChanged(HasAccessPropertyName);
            }
         }
      }
   }
}
