using System.Windows.Controls;

namespace TelneVan.Aos.UI.WpfControls
{
	/// <summary>
	/// Panel of a search template that holds the criteria boxes; the search window walks the
	/// children of each such panel to build its where clause.
	/// </summary>
	public class GSSearchCriteria : StackPanel
	{
	}
}
