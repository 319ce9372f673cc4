/*
 * Marks the input view models of detail rows; it adds no members to ILibInputViewModel.
 */
namespace TelneVan.Aos.UI.Mvvm
{
    public interface ILibInputDetailViewModel : ILibInputViewModel
    {
    }
}
