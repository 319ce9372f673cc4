/*
 * The logged-in user (identity) and the module actions granted to it (principal), set on the
 * thread at login; LibSecurityManager answers the access questions from them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Threading;

namespace TelneVan.Aos.Base {
   public class CustomIdentity : IIdentity {
      public CustomIdentity(string initLogin, string initName, string initEmail, bool initIsSuperviser) {
         Login = initLogin;
         Name = initName;
         Email = initEmail;
         IsSuperviser = initIsSuperviser;
      }

      public string Login { get; private set; }
      public string Name { get; private set; }
      public string Email { get; private set; }
      public bool IsSuperviser { get; private set; }

      public string AuthenticationType {
         get { return "Cyretra"; }
      }

      public bool IsAuthenticated {
         get { return !LibString.IsNullOrEmpty(Login, true); }
      }
   }

   /// <summary>
   /// One action of a module, with its functional group and level; roles sort by module, then action.
   /// </summary>
   public class CustomRole : IComparable<CustomRole> {
      /// <summary>
      /// This builds a role with no functional group: an empty Group and a GroupLevel of 0.
      /// </summary>
      public CustomRole(string initModule, string initAction)
         : this(initModule, initAction, string.Empty, 0) {
      }

      public CustomRole(string initModule, string initAction, string initGroup, int initGroupLevel) {
         Module = initModule;
         Action = initAction;
         Group = initGroup;
         GroupLevel = initGroupLevel;
      }

      public string Module { get; private set; }
      public string Action { get; private set; }
      public string Group { get; private set; }
      public int GroupLevel { get; private set; }

      internal bool IsFor(string valModule, string valAction) {
         return LibString.S1IsEqualToS2(Module, valModule) && LibString.S1IsEqualToS2(Action, valAction);
      }

      public int CompareTo(CustomRole other) {
         // Roles sort by module, then by action, ignoring case under the current culture. For
         // example, ("cliente","Borrar") comes before ("Cliente","Insertar"): the modules compare
         // equal and "Borrar" sorts before "Insertar".
         int vResult = string.Compare(Module, other.Module, StringComparison.CurrentCultureIgnoreCase);
         return vResult != 0 ? vResult : string.Compare(Action, other.Action, StringComparison.CurrentCultureIgnoreCase);
      }
   }

   public class CustomPrincipal : IPrincipal {
      private readonly List<CustomRole> _Roles;

      public CustomPrincipal(CustomIdentity initIdentity, List<CustomRole> initRoles) {
         Identity = initIdentity;
         // A null role list becomes an empty one, so HasAccessTo returns false instead of
         // throwing.
         _Roles = initRoles ?? new List<CustomRole>();
      }

      public IIdentity Identity { get; private set; }

      internal bool HasAccessTo(string valModule, string valAction) {
         return _Roles.Any(r => r.IsFor(valModule, valAction));
      }

      /// <summary>
      /// A role named "module.action".
      /// </summary>
      public bool IsInRole(string role) {
         // The role name is split at its first dot. "Cliente.Insertar" gives module "Cliente" and
         // action "Insertar". "A.B.C" gives module "A" and action "B.C". A null role, a role
         // without a dot, or one starting with a dot gives false, and with a null role the second
         // half of the && is never evaluated.
         int vDot = (role ?? string.Empty).IndexOf('.');
         return vDot > 0 && HasAccessTo(role.Substring(0, vDot), role.Substring(vDot + 1));
      }
   }

   public static class LibSecurityManager {
      /// <summary>
      /// The supervisor has access to every action; any other user to the actions granted to it.
      /// </summary>
      public static bool CurrentUserHasAccessTo(string valModule, string valAction) {
         // The supervisor check comes first, so the supervisor's own role list is never consulted.
         if (CurrentUserIsSuperviser()) {
            return true;
         }
         // If the thread principal is not a CustomPrincipal, for example because none was set at
         // login, every check for a non-supervisor returns false.
         CustomPrincipal vPrincipal = Thread.CurrentPrincipal as CustomPrincipal;
         return vPrincipal != null && vPrincipal.HasAccessTo(valModule, valAction);
      }

      public static bool CurrentUserIsSuperviser() {
         // A null principal, or an identity of another type, counts as not supervisor.
         CustomIdentity vIdentity = Thread.CurrentPrincipal == null ? null : Thread.CurrentPrincipal.Identity as CustomIdentity;
         return vIdentity != null && vIdentity.IsSuperviser;
      }
   }
}
