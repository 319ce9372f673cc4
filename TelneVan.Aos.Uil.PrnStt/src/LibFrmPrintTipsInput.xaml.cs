/*
 * A WPF message window whose exit button closes it and shows any exception raised while closing in
 * an error dialog.
 */
using System;

namespace TelneVan.Aos.Uil.PrnStt {
	public partial class LibFrmPrintTipsInput : UI.Wpf.LibFrmMsg {
	
		public LibFrmPrintTipsInput() {
			InitializeComponent( );
		}

		private void btnExit_Click( object sender, System.Windows.RoutedEventArgs e ) {
			try {
				Close( );
			} catch ( Catching.CyretraException eGal ) {
				UI.Wpf.LibExceptionDisplay.Show( eGal, null, "Modelos de Impresoras" );
			} catch ( Exception ex ) {
				// Access violations go back to the caller instead of being displayed.
				if ( ex is AccessViolationException ) {
					throw;
				} else {
					UI.Wpf.LibExceptionDisplay.Show( ex );
				}
			}

		}


	}
}
