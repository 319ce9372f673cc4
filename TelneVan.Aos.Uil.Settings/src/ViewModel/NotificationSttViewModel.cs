/*
 * Edits one user's NotificationStt record: whether emerging notifications are enabled and how
 * often they synchronize. It follows the same setter pattern as the other input view models.
 * Changes to the notification settings, operator and modification date set IsDirty and raise
 * PropertyChanged. The key and identity fields are written silently. The record is located by the
 * model's UserNameGUser through LibNotificationSttNav. After base initialization, the "Modificar"
 * control is removed from the ribbon's "Acciones" group.
 */
using System;
using System.Collections.Generic;

using TelneVan.Aos.Base;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.Ccl.Settings;
using TelneVan.Aos.Ccl.PASOnLine;
using TelneVan.Aos.Brl.Settings;
using TelneVan.Aos.UI.Mvvm.Ribbon;

namespace TelneVan.Aos.Uil.Settings.ViewModel {
	public class NotificationSttViewModel : LibInputViewModel<NotificationStt> {

		#region Constructors
		public NotificationSttViewModel()
			: this(new NotificationStt(), eAccionSR.Nuevo) {
		}

		public NotificationSttViewModel(NotificationStt initModel, eAccionSR initAction)
			: base(initModel, initAction) {
			// The screen opens with focus on the emerging-notifications checkbox.
			DefaultFocusedPropertyName = IsEnableEmergingNotificationsPropertyName;
		}
		#endregion //Constructors

		#region Properties

		public override string ModuleName {
			get {
				return "Configuración de Notificaciones";
			}
		}

		//Consecutivo
		public int Consecutivo {
			get {
				return Model.Consecutivo;
			}
			// Consecutivo, UserNameGUser and IsAcceptedExperienceProgram are written to Model
			// without setting IsDirty or raising PropertyChanged.
			set {
				if (Model.Consecutivo != value) {
					Model.Consecutivo = value;
				}
			}
		}//Consecutivo

		//UserNameGUser
		public string UserNameGUser {
			get {
				return Model.UserNameGUser;
			}
			set {
				if (Model.UserNameGUser != value) {
					Model.UserNameGUser = value;
				}
			}
		}//UserNameGUser

		//IsAcceptedExperienceProgram
		public bool IsAcceptedExperienceProgram {
			get {
				return Model.IsAcceptedExperienceProgramAsBool;
			}
			set {
				if (Model.IsAcceptedExperienceProgramAsBool != value) {
					Model.IsAcceptedExperienceProgramAsBool = value;
				}
			}
		}//IsAcceptedExperienceProgram

		public const string IsEnableEmergingNotificationsPropertyName = "IsEnableEmergingNotifications";
		public bool IsEnableEmergingNotifications {
			get {
				return Model.IsEnableEmergingNotificationsAsBool;
			}
			set {
				// A write happens only when the value differs. Reassigning the current value
				// leaves IsDirty and the view unchanged.
				if (Model.IsEnableEmergingNotificationsAsBool != value) {
					Model.IsEnableEmergingNotificationsAsBool = value;
					IsDirty = true;
					RaisePropertyChanged(IsEnableEmergingNotificationsPropertyName);
				}
			}
		}

		public const string SynchronizationFrequencyPropertyName = "SynchronizationFrequency";
		public eNotificacionFrequencySynchronization SynchronizationFrequency {
			get {
				return Model.SynchronizationFrequencyAsEnum;
			}
			set {
				if (Model.SynchronizationFrequencyAsEnum != value) {
					Model.SynchronizationFrequencyAsEnum = value;
					IsDirty = true;
					RaisePropertyChanged(SynchronizationFrequencyPropertyName);
				}
			}
		}

		public const string NombreOperadorPropertyName = "NombreOperador";
		public string NombreOperador {
			get {
				return Model.NombreOperador;
			}
			set {
				if (Model.NombreOperador != value) {
					Model.NombreOperador = value;
					IsDirty = true;
					RaisePropertyChanged(NombreOperadorPropertyName);
				}
			}
		}

		public const string FechaUltimaModificacionPropertyName = "FechaUltimaModificacion";
		public DateTime FechaUltimaModificacion {
			get {
				return Model.FechaUltimaModificacion;
			}
			set {
				if (Model.FechaUltimaModificacion != value) {
					Model.FechaUltimaModificacion = value;
					IsDirty = true; 
					RaisePropertyChanged(FechaUltimaModificacionPropertyName);
				}
			}
		}

		/// <summary>
		/// This is the option list for the synchronization-frequency selector, with every value of
		/// the enum taken from LibEnumHelper.
		/// </summary>
		public eNotificacionFrequencySynchronization[] ArrayNotificacionFrequencySynchronization {
			get {
				return LibEnumHelper<eNotificacionFrequencySynchronization>.GetValuesInArray();
			}
		}


		#endregion //Properties

		#region Methods

		protected override void InitializeLookAndFeel(NotificationStt valModel) {
			base.InitializeLookAndFeel(valModel);
		}

		/// <summary>
		/// A null model gives null. Otherwise the lookup is by user name alone, so the model passed
		/// in must already carry UserNameGUser; other fields play no part in choosing the record.
		/// </summary>
		protected override NotificationStt FindCurrentRecord(NotificationStt valModel) {
			if (valModel == null) {
				return null;
			}
			INotificationSttPdn notificationSttPdn = new LibNotificationSttNav();
			LibGpParams filterParameters = new LibGpParams();
			return notificationSttPdn.GetByUserNameGUser(valModel.UserNameGUser);
		}

		protected override ILibBusinessComponentWithSearch<IList<NotificationStt>, IList<NotificationStt>> GetBusinessComponent() {
			return new LibNotificationSttNav();
		}

		/// <summary>
		/// This runs after base.InitializeViewModel, so it removes "Modificar" from the ribbon as
		/// that call leaves it, for every action value.
		/// </summary>
		public override void InitializeViewModel(eAccionSR valAction) {
			base.InitializeViewModel(valAction);
			RibbonData.RemoveRibbonControl("Acciones", "Modificar");
		}

		#endregion //Methods
	}
} /* namespace TelneVan.Aos.Uil.Settings.ViewModel */
