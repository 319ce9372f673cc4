/*
 * Edits the single notification-synchronization record, reading and writing its ID,
 * synchronization date and time, and machine name straight on the Model. The date and machine-name
 * setters mark the view model dirty and raise change notifications only when the value actually
 * differs. The ID setter does neither. FindCurrentRecord reloads the record through the
 * NotificationSynchManagementGET procedure. The date is checked by SynchDateAndTimeValidating,
 * which the LibCustomValidation attribute refers to by name.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq;
using CyretraValidation = TelneVan.Aos.UI.Mvvm.Validation;
using System;
using TelneVan.Aos.Base;
using TelneVan.Aos.Ccl.PASOnLine;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.Brl.PASOnLine;
using TelneVan.Aos.DefGen;
using System.Collections.Generic;

namespace TelneVan.Aos.Uil.PASOnLine.ViewModel
{
    public class NotificationSynchManagementViewModel : LibInputViewModel<NotificationSynchManagement>
    {
        #region Constantes
        /// <summary>
        /// These strings must equal the property names they are raised for, or bound controls will
        /// not refresh.
        /// </summary>
        public const String SynchDateAndTimePropertyName = "SynchDateAndTime";
        public const String MachineNamePropertyName = "MachineName";

        #endregion //Constantes
        #region Propiedades
        public override string ModuleName { get { return "Gestión de sincronización de notificaciones"; } }
        public Int32 ID
        {
            get { return Model.ID; }
            // Writes straight to Model without setting IsDirty or raising PropertyChanged, so
            // changing only the ID does not count as an edit.
            set
            {
                if (Model.ID == value)
                {
                    return;
                }
                Model.ID = value;
            }
        }

        /// <summary>
        /// The attribute names the validator method below as a string, so that method's name and
        /// this text must stay the same.
        /// </summary>
        [CyretraValidation.LibCustomValidation("SynchDateAndTimeValidating")]
        public DateTime SynchDateAndTime
        {
            get { return Model.SynchDateAndTime; }
            set
            {
                if (Model.SynchDateAndTime != value)
                {
                    Model.SynchDateAndTime = value;
                    IsDirty = true;
                    RaisePropertyChanged(SynchDateAndTimePropertyName);
                }
            }
        }

        public String MachineName
        {
            get { return Model.MachineName; }
            set
            {
                if (Model.MachineName != value)
                {
                    Model.MachineName = value;
                    IsDirty = true;
                    RaisePropertyChanged(MachineNamePropertyName);
                }
            }
        }
        #endregion //Propiedades
        #region Constructores
        /// <summary>
        /// The parameterless constructor starts a new, empty record in insert mode.
        /// </summary>
        public NotificationSynchManagementViewModel()
            : this(new NotificationSynchManagement(), eAccionSR.Insertar)
        {
        }

        public NotificationSynchManagementViewModel(NotificationSynchManagement initModel, eAccionSR initAction)
            : base(initModel, initAction)
        {
            // The date field receives initial focus when the form opens.
            DefaultFocusedPropertyName = SynchDateAndTimePropertyName;
        }

        protected override void InitializeLookAndFeel(NotificationSynchManagement valModel)
        {
            base.InitializeLookAndFeel(valModel);
        }
        #endregion //Constructores Públicos

        /// <summary>
        /// A null model yields null without a query. Otherwise the lookup ignores valModel's own ID
        /// and always asks for ID 1; for example, a model with ID 5 still reloads record 1.
        /// </summary>
        protected override NotificationSynchManagement FindCurrentRecord(NotificationSynchManagement valModel)
        {
            if (valModel == null)
            {
                return null;
            }
            LibGpParams filterParameters = new LibGpParams();
            filterParameters.AddInInteger("ID", 1);
            return BusinessComponent.GetData(eProcessMessageType.SpName, "NotificationSynchManagementGET", filterParameters.Get()).FirstOrDefault();
        }

        protected override ILibBusinessComponentWithSearch<IList<NotificationSynchManagement>, IList<NotificationSynchManagement>> GetBusinessComponent()
        {
            return new LibNotificationSynchManagementNav();
        }

        #region DataValidationMethods

        private ValidationResult SynchDateAndTimeValidating()
        {
            ValidationResult result = ValidationResult.Success;

            // Read and Delete return Success at once, so viewing or removing the record is never
            // blocked by the date rule.
            if (Action == eAccionSR.Read || Action == eAccionSR.Delete)
            {
                return ValidationResult.Success;
            }
            // The limit check is left to LibDefGen with the current Action; when the date is past
            // the limit, the returned error text names the field "Fecha y hora de la
            // sincronización".
            if (LibDefGen.DateIsGreaterThanDateLimitForEnterData(SynchDateAndTime, false, Action))
            {
                result = new ValidationResult(LibDefGen.TooltipMessageDateRestrictionDemoProgram("Fecha y hora de la sincronización"));
            }
            return result;
        }

        #endregion //DataValidationMethods

    }
}
