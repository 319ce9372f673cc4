/*
 * Fetches foreign-key data for the search framework and keeps the row chosen on a connection
 * action. GetData builds its data backend anew on every call and asks it to run ConnectFk with the
 * query and parameters. DoAction stores the selected row's XML in Record only for the Connection
 * action. The static ChooseRecord opens the list selection for an external module through
 * LibSearch and returns its result.
 */
namespace TelneVan.Aos.Uil
{
    using TelneVan.Aos.Base;
    using TelneVan.Aos.Brl;
    using System.Collections.Generic;
    using System.Text;
    using System.Xml;

    public class LibFkRetrieval:LibMRO, ILibDbSearch
    {
        private LibRecConexion _Record;
        public LibRecConexion Record
        {
            get { return _Record; }
            private set { _Record = value; }
        }

        private ILibDataSearch _Business;
        private ILibDataSearch Business
        {
            get { return _Business; }
        }

        private string _ConfigKeyForDbService;
        protected string ConfigKeyForDbService
        {
            get { return _ConfigKeyForDbService; }
            set { _ConfigKeyForDbService = value; }
        }

        public LibFkRetrieval()
        {
            _Record = new LibRecConexion();
            _ConfigKeyForDbService = "";
        }

        public LibFkRetrieval(string initConfigKeyForDbService)
        {
            _Record = new LibRecConexion();
            _ConfigKeyForDbService = initConfigKeyForDbService;
        }

        /// <summary>
        /// Uses the registered remote type when WorkWithRemoting is set, and otherwise a local
        /// LibFkRetrievalNav built with the configured key.
        /// </summary>
        private void InitializeBrl()
        {
            if (WorkWithRemoting)
            {
                _Business = (ILibDataSearch)RegisterType();
            }
            else
            {
                _Business = new LibFkRetrievalNav(ConfigKeyForDbService);
            }
        }

        bool ILibDbSearch.GetData(string valQuery, ref XmlDocument refResulset, StringBuilder valXmlParamsExpression)
        {
            bool result = false;
            // The backend is rebuilt on each query, so a new ConfigKeyForDbService or remoting
            // setting applies to the next call.
            InitializeBrl();
            result = _Business.ConnectFk(valQuery, ref refResulset, valXmlParamsExpression);
            return result;
        }


        void ILibDbSearch.DoAction(object refCallingForm, eAccionSR valAction, string valExtendedAction, XmlDocument valXmlRow)
        {
            if (valAction == eAccionSR.Connection)
            {
                // Every other action is ignored, so Record keeps the row from the last connection.
                Record.Info = valXmlRow;
            }
        }

        // La recuperación de claves foráneas no tiene informe propio para imprimir su lista.
        TelneVan.Aos.Base.Report.ILibReportInfo ILibDbSearch.GetDataRetrievesInstance()
        {
            return null;
        }

        /// <summary>
        /// Opens the list selection through a new LibSearch for the caller's window, search control
        /// and prompt. Both the return value and any change to refXmlDocument come from
        /// ShowListSelectForExternalModule.
        /// </summary>
        public static bool ChooseRecord(System.Windows.Window refOwner, System.Windows.FrameworkElement refSearchControl, ref XmlDocument refXmlDocument, List<LibSearchDefaultValues> valSearchCriteria, List<LibSearchDefaultValues> valFixedCriteria, string valCallingModulePrompt, ILibDbSearchModule valCallingListInstance)
        {
            bool result = false;
            LibSearch SearchHelper = new LibSearch();
            result = SearchHelper.ShowListSelectForExternalModule(refOwner, ref refXmlDocument, valSearchCriteria, valCallingModulePrompt, refSearchControl, false, valFixedCriteria, valCallingListInstance);
            SearchHelper = null;
            return result;
        }
    }
}
