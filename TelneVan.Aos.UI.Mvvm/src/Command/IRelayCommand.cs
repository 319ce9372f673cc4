/*
 * Contract for a command whose listeners can be told to re-query CanExecute.
 */
namespace TelneVan.Aos.UI.Mvvm.Command
{
    public interface IRelayCommand : System.Windows.Input.ICommand
    {
        /// <summary>
        /// Implementations are expected to raise ICommand.CanExecuteChanged.
        /// </summary>
        void RaiseCanExecuteChanged();
    }
}
