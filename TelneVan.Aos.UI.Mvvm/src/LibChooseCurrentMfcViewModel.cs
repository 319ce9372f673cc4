/*
 * Hosts a dialog that shows several MFC component view models together and collects their results.
 * The constructor subscribes to each component's PropertyChanged and initializes it. From then on,
 * any component change re-evaluates the Ok command. A change of XmlAppMemoryInfo is forwarded to
 * every component with a different MFCRecordName. Ok and Cancel set DialogResult, raise
 * RequestClose and detach the handlers. After that, XmlGlobalValues gathers every component's XML
 * under one root.
 */
using TelneVan.Aos.Base;
using TelneVan.Aos.Catching;
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.UI.Mvvm.Messaging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace TelneVan.Aos.UI.Mvvm
{
    /// <summary>
    /// Carries the name of the property that focus should move to; the value is set only by the
    /// constructor because the setter is private.
    /// </summary>
    public class MoveFocusEventArgs : EventArgs
    {
        public string FocusedPropertyName { get; private set; }

        public MoveFocusEventArgs(string initFocusedPropertyName)
        {
            FocusedPropertyName = initFocusedPropertyName;
        }
    }

    public class LibChooseCurrentMfcViewModel : ViewModelBase, ILibClosableViewModel
    {
        #region Constructors

        /// <summary>
        /// The list is kept by reference rather than copied, and a null list skips subscription and
        /// initialization entirely.
        /// </summary>
        public LibChooseCurrentMfcViewModel(string initTitle, List<LibMfcViewModelBase> initChooseMfcComponents)
        {
            Title = initTitle;
            // OnComponentsPropertyChanged calls OkCommand.RaiseCanExecuteChanged, so the command
            // is created before any component handler is attached.
            OkCommand = new RelayCommand(ExecuteOkCommand, CanExecuteOkCommand);
            CancelCommand = new RelayCommand(ExecuteCancelCommand);
            ChooseMfcComponents = initChooseMfcComponents;
            if (ChooseMfcComponents != null)
            {
                foreach (LibMfcViewModelBase vChooseMfcComponent in ChooseMfcComponents)
                {
                    // Removing before adding leaves at most one subscription of this handler per
                    // component instance, even when the same instance appears twice in the list.
                    vChooseMfcComponent.PropertyChanged -= OnComponentsPropertyChanged;
                    vChooseMfcComponent.PropertyChanged += OnComponentsPropertyChanged;
                    // Initialization runs after subscribing, so change notifications raised while
                    // a component initializes already reach this view model.
                    vChooseMfcComponent.InitializeViewModel();
                }
            }
        }

        #endregion //Constructors

        #region Public Properties

        public List<LibMfcViewModelBase> ChooseMfcComponents
        {
            get;
            set;
        }

        /// <summary>
        /// Rebuilt on every read, so it always reflects the components' current XmlAppMemoryInfo
        /// values.
        /// </summary>
        public XElement XmlGlobalValues
        {
            get
            {
                return BuidXmlGlobalValues();
            }
        }
        public const string ChooseMfcComponentsPropertyName = "ChooseMfcComponents";
        public const string DialogResultPropertyName = "DialogResult";
        public const string TitlePropertyName = "Title";

        private bool _DialogResult;
        private string _Title;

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

        #endregion //Public Properties
        #region Events

        public event EventHandler RequestClose;

        #endregion //Events
        #region Commands

        /// <summary>
        /// Ok is enabled only while IsValid holds; it is re-queried each time any component raises
        /// PropertyChanged.
        /// </summary>
        private bool CanExecuteOkCommand()
        {
            return IsValid;
        }

        #endregion //Commands

        #region Private Properties

        /// <summary>
        /// Joins this view model's own validation errors with each component's Error, one per line,
        /// in list order; a component with no error still contributes an empty line.
        /// </summary>
        public override string Error
        {
            get
            {
                List<string> vListOfErrorStrings = BuildValidationErrors().ToList();
                foreach (LibMfcViewModelBase vViewModel in ChooseMfcComponents)
                {
                    vListOfErrorStrings.Add(vViewModel.Error);
                }
                return string.Join(Environment.NewLine, vListOfErrorStrings.ToArray());
            }
        }

        #endregion //Private Properties

        #region Commands

        private void ExecuteOkCommand()
        {
            try
            {
                // DialogResult is set before RequestClose is raised so that whoever closes the
                // view can already read the result.
                DialogResult = true;
                RaiseRequestCloseEvent();
                // Handlers are detached only after the close request, so the dismissed dialog's
                // components stop re-evaluating Ok and stop forwarding XML.
                foreach (LibMfcViewModelBase vViewModel in ChooseMfcComponents)
                {
                    vViewModel.PropertyChanged -= OnComponentsPropertyChanged;
                }
            }
            catch (AccessViolationException)
            {
                // Don't do anything weird, just rethrow
                throw;
            }
            catch (Exception valEx)
            {
                // Any other failure is reported to the user with the dialog title as caption
                // instead of propagating.
                LibMessages.RaiseError.ShowError(valEx, this.Title);
            }
        }

        /// <summary>
        /// Same sequence as ExecuteOkCommand except that DialogResult becomes false.
        /// </summary>
        private void ExecuteCancelCommand()
        {
            try
            {
                DialogResult = false;
                RaiseRequestCloseEvent();
                foreach (LibMfcViewModelBase vViewModel in ChooseMfcComponents)
                {
                    vViewModel.PropertyChanged -= OnComponentsPropertyChanged;
                }
            }
            catch (AccessViolationException)
            {
                // Don't do anything weird, just rethrow
                throw;
            }
            catch (Exception valEx)
            {
                LibMessages.RaiseError.ShowError(valEx, this.Title);
            }
        }

        #endregion //Commands

        #region Public Commands

        public RelayCommand OkCommand { get; private set; }
        public RelayCommand CancelCommand { get; private set; }

        #endregion //Public Commands

        #region Private Methods

        /// <summary>
        /// Copying the delegate to a local avoids a null invocation if the last handler
        /// unsubscribes between the check and the call.
        /// </summary>
        private void RaiseRequestCloseEvent()
        {
            var vHandlerOfEvent = RequestClose;
            if (vHandlerOfEvent != null)
            {
                vHandlerOfEvent(this, EventArgs.Empty);
            }
        }

        #endregion //Private Methods
        #region ILibClosableViewModel Members

        public void OnClosed()
        {            
        }

        /// <summary>
        /// Always returns false; OnClosed above does nothing.
        /// </summary>
        public bool OnClosing()
        {
            return false;
        }

        #endregion

        #region private methods

        /// <summary>
        /// For example, if component A raises XmlAppMemoryInfo, every component whose MFCRecordName
        /// differs from A's receives OnOtherMfcChanged with A's record name and XML. Components
        /// sharing A's record name, including A itself, are skipped.
        /// </summary>
        private void OnComponentsPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                OkCommand.RaiseCanExecuteChanged();
                if (LibString.S1IsEqualToS2("XmlAppMemoryInfo", e.PropertyName))
                {
                    LibMfcViewModelBase vViewModel = sender as LibMfcViewModelBase;
                    if (vViewModel != null && ChooseMfcComponents != null)
                    {
                        // ToList materializes the filtered sequence so List.ForEach can be used on
                        // it.
                        ChooseMfcComponents
                            .Where(i => i.MFCRecordName != vViewModel.MFCRecordName)
                            .ToList()
                            .ForEach(i => i.OnOtherMfcChanged(vViewModel.MFCRecordName, vViewModel.XmlAppMemoryInfo));
                    }

                }
            }
            catch (AccessViolationException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Errors in forwarding are shown without a caption and do not reach the component
                // that raised the event.
                LibMessages.RaiseError.ShowError(ex);
            }
        }

        /// <summary>
        /// Adds each component's XmlAppMemoryInfo as a child of a new GpParameters element, in list
        /// order.
        /// </summary>
        private XElement BuidXmlGlobalValues()
        {
            XElement vXmlGlobalValues = new XElement("GpParameters");
            foreach (LibMfcViewModelBase vMfcVM in ChooseMfcComponents)
            {
                vXmlGlobalValues.Add(vMfcVM.XmlAppMemoryInfo);
            }

            return vXmlGlobalValues;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// The component whose MFCRecordName matches valMfcCompanyRecordName is initialized with
        /// valMfcCompanyCurrentName, and all others use the parameterless overload. Each component
        /// is initialized again here after the constructor's first pass.
        /// </summary>
        public void InitializeViewModel(string valMfcCompanyRecordName, string valMfcCompanyCurrentName)
        {
            foreach (LibMfcViewModelBase vViewModel in ChooseMfcComponents)
            {
                if (LibString.S1IsEqualToS2(valMfcCompanyRecordName, vViewModel.MFCRecordName))
                {
                    vViewModel.InitializeViewModel(valMfcCompanyCurrentName);
                }
                else
                {
                    vViewModel.InitializeViewModel();
                }
            }
        }
        #endregion //Public Methods        
    }
}
