using System.Windows.Controls;

namespace TelneVan.Aos.UI.WpfControls
{
	/// <summary>
	/// Date field of the input windows; LibApiAwp enables and disables it by its type.
	/// </summary>
	public class GSDatePickerWpf : DatePicker
	{
	}
}
