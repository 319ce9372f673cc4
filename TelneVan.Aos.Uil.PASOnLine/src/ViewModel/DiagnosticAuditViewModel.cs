/*
 * Edits one history line of a diagnostic: when it ran, the initial and final status, and the
 * operator. The operator is held twice, as the name text in FirstAndLastNameGUser and as a
 * FkGUserViewModel connection. Their setters keep the two in step, so clearing either one clears
 * the other. The connection is filled either by ChooseFirstAndLastNameGUserCommand, which opens a
 * user search through Master, or by ReloadRelatedConnections, which looks the stored name up
 * again. Both need Master to be set first. The execution date is checked by a custom validator
 * that is skipped for delete and print actions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.UI.Mvvm.Helpers;
using TelneVan.Aos.Base;
using TelneVan.Aos.Catching;
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.Base.Report;
using TelneVan.Aos.Brl.PASOnLine.Reports;
using TelneVan.Aos.UI.Mvvm.Validation;
using TelneVan.Aos.Ccl.PASOnLine;
using TelneVan.Aos.DefGen;
using System.Security;
using TelneVan.Aos.Brl.PASOnLine;

namespace TelneVan.Aos.Uil.PASOnLine.ViewModel
{
    public class DiagnosticAuditViewModel : LibInputDetailViewModel<DiagnosticAudit>
    {
        #region Constantes

        public const string DateAndTimeOfExecutionPropertyName = "DateAndTimeOfExecution";
        public const string InitialStatePropertyName = "InitialState";
        public const string FinalStatePropertyName = "FinalState";
        public const string FirstAndLastNameGUserPropertyName = "FirstAndLastNameGUser";
        #endregion

        #region Propiedades

        public override string ModuleName
        {
            get
            {
                return "Historial";
            }
        }
        public string IDDiagnostic
        {
            get { return Model.IDDiagnostic; }
            set
            {
                if (Model.IDDiagnostic != value)
                {
                    Model.IDDiagnostic = value;
                }
            }
        }

        public int Consecutivo
        {
            get { return Model.Consecutivo; }
            set
            {
                if (Model.Consecutivo != value)
                {
                    Model.Consecutivo = value;
                }
            }
        }

        /// <summary>
        /// The custom validation attribute names DateAndTimeOfExecutionValidating, which checks the
        /// date against the entry date limit.
        /// </summary>
        [LibCustomValidation("DateAndTimeOfExecutionValidating")]
        [LibGridColum("Fecha", eGridColumType.Date)]
        public DateTime DateAndTimeOfExecution
        {
            get { return Model.DateAndTimeOfExecution; }
            set
            {
                if (Model.DateAndTimeOfExecution != value)
                {
                    Model.DateAndTimeOfExecution = value;
                    IsDirty = true;
                    RaisePropertyChanged(DateAndTimeOfExecutionPropertyName);
                }
            }
        }

        /// <summary>
        /// The view model exposes the enum form of the model's state. The grid shows the enum
        /// description, while printing reads the InitialStateStr member instead.
        /// </summary>
        [LibGridColum("Estado Inicial", eGridColumType.EnumDescription, PrintingMemberPath = "InitialStateStr")]
        public eDiagnosticStatus InitialState
        {
            get { return Model.InitialStateAsEnum; }
            set
            {
                if (Model.InitialStateAsEnum != value)
                {
                    Model.InitialStateAsEnum = value;
                    IsDirty = true;
                    RaisePropertyChanged(InitialStatePropertyName);
                }
            }
        }

        [LibGridColum("Estado Final", eGridColumType.EnumDescription, PrintingMemberPath = "FinalStateStr")]
        public eDiagnosticStatus FinalState
        {
            get { return Model.FinalStateAsEnum; }
            set
            {
                if (Model.FinalStateAsEnum != value)
                {
                    Model.FinalStateAsEnum = value;
                    IsDirty = true;
                    RaisePropertyChanged(FinalStatePropertyName);
                }
            }
        }

        #region Propiedades de las entidades que conforman la relacón 
        /// <summary>
        /// Backing field for ConexionFirstAndLastNameGUser. It starts null until a user is chosen
        /// or reloaded.
        /// </summary>
        FkGUserViewModel _ConexionFirstAndLastNameGUser = null;
        public string UserNameGUser
        {
            get { return Model.UserNameGUser; }
            set
            {
                if (Model.UserNameGUser != value)
                {
                    // The login is stored without marking the record dirty. The choose command
                    // sets it on Model directly.
                    Model.UserNameGUser = value;
                }
            }
        }
        [LibRequired(ErrorMessage = "El campo Operador es requerido.")]
        [LibGridColum("Operador", eGridColumType.Search, ConnectionDisplayMemberPath = nameof(FkGUserViewModel.FirstAndLastName), ConnectionModelPropertyName = FirstAndLastNameGUserPropertyName, ConnectionSearchCommandName = nameof(ChooseFirstAndLastNameGUserCommand), MaxWidth = 120d)]
        public string FirstAndLastNameGUser
        {
            get { return Model.FirstAndLastNameGUser; }
            set
            {
                if (Model.FirstAndLastNameGUser != value)
                {
                    Model.FirstAndLastNameGUser = value;
                    IsDirty = true;
                    RaisePropertyChanged(FirstAndLastNameGUserPropertyName);
                    // Clearing the name also drops the connection. For example, setting "" stores
                    // "" and nulls the connection. The connection setter then assigns "" back,
                    // which matches and stops.
                    if (LibString.IsNullOrEmpty(FirstAndLastNameGUser, true))
                        this.ConexionFirstAndLastNameGUser = null;
                }
            }
        }
        /// <summary>
        /// The array is rebuilt from LibEnumHelper on each read and supplies the status choices.
        /// </summary>
        public eDiagnosticStatus[] ArrayDiagnosticStatus { get { return LibEnumHelper<eDiagnosticStatus>.GetValuesInArray(); } }

        public DiagnosticViewModel Master { get; set; }

        public FkGUserViewModel ConexionFirstAndLastNameGUser
        {
            get { return _ConexionFirstAndLastNameGUser; }
            set
            {
            if (_ConexionFirstAndLastNameGUser != value)
            {
                _ConexionFirstAndLastNameGUser = value;
                RaisePropertyChanged(FirstAndLastNameGUserPropertyName);
            }
                // This runs even when the value did not change. Any null connection forces the
                // operator name to empty, and the name setter's equality check ends the round
                // trip.
                if (_ConexionFirstAndLastNameGUser == null)
                    FirstAndLastNameGUser = string.Empty;
            }
        }

        public RelayCommand<string> ChooseFirstAndLastNameGUserCommand { get; private set; }
        #endregion //Propiedades de las entidades que conforman la relacón 

        #endregion //Propiedades

        #region Constructores
        /// <summary>
        /// This constructor leaves Master null. It must be set before reloading connections or
        /// choosing a user, since both call methods on Master.
        /// </summary>
        public DiagnosticAuditViewModel()
            : base(new DiagnosticAudit(), eAccionSR.Insertar)
        {
        }

      /// <summary>
      /// Constructor para la edición/detalles/borrado
      /// </summary>
      /// <param name="initModel"></param>
        public DiagnosticAuditViewModel(DiagnosticViewModel initMaster, DiagnosticAudit initModel, eAccionSR initAction)
        : base(initModel, initAction)
        {
            this.Master = initMaster;
        }
        #endregion //Constructores

        #region Metodos Generados

        protected override void InitializeLookAndFeel(DiagnosticAudit valModel)
        {
            base.InitializeLookAndFeel(valModel);
        }

        protected override ILibBusinessDetailComponent<IList<DiagnosticAudit>, IList<DiagnosticAudit>> GetBusinessComponent()
        {
            return new LibDiagnosticAuditNav();
        }
        #endregion //Metodos Generados

        #region Metodos personalizados


        protected override void InitializeCommands()
        {
            base.InitializeCommands();
            this.ChooseFirstAndLastNameGUserCommand = new RelayCommand<string>(ExecuteChooseFirstAndLastNameGUserCommand);
        }

        protected override void ReloadRelatedConnections()
        {
            base.ReloadRelatedConnections();
            // The connection is rebuilt by looking up a "Usuario" record whose FirstAndLastName
            // equals the stored name. If the lookup gives null, the connection setter blanks the
            // name.
            ConexionFirstAndLastNameGUser = Master.FirstConnectionRecordOrDefault<FkGUserViewModel>("Usuario",
              LibSearchCriteria.CreateCriteria("FirstAndLastName", this.FirstAndLastNameGUser));
        }
        /// <summary> 
        /// Elige un usuario de acuerdo al criterio actual de la búsqueda
        /// </summary>
        private void ExecuteChooseFirstAndLastNameGUserCommand(string valFirstAndLastName)
        {
            try
            {
                // A null search text is turned into an empty string before the criteria are built
                // from it.
                if (valFirstAndLastName == null)
                {
                    valFirstAndLastName = string.Empty;
                }
                LibSearchCriteria mSearchCriteria =
                    LibSearchCriteria.CreateCriteriaFromText("FirstAndLastName", valFirstAndLastName);
                LibSearchCriteria mSearchCriteriaForDisplayDialog = null;
                ConexionFirstAndLastNameGUser = Master.ChooseRecord<FkGUserViewModel>("Usuario", mSearchCriteria, mSearchCriteriaForDisplayDialog, String.Empty);
                if (ConexionFirstAndLastNameGUser != null)
                {
                    // The login goes straight into Model, while the display name goes through its
                    // property so the record is marked dirty and bindings refresh.
                    Model.UserNameGUser = ConexionFirstAndLastNameGUser.UserName;
                    FirstAndLastNameGUser = ConexionFirstAndLastNameGUser.FirstAndLastName;
                }
                else
                {
                    // When no user is chosen, both the login and the name are cleared.
                    Model.UserNameGUser = string.Empty;
                    FirstAndLastNameGUser = string.Empty;
                }

            }
            catch (AccessViolationException)
            {
                throw;
            }
            catch (Exception exception)
            {
                LibMessages.RaiseError.ShowError(exception, ModuleName);
            }
        }

        #endregion //Metodos personalizados

        #region Validaciones
        private ValidationResult DateAndTimeOfExecutionValidating()
        {
            ValidationResult mResult = ValidationResult.Success;

            // Delete and print actions skip the date check and always pass.
            if (Action == eAccionSR.Borrar || Action == eAccionSR.ImprimirDoc)
                return ValidationResult.Success;

            // When the date is beyond the allowed entry limit, the result carries the restriction
            // tooltip text for the "Fecha" field.
            if (LibDefGen.DateIsGreaterThanDateLimitForEnterData(DateAndTimeOfExecution, false, Action))
            {
                mResult = new ValidationResult(LibDefGen.TooltipMessageDateRestrictionDemoProgram("Fecha"));
            }

            return mResult;
        }
        #endregion //Validaciones
    }
}
