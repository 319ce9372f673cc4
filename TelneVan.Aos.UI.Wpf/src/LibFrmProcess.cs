/*
 * A plain WPF Window subclass whose only member is an empty constructor, adding no behavior.
 */
using System.Windows;
using TelneVan.Aos.Catching;
using TelneVan.Aos.Base;
using TelneVan.Aos.UI.Mvvm.Command;
using TelneVan.Aos.Cnf;
using TelneVan.Aos.UI.Mvvm.Messaging;

namespace TelneVan.Aos.UI.Wpf
{
	public class LibFrmProcess : Window {
		public LibFrmProcess() { 
		}
	}
} // TelneVan.Aos.UI.Wpf.LibFrmProcess
