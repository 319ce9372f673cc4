/*
 * Drives a search screen over one module's records. It asks the module for XML using a WHERE and
 * ORDER BY built from the current criteria, and turns each parsed model into an item view model.
 * For insert, read, modify or delete it opens an input view model through messaging. The
 * constructor creates the commands before the ribbon, because every ribbon button holds a
 * reference to one of them. The selection, the Can* flags and the user's rights gate each command,
 * and any RefreshList message naming the same module runs the search again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Xml;
using TelneVan.Aos.Base;
using TelneVan.Aos.Base.Report;
using TelneVan.Aos.DefGen;
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.UI.Mvvm.Helpers;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.UI.Mvvm.Ribbon;

namespace TelneVan.Aos.UI.Mvvm {
    /// <summary>
    /// Base of the search ("Mng") screens: a list of records found by criteria, and the commands
    /// that insert, read, modify and delete them in their input screen or print the list. Each
    /// command needs its Can* flag and the user's right on the module's action.
    /// </summary>
    public abstract class LibMngViewModelBase<TViewModel, TModel> : ViewModelBase, ILibSearchViewModel
        where TViewModel : ViewModelBase, ILibInputViewModel {
        /// <summary>
        /// These names are passed to RaisePropertyChanged and must match the property names, or
        /// bound views will not update.
        /// </summary>
        public const string CurrentItemPropertyName = "CurrentItem";
        public const string ItemsPropertyName = "Items";
        public const string TitlePropertyName = "Title";
        public const string RibbonDataPropertyName = "RibbonData";
        public const string SearchCriteriaPropertyName = "SearchCriteria";

        private TViewModel _CurrentItem;
        private ObservableCollection<TViewModel> _Items;
        private string _Title;
        private LibRibbonData _RibbonData;
        private LibSearchCriteria _SearchCriteria;

        #region Constructores
        /// <summary>
        /// Starts with an empty list, empty criteria, ascending order and every Can* flag on; the
        /// user's rights still gate each command. Commands are built before the ribbon because the
        /// ribbon buttons store them. The RefreshList registration lets other screens ask this one
        /// to search again.
        /// </summary>
        protected LibMngViewModelBase() {
            _Items = new ObservableCollection<TViewModel>();
            _SearchCriteria = new LibSearchCriteria();
            DefaultSearchCriteria = new LibSearchCriteria();
            OrderByDirection = "ASC";
            CanCreate = true;
            CanRead = true;
            CanUpdate = true;
            CanDelete = true;
            CanPrint = true;
            CanSearch = true;
            InitializeCommands();
            InitializeRibbonInternal();
            LibMessages.RefreshList.Register(this, OnRefreshList);
        }
        #endregion

        #region Abstractos
        /// <summary>
        /// Serves as the security module for rights checks, the ribbon tab caption, the data source
        /// for searches and the key that RefreshList messages must match.
        /// </summary>
        public abstract string ModuleName { get; }
        protected abstract ILibReportInfo GetDataRetrievesInstance();
        /// <summary>
        /// Wraps one model in an item view model. It gets the default TModel for inserts, the
        /// selected item's model for the other actions, and each search result with Consultar.
        /// </summary>
        protected abstract TViewModel CreateNewElement(TModel valModel, eAccionSR valAction);
        protected abstract ILibRpt GetReportForList(string valModuleName, ILibReportInfo valReportInfo, LibCollFieldFormatForGrid valFieldsFormat, LibGpParams valParams);
        /// <summary>
        /// Fills refXmlDocument with the records for the given parameters. SearchItems parses it
        /// only when this returns true; otherwise the list is emptied.
        /// </summary>
        internal abstract bool GetDataFromModule(string valModuleName, ref XmlDocument refXmlDocument, StringBuilder valParams);
        #endregion

        #region Propiedades
        /// <summary>
        /// A new selection makes every command be asked again, since read, modify and delete need a
        /// selected item. Setting the same value does nothing.
        /// </summary>
        public TViewModel CurrentItem {
            get { return _CurrentItem; }
            set {
                if (_CurrentItem != value) {
                    _CurrentItem = value;
                    RaisePropertyChanged(CurrentItemPropertyName);
                    ExecuteCommandsRaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// SearchItems replaces the whole collection rather than refilling the old one, so the
        /// bound list gets one Items change per search.
        /// </summary>
        public ObservableCollection<TViewModel> Items {
            get { return _Items; }
            set {
                if (_Items != value) {
                    _Items = value;
                    RaisePropertyChanged(ItemsPropertyName);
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

        public LibRibbonData RibbonData {
            get { return _RibbonData; }
            private set {
                if (_RibbonData != value) {
                    _RibbonData = value;
                    RaisePropertyChanged(RibbonDataPropertyName);
                }
            }
        }

        public LibSearchCriteria SearchCriteria {
            get { return _SearchCriteria; }
            set {
                if (_SearchCriteria != value) {
                    _SearchCriteria = value;
                    RaisePropertyChanged(SearchCriteriaPropertyName);
                }
            }
        }

        /// <summary>
        /// GetCriteria uses these when the user has given no criteria outside the advanced search.
        /// They start empty, which leaves such a search unfiltered.
        /// </summary>
        public LibSearchCriteria DefaultSearchCriteria { get; set; }
        public bool IsInSearchAdvancedMode { get; set; }
        /// <summary>
        /// With no member the search has no ORDER BY, whatever OrderByDirection holds.
        /// </summary>
        public string OrderByMember { get; set; }
        public string OrderByDirection { get; set; }
        public bool DialogResult { get; set; }
        public bool CanCreate { get; set; }
        public bool CanRead { get; set; }
        public bool CanUpdate { get; set; }
        public bool CanDelete { get; set; }
        public bool CanPrint { get; set; }
        public bool CanSearch { get; set; }

        /// <summary>
        /// Computed from the TViewModel type on every read rather than stored.
        /// </summary>
        public ObservableCollection<LibGridColumModel> VisibleColumns {
            get { return LibGridColumModel.GetGridColumsFromType(typeof(TViewModel)); }
        }

        public event EventHandler RequestClose;
        #endregion

        #region Comandos
        public RelayCommand CreateCommand { get; private set; }
        public RelayCommand ReadCommand { get; private set; }
        public RelayCommand UpdateCommand { get; private set; }
        public RelayCommand DeleteCommand { get; private set; }
        public RelayCommand SearchCommand { get; private set; }
        public RelayCommand PrintCommand { get; private set; }

        /// <summary>
        /// Pairs each command with its Execute and CanExecute method. An override must still assign
        /// all six, because ExecuteCommandsRaiseCanExecuteChanged and the ribbon use every one of
        /// them.
        /// </summary>
        protected virtual void InitializeCommands() {
            CreateCommand = new RelayCommand(ExecuteCreateCommand, CanExecuteCreateCommand);
            ReadCommand = new RelayCommand(ExecuteReadCommand, CanExecuteReadCommand);
            UpdateCommand = new RelayCommand(ExecuteUpdateCommand, CanExecuteUpdateCommand);
            DeleteCommand = new RelayCommand(ExecuteDeleteCommand, CanExecuteDeleteCommand);
            SearchCommand = new RelayCommand(ExecuteSearchCommand, CanExecuteSearchCommand);
            PrintCommand = new RelayCommand(ExecutePrintCommand, CanExecutePrintCommand);
        }

        /// <summary>
        /// Called after anything that changes a command's answer, such as the selection or new
        /// search results, so bound buttons query CanExecute again.
        /// </summary>
        protected virtual void ExecuteCommandsRaiseCanExecuteChanged() {
            CreateCommand.RaiseCanExecuteChanged();
            ReadCommand.RaiseCanExecuteChanged();
            UpdateCommand.RaiseCanExecuteChanged();
            DeleteCommand.RaiseCanExecuteChanged();
            SearchCommand.RaiseCanExecuteChanged();
            PrintCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// The reading right (Consultar) is the one shared by read, print and search.
        /// </summary>
        protected virtual bool HasAccessToModule() {
            return LibSecurityManager.CurrentUserHasAccessTo(ModuleName, eAccionSR.Consultar.GetDescription());
        }

        /// <summary>
        /// Insert needs no selection, only the flag and the Insertar right.
        /// </summary>
        protected virtual bool CanExecuteCreateCommand() {
            return CanCreate && LibSecurityManager.CurrentUserHasAccessTo(ModuleName, eAccionSR.Insertar.GetDescription());
        }

        protected virtual bool CanExecuteReadCommand() {
            return CanRead && CurrentItem != null && HasAccessToModule();
        }

        /// <summary>
        /// Modify and delete each need their flag, a selected item and their own right. For
        /// example, with CanUpdate true but nothing selected, the button stays disabled whatever
        /// the rights.
        /// </summary>
        protected virtual bool CanExecuteUpdateCommand() {
            return CanUpdate && CurrentItem != null && LibSecurityManager.CurrentUserHasAccessTo(ModuleName, eAccionSR.Modificar.GetDescription());
        }

        protected virtual bool CanExecuteDeleteCommand() {
            return CanDelete && CurrentItem != null && LibSecurityManager.CurrentUserHasAccessTo(ModuleName, eAccionSR.Eliminar.GetDescription());
        }

        protected virtual bool CanExecutePrintCommand() {
            return CanPrint && HasAccessToModule();
        }

        protected virtual bool CanExecuteSearchCommand() {
            return CanSearch && HasAccessToModule();
        }

        /// <summary>
        /// Opens an empty input screen; the model passed is default(TModel), which is null for a
        /// reference type. AccessViolationException is rethrown, and any other failure is reported
        /// through RaiseError under the module name.
        /// </summary>
        protected virtual void ExecuteCreateCommand() {
            try {
                ShowInput(CreateNewElement(default(TModel), eAccionSR.Insertar), eAccionSR.Insertar);
            } catch (AccessViolationException) {
                throw;
            } catch (Exception vEx) {
                LibMessages.RaiseError.ShowError(vEx, ModuleName);
            }
        }

        protected virtual void ExecuteReadCommand() {
            ExecuteOnCurrentItem(eAccionSR.Consultar);
        }

        protected virtual void ExecuteUpdateCommand() {
            ExecuteOnCurrentItem(eAccionSR.Modificar);
        }

        protected virtual void ExecuteDeleteCommand() {
            ExecuteOnCurrentItem(eAccionSR.Eliminar);
        }

        /// <summary>
        /// Opens the selected item's model in the input screen for the given action. GetModel's
        /// result is cast to TModel, so it must be of that type. With nothing selected, the user is
        /// warned only if the list has items; on an empty list the call does nothing.
        /// </summary>
        private void ExecuteOnCurrentItem(eAccionSR valAction) {
            try {
                if (CurrentItem != null) {
                    ShowInput(CreateNewElement((TModel)CurrentItem.GetModel(), valAction), valAction);
                } else if (Items != null && Items.Count > 0) {
                    LibMessages.MessageBox.Warning(this, "Debe seleccionar un elemento de la lista para ejecutar la acción.", Title);
                }
            } catch (AccessViolationException) {
                throw;
            } catch (Exception vEx) {
                LibMessages.RaiseError.ShowError(vEx, ModuleName);
            }
        }

        /// <summary>
        /// The input screen sends RefreshList when it closes, which searches the list again.
        /// </summary>
        private void ShowInput(TViewModel valViewModel, eAccionSR valAction) {
            // The view model learns its action before the editor is shown.
            valViewModel.InitializeViewModel(valAction);
            LibMessages.EditViewModel.ShowEditor(valViewModel);
        }

        private void ExecuteSearchCommand() {
            try {
                SearchItems();
            } catch (AccessViolationException) {
                throw;
            } catch (Exception vEx) {
                LibMessages.RaiseError.ShowError(vEx, ModuleName);
            }
        }

        /// <summary>
        /// Prints the list with the same criteria and order the search uses, and with the columns
        /// marked for the list. A null report prints nothing and raises no error.
        /// </summary>
        protected virtual void ExecutePrintCommand() {
            try {
                ILibRpt vReport = GetReportForList(ModuleName, GetDataRetrievesInstance(), GetFieldsFormat(), GetSearchParameters());
                if (vReport != null) {
                    vReport.RunReport();
                    vReport.SendReportToDevice();
                }
            } catch (AccessViolationException) {
                throw;
            } catch (Exception vEx) {
                LibMessages.RaiseError.ShowError(vEx, ModuleName);
            }
        }

        /// <summary>
        /// Each column marked IsForList becomes a report field keyed by its printing member, with
        /// its header and its width cast to int.
        /// </summary>
        private LibCollFieldFormatForGrid GetFieldsFormat() {
            LibCollFieldFormatForGrid vResult = new LibCollFieldFormatForGrid();
            foreach (LibGridColumModel vColumn in VisibleColumns.Where(c => c.IsForList)) {
                vResult.Add(vColumn.PrintingMemberPath, vColumn.Header, (int)vColumn.Width);
            }
            return vResult;
        }
        #endregion

        #region Busqueda
        /// <summary>
        /// Loads the list and then makes every command re-evaluate its enabled state.
        /// </summary>
        public void ExecuteSearchAndInitLookAndFeel() {
            SearchItems();
            ExecuteCommandsRaiseCanExecuteChanged();
        }

        /// <summary>
        /// The default criteria apply while the user has given none (outside the advanced search).
        /// </summary>
        protected virtual LibSearchCriteria GetCriteria() {
            LibSearchCriteria vCriteria = new LibSearchCriteria();
            // For example: outside advanced mode with no criteria, the defaults are used. In
            // advanced mode an empty SearchCriteria is used as it is, so the search is unfiltered
            // even when defaults exist.
            if (!IsInSearchAdvancedMode && (SearchCriteria == null || SearchCriteria.Count == 0)) {
                vCriteria.Add(DefaultSearchCriteria, eLogicOperatorType.And);
            } else {
                vCriteria.Add(SearchCriteria, eLogicOperatorType.And);
            }
            return vCriteria;
        }

        /// <summary>
        /// Builds the three input parameters shared by search and print: the WHERE text, the ORDER
        /// BY text and the top-clause flag.
        /// </summary>
        private LibGpParams GetSearchParameters() {
            LibGpParams vParams = new LibGpParams();
            LibSearchCriteria vCriteria = GetCriteria();
            string vSQLWhere = string.Empty;
            if (vCriteria != null && vCriteria.Count > 0) {
                vSQLWhere = vCriteria.ToScript(true);
            }
            // The WHERE text must fit its 2000-character parameter. A longer one throws before any
            // parameter is added, and the exception carries the text under Data["SQLWhere"].
            if (vSQLWhere.Length > 2000) {
                Exception vEx = new Exception("Ha especificado demasiados criterios de búsqueda. \nPor favor, seleccione menos condiciones de filtro.");
                vEx.Data.Add("SQLWhere", vSQLWhere);
                throw vEx;
            }
            // For example, member "Name" with direction "ASC" gives "Name ASC", an empty direction
            // gives "Name" after Trim, and an empty member gives no ORDER BY at all.
            string vOrderBy = LibString.IsNullOrEmpty(OrderByMember) ? string.Empty : (OrderByMember + " " + OrderByDirection).Trim();
            vParams.AddInString("SQLWhere", vSQLWhere, 2000);
            vParams.AddInString("SQLOrderBy", vOrderBy, 500);
            vParams.AddInString("UseTopClausule", true.BoolToSN(), 1);
            return vParams;
        }

        /// <summary>
        /// Builds a fresh collection with one item per parsed model, swaps it in, and selects the
        /// first item, or null when the list is empty.
        /// </summary>
        protected virtual void SearchItems() {
            XmlDocument vXmlDocument = null;
            ObservableCollection<TViewModel> vItems = new ObservableCollection<TViewModel>();
            if (GetDataFromModule(ModuleName, ref vXmlDocument, GetSearchParameters().Get())) {
                foreach (TModel vModel in vXmlDocument.ParseToList<TModel>()) {
                    vItems.Add(CreateNewElement(vModel, eAccionSR.Consultar));
                }
            }
            Items = vItems;
            CurrentItem = Items.FirstOrDefault();
            // Needed even though setting CurrentItem refreshes the commands, because that setter
            // does nothing when the selection stays the same, for example null before and after an
            // empty search.
            ExecuteCommandsRaiseCanExecuteChanged();
        }

        /// <summary>
        /// Only messages naming this screen's module trigger a search; all others are ignored.
        /// </summary>
        private void OnRefreshList(string valModuleName) {
            if (valModuleName == ModuleName) {
                SearchItems();
            }
        }
        #endregion

        #region Cintilla
        /// <summary>
        /// Builds one tab named after the module, holding an Administrar group (insert, modify,
        /// delete) and a Consultas group (read, search, print), and hides the application menu. It
        /// then calls InitializeRibbon so a subclass can extend the finished RibbonData.
        /// </summary>
        internal virtual void InitializeRibbonInternal() {
            LibRibbonData vRibbonData = new LibRibbonData();
            vRibbonData.ApplicationMenuData = new LibRibbonMenuButtonData() { IsVisible = false };
            LibRibbonTabData vTab = new LibRibbonTabData(ModuleName);
            // On a read-only database the write buttons are hidden. Hiding is separate from the
            // commands' CanExecute, which still depends on the Can* flags and the user's rights.
            bool vCanWrite = !LibDefGen.DataBaseInfo.IsReadOnlyRMDB;
            LibRibbonGroupData vManage = new LibRibbonGroupData("Administrar");
            vManage.ControlDataCollection.Add(CreateRibbonButtonData("Insertar", CreateCommand, new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/add.png", UriKind.Relative), "Insertar un nuevo registro.", "Insertar (F2)", vCanWrite));
            vManage.ControlDataCollection.Add(CreateRibbonButtonData("Modificar", UpdateCommand, new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/edit.png", UriKind.Relative), "Modificar el registro seleccionado.", "Modificar (F3)", vCanWrite));
            vManage.ControlDataCollection.Add(CreateRibbonButtonData("Eliminar", DeleteCommand, new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/delete.png", UriKind.Relative), "Eliminar el registro seleccionado.", "Eliminar (F4)", vCanWrite));
            vTab.GroupDataCollection.Add(vManage);
            LibRibbonGroupData vQueries = new LibRibbonGroupData("Consultas");
            vQueries.ControlDataCollection.Add(CreateRibbonButtonData("Consultar", ReadCommand, new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/read.png", UriKind.Relative), "Consultar el registro seleccionado.", "Consultar (F5)", true));
            vQueries.ControlDataCollection.Add(CreateRibbonButtonData("Buscar", SearchCommand, new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/search.png", UriKind.Relative), "Buscar los registros.", "Buscar", true));
            vQueries.ControlDataCollection.Add(CreateRibbonButtonData("Imprimir Lista", PrintCommand, new Uri("/TelneVan.Aos.UI.WpfRD;component/Images/print.png", UriKind.Relative), "Imprimir la lista.", "Imprimir Lista", true));
            vTab.GroupDataCollection.Add(vQueries);
            vRibbonData.AddTabData(vTab);
            RibbonData = vRibbonData;
            InitializeRibbon();
        }

        /// <summary>
        /// Empty here; subclasses override it, and it runs after RibbonData is set.
        /// </summary>
        protected virtual void InitializeRibbon() {
        }

        protected LibRibbonButtonData CreateRibbonButtonData(string valLabel, RelayCommand valCommand, Uri valLargeImage, string valToolTipDescription, string valToolTipTitle, bool valIsVisible) {
            return new LibRibbonButtonData() {
                Label = valLabel,
                Command = valCommand,
                LargeImage = valLargeImage,
                ToolTipDescription = valToolTipDescription,
                ToolTipTitle = valToolTipTitle,
                IsVisible = valIsVisible
            };
        }
        #endregion

        /// <summary>
        /// Copies the event to a local first, so a handler removed between the null check and the
        /// call cannot leave a null delegate to invoke.
        /// </summary>
        protected virtual void RaiseRequestCloseEvent() {
            var vHandlerOfEvent = RequestClose;
            if (vHandlerOfEvent != null) {
                vHandlerOfEvent(this, EventArgs.Empty);
            }
        }
    }
}
