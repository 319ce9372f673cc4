/*
 * Declares on a view-model property the column metadata that
 * LibGridColumModel.GetGridColumsFromType copies into a column model; each property can carry at
 * most one.
 */
using System;

namespace TelneVan.Aos.UI.Mvvm.Helpers {

    /// <summary>
    /// Marks a view-model property as a column of the search and detail grids.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class LibGridColumAttribute : Attribute {
        /// <summary>
        /// The shorter form uses the Generic column type.
        /// </summary>
        public LibGridColumAttribute(string initHeader)
            : this(initHeader, eGridColumType.Generic) {
        }

        public LibGridColumAttribute(string initHeader, eGridColumType initType) {
            Header = initHeader;
            Type = initType;
        }

        public string Header { get; private set; }
        public eGridColumType Type { get; private set; }
        /// <summary>
        /// A width of zero, the default, leaves the column at the model's default width; an empty
        /// DbMemberPath or PrintingMemberPath falls back to the property name.
        /// </summary>
        public double Width { get; set; }
        public double MaxWidth { get; set; }
        public int MaxLength { get; set; }
        public bool IsReadOnly { get; set; }
        public string DbMemberPath { get; set; }
        public string PrintingMemberPath { get; set; }
        public string ConnectionDisplayMemberPath { get; set; }
        public string ConnectionModelPropertyName { get; set; }
        public string ConnectionSearchCommandName { get; set; }
    }
}
