/*
 * Declares settable closing and result flags, a RequestClose event, and closing and closed hooks.
 */
namespace TelneVan.Aos.UI.Mvvm {
	using System;
	public interface ILibClosableViewModel {
		bool IsClosing { get; set; }

		bool DialogResult { get; set; }

		bool CancelClosing { get; set; }

		event EventHandler RequestClose;

		void OnClosed();

		bool OnClosing();
	}
}
