/*
 * Lets the user view and edit three report-viewer flags held in static LibPrnSttGlobals fields.
 * InitializeControl fills the info text, locks the inputs outside advanced mode and loads the
 * flags into the checkboxes. SetNavigatorValuesFromForm copies them back.
 */
using System.Windows.Controls;
using TelneVan.Aos.Catching;
using TelneVan.Aos.Ccl.PrnStt;
using TelneVan.Aos.DefGen;
using TelneVan.Aos.UI.Wpf;
using TelneVan.Aos.UI.WpfControls;

namespace TelneVan.Aos.Uil.PrnStt.Input {
	public partial class GSAdvancedSettings:UserControl {
		public GSAdvancedSettings() {
			InitializeComponent();
		}

		internal bool InitializeControl() {
			lblInfoAdvancedSettings.Text = "Los parámetros de sesión, son valores que permanecen activos únicamente para el usuario actual y se deshabilitan automáticamente cuando usted sale de la aplicación.";
			// Outside advanced mode the checkboxes still show the current global values, but the
			// user cannot change them.
			if (!LibDefGen.ProgramIsInAdvancedWay) {
				LibApiAwp.DisableInputControls(stpMain.Children);
			}
			SetFormValuesFromNavigator(false);
			return true;
		}

		internal void SetNavigatorValuesFromForm() {
			// IsChecked is nullable, so each checkbox must hold true or false here, never the
			// indeterminate null state, or .Value throws.
			LibPrnSttGlobals.ShowTraceOfReports=chkShowTraceOfReports.IsChecked.Value;
			LibPrnSttGlobals.ShowReportOnlyInViewer=chkShowReportOnlyInViewer.IsChecked.Value;
			LibPrnSttGlobals.ShowSqlInViewer=chkShowSqlInViewer.IsChecked.Value;
		}

		internal void SetFormValuesFromNavigator(bool valClearRecord) {
			chkShowTraceOfReports.IsChecked=LibPrnSttGlobals.ShowTraceOfReports;
			chkShowReportOnlyInViewer.IsChecked=LibPrnSttGlobals.ShowReportOnlyInViewer;
			chkShowSqlInViewer.IsChecked=LibPrnSttGlobals.ShowSqlInViewer;
		}
	}
}
