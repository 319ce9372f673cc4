/*
 * Validates a user name and password against the stored user record, keeps the matched GUser in
 * _User, and turns that record into a CustomPrincipal made of an identity plus granted roles.
 * Validation runs through UserExists, which is reached directly, through ILibAppLogin.IsValid, or
 * from the login and credential dialogs that are given this instance. ChooseUser, SetPermissions
 * and RequestCredential then read the _User that the lookup left behind. RequestCredential adds an
 * optional supervisor check and a per-role access check on top of the dialog's validity result.
 * Program name and version come from LibDefGen.ProgramInfo, and updates to the last-used company
 * or MFC list are handed to LibGUserNav.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelneVan.Aos.Base;
using TelneVan.Aos.Catching;
using TelneVan.Aos.DefGen;
using TelneVan.Aos.UI.Mvvm;
using TelneVan.Aos.Ccl.Usal;
using TelneVan.Aos.Uil.Usal.ViewModel;
using TelneVan.Aos.Brl.Usal;

namespace TelneVan.Aos.Uil.Usal
{
    public class GUserLogin : ILibAppLogin
    {
        #region Attributes 
        /// <summary>
        /// Holds the user record from the most recent UserExists lookup; the login properties,
        /// SetPermissions and RequestCredential all read it.
        /// </summary>
        GUser _User;
        /// <summary>
        /// Stays null until SetPermissions runs after a successful ChooseUser.
        /// </summary>
        CustomPrincipal _CurrentPermissions;
        #endregion

        #region Properties

        /// <summary>
        /// Each Login* property returns an empty string, never null, when no user has been looked
        /// up or the field is empty as judged by LibString.IsNullOrEmpty(..., true).
        /// </summary>
        public string LoginUserName
        {
            get
            {
                return _User == null ? "" : (LibString.IsNullOrEmpty(_User.UserName, true)) ? "" : _User.UserName;
            }
        }

        public string LoginUserPwd
        {
            get
            {
                return _User == null ? "" : (LibString.IsNullOrEmpty(_User.UserPassword, true)) ? "" : _User.UserPassword;
            }
        }

        public string LoginLastUsedCompany
        {
            get
            {
                return _User == null ? "" : (LibString.IsNullOrEmpty(_User.NameLastUsedCompany, true)) ? "" : _User.NameLastUsedCompany;
            }
        }
        /// <summary>
        /// Same empty-string rule as the properties above, written as nested ifs.
        /// </summary>
        public string LoginLastUsedMfcList
        {
            get
            {
                if (_User != null)
                {
                    if (!LibString.IsNullOrEmpty(_User.LastUsedMFCList, true))
                        return _User.LastUsedMFCList;
                }
                return string.Empty;
            }
        }
        
        #endregion

        #region ILibAppLogin members

        bool ILibAppLogin.IsValid(string valUserName, string valUserPwd)
        {
            return UserExists(valUserName, valUserPwd);
        }

        #endregion

        #region User Exists

        /// <summary>
        /// Returns true only when the name is non-empty, a user is found whose UserName equals it
        /// ignoring case, the password matches, and the status is eStatusUsuario.Activo.
        /// </summary>
        bool UserExists(string valUserName, string valUserPwd)
        {
            bool result = false;
            if (!LibString.IsNullOrEmpty(valUserName, true))
            {
                // _User is replaced on every call with a non-empty name, even when the later
                // checks fail, so it can hold a user whose password did not match; an empty name
                // leaves the previous _User untouched.
                _User = new GUserLoginViewModel(this).FindUserForLogin(valUserName);

                if (_User != null && _User.UserName.Equals(valUserName, StringComparison.CurrentCultureIgnoreCase))
                {
                    // Passwords compare ignoring case by default; on an internal system or an x86
                    // process the comparison becomes case-sensitive. Example: stored "Abc" and
                    // typed "abc" pass on x64 outside an internal system but fail on x86.
                    StringComparison stringComparisonModifier = StringComparison.CurrentCultureIgnoreCase;
                    if (LibDefGen.IsInternalSystem() || LibSessionParameters.PlatformArchitecture == LibSessionParameters.ePlatformArchitecture.X86)
                        stringComparisonModifier = StringComparison.CurrentCulture;

                    if (_User.UserPassword.Equals(valUserPwd, stringComparisonModifier) && _User.StatusAsEnum == eStatusUsuario.Activo)
                        result = true;
                }
            }
            return result;
        }

        #endregion

        #region Choose User

        /// <summary>
        /// Non-interactive login: on success, builds CurrentPermissions from the user that
        /// UserExists just stored.
        /// </summary>
        public bool ChooseUser(string valUserName, string valUserPwd)
        {
            bool result = false;

            if (UserExists(valUserName, valUserPwd))
            {
                // Permissions use the stored UserName rather than valUserName, so the identity
                // keeps the stored casing.
                SetPermissions(_User.UserName, _User.FirstAndLastName, _User.EMail, _User.IsSuperviserAsBool);
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Interactive login: clears the session parameters, shows the login dialog bound to this
        /// instance, and builds permissions from _User only when the dialog returns true and
        /// ExitApp is false, so _User must hold the validated user by then.
        /// </summary>
        public bool ChooseUser()
        {
            bool result = false;
            LibSessionParameters.SessionParameters = String.Empty;
            LibFrmAppLogin vFrmData = new LibFrmAppLogin() { CyretraLogin = this };
            vFrmData.InitializeProgInfo();
            if (vFrmData.ShowDialog() == true)
            {
                if (vFrmData != null)
                {
                    if (!vFrmData.ExitApp)
                    {
                        SetPermissions(_User.UserName, _User.FirstAndLastName, _User.EMail, _User.IsSuperviserAsBool);
                        result = true;
                    }
                    vFrmData = null;
                }
            }

            return result;
        }

        #endregion

        #region Get Current Permissions

        public CustomPrincipal CurrentPermissions
        {
            get { return _CurrentPermissions; }
        }

        #endregion

        #region Set Permissions

        /// <summary>
        /// Identity comes from the arguments, but roles come from _User.DetailGUserSecurity, so
        /// _User must be set first; only entries with HasAccessAsBool become CustomRole(module,
        /// action), and the previous principal is replaced.
        /// </summary>
        void SetPermissions(string valUserLogin, string valUserName, string valUserEmail, bool valIsSuperviser)
        {
            CustomIdentity identity = new CustomIdentity(valUserLogin, valUserName, valUserEmail, valIsSuperviser);
            List<CustomRole> roles = new List<CustomRole>();

            foreach (var permisos in _User.DetailGUserSecurity)
            {
                if (permisos.HasAccessAsBool)
                    roles.Add(new CustomRole(permisos.ProjectModule, permisos.ProjectAction));
            }
            _CurrentPermissions = new CustomPrincipal(identity, roles);
        }
        #endregion

        #region Program Info

        /// <summary>
        /// Returns a fixed display name when the program initials equal GDC ignoring case,
        /// otherwise ProgramName, and an empty string when no ProgramInfo is set.
        /// </summary>
        string ILibAppLogin.ProgramInfo()
        {
            string programInfo = "";
            if (LibDefGen.ProgramInfo != null)
            {
                if (LibDefGen.ProgramInfo.ProgramInitials.Equals("GDC", StringComparison.CurrentCultureIgnoreCase))
                {
                        return "Gestor de Casos";
                }
                else
                {
                    programInfo = LibDefGen.ProgramInfo.ProgramName;
                }
            }

            return programInfo;
        }

        string ILibAppLogin.VersionInfo()
        {
            if (LibDefGen.ProgramInfo != null)
                return LibDefGen.ProgramInfo.ProgramVersion;
            return "";
        }

        #endregion

        #region RequestCredential
        /// <summary>
        /// Shorthand for the full overload with no supervisor check and no roles, so only the
        /// dialog's validity counts.
        /// </summary>
        public bool RequestCredential(string valDescription)
        {
            return RequestCredential(valDescription, false, null);
        }
        #endregion

        #region UpdateNameLastUsedCompany

        /// <summary>
        /// Persists the company through LibGUserNav and returns its result; _User is not updated
        /// here.
        /// </summary>
        public bool UpdateNameLastUsedCompany(string valUserName, string valCompanyName)
        {
            bool result = false;
            ILibGUserPdn iGUserPdn = new LibGUserNav();
            result = iGUserPdn.UpdateNameLastUsedCompanyForUser(valUserName, valCompanyName);

            return result;
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Compares against the login of the thread's current principal ignoring case; the cast
        /// requires that principal's identity to be a CustomIdentity, otherwise
        /// InvalidCastException is thrown.
        /// </summary>
        public static bool IsCurrentUser(string valUserName)
        {
            bool result = false;
            string thisLogin = ((CustomIdentity)System.Threading.Thread.CurrentPrincipal.Identity).Login;
            if (valUserName.Equals(thisLogin, StringComparison.CurrentCultureIgnoreCase))
                result = true;
            return result;
        }
        #endregion

        #region RequestCredential
       
        /// <summary>
        /// Shows the credential dialog modally and starts from its IsValid result; with
        /// valCheckIsSupervisor the result narrows to the supervisor flag of _User, the record the
        /// last UserExists call stored.
        /// </summary>
        public bool RequestCredential(string valDescription, bool valCheckIsSupervisor, List<CustomRole> valRoles)
        {
            bool result = false;
            var frmRequestCredential = new LibFrmGUserRequestCredential(this, valDescription);
            frmRequestCredential.ShowDialog();
            if (frmRequestCredential != null)
            {
                result = frmRequestCredential.IsValid;
                if (result)
                {
                    if (valCheckIsSupervisor)
                        result = _User.IsSuperviserAsBool;

                    if (result && valRoles != null && valRoles.Count > 0)
                    {
                        foreach (var vCustomRole in valRoles)
                        {
                            bool hasPermissions = false;
                            // Takes HasAccessAsBool of the first security entry matching both
                            // action and module; FirstOrDefault yields false when none matches, so
                            // a role absent from the user's details counts as denied. Example:
                            // roles Usuario/Consultar and Usuario/Eliminar with only the first
                            // granted return false at the second.
                            hasPermissions = _User.DetailGUserSecurity.Where(p =>
                                LibString.S1IsEqualToS2(p.ProjectAction, vCustomRole.Action)
                                && LibString.S1IsEqualToS2(vCustomRole.Module, p.ProjectModule))
                                .Select(p => p.HasAccessAsBool)
                                .FirstOrDefault();
                            if (!hasPermissions)
                            {
                                frmRequestCredential = null;
                                result = false;
                                // The first denied role ends the loop; later roles are not
                                // checked.
                                break;
                            }
                        }
                    }
                }
            }
            frmRequestCredential = null;

            return result;
            }
        #endregion

        #region UpdateLastMFCListForUser
        /// <summary>
        /// Same delegation as UpdateNameLastUsedCompany, for the MFC list.
        /// </summary>
        public bool UpdateLastMFCListForUser(string valUserName, string valLastMFCList)
        {
            ILibGUserPdn iGUserPdn = new LibGUserNav();
            bool toReturn = iGUserPdn.UpdateLastMFCListForUser(valUserName, valLastMFCList);
            return toReturn;
        }
        #endregion

    }
}
