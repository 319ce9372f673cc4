using System.Windows.Controls;

namespace TelneVan.Aos.Uil.Settings.Views {
	/// <summary>
	/// The shell's panel for the notification settings component (no content of its own).
	/// </summary>
	public partial class GSNotificationSttInfo : UserControl {
		public GSNotificationSttInfo() {
			InitializeComponent();
		}
	}
}
