/*
 * Abstract base for report input view models that look up records through a business component.
 * Search criteria are turned into a SQL WHERE script and packed as parameters. The business
 * component runs the query against a named module and returns XML, and GpResult elements are
 * parsed into records. ChooseRecord opens a chooser window when several records match, and
 * FirstConnectionRecordOrDefault takes the first match silently. Every property change also raises
 * IsValidPropertyChanged.
 */
using TelneVan.Aos.Base;
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.UI.Mvvm.Helpers;
using TelneVan.Aos.UI.Mvvm.Messaging;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace TelneVan.Aos.UI.Mvvm
{
    public abstract class LibInputRptViewModelBase<TModel> : ViewModelBase, ILibInputRptViewModel
    {
        #region Constructors

        public LibInputRptViewModelBase()
            : base()
        {
            InitializeCommands();
        }

        #endregion //Constructors

        #region abstracts properties

        public abstract bool IsSSRS
        {
            get;
        }

        protected abstract ILibBusinessSearch GetBusinessComponent();

        #endregion //abstracts properties

        #region Public Override Methods        
        /// <summary>
        /// Returns null right away while IsClosing is set. Otherwise it queries with the fixed and
        /// default criteria combined. More than one GpResult opens a chooser and returns its
        /// choice, exactly one is parsed directly, and none returns null after a "not found"
        /// message.
        /// </summary>
        public virtual TRecord ChooseRecord<TRecord>(string valModuleName, LibSearchCriteria valDefaultCriteria, LibSearchCriteria valFixedCriteria, string valOrderByMember)
            where TRecord : class
        {
            TRecord retValue = default(TRecord);
            if (IsClosing)
            {
                return retValue;
            }
            XmlDocument vXmlDocument = null;
            bool vChooserShown = false;
            string vLabel = string.Format("Escoger {0}", valModuleName);
            ObservableCollection<LibGridColumModel> vLibGridColumModelCollection = LibGridColumModel.GetGridColumsFromType(typeof(TRecord));
            LibSearchCriteria vLibSearchCriteria = new LibSearchCriteria();
            // Both criteria sets are joined with AND, fixed first; a null set is handed to
            // LibSearchCriteria.Add as is.
            vLibSearchCriteria.Add(valFixedCriteria, eLogicOperatorType.And);
            vLibSearchCriteria.Add(valDefaultCriteria, eLogicOperatorType.And);
            // No ORDER BY is sent for this count query; valOrderByMember only reaches the chooser.
            LibGpParams vParams = GetParameters(vLibSearchCriteria, string.Empty);
            if (GetDataFromModule(valModuleName, ref vXmlDocument, vParams.Get()))
            {
                IEnumerable<XElement> vValues = vXmlDocument.LoadXDoc().Descendants("GpResult");
                int vCount = vValues.Count();

                if (vCount > 1)
                {

                    vChooserShown = true;
                    // The chooser receives the two criteria sets separately, plus
                    // GetListFromModule, to load its own rows.
                    retValue = (TRecord)LibMessages.FKRetrivalWindow.ChooseValue<TRecord>(valModuleName, vLibGridColumModelCollection, vLabel, GetListFromModule, valDefaultCriteria, valFixedCriteria, valOrderByMember);

                }
                else if (vCount == 1)
                {
                    retValue = vValues.FirstOrDefault().ParseToItem<TRecord>();
                }
            }
            // The message appears only when no chooser was shown, so a chooser that returns null
            // stays silent.
            if (retValue == null && !vChooserShown)
            {
                LibMessages.MessageBox.Information(this, "No se encontraron registros con estas características.", "Buscar " + valModuleName);
            }
            return retValue;
        }

        /// <summary>
        /// Uses only the default criteria and returns the first GpResult parsed as TRecord, or
        /// null. It never opens a chooser or shows a message.
        /// </summary>
        public virtual TRecord FirstConnectionRecordOrDefault<TRecord>(string valModuleName, LibSearchCriteria valDefaultCriteria)
            where TRecord : class
        {
            TRecord retValue = default(TRecord);
            if (IsClosing)
            {
                return retValue;
            }
            XmlDocument vXmlDocument = null;
            LibSearchCriteria vLibSearchCriteria = new LibSearchCriteria();
            vLibSearchCriteria.Add(valDefaultCriteria, eLogicOperatorType.And);
            // Invalid criteria return null without running a query.
            if (vLibSearchCriteria.IsValid)
            {
                LibGpParams vParams = GetParameters(vLibSearchCriteria, string.Empty);                
                if (GetDataFromModule(valModuleName, ref vXmlDocument, vParams.Get()))
                {
                    IEnumerable<XElement> vValues = vXmlDocument.LoadXDoc().Descendants("GpResult");
                    if (vValues.Count() > 0)
                    {
                        retValue = vValues.FirstOrDefault().ParseToItem<TRecord>();
                    }
                }
            }
            return retValue;
        }

        /// <summary>
        /// A null or empty criteria set sends an empty WHERE. The ORDER BY is limited to 500
        /// characters, and the top-clause flag is always sent as true.
        /// </summary>
        private LibGpParams GetParameters(LibSearchCriteria valCriteria, string valOrderByMember)
        {
            LibGpParams retValue = new LibGpParams();
            
            string vSQLWhere = string.Empty;
            if (valCriteria != null && valCriteria.Count > 0)
            {
                vSQLWhere = valCriteria.ToScript(true);
            }
            // The WHERE script is capped at 2000 characters to match the parameter's declared
            // length. For example, a 2001-character script throws, with the script stored under
            // Data["SQLWhere"], before any parameter is added.
            if (vSQLWhere.Length > 2000)
            {
                Exception ex = new Exception("Ha especificado demasiados criterios de búsqueda. \nPor favor, seleccione menos condiciones de filtro.");
                ex.Data.Add("SQLWhere", vSQLWhere);
                throw ex;
            }
            retValue.AddInString("SQLWhere", vSQLWhere, 2000);
            retValue.AddInString("SQLOrderBy", valOrderByMember, 500);
            retValue.AddInString("UseTopClausule", true.BoolToSN(), 1);
            return retValue;
        }

        /// <summary>
        /// The first call creates the business component lazily through GetBusinessComponent.
        /// </summary>
        public bool GetDataFromModule(string valModuleName, ref XmlDocument refXmlDocument, StringBuilder valParams)
        {
            return BusinessComponent.GetDataFromModule(valModuleName, ref refXmlDocument, valParams);
        }

        /// <summary>
        /// Parses the result into a list of valRecordType. A failed query shows the "not found"
        /// message and returns null, not an empty list.
        /// </summary>
        protected virtual IEnumerable GetListFromModule(string valModuleName, LibSearchCriteria valCriteria, Type valRecordType, string valOrderByMember)
        {
            XmlDocument vXmlDocument = null;
            LibGpParams vParams = GetParameters(valCriteria, valOrderByMember);
            if (GetDataFromModule(valModuleName, ref vXmlDocument, vParams.Get()))
            {
                return LibParserHelper.ParseToList(valRecordType, vXmlDocument);
            }
            else
            {
                LibMessages.MessageBox.Information(this, "No se encontraron registros con estas características.", "Buscar " + valModuleName);
                return null;
            }
        }

        /// <summary>
        /// Typed counterpart of the overload above, with the same null-and-message behaviour when
        /// the query fails.
        /// </summary>
        protected virtual List<TItem> GetListFromModule<TItem>(string valModuleName, LibSearchCriteria valCriteria, string valOrderByMember)
        {
            XmlDocument vXmlDocument = null;
            LibGpParams vParams = GetParameters(valCriteria, valOrderByMember);
            if (GetDataFromModule(valModuleName, ref vXmlDocument, vParams.Get()))
            {
                return vXmlDocument.ParseToList<TItem>();
            }
            else
            {
                LibMessages.MessageBox.Information(this, "No se encontraron registros con estas características.", "Buscar " + valModuleName);
                return null;
            }
        }

        #endregion Public Override Methods

        #region Protected Virtual Methods

        protected virtual void InitializeCommands()
        {
            CancelCommand = new RelayCommand(ExecuteCancelCommand, CanExecuteCancelCommand);
        }
        #endregion Protected Vitual Methods

        #region Commands

        protected virtual bool CanExecuteCancelCommand()
        {
            return true;
        }

        protected virtual void ExecuteCancelCommand()
        {
            try
            {
                RaiseRequestCloseEvent();
            }
            catch (AccessViolationException)
            {
                // Don'tDoScalar anything weird, just rethrow
                throw;
            }
            catch (Exception valEx)
            {
                LibMessages.RaiseError.ShowError(valEx, this.Title);
            }
        }
        #endregion Commands


        #region Protected Methods

        protected void RaiseIsValidPropertyChanged()
        {
            var vHandlerOfEvent = IsValidPropertyChanged;
            if (vHandlerOfEvent != null)
            {
                vHandlerOfEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises the RequestClose event()
        /// </summary>
        protected virtual void RaiseRequestCloseEvent()
        {
            var vHandlerOfEvent = RequestClose;
            if (vHandlerOfEvent != null)
            {
                vHandlerOfEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Every property change also raises IsValidPropertyChanged, so listeners re-check validity
        /// after any change, including Title and DialogResult.
        /// </summary>
        protected override void RaisePropertyChanged(string propertyName)
        {
            base.RaisePropertyChanged(propertyName);
            RaiseIsValidPropertyChanged();
        }

        #endregion // Protected Methods

        #region Public Commands

        public RelayCommand ExecuteActionCommand { get; private set; }
        public RelayCommand ExecuteActionAndCloseCommand { get; private set; }
        public RelayCommand CancelCommand { get; private set; }

        #endregion //Public Commands

        #region Public Events

        public event EventHandler RequestClose;
        public event EventHandler IsValidPropertyChanged;

        #endregion //Public Events

        #region Public Properties

        public const string TitlePropertyName = "Title";
        public const string DialogResultPropertyName = "DialogResult";
        private string _Title;
        private bool _DialogResult;
        private ILibBusinessSearch _BusinessComponent;

        public abstract string DisplayName
        {
            get;
        }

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
            private set;
        }

        public bool CloseOnActionComplete
        {
            get;
            set;
        }
        
        
        /// <summary>
        /// Created once on first read from GetBusinessComponent. Setting it replaces the instance,
        /// and setting null makes the next read create a new one.
        /// </summary>
        public ILibBusinessSearch BusinessComponent
        {
            get
            {
                if (_BusinessComponent == null)
                {
                    _BusinessComponent = GetBusinessComponent();
                }

                return _BusinessComponent;
            }
            set
            {
                _BusinessComponent = value;
            }
        }

        #endregion //Public Properties
    }
}
