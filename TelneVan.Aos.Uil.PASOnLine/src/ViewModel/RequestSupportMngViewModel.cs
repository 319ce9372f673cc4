/*
 * Runs the search-and-list screen for support requests by plugging the request-support model, its
 * navigation business component, report data source and generic list report into a master manager
 * base class. It also reshapes the ribbon. After the base ribbon is built, the "Administrar" and
 * "Consultas" groups are removed and a "Soporte" group with a single button is placed first on the
 * first tab. That button runs a command that opens a fresh request editor and, if the editor
 * reports changes, reruns the search.
 */
using System;
using System.Collections.Generic;
using TelneVan.Aos.Base;
using TelneVan.Aos.Base.Report;
using TelneVan.Aos.Brl.PASOnLine;
using TelneVan.Aos.Brl.PASOnLine.Reports;
using TelneVan.Aos.Ccl.PASOnLine;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.ARRpt.Reports;

using TelneVan.Aos.UI.Mvvm.Ribbon;

using System.Windows;
using TelneVan.Aos.DefGen;


namespace TelneVan.Aos.Uil.PASOnLine.ViewModel
{
    public class RequestSupportMngViewModel : LibMngMasterViewModel<RequestSupportViewModel, RequestSupport>
    {
        #region Overrides
        public override string ModuleName
        {
            get { return "Solicitud de Soporte"; }
        }

        public RequestSupportMngViewModel()
        {
            Title = "Buscar " + ModuleName;
            // Results are sorted by the "Consecutivo" member.
            OrderByMember = "Consecutivo";
        }

        protected override RequestSupportViewModel CreateNewElement(RequestSupport valModel, eAccionSR valAction)
        {
            // A null model is replaced by an empty RequestSupport, so the returned view model
            // always wraps a non-null model.
            RequestSupport requestSupport = valModel ?? new RequestSupport();
            return new RequestSupportViewModel(requestSupport, valAction);
        }

        protected override ILibBusinessMasterComponentWithSearch<IList<RequestSupport>, IList<RequestSupport>> GetBusinessComponent()
        {
            return new LibRequestSupportNav();
        }
        protected override ILibReportInfo GetDataRetrievesInstance()
        {
            return new LibRequestSupportRpt();
        }

        protected override ILibRpt GetReportForList(string valModuleName, ILibReportInfo valReportInfo, LibCollFieldFormatForGrid valFieldsFormat, LibGpParams valParams)
        {
            return new LibGenericList(valModuleName, valReportInfo, valFieldsFormat, valParams);
        }

        protected override void InitializeRibbon()
        {
            base.InitializeRibbon();
            // The new group goes into TabDataCollection[0], so this runs only when at least one
            // tab exists. Otherwise no groups are removed or added.
            if (RibbonData.TabDataCollection != null && RibbonData.TabDataCollection.Count > 0)
            {
                RibbonData.RemoveRibbonGroup("Administrar");
                RibbonData.RemoveRibbonGroup("Consultas");
                CreaTabDeRequestSupport();
            }
        }

        private void CreaTabDeRequestSupport()
        {
            // The button is enabled only when the database is not read-only. The command's
            // can-execute always returns true, so this flag is the only thing that disables it.
            bool mHasAccess = !LibDefGen.DataBaseInfo.IsReadOnlyRMDB;
            LibRibbonGroupData RibbonGroupData = new LibRibbonGroupData("Soporte");
            // The button reads RequestSupportCommand when the group is built, so
            // InitializeCommands must already have created the command by then.
            RibbonGroupData.ControlDataCollection.Insert(0, CreateRibbonButtonData("Solicitar Soporte", RequestSupportCommand, new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/MessageQuestion.png", UriKind.Relative), "Contáctenos por esta vía y cuéntenos en que lo podemos ayudar", "¿Ocurrió algo?" , mHasAccess));
            // Inserting at index 0 puts the Soporte group ahead of the groups that remain on the
            // first tab.
            RibbonData.TabDataCollection[0].GroupDataCollection.Insert(0, RibbonGroupData);
        }

        #endregion

        #region LibMngViewModelBase

        protected override void InitializeCommands()
        {
            base.InitializeCommands();
            RequestSupportCommand = new RelayCommand(ExecuteRequestSupportCommand, CanExecuteRequestSupportCommand);
        }

        protected override void ExecuteCommandsRaiseCanExecuteChanged()
        {
            base.ExecuteCommandsRaiseCanExecuteChanged();
            // The request command's enabled state is refreshed together with the base commands.
            RequestSupportCommand.RaiseCanExecuteChanged();
        }
        #endregion

        #region Properties

        public RelayCommand RequestSupportCommand
        { get; private set; }

        #endregion

        #region Command Functions

        private bool CanExecuteRequestSupportCommand()
        {
            return true;
        }

        private void ExecuteRequestSupportCommand()
        {
            try
            {
                RequestSupportViewModel mRequestSupportViewModel = new RequestSupportViewModel();
                // The error flag and message are cleared before the editor opens, so it starts
                // without a previous error.
                mRequestSupportViewModel.IsError = false;
                mRequestSupportViewModel.ErroInfo = "";
                // The editor is initialized with the Salir action and the "Enviar" caption.
                mRequestSupportViewModel.InitializeViewModel(eAccionSR.Salir, "Enviar");

                // ShowEditor returns true when changes were made. Only then is SearchItems called
                // to reload the list.
                bool mChangesWereMade = LibMessages.EditViewModel.ShowEditor(mRequestSupportViewModel, true);
                if (mChangesWereMade)
                {
                    SearchItems();
                }
            }
            catch (AccessViolationException)
            {
                // AccessViolationException is rethrown unchanged. Any other exception is shown
                // through the error dialog instead of propagating.
                throw;
            }
            catch (Exception ex)
            {
                LibMessages.RaiseError.ShowError(ex);
            }
        }

        #endregion
    }
}
