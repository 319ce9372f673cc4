/*
 * Search text box whose input data type is set to date when constructed.
 */
using System.Windows;

namespace TelneVan.Aos.UI.WpfControls {

	public class GSDateSearchBoxWpf : GSTextBoxWpfSch {

		public GSDateSearchBoxWpf()
		{
			_inputDataType = eSearchDataType.igDate;

		}

	}

}
