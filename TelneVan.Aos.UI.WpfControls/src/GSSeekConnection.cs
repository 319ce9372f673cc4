/*
 * Builds a DockPanel with a non-focusable search button docked right and a text box filling the
 * rest. The box's Text is two-way bound to ConnectionValue on every keystroke, and its MaxLength
 * follows the control's MaxLength. All three triggers go through ExecuteSearch, which passes
 * ConnectionValue to SearchCommand. _textOnGotFocus holds the text as it was on entering the box,
 * or after the last search, so leaving searches only for an edited value.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace TelneVan.Aos.UI.WpfControls
{
	/// <summary>
	/// Lookup editor of a foreign key: a text box holding ConnectionValue and a search button.
	/// SearchCommand runs with the typed text as parameter when the button is pressed, on F4, and
	/// when the box is left with a changed text.
	/// </summary>
	public class GSSeekConnection : UserControl
	{
		public static readonly DependencyProperty SearchCommandProperty = DependencyProperty.Register("SearchCommand", typeof(ICommand), typeof(GSSeekConnection));

		public static readonly DependencyProperty ConnectionValueProperty = DependencyProperty.Register("ConnectionValue", typeof(string), typeof(GSSeekConnection),
			new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

		public static readonly DependencyProperty IsVisibleExecuteSearchButtonProperty = DependencyProperty.Register("IsVisibleExecuteSearchButton", typeof(bool), typeof(GSSeekConnection),
			new UIPropertyMetadata(true, IsVisibleExecuteSearchButtonPropertyChanged));

		/// <summary>
		/// Passed to the inner box; the default 0 means no length limit on a WPF TextBox.
		/// </summary>
		public static readonly DependencyProperty MaxLengthProperty = DependencyProperty.Register("MaxLength", typeof(int), typeof(GSSeekConnection), new UIPropertyMetadata(0));

		private readonly TextBox _txtValue;
		private readonly Button _btnSearch;
		/// <summary>
		/// Reset by ExecuteSearch to the current text, so after an F4 or button search, leaving the
		/// box does not search again unless the text changed once more.
		/// </summary>
		private string _textOnGotFocus;

		public ICommand SearchCommand
		{
			get { return (ICommand)GetValue(SearchCommandProperty); }
			set { SetValue(SearchCommandProperty, value); }
		}

		public string ConnectionValue
		{
			get { return (string)GetValue(ConnectionValueProperty); }
			set { SetValue(ConnectionValueProperty, value); }
		}

		public bool IsVisibleExecuteSearchButton
		{
			get { return (bool)GetValue(IsVisibleExecuteSearchButtonProperty); }
			set { SetValue(IsVisibleExecuteSearchButtonProperty, value); }
		}

		public int MaxLength
		{
			get { return (int)GetValue(MaxLengthProperty); }
			set { SetValue(MaxLengthProperty, value); }
		}

		public GSSeekConnection()
		{
			// The button takes no keyboard focus, so clicking it does not move focus out of the
			// text box.
			_btnSearch = new Button { Content = "...", MinWidth = 22, Focusable = false };
			DockPanel.SetDock(_btnSearch, Dock.Right);
			_btnSearch.Click += (sender, e) => ExecuteSearch();
			_txtValue = new TextBox();
			// UpdateSourceTrigger.PropertyChanged keeps ConnectionValue equal to the typed text,
			// so ExecuteSearch sends what is on screen even before focus leaves.
			_txtValue.SetBinding(TextBox.TextProperty, new Binding("ConnectionValue") { Source = this, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
			_txtValue.SetBinding(TextBox.MaxLengthProperty, new Binding("MaxLength") { Source = this });
			_txtValue.GotKeyboardFocus += (sender, e) => _textOnGotFocus = _txtValue.Text;
			// Example: enter with "A01", type "A02" and tab away, and a search runs with "A02".
			// Retyping "A01" before leaving runs none.
			_txtValue.LostKeyboardFocus += (sender, e) => {
				if (_txtValue.Text != _textOnGotFocus) {
					ExecuteSearch();
				}
			};
			_txtValue.PreviewKeyDown += (sender, e) => {
				// PreviewKeyDown catches F4 before the inner TextBox gets the key.
				if (e.Key == Key.F4) {
					ExecuteSearch();
					e.Handled = true;
				}
			};
			DockPanel panel = new DockPanel();
			panel.Children.Add(_btnSearch);
			panel.Children.Add(_txtValue);
			Content = panel;
		}

		protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
		{
			base.OnGotKeyboardFocus(e);
			// Focus that lands on the UserControl itself is forwarded to the text box.
			if (e.NewFocus == this) {
				_txtValue.Focus();
			}
		}

		private void ExecuteSearch()
		{
			_textOnGotFocus = _txtValue.Text;
			// With no command, or when CanExecute refuses the value, the search is skipped without
			// notice.
			if (SearchCommand != null && SearchCommand.CanExecute(ConnectionValue)) {
				SearchCommand.Execute(ConnectionValue);
			}
		}

		private static void IsVisibleExecuteSearchButtonPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			GSSeekConnection seek = d as GSSeekConnection;
			if (seek != null) {
				seek._btnSearch.Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed;
			}
		}
	}
}
