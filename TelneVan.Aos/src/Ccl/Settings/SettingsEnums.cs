/*
 * The choices of the settings records. Each is stored in a char(1) column as 001 stores an enum
 * (LibConvert.EnumToDbValue: "0", "1", ...).
 */
using TelneVan.Aos.Base;

namespace TelneVan.Aos.Ccl.Settings {
   public enum eMecanismoDeEnvioDeCorreo {
      Implicito,
      Outlook,
      // Otros nombres de los mismos valores en las vistas.
      CorreoSalienteSmtp = Implicito
   }

   /// <summary>
   /// The name of a provider is the key LibSendMailSttNav.GetSMTPSettings looks up.
   /// </summary>
   public enum eServidorSmtp {
      Seleccionar,
      Personalizado,
      Google,
      Yahoo,
      Microsoft,
      // Otros nombres de los mismos valores en las vistas.
      NoEspecificado = Seleccionar,
      SelecciónManual = Personalizado,
      Gmail = Google,
      Outlook = Microsoft
   }

   /// <summary>
   /// The texts are the sender sources LibSendMail reads from GetSendMailStt.
   /// </summary>
   public enum eOrigenRemitenteDeCorreo {
      [LibEnumDescription("Seleccionar")]
      SeleccionUsuario,
      [LibEnumDescription("Correo único")]
      PorUsuario,
      [LibEnumDescription("Cuenta de confianza")]
      CuentaConfiablePorUsuario,
      [LibEnumDescription("Correo en la ficha del usuario")]
      CuentaConfiableSeleccionUsuario,
      [LibEnumDescription("Correo en la ficha de la compañía")]
      CuentaConfiableSeleccionCompania,
      // Otros nombres de los mismos valores en las vistas.
      NoEspecificado = SeleccionUsuario,
      CuentaPersonalActualUsuario = PorUsuario,
      CuentaDeConfianza = CuentaConfiablePorUsuario,
      CuentaPersonalDeCadaUsuario = CuentaConfiableSeleccionUsuario
   }

   public enum eCompressionType {
      Win95Sr2,
      WinXP,
      ZipDefaultComp,
      ZipMaxComp,
      Rar,
      NoCompression,
      Zip
   }

   public enum eChooseCompanyMode {
      Lista,
      UltimaUsada
   }

   public enum eOverwriteRestoreErrorLog {
      No,
      Si
   }
}
