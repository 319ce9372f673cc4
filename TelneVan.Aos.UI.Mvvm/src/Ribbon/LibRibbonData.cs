/*
 * Bindable data for a ribbon: LibRibbonData holds the tabs and an application menu, each tab holds
 * groups, and each group holds controls. Menu buttons hold their own nested controls. Control and
 * tab properties raise PropertyChanged only when the new value differs, and the collections are
 * observable, so a bound ribbon follows additions and removals. LibRibbonData's methods search the
 * groups of all tabs by header and then hide or remove every match.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace TelneVan.Aos.UI.Mvvm.Ribbon {

    /// <summary>
    /// Base of the ribbon items: what a ribbon control shows and the command it runs.
    /// </summary>
    public class LibRibbonControlData : INotifyPropertyChanged {
        private string _Label;
        private Uri _LargeImage;
        private Uri _SmallImage;
        private string _ToolTipTitle;
        private string _ToolTipDescription;
        private ICommand _Command;
        private object _CommandParameter;
        private string _KeyTip;
        /// <summary>
        /// Items start visible, and tabs do the same.
        /// </summary>
        private bool _IsVisible = true;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string valPropertyName) {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) {
                handler(this, new PropertyChangedEventArgs(valPropertyName));
            }
        }

        public string Label {
            get { return _Label; }
            // Strings compare by value, so assigning the same text again raises nothing.
            set { if (_Label != value) { _Label = value; RaisePropertyChanged("Label"); } }
        }

        public Uri LargeImage {
            get { return _LargeImage; }
            // Uri's equality operator compares the addresses, so an equal Uri instance raises
            // nothing.
            set { if (_LargeImage != value) { _LargeImage = value; RaisePropertyChanged("LargeImage"); } }
        }

        public Uri SmallImage {
            get { return _SmallImage; }
            set { if (_SmallImage != value) { _SmallImage = value; RaisePropertyChanged("SmallImage"); } }
        }

        public string ToolTipTitle {
            get { return _ToolTipTitle; }
            set { if (_ToolTipTitle != value) { _ToolTipTitle = value; RaisePropertyChanged("ToolTipTitle"); } }
        }

        public string ToolTipDescription {
            get { return _ToolTipDescription; }
            set { if (_ToolTipDescription != value) { _ToolTipDescription = value; RaisePropertyChanged("ToolTipDescription"); } }
        }

        public ICommand Command {
            get { return _Command; }
            // Commands compare by reference, so a new instance always notifies.
            set { if (_Command != value) { _Command = value; RaisePropertyChanged("Command"); } }
        }

        public object CommandParameter {
            get { return _CommandParameter; }
            // The object comparison is by reference, so a boxed value counts as new each time:
            // setting CommandParameter = 5 twice raises PropertyChanged twice.
            set { if (_CommandParameter != value) { _CommandParameter = value; RaisePropertyChanged("CommandParameter"); } }
        }

        public string KeyTip {
            get { return _KeyTip; }
            set { if (_KeyTip != value) { _KeyTip = value; RaisePropertyChanged("KeyTip"); } }
        }

        public bool IsVisible {
            get { return _IsVisible; }
            set { if (_IsVisible != value) { _IsVisible = value; RaisePropertyChanged("IsVisible"); } }
        }
    }

    public class LibRibbonButtonData : LibRibbonControlData {
    }

    public class LibRibbonMenuButtonData : LibRibbonControlData {
        public LibRibbonMenuButtonData() {
            // Holds the drop-down's items. The collection instance never changes, only its
            // contents.
            ControlDataCollection = new ObservableCollection<LibRibbonControlData>();
        }

        public ObservableCollection<LibRibbonControlData> ControlDataCollection { get; private set; }
    }

    public class LibRibbonApplicationMenuItemData : LibRibbonControlData {
    }

    public class LibRibbonApplicationMenuItemSeparatorData : LibRibbonControlData {
    }

    public class LibRibbonGroupData : LibRibbonControlData {
        public LibRibbonGroupData(string initHeader) {
            // Header and Label start equal but are separate afterwards: Header has no change
            // notification, and setting it does not update Label.
            Header = initHeader;
            Label = initHeader;
            ControlDataCollection = new ObservableCollection<LibRibbonControlData>();
        }

        public string Header { get; set; }

        public ObservableCollection<LibRibbonControlData> ControlDataCollection { get; private set; }

        /// <summary>
        /// There is no check for null or duplicates, so the same control may appear twice.
        /// </summary>
        public void AddRibbonControlData(LibRibbonControlData valControlData) {
            ControlDataCollection.Add(valControlData);
        }
    }

    public class LibRibbonTabData : INotifyPropertyChanged {
        private string _Header;
        private bool _IsVisible = true;

        public LibRibbonTabData(string initHeader) {
            // Sets the field directly, since no handler can be attached yet.
            _Header = initHeader;
            GroupDataCollection = new ObservableCollection<LibRibbonGroupData>();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Header {
            get { return _Header; }
            set {
                if (_Header != value) {
                    _Header = value;
                    RaisePropertyChanged("Header");
                }
            }
        }

        public bool IsVisible {
            get { return _IsVisible; }
            set {
                if (_IsVisible != value) {
                    _IsVisible = value;
                    RaisePropertyChanged("IsVisible");
                }
            }
        }

        public ObservableCollection<LibRibbonGroupData> GroupDataCollection { get; private set; }

        public void AddTabGroupData(LibRibbonGroupData valGroupData) {
            // Groups appear in the order they are added.
            GroupDataCollection.Add(valGroupData);
        }

        private void RaisePropertyChanged(string valPropertyName) {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) {
                handler(this, new PropertyChangedEventArgs(valPropertyName));
            }
        }
    }

    /// <summary>
    /// The ribbon of a screen: its tabs and its application menu. Groups are found by header and
    /// controls by label in every tab.
    /// </summary>
    public class LibRibbonData {
        public LibRibbonData() {
            TabDataCollection = new ObservableCollection<LibRibbonTabData>();
        }

        public ObservableCollection<LibRibbonTabData> TabDataCollection { get; set; }

        /// <summary>
        /// Stays null until AddApplicationMenuData or the setter gives it a value.
        /// </summary>
        public LibRibbonMenuButtonData ApplicationMenuData { get; set; }

        public void AddTabData(LibRibbonTabData valTabData) {
            TabDataCollection.Add(valTabData);
        }

        public void AddApplicationMenuData(LibRibbonMenuButtonData valMenuData) {
            // Replaces any previous menu rather than adding to it.
            ApplicationMenuData = valMenuData;
        }

        public LibRibbonGroupData GetRibbonGroupData(string valGroupHeader) {
            // Returns the first group with that header, in tab order and then group order, or null
            // if none matches. Matching is case-sensitive.
            return TabDataCollection.SelectMany(t => t.GroupDataCollection).FirstOrDefault(g => g.Header == valGroupHeader);
        }

        public void SetVisibilityRibbonGroup(string valGroupHeader, bool valIsVisible) {
            // Applies to every group with that header in all tabs, not just the first.
            foreach (LibRibbonGroupData vGroup in TabDataCollection.SelectMany(t => t.GroupDataCollection).Where(g => g.Header == valGroupHeader)) {
                vGroup.IsVisible = valIsVisible;
            }
        }

        public void RemoveRibbonGroup(string valGroupHeader) {
            foreach (LibRibbonTabData vTab in TabDataCollection) {
                // ToList copies the matches first, because removing from an ObservableCollection
                // while enumerating it throws InvalidOperationException.
                foreach (LibRibbonGroupData vGroup in vTab.GroupDataCollection.Where(g => g.Header == valGroupHeader).ToList()) {
                    vTab.GroupDataCollection.Remove(vGroup);
                }
            }
        }

        public void RemoveRibbonControl(string valGroupHeader, string valControlLabel) {
            foreach (LibRibbonGroupData vGroup in TabDataCollection.SelectMany(t => t.GroupDataCollection).Where(g => g.Header == valGroupHeader)) {
                // Searches only a group's direct controls, so controls nested in a menu button's
                // ControlDataCollection are not reached. The same copy-then-remove applies here.
                foreach (LibRibbonControlData vControl in vGroup.ControlDataCollection.Where(c => c.Label == valControlLabel).ToList()) {
                    vGroup.ControlDataCollection.Remove(vControl);
                }
            }
        }
    }
}
