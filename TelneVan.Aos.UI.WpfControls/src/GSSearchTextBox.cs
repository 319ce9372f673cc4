/*
 * Keeps the read-only HasText in step with Text after each text change. It turns the Enter key
 * into the bubbling Search routed event, which the Search CLR event wraps.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TelneVan.Aos.UI.WpfControls
{
	/// <summary>
	/// Quick-search box: HasText follows the text, and Enter raises the Search routed event
	/// (hosts may also raise SearchEvent on it themselves).
	/// </summary>
	public class GSSearchTextBox : TextBox
	{
		private static readonly DependencyPropertyKey HasTextPropertyKey = DependencyProperty.RegisterReadOnly("HasText", typeof(bool), typeof(GSSearchTextBox), new PropertyMetadata(false));

		public static readonly DependencyProperty HasTextProperty = HasTextPropertyKey.DependencyProperty;

		public static readonly RoutedEvent SearchEvent = EventManager.RegisterRoutedEvent("Search", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(GSSearchTextBox));

		public bool HasText
		{
			get { return (bool)GetValue(HasTextProperty); }
		}

		public event RoutedEventHandler Search
		{
			add { AddHandler(SearchEvent, value); }
			remove { RemoveHandler(SearchEvent, value); }
		}

		protected override void OnTextChanged(TextChangedEventArgs e)
		{
			base.OnTextChanged(e);
			SetValue(HasTextPropertyKey, !string.IsNullOrEmpty(Text));
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Enter is marked handled and not passed to the base TextBox, so it raises Search and
			// is not processed further by the box.
			if (e.Key == Key.Enter) {
				RaiseEvent(new RoutedEventArgs(SearchEvent));
				e.Handled = true;
				return;
			}
			base.OnKeyDown(e);
		}
	}
}
