/*
 * Declares a single MoveFocus event whose handlers receive MoveFocusEventArgs.
 */
namespace TelneVan.Aos.UI.Mvvm {
	using System;

	public interface IFocusMover {
		event EventHandler<MoveFocusEventArgs> MoveFocus;	
	}
}
