/*
 * A row of the users list shown when a user is chosen from another screen.
 */
using TelneVan.Aos.Ccl.Usal;
using TelneVan.Aos.UI.Mvvm.Helpers;

namespace TelneVan.Aos.Uil.Usal.ViewModel {
   public class LibFkGUserViewModel {
      [LibGridColum("Nombre (Login)")]
      public string UserName { get; set; }

      [LibGridColum("Nombre y Apellido")]
      public string FirstAndLastName { get; set; }

      [LibGridColum("Cargo")]
      public string Cargo { get; set; }

      [LibGridColum("E-mail")]
      public string EMail { get; set; }

      [LibGridColum("Status")]
      public eStatusUsuario Status { get; set; }

      [LibGridColum("Es Supervisor")]
      public bool IsSuperviser { get; set; }
   }
}
