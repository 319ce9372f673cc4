/*
 * Declares read-only validity, item-presence and error-text members for implementers to expose.
 */
namespace TelneVan.Aos.UI.Mvvm {
    public interface IDetailErrorInfo {
        bool IsValid { get; }
        bool HasItems { get; }
		string Error { get; }
    }
}
