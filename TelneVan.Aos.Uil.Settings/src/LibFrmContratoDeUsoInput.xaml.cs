using System.Windows;

namespace TelneVan.Aos.Uil.Settings {
	/// <summary>
	/// The usage agreement of the mail settings, to accept or refuse; _Acepto tells which.
	/// </summary>
	public partial class LibFrmContratoDeUsoInput : Window {
		internal bool _Acepto;

		public LibFrmContratoDeUsoInput() {
			InitializeComponent();
		}

		internal void InitLookAndFeelAndSetValues() {
			gucContratoDeUso.InitializeControl();
			Title = gucContratoDeUso.Title;
		}

		private void btnAcepto_Click(object sender, RoutedEventArgs e) {
			_Acepto = true;
			Close();
		}
	}
}
