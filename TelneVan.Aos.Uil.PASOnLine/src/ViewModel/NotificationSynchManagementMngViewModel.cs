/*
 * Runs the management screen for the one notification-synchronization record, which users can only
 * open for reading or editing. The read and update commands both get that record through
 * FindCurrentRecord. FindCurrentRecord calls the NotificationSynchManagementGET procedure; if
 * nothing comes back, it asks the component to insert a default row and fetches again. The result
 * is wrapped in a NotificationSynchManagementViewModel with the matching action before the base
 * command runs. The ribbon loses its insert, delete, search and print-list buttons, and
 * SearchItems does nothing, so the list is never filled from a query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelneVan.Aos.Base;
using TelneVan.Aos.Base.Report;
using TelneVan.Aos.Ccl.PASOnLine;
using TelneVan.Aos.ARRpt.Reports;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.Brl.PASOnLine;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.DefGen;

namespace TelneVan.Aos.Uil.PASOnLine.ViewModel
{
    public class NotificationSynchManagementMngViewModel : LibMngViewModel<NotificationSynchManagementViewModel, NotificationSynchManagement>
    {
        public override string ModuleName { get { return "Gestión de sincronización de notificaciones"; } }
        public NotificationSynchManagementMngViewModel()
        {
            Title = "Buscar " + ModuleName;
        }

        /// <summary>
        /// The base class calls this to build item view models; a null model is replaced by a fresh
        /// empty NotificationSynchManagement, so the view model never wraps null.
        /// </summary>
        protected override NotificationSynchManagementViewModel CreateNewElement(NotificationSynchManagement valModel, eAccionSR valAction)
        {
            NotificationSynchManagement model = valModel;
            if (model == null)
            {
                model = new NotificationSynchManagement();
            }
            return new NotificationSynchManagementViewModel(model, valAction);
        }

        protected override ILibBusinessComponentWithSearch<IList<NotificationSynchManagement>, IList<NotificationSynchManagement>> GetBusinessComponent()
        {
            return new LibNotificationSynchManagementNav();
        }

        /// <summary>
        /// No data-retrieval report info is supplied for this screen.
        /// </summary>
        protected override ILibReportInfo GetDataRetrievesInstance()
        {
            return null;
        }

        protected override ILibRpt GetReportForList(string valModuleName, ILibReportInfo valReportInfo, LibCollFieldFormatForGrid valFieldsFormat, LibGpParams valParams)
        {
            return new LibGenericList(valModuleName, valReportInfo, valFieldsFormat, valParams);
        }

        protected override void InitializeCommands()
        {
            base.InitializeCommands();
        }

        protected override void InitializeRibbon()
        {
            base.InitializeRibbon();
            // The guard skips the removals when the base built no tabs, so RemoveRibbonControl is
            // only called on a populated ribbon.
            if (RibbonData.TabDataCollection != null && RibbonData.TabDataCollection.Count > 0)
            {
                RibbonData.RemoveRibbonControl("Administrar", "Insertar");
                RibbonData.RemoveRibbonControl("Administrar", "Eliminar");
                RibbonData.RemoveRibbonControl("Consultas", "Buscar");
                RibbonData.RemoveRibbonControl("Consultas", "Imprimir Lista");
            }
        }

        /// <summary>
        /// Left empty because the record is reached through FindCurrentRecord in the read and
        /// update commands, not through a search.
        /// </summary>
        protected override void SearchItems()
        {
            //No lo requiere
        }

        protected override bool CanExecuteUpdateCommand()
        {
            // Both the base CanUpdate flag and the user's "Modificar" right under ModuleName are
            // required; if either is false the command is disabled.
            return CanUpdate && LibSecurityManager.CurrentUserHasAccessTo(ModuleName, "Modificar"); ;
        }

        protected override bool CanExecuteReadCommand()
        {
            return CanRead && LibSecurityManager.CurrentUserHasAccessTo(ModuleName, "Consultar");
        }

        protected override void ExecuteUpdateCommand()
        {
            // CurrentItem is set before base.ExecuteUpdateCommand so the base command acts on the
            // freshly fetched record; when no record could be found or created, nothing is opened.
            NotificationSynchManagement notificationSynchManagement = FindCurrentRecord();
            if (notificationSynchManagement != null)
            {
                CurrentItem = new NotificationSynchManagementViewModel(notificationSynchManagement, eAccionSR.Update);
                base.ExecuteUpdateCommand();
            }
        }

        protected override void ExecuteReadCommand()
        {
            NotificationSynchManagement configuration = FindCurrentRecord();
            if (configuration != null)
            {
                CurrentItem = new NotificationSynchManagementViewModel(configuration, eAccionSR.Read);
                base.ExecuteReadCommand();
            }
        }

        /// <summary>
        /// Returns the single stored record, creating it on first use: a GET with no parameters,
        /// then, if that is empty, InsertDefaultRecord and a second GET. It returns null after
        /// showing an error message if the record still cannot be obtained, or after ShowError for
        /// any other exception.
        /// </summary>
        NotificationSynchManagement FindCurrentRecord()
        {
            NotificationSynchManagement notificationSynchManagement = null;
            try
            {
                LibGpParams filterParameters = new LibGpParams();
                notificationSynchManagement = BusinessComponent.GetData(eProcessMessageType.SpName, "NotificationSynchManagementGET", null).FirstOrDefault();
                if (notificationSynchManagement == null)
                {
                    // The cast needs the component from GetBusinessComponent to implement
                    // INotificationSynchManagementPdn. The second fetch runs only when the insert
                    // reports success, and First throws if that fetch is still empty, which lands
                    // in the general catch below.
                    if (((INotificationSynchManagementPdn)BusinessComponent).InsertDefaultRecord())
                    {
                        notificationSynchManagement = BusinessComponent.GetData(eProcessMessageType.SpName, "NotificationSynchManagementGET", null).First();
                    }
                    if (notificationSynchManagement == null)
                    {
                        LibMessages.MessageBox.Error(this, "Error al cargar los parámetros del sistema. Comuníquese con\u00A0 " + LibDefGen.CyretraName(), "Error al cargar Parámetros");
                    }
                }
            }
            catch (AccessViolationException)
            {
                // AccessViolationException is rethrown instead of shown, so only other exceptions
                // reach ShowError.
                throw;
            }
            catch (Exception ex)
            {
                LibMessages.RaiseError.ShowError(ex);
            }
            return notificationSynchManagement;
        }
    }
}
