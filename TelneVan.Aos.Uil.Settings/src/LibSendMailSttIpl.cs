/*
 * The model behind the mail-settings form, reached through ILibView. It reads and writes the one
 * settings record (Consecutivo 1) through a business component that RegistraCliente creates. That
 * component is a remote one from RegisterType when WorkWithRemoting is set, and a local
 * LibSendMailSttNav otherwise. Each call to RegistraCliente replaces _Reglas, and most public
 * methods call it before using _Reglas. Updates run ValidateAll first and, when they succeed,
 * clear LibSendMail's session parameters. The class also selects the current settings after the
 * user agreement is accepted, looks up SMTP settings, sends a test mail, and checks e-mail syntax.
 * The insert, delete, sequential and specialized ILibView members throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using TelneVan.Aos.Base;
using TelneVan.Aos.Ccl.Settings;
using TelneVan.Aos.Ccl.SendMailStt;
using TelneVan.Aos.Catching;
using TelneVan.Aos.UI.Wpf;
using TelneVan.Aos.Brl.Settings;
using TelneVan.Mtu.UI;
using TelneVan.Aos.Cnf;
using TelneVan.Aos.DefGen;
using TelneVan.Aos.UI.WpfControls;
using System.Windows;
using System.Text;
using System.Threading;
using System.Text.RegularExpressions;

namespace TelneVan.Aos.Uil.Settings
{
    public class LibSendMailSttIpl
        :LibMRO, ILibView, IDisposable
    {
       
        #region VARIABLES
        //Partes
        private ILibBusinessComponent<IList<SendMailStt>, IList<SendMailStt>> _Reglas;

        #region PROPIEDAD _ListSendMailStt
        private IList<SendMailStt> _ListSendMailStt;
        public IList<SendMailStt> ListSendMailStt
        {
            get
            {
                return _ListSendMailStt;
            }
            set
            {
                _ListSendMailStt = value;
            }
        }
        #endregion
        #endregion
        #region CONSTRUCTORES
        /// <summary>
        /// Holds one blank record and does not contact the data store.
        /// </summary>
        public LibSendMailSttIpl()
        {
            ListSendMailStt = new List<SendMailStt>();
            ListSendMailStt.Add(new SendMailStt());
        }

        /// <summary>
        /// Loads the record from the store at construction time; FindAndSetObject replaces the
        /// empty list assigned just before it.
        /// </summary>
        public LibSendMailSttIpl(int initConsecutivo)
        {
            ListSendMailStt = new List<SendMailStt>();
            FindAndSetObject();
        }
        #endregion
        #region METODOS DE INPUT
        internal void Clear(SendMailStt refRecord)
        {
            refRecord.Clear();
        }

        /// <summary>
        /// Chooses the business component for every later _Reglas call. The remote result is cast
        /// to the generic business interface, and some methods cast _Reglas further to
        /// ILibSendMailSttPdn.
        /// </summary>
        private void RegistraCliente()
        {
            if (this.WorkWithRemoting)
            {
                _Reglas = (ILibBusinessComponent<IList<Ccl.Settings.SendMailStt>, IList<Ccl.Settings.SendMailStt>>)RegisterType();
            }
            else
            {
                _Reglas = new LibSendMailSttNav();
            }
        }
        #endregion
        #region Interfaz ILibView
        /// <summary>
        /// The cast throws InvalidCastException for any object that is not a SendMailStt.
        /// </summary>
        void ILibView.Clear(object refRecord)
        {
            Clear((SendMailStt)refRecord);
        }

        void IDisposable.Dispose()
        {
        }

        /// <summary>
        /// This ILibView member and the delete, sequential and specialized members below it throw
        /// NotSupportedException; only Clear, UpdateRecord and MessageName are implemented.
        /// </summary>
        bool ILibView.InsertRecord(object refRecord, out string outErrorMsg)
        {
            throw new NotSupportedException();
        }

        string ILibView.MessageName
        {
            get { return "Configuración de envío de correo"; }
        }

        bool ILibView.UpdateRecord(object refRecord, eAccionSR valAction, out string outErrorMsg)
        {
            return UpdateRecord((SendMailStt)refRecord, valAction, out outErrorMsg);
        }

        bool ILibView.DeleteRecord(object refRecord)
        {
            throw new NotSupportedException();
        }

        object ILibView.NextSequential(string valSequentialName)
        {
            throw new NotSupportedException();
        }

        bool ILibView.SpecializedUpdateRecord(object refRecord, string valAction, out string outErrorMsg)
        {
            throw new NotSupportedException();
        }
        #endregion
        #region METODOS WPF
        /// <summary>
        /// When validation fails, the method returns false with the messages in outErrorMessage and
        /// does not contact the store. valAction only affects validation; the record is always
        /// stored as Actualizar, wrapped in a one-element list. LibSendMail.CleanSessionParameters
        /// runs only after a successful store.
        /// </summary>
        internal bool UpdateRecord(SendMailStt refRecord, eAccionSR valAction, out string outErrorMessage)
        {
            bool result = false;
            if (ValidateAll(refRecord, valAction, out outErrorMessage))
            {
                RegistraCliente();
                IList<SendMailStt> ListRecordToStore;
                ListRecordToStore = new List<SendMailStt>();
                ListRecordToStore.Add(refRecord);
                result = _Reglas.DoAction(ListRecordToStore, eAccionSR.Actualizar, null).Success;
                if (result)
                {
                    LibSendMail.CleanSessionParameters();
                }
            }
            return result;
        }

        /// <summary>
        /// Runs the stored procedure SendMailSttGET with Consecutivo fixed at 1 and reports whether
        /// it returned any row.
        /// </summary>
        public bool FindAndSetObject()
        {
            RegistraCliente();
            LibGpParams myGpParams = new LibGpParams();
            myGpParams.AddInInteger("Consecutivo", 1);
            ListSendMailStt = _Reglas.GetData(eProcessMessageType.SpName, "SendMailSttGET", myGpParams.Get());
            return ListSendMailStt.Count > 0;
        }
        /// <summary>
        /// The info is cleared once here, and both checks pass false so their messages add up. Both
        /// checks always run; for example, TimeOut 0 and Retries 0 yield two required-field
        /// messages and false.
        /// </summary>
        public bool ValidateAll(SendMailStt refRecord, eAccionSR valAction, out string outErrorMessage)
        {
            bool success = true;
            ClearValidationInfo();
            success = IsValidTimeOut(valAction, refRecord.TimeOut, false);
            if (!IsValidRetries(valAction, refRecord.Retries, false))
            {
                success = false;
            }
            outErrorMessage = Information.ToString();
            return success;
        }

        /// <summary>
        /// Only zero counts as missing, so a negative value passes. Consultar and Eliminar skip the
        /// check and return true without touching the validation info.
        /// </summary>
        public bool IsValidTimeOut(eAccionSR valAction, int valTimeOut, bool valCleanInfoBeforeStart)
        {
            bool success = true;
            if (valAction == eAccionSR.Consultar || valAction == eAccionSR.Eliminar)
            {
                success = true;
                return success;
            }
            if (valCleanInfoBeforeStart)
            {
                ClearValidationInfo();
            }
            if (valTimeOut == 0)
            {
                BuildValidationInfo(MsgRequiredField("TimeOut"));
                success = false;
            }
            return success;
        }
        public bool IsValidRetries(eAccionSR valAction, int valRetries, bool valCleanInfoBeforeStart)
        {
            bool success = true;
            if (valAction == eAccionSR.Consultar || valAction == eAccionSR.Eliminar)
            {
                success = true;
                return success;
            }
            if (valCleanInfoBeforeStart)
            {
                ClearValidationInfo();
            }
            if (valRetries == 0)
            {
                BuildValidationInfo(MsgRequiredField("Nro de reintentos"));
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Returns true when a record exists and its agreement flag is set. When a record exists
        /// without the flag, the agreement dialog is shown; accepting it sets the flag only on the
        /// in-memory record. When no record exists and the user accepts, a default record is
        /// inserted through ILibSendMailSttPdn and reloaded, and the result of that reload is
        /// returned. In every other case the result is false.
        /// </summary>
        public bool EscogerSendMailSttActual()
        {
            bool result = false;
            if (FindAndSetObject())
            {
                if (ListSendMailStt[0].IsUserAgreementAcceptedAsBool == true)
                {
                    result = true;
                }
                else if (WasAcceptedUserAgreement())
                {
                    ListSendMailStt[0].IsUserAgreementAcceptedAsBool = true;
                    result = true;
                }
            }
            else if (WasAcceptedUserAgreement() && ((ILibSendMailSttPdn)_Reglas).InsertDefaultRecord())
            {
                result = FindAndSetObject();
            }
            return result;
        }
        /// <summary>
        /// Returns whatever the component's GetSMTPSettings returns for the given key.
        /// </summary>
        public XElement DatosDeConfiguracionSMTP(string valsmtp)
        {
            RegistraCliente();
            return ((ILibSendMailSttPdn)_Reglas).GetSMTPSettings(valsmtp);
        }

        public XElement RequestCredentials(string valLogin)
        {
            return new LibMtuRequests().RequestCredentials(valLogin);
        }
        /// <summary>
        /// Sends a test message and returns whether it was sent. The body is built once and used by
        /// all three send paths.
        /// </summary>
        public bool IsValidSettings(string valMetodoEnvio, string valMailFrom, string valSubject, string valhost, int valPort, string valPassword, bool valSSL, int valTimeout, bool valEsCuentaDeConfianza)
        {
            bool isValid = false;
            RegistraCliente();

            StringBuilder vlBody = new StringBuilder();
            vlBody.AppendLine("Saludos,");
            vlBody.AppendLine(" Si usted está leyendo este texto quiere decir que la configuración del envío de correo desde " + LibProduct.GetProgramName(LibDefGen.ProgramInfo.ProgramInitials) + " fue exitosa.");

            // The Outlook path is taken when either the chosen method or the MECANISMOMAIL app
            // setting says outlook; the test mail goes to the current user's own address.
            if (valMetodoEnvio.S1IsEqualToS2("outlook") || LibAppSettings.ReadAppSettingsKey("MECANISMOMAIL").Equals("outlook", StringComparison.CurrentCultureIgnoreCase))
            {
                isValid = new LibSendMail().SendHtmlMailByOutlook(valSubject, new LibSendMail().GetCurrentUserEmailAddress(), vlBody.ToString(), "");
            }
            else
            {
                // The display name and the address both start as valMailFrom. When
                // valEsCuentaDeConfianza is set, they are taken from the current thread principal,
                // which must be a CustomIdentity or the cast throws.
                string vlNombre = valMailFrom;
                string vlEmailFrom = valMailFrom;

                if (valEsCuentaDeConfianza)
                {
                    vlNombre = ((CustomIdentity)Thread.CurrentPrincipal.Identity).Name;
                    vlEmailFrom = ((CustomIdentity)Thread.CurrentPrincipal.Identity).Email;
                }

                // When the password or valMailFrom is empty, credentials are requested for
                // valMailFrom as the login. Their SenderAddress fills the sender address if it is
                // still empty, and the returned XElement goes to the component instead of a login
                // and password.
                if (valPassword.IsNullOrEmpty() || valMailFrom.IsNullOrEmpty())
                {
                    XElement vlCredentials = RequestCredentials(valMailFrom);
                    if (vlEmailFrom.IsNullOrEmpty())
                    {
                        vlEmailFrom = LibXml.GetPropertyString(vlCredentials, "SenderAddress");
                    }
                    isValid = ((ILibSendMailSttPdn)_Reglas).CheckSMTPConfiguration(
                        valNameFrom: vlNombre,
                        valMailFrom: vlEmailFrom,
                        valReplyTo: vlEmailFrom,
                        valSubject: valSubject,
                        valHtmlBody: vlBody.ToString(),
                        valTextBody: "",
                        valNote: "",
                        valAttachmentPathArray: null,
                        valIsHtml: true,
                        valIsNotifitionWithOutput: true,
                        valhost: valhost,
                        valPort: valPort,
                        valCredentials: vlCredentials,
                        valEnableSSL: valSSL,
                        valTimeOut: valTimeout
                        );
                }
                else
                {
                    // Both values were supplied, so valMailFrom is passed as the login together
                    // with valPassword.
                    isValid = ((ILibSendMailSttPdn)_Reglas).CheckSMTPConfiguration(
                        valNameFrom: vlNombre,
                        valMailFrom: vlEmailFrom,
                        valReplyTo: vlEmailFrom,
                        valSubject: valSubject,
                        valHtmlBody: vlBody.ToString(),
                        valTextBody: "",
                        valNote: "",
                        valAttachmentPathArray: null,
                        valIsHtml: true,
                        valIsNotifitionWithOutput: true,
                        valhost: valhost,
                        valPort: valPort,
                        credentials: valMailFrom,
                        valPassword: valPassword,
                        valEnableSSL: valSSL,
                        valTimeOut: valTimeout
                        );
                }
            }
            return isValid;
        }
        public bool IsValidEmailAddress(string valEmailAddress)
        {
            string expresion = @"^[\w!#$%&'*+\-/=?\^_`{|}~]+(\.[\w!#$%&'*+\-/=?\^_`{|}~]+)*" + "@" + @"((([\-\w]+\.)+[a-zA-Z]{2,})|(([0-9]{1,3}\.){3}[0-9]{1,3}))$";
            return Regex.IsMatch(valEmailAddress, expresion);
        }
        /// <summary>
        /// Shows the agreement dialog modally and, after it closes, returns its _Acepto flag;
        /// RegistraCliente also refreshes _Reglas here.
        /// </summary>
        private bool WasAcceptedUserAgreement()
        {
            RegistraCliente();
            LibFrmContratoDeUsoInput vlFrmNew = new LibFrmContratoDeUsoInput();
            vlFrmNew.InitLookAndFeelAndSetValues();
            vlFrmNew.ShowDialog();
            return vlFrmNew._Acepto;
        }
        #endregion
    }
}
