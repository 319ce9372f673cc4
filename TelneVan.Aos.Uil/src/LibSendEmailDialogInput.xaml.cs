/*
 * Collects a recipient address and mails the report to it. Continue builds the message, and
 * validation runs first: an empty or malformed address shows an error and yields null, so the
 * dialog stays open for correction. Otherwise the subject and body come from the cleaned report
 * name, and the file at the stored path is attached when it exists. The send result becomes the
 * dialog result, while Cancel only warns and closes.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using TelneVan.Aos.Base;
using TelneVan.Aos.UI.Wpf;
using Microsoft.Win32;

namespace TelneVan.Aos.Uil
{
    public partial class LibSendEmailDialogInput : LibFrmGeneric
    {
        /// <summary>
        /// Set only by the three-argument constructor. The parameterless one leaves both fields
        /// null.
        /// </summary>
        private string _reportName;
        private string _path;

        public LibSendEmailDialogInput()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor de la clase.
        /// </summary>
        public LibSendEmailDialogInput(string initPath, string initReportName, string initEmailAddress)
        {
            InitializeComponent();
            _reportName = initReportName;
            _path = initPath;
            txtDestinatario.Text = initEmailAddress;
        }

        private void btnContinue_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SendMailMessage sendMailMessage = InitSendMailMessage();
                if (sendMailMessage != null)
                {
                    sendMailMessage.SendTo = txtDestinatario.Text;
                    // The value returned by the send helper becomes DialogResult, so the caller of
                    // ShowDialog sees that outcome.
                    this.DialogResult = LibMessagesBase.SendMail.Send(this, sendMailMessage);
                    Close();
                }
            }
            catch (Exception exc)
            {
                // Access violations are rethrown rather than displayed. Every other exception is
                // shown to the user and the dialog stays open.
                if (exc is System.AccessViolationException)
                {
                    throw;
                }
                LibExceptionDisplay.Show(exc);
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                LibNotifier.Warning(null, "El proceso ha sido cancelado por el usuario.");
                // DialogResult is never set here, so ShowDialog returns false to the caller.
                Close();
            }
            catch (Exception exc)
            {
                if (exc is System.AccessViolationException)
                {
                    throw;
                }
                LibExceptionDisplay.Show(exc);
            }
        }
        /// <summary>
        /// Remove the invalid or extra characters from a ReportName
        /// </summary>
        private string ReportNameToFileName()
        {
            // There are two passes because GetInvalidPathChars omits file-name separators such as
            // \ / : * ?, and the second pass removes them. The cleaned name serves as the subject
            // and body text.
            string fileName = LibString.EraseInvalidCharsFromText(_reportName, System.IO.Path.GetInvalidPathChars());
            fileName = LibString.EraseInvalidCharsFromText(fileName, @"\/:*?<>|");
            return fileName;
        }

        private SendMailMessage InitSendMailMessage()
        {
            SendMailMessage sendMailMessage = null;
            string fileName = ReportNameToFileName();
            if (ContinueSendingMail())
            {
                sendMailMessage = new SendMailMessage();
                sendMailMessage.Subject = fileName;
                sendMailMessage.HtmlBody = "Adjunto envío el informe: " + fileName;
                sendMailMessage.MailCurrentCompany = LibSessionParameters.EmailCurrentCompany;
                sendMailMessage.SessionParameters = LibSessionParameters.SessionParameters;
                // A missing file is not an error. The mail is then built without an attachment.
                if (LibIO.FileExists(_path))
                {
                    sendMailMessage.AttachmentFilesList = _path;
                }
            }
            return sendMailMessage;
        }

        private bool ContinueSendingMail()
        {
            string email = txtDestinatario.Text;
            string valErrorMessage = "";
            // valErrorMessage carries the specific reason, either empty or malformed, shown in the
            // error box.
            bool isValidEmail = IsValidEmail(email, out valErrorMessage);
            if (!isValidEmail)
            {
                LibNotifier.Error(null, valErrorMessage, "Validación de Datos de envío de correo");
            }
            return isValidEmail;
        }
        /// <summary>
        /// Verifica que el formato del mail sea válido. 
        /// </summary>
        private bool IsValidEmail(string valEmail, out string valErrorMessage)
        {
            bool isValidEmail = true;
            valErrorMessage = "";
            string patternEmail = @"^[\w!#$%&'*+\-/=?\^_`{|}~]+(\.[\w!#$%&'*+\-/=?\^_`{|}~]+)*@((([\-\w]+\.)+[a-zA-Z]{2,})|(([0-9]{1,3}\.){3}[0-9]{1,3}))$";
            System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(patternEmail);
            // Emptiness is tested first, so an empty field gets the "required" message instead of
            // the format message.
            if (LibString.IsNullOrEmpty(valEmail))
            {
                isValidEmail = false;
                valErrorMessage = "El campo Destinatario es requerido.";
            }
            else if (!r.IsMatch(valEmail))
            {
                isValidEmail = false;
                valErrorMessage = "La dirección de correo del destinatario está incorrecta o incompleta.";
            }
            return isValidEmail;
        }

        private class DocumentOption
        {
            public string Display { get; set; }
            public int Value { get; set; }

            public DocumentOption(string vDisplay, int vValue)
            {
                Display = vDisplay;
                Value = vValue;
            }
        }
    }
}
