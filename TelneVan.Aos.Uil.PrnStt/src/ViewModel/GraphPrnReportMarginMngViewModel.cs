/*
 * Manages the list of report margin records and loads them through LibGraphPrnReportMarginNav as
 * soon as the view model is constructed. Each row is edited in a GraphPrnReportMarginViewModel
 * whose report name field is locked. The ribbon drops insert, delete, search, query and list
 * printing, and update is allowed when the base permits it and a row is selected.
 */
using TelneVan.Aos.Base;
using TelneVan.Aos.Base.Report;
using System.Collections.Generic;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.ARRpt.Reports;
using TelneVan.Aos.Ccl.PrnStt;
using TelneVan.Aos.Brl.PrnStt;
namespace TelneVan.Aos.Uil.PrnStt.ViewModel
{
    public class GraphPrnReportMarginMngViewModel: LibMngViewModel<GraphPrnReportMarginViewModel, TelneVan.Aos.Ccl.PrnStt.GraphPrnReportMargin>
    {
        #region Overrides of LibGenericViewModel
        public override string ModuleName
        {
            get
            {
                return "Márgenes de los Reportes";
            }
        }
        #endregion
        
        #region Constructors
        public GraphPrnReportMarginMngViewModel()
        {
            this.SearchItems();
        }
        #endregion
        #region Overrides of LibMngViewModel<GraphPrnReportMarginViewModel,GraphPrnReportMargin>
        /// <summary>
        /// A null model is replaced by an empty one. The editor is built with the given action but
        /// initialized with Insertar, and its report name field is disabled so an edit cannot
        /// change which report the margins belong to.
        /// </summary>
        protected override GraphPrnReportMarginViewModel CreateNewElement(TelneVan.Aos.Ccl.PrnStt.GraphPrnReportMargin valModel, eAccionSR valAction)
        {
            TelneVan.Aos.Ccl.PrnStt.GraphPrnReportMargin model = valModel;
            if (model == null)
            {
                model = new TelneVan.Aos.Ccl.PrnStt.GraphPrnReportMargin();
            }
            GraphPrnReportMarginViewModel graphPrnReportMarginViewModel = new GraphPrnReportMarginViewModel(model, valAction);
            graphPrnReportMarginViewModel.InitializeViewModel(eAccionSR.Insertar);
            graphPrnReportMarginViewModel.IsEnabledReportName = false;
            return graphPrnReportMarginViewModel;
        }
        protected override TelneVan.Aos.Base.ILibBusinessComponentWithSearch<IList<TelneVan.Aos.Ccl.PrnStt.GraphPrnReportMargin>, IList<TelneVan.Aos.Ccl.PrnStt.GraphPrnReportMargin>> GetBusinessComponent()
        {
            return new LibGraphPrnReportMarginNav();
        }
        protected override TelneVan.Aos.Base.Report.ILibReportInfo GetDataRetrievesInstance()
        {
            return null;
        }
        /// <summary>
        /// Builds the generic list report from the given fields and parameters, although the
        /// Imprimir Lista button is removed from this screen's ribbon.
        /// </summary>
        protected override TelneVan.Aos.Base.ILibRpt GetReportForList(string valModuleName, ILibReportInfo valReportInfo, LibCollFieldFormatForGrid valFieldsFormat, LibGpParams valParams)
        {
            return new LibGenericList(valModuleName, valReportInfo, valFieldsFormat, valParams);
        }
        protected override void InitializeRibbon()
        {
            base.InitializeRibbon();
            // Controls are removed only when the base created at least one tab; a ribbon without
            // tabs is left as it is.
            if (RibbonData.TabDataCollection != null && RibbonData.TabDataCollection.Count > 0)
            {
                this.RibbonData.RemoveRibbonControl("Administrar", "Insertar");
                this.RibbonData.RemoveRibbonControl("Administrar", "Eliminar");
                this.RibbonData.RemoveRibbonControl("Consultas", "Buscar");
                this.RibbonData.RemoveRibbonControl("Consultas", "Consultar");
                this.RibbonData.RemoveRibbonControl("Consultas", "Imprimir Lista");
            }
        }
        /// <summary>
        /// Every caller is granted access; no permission lookup happens here.
        /// </summary>
        protected override bool HasAccessToModule()
        {
            return true;
        }
        /// <summary>
        /// Update also needs a selected row, so the command stays disabled while nothing is
        /// selected.
        /// </summary>
        protected override bool CanExecuteUpdateCommand()
        {
            return base.CanUpdate && CurrentItem != null;
        }
        #endregion
    }
}
