/*
 * Filters input for subclasses that override IsValidText and CleanInvalidCharacters; this base
 * accepts any text. Typed characters are checked in OnPreviewTextInput. Pastes pass through the
 * OnPasting handler registered in the constructor, which keeps valid text, swaps in a cleaned
 * copy, or cancels the paste. On focus loss, OnValidating raises Validating, and a handler that
 * sets Cancel keeps the focus in the box.
 */
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TelneVan.Aos.UI.WpfControls
{
	/// <summary>
	/// Base of the typed input boxes: typed text that IsValidText refuses is dropped; pasted text
	/// is cleaned by CleanInvalidCharacters when AcceptValidCharactersWhenPasting is on, and
	/// refused otherwise. Leaving the box raises the WinForms-style Validating event.
	/// </summary>
	public class GSInputBoxWpf : TextBox
	{
		public static readonly DependencyProperty AcceptValidCharactersWhenPastingProperty = DependencyProperty.Register("AcceptValidCharactersWhenPasting", typeof(bool), typeof(GSInputBoxWpf), new UIPropertyMetadata(false));

		public bool AcceptValidCharactersWhenPasting
		{
			get { return (bool)GetValue(AcceptValidCharactersWhenPastingProperty); }
			set { SetValue(AcceptValidCharactersWhenPastingProperty, value); }
		}

		public event CancelEventHandler Validating;

		public GSInputBoxWpf()
		{
			DataObject.AddPastingHandler(this, OnPasting);
		}

		protected virtual void OnValidating(CancelEventArgs e)
		{
			if (Validating != null) {
				Validating(this, e);
			}
		}

		/// <summary>
		/// The base accepts everything. A subclass narrows this, and the same test applies to
		/// single typed characters and to whole pasted strings.
		/// </summary>
		protected virtual bool IsValidText(string valText)
		{
			return true;
		}

		protected virtual string CleanInvalidCharacters(string valText)
		{
			return valText;
		}

		protected bool IsMatch(string valText, string valPattern)
		{
			// Null text is matched as an empty string, so a pattern still gets a string to test.
			return Regex.IsMatch(valText ?? string.Empty, valPattern);
		}

		protected override void OnPreviewTextInput(TextCompositionEventArgs e)
		{
			if (!IsValidText(e.Text)) {
				// Marking the input handled stops the refused characters from reaching the text.
				// The base call still runs with the event marked handled.
				e.Handled = true;
			}
			base.OnPreviewTextInput(e);
		}

		protected override void OnPreviewLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
		{
			CancelEventArgs args = new CancelEventArgs();
			OnValidating(args);
			// Handling the preview focus-loss event keeps keyboard focus in the box while a
			// Validating handler has set Cancel.
			if (args.Cancel) {
				e.Handled = true;
			}
			base.OnPreviewLostKeyboardFocus(e);
		}

		private void OnPasting(object sender, DataObjectPastingEventArgs e)
		{
			// Pastes without Unicode text pass through unchanged.
			if (!e.DataObject.GetDataPresent(DataFormats.UnicodeText, true)) {
				return;
			}
			string pastedText = (string)e.DataObject.GetData(DataFormats.UnicodeText, true);
			if (IsValidText(pastedText)) {
				return;
			}
			// With cleaning on, the pasted data is replaced by the result of
			// CleanInvalidCharacters. With it off, the whole paste is cancelled and nothing is
			// inserted.
			if (AcceptValidCharactersWhenPasting) {
				DataObject cleanData = new DataObject();
				cleanData.SetData(DataFormats.UnicodeText, CleanInvalidCharacters(pastedText));
				e.DataObject = cleanData;
			} else {
				e.CancelCommand();
			}
		}
	}
}
