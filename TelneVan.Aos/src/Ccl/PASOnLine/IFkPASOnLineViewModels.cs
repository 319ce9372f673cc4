/*
 * The rows the foreign-key pickers of the online support screens return.
 */
namespace TelneVan.Aos.Ccl.PASOnLine {
   public interface IFkContactInformationViewModel {
      string UserName { get; set; }
   }

   public interface IFkDiagnosticViewModel {
      string ID { get; set; }
      string Code { get; set; }
      string Description { get; set; }
      eDiagnosticStatus ExecutionStatus { get; set; }
   }

   public interface IFkNotificationViewModel {
      string ID { get; set; }
   }

   /// <summary>
   /// The user rows of the "Usuario" pickers.
   /// </summary>
   public interface ILibFkGUserViewModel {
      string UserName { get; set; }
      string FirstAndLastName { get; set; }
      string Cargo { get; set; }
      string Email { get; set; }
      bool IsSuperviser { get; set; }
   }

   public interface IFkRequestSupportViewModel {
      int Consecutivo { get; set; }
   }
}
