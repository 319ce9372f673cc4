/*
 * Edits the single stored e-mail settings record, either for an SMTP server or for the local
 * Outlook client, and checks it before it is saved. Loading goes through FindCurrentRecord, which
 * decrypts the stored password and works out the provider from the host, and then through
 * InitializeLookAndFeel, which sets the sender labels and the visible tabs. Changing the provider,
 * host, port, SSL, sender source or password shows a reminder to test again. SendMailTestCommand
 * sends a real test message and stores the outcome in ConfiguracionCorrecta. The save validators
 * for the SMTP mechanism require that flag, so a passing test in this session is needed before
 * saving.
 */
#region Using directives

using TelneVan.Aos.Base;
using TelneVan.Aos.Ccl.SendMailStt;
using TelneVan.Aos.Ccl.Settings;
using TelneVan.Aos.Catching;
using TelneVan.Aos.Cnf;
using TelneVan.Aos.DefGen;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.UI.Mvvm.Validation;
using TelneVan.Mtu.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Net.Mail;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;

#endregion

namespace TelneVan.Aos.Uil.Settings.ViewModel
{
   public class SendMailSttViewModel : LibInputViewModel<SendMailStt>
   {
      #region Constants
      /// <summary>
      /// Names passed to RaisePropertyChanged by the matching setters. SenderAddressPropertyName is
      /// also the key read from the credentials response in IsValidSettings.
      /// </summary>
      public const string DeliveryMethodPropertyName = "DeliveryMethod";
      public const string SeccionConfiguracionSMTPPropertyName = "SeccionConfiguracionSMTP";
      public const string SmtpServerPropertyName = "SmtpServer";
      public const string HostPropertyName = "Host";
      public const string PortPropertyName = "Port";
      public const string UseSSLTLSPropertyName = "UseSSLTLS";
      public const string SenderSourcePropertyName = "SenderSource";
      public const string SenderAddressPropertyName = "SenderAddress";
      public const string SenderPtpPropertyName = "SenderPtp";
      public const string ConfirmarclavePropertyName = "Confirmarclave";
      public const string DeseaGuardarLaclavePropertyName = "DeseaGuardarLaclave";
      public const string ReceiveCopyPropertyName = "ReceiveCopy";
      public const string SeccionOpcionesavanzadasPropertyName = "SeccionOpcionesavanzadas";
      public const string TimeOutPropertyName = "TimeOut";
      public const string RetriesPropertyName = "Retries";
      public const string NombreOperadorPropertyName = "NombreOperador";
      public const string FechaUltimaModificacionPropertyName = "FechaUltimaModificacion";
      public const string MailCurrentCompanyPropertyName = "MailCurrentCompany";
      #endregion //Constants

      #region Constructors
      /// <summary>
      /// A new view model starts from an empty settings record in insert mode.
      /// </summary>
      public SendMailSttViewModel()
         : this(new SendMailStt(), eAccionSR.Insertar)
      {
      }

      public SendMailSttViewModel(SendMailStt initModel, eAccionSR initAction)
         : base(initModel, initAction)
      {
      }
      #endregion //Constructors     

      public override string ModuleName
      {
         get
         {
            return "Configuración para el envío de correo";
         }
      }

      #region Validating Methods
      /// <summary>
      /// SenderAddressValidating checks this only when the mechanism is Implicito and the source is
      /// PorUsuario.
      /// </summary>
      [LibCustomValidation("SenderAddressValidating")]
      public string SenderAddress
      {
         get
         {
            return Model.SenderAddress;
         }
         set
         {
            if (Model.SenderAddress != value)
            {
               Model.SenderAddress = value;
               IsDirty = true;
               RaisePropertyChanged(SenderAddressPropertyName);
            }
         }
      }

      /// <summary>
      /// TimeOutValidating requires a value above zero, but only for the Implicito mechanism.
      /// </summary>
      [LibCustomValidation("TimeOutValidating")]
      public int TimeOut
      {
         get
         {
            return Model.TimeOut;
         }
         set
         {
            if (Model.TimeOut != value)
            {
               Model.TimeOut = value;
               IsDirty = true;
               RaisePropertyChanged(TimeOutPropertyName);
            }
         }
      }

      /// <summary>
      /// RetriesValidating requires a value above zero, but only for the Implicito mechanism. For
      /// example, 0 fails and 1 passes.
      /// </summary>
      [LibCustomValidation("RetriesValidating")]
      public int Retries
      {
         get
         {
            return Model.Retries;
         }
         set
         {
            if (Model.Retries != value)
            {
               Model.Retries = value;
               IsDirty = true;
               RaisePropertyChanged(RetriesPropertyName);
            }
         }
      }

      /// <summary>
      /// This is set only by SendMailTestCommand. It is not stored in the model and starts false,
      /// so ConfiguracionCorrectaValidating blocks saving an Implicito setup until a test passes in
      /// this session.
      /// </summary>
      [LibCustomValidation("ConfiguracionCorrectaValidating")]
      public bool ConfiguracionCorrecta
      {
         get
         {
            return _ConfiguracionCorrecta;
         }
         set
         {
            if (_ConfiguracionCorrecta != value)
            {
               _ConfiguracionCorrecta = value;
               IsDirty = true;
               RaisePropertyChanged("ConfiguracionCorrecta");
            }
         }
      }

      /// <summary>
      /// Loaded lazily: when the cached value is null or empty, the getter fetches it from
      /// LibSendMailSttCurrentValues. GetSenderAddress uses it as the sender for the
      /// CuentaConfiableSeleccionCompania source.
      /// </summary>
      public string MailCurrentCompany
      {
         get
         {
            if (LibString.IsNullOrEmpty(_MailCurrentCompany, true))
            {
               _MailCurrentCompany = LibSendMailSttCurrentValues.MailCurrentCompany;
            }
            return _MailCurrentCompany;
         }
         set
         {
            if (_MailCurrentCompany != value)
            {
               _MailCurrentCompany = value;
               IsDirty = true;
               RaisePropertyChanged(MailCurrentCompanyPropertyName);
            }
         }
      }

      /// <summary>
      /// All four validators share one rule. They return Success outright unless the mechanism is
      /// Implicito, and also when Action is UltimaPosicion. Only then is the field itself checked.
      /// </summary>
      private ValidationResult SenderAddressValidating()
      {
         ValidationResult vResult = ValidationResult.Success;

         if (DeliveryMethod == eMecanismoDeEnvioDeCorreo.Implicito)
         {
            if (Action == eAccionSR.UltimaPosicion)
            {
               return ValidationResult.Success;
            }

            // Only a user-typed sender address is format-checked. Sources that take the address
            // from the logged-in identity or the company skip this check.
            if (SenderSource == eOrigenRemitenteDeCorreo.PorUsuario && !IsValidEmailAddress(SenderAddress))
            {
               vResult = new System.ComponentModel.DataAnnotations.ValidationResult("Correo con formato inválido ");
            }
         }

         return vResult;
      }

      private ValidationResult TimeOutValidating()
      {
         ValidationResult vResult = ValidationResult.Success;
         if (DeliveryMethod == eMecanismoDeEnvioDeCorreo.Implicito)
         {
            if (Action == eAccionSR.UltimaPosicion)
            {
               return ValidationResult.Success;
            }

            if (TimeOut <= 0)
            {
               vResult = new ValidationResult("El campo TimeOut es requerido.");
            }
         }
         return vResult;
      }

      private ValidationResult RetriesValidating()
      {
         ValidationResult vResult = ValidationResult.Success;

         if (DeliveryMethod == eMecanismoDeEnvioDeCorreo.Implicito)
         {
            if (Action == eAccionSR.UltimaPosicion)
            {
               return ValidationResult.Success;
            }

            if (Retries <= 0)
            {
               vResult = new ValidationResult("El campo Nro de reintentos es requerido.");
            }
         }
         return vResult;
      }

      private ValidationResult ConfiguracionCorrectaValidating()
      {
         ValidationResult vResult = ValidationResult.Success;

         if (DeliveryMethod == eMecanismoDeEnvioDeCorreo.Implicito)
         {
            if (Action == eAccionSR.UltimaPosicion)
            {
               return ValidationResult.Success;
            }
            if (!ConfiguracionCorrecta)
            {
               vResult = new ValidationResult("Configuración de envío de correo incorrecta.");
            }
         }

         return vResult;
      }
      #endregion

      #region On... Changed Methods
      /// <summary>
      /// The address and password are cleared because they belong to the previous source. Then the
      /// labels and the credentials flag are recomputed for the new source. Clearing SenderPtp also
      /// goes through its setter, which shows the reminder on its own.
      /// </summary>
      private void OnSenderSourceChenged()
      {
         SenderAddress = "";
         SenderPtp = "";
         SetSenderSourceSettings();
         DisableStore(true);
      }

      /// <summary>
      /// Picking a provider overwrites Host, Port and UseSSLTLS with its recommended values. Each
      /// of those setters shows the test reminder again.
      /// </summary>
      private void OnSmtpServerChenged()
      {
         SetSMTPRecomendedSettings();
         DisableStore(true);
      }

      private void OnHostChenged()
      {
         DisableStore(true);
      }

      private void OnPortChenged()
      {
         DisableStore(true);
      }

      private void OnUseSSLTLSChenged()
      {
         DisableStore(true);
      }

      private void OnSenderPtpChenged()
      {
         DisableStore(true);
      }
      #endregion

      #region Commands
      /// <summary>
      /// Bound to the test button and created in InitializeCommands, so it is null until the base
      /// class has run that step.
      /// </summary>
      public RelayCommand ExecuteSendMailTestCommand { get; private set; }
      #endregion //Commands

      #region Propertys

      /// <summary>
      /// The setter also switches the visible tabs before it raises the change, so the view gets
      /// the new layout and value together.
      /// </summary>
      public TelneVan.Aos.Ccl.Settings.eMecanismoDeEnvioDeCorreo DeliveryMethod
      {
         get
         {
            return Model.DeliveryMethodAsEnum;
         }
         set
         {
            if (Model.DeliveryMethodAsEnum != value)
            {
               Model.DeliveryMethodAsEnum = value;
               IsDirty = true;
               ShowOrHiddenTabItems();
               RaisePropertyChanged(DeliveryMethodPropertyName);
            }
         }
      }

      /// <summary>
      /// The value is not stored as such. FindCurrentRecord and InitializeLookAndFeel derive it
      /// from Host. Setting it through this property replaces Host, Port and SSL with the
      /// recommended values.
      /// </summary>
      public eServidorSmtp SmtpServer
      {
         get
         {
            return Model.SmtpServerAsEnum;
         }
         set
         {
            if (Model.SmtpServerAsEnum != value)
            {
               Model.SmtpServerAsEnum = value;
               IsDirty = true;
               RaisePropertyChanged(SmtpServerPropertyName);
               OnSmtpServerChenged();
            }
         }
      }

      public string Host
      {
         get
         {
            return Model.Host;
         }
         set
         {
            if (Model.Host != value)
            {
               Model.Host = value;
               IsDirty = true;
               RaisePropertyChanged(HostPropertyName);
               OnHostChenged();
            }
         }
      }

      /// <summary>
      /// Port is kept as text and converted with LibConvert.ToInt only when the test is sent.
      /// </summary>
      public string Port
      {
         get
         {
            return Model.Port;
         }
         set
         {
            if (Model.Port != value)
            {
               Model.Port = value;
               IsDirty = true;
               RaisePropertyChanged(PortPropertyName);
               OnPortChenged();
            }
         }
      }

      public bool UseSSLTLS
      {
         get
         {
            return Model.UseSSLTLSAsBool;
         }
         set
         {
            if (Model.UseSSLTLSAsBool != value)
            {
               Model.UseSSLTLSAsBool = value;
               IsDirty = true;
               RaisePropertyChanged(UseSSLTLSPropertyName);
               OnUseSSLTLSChenged();
            }
         }
      }

      public eOrigenRemitenteDeCorreo SenderSource
      {
         get
         {
            return Model.SenderSourceAsEnum;
         }
         set
         {
            if (Model.SenderSourceAsEnum != value)
            {
               Model.SenderSourceAsEnum = value;
               IsDirty = true;
               RaisePropertyChanged(SenderSourcePropertyName);
               OnSenderSourceChenged();
            }
         }
      }

      /// <summary>
      /// This holds the password in plain text while editing. FindCurrentRecord decrypts the stored
      /// value into it.
      /// </summary>
      public string SenderPtp
      {
         get
         {
            return Model.SenderPtp;
         }
         set
         {
            if (Model.SenderPtp != value)
            {
               Model.SenderPtp = value;
               IsDirty = true;
               RaisePropertyChanged(SenderPtpPropertyName);
               OnSenderPtpChenged();
            }
         }
      }

      public bool DeseaGuardarLaclave
      {
         get
         {
            return Model.DeseaGuardarLaclaveAsBool;
         }
         set
         {
            if (Model.DeseaGuardarLaclaveAsBool != value)
            {
               Model.DeseaGuardarLaclaveAsBool = value;
               IsDirty = true;
               RaisePropertyChanged(DeseaGuardarLaclavePropertyName);
            }
         }
      }

      public bool ReceiveCopy
      {
         get
         {
            return Model.ReceiveCopyAsBool;
         }
         set
         {
            if (Model.ReceiveCopyAsBool != value)
            {
               Model.ReceiveCopyAsBool = value;
               IsDirty = true;
               RaisePropertyChanged(ReceiveCopyPropertyName);
            }
         }
      }

      public string NombreOperador
      {
         get
         {
            return Model.NombreOperador;
         }
         set
         {
            if (Model.NombreOperador != value)
            {
               Model.NombreOperador = value;
               IsDirty = true;
               RaisePropertyChanged(NombreOperadorPropertyName);
            }
         }
      }

      public DateTime FechaUltimaModificacion
      {
         get
         {
            return Model.FechaUltimaModificacion;
         }
         set
         {
            if (Model.FechaUltimaModificacion != value)
            {
               Model.FechaUltimaModificacion = value;
               IsDirty = true;
               RaisePropertyChanged(FechaUltimaModificacionPropertyName);
            }
         }
      }

      /// <summary>
      /// These three arrays supply every value of each enum for the combo boxes.
      /// </summary>
      public eMecanismoDeEnvioDeCorreo[] ArrayMecanismoDeEnvioDeCorreo
      {
         get
         {
            return LibEnumHelper<eMecanismoDeEnvioDeCorreo>.GetValuesInArray();
         }
      }

      public eServidorSmtp[] ArrayServidorSmtp
      {
         get
         {
            return LibEnumHelper<eServidorSmtp>.GetValuesInArray();
         }
      }

      public eOrigenRemitenteDeCorreo[] ArrayOrigenRemitenteDeCorreo
      {
         get
         {
            return LibEnumHelper<eOrigenRemitenteDeCorreo>.GetValuesInArray();
         }
      }
      #endregion Propertys

      #region View Propertys

      /// <summary>
      /// Holds the explanation for the trusted-account sender sources. SetTextRtbExplicacion fills
      /// it and sets it empty for other sources.
      /// </summary>
      private string _ExplicacionUsoCuentaConfiable;
      public string ExplicacionUsoCuentaConfiable
      {
         get
         {
            return _ExplicacionUsoCuentaConfiable;
         }
         set
         {
            if (_ExplicacionUsoCuentaConfiable != value)
            {
               _ExplicacionUsoCuentaConfiable = value;
               IsDirty = true;
               RaisePropertyChanged("ExplicacionUsoCuentaConfiable");
            }
         }
      }

      private bool _DeboIngresarCredenciales;
      /// <summary>
      /// True only for PorUsuario and CuentaConfiablePorUsuario, the sources that need an address
      /// and a password typed here.
      /// </summary>
      public bool DeboIngresarCredenciales
      {
         get
         {
            return _DeboIngresarCredenciales;
         }
         set
         {
            if (_DeboIngresarCredenciales != value)
            {
               _DeboIngresarCredenciales = value;
               IsDirty = true;
               RaisePropertyChanged("DeboIngresarCredenciales");
            }
         }
      }

      private string _EtiquetaSenderAddress;
      /// <summary>
      /// Reads "Usuario" for CuentaConfiablePorUsuario and "Correo" for every other source.
      /// </summary>
      public string EtiquetaSenderAddress
      {
         get
         {
            return _EtiquetaSenderAddress;
         }
         set
         {
            if (_EtiquetaSenderAddress != value)
            {
               _EtiquetaSenderAddress = value;
               IsDirty = true;
               RaisePropertyChanged("EtiquetaSenderAddress");
            }
         }
      }

      /// <summary>
      /// The status text and its visibility are driven by SendMailTestCommand and DisableStore.
      /// Like the other view properties, changing them also sets IsDirty.
      /// </summary>
      private string _EtiquetaTestStatus;
      public string EtiquetaTestStatus
      {
         get
         {
            return _EtiquetaTestStatus;
         }
         set
         {
            if (_EtiquetaTestStatus != value)
            {
               _EtiquetaTestStatus = value;
               IsDirty = true;
               RaisePropertyChanged("EtiquetaTestStatus");
            }
         }
      }

      private bool _TestStatusVisibility;
      public bool TestStatusVisibility
      {
         get
         {
            return _TestStatusVisibility;
         }
         set
         {
            if (_TestStatusVisibility != value)
            {
               _TestStatusVisibility = value;
               IsDirty = true;
               RaisePropertyChanged("TestStatusVisibility");
            }
         }
      }

      private bool _ConfiguracionCorrecta;

      public bool PuedoEditarDeliveryMethod
      {
         get
         {
            return true;
         }
      }

      /// <summary>
      /// Tells the view which colour to use for the status text. Information is the reminder to
      /// test, and Pass and Fail are test results.
      /// </summary>
      public enum eTestStatusForegroundColor
      {
         Normal, Information, Pass, Fail
      }

      private eTestStatusForegroundColor _TestStatusForegroundColor;
      /// <summary>
      /// Unlike the other setters, this one raises the change on every assignment, even when the
      /// value is unchanged.
      /// </summary>
      public eTestStatusForegroundColor TestStatusForegroundColor
      {
         get
         {
            return _TestStatusForegroundColor;
         }
         set
         {
            _TestStatusForegroundColor = value;
            RaisePropertyChanged("TestStatusForegroundColor");
         }
      }

      private string _MailCurrentCompany;

      /// <summary>
      /// Fixed text listing the Outlook client requirements for the Outlook mechanism.
      /// </summary>
      public string ObservationsForOutlookSettings
      {
         get
         {
            return "\n Para poder enviar correo en esta modalidad, en todos los PCs de su oficina que usan este programa verifique lo siguiente: \n\n 1) El cliente de Outlook sea de versión igual o superior a 2007.\n 2) El cliente de Outlook tenga permitido Seguridad de acceso mediante programación.\n 3) El cliente de Outlook debe estar configurado.";
         }
      }

      private bool _IsVisibleTabItemConfigOutlook;
      /// <summary>
      /// These tab flags do not set IsDirty, so switching layout alone does not mark the record as
      /// changed.
      /// </summary>
      public bool IsVisibleTabItemConfigOutlook
      {
         get
         {
            return _IsVisibleTabItemConfigOutlook;
         }
         set
         {
            if (_IsVisibleTabItemConfigOutlook != value)
            {
               _IsVisibleTabItemConfigOutlook = value;
               RaisePropertyChanged("IsVisibleTabItemConfigOutlook");
            }
         }
      }

      private bool _IsVisibleTabItemConfigSmtp;
      public bool IsVisibleTabItemConfigSmtp
      {
         get
         {
            return _IsVisibleTabItemConfigSmtp;
         }
         set
         {
            if (_IsVisibleTabItemConfigSmtp != value)
            {
               _IsVisibleTabItemConfigSmtp = value;
               RaisePropertyChanged("IsVisibleTabItemConfigSmtp");
            }
         }
      }

      private bool _IsVisibleTabItemsAdvancedOption;
      public bool IsVisibleTabItemsAdvancedOption
      {
         get
         {
            return _IsVisibleTabItemsAdvancedOption;
         }
         set
         {
            if (_IsVisibleTabItemsAdvancedOption != value)
            {
               _IsVisibleTabItemsAdvancedOption = value;
               RaisePropertyChanged("IsVisibleTabItemsAdvancedOption");
            }
         }
      }

      private int _IndexTabControl;
      public int IndexTabControl
      {
         get
         {
            return _IndexTabControl;
         }
         set
         {
            if (_IndexTabControl != value)
            {
               _IndexTabControl = value;
               RaisePropertyChanged("IndexTabControl");
            }
         }
      }
      #endregion View Properties

      /// <summary>
      /// SmtpServerAsEnum is written straight to the model before the base runs. Going through the
      /// SmtpServer property would apply the recommended settings and overwrite the loaded host and
      /// port.
      /// </summary>
      protected override void InitializeLookAndFeel(SendMailStt valModel)
      {
         valModel.SmtpServerAsEnum = GetSmtpServer(valModel.Host);
         base.InitializeLookAndFeel(valModel);
         SetSenderSourceSettings();
         ShowOrHiddenTabItems();
      }

      /// <summary>
      /// Returns null for a null argument. Otherwise the argument's contents are not used: the
      /// record with Consecutivo 1 is fetched again, its password is decrypted for editing, and the
      /// provider is derived from its host.
      /// </summary>
      protected override SendMailStt FindCurrentRecord(SendMailStt valModel)
      {
         if (valModel == null)
         {
            return null;
         }

         LibGpParams vParams = new LibGpParams();
         vParams.AddInInteger("Consecutivo", 1);

         valModel = BusinessComponent.GetData(eProcessMessageType.QuerySpecific, "SendMailSttGET", vParams.Get()).FirstOrDefault();
         if (valModel == null)
         {
            return null;
         }
         valModel.SenderPtp = DesCrypt(valModel.SenderPtp);
         valModel.SmtpServerAsEnum = GetSmtpServer(valModel.Host);
         return valModel;
      }

      /// <summary>
      /// Each call builds a new LibSendMailSttNav, and DatosDeConfiguracionSMTP casts this to
      /// ILibSendMailSttPdn.
      /// </summary>
      protected override ILibBusinessComponentWithSearch<IList<SendMailStt>, IList<SendMailStt>> GetBusinessComponent()
      {
         return new TelneVan.Aos.Brl.Settings.LibSendMailSttNav();
      }

      protected override void InitializeCommands()
      {
         base.InitializeCommands();
         ExecuteSendMailTestCommand = new RelayCommand(SendMailTestCommand);
      }

      /// <summary>
      /// The status is first cleared and made visible, so the user sees the outcome. An empty
      /// configuration still sets ConfiguracionCorrecta to false and shows the "missing data" text
      /// in red.
      /// </summary>
      private void SendMailTestCommand()
      {
         try
         {
            EtiquetaTestStatus = string.Empty;
            TestStatusVisibility = true;
            if (CanDoTest())
            {
               // The subject names the program, and the port text is turned into a number here.
               // The result feeds both the status label and the save validation.
               ConfiguracionCorrecta = IsValidSettings(
                    GetSenderName(),
                    GetSenderAddress(),
                    "Validación de configuración de envío de correo desde  " + LibDefGen.ProgramInfo.ProgramName,
                    Host,
                    LibConvert.ToInt(Port),
                    SenderPtp,
                    UseSSLTLS,
                    TimeOut);

               if (ConfiguracionCorrecta)
               {
                  EtiquetaTestStatus = "Prueba de Configuración Exitosa. ";
                  TestStatusForegroundColor = eTestStatusForegroundColor.Pass;
               }
               else
               {
                  EtiquetaTestStatus = "Falló la prueba de configuración";
                  TestStatusForegroundColor = eTestStatusForegroundColor.Fail;
               }
            }
            else
            {
               ConfiguracionCorrecta = false;
               EtiquetaTestStatus = "Faltan datos para realizar la prueba de configuración";
               TestStatusForegroundColor = eTestStatusForegroundColor.Fail;
            }
         }
         catch (AccessViolationException)
         {
            // AccessViolationException is rethrown. Every other error is shown to the user and
            // leaves ConfiguracionCorrecta as it was before the call.
            throw;
         }
         catch (Exception ex)
         {
            LibMessages.RaiseError.ShowError(ex);
         }
      }

      /// <summary>
      /// SeleccionUsuario always fails, and a host and a port are always required. PorUsuario and
      /// CuentaConfiablePorUsuario also need an address and a password. The remaining sources pass
      /// with a host and port alone, and IsValidSettings then requests credentials for them.
      /// </summary>
      private bool CanDoTest()
      {
         bool vResult = true;

         if (SenderSource == eOrigenRemitenteDeCorreo.SeleccionUsuario)
         {
            return false;
         }

         if (LibString.IsNullOrEmpty(Host) || LibString.IsNullOrEmpty(Port))
         {
            return false;
         }

         if (SenderSource == eOrigenRemitenteDeCorreo.PorUsuario)
         {
            return !LibString.IsNullOrEmpty(SenderAddress) && !LibString.IsNullOrEmpty(SenderPtp);
         }
         else if (SenderSource == eOrigenRemitenteDeCorreo.CuentaConfiablePorUsuario)
         {
            return !LibString.IsNullOrEmpty(SenderAddress) && !LibString.IsNullOrEmpty(SenderPtp);
         }

         return vResult;
      }

      /// <summary>
      /// For a named provider, its enum description is used as the key for the business component's
      /// XML. Row 0 supplies the host, Puerto and UsaSSL fields, and UsaSSL is converted with
      /// LibConvert.SNToBool. If no XML comes back, the fields stay as they are. Personalizado and
      /// Seleccionar clear all three fields.
      /// </summary>
      private void SetSMTPRecomendedSettings()
      {
         if (SmtpServer != eServidorSmtp.Personalizado && SmtpServer != eServidorSmtp.Seleccionar)
         {
            string vsmtp = LibEnumHelper.GetDescription(SmtpServer);
            XElement vConfiguracionSMTP = DatosDeConfiguracionSMTP(vsmtp);
            if (vConfiguracionSMTP != null)
            {
               LibXmlDataParse vXmlParse = new LibXmlDataParse(LibXml.CreateXmlDocument(LibXml.CreateXmlReader(vConfiguracionSMTP.ToString())));
               Host = vXmlParse.GetString(0, "host", "");
               Port = vXmlParse.GetString(0, "Puerto", "");
               UseSSLTLS = LibConvert.SNToBool(vXmlParse.GetString(0, "UsaSSL", ""));
            }
         }
         else
         {
            Host = "";
            Port = "";
            UseSSLTLS = false;
         }
      }

      private XElement DatosDeConfiguracionSMTP(string valsmtp)
      {
         ILibSendMailSttPdn vCore = (GetBusinessComponent() as ILibSendMailSttPdn);
         return vCore.GetSMTPSettings(valsmtp);
      }

      /// <summary>
      /// Sources with no trusted account fall to the default case, which leaves the explanation
      /// empty.
      /// </summary>
      private void SetTextRtbExplicacion()
      {
         eOrigenRemitenteDeCorreo vCuentaRemitente = SenderSource;
         string vExplicacion = string.Empty;
         switch (vCuentaRemitente)
         {
            case eOrigenRemitenteDeCorreo.CuentaConfiablePorUsuario:
            vExplicacion = "Con esta configuración el sistema enviara el correo electrónico a nombre del correo almacenado en la ficha del usuario utilizando las credenciales de la cuenta de confianza";
            break;
            case eOrigenRemitenteDeCorreo.CuentaConfiableSeleccionUsuario:
            vExplicacion = "Con esta configuración, a todos los usuarios se les debe asignar en la ficha una cuenta de correo del mismo proveedor que se configure aquí.";
            break;
            case eOrigenRemitenteDeCorreo.CuentaConfiableSeleccionCompania:
            vExplicacion = "Con esta configuración, a todas las compañías se les debe asignar en la ficha una cuenta de correo del mismo proveedor que se configure aquí.";
            break;
            default:
            break;
         }

         ExplicacionUsoCuentaConfiable = vExplicacion;
      }

      /// <summary>
      /// Called on load and after each source change, so the explanation, the credential inputs and
      /// the address label always match SenderSource.
      /// </summary>
      private void SetSenderSourceSettings()
      {
         SetTextRtbExplicacion();
         if (SenderSource == eOrigenRemitenteDeCorreo.PorUsuario ||
             SenderSource == eOrigenRemitenteDeCorreo.CuentaConfiablePorUsuario)
         {
            DeboIngresarCredenciales = true;
         }
         else
         {
            DeboIngresarCredenciales = false;
         }
         if (SenderSource == eOrigenRemitenteDeCorreo.CuentaConfiablePorUsuario)
         {
            EtiquetaSenderAddress = "Usuario";
         }
         else
         {
            EtiquetaSenderAddress = "Correo";
         }
      }

      /// <summary>
      /// Every change handler here passes true, which shows the reminder to test in the Information
      /// colour. Passing false hides the status line.
      /// </summary>
      private void DisableStore(bool valShowLabel)
      {
         ConfiguracionCorrecta = false;
         if (valShowLabel)
         {
            EtiquetaTestStatus = "Recuerde probar la configuración";
            TestStatusForegroundColor = eTestStatusForegroundColor.Information;
            TestStatusVisibility = true;
         }
         else
         {
            TestStatusVisibility = false;
         }
      }

      private bool IsValidEmailAddress(string valEmailAddress)
      {
         bool vIsValidMail = false;
         string vStrRegex = @"^[\w!#$%&'*+\-/=?\^_`{|}~]+(\.[\w!#$%&'*+\-/=?\^_`{|}~]+)*@((([\-\w]+\.)+[a-zA-Z]{2,})|(([0-9]{1,3}\.){3}[0-9]{1,3}))$";
         Regex vRegex = new Regex(vStrRegex);
         vIsValidMail = vRegex.IsMatch(valEmailAddress);
         return vIsValidMail;
      }

      /// <summary>
      /// This applies the same host-to-provider mapping as GetSmtpServer, but it assigns the result
      /// through the SmtpServer property.
      /// </summary>
      private void SetSmtpServerFormValueFromNavigator()
      {
         eServidorSmtp vSmtpServer = eServidorSmtp.Personalizado;
         if (LibString.IsNullOrEmpty(Host))
         {
            vSmtpServer = eServidorSmtp.Seleccionar;
         }
         else if (LibString.S1IsInS2("gmail", Host))
         {
            vSmtpServer = eServidorSmtp.Google;
         }
         else if (LibString.S1IsInS2("yahoo", Host))
         {
            vSmtpServer = eServidorSmtp.Yahoo;
         }
         else if (LibString.S1IsInS2("live", Host))
         {
            vSmtpServer = eServidorSmtp.Microsoft;
         }

         SmtpServer = vSmtpServer;
      }

      /// <summary>
      /// Builds a fresh view model for the single stored record, with the given action.
      /// </summary>
      public SendMailSttViewModel ChooseCasoRecordUnico(eAccionSR valAccion)
      {
         SendMailStt vModel = FindCurrentRecord();
         return new SendMailSttViewModel(vModel, valAccion);
      }

      /// <summary>
      /// Unlike the protected override, this returns the record as stored, with no password
      /// decryption and no provider derived from the host.
      /// </summary>
      public SendMailStt FindCurrentRecord()
      {
         LibGpParams vParams = new LibGpParams();
         vParams.AddInInteger("Consecutivo", 1);

         return BusinessComponent.GetData(eProcessMessageType.QuerySpecific, "SendMailSttGET", vParams.Get()).FirstOrDefault();
      }

      /// <summary>
      /// For CuentaConfiablePorUsuario, the display name is the logged-in identity's Name, or its
      /// Email when Name is empty. Every other source uses the typed SenderAddress.
      /// </summary>
      private string GetSenderName()
      {
         string vSenderName = "";
         if (SenderSource == eOrigenRemitenteDeCorreo.CuentaConfiablePorUsuario)
         {
            if (LibString.IsNullOrEmpty((Thread.CurrentPrincipal.Identity as CustomIdentity).Name))
            {
               vSenderName = (Thread.CurrentPrincipal.Identity as CustomIdentity).Email;
            }
            else
            {
               vSenderName = (Thread.CurrentPrincipal.Identity as CustomIdentity).Name;
            }
         }
         else
         {
            vSenderName = SenderAddress;
         }
         return vSenderName;
      }

      /// <summary>
      /// Both CuentaConfiable...Usuario sources send from the logged-in identity's Email.
      /// CuentaConfiableSeleccionCompania sends from MailCurrentCompany. PorUsuario and the rest
      /// send from the typed address.
      /// </summary>
      private string GetSenderAddress()
      {
         string vEmailContent = "";
         if (SenderSource == eOrigenRemitenteDeCorreo.CuentaConfiablePorUsuario)
         {
            vEmailContent = (Thread.CurrentPrincipal.Identity as CustomIdentity).Email;
         }
         else if (SenderSource == eOrigenRemitenteDeCorreo.CuentaConfiableSeleccionUsuario)
         {
            vEmailContent = (Thread.CurrentPrincipal.Identity as CustomIdentity).Email;
         }
         else if (SenderSource == eOrigenRemitenteDeCorreo.CuentaConfiableSeleccionCompania)
         {
            vEmailContent = MailCurrentCompany;
         }
         else
         {
            vEmailContent = SenderAddress;
         }

         return vEmailContent;
      }

      /// <summary>
      /// Returns true only when CheckSMTPConfiguration succeeds or an SmtpException carries the Ok
      /// status. Any other failure is reported to the user here and yields false.
      /// </summary>
      private bool IsValidSettings(
            string valSenderName,
            string valMailFrom,
            string valSubject,
            string valhost,
            int valPort,
            string valPassword,
            bool valSSL,
            int valTimeout)
      {
         bool vResult = false;
         try
         {
            ILibSendMailSttPdn vCore = new TelneVan.Aos.Brl.Settings.LibSendMailSttNav();
            var vMensaje = new StringBuilder();

            vMensaje.AppendLine("Saludos,");
            vMensaje.AppendLine(" Si usted está leyendo este texto quiere decir que la configuración del envío de correo desde " + LibProduct.GetProgramName(LibDefGen.ProgramInfo.ProgramInitials) + " fue exitosa.");
            string vSenderName = valSenderName;
            string vSenderAddress = valMailFrom;

            // When the password or sender is missing, the credentials come back as XML from
            // LibMtuRequests instead. An empty sender is then read from the response's
            // "SenderAddress" property, and the XML is passed in place of a user and password.
            if (LibString.IsNullOrEmpty(valPassword) || LibString.IsNullOrEmpty(valMailFrom))
            {
               XElement vCredentials = new LibMtuRequests().RequestCredentials(valMailFrom);
               if (LibString.IsNullOrEmpty(vSenderAddress))
               {
                  vSenderAddress = LibXml.GetPropertyString(vCredentials, SenderAddressPropertyName);
               }
               vResult = vCore.CheckSMTPConfiguration(
                vSenderName,
                vSenderAddress,
                vSenderAddress,
                valSubject,
                vMensaje.ToString(),
                "",
                "",
                null,
                true,
                true,
                valhost,
                valPort,
                vCredentials,
                valSSL,
                valTimeout);
            }
            else
            {
               vResult = vCore.CheckSMTPConfiguration(
                    vSenderName,
                    vSenderAddress,
                    vSenderAddress,
                    valSubject,
                    vMensaje.ToString(),
                    "",
                    "",
                    null,
                    true,
                    true,
                    valhost,
                    valPort,
                    valMailFrom,
                    valPassword,
                    valSSL,
                    valTimeout);
            }
         }
         catch (AccessViolationException)
         {
            throw;
         }
         catch (System.Net.Mail.SmtpException smtpExc)
         {
            // The exception text is kept for any status code that no case below covers.
            string vMessage = smtpExc.Message;

            switch (smtpExc.StatusCode)
            {
               case SmtpStatusCode.GeneralFailure: // -1
               vMessage = "No se ha podido llevar a cabo la transacción. Se recibe este error cuando no se puede encontrar el host SMTP especificado";
               break;

               case SmtpStatusCode.BadCommandSequence: // 503
               vMessage = "Los comandos se enviaron en la secuencia incorrecta";
               break;

               case SmtpStatusCode.ClientNotPermitted: // 454
               vMessage = "No se ha autenticado el cliente o no tiene permiso para enviar correo utilizando el host SMTP especificado";
               break;

               case SmtpStatusCode.CommandNotImplemented: // 502
               vMessage = "El servicio SMTP no implementa el comando especificado.";
               break;

               case SmtpStatusCode.CommandParameterNotImplemented: // 504
               vMessage = "El servicio SMTP no implementa el parámetro de comando especificado.";
               break;

               case SmtpStatusCode.CommandUnrecognized: // 500
               vMessage = "El servicio SMTP no reconoce el comando especificado.";
               break;

               case SmtpStatusCode.CannotVerifyUserWillAttemptDelivery: // 252
               vMessage = "El usuario especificado no es local, pero el servicio SMTP receptor aceptó el mensaje e intentó entregarlo";
               break;

               case SmtpStatusCode.ExceededStorageAllocation: // 552
               vMessage = "El mensaje es demasiado grande para almacenarse en el buzón de destino.";
               break;

               case SmtpStatusCode.HelpMessage: // 214
               vMessage = "El servicio devolvió un mensaje de ayuda.";
               break;

               case SmtpStatusCode.InsufficientStorage: // 452
               vMessage = "El servicio SMTP no dispone de suficiente espacio de almacenamiento como para completar la solicitud";
               break;

               case SmtpStatusCode.LocalErrorInProcessing: // 451
               vMessage = "El servicio SMTP no puede completar la solicitud. Este error puede producirse si la dirección IP del cliente no puede resolverse (es decir, si una búsqueda inversa produjo un error). También puede recibir este error si el dominio del cliente se ha identificado como una retransmisión abierta u origen para el correo electrónico no solicitado (spam).";
               break;

               case SmtpStatusCode.MailboxBusy: // 450
               vMessage = "El buzón de destino se está utilizando en estos momentos.";
               break;

               case SmtpStatusCode.MailboxNameNotAllowed: // 553
               vMessage = "La sintaxis utilizada para especificar el buzón de destino es incorrecta.";
               break;

               case SmtpStatusCode.MailboxUnavailable: // 550
               vMessage = "No se ha encontrado el buzón de destino o no se ha podido obtener acceso al mismo.";
               break;

               case SmtpStatusCode.MustIssueStartTlsFirst: // 530
               vMessage = "El servidor SMTP está configurado para aceptar únicamente conexiones TLS y el cliente SMTP está intentando conectarse utilizando una conexión que no es TLS. Para solucionarlo, el usuario deberá establecer EnableSsl=true en el cliente SMTP";
               break;

               case SmtpStatusCode.Ok: // 250
               // An Ok status means the server accepted the message even though an exception was
               // raised, so the test counts as passed.
               vResult =  true;
               vMessage = "El mensaje de correo electrónico se ha enviado correctamente al servicio SMTP.";
               break;

               case SmtpStatusCode.ServiceClosingTransmissionChannel: // 221
               vMessage = "El servicio SMTP está cerrando el canal de transmisión.";
               break;

               case SmtpStatusCode.ServiceNotAvailable: // 421
               vMessage = "El servicio SMTP no está disponible; el servidor está cerrando el canal de transmisión.";
               break;

               case SmtpStatusCode.ServiceReady: // 220
               vMessage = "El servicio SMTP está listo.";
               break;

               case SmtpStatusCode.StartMailInput: // 354
               vMessage = "El servicio SMTP está listo para recibir el contenido del correo electrónico.";
               break;

               case SmtpStatusCode.SyntaxError: // 501
               vMessage = "La sintaxis utilizada para especificar un comando o parámetro es incorrecta.";
               break;

               case SmtpStatusCode.SystemStatus: // 211
               vMessage = "Estado del sistema o respuesta de ayuda del sistema.";
               break;

               case SmtpStatusCode.TransactionFailed: // 554
               vMessage = "Se ha producido un error en la transacción.";
               break;

               case SmtpStatusCode.UserNotLocalTryAlternatePath: // 551
               vMessage = "No se ha encontrado el buzón del usuario en el servidor receptor. Debería reenviar el correo utilizando la información de dirección suministrada.";
               break;

               case SmtpStatusCode.UserNotLocalWillForward: // 251
               vMessage = "No se ha encontrado el buzón del usuario en el servidor receptor; el servidor reenvía el correo electrónico";
               break;

               default:
               break;
            }
            LibMessages.MessageBox.Error(this, vMessage, "Error ejecutando prueba de envío");
         }
         catch (Exception ex)
         {
            LibMessages.RaiseError.ShowError(ex);
         }
         return vResult;
      }

      public override void InitializeViewModel(eAccionSR valAction)
      {
         base.InitializeViewModel(valAction);
         InitializeRibbon();
      }

      /// <summary>
      /// Removes the "Modificar" action from the "Acciones" ribbon group. InitializeViewModel calls
      /// this after the base initialisation.
      /// </summary>
      protected override void InitializeRibbon()
      {
         RibbonData.RemoveRibbonControl("Acciones", "Modificar");
      }

      /// <summary>
      /// Returns true at once when the stored record has accepted the agreement. Otherwise the
      /// agreement editor is shown and the record is read again. The result is the accepted flag
      /// from that second read, false when it still finds no record.
      /// </summary>
      public bool FueAceptadoElContrato()
      {
         bool vFueAceptado = true;
         SendMailStt vModel = FindCurrentRecord();
         if (vModel == null || !vModel.IsUserAgreementAcceptedAsBool)
         {
            LibMessages.EditViewModel.ShowEditor(new SendMailSttContratoDeUsoViewModel(), true);
            vModel = FindCurrentRecord();
            vFueAceptado = vModel != null && vModel.IsUserAgreementAcceptedAsBool;
         }
         return vFueAceptado;
      }

      /// <summary>
      /// The first of "gmail", "yahoo" and "live" that S1IsInS2 finds in the host picks the
      /// provider. An empty host gives Seleccionar, and any other host gives Personalizado. For
      /// example, "smtp.gmail.com" maps to Google and "mail.example.org" to Personalizado.
      /// </summary>
      private eServidorSmtp GetSmtpServer(string valHost)
      {
         eServidorSmtp vSmtpServer = eServidorSmtp.Personalizado;
         if (LibString.IsNullOrEmpty(valHost))
         {
            vSmtpServer = eServidorSmtp.Seleccionar;
         }
         else if (LibString.S1IsInS2("gmail", valHost))
         {
            vSmtpServer = eServidorSmtp.Google;
         }
         else if (LibString.S1IsInS2("yahoo", valHost))
         {
            vSmtpServer = eServidorSmtp.Yahoo;
         }
         else if (LibString.S1IsInS2("live", valHost))
         {
            vSmtpServer = eServidorSmtp.Microsoft;
         }
         return vSmtpServer;
      }

      /// <summary>
      /// A null or empty stored value returns an empty string without calling DecryptText.
      /// </summary>
      private string DesCrypt(string valClave)
      {
         string vResult = string.Empty;
         LibEncrypt encript = new LibEncrypt();
         if (!LibString.IsNullOrEmpty(valClave))
         {
            vResult = encript.DecryptText(valClave, "ENCRYPTION_KEY_PLACEHOLDER");
         }
         return vResult;
      }

      /// <summary>
      /// Outlook shows only its own tab and selects tab index 2. Every other mechanism shows the
      /// SMTP and advanced tabs and selects index 0.
      /// </summary>
      private void ShowOrHiddenTabItems()
      {
         if (DeliveryMethod == eMecanismoDeEnvioDeCorreo.Outlook)
         {
            IsVisibleTabItemConfigOutlook = true;
            IsVisibleTabItemConfigSmtp = false;
            IsVisibleTabItemsAdvancedOption = false;
            IndexTabControl = 2;
         }
         else
         {
            IsVisibleTabItemConfigOutlook = false;
            IsVisibleTabItemConfigSmtp = true;
            IsVisibleTabItemsAdvancedOption = true;
            IndexTabControl = 0;
         }
      }
   }
}
