/*
 * Describes one grid column and builds the column list for a record type by reflection. Each
 * public instance property that carries LibGridColumAttribute, including one found through
 * inheritance, yields one model. That model takes its member paths, type and limits from the
 * attribute and the property. Properties without the attribute are skipped, so a type with none
 * gives an empty collection. Values the attribute does not carry, such as IsForList, IsForSearch,
 * Trimming and Alignment, keep the constructor defaults.
 */
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows;

namespace TelneVan.Aos.UI.Mvvm.Helpers {

    /// <summary>
    /// One column of a grid, built from the LibGridColum attribute of a view-model property.
    /// </summary>
    public class LibGridColumModel {
        /// <summary>
        /// The width of any column whose attribute leaves Width at zero or below.
        /// </summary>
        public const double DefaultWidth = 100;

        /// <summary>
        /// A new column shows in both the list and the search, trims long text with an ellipsis and
        /// aligns left until a caller changes these.
        /// </summary>
        public LibGridColumModel() {
            Width = DefaultWidth;
            IsForList = true;
            IsForSearch = true;
            Trimming = TextTrimming.CharacterEllipsis;
            Alignment = eTextAlignment.Left;
        }

        public string Header { get; set; }
        /// <summary>
        /// The view-model property's name, used as the binding path.
        /// </summary>
        public string DisplayMemberPath { get; set; }
        public string DbMemberPath { get; set; }
        public string PrintingMemberPath { get; set; }
        public eGridColumType Type { get; set; }
        public Type PropertyType { get; set; }
        public Type ModelType { get; set; }
        public double Width { get; set; }
        public double MaxWidth { get; set; }
        public int MaxLength { get; set; }
        public bool IsReadOnly { get; set; }
        public bool IsForList { get; set; }
        public bool IsForSearch { get; set; }
        public string BindingStringFormat { get; set; }
        public TextTrimming Trimming { get; set; }
        public eTextAlignment Alignment { get; set; }
        public string ConditionalPropertyIsReadOnly { get; set; }
        public string ConnectionDisplayMemberPath { get; set; }
        public string ConnectionModelPropertyName { get; set; }
        public string ConnectionSearchCommandName { get; set; }
        public string EnumItemsSource { get; set; }
        public bool ConvertEnumToDbValue { get; set; }

        /// <summary>
        /// The columns of the public properties of the type that carry LibGridColum, in declaration order.
        /// </summary>
        public static ObservableCollection<LibGridColumModel> GetGridColumsFromType(Type valType) {
            ObservableCollection<LibGridColumModel> vResult = new ObservableCollection<LibGridColumModel>();
            foreach (PropertyInfo vProperty in valType.GetProperties(BindingFlags.Public | BindingFlags.Instance)) {
                // The true argument also finds the attribute when it is declared on a base
                // property that this one overrides.
                LibGridColumAttribute vAttribute = (LibGridColumAttribute)Attribute.GetCustomAttribute(vProperty, typeof(LibGridColumAttribute), true);
                if (vAttribute == null) {
                    continue;
                }
                // An empty DbMemberPath or PrintingMemberPath means the property name; for
                // example, a property Codigo with no paths gets Codigo for display, database and
                // printing.
                LibGridColumModel vColumn = new LibGridColumModel() {
                    Header = vAttribute.Header,
                    DisplayMemberPath = vProperty.Name,
                    DbMemberPath = string.IsNullOrEmpty(vAttribute.DbMemberPath) ? vProperty.Name : vAttribute.DbMemberPath,
                    PrintingMemberPath = string.IsNullOrEmpty(vAttribute.PrintingMemberPath) ? vProperty.Name : vAttribute.PrintingMemberPath,
                    Type = vAttribute.Type,
                    PropertyType = vProperty.PropertyType,
                    ModelType = valType,
                    MaxWidth = vAttribute.MaxWidth,
                    MaxLength = vAttribute.MaxLength,
                    IsReadOnly = vAttribute.IsReadOnly,
                    ConnectionDisplayMemberPath = vAttribute.ConnectionDisplayMemberPath,
                    ConnectionModelPropertyName = vAttribute.ConnectionModelPropertyName,
                    ConnectionSearchCommandName = vAttribute.ConnectionSearchCommandName
                };
                // Only a positive width replaces the default: an attribute Width of 0 keeps 100,
                // and a Width of 150 gives 150.
                if (vAttribute.Width > 0) {
                    vColumn.Width = vAttribute.Width;
                }
                vResult.Add(vColumn);
            }
            return vResult;
        }
    }
}
