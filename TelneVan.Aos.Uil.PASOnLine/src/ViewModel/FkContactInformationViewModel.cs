/*
 * Implements IFkContactInformationViewModel as a plain holder of the UserName that links to a
 * contact information record.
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
using TelneVan.Aos.DefGen;
using System.Security;
using TelneVan.Aos.Brl.PASOnLine;

namespace TelneVan.Aos.Uil.PASOnLine.ViewModel
{
    public class FkContactInformationViewModel : IFkContactInformationViewModel
    {
       public  string UserName { get; set; }
    }
}
