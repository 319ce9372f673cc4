/*
 * One security row of a user (table GUserSecurity): whether it has access to an action of a
 * module. Two rows are the same row when user, module and action are the same (list lookups).
 */
using TelneVan.Aos.Base;

namespace TelneVan.Aos.Ccl.Usal {
   public class GUserSecurity {
      public GUserSecurity() {
         UserName = string.Empty;
         ProjectModule = string.Empty;
         ProjectAction = string.Empty;
         FunctionalGroup = string.Empty;
         ProgramInitials = string.Empty;
      }

      public string UserName { get; set; }
      public string ProjectModule { get; set; }
      public string ProjectAction { get; set; }
      public bool HasAccessAsBool { get; set; }
      public string FunctionalGroup { get; set; }
      public int FunctionalGroupLevel { get; set; }
      public string ProgramInitials { get; set; }

      public override bool Equals(object obj) {
         GUserSecurity vOther = obj as GUserSecurity;
         return vOther != null
            && LibString.S1IsEqualToS2(UserName, vOther.UserName)
            && LibString.S1IsEqualToS2(ProjectModule, vOther.ProjectModule)
            && LibString.S1IsEqualToS2(ProjectAction, vOther.ProjectAction);
      }

      public override int GetHashCode() {
         return (LibString.UCase(UserName ?? "") + "|" + LibString.UCase(ProjectModule ?? "") + "|" + LibString.UCase(ProjectAction ?? "")).GetHashCode();
      }
   }
}
