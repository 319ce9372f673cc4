/*
 * Chooses a style for group containers in a grouped collection view. Groups with empty names get
 * one style and everything else gets another. Both styles are plain properties set before use. If
 * either is left unset, SelectStyle returns null for that case.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace TelneVan.Aos.UI.WpfRD
{
    public class NullGroupStyleSelector : StyleSelector
    {
        private Style _NullGroupStyle;
        public Style NullGroupStyle
        {
            get { return _NullGroupStyle; }
            set
            {
                if (_NullGroupStyle != value)
                {
                    _NullGroupStyle = value;
                }
            }
        }
        private Style _DefaultStyle;
        public Style DefaultStyle
        {
            get { return _DefaultStyle; }
            set
            {
                if (_DefaultStyle != value)
                {
                    _DefaultStyle = value;
                }
            }
        }

        /// <summary>
        /// A CollectionViewGroup whose Name is null, empty or whitespace (for example "" or "  ")
        /// gets NullGroupStyle. A non-group item, or a container that is not a FrameworkElement,
        /// falls through to DefaultStyle.
        /// </summary>
        public override Style SelectStyle(object item, DependencyObject container)
        {
            FrameworkElement containerAsFe = container as FrameworkElement;
            CollectionViewGroup itemAsGroup = item as CollectionViewGroup;

            if (containerAsFe != null && itemAsGroup != null)
            {
                if (itemAsGroup.Name == null || string.IsNullOrWhiteSpace(itemAsGroup.Name as string))
                {
                    return NullGroupStyle;
                }
            }

            return DefaultStyle;
        }
    }
}
