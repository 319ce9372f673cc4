/*
 * Contract for objects that report whether they are read-only.
 */
using TelneVan.Aos.Base;

namespace TelneVan.Aos.UI.Mvvm
{
    public interface IReadOnlyObject
    {
        bool IsReadOnly { get; }
    }
}
