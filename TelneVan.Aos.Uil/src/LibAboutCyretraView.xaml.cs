/*
 * Shows an about window whose labels are filled with the web site, e-mail and address text
 * returned by LibDefGen. Pressing Escape closes the window. Following the web link starts that
 * link through Process.Start, and a failure there raises an alert rather than an error. Apart from
 * AccessViolationException, which is rethrown, the Escape handler reports its errors through
 * LibMessages.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using System.Windows.Threading;
using TelneVan.Aos.DefGen;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.UI.Wpf;
using NotifierWpf = TelneVan.Aos.UI.Wpf.LibNotifier;

namespace TelneVan.Aos.Uil {
    public partial class LibAboutCyretraView : LibFrmGeneric {
        #region Private properties
        AboutMessage _AboutMessage;
        #endregion //Private properties
        #region constructors

        public LibAboutCyretraView() {
            InitializeComponent();
            InitializeControl();
            // PreviewKeyDown tunnels from the window down, so Escape reaches this handler before
            // any focused child control can consume it.
            this.PreviewKeyDown += new KeyEventHandler(CheckForSpecialKeys);
        }
        #endregion //constructors

        #region Private methods
        private void InitializeControl() {
            lblMensajeWebSite.Text = "Visite nuestro centro de servicios en ";
            lblWebSite.Text = LibDefGen.CyretraWebSite();
            lblEmail.Text = "e-mail: " + LibDefGen.CyretraEMail();
            // The leading line break makes the address start one line lower inside its own label.
            lblAddress.Text = Environment.NewLine + LibDefGen.CyretraAddress();
        }

        private BitmapImage GetIcono(string valIconoName) {
            // With the parameterless constructor, UriSource must be set between BeginInit and
            // EndInit for the image to load; the relative URI points into the Images folder of the
            // TelneVan.Aos.UI.WpfRD assembly.
            BitmapImage bImage = new BitmapImage();
            bImage.BeginInit();
            bImage.UriSource = new Uri(@"/TelneVan.Aos.UI.WpfRD;component/Images/" + valIconoName, UriKind.Relative);
            bImage.EndInit();
            return bImage;
        }

        private void CheckForSpecialKeys(object sender, KeyEventArgs e) {
            try {
            if (e.Key == Key.Escape) {
                // Marking the key handled stops it from travelling on to child controls of a
                // window that is closing.
                e.Handled = true;
                this.Close();
            }
            } catch (AccessViolationException) {
                throw;
            } catch (Exception Ex) {
                LibMessages.RaiseError.ShowError(Ex);
            }
        }

        #endregion
        #region Event Handlers

        private void CyretraWebSite_RequestNavigate(object sender, RequestNavigateEventArgs e) {
            try {
            Process.Start(e.Uri.AbsoluteUri);
            } catch (Exception Ex) {
                if (Ex is AccessViolationException) {
                    throw;
                }
                // Any failure to start the link, other than an access violation, becomes an alert
                // with no owner window.
                NotifierWpf.Alert(null, MessageErrorWeb(), "Navegación Sitio web");
            }
        }
        #endregion //Event Handlers
        #region Methods
        private string MessageErrorWeb() {
            return "En este momento no está disponible esta opción ";
        }
        #endregion //Methods
    }
}
