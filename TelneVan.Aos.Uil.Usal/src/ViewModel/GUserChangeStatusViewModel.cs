/*
 * View model behind the dialog that deactivates or reactivates a user account. It exposes the
 * user's fields as bindable properties over the GUser model. It asks the user to confirm, sets the
 * status from the current action, and saves the record through a new LibGUserNav. It then sets the
 * dialog result and close flags from whether the save succeeded. Lookups fetch one user by user
 * name through the "GUserGET" stored procedure.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.Base;
using TelneVan.Aos.Base.Dal;
using TelneVan.Aos.Brl.Usal;
using TelneVan.Aos.Ccl.Usal;

namespace TelneVan.Aos.Uil.Usal.ViewModel
{
   public class GUserChangeStatusViewModel :
      LibInputMasterViewModel<GUser>
   {

      #region Constructores

      public GUserChangeStatusViewModel(GUser initModel, eAccionSR initAction)
         : base(initModel, initAction)
      {
      }
      #endregion //Constructores

      #region Propiedades

      public override string ModuleName
      {
         get
         {
            return "Usuario";
         }
      }

      #region UserName 

      public string UserName
      {
         get
         {
            return Model.UserName;
         }
         set
         {
            if (Model.UserName != value)
            {
               Model.UserName = value;
            }
         }
      }
      public const String UserNamePropertyName = "UserName";

      #endregion //UserName

      #region FirstAndLastName 

      public string FirstAndLastName
      {
         get
         {
            return Model.FirstAndLastName;
         }
         set
         {
            if (Model.FirstAndLastName != value)
            {
               Model.FirstAndLastName = value;
            }
         }
      }
      public const String FirstAndLastNamePropertyName = "FirstAndLastName";

      #endregion //FirstAndLastName

      #region Cargo 

      public string Cargo
      {
         get
         {
            return Model.Cargo;
         }
         set
         {
            if (Model.Cargo != value)
            {
               Model.Cargo = value;
            }
         }
      }
      public const String CargoPropertyName = "Cargo";

      #endregion //Cargo



      #region EMail 

      public string EMail
      {
         get
         {
            return Model.EMail;
         }
         set
         {
            if (Model.EMail != value)
            {
               Model.EMail = value;
            }
         }
      }
      public const String EMailPropertyName = "EMail";

      #endregion //EMail

      #region Status 

      /// <summary>
      /// Of the model-backed properties here, only this one raises a change notification, so a
      /// binding sees the status switch made by ChangeStatus.
      /// </summary>
      public eStatusUsuario Status
      {
         get
         {
            return Model.StatusAsEnum;
         }
         set
         {
            if (Model.StatusAsEnum != value)
            {
               Model.StatusAsEnum = value;
               RaisePropertyChanged(() => Status);
            }
         }
      }
      public const String StatusPropertyName = "Status";

      #endregion //Status


      #region IsSupervisor 

      /// <summary>
      /// Exposed as a string built by LibConvert.BoolToSN from the model's bool. The setter
      /// compares in that string form, so assigning the same string leaves the model untouched.
      /// </summary>
      public string IsSuperviser
      {
         get
         {
            return LibConvert.BoolToSN(Model.IsSuperviserAsBool);
         }
         set
         {
            if (LibConvert.BoolToSN(Model.IsSuperviserAsBool) != value)
            {
               Model.IsSuperviserAsBool = LibConvert.SNToBool(value);
            }
         }
      }
      public const String IsSuperviserPropertyName = "IsSuperviser";

      #endregion //IsSupervisor

      #endregion //Propiedades

      #region Metodos
      protected override void InitializeLookAndFeel(GUser valModel)
      {
         base.InitializeLookAndFeel(valModel);
         IsVisibleLastModifiedRegion = false;
      }

      /// <summary>
      /// A null input yields null without a query. Otherwise the lookup is filtered by user name,
      /// with 20 as the string parameter length, and passes false for the final GetData argument.
      /// FirstOrDefault returns null when no row comes back.
      /// </summary>
      protected override GUser FindCurrentRecord(GUser valModel)
      {
         if (valModel == null)
         {
            return null;
         }
         else
         {
            LibGpParams vFilterParam = new LibGpParams();
            vFilterParam.AddInString(UserNamePropertyName, valModel.UserName, 20);
            return BusinessComponent.GetData(eProcessMessageType.SpNameSObject, "GUserGET", vFilterParam.Get(), false).FirstOrDefault();
         }
      }

      protected override ILibBusinessMasterComponentWithSearch<IList<GUser>, IList<GUser>> GetBusinessComponent()
      {
         return new LibGUserNav(); ;
      }

      protected override void InitializeDetails()
      {
      }

      /// <summary>
      /// Only DarDeBaja and DarDeAltaUsuario are handled here; every other action goes to the base
      /// class.
      /// </summary>
      protected override void ExecuteSpecialAction(eAccionSR valAction)
      {
         if (valAction == eAccionSR.DarDeBaja || valAction == eAccionSR.DarDeAltaUsuario)
         {
            string vMessage;
            // The prompt embeds the action's description in lower case and the quoted user name.
            vMessage = string.Format("¿Está seguro de que desea {0} al usuario \"{1}\"?", LibString.LCase(valAction.GetDescription()), this.UserName);
            if (LibMessages.MessageBox.YesNo(this, vMessage, ModuleName) == true)
            {
               // The status must be set before UpdateRecord, because the save sends the model as
               // it stands.
               ChangeStatus();
               UseDetail = false;
               bool vSuccess = this.UpdateRecord();
               // A failed save leaves DialogResult false and does not close on completion, so the
               // dialog stays open.
               DialogResult = vSuccess;
               CloseOnActionComplete = vSuccess;
            }
            else
            {
               // On "No" the model is marked clean and the dialog closes with a false result, so
               // nothing is saved.
               IsDirty = false;
               DialogResult = false;
               RaiseRequestCloseEvent();
            }
         }
         else{
            base.ExecuteSpecialAction(valAction);
         }
      }

      /// <summary>
      /// Wraps the current model in a one-element list and sends it, with the current Action and a
      /// null third argument, to a freshly created business component. Only the Success flag of the
      /// result is returned.
      /// </summary>
      protected override bool UpdateRecord()
      {
         IList<GUser> vList = new List<GUser>();
         vList.Add(this.GetModel());
         bool vSuccess = GetBusinessComponent().DoAction(vList, Action, null).Success;

         return vSuccess;
      }

      /// <summary>
      /// Branches on the view model's Action rather than on the action passed to
      /// ExecuteSpecialAction. Any action other than DarDeAltaUsuario sets the status to Baja.
      /// </summary>
      private void ChangeStatus()
      {
         if (Action == eAccionSR.DarDeAltaUsuario)
         {
            Status = eStatusUsuario.Activo;
         }
         else { 
            Status = eStatusUsuario.Baja;
         }
      }

      protected override void ExecuteProcessAfterAction()
      {
         try
         {
            // The notice appears only for Borrar or Renombrar, and only when the record is the
            // logged-in user's own account.
            if ((Action == eAccionSR.Borrar || Action == eAccionSR.Renombrar) &&
               GUserLogin.IsCurrentUser(UserName))
            {
               LibMessages.MessageBox.Information(this, "Los cambios surtirán efecto la próxima vez que Inicie Sesión en el Sistema.", "Atención");
            }
         }
         catch (System.AccessViolationException)
         {
            // AccessViolationException is rethrown; any other exception is shown through the error
            // display and swallowed.
            throw;
         }
         catch (Exception e)
         {
            LibMessages.RaiseError.ShowError(e);
         }
      }

      /// <summary>
      /// Marks the view model as closing and always returns false, so closing is never held back.
      /// </summary>
      public override bool OnClosing()
      {
         IsClosing = true;
         StopClosing = false;
         return StopClosing;
      }



      #endregion //Metodos
   }
}
