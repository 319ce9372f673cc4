/*
 * Text alignment options for display: left, right, center or justify.
 */
namespace TelneVan.Aos.UI.Mvvm.Helpers
{
    public enum eTextAlignment
    {
        Left, Right, Center, Justify
    }
}
