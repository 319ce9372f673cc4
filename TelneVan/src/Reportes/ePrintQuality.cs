/*
 * Print qualities Draft, High, Low and Normal, numbered 0 to 3.
 */
namespace TelneVan.Reportes {
    public enum ePrintQuality {
        Draft,
        High,
        Low,
        Normal,
    }
}
