/*
 * One recipient row of a notification. It holds the notification ID, Consecutivo and the chosen
 * user, whose user name is stored out of sight while the full name is displayed and required. A
 * user is picked from the "Usuario" search through the Master view model. The chosen name and the
 * connection object are kept in step: clearing either one clears the other. Master must be set
 * before the choose command or ReloadRelatedConnections runs, since both call through it.
 */
using TelneVan.Aos.Base;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.Ccl.PASOnLine;
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;
using System;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.UI.Mvvm.Validation;
using TelneVan.Aos.Brl.PASOnLine;
using TelneVan.Aos.DefGen;

namespace TelneVan.Aos.Uil.PASOnLine.ViewModel
{
	public class NotificationDetReadByUserViewModel : LibInputDetailViewModel<NotificationDetReadByUser>
	{		
		public const string FirstAndLastNameGUserPropertyName = "FirstAndLastNameGUser";

		#region LibInputViewModelBase Overrides

		public override string ModuleName
		{
			get { return "Usuarios notificados"; }
		}
		#endregion

		#region Constructors
		/// <summary>
		/// This constructor leaves Master null.
		/// </summary>
		public NotificationDetReadByUserViewModel()
			: base(new NotificationDetReadByUser(), eAccionSR.Insertar)
		{
		}

		public NotificationDetReadByUserViewModel(NotificationViewModel initMaster, NotificationDetReadByUser initModel, eAccionSR initAction)
			: base(initModel, initAction)
		{
			Master = initMaster;
		}
		#endregion //Constructors

		#region Properties

		/// <summary>
		/// IDNotification, Consecutivo and UserNameGUser write to the model without setting IsDirty
		/// or raising a notification.
		/// </summary>
		public string IDNotification
		{
			get { return Model.IDNotification; }
			set
			{
				if ( Model.IDNotification != value )
				{
					Model.IDNotification = value;
				}
			}
		}

		public int Consecutivo
		{
			get { return Model.Consecutivo; }
			set
			{
				if ( Model.Consecutivo != value )
				{
					Model.Consecutivo = value;
				}
			}
		}

		public string UserNameGUser
		{
			get { return Model.UserNameGUser; }
			set
			{
				if ( Model.UserNameGUser != value )
				{
					Model.UserNameGUser = value;
				}
			}
		}

		[LibRequired(ErrorMessage = "El campo Operador es requerido.")]
		public string FirstAndLastNameGUser
		{
			get { return Model.FirstAndLastNameGUser; }
			set
			{
				if ( Model.FirstAndLastNameGUser != value )
				{
					Model.FirstAndLastNameGUser = value;
					IsDirty = true;
					RaisePropertyChanged(FirstAndLastNameGUserPropertyName);
					// An empty name drops the connection. The connection setter then assigns
					// string.Empty back; that value equals the stored one, so the chain stops.
					// Example: null to "" to connection null, then "" again, and no further
					// change.
					if ( LibString.IsNullOrEmpty(FirstAndLastNameGUser, true) )
					{
						ConexionFirstAndLastNameGUser = null;
					}
				}
			}
		}

		public NotificationViewModel Master { get; set; }
		
		FkGUserViewModel _ConexionFirstAndLastNameGUser = null;
		public FkGUserViewModel ConexionFirstAndLastNameGUser
		{
			get { return _ConexionFirstAndLastNameGUser; }
			set
			{
				if ( _ConexionFirstAndLastNameGUser != value )
				{
					_ConexionFirstAndLastNameGUser = value;
					// The name's notification is raised, not one for the connection, so bindings
					// to the displayed name refresh.
					RaisePropertyChanged(FirstAndLastNameGUserPropertyName);
				}
				// This runs even when the value did not change, so assigning null always empties
				// the name.
				if ( _ConexionFirstAndLastNameGUser == null )
				{
					FirstAndLastNameGUser = string.Empty;
				}
			}
		}
		#endregion //Properties

		#region Overrides
		protected override void InitializeLookAndFeel(NotificationDetReadByUser valModel)
		{
			base.InitializeLookAndFeel(valModel);
		}

		protected override ILibBusinessDetailComponent<IList<NotificationDetReadByUser>, IList<NotificationDetReadByUser>> GetBusinessComponent()
		{
			return new LibNotificationDetReadByUserNav();
		}
		#endregion //Overrides

		#region Commands
		protected override void InitializeCommands()
		{
			base.InitializeCommands();
			ChooseFirstAndLastNameGUserCommand = new RelayCommand<string>(ExecuteChooseFirstAndLastNameGUserCommand);
		}

		public RelayCommand<string> ChooseFirstAndLastNameGUserCommand { get; private set; }

		protected override void ReloadRelatedConnections()
		{
			base.ReloadRelatedConnections();
			// Looks up the "Usuario" record whose FirstAndLastName equals the stored name; a null
			// result empties the name through the connection setter.
			ConexionFirstAndLastNameGUser = Master.FirstConnectionRecordOrDefault<FkGUserViewModel>("Usuario", LibSearchCriteria.CreateCriteria("FirstAndLastName", FirstAndLastNameGUser));
		}
		private void ExecuteChooseFirstAndLastNameGUserCommand(string valFirstAndLastName)
		{
			try
			{
                // Null search text becomes empty before the criteria is built.
                valFirstAndLastName = valFirstAndLastName ?? string.Empty;
                LibSearchCriteria criteriaLastName = LibSearchCriteria.CreateCriteriaFromText("FirstAndLastName", valFirstAndLastName);
                LibSearchCriteria criteria = null;
                ConexionFirstAndLastNameGUser = Master.ChooseRecord<FkGUserViewModel>("Usuario", criteriaLastName, criteria, string.Empty);

				if ( ConexionFirstAndLastNameGUser != null )
				{
					// UserName goes to the model directly, without a notification, and the full
					// name goes through its property so the row becomes dirty and refreshes.
					Model.UserNameGUser = ConexionFirstAndLastNameGUser.UserName;
					FirstAndLastNameGUser = ConexionFirstAndLastNameGUser.FirstAndLastName;
				}
				else
				{
					// With no choice, both the user name and the full name are cleared, and
					// clearing the name drops the connection again.
					Model.UserNameGUser = string.Empty;
					FirstAndLastNameGUser = string.Empty;
				}
			}
			catch ( AccessViolationException )
			{
				throw;
			}
			catch ( Exception exc )
			{
				LibMessages.RaiseError.ShowError(exc, ModuleName);
			}
		}
		#endregion
	}//End of class NotificationDetReadByUserViewModel
}
