/*
 * When the control loads, it searches its visual children for a Button marked IsDefault and makes
 * the first one the focused element in this control's focus scope. If there is no such button,
 * nothing changes.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using TelneVan.Aos.UI.Mvvm.Messaging;

namespace TelneVan.Aos.UI.Wpf.Views
{
	/// <summary>
	/// Interaction logic for LibRequestOptionView.xaml
	/// </summary>
	public partial class LibRequestOptionView : UserControl
	{
		public LibRequestOptionView()
		{
			InitializeComponent();
			this.Loaded += LibRequestOptionView_Loaded;
		}

		private void LibRequestOptionView_Loaded(object sender, RoutedEventArgs e)
		{
			try
			{
				var btn = LibXamlHelper.FindVisualChildren<Button>(this).Where(b => b.IsDefault).FirstOrDefault();

				if (btn != null)
				{
					System.Windows.Input.FocusManager.SetFocusedElement(this, btn);
				}
			}
			catch (AccessViolationException)
			{
				// Access violations are rethrown, while other errors are shown to the user instead
				// of escaping the Loaded event.
				throw;
			}
			catch (Exception ex)
			{
				LibMessages.RaiseError.ShowError(ex);
			}
		}
	}
}
