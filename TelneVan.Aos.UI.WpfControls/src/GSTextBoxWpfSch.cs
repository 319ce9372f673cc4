/*
 * Search text box base that shades its background while disabled, selects all text on focus and
 * raises a cancellable Validating event before giving up keyboard focus. A cancelled validation
 * marks the preview lost-focus event handled, which keeps focus in the box. Subclasses hook in by
 * overriding OnValidating and must call the base to keep the event raised.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace TelneVan.Aos.UI.WpfControls {
	public class GSTextBoxWpfSch : TextBox {
        private Brush _OriginalBackgroundColor;
        private Brush _DisableBackgroundColor;
        /// <summary>
        /// Registered with an empty-string default, so unset boxes report "" rather than null.
        /// </summary>
        public static readonly DependencyProperty DbColumnNameProperty = DependencyProperty.Register("DbColumnName", typeof(string), typeof(GSTextBoxWpfSch), new UIPropertyMetadata(string.Empty));
        protected eSearchDataType _inputDataType;

		[Category("GS Personalizado"), Description("Tipo de dato asociado. Default = igString")]
		public virtual eSearchDataType InputDataType
		{
			get {
				return this._inputDataType;
			}
			set {
				this._inputDataType = value;
			}
		}

		public string DbColumnName
		{
			get {
				return (string)base.GetValue(DbColumnNameProperty);
			}
			set {
				base.SetValue(DbColumnNameProperty, value);
			}
		}

		public GSTextBoxWpfSch()
		{
            this.IsEnabledChanged += new DependencyPropertyChangedEventHandler(GSTextBoxWpf_IsEnabledChanged);
            // The brush restored on re-enable is the one present when the constructor ran, so a
            // background assigned later is replaced after a disable and enable cycle.
            _OriginalBackgroundColor = this.Background;
            _DisableBackgroundColor = Brushes.WhiteSmoke;
		}

        void GSTextBoxWpf_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e) {
            if (!IsEnabled) {
                Background = _DisableBackgroundColor; 
            } else {
                Background = _OriginalBackgroundColor;
            }
        }
        public event System.ComponentModel.CancelEventHandler Validating;

		protected virtual void OnValidating(System.ComponentModel.CancelEventArgs e)
		{
			if (Validating != null) {
				Validating(this, e);
			}
		}

        /// <summary>
        /// Handling the preview event stops the focus change, so the box keeps focus while
        /// validation is cancelled.
        /// </summary>
        protected override void OnPreviewLostKeyboardFocus(KeyboardFocusChangedEventArgs e) {
            System.ComponentModel.CancelEventArgs args = new System.ComponentModel.CancelEventArgs();
            OnValidating(args);
            if (args.Cancel) {
                e.Handled = true;
            }
            base.OnPreviewLostKeyboardFocus(e);
       }

        protected override void OnGotFocus(RoutedEventArgs e) {
            this.SelectAll();
            base.OnGotFocus(e);
        }

	}

}
