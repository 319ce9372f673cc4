/*
 * Shows an error window for an exception and lets the user print, export, copy or send the error
 * details. The detailed constructor stores the texts it receives and adds up to two levels of
 * inner exceptions. SetFormValues then copies those properties into the text blocks, so the
 * properties must be set before that call. ErroInfo builds one plain-text report from the text
 * blocks and the program data set by SetInfoOfProgram, and Print, Export, Copy and the support
 * request all use that report, so SetInfoOfProgram has to be called before the user reaches those
 * buttons. Each event handler shows unexpected errors in a message box and rethrows only
 * AccessViolationException.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using TelneVan.Aos.Base;
using TelneVan.Aos.Cnf;
using TelneVan.Aos.DefGen;
using TelneVan.Aos.UI.Mvvm.Messaging;

namespace TelneVan.Aos.UI.Wpf
{
    /// <summary>
    /// Interaction logic for LibFrmExceptionMsg.xaml
    /// </summary>
    internal partial class LibFrmExceptionMsg : Window
    {
        /// <summary>
        /// Text of the inner exceptions; the detailed constructor replaces it, and SetFormValues
        /// shows it in tbkInnerException.
        /// </summary>
        private StringBuilder InnerExceptionInfo { get; } = new StringBuilder();

        /// <summary>
        /// Assigned only in the detailed constructor, after SetFormValues; with the parameterless
        /// constructor it stays null, so the date part of the report header is empty.
        /// </summary>
        private string DateAndTimeInfo { get; } = null;
        /// <summary>
        /// Prefix of the exported file name, set by SetInfoOfProgram.
        /// </summary>
        private string CyretraProgramInitials { get; set; }

        public string Description { get; set; }
        public string ExceptionType { get; set; }
        public string StackTrace { get; set; }
        public string LastSql { get; set; }
        public string AdditionalInfo { get; set; }
        public string RecordUserName { get; set; }
        public string CompanyName { get; private set; }
        public string CyretraProgramName { get; private set; }
        public string CyretraProgramVersion { get; private set; }
        public string CurrentRegSettings { get; set; }

        public LibFrmExceptionMsg()
        {
            InitializeComponent();
            InitializeEvents();

            // With every text property still null, the window shows empty texts plus the
            // connection lines that SetFormValues adds, and the title stays "ERROR".
            SetFormValues();
        }

        public LibFrmExceptionMsg(Exception valException, string initDescription, string intiExceptionType,
            string initStackTrace, string initLastSql, string intiAdditionalInfo, string initRecordUserName)
        {
            // Any failure while building the window is shown in a message box instead of
            // propagating, so the window can be left partly filled; only AccessViolationException
            // is rethrown.
            try
            {
                InitializeComponent();
                InitializeEvents();

                Description = initDescription;
                ExceptionType = intiExceptionType;
                StackTrace = initStackTrace;
                LastSql = initLastSql;
                AdditionalInfo = intiAdditionalInfo;
                RecordUserName = initRecordUserName;

                // Only the first two inner levels are recorded: the direct inner exception as L2
                // and its own inner exception as L1, each as a type name line followed by its
                // message.
                InnerExceptionInfo = new StringBuilder();
                if (valException.InnerException != null)
                {
                    InnerExceptionInfo.AppendLine("L2: " + valException.InnerException.GetType() + "\n" +
                                                  valException.InnerException.Message);
                    if (valException.InnerException.InnerException != null)
                    {
                        InnerExceptionInfo.AppendLine("L1: " + valException.InnerException.InnerException.GetType() + "\n" +
                                                      valException.InnerException.InnerException.Message);
                    }
                }

                // SetFormValues reads the properties assigned above, so it has to come after them.
                SetFormValues();
                // Replaces the "ERROR" title that SetFormValues has just set.
                Title = "*** ERROR ***";
                DateAndTimeInfo = DateTime.Now.ToShortDateString() + " - " + DateTime.Now.ToShortTimeString();

                // When buttons may take focus, OK becomes the default button that Enter activates
                // and gets the focus within the window; otherwise Enter does not trigger it.
                if (LibMessages.AllowButtonsToGetFocus)
                {
                    btnOk.IsDefault = true;
                    FocusManager.SetFocusedElement(this, btnOk);
                }
                else
                {
                    btnOk.IsDefault = false;
                }
            }
            catch (Exception ex)
            {
                if (ex is AccessViolationException)
                    throw;
                MessageBox.Show(ex.ToString(), "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void InitializeEvents()
        {
            btnOk.Click += new RoutedEventHandler(btnOk_Click);
            btnExport.Click += new RoutedEventHandler(btnExport_Click);
            btnPrint.Click += new RoutedEventHandler(btnPrint_Click);
            btnCopy.Click += new RoutedEventHandler(btnCopy_Click);
            btnRequestSupport.Click += new RoutedEventHandler(btnRequestSupport_Click);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Close();
            }
            catch (Exception ex)
            {
                if (ex is AccessViolationException)
                {
                    throw;
                }
                MessageBox.Show(ex.ToString());
            }
        }

        private void btnMin_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                WindowState = WindowState.Minimized;
            }
            catch (Exception ex)
            {
                if (ex is AccessViolationException)
                {
                    throw;
                }
                MessageBox.Show(ex.ToString());
            }
        }

        private void btnMax_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Toggles between maximized and normal, the same switch that Maximize performs.
                if (WindowState == WindowState.Maximized)
                {
                    WindowState = WindowState.Normal;
                }
                else
                {
                    WindowState = WindowState.Maximized;
                }
            }
            catch (Exception ex)
            {
                if (ex is AccessViolationException)
                {
                    throw;
                }
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Double-clicking the title label toggles between maximized and normal, the same as the
        /// maximize button.
        /// </summary>
        private void lblWindowsTitle_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Maximize();
            }
            catch (Exception ex)
            {
                if (ex is AccessViolationException)
                {
                    throw;
                }
                MessageBox.Show(ex.ToString());
            }
        }

        private void Maximize()
        {
            if (WindowState == WindowState.Maximized)
            {
                WindowState = WindowState.Normal;
            }
            else
            {
                WindowState = WindowState.Maximized;
            }
        }

        private void lblWindowsTitle_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragMove works only while the left mouse button is pressed and throws otherwise;
                // that case ends up in the message box below.
                DragMove();
            }
            catch (Exception ex)
            {
                if (ex is AccessViolationException)
                {
                    throw;
                }
                MessageBox.Show(ex.ToString());
            }
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Print();
            }
            catch (Exception ex)
            {
                if (ex is AccessViolationException)
                {
                    throw;
                }
                MessageBox.Show(ex.ToString(), "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Export();
            }
            catch (Exception ex)
            {
                if (ex is AccessViolationException)
                {
                    throw;
                }
                MessageBox.Show(ex.ToString(), "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnCopy_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Copy();
            }
            catch (Exception ex)
            {
                if (ex is AccessViolationException)
                {
                    throw;
                }
                MessageBox.Show(ex.ToString(), "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Close();
            }
            catch (Exception ex)
            {
                if (ex is AccessViolationException)
                {
                    throw;
                }
                MessageBox.Show(ex.ToString(), "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// The window closes only when LibMessagesBase.RequestSupportOnline.Send reports success;
        /// otherwise it stays open, so the user can still print, export or copy.
        /// </summary>
        private void btnRequestSupport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                RequestSupportMessage msgSupport = new RequestSupportMessage();
                msgSupport.IsError = true;
                // The report is built from the text blocks at click time, so it carries exactly
                // what the window shows.
                msgSupport.ErrorInfo = ErroInfo();
                if (msgSupport != null)
                {
                    if (LibMessagesBase.RequestSupportOnline.Send(msgSupport))
                    {
                        Close();
                    }
                }
            }
            catch (Exception ex)
            {
                if (ex is AccessViolationException)
                    throw;
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Must run after the text properties are set. It changes StackTrace and AdditionalInfo
        /// themselves, so each call appends the module and connection lines again.
        /// </summary>
        private void SetFormValues()
        {
            Title = "ERROR";
            // Example: RecordUserName "Compras" adds two line breaks and "Módulo: Compras" below
            // the stack trace.
            if (!LibString.IsNullOrEmpty(RecordUserName))
            {
                StackTrace = StackTrace + "\r\n\r\nMódulo: " + RecordUserName;
            }
            tbkDescription.Text = Description;
            tbkExceptionType.Text = ExceptionType;
            tbkStackTrace.Text = StackTrace;
            tbkLastSql.Text = LastSql;
            // Called before AdditionalInfo is copied to its text block, so the database and server
            // lines are displayed.
            AddInfoConexionAdditionalInfo();
            tbkAdditionalInfo.Text = AdditionalInfo;
            tbkInnerException.Text = InnerExceptionInfo.ToString();
            // Resets the window to its minimum size each time the values are filled.
            Width = MinWidth;
            Height = MinHeight;

            // The support button is hidden for demo programs and internal systems, and when the
            // program initials match the MiBackup initials, compared case-insensitively. Hidden
            // keeps the button's layout space. If any of these checks throws, the error is ignored
            // and the button stays visible.
            try
            {
                bool isMiBackup = false;
                if (LibDefGen.ProgramInfo != null)
                {
                    isMiBackup = LibDefGen.ProgramInfo.ProgramInitials.Equals(LibProduct.GetInitialsMiBackup(),
                        StringComparison.CurrentCultureIgnoreCase);
                }

                if (LibDefGen.IsDemoProgram || LibDefGen.IsInternalSystem() || isMiBackup)
                {
                    btnRequestSupport.Visibility = Visibility.Hidden;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Stores the program data that only ErroInfo and Export read. The database version is
        /// folded into the version text, so version "5.1" with database "12" becomes "5.1###(12)".
        /// </summary>
        public void SetInfoOfProgram(string valCurrentCompanyName, string valProgramName, string valProgramVersion,
            string valDbVersion, string valProgramInitials)
        {
            CompanyName = valCurrentCompanyName;
            CyretraProgramName = valProgramName;
            CyretraProgramVersion = valProgramVersion + "###(" + valDbVersion + ")";
            CyretraProgramInitials = valProgramInitials;
        }

        /// <summary>
        /// Prints only when the print dialog returns true; a cancelled or closed dialog returns
        /// false or null and nothing is printed. The window title becomes the print job
        /// description.
        /// </summary>
        private void Print()
        {
            try
            {
                PrintDialog printDialog = new PrintDialog();

                bool? result = printDialog.ShowDialog();
                if (result != null && (bool)result)
                {
                    printDialog.PrintDocument(((IDocumentPaginatorSource)GetFlowDocument(ErroInfo())).DocumentPaginator, Title);
                }
            }
            catch (Exception ex)
            {
                if (ex is AccessViolationException)
                {
                    throw;
                }
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Puts the whole report into one Run inside one Paragraph and lays it out on a letter
        /// page. At 96 device-independent units per inch, 8.5 by 11 inches gives 816 by 1056, with
        /// a 48-unit (half-inch) margin on every side.
        /// </summary>
        private FlowDocument GetFlowDocument(string valInfoToPrint)
        {
            Run documentoRun = new Run();

            documentoRun.Text = valInfoToPrint;

            Paragraph paragraph = new Paragraph();
            paragraph.Inlines.Add(documentoRun);

            return new FlowDocument(paragraph)
            {
                PageWidth = 8.5 * 96,
                PageHeight = 11 * 96,
                PagePadding = new Thickness(48, 48, 48, 48),
                FontFamily = new FontFamily("Arial"),
                FontSize = 12
            };
        }

        /// <summary>
        /// Writes the report to "&lt;initials&gt;-Mensaje de Error.txt" in the current program's
        /// user data folder, replacing any earlier export because append is false. The folder comes
        /// from LibDefGen.ProgramInfo, while the prefix comes from SetInfoOfProgram; with no
        /// initials set, the name is just "-Mensaje de Error.txt".
        /// </summary>
        private void Export()
        {
            try
            {
                string fileAndPath = Path.Combine(LibDefGen.DataPathUser(LibDefGen.ProgramInfo.ProgramInitials),
                    CyretraProgramInitials + "-Mensaje de Error.txt");

                WriteLineInFile(fileAndPath, ErroInfo(), false);
                MessageBox.Show("Ha finalizado la exportación del error hacia el archivo: '" + fileAndPath + "'", Title);
            }
            catch (Exception ex)
            {
                if (ex is AccessViolationException)
                {
                    throw;
                }
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Clipboard access throws a COMException while another process holds the clipboard open,
        /// so that case gets a retry message instead of the full exception text.
        /// </summary>
        private void Copy()
        {
            try
            {
                Clipboard.Clear();
                Clipboard.SetText(ErroInfo());
            }
            catch (COMException)
            {
                MessageBox.Show("No se pudo tener acceso al portapapeles, por favor intente nuevamente.",
                    "Información", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                if (ex is AccessViolationException)
                {
                    throw;
                }
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Builds the report from the text blocks rather than the properties, so it reflects what
        /// is displayed. The date lands on the same line as "Error en Proceso" because that line
        /// uses Append. The last SQL, inner exception and additional info sections are written only
        /// when their text is non-empty.
        /// </summary>
        private string ErroInfo()
        {
            StringBuilder strInformation = new StringBuilder();

            strInformation.AppendLine("*****************************************************");
            strInformation.Append("Error en Proceso");
            strInformation.AppendLine("          " + DateAndTimeInfo);
            strInformation.AppendLine("*****************************************************");
            strInformation.AppendLine("Nombre del Programa:");
            strInformation.AppendLine("     " + CyretraProgramName);
            strInformation.AppendLine("Versión del Programa:");
            strInformation.AppendLine("     " + CyretraProgramVersion);
            strInformation.AppendLine("Descripción:");
            strInformation.AppendLine(tbkDescription.Text);
            strInformation.AppendLine();
            strInformation.AppendLine("Tipo de Excepción:");
            strInformation.AppendLine(tbkExceptionType.Text);
            strInformation.AppendLine();
            strInformation.AppendLine("Pila de Llamadas:");
            strInformation.AppendLine(tbkStackTrace.Text);
            strInformation.AppendLine();
            if (tbkLastSql.Text != null && tbkLastSql.Text.Length > 0)
            {
                strInformation.AppendLine("Última Sql ejecutado:");
                strInformation.AppendLine(tbkLastSql.Text);
                strInformation.AppendLine();
            }
            if (tbkInnerException.Text != null && tbkInnerException.Text.Length > 0)
            {
                strInformation.AppendLine("Excepción Interna:");
                strInformation.AppendLine(tbkInnerException.Text);
                strInformation.AppendLine();
            }
            if (tbkAdditionalInfo.Text != null && tbkAdditionalInfo.Text.Length > 0)
            {
                strInformation.AppendLine("Información Adicional:");
                strInformation.AppendLine(tbkAdditionalInfo.Text);
            }
            return strInformation.ToString();
        }

        /// <summary>
        /// Does nothing for a null or empty path. Otherwise it creates the missing folder and
        /// writes valLine followed by a line break, appending or overwriting according to
        /// valAppend, in the system default encoding.
        /// </summary>
        private void WriteLineInFile(string valPathAndFileName, string valLine, bool valAppend)
        {
            if ((valPathAndFileName != null) && (valPathAndFileName.Length > 0))
            {
                string directoryPath = Path.GetDirectoryName(valPathAndFileName);
                if ((directoryPath.Length > 0) && (!Directory.Exists(directoryPath)))
                {
                    Directory.CreateDirectory(directoryPath);
                }

                StreamWriter fOut = new StreamWriter(valPathAndFileName, valAppend, Encoding.Default);
                fOut.WriteLine(valLine);
                fOut.Flush();
                fOut.Close();
                fOut = null;
            }
        }

        /// <summary>
        /// Appends the database name and server taken from the "Datos" connection string to
        /// AdditionalInfo. The two line breaks are added even when no connection is configured. Any
        /// error other than AccessViolationException is ignored, leaving the text as far as it got.
        /// </summary>
        private void AddInfoConexionAdditionalInfo()
        {
            try
            {
                string baseDatosNombre = string.Empty;
                string servidorNombre = string.Empty;

                LibAppConfig libAppConfig = new LibAppConfig();
                string connectionsDatos = libAppConfig.ReadCnn("Datos");
                if (!LibString.IsNullOrEmpty(connectionsDatos))
                {
                    baseDatosNombre = "Base de Datos:" + libAppConfig.ExtractCnnParameterValue("Datos", "Initial Catalog");
                    servidorNombre = "Servidor:" + libAppConfig.ExtractCnnParameterValue("Datos", "Data Source");
                }
                AdditionalInfo = AdditionalInfo + "\r\n" + baseDatosNombre;
                AdditionalInfo = AdditionalInfo + "\r\n" + servidorNombre;
            }
            catch (AccessViolationException)
            {
                throw;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Turns window transparency off when the DISABLEUIBASESTYLE setting says so, and also when
        /// reading that setting fails. WPF accepts AllowsTransparency only before the window is
        /// shown.
        /// </summary>
        private void InitializeAllowsTransparency()
        {
            try
            {
                bool allowsTransparency = true;
                if (DisableUiBaseStyle())
                {
                    allowsTransparency = false;
                }
                AllowsTransparency = allowsTransparency;
            }
            catch (Exception ex)
            {
                if (ex is AccessViolationException)
                {
                    throw;
                }
                AllowsTransparency = false;
            }
        }

        /// <summary>
        /// A missing or empty DISABLEUIBASESTYLE value is read as "N" before LibConvert.SNToBool
        /// converts it.
        /// </summary>
        private bool DisableUiBaseStyle()
        {
            bool retVal = false;
            string valueToRead = LibAppSettings.ReadAppSettingsKey("DISABLEUIBASESTYLE");
            if (string.IsNullOrEmpty(valueToRead))
            {
                valueToRead = "N";
            }
            retVal = LibConvert.SNToBool(valueToRead);

            return retVal;
        }
    }
}
