/*
 * Attaches a PreviewKeyDown handler to an element while UseEnterKeyLikeTab is true on it, and
 * removes the handler when the property becomes false.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace TelneVan.Aos.UI.Wpf {
	/// <summary>
	/// Propiedad adjunta UseEnterKeyLikeTab: mientras está activa en un elemento, Enter dentro de él
	/// pasa el foco al siguiente control, como Tab (salvo en botones y cajas de texto multilínea).
	/// </summary>
	public static class LibKeyboardListener {
		public static readonly DependencyProperty UseEnterKeyLikeTabProperty = DependencyProperty.RegisterAttached("UseEnterKeyLikeTab", typeof(bool), typeof(LibKeyboardListener),
			new UIPropertyMetadata(false, UseEnterKeyLikeTabPropertyChanged));

		public static bool GetUseEnterKeyLikeTab(DependencyObject valElement) {
			return (bool)valElement.GetValue(UseEnterKeyLikeTabProperty);
		}

		public static void SetUseEnterKeyLikeTab(DependencyObject valElement, bool valValue) {
			valElement.SetValue(UseEnterKeyLikeTabProperty, valValue);
		}

		private static void UseEnterKeyLikeTabPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			UIElement element = d as UIElement;
			if (element != null) {
				// Removing first keeps repeated true values from attaching the handler twice, and
				// removing a handler that was never added does nothing.
				element.PreviewKeyDown -= OnPreviewKeyDown;
				if ((bool)e.NewValue) {
					element.PreviewKeyDown += OnPreviewKeyDown;
				}
			}
		}

		private static void OnPreviewKeyDown(object sender, KeyEventArgs e) {
			// Only a bare Enter counts, so Shift+Enter and Ctrl+Enter pass through.
			if (e.Key != Key.Enter || Keyboard.Modifiers != ModifierKeys.None) {
				return;
			}
			// Uses the element that has keyboard focus, which can be a child of the element
			// carrying the property, because preview events tunnel down through it.
			UIElement focused = Keyboard.FocusedElement as UIElement;
			TextBox textBox = focused as TextBox;
			if (focused == null || focused is ButtonBase || (textBox != null && textBox.AcceptsReturn)) {
				return;
			}
			// The key is marked handled only when focus actually moved, so at the last control
			// Enter still reaches the element.
			e.Handled = focused.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
		}
	}
}
