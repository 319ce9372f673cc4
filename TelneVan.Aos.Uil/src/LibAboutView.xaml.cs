/*
 * Fills the About window once, from the AboutMessage given to the constructor, and keeps that
 * message for the click and link handlers that print reports, open the working directory or show
 * the licence window. Two conditions change what is shown and printed: a permission check moves
 * ProgramType into the title, and the Ecuador check swaps the site and contract links. Every
 * handler catches its own exceptions. It rethrows AccessViolationException and shows any other
 * error in a dialog, so a failing action never takes the window down.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Windows.Media.Imaging;
using TelneVan.Aos.Base;
using TelneVan.Aos.Base.Report;
using TelneVan.Aos.UI.Wpf;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.ARRpt;
using TelneVan.Aos.ARRpt.Reports;
using System.Diagnostics;
using TelneVan.Aos.DefGen;
using System.Windows.Forms.Integration;

namespace TelneVan.Aos.Uil
{
    public partial class LibAboutView: LibFrmGeneric
    {
        #region Variables
        public LibAboutView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Set only by the constructor that takes a message. The handlers below read it, so they
        /// depend on the window having been built through that constructor.
        /// </summary>
        AboutMessage _AboutMessage;

        public LibAboutView(AboutMessage initAboutMessage)
        {
            // Controls must exist and the message must be stored before InitializeControl, because
            // it writes into named controls using _AboutMessage.
            InitializeComponent();
            _AboutMessage = initAboutMessage;
            InitializeControl();
            // PreviewKeyDown tunnels from the window down, so Escape is seen even when a child
            // control has focus.
            this.PreviewKeyDown += new KeyEventHandler(CheckForSpecialKeys);
        }
        #endregion Variables

        private void InitializeControl()
        {
            lblProgramName.Content = _AboutMessage.ProgramName + "®";
            lblProgramType.Content = _AboutMessage.ProgramType;
            // With this permission the type becomes the title and the type line is blanked.
            // Imprimir_Click applies the same rule so the printed report matches the window.
            if (LibDefGen.HasAccessTo(eExtendedPermission.eCanBuildCNECuenta))
            {
                lblProgramName.Content = _AboutMessage.ProgramType + "®";
                lblProgramType.Content = "";
            }
            lblProgramVersionInfo.Content = LibDefGen.AjustaNumeroVersionSiAplica(_AboutMessage.ProgramVersion) + " del " + LibConvert.ToStr (_AboutMessage.ProgramVersionDate);
            lblLibVersionInfo.Content = _AboutMessage.LibVersion + " del " + LibConvert.ToStr (_AboutMessage.LibVersionDate);
            lblTypeDatabaseInfo.Content = _AboutMessage.TypeDatabase;
            lblDatabaseServerInfo.Content = _AboutMessage.DatabaseServer;
            // Both directory controls get the text, but each starts Collapsed in the markup and
            // only one is made visible below.
            lblWorkingDirectoryInfodatos.Text = _AboutMessage.WorkingDirectory;
            lblWorkingDirectoryInfoSinLink.Content = _AboutMessage.WorkingDirectory;
            lblDateComputeInfo.Content = LibConvert.ToStr(_AboutMessage.DateComputer, "dd/MM/yyyy");
            lblCurrentUserInfo.Content = _AboutMessage.CurrentUser;
            txtCyretraWebSiteUri.Text = _AboutMessage.CyretraWebSite;
            lblCyretraEMail.Content = _AboutMessage.CyretraEMail;
            lblCyretraPhoneNumber.Content = _AboutMessage.CyretraPhoneNumber;
            ImageIconoProducto.Source = GetIcono(_AboutMessage.IconoName);
            string baseMessage = "El uso de este programa está sujeto a los términos expresados en la Licencia de Uso. Al utilizar este programa, implícitamente acepta dichos términos";
            txtLicenseInfo.Text =  baseMessage;
            Imageyoutube.Source = GetIcono("youtube.ico");
            ImageInstagram.Source = GetIcono("instagram.ico");
            // In cloud mode the plain label is shown. Otherwise the hyperlink version is shown,
            // which opens the folder through WorkingDirectoryInfo_Click.
            if (LibDefGen.IsRunningCloudMode())
			{
                lblWorkingDirectoryInfoSinLink.Visibility = Visibility.Visible;
            }
            else
            {
                lblWorkingDirectoryInfo.Visibility = Visibility.Visible;
            }
            // Runs after the website text was set above, so it overrides it. The shown text and
            // the hyperlink target are separate controls, so both are replaced together.
            if (LibDefGen.ProgramInfo.IsCountryEcuador())
            {
                RedesSociales.Visibility = Visibility.Collapsed;
                HlContratoDeUso.NavigateUri = new Uri("https://www.distribuidor.example/contrato/");
                txtCyretraWebSiteUri.Text = "https://www.distribuidor.example";
                HlWebSite.NavigateUri = new Uri("https://www.distribuidor.example");
            }

        }


        /// <summary>
        /// Returns a constant pack URI into the same resource assembly and Images folder that
        /// GetIcono builds on.
        /// </summary>
        public string DisplayedImage
        {
            get { return @"/TelneVan.Aos.UI.WpfRD;component/Images/IVA.ico"; }
        }

        private void WorkingDirectoryInfo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Checked again here even though the link is hidden in cloud mode, so the folder
                // is never opened from a cloud session.
                if (!LibDefGen.IsRunningCloudMode())
                {
                    string param = _AboutMessage.WorkingDirectory;
                    // Ensures a trailing separator before appending the exe name, e.g.
                    // "C:\Windows" becomes "C:\Windows\" and then "C:\Windows\explorer.exe".
                    string explorer = LibIO.AddSlashCharToEndOfPathIfRequired(LibApp.WinDir());
                    if (!string.IsNullOrEmpty(param) && param.Length > 0)
                    {
                        // Quoting keeps a path with spaces as a single argument for explorer.
                        param = "\"" + param + "\"";
                    }
                    // The existence check uses the unquoted path from the message, not param.
                    if (LibIO.DirExists(_AboutMessage.WorkingDirectory))
                    {
                        LibDiagnostics.Shell(explorer + "explorer.exe", param, false, 1, ProcessWindowStyle.Maximized, true);
                    }
                    else
                    {
                        LibNotifier.Error(null, "No se encontró la ruta: '" + _AboutMessage.WorkingDirectory + "'", "Abrir Directorio de Trabajo");
                    }
                } 
            }
            catch (Exception ex)
            {
                if(ex is AccessViolationException)
                {
                    throw;
                }
                LibExceptionDisplay.Show(ex);
            }
        }

        private void CyretraWebSite_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                // Opens the URI through the shell's default handler. e.Uri is the clicked
                // hyperlink's NavigateUri, so the website and products links share this handler
                // and the Ecuador replacement takes effect.
                Process.Start(e.Uri.AbsoluteUri);
            }
            catch (Exception ex)
            {
                if(ex is AccessViolationException)
                {
                    throw;
                }
                // A failed launch shows a short alert instead of the exception details, unlike the
                // non-link handlers.
                LibNotifier.Alert(null, MessageErrorWeb(), "Navegación Sitio web");
            }
        }

        private void RedSocial_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                Process.Start(e.Uri.AbsoluteUri);
            }
            catch (Exception ex)
            {
                if (ex is AccessViolationException)
                {
                    throw;
                }
                LibNotifier.Alert(null, MessageErrorWeb(), "Redes sociales");
            }
        }

        private void Imprimir_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                string programName = _AboutMessage.ProgramName;
                string programType = _AboutMessage.ProgramType;
                if (LibDefGen.HasAccessTo(eExtendedPermission.eCanBuildCNECuenta))
                {
                    programName = _AboutMessage.ProgramType;
                    programType = "";
                }
                // The report is created for preview with PDF as its export format. RunReport must
                // build it before SendReportToDevice sends it to that device.
                LibAbout about = new LibAbout(ePrintingDevice.ePreview, eExportFileFormat.ePdf,
                                _AboutMessage.TypeDatabase, _AboutMessage.DatabaseServer, _AboutMessage.CurrentUser,
                                programName, programType);
                about.RunReport();
                about.SendReportToDevice();
            }
            catch (Exception ex)
            {
                if (ex is AccessViolationException)
                {
                    throw;
                }
                LibExceptionDisplay.Show(ex);
            }
        }

        private void VersionInstaladas_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same preview/PDF sequence as Imprimir_Click, but it needs no data from the
                // message.
                LibVersionsHistory Reporte = new LibVersionsHistory(ePrintingDevice.ePreview, eExportFileFormat.ePdf);
                Reporte.RunReport();
                Reporte.SendReportToDevice();
            }
            catch (Exception ex)
            {
                if (ex is AccessViolationException)
                {
                    throw;
                }
                LibExceptionDisplay.Show(ex);
            }
        }
        /// <summary>
        /// Builds a relative pack URI into the Images folder of the resource assembly, e.g.
        /// "youtube.ico" resolves to ".../component/Images/youtube.ico". UriSource can only be set
        /// between BeginInit and EndInit.
        /// </summary>
        private BitmapImage GetIcono(string valIconoName)
        {
            BitmapImage iconoAbout = new BitmapImage();
            iconoAbout.BeginInit();
            iconoAbout.UriSource = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/" + valIconoName, UriKind.Relative);
            iconoAbout.EndInit();
            return iconoAbout;
        }

        private void LibLicense_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                LibLicense libLicense = new LibLicense(_AboutMessage.Country);
                // Enables keyboard input for this WPF window when it runs alongside a Windows
                // Forms message loop. Show is modeless, so the licence window stays open
                // independently of this one.
                ElementHost.EnableModelessKeyboardInterop(libLicense);
                libLicense.Show();
            }
            catch (Exception ex)
            {
                if (ex is AccessViolationException)
                {
                    throw;
                }
                LibExceptionDisplay.Show(ex);
            }
        }

		/// <summary>
		/// Shared alert text for the three link handlers. Each handler passes its own caption.
		/// </summary>
		private string MessageErrorWeb()
        {
            return "En este momento no está disponible esta opción ";
        }

        private void CheckForSpecialKeys(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Escape)
                {
                    // Marked handled before closing so the key stops routing to other handlers.
                    e.Handled = true;
                    Close();
                }
            }
            catch (AccessViolationException)
            {
                throw;
            }
            catch (Exception ex)
            {
                LibMessages.RaiseError.ShowError(ex);
            }
        }

        private void TerminosCondiciones_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                // Used by the contract link, whose target the Ecuador branch may have replaced.
                Process.Start(e.Uri.AbsoluteUri);
            }
            catch (Exception ex)
            {
                if (ex is AccessViolationException)
                {
                    throw;
                }
                LibNotifier.Alert(null, MessageErrorWeb(), "Terminos y Condiciones");
            }
        }
    }
}
