/*
 * Serves as the user-facing library for user accounts: it holds the loaded GUser records,
 * validates them, and passes inserts, updates, deletes and reads to a business component. Each
 * operation first calls RegistraCliente, which sets _Reglas to a remoted component or to a local
 * LibGUserNav depending on the inherited WorkWithRemoting flag. Insert and update validate the
 * record before sending it. Every write wraps the single record in a one-item list, because
 * DoAction works on lists. The login section asks the component for an XML user element and turns
 * it into a GUser together with its security rows.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Security.Permissions;
using System.Xml.Linq;
using TelneVan.Aos.Base;
using TelneVan.Aos.Brl.Usal;
using TelneVan.Aos.Ccl.Usal;
using System.Xml.XPath;

namespace TelneVan.Aos.Uil.Usal {
    public class LibGUserIpl : LibMRO, ILibView, IDisposable {
        #region Constructors & Destructors
        /// <summary>
        /// Seeds ListGUser with one blank GUser that already has an empty security list, so code
        /// that works on ListGUser[0] can run before any data is loaded.
        /// </summary>
        public LibGUserIpl() {
            ListGUser = new List<GUser>();
            ListGUser.Add(new GUser());
            ListGUser[0].DetailGUserSecurity = new GBindingList<GUserSecurity>();
        }

        /// <summary>
        /// The empty list is replaced by the result of the lookup, so ListGUser holds whatever
        /// GUserGET returned for the name.
        /// </summary>
        public LibGUserIpl(string initUserName) {
            ListGUser = new List<GUser>();
            
            FindAndSetObject(initUserName);
        }

        #endregion //Constructors & Destructors

        #region Miembros ILibView

        /// <summary>
        /// Requires refRecord.DetailGUserSecurity to be non-null, because its Clear is called
        /// without a check.
        /// </summary>
        internal void Clear(GUser refRecord) {
            refRecord.Clear();
            refRecord.DetailGUserSecurity.Clear();
        }
        #endregion

        #region Atributes

        /// <summary>
        /// Set only by RegistraCliente, so it stays null until an operation has run that calls it
        /// first.
        /// </summary>
        private ILibBusinessMasterComponent<IList<GUser>, IList<GUser>> _Reglas;
        private IList<GUser> _ListGUser;

        public IList<GUser> ListGUser {
            get { return _ListGUser; }
            set { _ListGUser = value; }
        }

        #endregion //Atributes

        #region Base Methods

        /// <summary>
        /// Runs on every operation, so in local mode each call gets a fresh LibGUserNav rather than
        /// a shared one.
        /// </summary>
        private void RegistraCliente() {
            if (WorkWithRemoting) {
                _Reglas = (ILibBusinessMasterComponent<IList<GUser>, IList<GUser>>)RegisterType();
            } else {
                _Reglas = new LibGUserNav();
            }
        }

        /// <summary>
        /// The explicit ILibView members cast the object to GUser, so passing any other type throws
        /// InvalidCastException.
        /// </summary>
        void ILibView.Clear(object refRecord) {
            Clear((GUser)refRecord);
        }

        void IDisposable.Dispose() {
        }

        bool ILibView.InsertRecord(object refRecord, out string outErrorMsg) {
            return InsertRecord((GUser)refRecord, out outErrorMsg);
        }

        string ILibView.MessageName {
            get { return "Usuario"; }
        }

        bool ILibView.UpdateRecord(object refRecord, eAccionSR valAction, out string outErrorMsg) {
            return UpdateRecord((GUser)refRecord, valAction, out outErrorMsg);
        }

        bool ILibView.DeleteRecord(object refRecord) {
            return DeleteRecord((GUser) refRecord);
        }

        /// <summary>
        /// This view has no sequence generator and no specialized update. These members only return
        /// null, or false with an empty message.
        /// </summary>
        object ILibView.NextSequential(string valSequentialName) {
            return null;
        }

        bool ILibView.SpecializedUpdateRecord(object refRecord, string valAction, out string outErrorMsg) {
            outErrorMsg = string.Empty;
            return false;
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Usuario.Insertar Copia")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Usuario.Insertar")]
        internal bool InsertRecord(GUser refRecord, out string outErrorMsg) { 
            // Validation comes first. If it fails, outErrorMsg holds the collected messages and
            // the business component is never registered or called.
            bool result = false;
            if (ValidateAll(refRecord, eAccionSR.Insertar, out outErrorMsg)) {
                RegistraCliente();
                IList<GUser> refRecords = new List<GUser>();
                refRecords.Add(refRecord);
                result = _Reglas.DoAction(refRecords, eAccionSR.Insertar, null, true).Success;
            }
            return result;
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "Usuario.Reiniciar Password")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Usuario.Desactivar")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Usuario.Activar")]
        [PrincipalPermission(SecurityAction.Demand, Role = "Usuario.Modificar")]
        internal bool UpdateRecord(GUser refRecord, eAccionSR valAction, out string outErrorMessage) {            
            bool result = false;
            // The caller's action is forwarded both to validation and to DoAction. Clonar and
            // Eliminar pass validation without any check.
            if (ValidateAll(refRecord, valAction, out outErrorMessage)) {
                RegistraCliente();
                IList<GUser> refRecords = new List<GUser>();
                refRecords.Add(refRecord);
                result = _Reglas.DoAction(refRecords, valAction, null, true).Success;
            }
            return result;
        }
        
        [PrincipalPermission(SecurityAction.Demand, Role = "Usuario.Eliminar")]        
        internal bool DeleteRecord(GUser refRecord) {
            // Deletion skips validation, so a record with an empty name or password is still sent.
            bool result = false;
            RegistraCliente();
            IList<GUser> refRecords = new List<GUser>();
            refRecords.Add(refRecord);
            result = _Reglas.DoAction(refRecords, eAccionSR.Eliminar, null, true).Success;
            return result;
        }
        public void FindAndSetObject(string valUserName) {
            RegistraCliente();
            // The user name is passed as a string parameter with size 20 to the stored procedure
            // GUserGET. ListGUser is then replaced wholesale by the returned list.
            LibGpParams param = new LibGpParams();
            param.AddInString("UserName", valUserName, 20);
            ListGUser = _Reglas.GetData(eProcessMessageType.SpName, "GUserGET", param.Get(), true);
        }

        public bool ValidateAll(GUser refRecord, eAccionSR valAction, out string outErrorMessage) {
            bool result = true;
            // The validation info is cleared once here, and both checks run with false so they do
            // not wipe each other's messages. Both checks run even after a failure, and the
            // conditional keeps result false. For example, with an empty name and an empty
            // password, both required-field messages end up in outErrorMessage and the method
            // returns false.
            ClearValidationInfo();
            result = IsValidUserName(valAction, refRecord.UserName, false);
            result = IsValidUserPassword(valAction, refRecord.UserPassword, false) ? result : false;
            outErrorMessage = this.Information.ToString();
            return result;
        }

        public bool IsValidUserName(eAccionSR valAction, string valUserName, bool valCleanInfoBeforeStart) {
            bool result = true;
            // Clonar and Eliminar bypass the check entirely and add no message.
            if (valAction == eAccionSR.Clonar || valAction == eAccionSR.Eliminar) {
                return true;
            }
            if (valCleanInfoBeforeStart) {
                ClearValidationInfo();
            }
            // The trimmed value is the one tested for emptiness.
            valUserName = LibString.Trim(valUserName);
            if (LibString.IsNullOrEmpty(valUserName, true)) {
                BuildValidationInfo(MsgRequiredField("Nombre (Login)"));
                result = false;
            }

            return result;
        }

        public bool IsValidUserPassword(eAccionSR valAction, string valUserPassword, bool valCleanInfoBeforeStart) {
            bool result = true;
            // Follows the same rules as IsValidUserName, with "User Password" as the field name in
            // the message.
            if (valAction == eAccionSR.Clonar || valAction == eAccionSR.Eliminar) {
                return true;
            }
            if (valCleanInfoBeforeStart) {
                ClearValidationInfo();
            }
            valUserPassword = LibString.Trim(valUserPassword);
            if (LibString.IsNullOrEmpty(valUserPassword, true)) {
                BuildValidationInfo(MsgRequiredField("User Password"));
                result = false;
            }

            return result;
        }

        public void InitDetailForInsert() {
            InitDetailGUseSecForInsert();
        }

        /// <summary>
        /// Requires at least one element in ListGUser. The detail list is created before Clear
        /// runs, because Clear dereferences it. After clearing, one blank security row is added and
        /// the list is opened for adding, editing and removing rows.
        /// </summary>
        private void InitDetailGUseSecForInsert() {
            if (ListGUser[0].DetailGUserSecurity == null) {
                ListGUser[0].DetailGUserSecurity = new GBindingList<GUserSecurity>();
            }
            Clear(this.ListGUser[0]);
            ListGUser[0].DetailGUserSecurity.Add(new GUserSecurity());
            ListGUser[0].DetailGUserSecurity.AllowNew = true;
            ListGUser[0].DetailGUserSecurity.AllowEdit = true;
            ListGUser[0].DetailGUserSecurity.AllowRemove = true;
        }

        public string MessageName {
            get { return "Usuario"; }
        }

        public bool IsCurrentUser(string valUserName) {
            bool result = false;
            // Compares using current-culture rules, ignoring case. valUserName must be non-null,
            // since Equals is called on it.
            if (valUserName.Equals(CurrentUser, StringComparison.CurrentCultureIgnoreCase)) {
                result = true;
            }
            return result;
        }

        internal bool ChangePassword(eAccionSR valAction) {
            bool result = false;
            RegistraCliente();
            // Sends the whole ListGUser without validation. It passes false as the last argument,
            // where the other writes pass true.
            result = _Reglas.DoAction(this.ListGUser, valAction, null, false).Success;
            return result;
        }

        #region LogIn

        internal GUser FindUserForLogin(string valUserName) {
            // Returns a non-null but empty GUser when the registered component does not implement
            // ILibGUserPdn.
            GUser Result = new GUser();
            RegistraCliente();
            ILibGUserPdn ourUser = _Reglas as ILibGUserPdn;
            if (ourUser != null) {
                XElement userFound = ourUser.FindUserForLogin(valUserName);
                Result = ParseToGUser(userFound);
            }
            return Result;
        }

        private static GUser ParseToGUser(XElement valElement) {
            // A null element, or one with no children, yields a blank GUser with an empty security
            // list. Otherwise each named child must be present, because Element returns null when
            // a child is absent and reading Value on it throws.
            GUser result = new GUser();
            result.DetailGUserSecurity = new GBindingList<GUserSecurity>();
            if (valElement != null && valElement.HasElements) {
                result.UserName = valElement.Element("UserName").Value;
                result.FirstAndLastName = valElement.Element("FirstAndLastName").Value;
                result.UserPassword = LibUsal.Ukrp(valElement.Element("UserPassword").Value);
                result.Cargo = valElement.Element("Cargo").Value;
                result.EMail = valElement.Element("EMail").Value;
                result.Status = valElement.Element("Status").Value;
                result.IsSuperviser = valElement.Element("IsSuperviser").Value;
                result.NameLastUsedCompany = valElement.Element("NameLastUsedCompany").Value;
                result.LastUsedMFCList = valElement.Element("LastUsedMFCList").Value;

                XElement elementDetail = valElement.Element("DetailGUserSecurity");

                if (elementDetail != null && elementDetail.HasElements) {
                    GUserSecurity itemDetail;
                    // Each security row takes its UserName from the parent, and rows without child
                    // elements are skipped. HasAccess is converted with SNToBool and
                    // FunctionalGroupLevel with ToInt.
                    foreach (XElement elem in elementDetail.Elements("GUserSecurity")) {
                        if (elem != null && elem.HasElements) {
                            itemDetail = new GUserSecurity();
                            itemDetail.UserName = result.UserName;
                            itemDetail.ProjectModule = elem.Element("ProjectModule").Value;
                            itemDetail.ProjectAction = elem.Element("ProjectAction").Value;
                            itemDetail.HasAccessAsBool = LibConvert.SNToBool(elem.Element("HasAccess").Value);
                            itemDetail.FunctionalGroup = elem.Element("FunctionalGroup").Value;
                            itemDetail.FunctionalGroupLevel = LibConvert.ToInt(elem.Element("FunctionalGroupLevel").Value);
                            itemDetail.ProgramInitials = elem.Element("ProgramInitials").Value;
                            result.DetailGUserSecurity.Add(itemDetail);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns exactly what the component's SendMyKey reports for the given name.
        /// </summary>
        public bool RecoverKey(string valUserName) {
            bool result = false;
            RegistraCliente();

            ILibGUserPdn ourUser = _Reglas as ILibGUserPdn;
            if (ourUser.SendMyKey(valUserName)) {
                result = true;
            }
            return result;
        }
        #endregion LogIn

        #endregion //Base Methods
    }
}
