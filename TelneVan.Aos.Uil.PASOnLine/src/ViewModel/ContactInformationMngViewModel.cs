/*
 * Backs the contact information search screen by plugging contact-specific pieces into the generic
 * LibMngViewModel. The base class calls these overrides to create one ContactInformationViewModel
 * per record, to fetch records through LibContactInformationNav, and to build the printed list
 * from LibContactInformationRpt data laid out by LibGenericList. Results are ordered by user name.
 */
using System.Collections.Generic;
using System.Security;
using TelneVan.Aos.Base;
using TelneVan.Aos.Base.Report;
using TelneVan.Aos.Catching;
using TelneVan.Aos.ARRpt;
using TelneVan.Aos.ARRpt.Reports;
using TelneVan.Aos.Brl.PASOnLine;
using TelneVan.Aos.Brl.PASOnLine.Reports;
using TelneVan.Aos.Ccl.PASOnLine;
using TelneVan.Aos.DefGen;
using TelneVan.Aos.UI.Mvvm.Helpers;
using TelneVan.Aos.UI.Mvvm;

namespace TelneVan.Aos.Uil.PASOnLine.ViewModel
{
    public class ContactInformationMngViewModel : LibMngViewModel<ContactInformationViewModel, ContactInformation>
    {
        public override string ModuleName
        {
            get
            {
                return "Información de contacto";
            }
        }
        public ContactInformationMngViewModel()
            : base()
        {
            Title = "Buscar " + ModuleName;
            // Results sort on the UserName member, the same value ContactInformationViewModel
            // fills in from the signed-in login.
            OrderByMember = "UserName";

        }

        #region Impresion y exportacion

        protected override ContactInformationViewModel CreateNewElement(ContactInformation valModel, eAccionSR valAction)
        {
            // A null model is replaced by an empty ContactInformation, so every element view model
            // wraps a non-null record.
            if (valModel == null)
            {
                valModel = new ContactInformation();
            }
            return new ContactInformationViewModel(valModel, valAction);
        }

        protected override ILibBusinessComponentWithSearch<IList<ContactInformation>, IList<ContactInformation>> GetBusinessComponent()
        {
            return new LibContactInformationNav();
        }

        protected override ILibReportInfo GetDataRetrievesInstance()
        {
            return new LibContactInformationRpt();
        }

        /// <summary>
        /// The printed list goes through the generic list report, which takes its columns from the
        /// grid field formats passed in.
        /// </summary>
        protected override ILibRpt GetReportForList(string valModuleName, ILibReportInfo valReportInfo, LibCollFieldFormatForGrid valFieldsFormat, LibGpParams valParams)
        {
            return new LibGenericList(valModuleName, valReportInfo, valFieldsFormat, valParams);
        }

        #endregion

        protected override void InitializeCommands()
        {
            base.InitializeCommands();
        }
        protected override void InitializeRibbon()
        {
            base.InitializeRibbon();
            if (RibbonData.TabDataCollection != null && RibbonData.TabDataCollection.Count > 0)
            {
            }
        }
    }
}
