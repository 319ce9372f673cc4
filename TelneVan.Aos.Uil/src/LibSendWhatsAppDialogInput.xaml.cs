/*
 * Collects a recipient phone number, checks it, and sends a message with an optional report
 * attachment through GLibMessages.SendWhatsApp. The constructor pre-fills the text box with the
 * given number. On Continue, a message is built only if the text box passes validation, and the
 * edited text-box value becomes the final phone number. The dialog closes after sending or
 * cancelling, but stays open when validation fails.
 */
using TelneVan.Aos.Base;
using TelneVan.Aos.UI.Wpf;
using System;
using System.Text.RegularExpressions;
using System.Windows;
using GLibMessages = TelneVan.Aos.Base.LibMessagesBase;

namespace TelneVan.Aos.Uil {
   public partial class LibSendWhatsAppDialogInput : LibFrmGeneric {
      string _reportName, _pathReport, _phoneNumber, _Message;

      public LibSendWhatsAppDialogInput() {
         InitializeComponent();
      }

      /// <summary>
      /// The phone number is shown for editing, and what the user leaves in the text box is what
      /// gets sent.
      /// </summary>
      public LibSendWhatsAppDialogInput(string initPath, string initReportName, string initPhoneNumber, string initMessage) {
         InitializeComponent();
         _reportName = initReportName;
         _pathReport = initPath;
         _phoneNumber = initPhoneNumber;
         _Message = initMessage;
         txtDestinatario.Text = _phoneNumber;


      }

      /// <summary>
      /// If validation fails, InitSendWhatsAppMessage returns null, so nothing is sent and the dialog
      /// stays open for correction. AccessViolationException is rethrown; any other exception is
      /// shown to the user.
      /// </summary>
      private void btnContinue_Click(object sender, RoutedEventArgs e) {
         try {
            SendWhatsAppMessage sendWhatsAppMessage = InitSendWhatsAppMessage();
            if (sendWhatsAppMessage != null) {
               sendWhatsAppMessage.PhoneNumber = txtDestinatario.Text;
               DialogResult = GLibMessages.SendWhatsApp.Send(this, sendWhatsAppMessage);
               Close();
            }

         } catch (Exception exc) {
            if (exc is AccessViolationException) {
               throw;
            }
            LibExceptionDisplay.Show(exc);
         }
      }

      private void btnCancel_Click(object sender, RoutedEventArgs e) {
         try {
            LibNotifier.Warning(null, "El proceso ha sido cancelado por el usuario.");
            Close();
         } catch (Exception exc) {
            if (exc is AccessViolationException) {
               throw;
            }
            LibExceptionDisplay.Show(exc);
         }
      }

      /// <summary>
      /// Removes the platform's invalid path characters first, then the file-name characters listed
      /// in the second call.
      /// </summary>
      private string ReportNameToFileName() {
         //Errores de entrada de caracteres en nombre de archivos.
         string pReportNameToFile = LibString.EraseInvalidCharsFromText(_reportName, System.IO.Path.GetInvalidPathChars());
         pReportNameToFile = LibString.EraseInvalidCharsFromText(pReportNameToFile, "\\/:*?<>|");
         return pReportNameToFile;
      }

      /// <summary>
      /// Returns null when validation fails. If no file exists at _pathReport, the message is sent
      /// without an attachment.
      /// </summary>
      private SendWhatsAppMessage InitSendWhatsAppMessage() {
         SendWhatsAppMessage result = null;
         string pReportFileName = ReportNameToFileName();
         if (ContinueSending()) {
            result = new SendWhatsAppMessage();
            result.PhoneNumber = _phoneNumber;
            result.Message = _Message;
            if (LibIO.FileExists(_pathReport)) {
               result.AttachmentFile = _pathReport;
            }
         }
         return result;
      }

      private bool ContinueSending() {
         string vPhoneNumber;
         string vErrorMessage;
         vPhoneNumber = txtDestinatario.Text;

         vErrorMessage = "";
         bool valid = IsValid(vPhoneNumber, out vErrorMessage);
         if (!valid) {
            LibNotifier.Error(null,vErrorMessage, "Validación de Datos de envío de whatsapp");
         }

         return valid;
      }


      /// <summary>
      /// The empty check runs before the pattern, so a blank field gets the "required" message
      /// rather than the format one.
      /// </summary>
      private bool IsValid(string valPhoneNumber, out string valErrorMessage) {
         bool pResult = true;
         valErrorMessage = "";
         // Allows an optional +, three digits optionally in parentheses, three digits, and then
         // four to six digits, with optional dash, space or dot separators. For example, "(555)
         // 123-4567" and "5551234567" match, but "555-123" does not.
         string vPattern = "^[\\+]?[(]?[0-9]{3}[)]?[-\\s\\.]?[0-9]{3}[-\\s\\.]?[0-9]{4,6}$";
         Regex regex = new Regex(vPattern);
         if (LibString.IsNullOrEmpty(valPhoneNumber)) {
            pResult = false;
            valErrorMessage = "El campo Destinatario es requerido.";
         } else {
            if (!regex.IsMatch(valPhoneNumber)) {
               pResult = false;
               valErrorMessage = "El número de teléfono del destinatario está incorrecto o incompleto.";
            }
         }
         return pResult;
      }

      class DocumentOption {
         public string Display { get; set; }
         public int Value { get; set; }
         public DocumentOption(string vDisplay, int vValue) {
            this.Display = vDisplay;
            this.Value = vValue;
         }
      }
   }
}
