namespace TelneVan.Aos.UI.WpfControls
{
	/// <summary>
	/// Vista de búsqueda de los módulos MEF: su DataContext es el view model de administración del módulo.
	/// </summary>
	public partial class GSSearchView
	{
		public GSSearchView()
		{
			InitializeComponent();
		}
	}
}
