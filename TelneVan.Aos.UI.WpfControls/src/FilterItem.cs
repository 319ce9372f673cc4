using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.UI.Mvvm.Helpers;
using TelneVan.Aos.Base;
using System;
using System.Collections;
using System.Reflection;

namespace TelneVan.Aos.UI.WpfControls {


    internal class FilterItem : ObservableObject {
        #region Constants
        public const string FilterPropertyName = "Filter";
        public const string SelectedDateRangePropertyName = "SelectedDateRange";
        public const string SelectedDatePropertyName = "SelectedDate";
        public const string SelectedDateEndPropertyName = "SelectedDateEnd";
        /// <summary>
        /// Marker for "no restriction" on enum columns; it is shown as the last option and stored
        /// as the filter of an enum column that has not been narrowed.
        /// </summary>
        public const string Todos = "Todos";
        public const string DecimalDigitsPropertyName = "DecimalDigits";
        #endregion

        #region Private Members
        private string _Filter;
        private DateTime _SelectedDate = DateTime.Now;
        private DateTime _SelectedDateEnd = DateTime.Now;
        private eDateRages _SelectedDateRange;

        private object _ModelInstance;
        /// <summary>
        /// Defaults to two decimals unless the constructor finds a BindingStringFormat whose tail
        /// parses as an integer.
        /// </summary>
        private int _DecimalDigits = 2;
        #endregion

        #region Public Properties

        public string DisplayMemberPath { get; set; }
        public string DbMemberPath { get; set; }
        public string Header { get; set; }
        public string Filter {
            get {
                return _Filter;
            }
            set {
                if (_Filter != value) {
                    _Filter = AssertValue(value);
                    RaisePropertyChanged(FilterPropertyName);
                }
            }
        }
        public eGridColumType Type { get; set; }
        public Type PropertyType { get; set; }
        public IEnumerable EnumItems {
            get {
                ArrayList enumItems = new ArrayList();
                if (LibString.IsNullOrEmpty(EnumItemsSource)) {
                    foreach (var item in Enum.GetValues(this.PropertyType)) {
                        enumItems.Add(LibEnumHelper.GetDescription((System.Enum)item));
                    }
                } else {
                    enumItems.AddRange(LibReflection.GetPropertyValue(this.ModelInstance, EnumItemsSource) as ICollection);
                }
                enumItems.Add(Todos);
                return enumItems;
            }
        }
        public IEnumerable DateRages {
            get {
                return Enum.GetValues(typeof(eDateRages));
            }
        }
        public Type ModelType { get; set; }

        public DateTime SelectedDate {
            get {
                return _SelectedDate;
            }
            set {
                if (_SelectedDate != value) {
                    _SelectedDate = value;
                    RaisePropertyChanged(SelectedDatePropertyName);
                }
            }
        }
        public DateTime SelectedDateEnd {
            get {
                return _SelectedDateEnd;
            }
            set {
                if (_SelectedDateEnd != value) {
                    _SelectedDateEnd = value;
                    RaisePropertyChanged(SelectedDateEndPropertyName);
                }
            }
        }
        public double Width { get; set; }
        /// <summary>
        /// Created lazily from ModelType, which needs a public parameterless constructor. When the
        /// model notifies that the property named by ConnectionModelPropertyName changed, this item
        /// re-raises "ModelInstance" and the literal name "ConnectionModelPropertyName". The name
        /// is read when the event fires, so later changes to it take effect. The setter replaces
        /// the instance without subscribing or raising anything.
        /// </summary>
        public object ModelInstance {
            get {
                if (_ModelInstance == null) {
                    _ModelInstance = Activator.CreateInstance(this.ModelType);
                    var modelNotify = _ModelInstance as System.ComponentModel.INotifyPropertyChanged;
                    if (modelNotify != null) {
                        modelNotify.PropertyChanged += (s, e) => {
                            if (e.PropertyName == ConnectionModelPropertyName) {
                                RaisePropertyChanged("ModelInstance");
                                RaisePropertyChanged("ConnectionModelPropertyName");
                            }
                        };
                    }
                }
                return _ModelInstance;
            }
            set { _ModelInstance = value; }
        }
        public string ConnectionDisplayMemberPath { get; set; }
        public string ConnectionModelPropertyName { get; set; }
        public string ConnectionSearchCommandName { get; set; }
        public string EnumItemsSource { get; set; }
        public eDateRages SelectedDateRange {
            get {
                return _SelectedDateRange;
            }
            set {
                if (_SelectedDateRange != value) {
                    _SelectedDateRange = value;
                    RaisePropertyChanged(SelectedDateRangePropertyName);
                }
            }
        }
        public int DecimalDigits {
            get {
                return _DecimalDigits;
            }
            set {
                if (_DecimalDigits != value) {
                    _DecimalDigits = value;
                    RaisePropertyChanged(DecimalDigitsPropertyName);
                }
            }
        }
        public bool ConvertEnumToDbValue { get; set; }
        #endregion

        #region Constructor

        public FilterItem(LibGridColumModel initModel) {
            Header = initModel.Header;
            DisplayMemberPath = initModel.DisplayMemberPath;
            DbMemberPath = initModel.DbMemberPath;
            Type = initModel.Type;
            PropertyType = initModel.PropertyType;
            ModelType = initModel.ModelType;
            Width = initModel.Width;
            ConnectionDisplayMemberPath = initModel.ConnectionDisplayMemberPath;
            // Falls back to DisplayMemberPath when the column model gives no connection property
            // name.
            ConnectionModelPropertyName = initModel.ConnectionModelPropertyName ?? this.DisplayMemberPath;
            ConnectionSearchCommandName = initModel.ConnectionSearchCommandName;
            if (Type == eGridColumType.EnumMultiOption || Type == eGridColumType.EnumSingleOptionComboBox) {
                _Filter = Todos;
                RaisePropertyChanged(FilterPropertyName);
            }
            if (!LibString.IsNullOrEmpty(initModel.BindingStringFormat, true)) {
                int decimalDigits = 0;
                // Drops the first character of the format string, e.g. "N3" gives "3", so
                // DecimalDigits becomes 3; "N" leaves an empty string, TryParse fails and the
                // default of 2 stays.
                if (int.TryParse(initModel.BindingStringFormat.Substring(1), out decimalDigits)) {
                    DecimalDigits = decimalDigits;
                }
            }
            this.EnumItemsSource = initModel.EnumItemsSource;
            this.ConvertEnumToDbValue = initModel.ConvertEnumToDbValue;
        }
        #endregion
        #region Private Methods
        private string AssertValue(string value) {
            string result = string.Empty;
            if (string.IsNullOrWhiteSpace(value)) {
                return result;
            }

            if (Type == eGridColumType.EnumMultiOption || Type == eGridColumType.EnumSingleOptionComboBox) {
                if (value == Todos) {
                    value = string.Empty;
                }
            }

            if (Type == eGridColumType.Number) {
                if (LibConvert.ToDec(value) == 0) {
                    result = string.Empty;
                } else {
                    result = value;
                }
            } else {
                result = value;
            }

            return result;
        }

        /// <summary>
        /// Returns null when the model or name is missing, the property is not found, or its value
        /// is null. Reflection failures such as an AmbiguousMatchException or an indexer's
        /// TargetParameterCountException yield string.Empty instead. AccessViolationException is
        /// rethrown.
        /// </summary>
        internal static object GetPropertyValue(object valModel, string valPropertyName) {
            object propertyValue = null;
            if (valModel != null && !string.IsNullOrWhiteSpace(valPropertyName)) {
                try {
                    PropertyInfo propertyInfo = valModel.GetType().GetProperty(valPropertyName);
                    if (propertyInfo != null) {
                        object initPropertyValue = propertyInfo.GetValue(valModel, null);
                        if (initPropertyValue != null) {
                            propertyValue = initPropertyValue;
                        }
                    }
                } catch (AccessViolationException) {
                    throw;
                } catch (Exception) {
                    propertyValue = string.Empty;
                }
            }
            return propertyValue;
        }
        #endregion


        #region Public Methods
        /// <summary>
        /// Yields e.g. "Name (abc)" for DisplayMemberPath "Name" and filter "abc".
        /// </summary>
        public override string ToString() {
            return string.Format("{0} ({1})", DisplayMemberPath, this.Filter);
        }

        internal void Clear() {
            if (Type == eGridColumType.EnumMultiOption || Type == eGridColumType.EnumSingleOptionComboBox) {
                _Filter = Todos;
            } else {
                _Filter = string.Empty;
            }
            RaisePropertyChanged(FilterPropertyName);
        }

        internal string GetEnumDescription(string valValue) {
            string result = Todos;
            if (Type == eGridColumType.EnumMultiOption) {
                string dbValue = valValue;
                int index = LibEnumHelper.Parse(this.PropertyType, valValue);
                if (index >= 0) {
                    dbValue = LibConvert.EnumToDbValue(index);
                }
                var itemList = LibEnumHelper.GetEnumItemDescriptions(this.PropertyType, LibConvert.DbValueToEnum(dbValue));
                if (itemList != null) {
                    foreach (string item in EnumItems) {
                        if (itemList.Contains(item)) {
                            result = item;
                            break;
                        }
                    }
                }
            }
            return result;
        }
        #endregion
    }
}
