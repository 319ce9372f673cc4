/*
 * Holds the user fields shown as grid columns when a user is picked for a history line.
 * DiagnosticAuditViewModel copies UserName and FirstAndLastName from the chosen row into its
 * record.
 */
using System.ComponentModel.DataAnnotations;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.UI.Mvvm.Helpers;
using TelneVan.Aos.Base;
using TelneVan.Aos.Catching;
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.Base.Report;
using TelneVan.Aos.Brl.PASOnLine.Reports;
using TelneVan.Aos.UI.Mvvm.Validation;
using TelneVan.Aos.Ccl.PASOnLine;
using TelneVan.Aos.Ccl.Usal;
using TelneVan.Aos.DefGen;
using System.Security;
using TelneVan.Aos.Brl.PASOnLine;

namespace TelneVan.Aos.Uil.PASOnLine.ViewModel
{
    public class FkGUserViewModel : ILibFkGUserViewModel
    {
        #region Propiedades de la conexión
        [LibGridColum("Nombre (Login)")]
        public string UserName { get; set; }

        [LibGridColum("Nombre y Apellido")]
        public string FirstAndLastName { get; set; }

        [LibGridColum("Cargo")]
        public string Cargo { get; set; }

        [LibGridColum("E-mail")]
        public string Email { get; set; }

        [LibGridColum("Status")]
        public eStatusUsuario Status { get; set; }

        [LibGridColum("Es Supervisor")]
        public bool IsSuperviser { get; set; }
        #endregion //Propiedades de la conexión
    }
}
