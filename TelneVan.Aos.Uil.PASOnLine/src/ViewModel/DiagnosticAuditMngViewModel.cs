/*
 * Manages the history lines of a diagnostic as a detail list. Each line view model gets the owning
 * DiagnosticViewModel as its Master, whether the line is built from existing records, created new,
 * or announced through the created event. The lines rely on that Master for user lookups.
 */
using System.Collections.ObjectModel;
using System.Security;
using TelneVan.Aos.Base;
using TelneVan.Aos.Catching;
using TelneVan.Aos.Ccl.PASOnLine;
using TelneVan.Aos.UI.Mvvm;
namespace TelneVan.Aos.Uil.PASOnLine.ViewModel
{
    public class DiagnosticAuditMngViewModel : LibMngDetailViewModel<DiagnosticAuditViewModel, DiagnosticAudit>
    {
        public override string ModuleName
        {
            get
            {
                return "Historial";
            }
        }

        public DiagnosticViewModel Master { get; set; }

        public DiagnosticAuditMngViewModel(DiagnosticViewModel initMaster)
            :base()
        {
            this.Master = initMaster;
            base.Title = "Buscar " + ModuleName;
        }

        public DiagnosticAuditMngViewModel(DiagnosticViewModel initMaster, ObservableCollection<DiagnosticAudit> initDetail, eAccionSR initAction)
        {
            this.Master = initMaster;
            foreach (var current in initDetail)
            {
                DiagnosticAuditViewModel mLine = new DiagnosticAuditViewModel(Master, current, initAction);
                // Each line is initialized for the given action before it is added to the list.
                mLine.InitializeViewModel(initAction);
                base.Add(mLine);
            }
        }

        protected override DiagnosticAuditViewModel CreateNewElement(DiagnosticAudit valModel)
        {
            if (valModel == null)
            {
                valModel = new DiagnosticAudit();
            }
            return new DiagnosticAuditViewModel(this.Master, valModel, eAccionSR.Insertar);
        }

        protected override void RaiseOnCreatedEvent(DiagnosticAuditViewModel valViewModel)
        {
            // Master is reassigned before the base raises the event, so handlers always see the
            // line tied to this list's master.
            valViewModel.Master = Master;
            base.RaiseOnCreatedEvent(valViewModel);
        }
    }
}
