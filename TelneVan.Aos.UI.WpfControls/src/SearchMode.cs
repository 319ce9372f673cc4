/*
 * Declares the two search modes, Instant and Delayed, as a public enumeration.
 */
namespace TelneVan.Aos.UI.WpfControls
{
	public enum SearchMode
	{
		Instant,
		Delayed
	}
}
