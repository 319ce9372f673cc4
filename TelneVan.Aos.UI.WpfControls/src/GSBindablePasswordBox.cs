/*
 * Hosts a PasswordBox as the Decorator's child and mirrors its text into a two-way dependency
 * property. Typing goes through OnPasswordChanged into Password, and binding writes go through
 * PasswordPropertyChanged into the box. The _isUpdatingPassword flag stops each direction from
 * feeding back into the other.
 */
using System.Windows;
using System.Windows.Controls;

namespace TelneVan.Aos.UI.WpfControls
{
	/// <summary>
	/// PasswordBox whose password can be bound: Password follows what is typed and, when set from
	/// a binding, is written into the box.
	/// </summary>
	public class GSBindablePasswordBox : Decorator
	{
		public static readonly DependencyProperty PasswordProperty = DependencyProperty.Register("Password", typeof(string), typeof(GSBindablePasswordBox),
			new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, PasswordPropertyChanged));

		/// <summary>
		/// True only while OnPasswordChanged copies the box's text into Password, so the change
		/// callback does not write it back into the box.
		/// </summary>
		private bool _isUpdatingPassword;

		public string Password
		{
			get { return (string)GetValue(PasswordProperty); }
			set { SetValue(PasswordProperty, value); }
		}

		public GSBindablePasswordBox()
		{
			PasswordBox passwordBox = new PasswordBox();
			passwordBox.PasswordChanged += OnPasswordChanged;
			Child = passwordBox;
		}

		private void OnPasswordChanged(object sender, RoutedEventArgs e)
		{
			_isUpdatingPassword = true;
			Password = ((PasswordBox)Child).Password;
			_isUpdatingPassword = false;
		}

		private static void PasswordPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			GSBindablePasswordBox box = d as GSBindablePasswordBox;
			// A null value from the binding is written as an empty string, so the box is cleared
			// rather than given null.
			if (box != null && !box._isUpdatingPassword) {
				((PasswordBox)box.Child).Password = (string)e.NewValue ?? string.Empty;
			}
		}
	}
}
