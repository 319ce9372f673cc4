/*
 * Loads the mail-sending settings from the business layer as XML and sends mail either through
 * Outlook or over SMTP with retries. The constructor parses the settings into instance properties,
 * and SendMail uses them to pick the channel, the sender identity and the credentials. For SMTP,
 * credentials that worked are cached as XML in a static property shared by every instance in the
 * process, and Choose hands them back encrypted. The caller can pass that encrypted value into a
 * later SendMail, where it is decrypted and reused. Every send goes through a business component
 * that is created fresh for each use.
 */
using System;
using System.Net.Mail;
using System.Xml;
using TelneVan.Aos.Base;
using TelneVan.Aos.Ccl.Settings;
using TelneVan.Aos.Ccl.SendMailStt;
using TelneVan.Aos.Cnf;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.UI.Wpf;
using TelneVan.Mtu;
using TelneVan.Aos.Catching;
using System.Xml.Linq;
using System.Threading;
using TelneVan.Mtu.UI;
using TelneVan.Aos.Brl.Settings;

namespace TelneVan.Aos.Uil.Settings
{
    /// <summary>
    /// Settings are read once, in the constructor, and every property has a plain setter, so a
    /// caller may override any value before calling SendMail or IsReadyToUse.
    /// </summary>
    public class LibSendMail
    {
        string Title
        {
            get
            {
                return @"Configuración para el envío de correo";
            }
        }

        #region variables

        bool _IsUserAgreementAccepted;
        string _DeliveryMethod;
        string _Host;
        int _Port;
        bool _UseSSL;
        string _Usuario;
        string _Clave;
        bool _ReceiveCopy;
        int _TimeOut;
        int _Intentos;
        string _SenderSource;
        /// <summary>
        /// Business component that reads the settings and sends the mail. RegistraCliente replaces
        /// it before each use, and callers cast it to ILibSendMailSttPdn.
        /// </summary>
        ILibBusinessComponent<System.Collections.Generic.IList<SendMailStt>, System.Collections.Generic.IList<SendMailStt>> _Reglas;
        /// <summary>
        /// Set by InitPropiedades to true whenever a stored password was read, and passed unchanged
        /// to every SMTP send. Credenciales does not update it.
        /// </summary>
        bool _DecryptPassword;

        #endregion variables

        #region Propiedades

        public bool IsUserAgreementAccepted
        {
            get { return _IsUserAgreementAccepted; }
            set { _IsUserAgreementAccepted = value; }
        }

        public string DeliveryMethod
        {
            get { return _DeliveryMethod; }
            set { _DeliveryMethod = value; }
        }

        public string Host
        {
            get { return _Host; }
            set { _Host = value; }
        }

        public int Port
        {
            get { return _Port; }
            set { _Port = value; }
        }

        public bool UseSSL
        {
            get { return _UseSSL; }
            set { _UseSSL = value; }
        }

        public string Usuario
        {
            get { return _Usuario; }
            set { _Usuario = value; }
        }

        public string Clave
        {
            get { return _Clave; }
            set { _Clave = value; }
        }

        public bool ReceiveCopy
        {
            get { return _ReceiveCopy; }
            set { _ReceiveCopy = value; }
        }

        public int TimeOut
        {
            get { return _TimeOut; }
            set { _TimeOut = value; }
        }

        public int Intentos
        {
            get { return _Intentos; }
            set { _Intentos = value; }
        }

        public string SenderSource
        {
            get { return _SenderSource; }
            set { _SenderSource = value; }
        }
        public bool DecryptPassword {
            get { return _DecryptPassword; }
            set { _DecryptPassword = value; } 
        }
        
        #endregion Propiedades

        #region Constantes
        /// <summary>
        /// SenderSource from the settings is compared against these descriptions, so the stored
        /// text must match one of them exactly for a sender mode to be chosen.
        /// </summary>
        string CorreoUnicoDescripcion()
        {
            return "Correo único";
        }
        string CorreoFichaDeLaCompaniaDescripcion()
        {
            return "Correo en la ficha de la compañía";
        }
        string CorreoFichaUsuarioDescripcion()
        {
            return "Correo en la ficha del usuario";
        }
        string CorreoCuentaDeConfianzaDescripcion()
        {
            return "Cuenta de confianza";
        }
        
        #endregion Constantes

        #region variables Estaticas
        /// <summary>
        /// Static, so one credential cache is shared by all instances. It holds plain XML
        /// (GpData/GpResult/SenderAddress/SenderPtp) or an empty string, and only Choose returns it
        /// encrypted.
        /// </summary>
        static string SessionParameters { get; set; }
        #endregion

        /// <summary>
        /// Parsing errors are reported inside InitPropiedades rather than thrown, so construction
        /// only fails on an access violation. After a failed load the properties keep their
        /// defaults.
        /// </summary>
        public LibSendMail()
        {
            InitPropiedades();
        }
        #region Metodos Publicos

        /// <summary>
        /// Returns true only when a message was handed off successfully. Every false result ends
        /// with an error notification, so the configuration alert and the error can both be shown
        /// for one call. valSessionParameters is expected in the encrypted form that Choose
        /// produces.
        /// </summary>
        public bool SendMail(string valTo, string valSubject, string valHtmlBody, string valCC, string valAttachmentFilesList, bool valIsHighImportance, bool valIsNotificationOnSuccess, string valMailCurrentCompany, string valSessionParameters)
        {
            bool vlResult = false;
            string vlMessageAlert = string.Empty;
            string vlMessageError = "El envío del correo ha fallado.";
            vlMessageAlert = MessageErrorForArchitecture();

            if (IsUserAgreementAccepted)
            {
                // Outlook is used if either the stored DeliveryMethod or the MECANISMOMAIL
                // application setting says so, with the setting compared case-insensitively.
                // Either one on its own overrides an SMTP configuration.
                if (LibString.S1IsEqualToS2(DeliveryMethod, "outlook") || LibAppSettings.ReadAppSettingsKey("MECANISMOMAIL").Equals("outlook", StringComparison.CurrentCultureIgnoreCase))
                {
                    try
                    {
                        vlResult = SendHtmlMailByOutlook(valSubject, valTo, valHtmlBody, valAttachmentFilesList);
                    }
                    catch (System.Runtime.InteropServices.COMException)
                    {
                        // A COM failure is taken to mean that Outlook is missing or cannot run
                        // this, and that reason is added to the final error text.
                        vlMessageError = vlMessageError + Environment.NewLine + "Outlook no se encuentra instalado o la versión instalada no puede ejecutar este proceso.";
                    }
                }
                else if (LibString.S1IsEqualToS2(DeliveryMethod, "smtp"))
                {
                    // Without a host or a positive port no SMTP attempt is made, and the user sees
                    // the setup alert followed by the generic error.
                    if (LibString.IsNullOrEmpty(Host, true) || Port <= 0)
                    { 
                        LibNotifier.Alert(null, vlMessageAlert, "Enviar Correo"); }
                    else
                    {
                        // Seeds the static cache with the caller's decrypted credentials, or an
                        // empty string, so that RequestCredentials can reuse them instead of
                        // prompting.
                        SessionParameters = GetSessionParametersKrpt(valSessionParameters, true);
                        // An SmtpException thrown after the last retry is not caught here and
                        // reaches the caller of SendMail.
                        vlResult = EnviarCorreoSmtp(valTo, valSubject, valHtmlBody, valCC, valAttachmentFilesList, valIsHighImportance, valIsNotificationOnSuccess, valMailCurrentCompany);
                        if (vlResult)
                        {
                            // The credentials that just worked, which may have come from a prompt,
                            // replace the cache. A failure clears it, so the next attempt asks
                            // again.
                            ChangeCurrentSessionParameters(Usuario,Clave);
                        }
                        else
                        {
                            SessionParameters = string.Empty;
                        }
                        
                    }

                }

            }
            else
            {
                LibNotifier.Alert(null, vlMessageAlert, "Enviar Correo");
            }
            // This also covers a DeliveryMethod that is neither outlook nor smtp, which leaves the
            // result false.
            if (!vlResult)
            {
                LibNotifier.Error(null, vlMessageError, "Envío de Correo");
            }
            return vlResult;
        }

        /// <summary>
        /// Splits the ';'-separated attachment list, passing null when there is none, and delegates
        /// to a newly created business component. Failures from that component are not caught here.
        /// </summary>
        public bool SendHtmlMail(string valSenderName, string valMailFrom, string valTo, string valSubject, string valHtmlBody, string valCC, string valBcc, string valAttachmentFiles, bool valIsHighImportance, bool valIsNotificationOnSuccess, string valhost, int valPort, string valUserName, string valPassword, bool valSSL, int valTimeout, bool valDecryptPassword)
        {
            bool vlResult = false;

            RegistraCliente();
            string[] vlAttachmentFiles = null;

            if (valAttachmentFiles != null)
                vlAttachmentFiles = LibString.Split(valAttachmentFiles, ";");
           
            vlResult = ((ILibSendMailSttPdn)_Reglas).SendHtmlMail(valSenderName, valMailFrom, valTo, valSubject, valHtmlBody, valCC, valBcc, vlAttachmentFiles, valIsHighImportance, valIsNotificationOnSuccess, valhost, valPort, valUserName, valPassword, valSSL, valTimeout, valDecryptPassword);
            return vlResult;
        }

        /// <summary>
        /// Same delegation as SendHtmlMail, without attachments. The valHtmlBody argument is passed
        /// on as the message body.
        /// </summary>
        public bool SendPlainTextMail(string valSenderName, string valMailFrom, string valTo, string valSubject, string valHtmlBody, string valCC, string valBcc, bool valIsHighImportance, bool valIsNotificationOnSuccess, string valhost, int valPort, string valUserName, string valPassword, bool valSSL, int valTimeout, bool valDecryptPassword)
        {
            bool vlResult = false;

            RegistraCliente();

            vlResult = ((ILibSendMailSttPdn)_Reglas).SendPlainTextMail( valSenderName,  valMailFrom,  valTo,  valSubject,  valHtmlBody,  valCC,  valBcc,  valIsHighImportance,  valIsNotificationOnSuccess,  valhost,  valPort,  valUserName,  valPassword,  valSSL,  valTimeout,  valDecryptPassword);
            return vlResult;
        }
        #endregion Metodos Publicos

        /// <summary>
        /// Creates a new business component each time, so no state from earlier sends is kept in
        /// _Reglas.
        /// </summary>
        private void RegistraCliente()
        {
            _Reglas = new LibSendMailSttNav();
        }
    
    

        #region Metodos Envio

        /// <summary>
        /// Chooses the display name, the From address and the login for the credential prompt from
        /// SenderSource. A SenderSource that matches none of the four descriptions returns false
        /// without sending. In every branch credentials are requested when Clave is empty, and that
        /// is checked before the call.
        /// </summary>
        private bool EnviarCorreoSmtp(string valTo, string valSubject, string valHtmlBody, string valCC, string valAttachmentFilesList, bool valIsHighImportance, bool valIsNotificationOnSuccess, string valMailCurrentCompany)
        {
            bool vlResult = false;

            if (LibString.S1IsEqualToS2(SenderSource, CorreoUnicoDescripcion()))
            {
                // Single-account mode: the configured SenderAddress serves as display name, From
                // address and login.
                vlResult = SendMailSmtp(Usuario,Usuario,  valTo, valSubject, valHtmlBody, valCC, valAttachmentFilesList, valIsHighImportance, valIsNotificationOnSuccess, Usuario,LibString.IsNullOrEmpty(Clave));
            }
            else if (LibString.S1IsEqualToS2(SenderSource, CorreoFichaDeLaCompaniaDescripcion()))
            {
                string vlSenderMailFrom = valMailCurrentCompany;
                // Company-card mode: the company address passed in by the caller is the name, the
                // From address and the login for the prompt.
                vlResult = SendMailSmtp(vlSenderMailFrom, vlSenderMailFrom, valTo, valSubject, valHtmlBody, valCC, valAttachmentFilesList, valIsHighImportance, valIsNotificationOnSuccess, vlSenderMailFrom,LibString.IsNullOrEmpty(Clave));
            }
            else if (LibString.S1IsEqualToS2(SenderSource, CorreoFichaUsuarioDescripcion()))
            {
                // User-card mode: the From address and the login are both the signed-in user's
                // email. The display name falls back to that email when the user has no name.
                vlResult = SendMailSmtp(GetSenderName(GetCurrentUserName()), GetCurrentUserEmailAddress(), valTo, valSubject, valHtmlBody, valCC, valAttachmentFilesList, valIsHighImportance, valIsNotificationOnSuccess, GetCurrentUserEmailAddress(), LibString.IsNullOrEmpty(Clave));
            }
            else if (LibString.S1IsEqualToS2(SenderSource, CorreoCuentaDeConfianzaDescripcion()))
            {
                // Trusted-account mode: the message appears to come from the signed-in user, but
                // credentials are requested for the configured SenderAddress.
                vlResult = SendMailSmtp(GetSenderName(GetCurrentUserName()), GetCurrentUserEmailAddress(), valTo, valSubject, valHtmlBody, valCC, valAttachmentFilesList, valIsHighImportance, valIsNotificationOnSuccess, Usuario,LibString.IsNullOrEmpty(Clave));
            }
            return vlResult;
        }

        /// <summary>
        /// Sends through the configured SMTP server, retrying up to Intentos times. It returns
        /// false without any attempt when a credential or sender value is still empty.
        /// </summary>
        private bool SendMailSmtp(string valSender, string valMailFrom, string valTo, string valSubject, string valHtmlBody, string valCC, string valAttachmentFilesList, bool valIsHighImportance, bool valIsNotificationOnSuccess,string valUsuario, bool valPideCredenciales)
        {
            bool vlResult =false;
            string vlBcc = string.Empty;
            // Credenciales overwrites Usuario and Clave, with values taken from the cache when it
            // holds any, or else from the credential request.
            if (valPideCredenciales)
            {
            Credenciales(RequestCredentials(valUsuario));
            }
            // The copy to the sender goes as Bcc to the From address, not to the login account.
            if (ReceiveCopy)
            {
                vlBcc = valMailFrom;
            }

            // Checked after the credential step, so cancelled or empty credentials end here with
            // false and no send attempt.
            if (!LibString.IsNullOrEmpty(Usuario) && !LibString.IsNullOrEmpty(Clave) && !LibString.IsNullOrEmpty(valSender) && (!LibString.IsNullOrEmpty(valMailFrom)))
            {
                int vlCount = 0;
                bool vlWhile = true;

                // The counter is checked after each attempt. For example, with Intentos = 3 two
                // false results lead to a third attempt, and a third SmtpException is rethrown.
                // With Intentos at 0 or 1 there is exactly one attempt.
                do
                {
                    try
                    {
                        vlCount++;
                        vlResult = SendHtmlMail(valSender, valMailFrom, valTo, valSubject, valHtmlBody, valCC, vlBcc, valAttachmentFilesList, valIsHighImportance, valIsNotificationOnSuccess, Host, Port, Usuario, Clave, UseSSL, TimeOut, DecryptPassword);

                        if (vlResult)
                        {
                            vlWhile = false;
                        }
                        else
                        {
                            vlWhile = vlCount < Intentos;
                        }
                    }
                    catch (SmtpException)
                    {
                        // Earlier SmtpExceptions are swallowed and leave the loop flag true, so
                        // the loop tries again. Exceptions of any other type leave the loop at
                        // once.
                        if (vlCount >= Intentos)
                        {
                            vlWhile = false;
                            throw;
                        }
                    }
                } while (vlWhile);
            }
            return vlResult;
        }

        #endregion Metodos Envio


        #region Metodos Internos

        /// <summary>
        /// Reads the settings XML from the business component and copies each element that is
        /// present into its property. Missing elements keep their previous value.
        /// </summary>
        private void InitPropiedades()
        {
            try
            {
                string vlSendMailStt = GetSendMailStt();

                XmlDocument xDoc = new XmlDocument();
                xDoc.LoadXml(vlSendMailStt);

                // Only GpResult children of the root element are read. If there are several, later
                // ones overwrite values set by earlier ones.
                XmlNodeList xNodeList = xDoc.DocumentElement.SelectNodes("GpResult");
                foreach (XmlNode xNode in xNodeList)
                {

                    if (!ReferenceEquals(xNode.SelectSingleNode("IsUserAgreementAccepted"), null))
                    {
                        IsUserAgreementAccepted = LibConvert.SNToBool(xNode.SelectSingleNode("IsUserAgreementAccepted").InnerText);
                    }
                    if (!ReferenceEquals(xNode.SelectSingleNode("DeliveryMethod"), null))
                    {
                        DeliveryMethod = xNode.SelectSingleNode("DeliveryMethod").InnerText;
                    }
                    if (!ReferenceEquals(xNode.SelectSingleNode("Host"), null))
                    {
                        Host = xNode.SelectSingleNode("Host").InnerText;
                    }
                    if (!ReferenceEquals(xNode.SelectSingleNode("Port"), null))
                    {
                        // LibConvert converts the text of Port, TimeOut and Retries, so what a
                        // non-numeric value yields depends on that library.
                        Port = LibConvert.ToInt(xNode.SelectSingleNode("Port").InnerText);
                    }
                    if (!ReferenceEquals(xNode.SelectSingleNode("UseSSLTLS"), null))
                    {
                        UseSSL = LibConvert.SNToBool(xNode.SelectSingleNode("UseSSLTLS").InnerText);
                    }
                    if (!ReferenceEquals(xNode.SelectSingleNode("SenderSource"), null))
                    {
                        SenderSource = xNode.SelectSingleNode("SenderSource").InnerText;
                    }

                    if (!ReferenceEquals(xNode.SelectSingleNode("SenderAddress"), null))
                    {
                        // SenderAddress is both the SMTP login and, in single-account mode, the
                        // sender address.
                        Usuario = xNode.SelectSingleNode("SenderAddress").InnerText;
                    }

                    if (!ReferenceEquals(xNode.SelectSingleNode("SenderPtp"), null))
                    {
                        Clave = xNode.SelectSingleNode("SenderPtp").InnerText;
                        // A non-empty stored password is treated as one that needs decrypting when
                        // it is sent. An empty one switches that off and later makes
                        // EnviarCorreoSmtp ask for credentials.
                        DecryptPassword = !LibString.IsNullOrEmpty(Clave);
                    }

                    if (!ReferenceEquals(xNode.SelectSingleNode("TimeOut"), null))
                    {
                        TimeOut = LibConvert.ToInt(xNode.SelectSingleNode("TimeOut").InnerText);
                    }
                    if (!ReferenceEquals(xNode.SelectSingleNode("Retries"), null))
                    {
                        Intentos = LibConvert.ToInt(xNode.SelectSingleNode("Retries").InnerText);
                    }
                    if (!ReferenceEquals(xNode.SelectSingleNode("ReceiveCopy"), null))
                    {
                        ReceiveCopy = LibConvert.SNToBool(xNode.SelectSingleNode("ReceiveCopy").InnerText);
                    }
                }
            }
            catch (CyretraException vlEx)
            {
                LibExceptionDisplay.Show(vlEx, "Envío de correo");
            }
            catch (Exception vlEx)
            {
                // Access violations are rethrown instead of shown. Any other error is displayed
                // and the object carries on with whatever was loaded so far.
                if (vlEx is AccessViolationException)
                {
                    //Capturo la excepción y la relanzo
                    throw;
                }
                LibExceptionDisplay.Show(vlEx);
            }
        }

        /// <summary>
        /// Parses credential XML in the same GpResult layout that ChangeCurrentSessionParameters
        /// writes, and overwrites Usuario and Clave with whichever elements are present.
        /// </summary>
        private void Credenciales(string valCredenciales)
        {
            try
            {
                XmlDocument xDoc = new XmlDocument();
                xDoc.LoadXml(valCredenciales);

                XmlNodeList xNodeList = xDoc.DocumentElement.SelectNodes("GpResult");
                foreach (XmlNode xNode in xNodeList)
                {
                    if (!ReferenceEquals(xNode.SelectSingleNode("SenderAddress"), null))
                    {
                        Usuario = xNode.SelectSingleNode("SenderAddress").InnerText;
                    }

                    if (!ReferenceEquals(xNode.SelectSingleNode("SenderPtp"), null))
                    {
                        Clave = xNode.SelectSingleNode("SenderPtp").InnerText;
                    }
                }
            }
            catch (CyretraException vlEx)
            {
                LibExceptionDisplay.Show(vlEx, "Envío de correo");
            }
            catch (Exception vlEx)
            {
                if (vlEx is AccessViolationException)
                {
                    //Capturo la excepción y la relanzo
                    throw;
                }
                LibExceptionDisplay.Show(vlEx);
            }
        }

        #region Credenciales

        /// <summary>
        /// Reuses the static cache when it is non-empty and otherwise asks LibMtuRequests for
        /// credentials for the given login. Either way the result is XML for Credenciales.
        /// </summary>
        private string RequestCredentials(string valLogin)
        {
            string vlMailCredentials= SessionParameters;

            if(LibString.IsNullOrEmpty(vlMailCredentials))
            {
                RegistraCliente();
                vlMailCredentials= new LibMtuRequests().RequestCredentials(valLogin).ToString();
            }
            return vlMailCredentials;
        }

        /// <summary>
        /// Creates a new business component and returns its settings result as text, which
        /// InitPropiedades then parses as XML.
        /// </summary>
        private string GetSendMailStt()
        {
            string vlResult = "";

            RegistraCliente();
            vlResult = ((ILibSendMailSttPdn)_Reglas).GetSendMailStt().ToString();

            return vlResult;
        }
        #endregion Credenciales

        internal string GetCurrentUserEmailAddress()
        {
            string vlResult = string.Empty;

            // The explicit cast throws if the thread's identity is of another type. A null
            // identity gives null, and the method then returns an empty string.
            CustomIdentity vlUser = ((CustomIdentity)Thread.CurrentPrincipal.Identity);

            if (vlUser != null)
            {
                vlResult = vlUser.Email;

            }            
            return vlResult;
        }

        private string GetCurrentUserName()
        {
            string vlResult = string.Empty;

            CustomIdentity vlUser = ((CustomIdentity)Thread.CurrentPrincipal.Identity);

            if (vlUser != null)
            {
                vlResult = vlUser.Name;

            }
            return vlResult;
        }

        /// <summary>
        /// Stores the credentials as plain XML in the shared cache, in the layout that Credenciales
        /// reads back.
        /// </summary>
        private void ChangeCurrentSessionParameters(string valCorreo, string valClave)
        {            
            SessionParameters= new XElement("GpData",
                new XElement("GpResult",
                    new XElement("SenderAddress", valCorreo),
                    new XElement("SenderPtp", valClave))
                    ).ToString();
        }

       /// <summary>
       /// Returns the cached credentials encrypted, or an empty string when nothing is cached. That
       /// is the form SendMail expects in valSessionParameters.
       /// </summary>
       public string Choose()
        {
            return GetSessionParametersKrpt(SessionParameters, false);
        }

        /// <summary>
        /// A flag of true decrypts and false encrypts. Null or empty input returns an empty string
        /// without touching the cryptography library.
        /// </summary>
        private string GetSessionParametersKrpt(string valValue, bool valDoDecrypt)
        {
            if(String.IsNullOrEmpty(valValue))
            {
                return String.Empty;
            }
            if(valDoDecrypt)
            {
                return LibCryptography.SymDecryptDES(valValue);
            }

            return LibCryptography.SymEncryptDES(valValue);
        }

        /// <summary>
        /// Clears the static cache for every instance, so the next SMTP send that needs credentials
        /// asks for them again.
        /// </summary>
        internal static void CleanSessionParameters()
        {
            SessionParameters = string.Empty;
        }

        /// <summary>
        /// Falls back to the current user's email when the name is empty, so the From display name
        /// is never blank while that email exists.
        /// </summary>
        private string GetSenderName(string valValue)
        {
            string vlResult = string.Empty;

            vlResult = valValue;
            if (LibString.IsNullOrEmpty(valValue))
            {
                vlResult = GetCurrentUserEmailAddress();
            }
            return vlResult;
        }

        #endregion Metodos Internos


        #region Metodos plano

        /// <summary>
        /// Checks the same conditions SendMail depends on without sending anything. It also needs
        /// the company email or the current user's email when SenderSource relies on one of them.
        /// </summary>
        public bool IsReadyToUse( bool valShowMsg, string valEmailCurrentCompany)
        {
            bool vlResult = false;
           string vlMessageAlert = string.Empty;
            vlMessageAlert = MessageErrorReadyToUse();
            if (IsUserAgreementAccepted)
            {
                if (LibString.S1IsEqualToS2(DeliveryMethod, "outlook") || LibAppSettings.ReadAppSettingsKey("MECANISMOMAIL").Equals("outlook", StringComparison.CurrentCultureIgnoreCase))
                {
                   vlResult = true;
                }
                else if (LibString.S1IsEqualToS2(DeliveryMethod, "smtp"))
                {
                    // When host or port is missing, the result stays false and the generic setup
                    // message is used.
                    if (!LibString.IsNullOrEmpty(Host, true) && Port > 0)
                    {
                        if (LibString.S1IsEqualToS2(SenderSource, CorreoFichaDeLaCompaniaDescripcion()))
                        {
                            if (LibString.IsNullOrEmpty(valEmailCurrentCompany))
                            {
                                vlMessageAlert = "Debe asignar el correo de la empresa antes de ejecutar este proceso";
                            }
                            else
                            {
                                vlResult = true;
                            }
                        }
                        else if (LibString.S1IsEqualToS2(SenderSource, CorreoFichaUsuarioDescripcion()) || LibString.S1IsEqualToS2(SenderSource, CorreoCuentaDeConfianzaDescripcion()))
                        {
                            if (LibString.IsNullOrEmpty(GetCurrentUserEmailAddress()))
                            {
                                vlMessageAlert = "Debe asignar el correo del usuario actual antes de ejecutar este proceso";
                            }
                            else
                            {
                                vlResult = true;
                            }
                        }
                        else
                        {
                            // Single-account mode, or any SenderSource text that is not
                            // recognised, counts as ready at this point.
                            vlResult = true;
                        }
                    }
                    

                }
                else
                {
                    // Any DeliveryMethod other than outlook or smtp is reported as ready.
                    vlResult = true;
                }
            }
            // The alert is optional, so callers can check quietly before deciding whether to offer
            // mail.
            if (!vlResult)
            {
                if (valShowMsg)
                {
                    LibNotifier.Alert(null, vlMessageAlert, "Enviar Correo");
                }
            }

            return vlResult;
        }

        /// <summary>
        /// Splits the ';'-separated attachment list and sends through LibOutlook with empty CC and
        /// Bcc. COM errors propagate to SendMail, which turns them into an Outlook-specific error.
        /// </summary>
        internal bool SendHtmlMailByOutlook(string valSubject, string valTo, string valHtmlBody, string valAttachmentFiles)
        {
            bool result = false;
            string[] vlAttachmentFiles = null;

            if(valAttachmentFiles != null)
                vlAttachmentFiles = LibString.Split(valAttachmentFiles, ";");
            
            LibOutlook vlOutlookReference = new LibOutlook();
            result = vlOutlookReference.SendHtmlMail(valTo, valSubject, valHtmlBody, "", "", vlAttachmentFiles, false, false, false);
            vlOutlookReference = null;
            return result;
        }

        /// <summary>
        /// The web platform gets a path without the "Menú G" step, and every other platform gets
        /// one that includes it.
        /// </summary>
        private string  MessageErrorForArchitecture()
        {
            string vlMessage = string.Empty;

            if (LibSessionParameters.PlatformArchitecture == eAppNameCodePlatform.Web)
            {
                vlMessage = "Para utilizar esta opción primero debe configurar el envío de correo. Diríjase al menú 'Configuración de Sistema' ->  ‘Configuración para el envío de correo’ y una vez allí presione el botón ‘Modificar’";
            }
            else
            {
                vlMessage = "Para utilizar esta opción primero debe configurar el envío de correo. Diríjase al Menú G -> 'Configuración de Sistema' ->  ‘Configuración para el envío de correo’ y una vez allí presione el botón ‘Modificar’";
            }
            return vlMessage;
        }

        /// <summary>
        /// Shorter version of the setup hint, shown by IsReadyToUse, with the same choice between
        /// web and other platforms.
        /// </summary>
        private string MessageErrorReadyToUse()
        {
            string vlMessage = string.Empty;
            string vlWpfMessage = "Para utilizar esta opción primero debe ir a Menú G y configurar el envío de correo";
            string vlOtherMessage = "Para utilizar esta opción primero debe dirigirse al menú de 'Configuración de sistema' y configurar el envío de correo";
            if (LibSessionParameters.PlatformArchitecture == eAppNameCodePlatform.Web)
            {
                vlMessage = vlOtherMessage;
            }
            else
            {
                vlMessage = vlWpfMessage;
            }
            return vlMessage;
        }
        #endregion Metodos plano
    }
}
