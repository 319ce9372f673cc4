/*
 * Wrapping text area built on GSInputBoxWpf: the constructor turns on accepting valid characters
 * when pasting, keeps Enter from inserting line breaks and wraps long lines. Two dependency
 * properties add spell checking and selecting all text on focus, both off by default.
 */
using System.Windows;
using System.Windows.Controls;

namespace TelneVan.Aos.UI.WpfControls
{
    public class GSTextAreaWpf : GSInputBoxWpf
    {
        #region Dependency Properties

        /// <summary>
        /// The callback forwards only changes to SpellCheck.IsEnabled, so the default of false
        /// leaves the control's spell check state untouched until the property is set.
        /// </summary>
        public static readonly DependencyProperty SpellCheckIsEnabledProperty = DependencyProperty.Register("SpellCheckIsEnabled", typeof(bool), typeof(GSTextAreaWpf), 
                                                                                new FrameworkPropertyMetadata(false, new PropertyChangedCallback(SpellCheckIsEnabledPropertyChanged)));

        /// <summary>
        /// Registered without metadata, so it defaults to false.
        /// </summary>
        public static readonly DependencyProperty SelectAllOnGotFocusProperty = DependencyProperty.Register("SelectAllOnGotFocus", typeof(bool), typeof(GSTextAreaWpf));

        #endregion

        #region Properties

        public virtual bool SelectAllOnGotFocus
        {
            get { return (bool)GetValue(SelectAllOnGotFocusProperty); }
            set { SetValue(SelectAllOnGotFocusProperty, value); }
        }

        public virtual bool SpellCheckIsEnabled
        {
            get { return (bool)GetValue(SpellCheckIsEnabledProperty); }
            set { SetValue(SpellCheckIsEnabledProperty, value); }
        }

        #endregion

        #region Ctor

        public GSTextAreaWpf()
        {
            this.AcceptValidCharactersWhenPasting = true;
            this.AcceptsReturn = false;
            this.TextWrapping = TextWrapping.Wrap;
        }

        #endregion
        
        #region Events Method

        private static void SpellCheckIsEnabledPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var textArea = d as GSTextAreaWpf;
            if (textArea != null)
                textArea.SpellCheck.IsEnabled = (bool)e.NewValue;
        }

        #endregion

        #region Base Class Overrides

        /// <summary>
        /// The base focus handling runs before the optional select-all.
        /// </summary>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            if (this.SelectAllOnGotFocus)
                this.SelectAll();
        }

        #endregion
    }
}
