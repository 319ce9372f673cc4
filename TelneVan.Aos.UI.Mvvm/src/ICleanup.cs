/*
 * Defines a contract for types that expose one parameterless Cleanup method.
 */
namespace TelneVan.Aos.UI.Mvvm {
    public interface ICleanup {
        void Cleanup();
    }
}
