/*
 * An empty list module for general margins. Everything it does comes from LibUic through the
 * parameterless base constructor.
 */
using System.Windows;
using TelneVan.Aos.Base;
using TelneVan.Aos.Catching;
using TelneVan.Aos.Uil;
using TelneVan.Aos.Uil.PrnStt.Input;
using TelneVan.Aos.UI.Wpf;
using TelneVan.Aos.Ccl.PrnStt;
using TelneVan.Aos.Uil.PrnStt.Sch;

namespace TelneVan.Aos.Uil.PrnStt {
	sealed class LibGraphPrnGeneralMarginList : LibUic {

		#region Constructors
		public LibGraphPrnGeneralMarginList():base() {
		}
		#endregion //Constructors

	}
}
