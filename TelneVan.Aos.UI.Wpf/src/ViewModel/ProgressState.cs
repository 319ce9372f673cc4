/*
 * Carries one progress snapshot: a nullable flag that may be true, false or unset, plus the
 * primary and secondary message texts. Each member is an unchecked auto-property.
 */
using System.ComponentModel.Composition;
using System.ComponentModel.DataAnnotations;
using System.Windows.Forms;
using TelneVan.Aos.Base;
using TelneVan.Aos.Cnf;
using TelneVan.Aos.DefGen;
using TelneVan.Aos.Dal;
using TelneVan.Aos.Brl;
using TelneVan.Aos.Catching;
using TelneVan.Aos.UI.Mvvm.Messaging;
using TelneVan.Aos.UI.Wpf.Views;
using TelneVan.Aos.UI.Composition;

namespace TelneVan.Aos.UI.Wpf.ViewModel
{
	internal class ProgressState
	{
		public bool? IsRestructuringLib { get; set; }
		public string PrimaryMessage { get; set; }
		public string SecondaryMessage { get; set; }
	}
}
