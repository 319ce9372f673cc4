/*
 * The printers installed on this machine and its default printer, as 001's text-mode printing
 * (LibImp) finds them.
 */
namespace TelneVan.Aos.Uil.PrnStt {
	public static class LibPrintDevices {
		public static string[] ListNamesOfInstalledPrinters() {
			return LibImp.InstalledPrinters();
		}

		public static string DefaultPrinter() {
			return LibImp.SystemDefaultPrinterName();
		}
	}
}
