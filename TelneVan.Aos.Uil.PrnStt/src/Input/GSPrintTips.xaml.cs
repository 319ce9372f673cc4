/*
 * Shows a read-only panel of printer setup advice. The constructor sets a fixed warning about
 * print pitch and typeface, then binds a fixed table of printer-model tips to a list view. The
 * clear and disable helpers pass the grid's children to the shared input-control utilities.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using TelneVan.Aos.UI.Wpf;
using TelneVan.Aos.Base;
using TelneVan.Aos.Catching;

namespace TelneVan.Aos.Uil.PrnStt.Input {
	/// <summary>
	/// Interaction logic for GSPrintTips.xaml
	/// </summary>
	internal partial class GSPrintTips : UserControl {
		public GSPrintTips() {
			InitializeComponent();
			lneImportant.Text = "El tamaño de letra de su impresora debe ser de 10 caracteres por pulgada (10 cpi) y el tipo de letra debe ser DRAFT";
			FillListViewHelpfulHints();
		}

		string RequiredFields() {
			string result = "";
			return result;
		}

		#region Miembros
		#region Internos
		#region Funcionales
		internal void ClearControl() {
			LibApiAwp.ClearInputControls(this.gwMain.Children);
		}

		internal void DisableControl() {
			LibApiAwp.DisableInputControls(this.gwMain.Children);
		}

		/// <summary>
		/// Keys are printer model labels and values are the setup steps for that model.
		/// Dictionary.Add throws ArgumentException on a repeated key, so every label must stay
		/// unique. Because the dictionary is the ItemsSource, the list view's items are
		/// KeyValuePair entries, and its columns bind to Key and Value.
		/// </summary>
		void FillListViewHelpfulHints() {
			Dictionary<string, string> TipOptions = new Dictionary<string, string>();
			TipOptions.Add("CITIZEN 200GX, GSX-130", "Colocar On el DIP Switch Nº 1-1 (IBM Emulation)");
			TipOptions.Add("CITIZEN GSX-230", "Usar la propiedad IBM Emulation. Para realizarlo, revise el Capítulo Nº 2, páginas de la 32 ala 38, Sección \"VuePrint Menu Group\"");
			TipOptions.Add("EPSON FX-870/1070", "Usar la Propiedad IBM Emulation. Para realizarlo, revise la página Nº 3-9 de su manual, sección \"Changing Group 1 Default Settings\"");
			TipOptions.Add("EPSON FX-850/1050", "Usar la Propiedad IBM Emulation. Para realizarlo, coloque en ON el DIP Switch 1-4. (Switch Nº 4 del banco de Switches Nº 1)");
			TipOptions.Add("EPSON LQ-570+/1070+", "Usar la propiedad IBM Emulation. Para realizarlo, coloque en ON el DIP Switch 1-6. (Switch Nº 6 del banco de Switches Nº 1)");
			TipOptions.Add("EPSON ACTION PRINTER 5000/5500", "Colocar en ON el DIP Switch 2-4 correspondiente a \"Auto Line Feed\" (Switch Nº 4 del banco de Switches Nº 2)");
			TipOptions.Add("PANASONIC KX-P1180, KX-P1191", "Colocar en ON el DIP Switch Nº 1-1 (IBM Mode)");
			lsvHelpfulHints.ItemsSource = TipOptions;
		}

		#endregion Funcionales
		#endregion Internos
		#endregion Miembros
	}

	
}
