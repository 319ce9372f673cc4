/*
 * Shows a message dialog: the constructor sets the text, the captions and the colours and wires
 * the buttons, and the Loaded handler later picks the visible button panel and icon. The choices
 * come from the stored message type and image. Each button handler records its outcome in a field
 * and closes the window. After the dialog closes, the caller reads YesNoResponse, and for the
 * input box also Response. TextAlig must be set after construction and before the window loads,
 * because it is only read in Window_Loaded.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace TelneVan.Aos.UI.Wpf
{    
    /// <summary>
    /// Interaction logic for LibFrmNotifier.xaml
    /// </summary>
    internal partial class LibFrmNotifier : LibFrmMsg
    {
        #region Constructores
        /// <summary>
        /// Response holds the text of the input box and is only meaningful for SpecialInputBox;
        /// YesNoResponse is true for Yes, Accept and Retry.
        /// </summary>
        private string _response = string.Empty;
        /// <summary>
        /// These defaults are always overwritten by the constructor arguments before
        /// InitLookAndFeel applies them, and a null argument is assigned as it is.
        /// </summary>
        private Brush _TitleBackground = Brushes.SteelBlue;
        private Brush _TitleForeground = Brushes.White;
        private Brush _WinBackground = Brushes.Goldenrod;
        /// <summary>
        /// The message type and image are only stored here; they are not turned into visible panels
        /// or icons until Window_Loaded.
        /// </summary>
        private eMessageType _MessageType;
        private eMessageImage _MessageImage;
        private bool _canceled;
        private bool _YesNoResponse;
        /// <summary>
        /// Unless TextAlig is set, this keeps the enum's default value, Left, and that is what
        /// Window_Loaded applies.
        /// </summary>
        private System.Windows.TextAlignment _TextAlig;
        /// <summary>
        /// Parameterless constructor skips InitializeComponent and the event wiring; the
        /// parameterized constructor is the one to use.
        /// </summary>
        public LibFrmNotifier()
        {
        }

        /// <summary>
        /// valTitle fills the coloured label inside the window, while valMessageTitle becomes the
        /// window caption shown in the frame.
        /// </summary>
        public LibFrmNotifier(eMessageType valMessageType, string valMessage, string valTitle, string valMessageTitle, Brush valTitleBackground, Brush valTitleForeground, Brush valWinBackground, eMessageImage valMessageImage)
        {
            // This must run first, because tbkMessage, lblTitle and the buttons are null until the
            // XAML has been loaded.
            InitializeComponent();
            _MessageType = valMessageType;
            _MessageImage = valMessageImage;
            tbkMessage.Text = valMessage;
            lblTitle.Content = valTitle;
            Title = valMessageTitle;
            _TitleBackground = valTitleBackground;
            _TitleForeground = valTitleForeground;
            _WinBackground = valWinBackground;

            // Only the colours and the resize mode are applied now; the buttons and the icon
            // depend on Loaded.
            InitLookAndFeel();
            InitializeEvents();
        }

        #endregion // Constructores

        /// <summary>
        /// This stays an empty string unless the input box receives text, so for every type but
        /// SpecialInputBox it reads as empty.
        /// </summary>
        public string Response
        {
            get
            {
                return _response;
            }
        }

        public bool Canceled
        {
            get
            {
                return _canceled;
            }
        }

        /// <summary>
        /// This starts as false, so closing from the window frame or with the single Accept button
        /// reads the same as No or Cancel.
        /// </summary>
        public bool YesNoResponse
        {
            get
            {
                return _YesNoResponse;
            }
        }

        /// <summary>
        /// This is write-only; the value is applied to tbkMessage only when the window loads.
        /// </summary>
        public System.Windows.TextAlignment TextAlig
        {
            set
            {
                _TextAlig = value;
            }
        }

        #region Eventos
        /// <summary>
        /// Button panels and icons are chosen at load time rather than in the constructor, so
        /// TextAlig set after construction but before showing still takes effect.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Every handler here uses the same guard. A CyretraException is shown with this window
            // as owner and its title. Other exceptions are shown without an owner, except
            // AccessViolationException, which is rethrown.
            try
            {
                tbkMessage.TextAlignment = _TextAlig;
                this.LookAndFeelByMessageType();
                this.ImageByType();
            }
            catch (Catching.CyretraException oCyretraException)
            {
                LibExceptionDisplay.Show(oCyretraException, this, Title);
            }
            catch (Exception oException)
            {
                if (oException is AccessViolationException)
                {
                    throw;
                }
                LibExceptionDisplay.Show(oException);
            }
        }
        #endregion // Eventos
        #region Implementacion

        /// <summary>
        /// NoResize keeps the dialog at the size its layout gives it; the three brushes come from
        /// the constructor.
        /// </summary>
        private void InitLookAndFeel()
        {
            lblTitle.Background = _TitleBackground;
            lblTitle.Foreground = _TitleForeground;
            ClientAreaBackground = _WinBackground;
            ResizeMode = ResizeMode.NoResize;
        }

        /// <summary>
        /// Accept and Retry share the Yes handler and both Cancel buttons share the No handler, so
        /// callers read every two-button outcome from YesNoResponse.
        /// </summary>
        private void InitializeEvents()
        {
            // The single Accept button gets its own handler, which closes the window without
            // touching YesNoResponse.
            btnOnlyAccept.Click += btnOnlyAccept_Click;
            btnYes.Click += btnYes_Click;
            btnNo.Click += btnNo_Click;
            txtInputText.TextChanged += txtInputText_TextChanged;
            // These buttons are wired here even though only one panel is shown later, so hidden
            // buttons keep handlers that just never fire.
            btnAccept.Click += btnYes_Click;
            btnCancel.Click += btnNo_Click;
            btnRetry.Click += btnYes_Click;
            btnCancelRetry.Click += btnNo_Click;
        }

        /// <summary>
        /// Response follows every keystroke, so it keeps the typed text even when the dialog is
        /// closed with Cancel.
        /// </summary>
        void txtInputText_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                _response = txtInputText.Text;
            }
            catch (Catching.CyretraException oCyretraException)
            {
                LibExceptionDisplay.Show(oCyretraException, this, Title);
            }
            catch (Exception oException)
            {
                if (oException is AccessViolationException)
                {
                    throw;
                }
                LibExceptionDisplay.Show(oException);
            }
        }

        void btnNo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The result is stored before Close so that it can already be read in Closing
                // handlers and after ShowDialog returns.
                _YesNoResponse = false;
                Close();
            }
            catch (Catching.CyretraException oCyretraException)
            {
                LibExceptionDisplay.Show(oCyretraException, this, Title);
            }
            catch (Exception oException)
            {
                if (oException is AccessViolationException)
                {
                    throw;
                }
                LibExceptionDisplay.Show(oException);
            }
        }

        void btnYes_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Accept and Retry also run this handler, so for those panels true means the
                // positive choice and not literally Yes.
                _YesNoResponse = true;
                Close();
            }
            catch (Catching.CyretraException oCyretraException)
            {
                LibExceptionDisplay.Show(oCyretraException, this, Title);
            }
            catch (Exception oException)
            {
                if (oException is AccessViolationException)
                {
                    throw;
                }
                LibExceptionDisplay.Show(oException);
            }
        }

        void btnOnlyAccept_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // YesNoResponse is left untouched, so after this button it keeps its value, false
                // unless a Yes-type handler already ran.
                Close();
            }
            catch (Catching.CyretraException oCyretraException)
            {
                LibExceptionDisplay.Show(oCyretraException, this, Title);
            }
            catch (Exception oException)
            {
                if (oException is AccessViolationException)
                {
                    throw;
                }
                LibExceptionDisplay.Show(oException);
            }
        }

        /// <summary>
        /// Closing is never vetoed, whichever button or window action started it.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            // The base call raises the Closing event first; setting Cancel afterwards overrides
            // any handler that tried to keep the window open.
            base.OnClosing(e);

            try
            {
                e.Cancel = false;
            }
            catch (Catching.CyretraException oCyretraException)
            {
                LibExceptionDisplay.Show(oCyretraException, this, Title);
            }
            catch (Exception oException)
            {
                if (oException is AccessViolationException)
                {
                    throw;
                }
                LibExceptionDisplay.Show(oException);
            }
        }

        /// <summary>
        /// Every panel is collapsed first, then only the ones for the message type are shown;
        /// Special, Library and unknown types therefore show no buttons and can only be closed from
        /// the window frame.
        /// </summary>
        private void LookAndFeelByMessageType()
        {
            // wrpNsButtons is collapsed here too, and none of the cases below makes it visible
            // again.
            stpButtonAccept.Visibility = Visibility.Collapsed;
            stpButtonsYesNo.Visibility = Visibility.Collapsed;
            stpForInputText.Visibility = Visibility.Collapsed;
            wrpNsButtons.Visibility = Visibility.Collapsed;
            stpButtonsAcceptCancel.Visibility = Visibility.Collapsed;
            stpButtonsRetryCancel.Visibility = Visibility.Collapsed;
            switch (_MessageType)
            {                
                // Standard, Programmer and Notifications all end up with the same single Accept
                // panel, and they differ only in what the caller passes.
                case eMessageType.Standard:
                    {
                        stpButtonAccept.Visibility = Visibility.Visible;
                        break;
                    }
                case eMessageType.SpecialYesNo:
                    {
                        stpButtonsYesNo.Visibility = Visibility.Visible;
                        break;
                    }
                case eMessageType.SpecialAcceptCancel:
                    {
                        stpButtonsAcceptCancel.Visibility = Visibility.Visible;
                        break;
                    }
                // With Retry wired to the Yes handler, true here means Retry and false means
                // Cancel.
                case eMessageType.SpecialRetryCancel:
                    {
                        stpButtonsRetryCancel.Visibility = Visibility.Visible;
                        break;
                    }
                // The input box is paired with Accept/Cancel, so YesNoResponse tells the caller
                // whether to use Response.
                case eMessageType.SpecialInputBox:
                    {
                        stpForInputText.Visibility = Visibility.Visible;
                        stpButtonsAcceptCancel.Visibility = Visibility.Visible;
                        break;
                    }
                case eMessageType.Programmer:
                    {
                        stpButtonAccept.Visibility = Visibility.Visible;
                        break;
                    }
                case eMessageType.Notifications:
                    {
                        stpButtonAccept.Visibility = Visibility.Visible;
                        break;
                    }
                // Special and Library are listed only to share the default branch, which leaves
                // every panel collapsed.
                case eMessageType.Special:
                case eMessageType.Library:
                default:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// The four icons share one grid cell; exactly one is made visible, or none when the image
        /// type is not listed.
        /// </summary>
        private void ImageByType()
        {
            imgCyretraError.Visibility = Visibility.Collapsed;
            imgCyretraExclamation.Visibility = Visibility.Collapsed;
            imgCyretraInformation.Visibility = Visibility.Collapsed;
            imgCyretraQuestion.Visibility = Visibility.Collapsed;
            switch (_MessageImage)
            {
                // Each case reveals one of the four icons. Because the icons were all collapsed
                // first, an icon from an earlier load never stays visible next to the new one.
                case eMessageImage.imError:
                    {
                        imgCyretraError.Visibility = Visibility.Visible;
                        break;
                    }
                case eMessageImage.imWarning:
                    {
                        imgCyretraExclamation.Visibility = Visibility.Visible;
                        break;
                    }
                case eMessageImage.imInformation:
                    {
                        imgCyretraInformation.Visibility = Visibility.Visible;
                        break;
                    }
                case eMessageImage.imQuestion:
                    {
                        imgCyretraQuestion.Visibility = Visibility.Visible;
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }
        #endregion // Implementacion
    }
}
