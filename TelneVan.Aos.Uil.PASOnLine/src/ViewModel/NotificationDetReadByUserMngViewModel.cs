/*
 * Holds the rows that record which users a notification went to, as children of a
 * NotificationViewModel. The loading constructor wraps each existing model with the given action.
 * The other constructor starts empty and only sets the title. Every row keeps the same Master,
 * which the rows need to search for and look up users.
 */
using TelneVan.Aos.Base;
using TelneVan.Aos.Ccl.PASOnLine;
using TelneVan.Aos.UI.Mvvm;
using System.Collections.ObjectModel;

namespace TelneVan.Aos.Uil.PASOnLine.ViewModel
{
	public class NotificationDetReadByUserMngViewModel : LibMngDetailViewModel<NotificationDetReadByUserViewModel, NotificationDetReadByUser>
	{
		#region LibMngViewModelBase Overrides
		public override string ModuleName
		{
			get { return "Usuarios notificados"; }
		}
		#endregion

		#region Constructors

		public NotificationDetReadByUserMngViewModel(NotificationViewModel initMaster)
			: base()
		{
			this.Master = initMaster;
			this.Title = "Buscar " + ModuleName;
		}

		public NotificationDetReadByUserMngViewModel(NotificationViewModel initMaster, ObservableCollection<NotificationDetReadByUser> initDetail, eAccionSR initAction)
			: base()
		{
			this.Master = initMaster;
			foreach ( NotificationDetReadByUser item in initDetail )
			{
				// Each loaded row is built with initAction and then initialized with it before
				// being added.
				NotificationDetReadByUserViewModel newDetViewModel = new NotificationDetReadByUserViewModel(this.Master, item, initAction);
				newDetViewModel.InitializeViewModel(initAction);
				this.Add(newDetViewModel);
			}
		}
		#endregion //Constructors

		#region Overrides
		protected override NotificationDetReadByUserViewModel CreateNewElement(NotificationDetReadByUser valModel)
		{
			if ( valModel == null )
			{
				// A null model is replaced by an empty one, and new rows are always opened in
				// insert mode.
				valModel = new NotificationDetReadByUser();
			}
			return new NotificationDetReadByUserViewModel(Master, valModel, eAccionSR.Insertar);
		}
		#endregion Overrides

		#region Propiedades
		public NotificationViewModel Master { get; set; }
		#endregion //Propiedades

		#region Events
		protected override void RaiseOnCreatedEvent(NotificationDetReadByUserViewModel valViewModel)
		{
			// Master is reassigned before the created event is raised, so a row made elsewhere
			// still points to this notification.
			valViewModel.Master = Master;
			base.RaiseOnCreatedEvent(valViewModel);
		}
		#endregion //Events

	}
}
