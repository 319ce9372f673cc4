/*
 * The base of the screen-side controllers (Ipl) of the modules: the validation messages they
 * gather, the login of the current user and the choice of business component. The program runs
 * its business components in this process, so no remote component is registered.
 */
using System;
using System.Text;
using System.Threading;

namespace TelneVan.Aos.Base {
   public abstract class LibMRO {
      private readonly StringBuilder _Information = new StringBuilder();

      public StringBuilder Information {
         get { return _Information; }
      }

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

      protected void ClearValidationInfo() {
         _Information.Length = 0;
      }

      protected void BuildValidationInfo(string valMessage) {
         if (_Information.Length > 0) {
            _Information.AppendLine();
         }
         _Information.Append(valMessage);
      }

      protected string MsgRequiredField(string valFieldName) {
         return "El campo " + valFieldName + " es obligatorio.";
      }
   }
}
