/*
 * Decides whether a protected process may run. It is allowed at once when running from the IDE or
 * when a marker file exists in the system folder; otherwise a modal key dialog must be confirmed.
 */
using TelneVan.Aos.Base;
using System.IO;
using System;
using TelneVan.Aos.UI.Wpf.Views;
using TelneVan.Aos.UI.Wpf.ViewModel;

namespace TelneVan.Aos.UI.Wpf {
	public static class LibUtil {
		public static bool AllowProcessThroughSutKey(string valProcessRequester, string valCountry) {
			bool result = false;
			if (LibApp.IsRunningFromIde()) {
				result = true;
			} else if (AppIsRunningInOfficeSupportPC()) {
				result = true;
			} else {
				LibValidateKeyViewModel viewModel = new LibValidateKeyViewModel(valProcessRequester, valCountry);
				LibValidateKeyView frmRequestSpecialKey = new LibValidateKeyView(viewModel);
				bool? dialogResult = frmRequestSpecialKey.ShowDialog();
				// Only a dialog result of true counts, so false or null leaves result false
				// whatever the view model holds.
				if (dialogResult.GetValueOrDefault() && dialogResult.HasValue) {
					result = viewModel.AllowRequest;
				}
			}
			return result;
		}

		static bool AppIsRunningInOfficeSupportPC() {
			bool result = false;
			string detectOfficeSupportDllPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "nftxosdprtmnt.dll");
			result = LibIO.FileExists(detectOfficeSupportDllPath);
			return result;
		}
	}
}
