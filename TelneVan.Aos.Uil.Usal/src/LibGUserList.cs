/*
 * Backs the user search list: it loads list data, re-reads a chosen row by user name, checks
 * whether the requested action may go ahead, and opens the user input form. Methods that use
 * _Reglas first call RegistraCliente, so _Reglas holds a valid component only after that call. In
 * DoAction, GetPkParams builds the key from the selected XML row, _Reglas.GetData reloads the
 * user, CanBeChoosen applies the local and business checks, and the form is then either shown or
 * closed. ChooseGUser opens the same search as a foreign-key picker, with a new instance of this
 * class as its handler.
 */
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using TelneVan.Aos.Base;
using TelneVan.Aos.Base.Dal;
using TelneVan.Aos.Brl.Usal;
using TelneVan.Aos.Catching;
using TelneVan.Aos.Cnf;
using TelneVan.Aos.Ccl.Usal;
using TelneVan.Aos.Brl.Usal.Reports;
using TelneVan.Aos.UI.Wpf;
using TelneVan.Aos.Uil.Usal.Controles;
using TelneVan.Aos.Base.Report;

namespace TelneVan.Aos.Uil.Usal {
    /// <summary>
    /// Search-list module for users. It applies the list-level rules before it opens the input form
    /// for the chosen row.
    /// </summary>
    public sealed class LibGUserList : LibUic, ILibDbSearchModule, ILibDbSearch  {

        #region Constructors & Destructors
        public LibGUserList() {
            // Starts with an empty GUser so Record is not null. _Reglas stays null until
            // RegistraCliente runs.
            _Record = new GUser();
        }
            #endregion //Constructors & Destructors

        #region Attributes
        private GUser _Record;
        /// <summary>
        /// Business component that serves every data call and the remote CanBeChoosen check. It is
        /// reassigned on each RegistraCliente call.
        /// </summary>
        private ILibBusinessMasterComponentWithSearch<IList<GUser>, IList<GUser>> _Reglas;
        

        public GUser Record {
            get { return _Record; }
            set { _Record = value; }
        }
        #endregion //Attributes

        #region Base Methods
        /// <summary>
        /// With remoting, the object from RegisterType is cast to the search interface, and the
        /// cast throws if that object does not implement it. Without remoting, a new local
        /// LibGUserNav is created on each call.
        /// </summary>
        private void RegistraCliente() {
            if (WorkWithRemoting) {
                _Reglas = (ILibBusinessMasterComponentWithSearch<IList<GUser>, IList<GUser>>)RegisterType();
            } else {
                _Reglas = new LibGUserNav();
            }
        }
        #endregion

        #region Miembros de ILibDbSearch

        /// <summary>
        /// Only valRecord[0] is checked locally, and an empty list throws. The business rules are
        /// consulted only after all local checks pass.
        /// </summary>
        public bool CanBeChoosen(IList<GUser> valRecord, eAccionSR valAction) {
            // Starts as true. The first local rule that fails sets it to false, and then the
            // business component is never called. For example, Eliminar on "JEFE" by another user
            // shows one warning and returns false without any remote call.
            bool result = true;
            GUser tempRecord = valRecord[0];

            // Actions without a case here, such as Consultar or Modificar, skip the local checks
            // and go straight to the business rules.
            switch (valAction) {
                case eAccionSR.Activar:
                    if (tempRecord.StatusAsEnum == eStatusUsuario.Activo) {
                        LibNotifier.Warning(null, "No puede Activar un usuario que ya se encuentre activo.");
                        result = false;
                    }
                    break;
                case eAccionSR.Desactivar:
                    // Here the comparison is exact and case-sensitive, unlike IsCurrentUser.
                    if (tempRecord.UserName == CurrentUser) {
                        LibNotifier.Warning(null, "No puede desactivar al usuario actual.");
                        result = false;
                    } else if (tempRecord.StatusAsEnum == eStatusUsuario.Inactivo) {
                        LibNotifier.Warning(null, "No puede Desactivar un usuario que ya se encuentre inactivo.");
                        result = false;
                    }
                    break;
                case eAccionSR.Eliminar:
                    // The current-user check comes first, so a session logged in as JEFE that
                    // tries to delete itself gets the current-user warning, not the JEFE one.
                    if (tempRecord.UserName == CurrentUser) {
                        LibNotifier.Warning(null, "No puede eliminar al usuario actual.");
                        result = false;
                    } else if (tempRecord.UserName == "JEFE") {
                        LibNotifier.Warning(null, "El usuario 'JEFE' no puede ser eliminado, sólo puede ser desactivado.");
                        result = false;
                    }
                    break;
            }
            if (result) {
                RegistraCliente();
                // Only CyretraException is turned into false plus a message. Any other exception
                // reaches the caller.
                try {
                    result = _Reglas.CanBeChoosen(valRecord, valAction);
                } catch (CyretraException exc) {
                    result = false;
                    LibExceptionDisplay.Show(exc, null, "Usuario");
                }
            }
            return result;
        }

        private StringBuilder GetPkParams(XmlDocument valXmlRowDocument) {
            LibXmlDataParse xmlRow = new TelneVan.Aos.Base.LibXmlDataParse(valXmlRowDocument);
            // Keeps the key parameter in the format the GUserGET stored procedure reads. If the
            // row has no UserName column, the default "" is sent.
            LibGpParams param = new LibGpParams();
            string userName = xmlRow.GetString(0, "UserName", "");
            // The key is built only from the UserName column of the selected XML row.
            param.AddInString("UserName", userName, 10);
            xmlRow = null;
            return param.Get();
        }

        void ILibDbSearch.DoAction(object refCallingForm, eAccionSR valAction, string valExtendedAction, XmlDocument valXmlRow)
        {
            // Printing is handled elsewhere, so this method does nothing for it.
            if (valAction == eAccionSR.Imprimir) {
                return;
            }
            RegistraCliente();
            // Reloads the user from the database by key rather than trusting the list row, so the
            // checks and the form see current values.
            IList<GUser> listBuscada = _Reglas.GetData(eProcessMessageType.SpName, "GUserGET", GetPkParams(valXmlRow), true);
            // If the row no longer exists, the data changed since the search, and the user is told
            // to reload the list.
            if (listBuscada != null && listBuscada.Count > 0) {
                // The local checks in CanBeChoosen run against the freshly loaded record, so a
                // user whose status changed since the search is judged by the new status.
                if (CanBeChoosen(listBuscada, valAction)) {
                    LibGUserIpl ipl = new LibGUserIpl();
                    ipl.ListGUser = listBuscada;
                    LibFrmGUserInput frm = new LibFrmGUserInput("Usuario", valAction, valExtendedAction);
                    // For a copy, the form starts from a new blank controller. The found user is
                    // only used to fill the detail navigator.
                    if (valAction == eAccionSR.InsertarCopia) {
                        var vCopyIpl = new LibGUserIpl();
                        if (frm.InitLookAndFeelAndSetValues(vCopyIpl.ListGUser, vCopyIpl )) {
                            frm.InitCollectionWithDetailNavigator(ipl.ListGUser[0]);
                            LibApiAwp.SetOwnerToWindow(frm, refCallingForm);
                            frm.Show();
                        } else {
                            frm.Close();
                        }
                    } else {
                        // If the form cannot be initialised, it is closed without being shown, and
                        // the list window is left alone.
                        if (frm.InitLookAndFeelAndSetValues(ipl.ListGUser, ipl)) {
                            // These actions close the calling list window. Other actions keep the
                            // list as the form's owner.
                            switch (valAction) {
                                case eAccionSR.Activar:
                                case eAccionSR.Desactivar:
                                case eAccionSR.Consultar:
                                case eAccionSR.ConfigurarSeguridad:
                                    ((Window)refCallingForm).Close();
                                    break;
                                default:
                                    LibApiAwp.SetOwnerToWindow(frm, refCallingForm);
                                    break;
                            }
                            frm.Show();
                        } else {
                            frm.Close();
                        }
                    }
                }
            } else {
                // Raised when GetData returns null or an empty list, meaning the selected user no
                // longer matches any row.
                throw new CyretraAlertException("El conjunto de registros seleccionados por usted en la búsqueda original ha sido modificado en la base de datos.\r\nPor favor, salga de la lista y vuelva a ejecutar la consulta para que se hagan visibles los cambios de los otros usuarios.");
            }
        }


        bool ILibDbSearch.GetData(string valQuery, ref XmlDocument refResulset, StringBuilder valXmlParamsExpression)
        {      
            bool result = false;
            RegistraCliente();
            // The module name is fixed as "Usuario". The caller's XML parameters go through
            // unchanged, and the result is written into refResulset.
            result = _Reglas.GetDataFromModule("Usuario", ref refResulset, valXmlParamsExpression);
            return result;
        }

        TelneVan.Aos.Base.Report.ILibReportInfo ILibDbSearch.GetDataRetrievesInstance()
        {
            // Returns a new report-info object on each call and does not need _Reglas.
            return new LibGUserRpt();
        }

        bool ILibDbSearchModule.GetDataFromModule(string valModule, ref XmlDocument refXmlDocument, StringBuilder valXmlParamsExpression)
        {
            bool result = false;
            RegistraCliente();
            // Unlike ILibDbSearch.GetData, this passes the caller's module name through to the
            // business component.
            result = _Reglas.GetDataFromModule(valModule, ref refXmlDocument, valXmlParamsExpression);
            return result;
        }

        #endregion
        #region ILibDbSearchModule Members

        /// <summary>
        /// Opens the user search as a foreign-key picker. The selection is returned through
        /// refXmlDocument.
        /// </summary>
        public static bool ChooseGUser(Window refOwner, ref XmlDocument refXmlDocument, List<LibSearchDefaultValues> valSearchCriteria, List<LibSearchDefaultValues> valFixedCriteria)
        {
            bool resultProcess = false;
            // GSGUserSch provides the search definition, and the new LibGUserList is the search
            // handler, so data loading for the picker goes through this class. The result is
            // whatever ChooseRecord reports.
            resultProcess = LibFkRetrieval.ChooseRecord(refOwner,
                                             new GSGUserSch(),
                                             ref refXmlDocument,
                                             valSearchCriteria,
                                             valFixedCriteria,
                                             "Usuario",
                                             new LibGUserList());
            return resultProcess;
        }
        #endregion
    }
}
