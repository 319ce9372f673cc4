/*
 * Abstract base for closable windows that come with a ready-made ribbon. Construction builds
 * commands, then a ribbon with one tab named after ModuleName holding an exit button bound to
 * CancelCommand, and then sets Title to ModuleName. Cancel sets DialogResult to false and raises
 * RequestClose. OnClosing marks IsClosing, and OnClosed broadcasts a RefreshList message carrying
 * ModuleName.
 */
using TelneVan.Aos.Base;
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.UI.Mvvm.Ribbon;
using System;

namespace TelneVan.Aos.UI.Mvvm
{
    public abstract class LibGenericViewModel : ViewModelBase, ILibClosableViewModel, ILibNotifyOpenWindow
    {
        #region Constructors

        /// <summary>
        /// The order matters: the ribbon binds CancelCommand, and InitializeLookAndFeel reads
        /// ModuleName. All three are virtual and run before a derived constructor body, so
        /// ModuleName must not depend on that body.
        /// </summary>
        public LibGenericViewModel()
            : base()
        {
            InitializeCommands();
            InitializeRibbonInternal();
            InitializeLookAndFeel();
        }

        #endregion //Constructors

        #region Protected Properties

        public abstract string ModuleName
        {
            get;
        }

        #endregion //Protected Properties
        #region Constructors

        internal virtual void InitializeRibbonInternal()
        {
            RibbonData = new LibRibbonData();
            RibbonData.ApplicationMenuData = new LibRibbonMenuButtonData()
            {
                IsVisible = false
            };
            // The exit button takes CancelCommand at this point, so an InitializeCommands override
            // that skips base leaves the button with a null command.
            RibbonData.AddTabData(CreateExecuteRibbonTab());
            InitializeRibbon();
        }

        protected virtual void InitializeRibbon()
        {
        }

        protected virtual void InitializeCommands()
        {
            CancelCommand = new RelayCommand(ExecuteCancel, CanExecuteCancel);
        }

        protected virtual void InitializeLookAndFeel()
        {
            // The title defaults to the module name; derived classes can override this hook or
            // assign Title later.
            Title = ModuleName;
        }

        protected virtual bool CanExecuteCancel()
        {
            return true;
        }
        #endregion //Constructors
        #region Commands

        protected virtual void ExecuteCancel()
        {
            try
            {
                // DialogResult is cleared before RequestClose so the closing view reads the
                // cancelled result.
                DialogResult = false;
                RaiseRequestCloseEvent();
            }
            catch (AccessViolationException)
            {
                // Don't doScalar anything weird, just rethrow
                throw;
            }
            catch (Exception valEx)
            {
                LibMessages.RaiseError.ShowError(valEx, this.Title);
            }
        }

        #endregion //Commands

        #region Message Methods

        /// <summary>
        /// Raises the RequestClose event()
        /// </summary>
        protected virtual void RaiseRequestCloseEvent()
        {
            var vHandlerOfEvent = RequestClose;
            if (vHandlerOfEvent != null)
            {
                vHandlerOfEvent.Invoke(this, EventArgs.Empty);
            }
        }

        #endregion // Message Methods

        public virtual void OnClosed()
        {
            // Notifies listeners keyed by ModuleName that their lists should refresh after this
            // window closes.
            LibMessages.RefreshList.Send(ModuleName);
        }

        public virtual bool OnClosing()
        {
            // Marks the view model as closing and returns false unconditionally.
            IsClosing = true;
            return false;
        }

        #region Private Methods

        private LibRibbonTabData CreateExecuteRibbonTab()
        {
            // The tab header is ModuleName, and the tab holds a single actions group.
            LibRibbonTabData vLibRibbonTabData = new LibRibbonTabData(ModuleName);
            vLibRibbonTabData.GroupDataCollection.Add(CreateExecuteRibbonGroup());
            return vLibRibbonTabData;
        }

        private LibRibbonGroupData CreateExecuteRibbonGroup()
        {
            LibRibbonGroupData vLibRibbonGroupData = new LibRibbonGroupData("Acciones");

            // The exit button is bound to the existing CancelCommand instance and carries the key
            // tip "S".
            LibRibbonButtonData vCancelButtonData = new LibRibbonButtonData()
            {
                Label = "Salir",
                LargeImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/close.png", UriKind.Relative),
                Command = CancelCommand,
                ToolTipDescription = "Salir de la ventana.",
                ToolTipTitle = "Salir (Esc)",
                KeyTip = "S",
                IsVisible = true
            };
            vLibRibbonGroupData.ControlDataCollection.Add(vCancelButtonData);
            return vLibRibbonGroupData;
        }

        #endregion //Private Methods

        #region Protected Virtual Methods

        protected virtual void MoveFocusIfNecessary()
        {
            // Sends a focus-move request tagged with ModuleName for the view to handle.
            LibMessages.MoveFocusIfNecessary.Send(ModuleName);
        }

        #endregion //Protected Virtual Methods

        #region Public Commands

        public RelayCommand CancelCommand { get; private set; }

        #endregion //Public Commands

        #region Public Events

        public event EventHandler RequestClose;

        #endregion //Public Events

        #region Public Properties

        public const string TitlePropertyName = "Title";
        public const string DialogResultPropertyName = "DialogResult";
        public const string RibbonDataPropertyName = "RibbonData";
        private string _Title;
        private bool _DialogResult;
        private LibRibbonData _RibbonData;

        Guid ILibNotifyOpenWindow.Id { get; set; }

        public string Title
        {
            get
            {
                return _Title;
            }
            set
            {
                if (_Title != value)
                {
                    _Title = value;
                    RaisePropertyChanged(TitlePropertyName);
                }
            }
        }

        public bool DialogResult
        {
            get
            {
                return _DialogResult;
            }
            set
            {
                if (_DialogResult != value)
                {
                    _DialogResult = value;
                    RaisePropertyChanged(DialogResultPropertyName);
                }
            }
        }

        public bool IsClosing
        {
            get;
            set;
        }

        public bool CancelClosing
        {
            get;
            set;
        }

        public LibRibbonData RibbonData
        {
            get
            {
                return _RibbonData;
            }
            // Unlike Title, assigning the ribbon raises no PropertyChanged; it is set only in
            // InitializeRibbonInternal during construction.
            private set
            {
                if (_RibbonData != value)
                {
                    _RibbonData = value;
                }
            }
        }

        #endregion //Public Properties
    }
}
