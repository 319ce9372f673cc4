/*
 * Drives an input screen for one record. The constructor stores the record and the action and
 * builds the commands. InitializeViewModel must then be called to reload the record, set the
 * label, title and ribbon, and refresh the commands. The action buttons go through RunAction,
 * which picks the custom action, the create, update or delete hook, or a special action. On
 * success it clears IsDirty and may request closing through RequestClose. ChooseRecord and
 * FirstConnectionRecordOrDefault fetch foreign-key rows as XML from the search component and parse
 * them into typed records.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using TelneVan.Aos.Base;
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.UI.Mvvm.Helpers;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.UI.Mvvm.Ribbon;

namespace TelneVan.Aos.UI.Mvvm {
    /// <summary>
    /// Common part of the input screens of one record (Model): the action the screen runs
    /// (insert, modify, delete, read or a special action), its ribbon, its commands and the
    /// foreign-key lookups. InitializeViewModel loads the record and sets up the screen.
    /// </summary>
    public abstract class LibInputViewModelBase<T> : ViewModelBase, ILibInputViewModel where T : class {
        /// <summary>
        /// Names passed to RaisePropertyChanged; each matches its property's name so that bindings
        /// refresh.
        /// </summary>
        public const string ModelPropertyName = "Model";
        public const string TitlePropertyName = "Title";
        public const string IsDirtyPropertyName = "IsDirty";
        public const string ActionPropertyName = "Action";
        public const string ActionLabelPropertyName = "ActionLabel";
        public const string DialogResultPropertyName = "DialogResult";
        public const string RibbonDataPropertyName = "RibbonData";
        public const string IsVisibleLastModifiedRegionPropertyName = "IsVisibleLastModifiedRegion";

        private T _Model;
        private string _Title;
        private bool _IsDirty;
        private eAccionSR _Action;
        private string _ActionLabel;
        private bool _DialogResult;
        private LibRibbonData _RibbonData;
        /// <summary>
        /// Starts true, so the last-modified region shows unless a screen hides it.
        /// </summary>
        private bool _IsVisibleLastModifiedRegion = true;

        #region Constructores
        /// <summary>
        /// InitializeCommands is virtual and is called here, so an override runs before the derived
        /// constructor's own body. CloseOnActionComplete starts true, so a successful action closes
        /// the screen even from the plain action button.
        /// </summary>
        protected LibInputViewModelBase(T initModel, eAccionSR initAction) {
            _Model = initModel;
            _Action = initAction;
            CloseOnActionComplete = true;
            InitializeCommands();
        }
        #endregion

        #region Propiedades
        public abstract string ModuleName { get; }

        public T Model {
            get { return _Model; }
            set {
                // Compares references: assigning the same instance raises nothing, while a
                // distinct record with equal values does raise.
                if (_Model != value) {
                    _Model = value;
                    RaisePropertyChanged(ModelPropertyName);
                }
            }
        }

        public string Title {
            get { return _Title; }
            set {
                if (_Title != value) {
                    _Title = value;
                    RaisePropertyChanged(TitlePropertyName);
                }
            }
        }

        public bool IsDirty {
            get { return _IsDirty; }
            set {
                if (_IsDirty != value) {
                    _IsDirty = value;
                    RaisePropertyChanged(IsDirtyPropertyName);
                }
            }
        }

        public eAccionSR Action {
            get { return _Action; }
            set {
                if (_Action != value) {
                    _Action = value;
                    RaisePropertyChanged(ActionPropertyName);
                    // IsReadOnly and IsEnabled are computed from Action and have no setters, so
                    // their change is announced here.
                    RaisePropertyChanged("IsReadOnly");
                    RaisePropertyChanged("IsEnabled");
                }
            }
        }

        /// <summary>
        /// The special action given to InitializeViewModel(eAccionSR, string), if any.
        /// </summary>
        public string CustomAction { get; private set; }

        /// <summary>
        /// The label of the button that runs the action.
        /// </summary>
        public string ActionLabel {
            get { return _ActionLabel; }
            set {
                if (_ActionLabel != value) {
                    _ActionLabel = value;
                    RaisePropertyChanged(ActionLabelPropertyName);
                }
            }
        }

        public bool IsReadOnly {
            // Reading and deleting show the record without editing; insert, modify and special
            // actions leave it editable.
            get { return Action == eAccionSR.Consultar || Action == eAccionSR.Eliminar; }
        }

        public bool IsEnabled {
            get { return !IsReadOnly; }
        }

        public bool DialogResult {
            get { return _DialogResult; }
            set {
                if (_DialogResult != value) {
                    _DialogResult = value;
                    RaisePropertyChanged(DialogResultPropertyName);
                }
            }
        }

        /// <summary>
        /// Whether the screen closes once its action has succeeded.
        /// </summary>
        public bool CloseOnActionComplete { get; set; }

        public bool IsVisibleLastModifiedRegion {
            get { return _IsVisibleLastModifiedRegion; }
            set {
                if (_IsVisibleLastModifiedRegion != value) {
                    _IsVisibleLastModifiedRegion = value;
                    RaisePropertyChanged(IsVisibleLastModifiedRegionPropertyName);
                }
            }
        }

        /// <summary>
        /// The property that gets the focus when the screen opens.
        /// </summary>
        public string DefaultFocusedPropertyName { get; set; }

        public LibRibbonData RibbonData {
            get { return _RibbonData; }
            private set {
                if (_RibbonData != value) {
                    _RibbonData = value;
                    RaisePropertyChanged(RibbonDataPropertyName);
                }
            }
        }

        public bool IsClosing { get; set; }

        public bool CancelClosing { get; set; }

        public Guid Id { get; set; }
        #endregion

        #region Comandos
        public RelayCommand ExecuteActionCommand { get; private set; }
        public RelayCommand ExecuteActionAndCloseCommand { get; private set; }
        public RelayCommand CancelCommand { get; private set; }
        public RelayCommand ModifyCommand { get; private set; }

        /// <summary>
        /// CancelCommand has no test, so it can always run and is never hooked to re-query; the
        /// other three are refreshed at the end of InitializeViewModel.
        /// </summary>
        protected virtual void InitializeCommands() {
            ExecuteActionCommand = new RelayCommand(ExecuteAction, CanExecuteExecuteActionCommand);
            ExecuteActionAndCloseCommand = new RelayCommand(ExecuteActionAndClose, CanExecuteExecuteActionAndCloseCommand);
            CancelCommand = new RelayCommand(ExecuteCancel);
            ModifyCommand = new RelayCommand(ExecuteModify, CanExecuteModify);
        }

        protected virtual bool CanExecuteExecuteActionCommand() {
            // Reading and deleting need no valid input, so the button works even when IsValid is
            // false; insert, modify and special actions require IsValid.
            return Action == eAccionSR.Consultar || Action == eAccionSR.Eliminar || IsValid;
        }

        protected virtual bool CanExecuteExecuteActionAndCloseCommand() {
            return CanExecuteExecuteActionCommand();
        }

        private bool CanExecuteModify() {
            return Action == eAccionSR.Consultar;
        }

        private void ExecuteAction() {
            RunAction(false);
        }

        private void ExecuteActionAndClose() {
            RunAction(true);
        }

        /// <summary>
        /// Runs the screen's action. Reading only closes. On success the dialog result is true,
        /// the process after the action runs, and the screen closes when asked to or when
        /// CloseOnActionComplete is set.
        /// </summary>
        private void RunAction(bool valClose) {
            try {
                // A reading screen only closes, with DialogResult false. Because this check comes
                // before the custom action, reading never runs one.
                if (Action == eAccionSR.Consultar) {
                    DialogResult = false;
                    RaiseRequestCloseEvent();
                    return;
                }
                bool vSuccess;
                // A custom action takes precedence over Action; for example, Action Insertar with
                // a custom action never calls CreateRecord.
                if (!LibString.IsNullOrEmpty(CustomAction)) {
                    vSuccess = ExecuteSpecialActionInternal(CustomAction);
                } else if (Action == eAccionSR.Insertar) {
                    vSuccess = CreateRecord();
                } else if (Action == eAccionSR.Modificar) {
                    vSuccess = UpdateRecord();
                } else if (Action == eAccionSR.Eliminar) {
                    vSuccess = DeleteRecord();
                } else {
                    // Any other action value goes to the special-action hook, which returns false
                    // in this class.
                    vSuccess = ExecuteSpecialActionInternal(Action);
                }
                // On failure nothing changes: DialogResult, IsDirty and the open screen stay as
                // they were.
                if (vSuccess) {
                    DialogResult = true;
                    IsDirty = false;
                    ExecuteProcessAfterActionInternal();
                    // The close variant always closes; the plain variant closes only when
                    // CloseOnActionComplete is set, which it is by default.
                    if (valClose || CloseOnActionComplete) {
                        RaiseRequestCloseEvent();
                    }
                }
            } catch (AccessViolationException) {
                throw;
            } catch (Exception vEx) {
                LibMessages.RaiseError.ShowError(vEx, ModuleName);
            }
        }

        private void ExecuteCancel() {
            try {
                DialogResult = false;
                RaiseRequestCloseEvent();
            } catch (AccessViolationException) {
                throw;
            } catch (Exception vEx) {
                LibMessages.RaiseError.ShowError(vEx, ModuleName);
            }
        }

        private void ExecuteModify() {
            // Initializing again with Modificar reloads the record and rebuilds the title, ribbon
            // and command states for editing.
            InitializeViewModel(eAccionSR.Modificar);
        }
        #endregion

        #region Inicializacion
        public virtual void InitializeViewModel(eAccionSR valAction) {
            Action = valAction;
            // Inserting keeps the given Model. Other actions reload it, but keep the current Model
            // when the lookup returns null.
            if (Action != eAccionSR.Insertar) {
                T vRecord = FindCurrentRecord(Model);
                if (vRecord != null) {
                    Model = vRecord;
                }
            }
            // ActionLabel is set before the ribbon is built, because the ribbon's action button
            // copies it.
            ActionLabel = valAction.GetDescription();
            Title = ModuleName + " - " + ActionLabel;
            InitializeLookAndFeel(Model);
            ReloadRelatedConnections();
            InitializeRibbonInternal();
            IsDirty = false;
            // The commands' enabled states depend on Action and IsValid, so they are refreshed
            // only after all the setup above is done.
            ExecuteActionCommand.RaiseCanExecuteChanged();
            ExecuteActionAndCloseCommand.RaiseCanExecuteChanged();
            ModifyCommand.RaiseCanExecuteChanged();
        }

        public virtual void InitializeViewModel(eAccionSR valAction, string valCustomAction) {
            // CustomAction is stored before the base setup so that RunAction dispatches to it. The
            // custom text then replaces the label and title, but only when it is non-empty.
            CustomAction = valCustomAction;
            InitializeViewModel(valAction);
            if (!LibString.IsNullOrEmpty(valCustomAction)) {
                ActionLabel = valCustomAction;
                Title = valCustomAction;
            }
        }

        /// <summary>
        /// Returns the given model unchanged; overrides load the stored record for its key.
        /// </summary>
        protected virtual T FindCurrentRecord(T valModel) {
            return valModel;
        }

        /// <summary>
        /// Loads into Model the stored record of the given key (null when there is none).
        /// </summary>
        protected void AssertModel(T valModel) {
            Model = FindCurrentRecord(valModel);
        }

        protected virtual void InitializeLookAndFeel(T valModel) {
        }

        protected virtual void ReloadRelatedConnections() {
        }

        private void InitializeRibbonInternal() {
            LibRibbonData vRibbonData = new LibRibbonData();
            // The application menu is hidden, and the ribbon gets one tab named after ModuleName
            // with a single group, Acciones.
            vRibbonData.ApplicationMenuData = new LibRibbonMenuButtonData() { IsVisible = false };
            LibRibbonTabData vTab = new LibRibbonTabData(ModuleName);
            LibRibbonGroupData vGroup = new LibRibbonGroupData("Acciones");
            // Reading screens get a Modificar button bound to ModifyCommand instead of the action
            // button; every screen gets a Salir button bound to CancelCommand.
            if (Action != eAccionSR.Consultar) {
                vGroup.ControlDataCollection.Add(new LibRibbonButtonData() {
                    Label = ActionLabel,
                    LargeImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/accept.png", UriKind.Relative),
                    Command = ExecuteActionCommand,
                    ToolTipDescription = ActionLabel,
                    ToolTipTitle = ActionLabel + " (F6)",
                    KeyTip = "G"
                });
            } else {
                vGroup.ControlDataCollection.Add(new LibRibbonButtonData() {
                    Label = "Modificar",
                    LargeImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/edit.png", UriKind.Relative),
                    Command = ModifyCommand,
                    ToolTipDescription = "Modificar el registro.",
                    ToolTipTitle = "Modificar",
                    KeyTip = "M"
                });
            }
            vGroup.ControlDataCollection.Add(new LibRibbonButtonData() {
                Label = "Salir",
                LargeImage = new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/close.png", UriKind.Relative),
                Command = CancelCommand,
                ToolTipDescription = "Salir de la ventana.",
                ToolTipTitle = "Salir (Esc)",
                KeyTip = "S"
            });
            vTab.GroupDataCollection.Add(vGroup);
            vRibbonData.AddTabData(vTab);
            // RibbonData is assigned before InitializeRibbon runs, so overrides can extend the
            // ribbon that is already in place.
            RibbonData = vRibbonData;
            InitializeRibbon();
        }

        protected virtual void InitializeRibbon() {
        }
        #endregion

        #region Acciones
        protected virtual bool CreateRecord() {
            return true;
        }

        protected virtual bool UpdateRecord() {
            return true;
        }

        protected virtual bool DeleteRecord() {
            return true;
        }

        internal virtual bool ExecuteSpecialActionInternal(string valCustomAction) {
            return false;
        }

        internal virtual bool ExecuteSpecialActionInternal(eAccionSR valAction) {
            return false;
        }

        internal virtual void ExecuteProcessAfterActionInternal() {
        }

        public T GetModel() {
            return Model;
        }

        /// <summary>
        /// The explicit implementation lets ILibInputViewModel callers get the record as an object.
        /// </summary>
        object ILibInputViewModel.GetModel() {
            return GetModel();
        }
        #endregion

        #region Busqueda de conexiones
        /// <summary>
        /// The component that searches the modules of the foreign keys.
        /// </summary>
        internal virtual ILibBusinessSearch GetSearchComponent() {
            // Returns null here, so the lookups below depend on a derived class returning a
            // component.
            return null;
        }

        public virtual TRecord ChooseRecord<TRecord>(string valModuleName, LibSearchCriteria valDefaultCriteria, LibSearchCriteria valFixedCriteria, string valOrderByMember)
            where TRecord : class {
            TRecord retValue = default(TRecord);
            // While the screen is closing, no query runs and no message is shown; the result is
            // null.
            if (IsClosing) {
                return retValue;
            }
            XmlDocument vXmlDocument = null;
            bool vChooserShown = false;
            string vLabel = string.Format("Escoger {0}", valModuleName);
            ObservableCollection<LibGridColumModel> vColumns = LibGridColumModel.GetGridColumsFromType(typeof(TRecord));
            LibSearchCriteria vCriteria = new LibSearchCriteria();
            // The fixed and default criteria are joined with And into a single filter for this
            // first query.
            vCriteria.Add(valFixedCriteria, eLogicOperatorType.And);
            vCriteria.Add(valDefaultCriteria, eLogicOperatorType.And);
            if (GetSearchComponent().GetDataFromModule(valModuleName, ref vXmlDocument, GetParameters(vCriteria, string.Empty).Get())) {
                IEnumerable<XElement> vValues = vXmlDocument.LoadXDoc().Descendants("GpResult");
                int vCount = vValues.Count();
                // Several GpResult rows open the chooser window, which runs its own queries
                // through GetListFromModule. Exactly one row is parsed directly. For example, 3
                // rows open the chooser, 1 row returns that record, and 0 rows fall through to the
                // message.
                if (vCount > 1) {
                    vChooserShown = true;
                    retValue = (TRecord)LibMessages.FKRetrivalWindow.ChooseValue<TRecord>(valModuleName, vColumns, vLabel, GetListFromModule, valDefaultCriteria, valFixedCriteria, valOrderByMember);
                } else if (vCount == 1) {
                    retValue = vValues.First().ParseToItem<TRecord>();
                }
            }
            // The not-found message shows only when no chooser was opened, so a chooser that
            // returns null stays silent; a failed fetch also shows the message.
            if (retValue == null && !vChooserShown) {
                LibMessages.MessageBox.Information(this, "No se encontraron registros con estas características.", "Buscar " + valModuleName);
            }
            return retValue;
        }

        public virtual TRecord FirstConnectionRecordOrDefault<TRecord>(string valModuleName, LibSearchCriteria valDefaultCriteria)
            where TRecord : class {
            TRecord retValue = default(TRecord);
            if (IsClosing) {
                return retValue;
            }
            XmlDocument vXmlDocument = null;
            LibSearchCriteria vCriteria = new LibSearchCriteria();
            vCriteria.Add(valDefaultCriteria, eLogicOperatorType.And);
            // Criteria that are not valid skip the query and return null. Unlike ChooseRecord, no
            // message is shown when nothing is found.
            if (vCriteria.IsValid) {
                if (GetSearchComponent().GetDataFromModule(valModuleName, ref vXmlDocument, GetParameters(vCriteria, string.Empty).Get())) {
                    // Only the first GpResult row is parsed; any further rows are ignored.
                    XElement vValue = vXmlDocument.LoadXDoc().Descendants("GpResult").FirstOrDefault();
                    if (vValue != null) {
                        retValue = vValue.ParseToItem<TRecord>();
                    }
                }
            }
            return retValue;
        }

        private System.Collections.IEnumerable GetListFromModule(string valModuleName, LibSearchCriteria valCriteria, Type valRecordType, string valOrderByMember) {
            XmlDocument vXmlDocument = null;
            // Serves the chooser window's queries with the requested order; a failed fetch returns
            // null.
            if (GetSearchComponent().GetDataFromModule(valModuleName, ref vXmlDocument, GetParameters(valCriteria, valOrderByMember).Get())) {
                return LibParserHelper.ParseToList(valRecordType, vXmlDocument);
            }
            return null;
        }

        private static LibGpParams GetParameters(LibSearchCriteria valCriteria, string valOrderByMember) {
            LibGpParams retValue = new LibGpParams();
            string vSQLWhere = string.Empty;
            // Null or empty criteria give an empty SQLWhere.
            if (valCriteria != null && valCriteria.Count > 0) {
                vSQLWhere = valCriteria.ToScript(true);
            }
            // A filter longer than 2000 characters is refused before sending; for example, 2001
            // characters throws, with the text kept in the exception's Data under SQLWhere.
            if (vSQLWhere.Length > 2000) {
                Exception vEx = new Exception("Ha especificado demasiados criterios de búsqueda. \nPor favor, seleccione menos condiciones de filtro.");
                vEx.Data.Add("SQLWhere", vSQLWhere);
                throw vEx;
            }
            retValue.AddInString("SQLWhere", vSQLWhere, 2000);
            retValue.AddInString("SQLOrderBy", valOrderByMember, 500);
            // UseTopClausule is always sent as true, converted by BoolToSN.
            retValue.AddInString("UseTopClausule", true.BoolToSN(), 1);
            return retValue;
        }
        #endregion

        #region Cierre
        public event EventHandler RequestClose;

        protected virtual void RaiseRequestCloseEvent() {
            // Copied to a local before the null check, so an unsubscribe between the check and the
            // call cannot leave a null delegate.
            var vHandlerOfEvent = RequestClose;
            if (vHandlerOfEvent != null) {
                vHandlerOfEvent(this, EventArgs.Empty);
            }
        }

        public virtual bool OnClosing() {
            // Setting IsClosing makes ChooseRecord and FirstConnectionRecordOrDefault return null
            // from this point on.
            IsClosing = true;
            return false;
        }

        public virtual void OnClosed() {
            // Broadcasts ModuleName through RefreshList after the window closes, whether or not
            // the action ran.
            LibMessages.RefreshList.Send(ModuleName);
        }
        #endregion
    }
}
