/*
 * Holds the state of a foreign-key picker. The constructor stores the module, columns, search
 * function and criteria, then runs a first search with the default criteria, so the list is filled
 * before the window shows it. Every search, including those from SearchCommand, goes through the
 * supplied function with the fixed criteria joined by And. Choosing sets DialogResult and raises
 * RequestClose, and the caller reads SelectedItem afterwards.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using TelneVan.Aos.Base;
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.UI.Mvvm.Helpers;

namespace TelneVan.Aos.UI.Mvvm.Messaging {
    /// <summary>
    /// The list from which the user picks the record of a foreign key. It is sent as the
    /// FKRetrival message; its window shows it and sets SelectedItem and DialogResult.
    /// </summary>
    public class LibFKRetrivalViewModel : ViewModelBase {
        public const string ItemsPropertyName = "Items";
        public const string SelectedItemPropertyName = "SelectedItem";

        /// <summary>
        /// Called with the module name, combined criteria, record type and order member; its result
        /// becomes Items as it is.
        /// </summary>
        private readonly Func<string, LibSearchCriteria, Type, string, IEnumerable> _SearchRecords;
        private IEnumerable _Items;
        private object _SelectedItem;

        public LibFKRetrivalViewModel(string initModuleName, ObservableCollection<LibGridColumModel> initVisibleColumns, string initCaption,
            Func<string, LibSearchCriteria, Type, string, IEnumerable> initSearchRecords, Type initRecordType,
            LibSearchCriteria initDefaultCriteria, LibSearchCriteria initFixedCriteria, string initOrderByMember) {
            ModuleName = initModuleName;
            VisibleColumns = initVisibleColumns;
            Title = initCaption;
            _SearchRecords = initSearchRecords;
            RecordType = initRecordType;
            DefaultCriteria = initDefaultCriteria;
            FixedCriteria = initFixedCriteria;
            OrderByMember = initOrderByMember;
            // Choose is enabled only while something is selected; the SelectedItem setter makes it
            // re-evaluate.
            ChooseCommand = new RelayCommand(ExecuteChooseCommand, () => SelectedItem != null);
            SearchCommand = new RelayCommand<LibSearchCriteria>(Search);
            Search(DefaultCriteria);
        }

        public string ModuleName { get; private set; }
        public string Title { get; private set; }
        public ObservableCollection<LibGridColumModel> VisibleColumns { get; private set; }
        public Type RecordType { get; private set; }
        public LibSearchCriteria DefaultCriteria { get; private set; }
        public LibSearchCriteria FixedCriteria { get; private set; }
        public string OrderByMember { get; private set; }
        public bool DialogResult { get; set; }

        /// <summary>
        /// Raises its change on every set, even with the same list, so each search refreshes the
        /// view.
        /// </summary>
        public IEnumerable Items {
            get { return _Items; }
            private set {
                _Items = value;
                RaisePropertyChanged(ItemsPropertyName);
            }
        }

        public object SelectedItem {
            get { return _SelectedItem; }
            set {
                if (_SelectedItem != value) {
                    _SelectedItem = value;
                    RaisePropertyChanged(SelectedItemPropertyName);
                    ChooseCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public RelayCommand ChooseCommand { get; private set; }
        public RelayCommand<LibSearchCriteria> SearchCommand { get; private set; }

        public event EventHandler RequestClose;

        /// <summary>
        /// Searches the records that meet the fixed criteria and the given ones.
        /// </summary>
        public void Search(LibSearchCriteria valCriteria) {
            LibSearchCriteria vCriteria = new LibSearchCriteria();
            // The fixed criteria are added first and always apply, so the user's criteria can only
            // narrow them.
            vCriteria.Add(FixedCriteria, eLogicOperatorType.And);
            vCriteria.Add(valCriteria, eLogicOperatorType.And);
            Items = _SearchRecords(ModuleName, vCriteria, RecordType, OrderByMember);
        }

        /// <summary>
        /// Without a choice, the first record of the list is taken.
        /// </summary>
        public void SelectDefaultIfNecesary() {
            if (SelectedItem == null && Items != null) {
                // Items is non-generic, hence the Cast; on an empty list SelectedItem stays null.
                SelectedItem = Items.Cast<object>().FirstOrDefault();
            }
        }

        private void ExecuteChooseCommand() {
            // DialogResult is set before RequestClose so the closing listener already sees true.
            DialogResult = true;
            var vHandlerOfEvent = RequestClose;
            if (vHandlerOfEvent != null) {
                vHandlerOfEvent(this, EventArgs.Empty);
            }
        }
    }
}
