namespace TelneVan.Aos.UI.WpfControls
{
	/// <summary>
	/// Text/value pair for filling a GSComboBoxWpf (display member "Text", db member "Value").
	/// </summary>
	public class LibGSCmbGenericItem
	{
		public string Text { get; set; }

		public object Value { get; set; }
	}
}
