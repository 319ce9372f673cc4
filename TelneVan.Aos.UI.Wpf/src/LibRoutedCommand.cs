/*
 * Declares shared routed commands for keys and window actions; each is created once and owned by
 * LibRoutedCommand, so views can bind to and handle the same instance by reference.
 */
using System.Windows.Input;

namespace TelneVan.Aos.UI.Wpf {
	public class LibRoutedCommand {
		/// <summary>
		/// The first argument is the command's name and the second its owner type, both kept by
		/// RoutedCommand.
		/// </summary>
		public static readonly ICommand EscCommand = new RoutedCommand("EscCommand", typeof(LibRoutedCommand));
		public static readonly ICommand F4Command = new RoutedCommand("F4Command", typeof(LibRoutedCommand));
		public static readonly ICommand F6Command = new RoutedCommand("F6Command", typeof(LibRoutedCommand));
		public static readonly ICommand F7Command = new RoutedCommand("F7Command", typeof(LibRoutedCommand));
		public static readonly ICommand F8Command = new RoutedCommand("F8Command", typeof(LibRoutedCommand));
		public static readonly ICommand CyretraButton = new RoutedCommand("CyretraButtonCommand", typeof(LibRoutedCommand));
		public static readonly ICommand MinimizeWindow = new RoutedCommand("MinimizeWindowCommand", typeof(LibRoutedCommand));
		public static readonly ICommand MaximizeWindow = new RoutedCommand("MaximizeWindowCommand", typeof(LibRoutedCommand));
	}
}
