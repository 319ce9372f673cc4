/*
 * Subclasses GSNumericBoxWpf without adding any members or behavior.
 */
using TelneVan.Aos.UI.WpfControls;

namespace TelneVan.Aos.Uil.PrnStt.Controls {
    public class GSUpDownNumeric : GSNumericBoxWpf {

        public GSUpDownNumeric() {
        }
    }
}
