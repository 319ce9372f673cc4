/*
 * Shows a message with one button per caller-supplied response string and records which one was
 * pressed. The full constructor fills the message and title label, picks the window caption,
 * applies the caller's brushes through InitLookAndFeel and then builds the buttons in LoadOptions.
 * Each button shares one click handler, which copies the button's text into PressedResult and
 * closes the window. A caller therefore reads PressedResult once the window has closed; it stays
 * "None" if the window closes without a button press.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Collections.ObjectModel;

namespace TelneVan.Aos.UI.Wpf
{    
    /// <summary>
    /// Interaction logic for LibFrmRequestOption.xaml
    /// </summary>
    internal partial class LibFrmRequestOption : LibFrmMsg
    {
        #region Constructores
        private string _response = string.Empty;
        private Brush _TitleBackground = Brushes.SteelBlue;
        private Brush _TitleForeground = Brushes.White;
        private Brush _WinBackground = Brushes.Goldenrod;

        private ObservableCollection<Button> _ActionButtons;

        /// <summary>
        /// Text of the button that closed the window; the full constructor starts it at "None".
        /// </summary>
        private string _PressedResult;

        public string PressedResult
        {
            get { return _PressedResult; }
            set { _PressedResult = value; }
        }

        private bool _canceled;
        private bool _YesNoResponse;
        private System.Windows.TextAlignment _TextAlig;

        public LibFrmRequestOption()
        {
            _ActionButtons = new ObservableCollection<Button>();
        }

        public LibFrmRequestOption(string valTitle, string valMessage, string valProcessName, string[] valArrayOfResponses,  Brush valTitleBackground, Brush valTitleForeground, Brush valWinBackground)
        {
            InitializeComponent();
            _ActionButtons = new ObservableCollection<Button>();
            // This default lets a caller tell a close without any option pressed apart from a real
            // choice.
            _PressedResult = "None";
            tbkMessage.Text = valMessage;
            lblTitle.Content = valTitle;
            // The caption prefers the process name when one is given, while the label inside the
            // window always shows valTitle.
            if (string.IsNullOrEmpty(valProcessName))
            {
                Title = valTitle;
            }
            else
            {
                Title = valProcessName;
            }
            _TitleBackground = valTitleBackground;
            _TitleForeground = valTitleForeground;
            _WinBackground = valWinBackground;

            // InitLookAndFeel reads the three brush fields, so it must run after they are assigned
            // above.
            InitLookAndFeel();
            LoadOptions(valArrayOfResponses);
        }

        #endregion // Constructores

        public string Response
        {
            get
            {
                return _response;
            }
        }

        private void LoadOptions(string[] valArrayOfResponses)
        {            
            // Clearing first makes a second call replace the buttons instead of adding to them; a
            // null array throws in the foreach below.
            _ActionButtons.Clear();
            
            foreach ( string oResponse in valArrayOfResponses )
            {
                var oNewButton = new Button();
                oNewButton.Content = oResponse;
                oNewButton.MinHeight = 23.0;
                oNewButton.Margin = new Thickness(3);
                // The buttons are left out of the Tab order.
                oNewButton.IsTabStop = false;
                // All buttons share one handler, which tells them apart only by their Content.
                oNewButton.Click += Button_Click;

                _ActionButtons.Add(oNewButton);
            }

            // The container shows the collection through its DataContext, so buttons appear in the
            // order of the array passed in.
            this.OptionsContainer.DataContext = _ActionButtons;
        }

        public bool Canceled
        {
            get
            {
                return _canceled;
            }
        }

        public bool YesNoResponse
        {
            get
            {
                return _YesNoResponse;
            }
        }

        public System.Windows.TextAlignment TextAlig
        {
            set
            {
                _TextAlig = value;
            }
        }

        #region Eventos
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                this.tbkMessage.TextAlignment = TextAlignment.Justify;
            }
            catch (Catching.CyretraException oCyretraException)
            {
                LibExceptionDisplay.Show(oCyretraException, this, Title);
            }
            catch (Exception oException)
            {
                // Access violations are rethrown rather than shown; any other exception is
                // reported through LibExceptionDisplay and the handler returns normally.
                if (oException is AccessViolationException)
                {
                    throw;
                }
                LibExceptionDisplay.Show(oException);
            }
        }
        #endregion // Eventos
        #region Implementacion

        private void InitLookAndFeel()
        {
            lblTitle.Background = _TitleBackground;
            lblTitle.Foreground = _TitleForeground;
            ClientAreaBackground = _WinBackground;
            ResizeMode = ResizeMode.NoResize;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Content holds the original response string, so a button built from "Aceptar"
                // sets PressedResult to "Aceptar" before the window closes.
                PressedResult = ((Button)sender).Content.ToString();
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
        #endregion // Implementacion
    }
}
