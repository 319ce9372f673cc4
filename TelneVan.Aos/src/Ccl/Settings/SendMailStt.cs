/*
 * The mail settings record (one row, Consecutivo 1). SenderPtp is kept encrypted in the table;
 * LibSendMailSttNav encrypts it when it stores the record and the screens decrypt it to edit it.
 * SmtpServerAsEnum is not stored: the screens work it out from Host.
 */
using System;

namespace TelneVan.Aos.Ccl.Settings {
   public class SendMailStt {
      public int Consecutivo { get; set; }
      public eMecanismoDeEnvioDeCorreo DeliveryMethodAsEnum { get; set; }
      public eServidorSmtp SmtpServerAsEnum { get; set; }
      public string Host { get; set; }
      public string Port { get; set; }
      public bool UseSSLTLSAsBool { get; set; }
      public eOrigenRemitenteDeCorreo SenderSourceAsEnum { get; set; }
      public string SenderAddress { get; set; }
      public string SenderPtp { get; set; }
      public bool DeseaGuardarLaclaveAsBool { get; set; }
      public bool ReceiveCopyAsBool { get; set; }
      public int TimeOut { get; set; }
      public int Retries { get; set; }
      public bool IsUserAgreementAcceptedAsBool { get; set; }
      public string NombreOperador { get; set; }
      public DateTime FechaUltimaModificacion { get; set; }

      public SendMailStt() {
         Clear();
      }

      public void Clear() {
         Consecutivo = 1;
         DeliveryMethodAsEnum = eMecanismoDeEnvioDeCorreo.Implicito;
         SmtpServerAsEnum = eServidorSmtp.Seleccionar;
         Host = string.Empty;
         Port = string.Empty;
         UseSSLTLSAsBool = false;
         SenderSourceAsEnum = eOrigenRemitenteDeCorreo.SeleccionUsuario;
         SenderAddress = string.Empty;
         SenderPtp = string.Empty;
         DeseaGuardarLaclaveAsBool = false;
         ReceiveCopyAsBool = false;
         TimeOut = 0;
         Retries = 0;
         IsUserAgreementAcceptedAsBool = false;
         NombreOperador = string.Empty;
         FechaUltimaModificacion = LibDate.Today();
      }
   }
}
