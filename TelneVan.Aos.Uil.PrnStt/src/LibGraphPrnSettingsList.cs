/*
 * An empty sealed class that adds nothing to its LibUic base.
 */
using TelneVan.Aos.Base;

namespace TelneVan.Aos.Uil.PrnStt {
	sealed internal class LibGraphPrnSettingsList : LibUic {
		public LibGraphPrnSettingsList() {
		}
	}
}
