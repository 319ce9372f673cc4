/*
 * View model for deleting a user. By default it starts with a new GUser and the Borrar action. It
 * exposes the user's fields as bindable properties over the GUser model. It loads the current
 * record by user name through the "GUserGET" stored procedure, using the LibGUserNav business
 * component. The delete itself is carried out by the base LibInputMasterViewModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.UI.Mvvm.Helpers;
using TelneVan.Aos.Base;
using TelneVan.Aos.Base.Dal;
using TelneVan.Aos.Brl.Usal;
using TelneVan.Aos.Ccl.Usal;

namespace TelneVan.Aos.Uil.Usal.ViewModel
{
    public class GUserDeleteViewModel :
     LibInputMasterViewModel<GUser>
    {
        #region Constructores

        /// <summary>
        /// The parameterless form starts from an empty GUser with the Borrar action.
        /// </summary>
        public GUserDeleteViewModel()
            : this(new GUser(), eAccionSR.Borrar)
        {
        }

        public GUserDeleteViewModel(GUser initModel, eAccionSR initAction)
            : base(initModel, initAction)
        {
            // This runs after the base constructor has finished; InitializeDetails is empty here.
            InitializeDetails();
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

        /// <summary>
        /// Except for IsSuperviser, each property setter writes to the model only when the value
        /// differs and then raises PropertyChanged for that property.
        /// </summary>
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
                    RaisePropertyChanged(() => UserName);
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
                    RaisePropertyChanged(() => FirstAndLastName);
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
                    RaisePropertyChanged(() => Cargo);
                }
            }
        }
        public const String CargoPropertyName = "Cargo";

        #endregion //Cargo

       
        #region EMail 

        /// <summary>
        /// The attribute supplies "E-mail" as the grid column text for this property.
        /// </summary>
        [LibGridColum("E-mail")]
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
                    RaisePropertyChanged(() => EMail);
                }
            }
        }
        public const String EMailPropertyName = "EMail";

        #endregion //EMail

        #region Status 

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
        /// This is a string view of the model's bool, converted by LibConvert.BoolToSN and
        /// SNToBool. Unlike the other properties, its setter raises no change notification.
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
           // This hides the last-modified region for this screen.
           IsVisibleLastModifiedRegion = false;
        }

        /// <summary>
        /// A null input returns null without querying. The user name is passed as a string
        /// parameter of length 20, and FirstOrDefault yields null when no user matches. Unlike the
        /// status-change view model, the current UseDetail value is forwarded to GetData.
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
                return BusinessComponent.GetData(eProcessMessageType.SpNameSObject, "GUserGET", vFilterParam.Get(), UseDetail).FirstOrDefault();
            }
        }

        /// <summary>
        /// Each call builds a new LibGUserNav, so no component state carries over between calls.
        /// </summary>
        protected override ILibBusinessMasterComponentWithSearch<IList<GUser>, IList<GUser>> GetBusinessComponent()
        {
            return new LibGUserNav(); ;
        }

        protected override void InitializeDetails()
        {
        }
        #endregion //Metodos
    }

}
