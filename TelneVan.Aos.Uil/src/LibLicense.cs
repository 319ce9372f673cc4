/*
 * The licence agreement window the about box opens: it shows the agreement of the country
 * (Licencia<Country>.txt, or Licencia.txt) from the program folder, read-only.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace TelneVan.Aos.Uil {
	public class LibLicense : Window {
		public LibLicense(string initCountry) {
			Title = "Contrato de Licencia";
			Width = 640;
			Height = 480;
			string vFile = Path.Combine(LibWorkPaths.ProgramDir, "Licencia" + initCountry + ".txt");
			if (!LibIO.FileExists(vFile)) {
				vFile = Path.Combine(LibWorkPaths.ProgramDir, "Licencia.txt");
			}
			Content = new TextBox {
				IsReadOnly = true,
				TextWrapping = TextWrapping.Wrap,
				VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
				Text = LibIO.FileExists(vFile) ? File.ReadAllText(vFile) : string.Empty
			};
		}
	}
}
