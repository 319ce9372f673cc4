/*
 * Shows a notification that must be read and collects the name and phone of the person confirming
 * it. The message is stored on the Notification model, while the two contact fields live only in
 * this view model and are both required by validation. In Update mode the ribbon loses its
 * Modificar and Salir buttons. Confirming calls UpdateTypeReadRequired on a new LibNotificationNav
 * with the model and the two contact values. Closing without acceptance while updating skips the
 * base closing logic.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CyretraValidation = TelneVan.Aos.UI.Mvvm.Validation;
using TelneVan.Aos.Base;
using TelneVan.Aos.Ccl.PASOnLine;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.Brl.PASOnLine;


namespace TelneVan.Aos.Uil.PASOnLine.ViewModel
{
    public class NotificationTypeReadRequiredViewModel : LibInputMasterViewModel<Notification>
    {

        #region Constantes
        public const String NotificationMessagePropertyName = "NotificationMessage";
        public const String NameContactInformationPropertyName = "NameContactInformation";
        public const String PhoneContactInformationPropertyName = "PhoneContactInformation";

        #endregion //Constantes
        public override string ModuleName { get { return "Notificación"; } }
        public string NotificationMessage
        {
            get { return Model.NotificationMessage; }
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

        /// <summary>
        /// Held here instead of on the model, so this value reaches storage only through the
        /// UpdateTypeReadRequired call in UpdateRecord.
        /// </summary>
        private string _NameContactInformation;
        [CyretraValidation.LibRequired(ErrorMessage = "El campo Nombre es requerido.")]
        public string NameContactInformation
        {
            get { return _NameContactInformation; }
            set
            {
                if (_NameContactInformation != value)
                {
                    _NameContactInformation = value;
                    IsDirty = true;
                    RaisePropertyChanged(NameContactInformationPropertyName);
                }
            }
        }

        /// <summary>
        /// Like the name, the phone is kept outside the model and is passed separately to
        /// UpdateTypeReadRequired.
        /// </summary>
        private string _PhoneContactInformation;
        [CyretraValidation.LibRequired(ErrorMessage = "El campo Teléfono es requerido.")]
        public string PhoneContactInformation
        {
            get { return _PhoneContactInformation; }
            set
            {
                if (_PhoneContactInformation != value)
                {
                    _PhoneContactInformation = value;
                    IsDirty = true;
                    RaisePropertyChanged(PhoneContactInformationPropertyName);
                }
            }
        }
        #region Constructores
        public NotificationTypeReadRequiredViewModel()
            : this(new Notification(), eAccionSR.Insertar)
        {
        }

        public NotificationTypeReadRequiredViewModel(Notification initModel, eAccionSR initAction)
            : base(initModel, initAction)
        {
            DefaultFocusedPropertyName = NameContactInformationPropertyName;
            // An existing true CloseOnActionComplete is kept, and Update mode always forces it
            // true, whatever the base set.
            CloseOnActionComplete = CloseOnActionComplete || initAction == eAccionSR.Update;
        }

        public override void InitializeViewModel(eAccionSR valAction)
        {
            base.InitializeViewModel(valAction);
            // This runs after base initialization so the buttons already exist when removed; in
            // every other mode the ribbon stays as the base built it.
            if (Action == eAccionSR.Update)
            {
                RibbonData.RemoveRibbonControl("Acciones", "Modificar");
                RibbonData.RemoveRibbonControl("Acciones", "Salir");
            }
        }

        protected override void InitializeLookAndFeel(Notification valModel)
        {
            base.InitializeLookAndFeel(valModel);
            // The last-modified region is hidden, and the action button reads "Aceptar" in every
            // mode.
            IsVisibleLastModifiedRegion = false;
            ActionLabel = Action == eAccionSR.Read ? "Aceptar" : "Aceptar";
        }
        #endregion //Constructores Públicos

        /// <summary>
        /// This lookup uses the model's own ID, sent as a string of up to 50 characters, through
        /// NotificationGET; a null model returns null without a query.
        /// </summary>
        protected override Notification FindCurrentRecord(Notification valModel)
        {
            if (valModel == null)
            {
                return null;
            }

            LibGpParams filterParameters = new LibGpParams();
            filterParameters.AddInString("ID", valModel.ID, 50);
            return BusinessComponent.GetData(eProcessMessageType.SpName, "NotificationGET", filterParameters.Get(), true).FirstOrDefault();
        }

        protected override ILibBusinessMasterComponentWithSearch<IList<Notification>, IList<Notification>> GetBusinessComponent()
        {
            return new LibNotificationNav();
        }

        protected override void InitializeDetails()
        {
            //no tiene detalles
        }

        /// <summary>
        /// Saves through a new LibNotificationNav instead of BusinessComponent, passing the model
        /// plus the two contact fields. It returns false when the update fails, and an
        /// AccessViolationException is rethrown.
        /// </summary>
        protected override Boolean UpdateRecord()
        {
            Boolean result = true;
            try
            {
                INotificationPdn notificationPdn = new LibNotificationNav();
                notificationPdn.UpdateTypeReadRequired(Model, _NameContactInformation, _PhoneContactInformation);
            }
            catch (AccessViolationException)
            {
                throw;
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        public override bool OnClosing()
        {
            // Only this case, Update mode with DialogResult false, bypasses base.OnClosing;
            // accepted updates and every other action still go through the base logic.
            if (Action == eAccionSR.Update && !DialogResult)
            {
                //Es cerrado con la X lo cierra y no le pregunta.
                return true;
            }
            return base.OnClosing();
        }
    }
}
