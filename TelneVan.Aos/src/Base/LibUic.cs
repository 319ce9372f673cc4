/*
 * The base of the search adapters (List) of the modules: the login of the current user and the
 * choice of business component. The program runs its business components in this process, so no
 * remote component is registered.
 */
using System;
using System.Threading;

namespace TelneVan.Aos.Base {
   public abstract class LibUic {
      protected bool WorkWithRemoting {
         get { return false; }
      }

      protected object RegisterType() {
         throw new NotSupportedException("Los componentes de negocio se ejecutan en este proceso.");
      }

      protected string CurrentUser {
         get {
            CustomIdentity vIdentity = Thread.CurrentPrincipal == null ? null : Thread.CurrentPrincipal.Identity as CustomIdentity;
            return vIdentity == null ? string.Empty : vIdentity.Login;
         }
      }
   }
}
