/*
 * Abstract base for management windows that only need a ribbon and a close action. Construction
 * creates the close command first and then a ribbon with its application menu hidden, before
 * calling the InitializeRibbon hook. Closing simply raises RequestClose for the hosting view to
 * act on. Title and RibbonData notify on change, and the window Id is reachable only through
 * ILibNotifyOpenWindow.
 */
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.UI.Mvvm.Ribbon;
using System;
using System.ComponentModel.DataAnnotations;
using System.Windows.Controls;
using TelneVan.Aos.Base;
using TelneVan.Aos.UI.Mvvm.Helpers;

namespace TelneVan.Aos.UI.Mvvm
{
    public abstract class LibGenericMngViewModel : ViewModelBase, ILibNotifyOpenWindow
    {
        #region Constructors

        /// <summary>
        /// Both calls are virtual and run before a derived constructor body, so overrides must not
        /// depend on state that body sets.
        /// </summary>
        public LibGenericMngViewModel()
            : base()
        {
            InitializeCommands();
            InitializeRibbonInternal();
        }

        #endregion //Constructors

        #region Public Properties

        public abstract string ModuleName
        {
            get;
        }

        #endregion //Public Properties

        #region Protected virtual Methods

        protected virtual void InitializeCommands()
        {
            CloseCommand = new RelayCommand(ExecuteCloseCommand, CanExecuteCloseCommand);
        }

        internal virtual void InitializeRibbonInternal()
        {
            // A fresh ribbon is created with its application menu hidden; derived classes add
            // their tabs in InitializeRibbon, which runs afterwards.
            RibbonData = new LibRibbonData();            
            RibbonData.ApplicationMenuData = new LibRibbonMenuButtonData()
            {
                IsVisible = false
            };
            InitializeRibbon();
        }

        protected virtual void InitializeRibbon()
        {
        }

        protected virtual bool CanExecuteCloseCommand()
        {
            return true;
        }

        #endregion //Protected virtual Methods

        #region Commands

        /// <summary>
        /// Close does not set any result; it only asks the view to close, and failures are reported
        /// with ModuleName as caption.
        /// </summary>
        protected virtual void ExecuteCloseCommand()
        {
            try
            {
                RaiseRequestCloseEvent();
            }
            catch (AccessViolationException)
            {
                // Don't doScalar anything weird, just rethrow
                throw;
            }
            catch (Exception valEx)
            {
                LibMessages.RaiseError.ShowError(valEx, this.ModuleName);
            }
        }

        #endregion //Commands

        #region Public Commands

        public RelayCommand CloseCommand { get; private set; }

        #endregion //Public Commands

        #region Message Methods

        /// <summary>
        /// Raises the RequestClose event()
        /// </summary>
        protected virtual void RaiseRequestCloseEvent()
        {
            // The local copy avoids a null invocation if the last handler unsubscribes between the
            // check and the call.
            var vHandlerOfEvent = RequestClose;
            if (vHandlerOfEvent != null)
            {
                vHandlerOfEvent(this, EventArgs.Empty);
            }
        }

        public event EventHandler RequestClose;

        #endregion // Message Methods

        #region ILibNotifyOpenWindow Members
        public const string TitlePropertyName = "Title";
        public const string RibbonDataPropertyName = "RibbonData";
        private string _Title;
        private LibRibbonData _RibbonData;



        /// <summary>
        /// Explicit implementation, so the Id is visible only when the object is used as
        /// ILibNotifyOpenWindow.
        /// </summary>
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

        public LibRibbonData RibbonData
        {
            get
            {
                return _RibbonData;
            }
            set
            {
                // The comparison is by reference, so reassigning the same instance raises no
                // notification.
                if (_RibbonData != value)
                {
                    _RibbonData = value;
                    RaisePropertyChanged(RibbonDataPropertyName);
                }
            }
        }

        #endregion        
    }
}
