/*
 * The business component of the users and their security rows. It works on the GUser and
 * GUserSecurity tables of 001 and hands on to 001's LibGUserNavigator and
 * LibGUserSecurityNavigator for what they already do: the rules of a new user, the stored form of
 * the password, the password change, the last company used, the supervisor check and the
 * security rows. Reading goes through GUserGET (created with the tables by LibGUserNavigator).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using TelneVan.Aos.Base;
using TelneVan.Aos.Base.Dal;
using TelneVan.Aos.Catching;
using TelneVan.Aos.Ccl.Usal;
using TelneVan.CommonModules;

namespace TelneVan.Aos.Brl.Usal {
   /// <summary>
   /// JEFE and SENIAT are the reserved user names. JEFE can be neither inserted nor deleted, and
   /// SENIAT's security rows are built from JEFE's.
   /// </summary>
   public class LibGUserNav : ILibBusinessMasterComponentWithSearch<IList<GUser>, IList<GUser>>, ILibGUserPdn {
      private const string UserNameJefe = "JEFE";
      private const string UserNameSeniat = "SENIAT";

      #region Lectura

      public IList<GUser> GetData(eProcessMessageType valType, string valProcessMessage, StringBuilder valXmlParamsExpression, bool valUseDetail = true) {
         // Only the stored-procedure request types are accepted; any other type is an
         // ArgumentException.
         if (valType != eProcessMessageType.SpName && valType != eProcessMessageType.SpNameSObject) {
            throw new ArgumentException("Tipo de consulta no soportado para Usuario: " + valType.ToString());
         }
         // The parameter list is used twice: its names go into the EXEC text, and its values are
         // bound to them.
         XmlDocument vData = LibDbCommand.ExecuteSelect(ExecScript(valProcessMessage, valXmlParamsExpression), valXmlParamsExpression, string.Empty, 0);
         List<GUser> vResult = vData.ParseToList<GUser>();
         foreach (GUser vUser in vResult) {
            // Passwords come back from GUserGET in their stored form and are turned back with
            // LibGUserNavigator.PwdUnKrp before the records leave. The security rows cost one more
            // query per user, which valUseDetail false skips.
            vUser.UserPassword = LibGUserNavigator.PwdUnKrp(vUser.UserPassword);
            if (valUseDetail) {
               vUser.DetailGUserSecurity = ReadSecurity(vUser.UserName);
            }
         }
         return vResult;
      }

      public bool GetDataFromModule(string valModule, ref XmlDocument refXmlDocument, StringBuilder valXmlParamsExpression) {
         // A true UseTopClausule caps the search list at 500 rows. The password is not among the
         // listed columns.
         string vSelect = "SELECT " + (LibConvert.SNToBool(LibDbCommand.ParamValue(valXmlParamsExpression, "UseTopClausule")) ? "TOP 500 " : "") +
            "UserName, FirstAndLastName, Cargo, EMail, Status, IsSuperviser, NameLastUsedCompany FROM " + UserTable();
         return LibDbCommand.SelectWithCriteria(vSelect, ref refXmlDocument, valXmlParamsExpression, string.Empty);
      }

      XElement ILibGUserPdn.FindUserForLogin(string valUserName) {
         // An unknown user gives an empty GpResult element.
         XElement vResult = new XElement("GpResult");
         // ReadUser is called without decryption, so the password here stays in its stored form,
         // unlike in GetData. The security rows are read along with it.
         GUser vUser = ReadUser(valUserName, true, false);
         if (vUser != null) {
            XElement vDetail = new XElement("DetailGUserSecurity");
            foreach (GUserSecurity vItem in vUser.DetailGUserSecurity) {
               vDetail.Add(new XElement("GUserSecurity",
                  new XElement("ProjectModule", vItem.ProjectModule),
                  new XElement("ProjectAction", vItem.ProjectAction),
                  new XElement("HasAccess", LibConvert.BoolToSN(vItem.HasAccessAsBool)),
                  new XElement("FunctionalGroup", vItem.FunctionalGroup),
                  new XElement("FunctionalGroupLevel", vItem.FunctionalGroupLevel),
                  new XElement("ProgramInitials", vItem.ProgramInitials)));
            }
            vResult.Add(new XElement("UserName", vUser.UserName),
               new XElement("FirstAndLastName", vUser.FirstAndLastName),
               new XElement("UserPassword", vUser.UserPassword),
               new XElement("Cargo", vUser.Cargo),
               new XElement("EMail", vUser.EMail),
               new XElement("Status", vUser.Status),
               new XElement("IsSuperviser", vUser.IsSuperviser),
               new XElement("NameLastUsedCompany", vUser.NameLastUsedCompany),
               new XElement("LastUsedMFCList", vUser.LastUsedMFCList),
               vDetail);
         }
         return vResult;
      }

      #endregion

      #region Acciones

      /// <summary>
      /// Success is never set to false. Every failure is an exception, so one bad record stops the
      /// loop, and the records before it have already been written.
      /// </summary>
      public LibResponse DoAction(IList<GUser> refRecord, eAccionSR valAction, object valExtended = null, bool valUseDetail = true) {
         LibResponse vResult = new LibResponse();
         vResult.Success = true;
         foreach (GUser vUser in refRecord) {
            switch (valAction) {
               case eAccionSR.Insertar:
               case eAccionSR.InsertarCopia:
               case eAccionSR.Copiar:
                  // A copy is saved as a new user, under the same rules as an insert.
                  Insert(vUser);
                  break;
               case eAccionSR.Modificar:
               case eAccionSR.ModificarRegistro:
                  Update(vUser, valUseDetail);
                  break;
               case eAccionSR.Activar:
               case eAccionSR.DarDeAltaUsuario:
                  // Both actions set the status to Activo; no rule is checked on this path.
                  ChangeStatus(vUser, eStatusUsuario.Activo);
                  break;
               case eAccionSR.Desactivar:
                  ChangeStatus(vUser, eStatusUsuario.Inactivo);
                  break;
               case eAccionSR.DarDeBaja:
                  ChangeStatus(vUser, eStatusUsuario.Baja);
                  break;
               case eAccionSR.CambiarPassword:
               case eAccionSR.ReiniciarPasswordUsuario:
               case eAccionSR.RestablecerPassword:
                  // All three password actions set the password given in the record.
                  ChangePassword(vUser);
                  break;
               case eAccionSR.Eliminar:
                  // Delete checks the delete rules itself before removing anything.
                  Delete(vUser);
                  break;
               default:
                  throw new ArgumentException("Acción no soportada para Usuario: " + valAction.ToString());
            }
         }
         return vResult;
      }

      /// <summary>
      /// The rules of 001 for the chosen users (current user, JEFE, the only active supervisor,
      /// status already set); a broken rule comes back as an alert with its message.
      /// </summary>
      public bool CanBeChoosen(IList<GUser> valRecord, eAccionSR valAction) {
         foreach (GUser vUser in valRecord) {
            // Find runs before the switch, so an unknown user raises an alert for every action,
            // including actions with no rule below.
            LibGUserNavigator vNavigator = Find(vUser.UserName);
            // Actions not listed pass. The first broken rule ends the check, so the method never
            // returns false.
            switch (valAction) {
               case eAccionSR.Activar:
                  if (vNavigator.StatusAsEnum == eUserStatus.UsrActivo) {
                     throw new CyretraAlertException("No puede Activar un usuario que ya se encuentre activo.");
                  }
                  break;
               case eAccionSR.Desactivar:
                  if (IsCurrentUser(vUser.UserName)) {
                     throw new CyretraAlertException("No puede desactivar al usuario actual.");
                  } else if (vNavigator.StatusAsEnum == eUserStatus.UsrInactivo) {
                     throw new CyretraAlertException("No puede Desactivar un usuario que ya se encuentre inactivo.");
                  } else if (vNavigator.IsUniqueActiveSuperviser()) {
                     throw new CyretraAlertException("No puede desactivar al único usuario supervisor activo del sistema.");
                  }
                  break;
               case eAccionSR.Eliminar:
                  if (IsCurrentUser(vUser.UserName)) {
                     throw new CyretraAlertException("No puede eliminar al usuario actual.");
                  } else if (LibString.S1IsEqualToS2(vUser.UserName, UserNameJefe)) {
                     throw new CyretraAlertException("El usuario 'JEFE' no puede ser eliminado, sólo puede ser desactivado.");
                  } else if (vNavigator.IsUniqueActiveSuperviser()) {
                     throw new CyretraAlertException("No puede eliminar al único usuario supervisor activo del sistema.");
                  }
                  break;
            }
         }
         return true;
      }

      private void Insert(GUser valUser) {
         // Nothing is written until every check has passed: the reserved name, the reserved
         // password and the security rows.
         if (LibString.S1IsEqualToS2(valUser.UserName, UserNameJefe)) {
            throw new CyretraValidationException("No puede insertarse el registro porque el nombre de usuario 'JEFE' está reservado por el sistema.");
         }
         if (LibString.S1IsEqualToS2(valUser.UserPassword, UserNameJefe)) {
            throw new CyretraValidationException("No puede insertarse el registro porque el password de usuario 'JEFE' está reservado por el sistema.");
         }
         ValidateSecurity(valUser);
         LibGUserNavigator vNavigator = new LibGUserNavigator();
         // The navigator's record is cleared before it is filled, so no field carries over from a
         // previous use.
         vNavigator.ClrRecord();
         vNavigator.UserName = valUser.UserName;
         vNavigator.FirstAndLastName = valUser.FirstAndLastName;
         vNavigator.UserPassword = valUser.UserPassword;
         vNavigator.Cargo = valUser.Cargo;
         vNavigator.EMail = valUser.EMail;
         // The status crosses between the two enums by its number, so eStatusUsuario and
         // eUserStatus must keep the same values.
         vNavigator.StatusAsEnum = (eUserStatus)(int)valUser.StatusAsEnum;
         vNavigator.IsSuperviser = valUser.IsSuperviserAsBool;
         vNavigator.NameLastUsedCompany = valUser.NameLastUsedCompany;
         vNavigator.LastUsedMFCList = valUser.LastUsedMFCList;
         string vErrorMsg;
         // The navigator applies 001's rules for a new user and stores the password in its own
         // form. Its message, or a generic one naming the user, becomes the validation error.
         if (!vNavigator.InsertRecord(out vErrorMsg)) {
            throw new CyretraValidationException(LibString.IsNullOrEmpty(vErrorMsg, true) ? "No se pudo insertar el usuario " + valUser.UserName + "." : vErrorMsg);
         }
         // The security rows are written only after the user row exists.
         WriteSecurity(valUser.UserName, valUser.DetailGUserSecurity);
      }

      /// <summary>
      /// The user name, password, last company and MFC list are left unchanged here; the password
      /// changes only through ChangePassword.
      /// </summary>
      private void Update(GUser valUser, bool valUseDetail) {
         if (valUseDetail) {
            ValidateSecurity(valUser);
         }
         LibGUserNavigator vNavigator = Find(valUser.UserName);
         vNavigator.FirstAndLastName = valUser.FirstAndLastName;
         vNavigator.Cargo = valUser.Cargo;
         vNavigator.EMail = valUser.EMail;
         vNavigator.StatusAsEnum = (eUserStatus)(int)valUser.StatusAsEnum;
         vNavigator.IsSuperviser = valUser.IsSuperviserAsBool;
         Save(vNavigator, eAccionSR.Modificar);
         if (valUseDetail) {
            // The rows are replaced as a whole: all are deleted, then written again from the
            // record, so a row missing from the record is lost.
            LibDbCommand.ExecuteNonQuery("DELETE FROM " + SecurityTable() + " WHERE UserName = @UserName", UserNameParam(valUser.UserName), string.Empty, 0);
            WriteSecurity(valUser.UserName, valUser.DetailGUserSecurity);
         }
      }

      /// <summary>
      /// The rule of 001 for the security rows: a user has them, and an active user has access to
      /// one of them at least.
      /// </summary>
      private static void ValidateSecurity(GUser valUser) {
         // Example: a new active user whose rows all have HasAccess false is refused, while the
         // same user marked inactive is accepted.
         if (valUser.DetailGUserSecurity == null || valUser.DetailGUserSecurity.Count == 0) {
            throw new CyretraValidationException("No hay filas. No puede grabar un usuario sin información de seguridad.");
         }
         if (valUser.StatusAsEnum == eStatusUsuario.Activo && !valUser.DetailGUserSecurity.Any(s => s.HasAccessAsBool)) {
            throw new CyretraValidationException("No puede grabar un usuario sin ningún nivel de acceso.");
         }
      }

      /// <summary>
      /// The CanBeChoosen rules are not repeated here, unlike in Delete. The caller's record takes
      /// the new status only after the save has succeeded.
      /// </summary>
      private void ChangeStatus(GUser valUser, eStatusUsuario valStatus) {
         LibGUserNavigator vNavigator = Find(valUser.UserName);
         vNavigator.StatusAsEnum = (eUserStatus)(int)valStatus;
         Save(vNavigator, eAccionSR.Modificar);
         valUser.StatusAsEnum = valStatus;
      }

      private void ChangePassword(GUser valUser) {
         // A null, empty or blank password is refused before the user is looked up.
         if (LibString.IsNullOrEmpty(valUser.UserPassword, true)) {
            throw new CyretraValidationException("El Password es requerido.");
         }
         Find(valUser.UserName).ChangeUserPassword(valUser.UserName, valUser.UserPassword);
      }

      private void Delete(GUser valUser) {
         // Because the rules run here, the current user, JEFE and the only active supervisor
         // cannot be deleted even when the caller skipped CanBeChoosen.
         CanBeChoosen(new List<GUser>() { valUser }, eAccionSR.Eliminar);
         LibGUserNavigator vNavigator = Find(valUser.UserName);
         vNavigator.DeleteRecord(true);
         // The delete is confirmed by searching again: a user still found means the row was not
         // removed.
         if (vNavigator.SearchByUserName(valUser.UserName, false)) {
            throw new CyretraException("No se pudo eliminar el usuario " + valUser.UserName + ".");
         }
      }

      #endregion

      #region ILibGUserPdn

      /// <summary>
      /// Sends the user its password to its own e-mail, through the program's mail handler.
      /// </summary>
      bool ILibGUserPdn.SendMyKey(string valUserName) {
         // The user is read without security rows but with the password turned back to readable
         // form. An unknown user, or one with no e-mail, gives false and sends nothing.
         GUser vUser = ReadUser(valUserName, false, true);
         if (vUser == null || LibString.IsNullOrEmpty(vUser.EMail, true)) {
            return false;
         }
         SendMailMessage vMessage = new SendMailMessage();
         vMessage.SendTo = vUser.EMail;
         vMessage.Subject = "Recuperación de clave";
         // The user name and password are escaped so that they stay plain text inside the HTML
         // body.
         vMessage.HtmlBody = "<p>Usuario: " + System.Security.SecurityElement.Escape(vUser.UserName) + "</p><p>Password: " + System.Security.SecurityElement.Escape(vUser.UserPassword) + "</p>";
         vMessage.SessionParameters = LibSessionParameters.SessionParameters;
         // Only an answer of exactly true counts as sent.
         return LibMessagesBase.SendMail.Send(null, vMessage) == true;
      }

      bool ILibGUserPdn.UpdateNameLastUsedCompanyForUser(string valUserName, string valCompanyName) {
         return new LibGUserNavigator().UpdateNameLastUsedCompany(valUserName, valCompanyName);
      }

      bool ILibGUserPdn.UpdateLastMFCListForUser(string valUserName, string valLastMFCList) {
         return new LibGUserNavigator().UpdateLastMFCList(valUserName, valLastMFCList);
      }

      bool ILibGUserPdn.UserSeniatExists() {
         return new LibGUserNavigator().SearchByUserName(UserNameSeniat, false);
      }

      /// <summary>
      /// The SENIAT user (login and first password SENIAT) may only look at the records: its
      /// permission template has the security levels of the program (the rows of JEFE, who has
      /// them all) with access to the "Consultar" actions only.
      /// </summary>
      bool ILibGUserPdn.CreateUserSeniat() {
         GUser vUser = new GUser();
         vUser.UserName = UserNameSeniat;
         vUser.FirstAndLastName = UserNameSeniat;
         // Insert accepts this because the password is SENIAT, not JEFE. Its security rule still
         // applies: if JEFE has no rows, or no row with a Consultar action, an active SENIAT is
         // refused.
         vUser.UserPassword = UserNameSeniat;
         vUser.StatusAsEnum = eStatusUsuario.Activo;
         vUser.IsSuperviserAsBool = false;
         vUser.DetailGUserSecurity = SeniatPermissionsTemplate();
         Insert(vUser);
         return true;
      }

      bool ILibGUserPdn.RecreateSeniatUserPermissionsTemplate() {
         // Replaces SENIAT's rows with a fresh copy built from JEFE's current rows. The user row
         // itself is not touched.
         LibDbCommand.ExecuteNonQuery("DELETE FROM " + SecurityTable() + " WHERE UserName = @UserName", UserNameParam(UserNameSeniat), string.Empty, 0);
         WriteSecurity(UserNameSeniat, SeniatPermissionsTemplate());
         return true;
      }

      #endregion

      #region Auxiliares

      private static string UserTable() {
         return new LibGUserNavigator().GetTableName();
      }

      private static string SecurityTable() {
         return new LibGUserSecurityNavigator().GetTableName();
      }

      private static StringBuilder UserNameParam(string valUserName) {
         LibGpParams vParams = new LibGpParams();
         // User names are passed as text of at most 20 characters.
         vParams.AddInString("UserName", valUserName, 20);
         return vParams.Get();
      }

      /// <summary>
      /// EXEC of the procedure with each parameter of the list passed by its name.
      /// </summary>
      private static string ExecScript(string valProcedure, StringBuilder valXmlParamsExpression) {
         // Example: a list holding UserName gives "EXEC GUserGET @UserName = @UserName". Each
         // value is bound by name, so the order of the list does not matter, unlike in
         // LibSettingsDal.ExecuteProcedure.
         List<string> vParams = new List<string>();
         if (valXmlParamsExpression != null && valXmlParamsExpression.Length > 0) {
            foreach (XElement vParam in XElement.Parse(valXmlParamsExpression.ToString()).Descendants("GpParam")) {
               string vName = "@" + (string)vParam.Attribute("Name");
               vParams.Add(vName + " = " + vName);
            }
         }
         return "EXEC " + valProcedure + (vParams.Count > 0 ? " " + string.Join(", ", vParams) : "");
      }

      private GUser ReadUser(string valUserName, bool valUseDetail, bool valDecryptPassword) {
         LibGpParams vParams = new LibGpParams();
         vParams.AddInString("UserName", valUserName, 20);
         XmlDocument vData = LibDbCommand.ExecuteSelect(ExecScript("GUserGET", vParams.Get()), vParams.Get(), string.Empty, 0);
         // Gives null when GUserGET returns no row, and both options are then skipped.
         GUser vResult = vData.ParseToList<GUser>().FirstOrDefault();
         if (vResult != null) {
            if (valDecryptPassword) {
               vResult.UserPassword = LibGUserNavigator.PwdUnKrp(vResult.UserPassword);
            }
            if (valUseDetail) {
               vResult.DetailGUserSecurity = ReadSecurity(vResult.UserName);
            }
         }
         return vResult;
      }

      private static GBindingList<GUserSecurity> ReadSecurity(string valUserName) {
         GBindingList<GUserSecurity> vResult = new GBindingList<GUserSecurity>();
         // Only four columns are read, ordered by module and then by action, so the rows always
         // come back in the same order.
         XmlDocument vData = LibDbCommand.ExecuteSelect("SELECT UserName, ProjectModule, ProjectAction, HasAccess FROM " + SecurityTable() +
            " WHERE UserName = @UserName ORDER BY ProjectModule, ProjectAction", UserNameParam(valUserName), string.Empty, 0);
         foreach (XElement vRow in XDocument.Parse(vData.OuterXml).Descendants(LibParserHelper.RowName)) {
            GUserSecurity vItem = vRow.ParseToItem<GUserSecurity>();
            // HasAccess is stored as S/N text, so it is converted here rather than left to the
            // parser.
            vItem.HasAccessAsBool = LibConvert.SNToBool((string)vRow.Element("HasAccess"));
            vResult.Add(vItem);
         }
         return vResult;
      }

      private static void WriteSecurity(string valUserName, IEnumerable<GUserSecurity> valDetail) {
         // A null list writes nothing and raises no error. Rows with a blank module or action are
         // skipped.
         if (valDetail == null) {
            return;
         }
         LibGUserSecurityNavigator vNavigator = new LibGUserSecurityNavigator();
         foreach (GUserSecurity vItem in valDetail) {
            if (!LibString.IsNullOrEmpty(vItem.ProjectModule, true) && !LibString.IsNullOrEmpty(vItem.ProjectAction, true)) {
               vNavigator.AddSecurityInfo(valUserName, vItem.ProjectModule, vItem.ProjectAction, vItem.HasAccessAsBool);
            }
         }
      }

      private static GBindingList<GUserSecurity> SeniatPermissionsTemplate() {
         // Every row JEFE has becomes a SENIAT row, with access only where the action is
         // Consultar. Example: a module's Consultar and Insertar rows become access true and
         // false.
         GBindingList<GUserSecurity> vResult = ReadSecurity(UserNameJefe);
         foreach (GUserSecurity vItem in vResult) {
            vItem.UserName = UserNameSeniat;
            vItem.HasAccessAsBool = LibString.S1IsEqualToS2(vItem.ProjectAction, "Consultar");
         }
         return vResult;
      }

      private static LibGUserNavigator Find(string valUserName) {
         LibGUserNavigator vResult = new LibGUserNavigator();
         // The navigator returned is the one the search ran on, so a later UpdateRecord or
         // DeleteRecord acts on the user it found.
         if (!vResult.SearchByUserName(valUserName, true)) {
            throw new CyretraAlertException("No existe el usuario " + valUserName + ".");
         }
         return vResult;
      }

      private static void Save(LibGUserNavigator valNavigator, eAccionSR valAction) {
         string vErrorMsg;
         // A failed save becomes a validation error, with the navigator's message or a generic one
         // naming the user.
         if (!valNavigator.UpdateRecord(valAction, out vErrorMsg)) {
            throw new CyretraValidationException(LibString.IsNullOrEmpty(vErrorMsg, true) ? "No se pudo modificar el usuario " + valNavigator.UserName + "." : vErrorMsg);
         }
      }

      private static bool IsCurrentUser(string valUserName) {
         // The login of the thread's CustomIdentity is used when there is one; otherwise
         // LibCurrentUser's name is used.
         CustomIdentity vIdentity = Thread.CurrentPrincipal == null ? null : Thread.CurrentPrincipal.Identity as CustomIdentity;
         string vCurrent = vIdentity != null ? vIdentity.Login : LibCurrentUser.UserName;
         return LibString.S1IsEqualToS2(valUserName, vCurrent);
      }

      #endregion
   }
}
