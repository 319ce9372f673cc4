/*
 * Base view model for message dialogs: it holds the title, message, icon and colors for the view
 * to bind, plus option buttons that all share one command. A subclass adds its buttons in
 * SetButtons, and InitializeViewModel runs SetButtons and then SetImage, so MessageImageType must
 * be set before that call. Pressing a button stores its string in SelectedOption, sets
 * DialogResult to true and requests the close. Closing without a choice leaves "None" in
 * SelectedOption.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows.Media;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.UI.Mvvm.Messaging;

namespace TelneVan.Aos.UI.Wpf.ViewModel
{
    public abstract class LibMessageViewModelBase : LibGenericViewModel
    {
        #region Constantes

        public const string IconPropertyName = "Icon";
        public const string MessageTitleForegroundPropertyName = "MessageTitleForeground"; 
        public const string BackgroundPropertyName = "Background"; 
        
        #endregion

        #region Atributos

        private Uri _Icon;
        private List<LibNotifierButtonViewModel> _Options;
        private Brush _MessageTitleForeground = Brushes.Black;
        private Brush _Background = Brushes.White;

        #endregion

        #region Constructor

        public LibMessageViewModelBase( string initTitle, string initMessageTitle, string initMessage, Brush initMessageTitleForeground, Brush initBackground )
        {
            // The brushes go through the setters, so the field defaults are replaced by whatever
            // the caller passes, including null.
            MessageTitleForeground = initMessageTitleForeground;
            Background = initBackground;
            // The command is created before any button can be added, because AddButton hands this
            // same instance to every button.
            SelectedOptionCommand = new RelayCommand<string>( ExecuteSelectedOptionCommand );
            Title = initTitle;
            MessageTitle = initMessageTitle;
            Message = initMessage;
        }

        #endregion

        #region Propiedades

        public override string ModuleName
        {
            get { return string.Empty; }
        }

        public string MessageTitle { get; set; }

        public string Message { get; set; }

        public Uri Icon
        {
            get { return _Icon; }
            set
            {
                // Uri compares by value here, so assigning the same path again raises no
                // PropertyChanged.
                if ( _Icon != value )
                {
                    _Icon = value;
                    RaisePropertyChanged( IconPropertyName );
                }
            }
        }

        public eMessageImage MessageImageType { get; set; }

        public string SelectedOption { get; set; }

        /// <summary>
        /// Created on first read and exposed without a setter; a List does not notify, so AddButton
        /// raises PropertyChanged itself after each add.
        /// </summary>
        public List<LibNotifierButtonViewModel> Options
        {
            get
            {
                if ( _Options == null )
                {
                    _Options = new List<LibNotifierButtonViewModel>();
                }
                return _Options;
            }
        }

        public Brush MessageTitleForeground
        {
            get { return _MessageTitleForeground; }
            set
            {
                // Brush has no equality operator, so this is a reference check: a new brush of the
                // same color still raises PropertyChanged.
                if ( _MessageTitleForeground != value )
                {
                    _MessageTitleForeground = value;
                    RaisePropertyChanged( MessageTitleForegroundPropertyName );
                }
            }
        }

        public Brush Background
        {
            get { return _Background; }
            set
            {
                if ( _Background != value )
                {
                    _Background = value;
                    RaisePropertyChanged( BackgroundPropertyName );
                }
            }
        }

        #endregion

        #region ICommands

        public RelayCommand<string> SelectedOptionCommand { get; private set; }

        #endregion

        #region Métodos

        /// <summary>
        /// Order matters: buttons first, then the icon chosen from MessageImageType as it stands at
        /// call time.
        /// </summary>
        protected virtual void InitializeViewModel()
        {
            SetButtons();
            SetImage();
        }

        protected abstract void SetButtons();

        protected virtual void AddButton( string valLabel )
        {
            AddButton( valLabel, false );
        }

        protected virtual void AddButton( string valLabel, bool valIsDefault )
        {
            Options.Add( new LibNotifierButtonViewModel()
            {
                Label = valLabel,
                Command = SelectedOptionCommand,
                IsDefault = LibMessages.AllowButtonsToGetFocus ? valIsDefault : false
            } );
            RaisePropertyChanged<List<LibNotifierButtonViewModel>>( () => Options );
        }

        protected virtual void SetImage()
        {
            // imError and imControlledError share the error image; imNone and any unlisted value
            // clear the icon.
            switch ( MessageImageType )
            {
                case eMessageImage.imNone:
                    Icon = null;
                    break;
                case eMessageImage.imError:
                    Icon = new Uri( "/TelneVan.Aos.UI.WpfRD;component/Images/MessageError.png", UriKind.Relative );
                    break;
                case eMessageImage.imWarning:
                    Icon = new Uri( "/TelneVan.Aos.UI.WpfRD;component/Images/MessageWarning.png", UriKind.Relative );
                    break;
                case eMessageImage.imInformation:
                    Icon = new Uri( "/TelneVan.Aos.UI.WpfRD;component/Images/MessageInformation.png", UriKind.Relative );
                    break;
                case eMessageImage.imQuestion:
                    Icon = new Uri( "/TelneVan.Aos.UI.WpfRD;component/Images/MessageQuestion.png", UriKind.Relative );
                    break;
                case eMessageImage.imControlledError:
                    Icon = new Uri( "/TelneVan.Aos.UI.WpfRD;component/Images/MessageError.png", UriKind.Relative );
                    break;
                default:
                    Icon = null;
                    break;
            }
        }

        /// <summary>
        /// Receives the pressed button's option string; the result and DialogResult are set before
        /// the close request is raised.
        /// </summary>
        private void ExecuteSelectedOptionCommand( string valOption )
        {
            try
            {
                SelectedOption = valOption;
                DialogResult = true;
                RaiseRequestCloseEvent();
            }
            catch ( AccessViolationException )
            {
                // AccessViolationException propagates unchanged; any other failure is reported
                // under the dialog Title and the dialog stays open.
                throw;
            }
            catch ( Exception ex )
            {
                LibMessages.RaiseError.ShowError( ex, Title );
            }
        }

        public override bool OnClosing()
        {
            // Covers closing by any route that skips the buttons: an unset, empty or whitespace
            // option becomes "None".
            if ( string.IsNullOrWhiteSpace( SelectedOption ) )
            {
                SelectedOption = "None";
            }
            return base.OnClosing();
        }

        #endregion
    }
}
