/*
 * Edits one contact information record for the signed-in user. UserName comes from the current
 * thread's login, and IDFiscal is pre-filled from the parameters component. After an IDFiscal
 * value is present, the IDFiscal field is locked. Name, phone, email and IDFiscal are written
 * straight into Model, mark the record dirty and raise change notifications. The required and
 * format attributes on these properties drive validation. CreateRecord adds a confirmation message
 * on success and decides which failures still count as done. In the student edition, OnClosing
 * reads the DialogResult that CreateRecord sets.
 */
using System;
using System.Collections.Generic;
using System.Threading;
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
using TelneVan.Aos.Brl.Settings;
using TelneVan.Aos.Ccl.Settings;
using System.Security;
using TelneVan.Aos.Brl.PASOnLine;

namespace TelneVan.Aos.Uil.PASOnLine.ViewModel
{
    public class ContactInformationViewModel : LibInputViewModel<ContactInformation>
    {
        #region Constantes
        public const string FirstAndLastNamePropertyName = "FirstAndLastName";
        public const string PhonePropertyName = "Phone";
        public const string EmailPropertyName = "Email";
        public const string IDFiscalPropertyName = "IDFiscal";
        #endregion

        public override string ModuleName
        {
            get
            {
                return "Información de contacto";
            }
        }

        /// <summary>
        /// Unlike the other properties, this setter neither sets IsDirty nor raises a change
        /// notification, so filling it during initialization leaves the dirty state as it was.
        /// </summary>
        public string UserName
        {
            get { return Model.UserName; }
            set
            {
                if (Model.UserName != value)
                {
                    Model.UserName = value;
                }
            }
        }
        #region Propiedades

        [LibRequired(ErrorMessage = "El campo  Nombre es requerido.")]
        public string FirstAndLastName
        {
            get { return Model.FirstAndLastName; }
            // Assigning the value already stored does nothing. Any other value is written to
            // Model, flags the record dirty and notifies bindings under the constant property
            // name.
            set
            {
                if (Model.FirstAndLastName != value)
                {
                    Model.FirstAndLastName = value;
                    IsDirty = true;
                    RaisePropertyChanged(FirstAndLastNamePropertyName);
                }
            }
        }

        [LibGridColum("Teléfonos")]
        [LibRequired(ErrorMessage = "El campo Teléfonos es requerido.")]
        public string Phone
        {
            get { return Model.Phone; }
            set
            {
                if (Model.Phone != value)
                {
                    Model.Phone = value;
                    IsDirty = true;
                    RaisePropertyChanged(PhonePropertyName);
                }
            }
        }
        /// <summary>
        /// For example, "user.name@mail-host.com" fits the pattern as "user", ".name", "@", "mail",
        /// "-host", ".com". Text with no "@" or no dot after it does not fit.
        /// </summary>
        [LibRequired(ErrorMessage = "El campo Mail es requerido.")]
        [LibRegularExpression(@"\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*", ErrorMessage = "En campo Email no cumple con el formato")]
        public string Email
        {
            get { return Model.Email; }
            set
            {
                if (Model.Email != value)
                {
                    Model.Email = value;
                    IsDirty = true;
                    RaisePropertyChanged(EmailPropertyName);
                }
            }
        }
        [LibRequired(ErrorMessage = "El campo de identificación   es requerido.")]
        public string IDFiscal
        {
            get { return Model.IDFiscal; }
            set
            {
                if (Model.IDFiscal != value)
                {
                    Model.IDFiscal = value;
                    IsDirty = true;
                    RaisePropertyChanged(IDFiscalPropertyName);
                }
            }
        }
        public string PromptIDFiscal
        {
            get
            {
                return clsLocalizacion.PromptIDFiscal;
            }
        }

        /// <summary>
        /// The field is editable only while the view is enabled and IDFiscal has no value. Once
        /// SetIdFiscal loads an identifier, the field stays read-only.
        /// </summary>
        public bool IsEnabledIDFiscal
        {
            get { return IsEnabled && LibString.IsNullOrEmpty(IDFiscal, true); }
        }
        public bool IsStudentEdition
        {
            get
            {
                return LibDefGen.IsStudentEdition(); 
            }
        }
        #endregion //Propiedades
        #region Constructores

            public ContactInformationViewModel()
            : this(new ContactInformation(), eAccionSR.Insertar)
        {
            DefaultFocusedPropertyName = IDFiscalPropertyName;
        }
            /// <summary>
            /// Constructor para la edición/detalles/borrado
            /// </summary>
            /// <param name="initModel"></param>
        public ContactInformationViewModel(ContactInformation initModel, eAccionSR initAction)
            : base(initModel, initAction)
        {
            // Input focus starts on IDFiscal when the form opens.
            DefaultFocusedPropertyName = IDFiscalPropertyName;
        }
        #endregion //Constructores

        #region Metodos Generados

        protected override void InitializeLookAndFeel(ContactInformation valModel)
        {
            base.InitializeLookAndFeel(valModel);
            // The base look-and-feel setup runs first. The login is then copied into UserName, the
            // last-modified region is hidden, and IDFiscal is loaded last.
            InitializeContactInformation();
            this.IsVisibleLastModifiedRegion = false;
            SetIdFiscal();
        }

        /// <summary>
        /// No lookup is done: the record passed in is treated as the current one, and null gives
        /// null.
        /// </summary>
        protected override ContactInformation FindCurrentRecord(ContactInformation valModel)
        {
            if (valModel == null)
            {
                return null;
            }
            else
            {
                return valModel;
            }
        }

        protected override ILibBusinessComponentWithSearch<IList<ContactInformation>, IList<ContactInformation>> GetBusinessComponent()
        {
            return new LibContactInformationNav();
        }

        #endregion //Metodos Generados

        #region Metodos Preparados

        private void InitializeContactInformation()
        {
            // This expects the thread's principal to carry a CustomIdentity. Any other identity
            // type makes the cast throw.
            UserName = ((CustomIdentity)Thread.CurrentPrincipal.Identity).Login;
        }

        protected override bool CreateRecord()
        {
            bool mResult = false;
            IContactInformationPdn contactInformationPdn;
            string mMessage;
            try
            {
                contactInformationPdn = new LibContactInformationNav();
                // Saving is done by the base CreateRecord. Only when it reports success does the
                // form close after the action and show the support message.
                mResult = base.CreateRecord();
                if (mResult)
                {
                    CloseOnActionComplete = true;
                    mMessage = "Ahora usted podrá solicitar soporte desde el Menú G";
                    LibMessages.MessageBox.Information(this, mMessage, "PAS en línea");
                }
            }
            catch (AccessViolationException)
            {
                throw;
            }
            catch (Exception exception)
            {
                LibMessages.MessageBox.Alert(this, "Lo sentimos, no se logró registrar la información de contacto", ModuleName);
                // Every failure other than an access violation shows the alert. A concurrency or
                // security exception also counts as a success: DialogResult and the result become
                // true and a close is requested, and that DialogResult then lets OnClosing pass.
                if (exception is CyretraConcurrencyException || exception is SecurityException)
                {
                    DialogResult = true;
                    mResult = true;
                    this.RaiseRequestCloseEvent();
                }
            }
            return mResult;
        }

        private void SetIdFiscal()
        {
            try
            {
                // IDFiscal is loaded from the parameters component only outside the student
                // edition. Any failure other than an access violation leaves the current value
                // unchanged.
                if (!IsStudentEdition)
                {
                    IParametersLibPdn parametersLibPdn = new LibParametersLibNav();
                    IDFiscal = parametersLibPdn.GetIdFiscal();
                }
            }
            catch (AccessViolationException)
            {
                throw;
            }
            catch (Exception)
            { }
        }



        #endregion //Metodos Preparados


        public override bool OnClosing()
        {
            // This returns true only in the student edition while DialogResult is still false.
            // That holds until CreateRecord sets DialogResult to true after a concurrency or
            // security exception.
            if (IsStudentEdition && !DialogResult)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public override void OnClosed()
        {
        }
    }
}
