/*
 * Search list of notifications. Each row opens as a NotificationViewModel, and the data comes from
 * LibNotificationNav. The list prints through LibGenericList over LibNotificationRpt. Rows are
 * sorted newest first by SynchDateAndTime. The ribbon loses its print-list control and its
 * "Administrar" group. The read command needs a selected row, while search and module access are
 * always allowed.
 */
using TelneVan.Aos.Base;
using TelneVan.Aos.Base.Report;
using TelneVan.Aos.Brl.PASOnLine;
using TelneVan.Aos.Brl.PASOnLine.Reports;
using TelneVan.Aos.Ccl.PASOnLine;
using TelneVan.Aos.UI.Mvvm;
using System.Collections.Generic;
using TelneVan.Aos.ARRpt;
using TelneVan.Aos.ARRpt.Reports;

namespace TelneVan.Aos.Uil.PASOnLine.ViewModel
{
	public class NotificationMngViewModel : LibMngMasterViewModel<NotificationViewModel, Notification>
	{
		#region LibMngViewModelBase Overrides
		public override string ModuleName
		{
			get { return "Notificación"; }
		}
		#endregion

		#region Constructors
		public NotificationMngViewModel()
		{
			Title = "Buscar " + ModuleName;
			// The sort member is the enum field's name as a string, and the direction is the DESC
			// name, so the first row has the latest SynchDateAndTime.
			OrderByMember = Notification.enumDbFields.SynchDateAndTime.ToString();
			OrderByDirection = enumOrderByDirection.DESC.ToString();
		}
		#endregion //Constructors

		#region Overrides
		protected override NotificationViewModel CreateNewElement(Notification valModel, eAccionSR valAction)
		{
			if ( valModel == null )
			{
				// A null model is replaced by a new Notification, which then opens with the
				// requested action.
				valModel = new Notification();
			}
			return new NotificationViewModel(valModel, valAction);
		}

		protected override ILibBusinessMasterComponentWithSearch<IList<Notification>, IList<Notification>> GetBusinessComponent()
		{
			return new LibNotificationNav();
		}

		protected override ILibReportInfo GetDataRetrievesInstance()
		{
			return new LibNotificationRpt();
		}

		protected override ILibRpt GetReportForList(string valModuleName, ILibReportInfo valReportInfo, LibCollFieldFormatForGrid valFieldsFormat, LibGpParams valParams)
		{
			return new LibGenericList(valModuleName, valReportInfo, valFieldsFormat, valParams);
		}
		#endregion Overrides

		#region Commands
		protected override void InitializeCommands()
		{
			base.InitializeCommands();
		}

		protected override void InitializeRibbon()
		{
			base.InitializeRibbon();
			// Controls are removed only when the ribbon has at least one tab; with a null or empty
			// tab collection nothing is removed.
			if ( this.RibbonData.TabDataCollection != null && this.RibbonData.TabDataCollection.Count > 0 )
			{
				RibbonData.RemoveRibbonControl("Consultas", "Imprimir Lista");
				RibbonData.RemoveRibbonGroup("Administrar");
			}
		}
		#endregion //Commands

		#region Methods
		protected override bool CanExecuteReadCommand()
		{
			// Read is enabled only while a row is selected.
			return (CurrentItem != null);
		}

		protected override bool CanExecuteSearchCommand()
		{
			return true;
		}

		protected override bool HasAccessToModule()
		{
			// Access is granted for every user, since this override always returns true.
			return true;
		}
		#endregion //Methods
	}
}
