namespace TelneVan.Aos.UI.WpfControls
{
	/// <summary>
	/// Plain text box of the input windows: free text, with the Validating event of GSInputBoxWpf.
	/// </summary>
	public class GSTextBoxWpf : GSInputBoxWpf
	{
	}
}
