/*
 * Declares a view model contract with a settable title, a read-only display name, an IsSSRS flag,
 * cancel and execute RelayCommands, and an IsValidPropertyChanged event.
 */
using TelneVan.Aos.UI.Mvvm.Command;
using System;

namespace TelneVan.Aos.UI.Mvvm {
    public interface ILibInputRptViewModel {
        String Title { get; set; }
        String DisplayName { get; }
        bool IsSSRS { get; }
        RelayCommand CancelCommand { get; }
        RelayCommand ExecuteActionCommand { get; }
        event EventHandler IsValidPropertyChanged;
    }
}
