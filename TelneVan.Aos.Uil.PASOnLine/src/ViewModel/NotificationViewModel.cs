/*
 * Edits a notification record: its sync, sent and expiry dates, type, message, display settings,
 * the user it targets and the list of users who read it. Every property reads and writes the
 * underlying Notification model directly, and the editable ones mark the record dirty and raise a
 * change event. The target user is picked through a "Usuario" lookup held in a connection field
 * that is kept in step with the stored first-and-last name in both directions. A detail manager
 * wraps the model's read-by-user collection, and its events add, remove and flag rows so the model
 * list follows the screen list. The three date validators reject dates past the limit for data
 * entry, except when searching or deleting.
 */
using System;
using System.Collections;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Collections.Generic;

using TelneVan.Aos.Ccl.PASOnLine;
using TelneVan.Aos.Base;
using TelneVan.Aos.Brl.PASOnLine;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.UI.Mvvm.Helpers;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.UI.Mvvm.Validation;
using TelneVan.Aos.DefGen;

namespace TelneVan.Aos.Uil.PASOnLine.ViewModel
{
   public class NotificationViewModel : LibInputMasterViewModel<Notification>
   {
      #region Variables

      /// <summary>
      /// Holds the user record chosen in the lookup; null means no user is linked, and the setter
      /// of ConexionFirstAndLastNameGUserForUser then empties the stored name.
      /// </summary>
      private FkGUserViewModel _ConexionFirstAndLastNameGUserForUser = null;

      #endregion //Variables

      #region Properties

      public override string ModuleName { get { return "Notificación"; } }

      /// <summary>
      /// Unlike the editable fields below, this setter only changes the model: it does not set
      /// IsDirty or raise a change event.
      /// </summary>
      public string ID
      {
         get
         {
            return Model.ID;
         }
         set
         {
            if (Model.ID != value)
            {
               Model.ID = value;
            }
         }
      }

      public const string SynchDateAndTimePropertyName = "SynchDateAndTime";
      /// <summary>
      /// Names the SynchDateAndTimeValidating method further down, so the string and the method
      /// name have to stay identical.
      /// </summary>
      [LibCustomValidation("SynchDateAndTimeValidating")]
      public DateTime SynchDateAndTime
      {
         get
         {
            return Model.SynchDateAndTime;
         }
         set
         {
            // Writing only on a real change keeps an identical value from marking the record dirty
            // or firing a change event.
            if (Model.SynchDateAndTime != value)
            {
               Model.SynchDateAndTime = value;
               IsDirty = true;
               RaisePropertyChanged(SynchDateAndTimePropertyName);
            }
         }
      }

      public const string NotificationTypePropertyName = "NotificationType";
      public eNotificationType NotificationType
      {
         get
         {
            // The model stores the type in its own form and exposes it as an enum through
            // NotificationTypeAsEnum, so the view only ever sees the enum.
            return Model.NotificationTypeAsEnum;
         }
         set
         {
            if (Model.NotificationTypeAsEnum != value)
            {
               Model.NotificationTypeAsEnum = value;
               IsDirty = true;
               RaisePropertyChanged(NotificationTypePropertyName);
            }
         }
      }

      public const string SentDateAndTimePropertyName = "SentDateAndTime";
      [LibCustomValidation("SentDateAndTimeValidating")]
      [LibGridColum("Fecha", eGridColumType.Date)]
      public DateTime SentDateAndTime
      {
         get
         {
            return Model.SentDateAndTime;
         }
         set
         {
            if (Model.SentDateAndTime != value)
            {
               Model.SentDateAndTime = value;
               IsDirty = true;
               RaisePropertyChanged(SentDateAndTimePropertyName);
            }
         }
      }

      /// <summary>
      /// Changes the model without setting IsDirty; in this class the value is filled when a user
      /// is chosen in the lookup, next to the name.
      /// </summary>
      public string UserNameGUserForUser
      {
         get
         {
            return Model.UserNameGUserForUser;
         }
         set
         {
            if (Model.UserNameGUserForUser != value)
            {
               Model.UserNameGUserForUser = value;
            }
         }
      }

      public const string FirstAndLastNameGUserForUserPropertyName = "FirstAndLastNameGUserForUser";
      [LibRequired(ErrorMessage = "El campo Para el usuario es requerido.")]
      public string FirstAndLastNameGUserForUser
      {
         get
         {
            return Model.FirstAndLastNameGUserForUser;
         }
         set
         {
            if (Model.FirstAndLastNameGUserForUser != value)
            {
               Model.FirstAndLastNameGUserForUser = value;
               IsDirty = true;
               RaisePropertyChanged(FirstAndLastNameGUserForUserPropertyName);
               // The name setter and the lookup setter call each other. Clearing the name nulls
               // the lookup, whose setter writes string.Empty back. That second write stops as
               // soon as the value matches, so the loop ends after at most one extra pass.
               if (LibString.IsNullOrEmpty(FirstAndLastNameGUserForUser, true))
               {
                  ConexionFirstAndLastNameGUserForUser = null;
               }
            }
         }
      }

      public const string ReceiptSentPropertyName = "ReceiptSent";
      public bool ReceiptSent
      {
         get
         {
            return Model.ReceiptSentAsBool;
         }
         set
         {
            if (Model.ReceiptSentAsBool != value)
            {
               Model.ReceiptSentAsBool = value;
               IsDirty = true;
               RaisePropertyChanged(ReceiptSentPropertyName);
            }
         }
      }

      public const string NotificationMessagePropertyName = "NotificationMessage";
      [LibGridColum("Mensaje", Width = 1000)]
      public string NotificationMessage
      {
         get
         {
            return Model.NotificationMessage;
         }
         set
         {
            if (Model.NotificationMessage != value)
            {
               Model.NotificationMessage = value;
               IsDirty = true;
               RaisePropertyChanged(NotificationMessagePropertyName);
            }
         }
      }

      public const string SettingsToDisplayPropertyName = "SettingsToDisplay";
      public string SettingsToDisplay
      {
         get
         {
            return Model.SettingsToDisplay;
         }
         set
         {
            if (Model.SettingsToDisplay != value)
            {
               Model.SettingsToDisplay = value;
               IsDirty = true;
               RaisePropertyChanged(SettingsToDisplayPropertyName);
            }
         }
      }

      public const string ExpirationDateBalloonNotificationPropertyName = "ExpirationDateBalloonNotification";
      [LibCustomValidation("ExpirationDateBalloonNotificationValidating")]
      public DateTime ExpirationDateBalloonNotification
      {
         get
         {
            return Model.ExpirationDateBalloonNotification;
         }
         set
         {
            if (Model.ExpirationDateBalloonNotification != value)
            {
               Model.ExpirationDateBalloonNotification = value;
               IsDirty = true;
               RaisePropertyChanged(ExpirationDateBalloonNotificationPropertyName);
            }
         }
      }

      /// <summary>
      /// Every value of eNotificationType, used as the source for the type choice list.
      /// </summary>
      public eNotificationType[] ArrayNotificationType
      {
         get
         {
            return LibEnumHelper<eNotificationType>.GetValuesInArray();
         }
      }

      /// <summary>
      /// A notification is not valid unless this detail list has rows.
      /// </summary>
      [LibDetailRequired(ErrorMessage = "Usuarios notificados es requerido.")]
      public NotificationDetReadByUserMngViewModel DetailNotificationDetReadByUser { get; set; }

      public FkGUserViewModel ConexionFirstAndLastNameGUserForUser
      {
         get
         {
            return _ConexionFirstAndLastNameGUserForUser;
         }
         set
         {
            if (_ConexionFirstAndLastNameGUserForUser != value)
            {
               _ConexionFirstAndLastNameGUserForUser = value;
               // Raises the name's property, not this one, so whatever is bound to the user name
               // refreshes when the chosen record changes.
               RaisePropertyChanged(FirstAndLastNameGUserForUserPropertyName);
            }
            // Runs even when the value did not change, so setting null always empties the stored
            // name.
            if (_ConexionFirstAndLastNameGUserForUser == null)
            {
               FirstAndLastNameGUserForUser = string.Empty;
            }
         }
      }

      #endregion //Properties

      #region Commands

      public RelayCommand<string> ChooseFirstAndLastNameGUserForUserCommand { get; private set; }

      /// <summary>
      /// These three commands come from the detail manager, so they can only be read after
      /// InitializeDetails has created DetailNotificationDetReadByUser.
      /// </summary>
      public RelayCommand<string> CreateNotificationDetReadByUserCommand
      {
         get { return DetailNotificationDetReadByUser.CreateCommand; }
      }

      public RelayCommand<string> UpdateNotificationDetReadByUserCommand
      {
         get { return DetailNotificationDetReadByUser.UpdateCommand; }
      }

      public RelayCommand<string> DeleteNotificationDetReadByUserCommand
      {
         get { return DetailNotificationDetReadByUser.DeleteCommand; }
      }

      #endregion //Commands

      #region Constructors

      public NotificationViewModel()
         : this(new Notification(), eAccionSR.Insertar)
      {
      }

      public NotificationViewModel(Notification initModel, eAccionSR initAction)
         : base(initModel, initAction)
      {
         // The base constructor runs first; only then does the focused field get set and the
         // detail manager get built around the model's read-by-user list.
         DefaultFocusedPropertyName = SynchDateAndTimePropertyName;
         InitializeDetails();
      }

      protected override void InitializeLookAndFeel(Notification valModel)
      {
         // Runs the stored message through the business component's MessageFormat before the base
         // class applies the model, so the screen shows the formatted text.
         INotificationPdn notificationBusinessComponent = new LibNotificationNav();
         valModel.NotificationMessage = notificationBusinessComponent.MessageFormat(valModel.NotificationMessage);
         base.InitializeLookAndFeel(valModel);
      }
      #endregion //Constructors

      #region Methods

      /// <summary>
      /// Reloads the record by its ID through the NotificationGET procedure, passing ID as a string
      /// parameter of length 50. A null model gives null, and so does a query that returns no rows,
      /// through FirstOrDefault.
      /// </summary>
      protected override Notification FindCurrentRecord(Notification valModel)
      {
         if (valModel == null)
         {
            return null;
         }
         LibGpParams gpParams = new LibGpParams();
         gpParams.AddInString("ID", valModel.ID, 50);
         return BusinessComponent.GetData(eProcessMessageType.SpName, "NotificationGET", gpParams.Get(), UseDetail).FirstOrDefault();
      }

      protected override ILibBusinessMasterComponentWithSearch<IList<Notification>, IList<Notification>> GetBusinessComponent()
      {
         return new LibNotificationNav();
      }

      /// <summary>
      /// Wraps the model's own read-by-user collection with the current action. The handlers
      /// attached below copy each create and delete back into that collection, because the rows
      /// shown and the rows saved are separate lists.
      /// </summary>
      protected override void InitializeDetails()
      {
         DetailNotificationDetReadByUser = new NotificationDetReadByUserMngViewModel(this, Model.DetailNotificationDetReadByUser, Action);
         DetailNotificationDetReadByUser.OnCreated += DetailNotificationDetReadByUser_OnCreated;
         DetailNotificationDetReadByUser.OnUpdated += DetailNotificationDetReadByUser_OnUpdated;
         DetailNotificationDetReadByUser.OnDeleted += DetailNotificationDetReadByUser_OnDeleted;
         DetailNotificationDetReadByUser.OnSelectedItemChanged += DetailNotificationDetReadByUser_OnSelectedItemChanged;
      }

      /// <summary>
      /// A change of selection can turn the update and delete commands on or off, so both are asked
      /// to re-evaluate.
      /// </summary>
      private void DetailNotificationDetReadByUser_OnSelectedItemChanged(object sender, SearchCollectionChangedEventArgs<NotificationDetReadByUserViewModel> e)
      {
         try
         {
            UpdateNotificationDetReadByUserCommand.RaiseCanExecuteChanged();
            DeleteNotificationDetReadByUserCommand.RaiseCanExecuteChanged();
         }
         catch (AccessViolationException)
         {
            throw;
         }
         catch (Exception ex)
         {
            LibMessages.RaiseError.ShowError(ex, ModuleName);
         }
      }

      private void DetailNotificationDetReadByUser_OnDeleted(object sender, SearchCollectionChangedEventArgs<NotificationDetReadByUserViewModel> e)
      {
         try
         {
            // Marks the master dirty before removing the row's model, so the change is recorded
            // even if the removal throws.
            IsDirty = true;
            Model.DetailNotificationDetReadByUser.Remove(e.ViewModel.GetModel());
         }
         catch (AccessViolationException)
         {
            throw;
         }
         catch (Exception ex)
         {
            LibMessages.RaiseError.ShowError(ex, ModuleName);
         }
      }

      private void DetailNotificationDetReadByUser_OnUpdated(object sender, SearchCollectionChangedEventArgs<NotificationDetReadByUserViewModel> e)
      {
         try
         {
            // IsDirty is set when the edited row's flag is set, and is never turned false here.
            IsDirty = IsDirty || e.ViewModel.IsDirty;
         }
         catch (AccessViolationException)
         {
            throw;
         }
         catch (Exception ex)
         {
            LibMessages.RaiseError.ShowError(ex, ModuleName);
         }
      }

      private void DetailNotificationDetReadByUser_OnCreated(object sender, SearchCollectionChangedEventArgs<NotificationDetReadByUserViewModel> e)
      {
         try
         {
            // Puts the new row's model into the master's collection; this handler does not set
            // IsDirty itself.
            Model.DetailNotificationDetReadByUser.Add(e.ViewModel.GetModel());
         }
         catch (AccessViolationException)
         {
            throw;
         }
         catch (Exception ex)
         {
            LibMessages.RaiseError.ShowError(ex, ModuleName);
         }
      }

      protected override void InitializeCommands()
      {
         base.InitializeCommands();
         ChooseFirstAndLastNameGUserForUserCommand = new RelayCommand<string>(ExecuteChooseFirstAndLastNameGUserForUserCommand);
      }

      protected override void ReloadRelatedConnections()
      {
         base.ReloadRelatedConnections();
         // Relinks the user record whose FirstAndLastName equals the stored name; if the call
         // yields null, the lookup setter empties that name.
         ConexionFirstAndLastNameGUserForUser = FirstConnectionRecordOrDefault<FkGUserViewModel>("Usuario", LibSearchCriteria.CreateCriteria("FirstAndLastName", FirstAndLastNameGUserForUser));
      }

      private void ExecuteChooseFirstAndLastNameGUserForUserCommand(string valFirstAndLastName)
      {
         try
         {
            // A null argument becomes empty text so the search criteria can still be built from
            // it.
            if (valFirstAndLastName == null)
            {
               valFirstAndLastName = string.Empty;
            }
            LibSearchCriteria criteria = LibSearchCriteria.CreateCriteriaFromText("FirstAndLastName", valFirstAndLastName);
            LibSearchCriteria preFilter = null;
            // Opens the "Usuario" picker with no pre-filter; the branch below handles both a
            // chosen record and no choice (null).
            ConexionFirstAndLastNameGUserForUser = ChooseRecord<FkGUserViewModel>("Usuario", criteria, preFilter, string.Empty);
            if (ConexionFirstAndLastNameGUserForUser != null)
            {
               // The user name goes straight to the model, which raises no change event; the name
               // assignment on the next line is what marks the record dirty.
               Model.UserNameGUserForUser = ConexionFirstAndLastNameGUserForUser.UserName;
               FirstAndLastNameGUserForUser = ConexionFirstAndLastNameGUserForUser.FirstAndLastName;
            }
            else
            {
               // No user chosen: both stored fields are cleared so the name and user name never
               // point to different users.
               Model.UserNameGUserForUser = string.Empty;
               FirstAndLastNameGUserForUser = string.Empty;
            }
         }
         catch (AccessViolationException)
         {
            throw;
         }
         catch (Exception ex)
         {
            LibMessages.RaiseError.ShowError(ex, ModuleName);
         }

      }

      private ValidationResult SynchDateAndTimeValidating()
      {
         ValidationResult validationResult = ValidationResult.Success;
         // Searching or deleting skips the check, so a record already past the date limit can
         // still be found and removed.
         if (Action == eAccionSR.Buscar || Action == eAccionSR.Eliminar)
         {
            return ValidationResult.Success;
         }
         // On any other action, a date past the limit for data entry returns a failed result whose
         // message comes from TooltipMessageDateRestrictionDemoProgram and names this field.
         if (LibDefGen.DateIsGreaterThanDateLimitForEnterData(SynchDateAndTime, false, Action))
         {
            validationResult = new ValidationResult(LibDefGen.TooltipMessageDateRestrictionDemoProgram("Fecha y hora sincronización"));
         }
         return validationResult;
      }

      private ValidationResult SentDateAndTimeValidating()
      {
         ValidationResult validationResult = ValidationResult.Success;
         if (Action == eAccionSR.Buscar || Action == eAccionSR.Eliminar)
         {
            return ValidationResult.Success;
         }
         // The same rule as the sync date, applied to the sent date and labelled "Fecha y hora de
         // envío".
         if (LibDefGen.DateIsGreaterThanDateLimitForEnterData(SentDateAndTime, false, Action))
         {
            validationResult = new ValidationResult(LibDefGen.TooltipMessageDateRestrictionDemoProgram("Fecha y hora de envío"));
         }
         return validationResult;
      }

      private ValidationResult ExpirationDateBalloonNotificationValidating()
      {
         ValidationResult validationResult = ValidationResult.Success;
         if (Action == eAccionSR.Buscar || Action == eAccionSR.Eliminar)
         {
            return ValidationResult.Success;
         }
         // The same rule again, for the balloon expiry date.
         if (LibDefGen.DateIsGreaterThanDateLimitForEnterData(ExpirationDateBalloonNotification, false, Action))
         {
            validationResult = new ValidationResult(LibDefGen.TooltipMessageDateRestrictionDemoProgram("Fecha de expiración"));
         }
         return validationResult;
      }

      #endregion //Methods
   }//End of class NotificationViewModel

}//End of namespace TelneVan.Aos.Uil.PASOnLine.ViewModel
