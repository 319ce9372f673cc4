/*
 * Search list of the diagnostics ("Dr. PAS"). Each row opens as a DiagnosticViewModel, and the
 * data comes from LibDiagnosticNav. The list prints through LibGenericList. Rows are sorted by
 * code.
 */
using System.Collections.Generic;
using TelneVan.Aos.Base;
using TelneVan.Aos.Base.Report;
using TelneVan.Aos.Brl.PASOnLine;
using TelneVan.Aos.Ccl.PASOnLine;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.ARRpt.Reports;

namespace TelneVan.Aos.Uil.PASOnLine.ViewModel
{
	public class DiagnosticMngViewModel : LibMngMasterViewModel<DiagnosticViewModel, Diagnostic>
	{
		public override string ModuleName
		{
			get { return "Diagnóstico"; }
		}

		public DiagnosticMngViewModel()
		{
			Title = "Buscar " + ModuleName;
			OrderByMember = "Code";
		}

		protected override DiagnosticViewModel CreateNewElement(Diagnostic valModel, eAccionSR valAction)
		{
			if ( valModel == null )
			{
				valModel = new Diagnostic();
			}
			return new DiagnosticViewModel(valModel, valAction);
		}

		protected override ILibBusinessMasterComponentWithSearch<IList<Diagnostic>, IList<Diagnostic>> GetBusinessComponent()
		{
			return new LibDiagnosticNav();
		}

		protected override ILibReportInfo GetDataRetrievesInstance()
		{
			return null;
		}

		protected override ILibRpt GetReportForList(string valModuleName, ILibReportInfo valReportInfo, LibCollFieldFormatForGrid valFieldsFormat, LibGpParams valParams)
		{
			return new LibGenericList(valModuleName, valReportInfo, valFieldsFormat, valParams);
		}
	}
}
