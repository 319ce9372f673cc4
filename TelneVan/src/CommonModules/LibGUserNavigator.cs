/*
 * Manages user records in the table named by GetTablePrefix() plus "GUser". It holds one user in
 * length-capped properties, moves values between those properties and the base class's current
 * DataRow, and builds the table schema and a stored procedure that reads a user by name. Each
 * instance owns a detail navigator for per-user security levels, and master and detail exchange
 * rows through mDataSetDetailGUserSecurity. Login goes through IsValidUser, which matches name,
 * encrypted password and active status, re-encrypts a plainly stored password on a second try,
 * then copies the user into the static LibCurrentUser with a new session id. Passwords are
 * upper-cased and encrypted by PwdKrp on every write and search, and decrypted by PwdUnKrp on
 * load.
 */
using System.Windows.Forms;
using TelneVan.Base;
using TelneVan.DB;
using System.Data;
using System.Security.Cryptography;
using TelneVan.DefGen;
using TelneVan.Navigator;

namespace TelneVan.CommonModules {
   /// <summary>
   /// One instance holds one user row in its properties and mDataSet; fresh LibGUserNavigator
   /// instances are created for side queries (opening a row for edit, counting supervisors,
   /// re-reading the current user) so this instance's row is left as it is.
   /// </summary>
   public class LibGUserNavigator : LibBaseNavigator {
      //Master
      private string mUserName;
      private string mFirstAndLastName;
      /// <summary>
      /// Holds the password as plain text; it is encrypted with PwdKrp only when written to
      /// mDataRow or placed in SQL, and decrypted back by SetValuesWithDataSet.
      /// </summary>
      private string mUserPassword;
      private string mCargo;
      private string mEMail;
      private eUserStatus mStatus;
      private bool mIsSuperviser;
      private string mNameLastUsedCompany;
      /// <summary>
      /// Capped at 150 characters; the array overload of UpdateLastMFCListForCurrentUser stores the
      /// list joined with tabs.
      /// </summary>
      private string mLastUsedMFCList;
      //Detail
      private LibGUserSecurityNavigator insGUserSecurityNavigator;

      //public
      public DataSet mDataSetDetailGUserSecurity;
      public DataRow mDataRowDetailGUserSecurity;
      public IDbDataAdapter mDataAdapterDetailGUserSecurity;

      public LibGUserNavigator() {
         insGUserSecurityNavigator = new LibGUserSecurityNavigator();
      }

      public override string MessageName() {
         return "Usuario";
      }
      public override string ClassName() {
         return "LibGUserNavigator";
      }

      public override string GetTableName() {
         return GetTablePrefix() + "GUser";
      }

      /// <summary>
      /// Resets the text fields to empty and the supervisor flag to false; status is not touched
      /// here, and SetValuesWithDataSet sets it from the row afterwards.
      /// </summary>
      public override void ClrRecord() {
         UserName = "";
         FirstAndLastName = "";
         Cargo = "";
         EMail = "";
         UserPassword = "";
         IsSuperviser = false;
         NameLastUsedCompany = "";
         LastUsedMFCList = "";
      }

      /// <summary>
      /// Nombre de Usuario
      /// </summary>
      public string UserName {
         get {
            return mUserName;
         }
         set {
            // Keeps only the first 10 characters, matching the VarChar(10) column built in
            // SQLCreateTable; for example "ADMINISTRADOR" (13 characters) is stored as
            // "ADMINISTRA".
            mUserName = LibString.Mid(value, 0, 10);
         }
      }


      public string FirstAndLastName {
         get {
            return mFirstAndLastName;
         }
         set {
            mFirstAndLastName = LibString.Mid(value, 0, 40);
         }
      }

      /// <summary>
      /// Password de acceso a la Aplicación
      /// </summary>
      public string UserPassword {
         get {
            return mUserPassword;
         }
         set {
            // Caps the plain password at 10 characters, while the table column is VarChar(50)
            // because it stores the longer encrypted text produced by PwdKrp.
            mUserPassword=LibString.Mid(value,0,10);
         }
      }

      public string Cargo {
         get {
            return mCargo;
         }
         set {
            mCargo = LibString.Mid(value, 0, 20);
         }
      }

      /// <summary>
      /// E_Mail del Usuario
      /// </summary>
      public string EMail {
         get {
            return mEMail;
         }
         set {
            mEMail = LibString.Mid(value, 0, 80);
         }
      }

      public eUserStatus StatusAsEnum {
         get {
            return mStatus;
         }
         set {
            mStatus = value;
         }
      }
      public string StatusAsStr {
         get {
            // Display text for the status; StatusAsDB below gives the code written to the Char(1)
            // Status column and used in searches.
            return new LibEUserStatus().ToString((int)mStatus);
         }
      }

      public string StatusAsDB {
         get {
            return new LibEUserStatus().ToDBValue((int)mStatus);
         }
      }

      public bool IsSuperviser {
         get {
            return mIsSuperviser;
         }
         set {
            mIsSuperviser = value;
         }
      }

      /// <summary>
      /// El último nombre de sucursal (Empresa) que el usuario utilizó
      /// </summary>
      public string NameLastUsedCompany {
         get {
            return mNameLastUsedCompany;
         }
         set {
            // 50 matches the VarChar(50) column for this field.
            mNameLastUsedCompany = LibString.Mid(value,0,50);
         }
      }

      public string LastUsedMFCList {
         get {
            return mLastUsedMFCList;
         }
         set {
            // 150 matches the VarChar(150) column; this field has no GetFN_ method and its column
            // name appears as a literal where used.
            mLastUsedMFCList = LibString.Mid(value, 0, 150);
         }
      }
      // Detail

      public DataSet DataSetDetailGUserSecurity {
         get {
            return mDataSetDetailGUserSecurity;
         }
      }

      /// <summary>
      /// Column names shared by the SQL builders, grid and search formats and the DataRow indexing
      /// below, so renaming a column means changing only its getter here.
      /// </summary>
      public string GetFN_UserName() { return "UserName"; }
      public string GetFN_FirstAndLastName() { return "FirstAndLastName"; }
      public string GetFN_UserPassword() { return "UserPassword"; }
      public string GetFN_Cargo() { return "Cargo"; }
      public string GetFN_EMail() { return "EMail"; }
      public string GetFN_Status() { return "Status"; }
      public string GetFN_IsSuperviser() { return "IsSuperviser"; }
      public string GetFN_NameLastUsedCompany() { return "NameLastUsedCompany"; }

      /// <summary>
      /// Guards the list actions and shows a warning for each refusal: reactivating an active user,
      /// deactivating or deleting the logged-in user, deleting "JEFE", or removing the last active
      /// supervisor. Actions other than Activar, Desactivar and Eliminar return true, and
      /// valShowMessage is not consulted, so warnings appear whenever a check fails.
      /// </summary>
      public override bool CanBeChoosen(eAccionSR valAction, bool valShowMessage) {
         bool toReturn = true;
         switch (valAction) {
            case eAccionSR.Activar:
               if (StatusAsEnum == eUserStatus.UsrActivo) {
                  LibMsg.Warning("No puede Activar un usuario que ya se encuentre activo.");
                  toReturn = false;
               }
               break;
            case eAccionSR.Desactivar:
               if (UserName == LibCurrentUser.UserName) {
                  LibMsg.Warning("No puede desactivar al usuario actual.");
                  toReturn = false;
               } else {
                  if (StatusAsEnum == eUserStatus.UsrInactivo) {
                     LibMsg.Warning("No puede Desactivar un usuario que ya se encuentre inactivo.");
                     toReturn = false;
                  } else {
                     // Runs last among the Desactivar checks because it is the only one that
                     // queries the database.
                     if (IsUniqueActiveSuperviser()) {
                        LibMsg.Warning("No puede desactivar al único usuario supervisor activo del sistema.");
                        toReturn = false;
                     }
                  }
               }
               break;
            case eAccionSR.Eliminar:
               if (UserName == LibCurrentUser.UserName) {
                  LibMsg.Warning("No puede eliminar al usuario actual.");
                  toReturn = false;
               } else {
                  // The built-in supervisor name cannot be deleted, but through the Desactivar
                  // branch it can still be deactivated unless it is the current user or the only
                  // active supervisor.
                  if (UserName == "JEFE") {
                     LibMsg.Warning("El usuario 'JEFE' no puede ser eliminado, sólo puede ser desactivado.");
                     toReturn = false;
                  } else {
                     if (IsUniqueActiveSuperviser()) {
                        LibMsg.Warning("No puede eliminar al único usuario supervisor activo del sistema.");
                        toReturn = false;
                     }
                  }
               }
               break;
         }
      return toReturn;
      }

      /// <summary>
      /// Si devuelve False es que han habido problemas y la insercion no se hará tambien.
      /// Para que devuelva False, debe ponerse el mouse sobre la clase Base.
      /// Luego de completar el metodo, debe compilarse nuevamente el proyecto LibContaGtw.
      /// Si no se hace esto ultimo, se producirá un error de compilación.
      /// </summary>
      public override bool ExecuteProcessBeforeInsert() {
         // Returning false would cancel the insert; users need no work before insertion, so it
         // always allows it.
         return true;
      }

      /// <summary>
      /// El valor de retorno de este método se utiliza en el código generado por el Generador de Código
      /// </summary>
      public override bool CanBeInserted() {
         // Rejects a blank login or password and the reserved "JEFE" name or password. The blank
         // check compares with an exact empty string, while the "JEFE" checks go through
         // LibString.S1IsEqualToS2.
         bool toReturn = false;
         if (UserName == "" || UserPassword == "") {
            LibMsg.Warning("No puede insertarse el registro porque o el Nombre(login) o el Password están en blanco.");
         } else if (LibString.S1IsEqualToS2(UserName, "JEFE")) {
            LibMsg.Warning("No puede insertarse el registro porque el nombre de usuario 'JEFE' está reservado por el sistema.");
         } else if (LibString.S1IsEqualToS2(UserPassword, "JEFE")) {
            LibMsg.Warning("No puede insertarse el registro porque el password de usuario 'JEFE' está reservado por el sistema.");
         } else {
            toReturn = true;
         }
         return toReturn;
      }
      /// <summary>
      /// Builds the search form filters: login (10 characters), full name (40 characters) and a
      /// status list built with EnumItemsArray(true), unlike the grid format, which passes false.
      /// </summary>
      public override void GL_CreateControls(LibFrmSearch refForm) {
         LibSearch.AddControlLabel(refForm, "Nombre (Login)", true, 20, 20);
         LibSearch.AddControlAlfanumeric(refForm, GetFN_UserName(), 10, 120, 20, 120, 20);
         LibSearch.AddControlLabel(refForm, "Nombre y Apellido", true, 20, 50);
         LibSearch.AddControlString(refForm, GetFN_FirstAndLastName(), 40, 120, 50, 180, 16);
         LibSearch.AddControlLabel(refForm, "Status", true, 20, 80);
         LibEUserStatus eUserStatus = new LibEUserStatus();
         LibSearch.AddControlEnum(refForm, GetFN_Status(), eUserStatus.EnumItemsArray(true), 120, 80, 180, 20);
      }

      /// <summary>
      /// Opens the input form on a fresh navigator positioned at the chosen row of the list query,
      /// with its security rows loaded. For InsertarCopia the form gets null as the value
      /// navigator, and the loaded navigator is passed only to InitCollectionWithDetailNavigator,
      /// so only the copied user's security detail carries over. If the row cannot be found again
      /// nothing opens.
      /// </summary>
      public override void GL_DoActionOnSelectedRecord(LibFrmSearch refForm, eAccionSR valAction, string valSqlSearchForInput, int valCurrentRowPosition) {
         LibFrmGUserInput frmGUserInput = new LibFrmGUserInput();
         LibGUserNavigator GUserNavigator = new LibGUserNavigator();
         if (GUserNavigator.SearchBetweenRecordsForListEdit(valSqlSearchForInput, valCurrentRowPosition)) {
            GUserNavigator.SearchAndSetDetailValuesWithDataSet();
            frmGUserInput.MdiParent = TelneVan.DefGen.LibDefGen.MainForm;
            frmGUserInput.StartPosition = FormStartPosition.CenterScreen;
            if (valAction == eAccionSR.InsertarCopia) {
               if (frmGUserInput.InitLookAndFeelAndSetValues(valAction, null, refForm)) {
                  frmGUserInput.InitCollectionWithDetailNavigator(GUserNavigator);
                  frmGUserInput.Show();
               }
            } else if (frmGUserInput.InitLookAndFeelAndSetValues(valAction, GUserNavigator, refForm)) {
               frmGUserInput.Show();
            }
         }
      }

      /// <summary>
      /// Columns selected for the search grid, each qualified with the table name; password,
      /// e-mail, supervisor flag and MFC list are not selected.
      /// </summary>
      public override string GL_FieldsForList() {
         string toReturn;
         toReturn = GetTableName() + "." + GetFN_UserName() + ", " +
                     GetTableName() + "." + GetFN_FirstAndLastName() + ", " +
                     GetTableName() + "." + GetFN_Cargo() + ", " +
                     GetTableName() + "." + GetFN_Status() + ", " +
                     GetTableName() + "." + GetFN_NameLastUsedCompany();
         return toReturn;
      }

      /// <summary>
      /// Grid format for login, name, cargo and status; NameLastUsedCompany is selected by
      /// GL_FieldsForList but gets no format entry here.
      /// </summary>
      public override void GL_GridFieldsFormat(ref LibCollFieldFormatForGrid refFieldFormat) {
         refFieldFormat.Add(GetFN_UserName(), "Nombre (Login)", 10);
         refFieldFormat.Add(GetFN_FirstAndLastName(), "Nombre y Apellido", 20);
         refFieldFormat.Add(GetFN_Cargo(), "Cargo", 20);
         LibEUserStatus eUserStatus = new LibEUserStatus();
         refFieldFormat.AddEnum(GetFN_Status(), "Status", 10, eUserStatus.EnumItemsArray(false));
      }

      /// <summary>
      /// UserName alone is the key, and SetDataSetWithValues writes it only on Insertar, so editing
      /// an existing user cannot change its login.
      /// </summary>
      public override string PrimaryKeyFields() {
         return GetFN_UserName();
      }

      /// <summary>
      /// Compares each property with the loaded row in a fixed order, stopping at the first
      /// difference, then falls back to the detail changes. The password is compared in encrypted
      /// form because the row holds PwdKrp output; since PwdKrp upper-cases first, changing "abc"
      /// to "ABC" counts as no change.
      /// </summary>
      public override bool RecordWasModifiedByCurrentUser() {
         bool toReturn = false;
         if (FieldIsNullOrDifferentTo(GetFN_UserName(), UserName)) {
            toReturn = true;
         } else {
            if (FieldIsNullOrDifferentTo(GetFN_FirstAndLastName(), FirstAndLastName)) {
               toReturn = true;
            } else {
               if (FieldIsNullOrDifferentTo(GetFN_UserPassword(), PwdKrp(UserPassword))) {
                  toReturn = true;
               } else {
                  if (FieldIsNullOrDifferentTo(GetFN_Cargo(), Cargo)) {
                     toReturn = true;
                  } else {
                     if (FieldIsNullOrDifferentTo(GetFN_EMail(), EMail)) {
                        toReturn = true;
                     } else {
                        if (FieldIsNullOrDifferentTo(GetFN_Status(), StatusAsDB)) {
                           toReturn = true;
                        } else {
                           if (FieldIsNullOrDifferentTo(GetFN_IsSuperviser(), IsSuperviser)) {
                              toReturn = true;
                           } else {
                              if (FieldIsNullOrDifferentTo(GetFN_NameLastUsedCompany(), NameLastUsedCompany)) {
                                 toReturn = true;
                              } else {
                                 if (FieldIsNullOrDifferentTo("LastUsedMFCList",LastUsedMFCList)) {
                                    toReturn = true;
                                 } else {
                                    // Reached only when no master field differs; any pending
                                    // added, changed or deleted security row marks the record as
                                    // modified.
                                    if (DetailWasModifiedByCurrentUser()) {
                                       toReturn = true;
                                    }
                                 }
                              }
                           }
                        }
                     }
                  }
               }
            }
         }
         return toReturn;
      }
      /// <summary>
      /// Copies the properties into mDataRow, skipping any column the table lacks. The password is
      /// written encrypted, status as its DB code, and the supervisor flag as the single character
      /// from BoolToSN, the same form as the 'S' that CreateOrReactivateDefaultUserIfNeccesary
      /// writes.
      /// </summary>
      public override void SetDataSetWithValues(eAccionSR valAction) {
         // The key is written only on insert, which keeps updates from changing a user's login.
         if (valAction == eAccionSR.Insertar && ColumnInTable(GetFN_UserName())) {
            mDataRow[GetFN_UserName()] = UserName;
         }
         if (ColumnInTable(GetFN_FirstAndLastName())) {
            mDataRow[GetFN_FirstAndLastName()] = FirstAndLastName;
         }
         if (ColumnInTable(GetFN_UserPassword())) {
            mDataRow[GetFN_UserPassword()] = PwdKrp(UserPassword);
         }
         if (ColumnInTable(GetFN_Cargo())) {
            mDataRow[GetFN_Cargo()] = Cargo;
         }
         if (ColumnInTable(GetFN_EMail())) {
            mDataRow[GetFN_EMail()] = EMail;
         }
         if (ColumnInTable(GetFN_Status())) {
            mDataRow[GetFN_Status()] = StatusAsDB;
         }
         if (ColumnInTable(GetFN_IsSuperviser())) {
            mDataRow[GetFN_IsSuperviser()] = LibConvert.BoolToSN(IsSuperviser);
         }
         if (ColumnInTable(GetFN_NameLastUsedCompany())) {
            mDataRow[GetFN_NameLastUsedCompany()] = NameLastUsedCompany;
         }
         if (ColumnInTable("LastUsedMFCList")) {
            mDataRow["LastUsedMFCList"] = LastUsedMFCList;
         }
      }

      /// <summary>
      /// Loads mDataRow into the properties after ClrRecord, so a column missing from the table
      /// leaves its cleared default; every setter re-applies its length cap. Nothing happens when
      /// no row is current.
      /// </summary>
      public override void SetValuesWithDataSet() {
         if (mDataRow != null) {
            ClrRecord();
            if (ColumnInTable(GetFN_UserName()) && mDataRow[GetFN_UserName()] != null) {
               UserName = mDataRow[GetFN_UserName()].ToString();
            }
            if (ColumnInTable(GetFN_FirstAndLastName()) && mDataRow[GetFN_FirstAndLastName()] != null) {
               FirstAndLastName = mDataRow[GetFN_FirstAndLastName()].ToString();
            }
            if (ColumnInTable(GetFN_UserPassword()) && mDataRow[GetFN_UserPassword()] != null) {
               // PwdUnKrp returns its input unchanged when the stored text cannot be decrypted, so
               // a row still holding a plain password loads as that text.
               UserPassword = PwdUnKrp(mDataRow[GetFN_UserPassword()].ToString());
            }
            if (ColumnInTable(GetFN_Cargo()) && mDataRow[GetFN_Cargo()] != null) {
               Cargo = mDataRow[GetFN_Cargo()].ToString();
            }
            if (ColumnInTable(GetFN_EMail()) && mDataRow[GetFN_EMail()] != null) {
               EMail = mDataRow[GetFN_EMail()].ToString();
            }
            if (ColumnInTable(GetFN_Status()) && mDataRow[GetFN_Status()] != null) {
               StatusAsEnum = (eUserStatus)(new LibEUserStatus().ToInt(mDataRow[GetFN_Status()].ToString(),true));
            }
            if (ColumnInTable(GetFN_IsSuperviser()) && mDataRow[GetFN_IsSuperviser()] != null) {
               IsSuperviser = LibConvert.SNToBool(mDataRow[GetFN_IsSuperviser()].ToString());
            }
            if (ColumnInTable(GetFN_NameLastUsedCompany()) && mDataRow[GetFN_NameLastUsedCompany()] != null) {
               NameLastUsedCompany = mDataRow[GetFN_NameLastUsedCompany()].ToString();
            }
            if (ColumnInTable("LastUsedMFCList") && !LibConvert.IsNull(mDataRow["LastUsedMFCList"])) {
               LastUsedMFCList = mDataRow["LastUsedMFCList"].ToString();
            }
         }
      }

      /// <summary>
      /// Builds CREATE TABLE with NOT NULL constraints on login, password, status and supervisor
      /// flag, each named "nn" plus the table name plus a suffix, and ends with the base class's
      /// timestamp column. Lengths match the property caps except UserPassword, which is 50 to hold
      /// encrypted text.
      /// </summary>
      public override string SQLCreateTable() {
         string strSql = "";
         strSql = LibDb.Sql.CreateTable(GetTableName()) + " ( ";
         strSql = strSql + GetFN_UserName() + LibDb.Sql.VarCharTypeForDb(10) + " CONSTRAINT nn" + GetTableName() + "NombreDelU NOT NULL, ";
         strSql = strSql + GetFN_FirstAndLastName() + LibDb.Sql.VarCharTypeForDb(40) + ", ";
         strSql = strSql + GetFN_UserPassword() + LibDb.Sql.VarCharTypeForDb(50) + " CONSTRAINT nn" + GetTableName() + "UserPassword NOT NULL, ";
         strSql = strSql + GetFN_Cargo() + LibDb.Sql.VarCharTypeForDb(20) + ", ";
         strSql = strSql + GetFN_EMail() + LibDb.Sql.VarCharTypeForDb(80) + ", ";
         strSql = strSql + GetFN_Status() + LibDb.Sql.CharTypeForDb(1) + " CONSTRAINT nn" + GetTableName() + "Status NOT NULL, ";
         strSql = strSql + GetFN_IsSuperviser() + LibDb.Sql.CharTypeForDb(1) + " CONSTRAINT nn" + GetTableName() + "EsSupervis NOT NULL, ";
         strSql = strSql + GetFN_NameLastUsedCompany() + LibDb.Sql.VarCharTypeForDb(50) + ", ";
         strSql = strSql + "LastUsedMFCList" + LibDb.Sql.VarCharTypeForDb(150) + ", ";
         strSql = strSql + GetFN_TimeStamp() + LibDb.Sql.TimeStampTypeForDb() + ")";
         return strSql;
      }

      /// <summary>
      /// Builds an equality clause on UserName and hands it to the base search; IsValidUserName
      /// passes false for valSetValues when it only needs to know whether the name exists.
      /// </summary>
      public bool SearchByUserName(string valUserName, bool valSetValues) {
         string strSql = LibDb.Sql.SqlValueWithAnd("", GetFN_UserName(), valUserName);
         return SearchBySqlWhereClause(strSql, valSetValues);
      }

      /// <summary>
      /// Runs both validators without short-circuiting so the message collects every problem; for
      /// example, a blank name and a blank password on insert give two messages joined by
      /// BuildValidationMessage, and the result is false.
      /// </summary>
      public override bool ValidateAll(eAccionSR valAction, out string outErrorMessage) {
         string strErrorMessage = "";
         bool toReturn = IsValidUserName(valAction, UserName, ref strErrorMessage);
         if (!IsValidUserPassword(valAction, UserPassword, ref strErrorMessage)) {
            toReturn = false;
         }
         outErrorMessage = strErrorMessage;
         return toReturn;
      }

      /// <summary>
      /// Dada una acción valAction y un nombre de usuario valUserName determina si
      /// el Nombre de Usuario es válido o no. Devuelve false si no es válido.
      /// Parámetro refErrorMessage Chequeo de mensajes de errores.
      /// </summary>
      public bool IsValidUserName(eAccionSR valAction, string valUserName, ref string refErrorMessage) {
         bool toReturn = true;
         // Consultar and Eliminar need no field checks.
         if (valAction == eAccionSR.Consultar || valAction == eAccionSR.Eliminar) {
            return true;
         }
         // Only the local copy is trimmed; the UserName property keeps its spaces.
         valUserName = LibString.Trim(valUserName);
         if (LibString.Len(valUserName) == 0) {
            refErrorMessage = BuildValidationMessage(refErrorMessage, MsgRequiredField("Nombre del Usuario"));
            toReturn = false;
         } else if (valAction == eAccionSR.Insertar || valAction == eAccionSR.InsertarCopia) {
            // Duplicate names are checked only on the two insert actions, since an edit never
            // writes a new key.
            if (SearchByUserName(valUserName, false)) {
               refErrorMessage = BuildValidationMessage(refErrorMessage, MsgFieldValueAlreadyExist("Nombre del Usuario"));
               toReturn = false;
            }
         }
         return toReturn;
      }

      /// <summary>
      /// Dada una acción valAction un password valUserPassword determina si
      /// el Password es válido o no. Devuelve false si no es válido.
      /// Parámetro refErrorMessage Chequeo de mensajes de errores.
      /// </summary>
      public bool IsValidUserPassword(eAccionSR valAction, string valUserPassword, ref string refErrorMessage) {
         bool toReturn = true;
         if (valAction == eAccionSR.Consultar || valAction == eAccionSR.Eliminar) {
            return true;
         }
         // A password of only spaces counts as blank.
         valUserPassword = LibString.Trim(valUserPassword);
         if (LibString.Len(valUserPassword) == 0) {
            refErrorMessage = BuildValidationMessage(refErrorMessage, MsgRequiredField("Password"));
            toReturn = false;
         }
         return toReturn;
      }

      /// <summary>
      /// Import path: clears the record, loads it from a row supplied by the caller through the
      /// base SetValuesWithDataRow, then inserts through InsertRecord, returning its result and
      /// message.
      /// </summary>
      public override bool InsertFromExternalDataRow(DataRow valRow, out string outErrorMsg) {
         ClrRecord();
         SetValuesWithDataRow(valRow);
         return InsertRecord(out outErrorMsg);
      }

      /// Creates the table in the database and create the related table and index.
      /// returns true if the process success.
      public override bool CreateTable(bool valShowMessage) {
         // After the base table is created, creates the security detail table, grants "JEFE"
         // access to every level in LibCurrentUser.GUserSecurityLevels and creates GUserGET if
         // absent. The result is false if the detail table fails. LibCurrentUser.UserName becomes
         // "JEFE" whenever the master table was created, even when the detail step failed.
         bool toReturn = base.CreateTable(valShowMessage);
         if (toReturn) {
            toReturn = false;
            if (insGUserSecurityNavigator.CreateTable(valShowMessage)) {
               InsertSecurityLevelsForUser("JEFE", true);
               if (!LibDb.Db.StoredProcedureExists("GUserGET")) {
                  LibDb.Db.Execute(SQLCreateProcedureGUserGET());
               }
               toReturn = true;
            }
            LibCurrentUser.UserName = "JEFE";
         }
         return toReturn;
      }

      /// Drop the table in he database and drop related table and index
      public override void DropTable() {
         // Drops in reverse order of creation: the detail table, then the procedure, then the
         // master table through the base class.
         LibGUserSecurityNavigator GUserSecurityNavigator = new LibGUserSecurityNavigator();
         GUserSecurityNavigator.DropTable();
         GUserSecurityNavigator = null;
         if (LibDb.Db.StoredProcedureExists("GUserGET")) {
            LibDb.Db.Execute("DROP PROCEDURE GUserGET");
         }
         base.DropTable();
      }

      /// Drops the stored procedure of the users (GUserGET), which a restructuring makes again.
      public void DropViewsAndSps() {
         if (LibDb.Db.StoredProcedureExists("GUserGET")) {
            LibDb.Db.Execute("DROP PROCEDURE GUserGET");
         }
      }

      /// Makes the stored procedure of the users (GUserGET) when the table is there and it is not.
      public void CreateViewsAndSps() {
         // The table check comes first because the procedure selects from that table.
         if (LibDb.Db.TableExists(GetTableName()) && !LibDb.Db.StoredProcedureExists("GUserGET")) {
            LibDb.Db.Execute(SQLCreateProcedureGUserGET());
         }
      }

      /// <summary>
      /// The user of a name as the WPF screens read it (GUserGET); the password comes as stored.
      /// </summary>
      private string SQLCreateProcedureGUserGET() {
         // Builds the procedure under the fixed name GUserGET, not prefixed like the table, which
         // is why every existence check in this class looks for that literal name.
         return "CREATE PROCEDURE GUserGET @UserName varchar(20) AS BEGIN " +
                "SELECT UserName, FirstAndLastName, UserPassword, Cargo, EMail, Status, IsSuperviser, NameLastUsedCompany, LastUsedMFCList" +
                " FROM " + GetTableName() + " WHERE UserName = @UserName END";
      }

      /// para ver si se modifico o inserto informacion en detalle Usuario Seguridad
      private bool DetailWasModifiedByCurrentUser() {
         // DataSet.GetChanges returns null when no row was added, changed or deleted, so any
         // non-null result means the security detail was edited.
         DataSet dataSetChanges;
         bool toReturn = false;
         dataSetChanges = insGUserSecurityNavigator.mDataSet.GetChanges();
         if (dataSetChanges != null) {
            toReturn = true;
         }
         return toReturn;
      }


      /// <summary>
      /// Returns the same UserName equality clause that SearchByUserName builds, as text.
      /// </summary>
      private string SQLSearchByUserName(string valUserName) {
         string strSql = "";
         strSql = LibDb.Sql.SqlValueWithAnd(strSql, GetFN_UserName(), valUserName);
         return strSql;
      }

      /// <summary>
      /// Builds a WHERE clause from the non-key fields, each added through SqlValueWithAnd with
      /// false as the last argument. The password is added only when non-empty, and then in
      /// encrypted form to match the stored column. IsUniqueActiveSuperviser uses this with only
      /// the supervisor flag and status set.
      /// </summary>
      private string SqlSearch() {
         string strSql = "";
         strSql = LibDb.Sql.SqlValueWithAnd(strSql, GetFN_UserName(), UserName, false);
         strSql = LibDb.Sql.SqlValueWithAnd(strSql, GetFN_FirstAndLastName(), FirstAndLastName, false);
		 if(LibString.Len(UserPassword) > 0){
			 strSql = LibDb.Sql.SqlValueWithAnd(strSql, GetFN_UserPassword(), PwdKrp(UserPassword), false);
		 }
         strSql = LibDb.Sql.SqlValueWithAnd(strSql, GetFN_Cargo(), Cargo, false);
         strSql = LibDb.Sql.SqlValueWithAnd(strSql, GetFN_EMail(), EMail, false);
         strSql = LibDb.Sql.SqlValueWithAnd(strSql, GetFN_Status(), StatusAsDB, false);
         strSql = LibDb.Sql.SqlValueWithAnd(strSql, GetFN_IsSuperviser(), LibConvert.BoolToSN(IsSuperviser), false);
         strSql = LibDb.Sql.SqlValueWithAnd(strSql, GetFN_NameLastUsedCompany(), NameLastUsedCompany, false);
         return strSql;
      }

      /// <summary>
      /// Fills mDataSet with the SqlSearch result and, when at least one row matches, loads the
      /// master values, passing valUseDetail on to SetValuesWithDataSetForMaster.
      /// </summary>
      public bool SearchBySqlSearch(bool valUseDetail) {
         bool toReturn = false;
         InitAndFillDataSet(eAccionSR.Buscar, SqlSearch());
         if (mDataSet.Tables[0].Rows.Count != 0) {
            SetValuesWithDataSetForMaster(valUseDetail);
            toReturn = true;
         }
         return toReturn;
      }

      /// Busca la información del detalle relacionado con respecto a la
      /// llave primaria del Master.
      /// </summary>      
      public override void SearchAndSetDetailValuesWithDataSet() {
         // Cleared first so a user with no security rows leaves null instead of the previous
         // user's rows.
         mDataSetDetailGUserSecurity = null;
         if (insGUserSecurityNavigator.SearchByUserName(eAccionSR.Buscar, UserName)) {
            mDataSetDetailGUserSecurity = insGUserSecurityNavigator.mDataSet;
         }
      }

      /// Recibe en el el DataSet del detalle, la información para
      /// transferirla a los controles correspondientes del Detalle.
      /// </summary>      
      public override void SetDetailWithValues() {
         // UpdateDetail saves from the detail navigator's own mDataSet, so rows edited in the form
         // reach the database only after this hand-off.
         insGUserSecurityNavigator.mDataSet = mDataSetDetailGUserSecurity;
      }

      /// <summary>
      /// ValidateDetail
      /// El objetivo de este método es hacer validaciones del Grid.
      /// Ejemplo 1: que no quede ninguna fila sin contenido (vacía).
      /// Ejemplo 2: Sumarizar una columna.
      /// Todo listo por si hay que borrar filas del grid.
      /// Este uso está en r410 para que no se pueda Grabar el Usuario si no cumple con el detalle.
      /// </summary>
      /// <param name="valAction"></param>
      /// <returns>Devuelve true si todo salió Ok y false si hay algún problema en la Validación del Detalle.</returns>
      public override bool ValidateDetail(eAccionSR valAction) {
         // Requires at least one security row. An active user must also have access to at least
         // one level, while an inactive user passes with any rows. Each failing case shows its own
         // warning and returns false.
         bool toReturn = false;
         if (insGUserSecurityNavigator.mDataSet.Tables[0].Rows.Count > 0) {
            if (StatusAsEnum == eUserStatus.UsrActivo) {
               if (!insGUserSecurityNavigator.HasAccessAtLeastToOneSecurityLevel()) {
                  LibMsg.Warning("No puede grabar un usuario sin ningún nivel de acceso.");
               } else {
                  toReturn = true;
               }
            } else {
               toReturn = true;
            }
         } else {
            LibMsg.Warning("No hay filas. No puede grabar un usuario sin información de seguridad.");
         }
         return toReturn;
      }

      public override bool UpdateDetail() {
         bool toReturn = insGUserSecurityNavigator.UpdateDetail();
         return toReturn;
      }

      /// <summary>
      /// Inserts the default supervisor "JEFE" on a fresh insert DataSet: active, supervisor, with
      /// "JEFE" as name and password. A failure shows a validation error on the main form instead
      /// of throwing. Security rows are not added here; CreateOrReactivateDefaultUserIfNeccesary
      /// follows this call with InsertSecurityLevelsForUser.
      /// </summary>
      public override void InsertDefaultRecords() {
         InitAndFillDataSet(eAccionSR.Insertar, "");
         ClrRecord();
         UserName = "JEFE";
         FirstAndLastName = "JEFE";
         UserPassword = "JEFE";
         Cargo = "";
         IsSuperviser = true;
         StatusAsEnum = eUserStatus.UsrActivo;
         string strErrorMsg;
         if (!InsertRecord(out strErrorMsg)) {
            TelneVan.Base.LibMsg.ValidationError(TelneVan.DefGen.LibDefGen.MainForm, strErrorMsg, MessageName());
         }
      }

      /// <summary>
      ///  Se agregan los niveles de seguridad tomandolos de la variable LibCurrentUser.GUserSecurityLevels para el usuario en cuestion.
      ///  El atributo valIsSuperviser es para saber si se están agregando los niveles de seguridad para JEFE, que todos deben tener acceso.
      /// </summary>
      /// <param name="valUserName"></param>
      /// <param name="valIsSuperviser"></param>
      public void InsertSecurityLevelsForUser(string valUserName, bool valIsSuperviser) {
         // Adds one detail row per entry in LibCurrentUser.GUserSecurityLevels. With
         // valIsSuperviser true, every row grants access; otherwise each row copies the entry's
         // HasAccess. For example, 12 levels give 12 rows either way, and only the access flags
         // differ.
         for (int m = 0; m < LibCurrentUser.GUserSecurityLevels.Count;m++) {
            LibItemGUserSecurityLevels securityLevel = LibCurrentUser.GUserSecurityLevels[m];
            if (valIsSuperviser) {
               insGUserSecurityNavigator.AddSecurityInfo(valUserName, securityLevel.ProjectModule, securityLevel.ProjectAction, true);
            } else {
               insGUserSecurityNavigator.AddSecurityInfo(valUserName, securityLevel.ProjectModule, securityLevel.ProjectAction, securityLevel.HasAccess);
            }
         }
      }

      /// <summary>
      /// Este methodo solo se utiliza en la FrmChooseAUser, el cual chequea que hay una fila6
      /// para el usuario ingresado y si no chequea el DB_PassKey 'n' y si el Status sea 'A'.
      /// </summary>
      private string SqlSearchForChooseUser(string valUserName, string valUserPassword) {
         // Matches name, encrypted password and active status in one query; because PwdKrp
         // upper-cases first, the typed password matches regardless of letter case when the stored
         // value was written by PwdKrp.
         string strSql;
         strSql = "SELECT * FROM " + GetTableName()
         + " WHERE " + GetFN_UserName() + " = " + LibDb.Sql.ToSqlValue(valUserName)
         + " AND " + GetFN_UserPassword() + " = " + LibDb.Sql.ToSqlValue(PwdKrp(valUserPassword))
         + " AND " + GetFN_Status() + " = " + LibDb.Sql.EnumToSqlValue((int)eUserStatus.UsrActivo);
         return strSql;
      }

      private bool SearchForChooseUser(string valUserName, string valUserPassword) {
         bool toReturn = false;
         InitAndFillDataSetWithSqlSearch(SqlSearchForChooseUser(valUserName, valUserPassword));
         // Exactly one row is a valid login; more than one row warns the programmer about
         // duplicate names and still returns false, and zero rows return false silently.
         if (mDataSet.Tables[0].Rows.Count == 1) {
            toReturn = true;
         } else {
            if (mDataSet.Tables[0].Rows.Count > 0) {
               LibMsg.Programmer("Hay más de un usuario en la tabla con el mismo Nombre de Usuario.\n Haga las verificaciones correspondientes.");
            }
         }
         return toReturn;
      }

      /// <summary>
      /// Este método se utiliza en la FrmChooseAUser, el cual lo que hace es buscar al usuario, para
      /// ver si lo que el usuario ha ingresado en el Nombre de Usuario y en el Password existe.
      /// </summary>
      public bool IsValidUser(string valUserName, string valUserPassword) {
         // Returns false at once only when both name and password are empty; if just one is empty
         // the query still runs. If the encrypted match fails, it looks for an active row holding
         // the typed password as plain text, encrypts that row in place and searches again, so the
         // stored value is converted on that user's first login. On success the row is loaded with
         // its detail and made the current user.
         bool toReturn = false;
         if (LibString.Len(valUserName) == 0 && LibString.Len(valUserPassword) == 0) {
            return false;
         } else {
            // Se implemento este esquema con el propósito de soportar el cambio de password
            // a todos aquellos usuarios que están en la empresa y aún no hacen update a
            // Solution Management
            bool blnIsValidUser = SearchForChooseUser(valUserName, valUserPassword);
            if (!blnIsValidUser) {
               blnIsValidUser = SearchUserWithNonEncryptedPwdIfFoundEncryptIt(valUserName, valUserPassword);
               if (blnIsValidUser) {
                  // se re-busca
                  blnIsValidUser = SearchForChooseUser(valUserName, valUserPassword);
               }
            }
            if (blnIsValidUser) {
               // Loads the row that SearchForChooseUser left in mDataSet, including detail, which
               // ChooseCurrentUser then copies into the session.
               SetValuesWithDataSetForMaster(true);
               ChooseCurrentUser();
               toReturn = true;
            }
         }
         return toReturn;
      }

      /// <summary>
      /// Publishes the loaded user to the static LibCurrentUser and to LibARReport. It copies the
      /// master fields, sets HasAccess on each level in LibCurrentUser.GUserSecurityLevels from the
      /// detail navigator, and starts a new session id. The record and its detail must be loaded
      /// first; the password copied is the decrypted one held in UserPassword.
      /// </summary>
      public void ChooseCurrentUser() {
         LibCurrentUser.UserName = UserName;
         LibCurrentUser.UserPassword = UserPassword;
         LibCurrentUser.FirstAndLastName = FirstAndLastName;
         LibCurrentUser.Cargo = Cargo;
         LibCurrentUser.EMail = EMail;
         LibCurrentUser.IsSuperviser = IsSuperviser;
         LibCurrentUser.NameLastUsedCompany = NameLastUsedCompany;
         LibCurrentUser.LastUsedMFCList = LastUsedMFCList;
         insGUserSecurityNavigator.SetHasAccessPropertyInCollection(LibCurrentUser.GUserSecurityLevels, false);
         // The id is stored in LibCurrentUser before the line below reads it back for the report
         // module, so this order must stay.
         LibCurrentUser.SetSesionId(GenerateSesionId());
         TelneVan.Base.LibARReport.CurrentUserName = UserName;
         TelneVan.Base.LibARReport.CurrentUserSesionId = LibCurrentUser.SesionId;
      }

      /// <summary>
      /// Only an active supervisor can be the last one, so for any other user it returns false
      /// without a query. Otherwise a fresh navigator searches for active supervisors and returns
      /// true when exactly one row matches; for example, with two active supervisors RowCount is 2
      /// and the result is false.
      /// </summary>
      public bool IsUniqueActiveSuperviser() {
         bool toReturn = false;
         LibGUserNavigator GUserNavigator = new LibGUserNavigator();
         if (IsSuperviser && StatusAsEnum == eUserStatus.UsrActivo) {
            GUserNavigator.IsSuperviser = true;
            GUserNavigator.StatusAsEnum = eUserStatus.UsrActivo;
            if (GUserNavigator.SearchBySqlSearch(false) && GUserNavigator.RowCount() == 1) {
               toReturn = true;
            }
         }
         return toReturn;
      }

      /// <summary>
      /// Prepares an empty detail DataSet for a new user; after the last line both this field and
      /// the detail navigator refer to the same DataSet object, so rows added through the form are
      /// the ones UpdateDetail saves.
      /// </summary>
      public void InitDetailDataSetForInsert() {
         insGUserSecurityNavigator.InitAndFillDataSet(eAccionSR.Insertar, "");
         mDataSetDetailGUserSecurity = new DataSet();
         mDataSetDetailGUserSecurity = insGUserSecurityNavigator.mDataSet;
      }

      /// <summary>
      /// A temporary navigator works on the same DataSet object as insGUserSecurityNavigator, since
      /// DataSet is a reference type, writing rows for the current UserName from the given levels;
      /// the result is exposed through mDataSetDetailGUserSecurity.
      /// </summary>
      public void FillDetailNavigatorWithSecurityLevels(LibCollGUserSecurityLevels vSecurityLevels) {
         LibGUserSecurityNavigator GUserSecurityNavigator = new LibGUserSecurityNavigator();
         GUserSecurityNavigator.mDataSet = insGUserSecurityNavigator.mDataSet;
         GUserSecurityNavigator.FillDataRowsWithSecurityLevels(vSecurityLevels, UserName);
         mDataSetDetailGUserSecurity = GUserSecurityNavigator.mDataSet;
         GUserSecurityNavigator = null;
      }

      public void FillSecurityLevelsWithDetailNavigator(LibCollGUserSecurityLevels vSecurityLevels) {
         // The reverse direction of FillDetailNavigatorWithSecurityLevels: reads the detail rows
         // into the HasAccess flags of the given collection.
         insGUserSecurityNavigator.SetHasAccessPropertyInCollection(vSecurityLevels, false);
      }

      /// <summary>
      /// Se fija si el nuevo password que se quiere cambiar todavía no existe.
      /// </summary>
      /// <param name="valNewPassword"></param>
      /// <returns></returns>
      public bool NewPasswordIsValid(string valNewPassword) {
         // Returns true when no user of any name stores the encrypted form of the new password;
         // since PwdKrp upper-cases first, "abc" clashes with a stored "ABC".
         DataSet dataSet = new DataSet();
         IDbDataAdapter dataAdapter;
         bool toReturn = false;
         string strSql = "SELECT * FROM " + GetTableName() +
                        " WHERE " + GetFN_UserPassword() +
                        " = " + LibDb.Sql.ToSqlValue(PwdKrp(valNewPassword));
         dataAdapter = LibDb.Db.InitDataAdapter(strSql);
         dataSet = LibDb.Db.OpenDataSet(GetTableName(), dataAdapter);
         if (dataSet.Tables[0].Rows.Count == 0) {
            toReturn = true;
         }
         dataSet = null;
         dataAdapter = null;
         return toReturn;
      }
      /// <summary>
      /// Writes the encrypted password straight to the table without loading the row; it returns
      /// true whenever Execute does not throw, and any exception goes to the caller.
      /// </summary>
      public bool ChangeUserPassword(string valUserName, string valNewPassword) {
         bool toReturn = false;
         string strSql = "UPDATE " + GetTableName() +
                        " SET " + GetFN_UserPassword() +
                        " = " + LibDb.Sql.ToSqlValue(PwdKrp(valNewPassword)) +
                        " WHERE " + GetFN_UserName() +
                        " = " + LibDb.Sql.ToSqlValue(valUserName);
         LibDb.Db.Execute(strSql);
         toReturn = true;
         return toReturn;
      }

      /// <summary>
      /// Unlike ChangeUserPassword, any exception is caught and turned into false, which stops
      /// UpdateLastUsedCompanyForCurrentUser from changing the session copy.
      /// </summary>
      public bool UpdateNameLastUsedCompany(string valUserName, string valCompanyName) {
         string strSql;
         bool toReturn = false;
         try {
            strSql = "UPDATE " + GetTableName() +
                     " SET " + GetFN_NameLastUsedCompany() +
                     " = " + LibDb.Sql.ToSqlValue(valCompanyName) +
                     " WHERE " + GetFN_UserName() +
                     " = " + LibDb.Sql.ToSqlValue(valUserName);
            LibDb.Db.Execute(strSql);
            toReturn = true;
         } catch {
         }
         return toReturn;
      }
      public void UpdateLastUsedCompanyForCurrentUser(string valCompanyName) {
         // LibCurrentUser changes only after the table update succeeds, so the session and the
         // table stay in step.
         if (UpdateNameLastUsedCompany(LibCurrentUser.UserName, valCompanyName)) {
            LibCurrentUser.NameLastUsedCompany = valCompanyName;
         }
      }

      /// <summary>
      /// Draws 4 bytes from the platform cryptographic random generator, maps them to a number from
      /// 1 to 999999, and right-aligns it with '0' fill to six characters, so 42 becomes "000042".
      /// </summary>
      private string GenerateSesionId() {
         string toReturn;
         byte[] randomBytes = new byte[4];
         using (RandomNumberGenerator rndRandom = RandomNumberGenerator.Create()) {
            rndRandom.GetBytes(randomBytes);
         }
         // Reading the bytes as unsigned avoids negative values; the modulo gives 0 to 999998, and
         // adding 1 gives 1 to 999999, which never exceeds six digits.
         int randomNumber = (int)(System.BitConverter.ToUInt32(randomBytes, 0) % 999999) + 1;
         toReturn = LibConvert.ToStr(randomNumber, "", "-");
         toReturn = LibText.FillWithChar(eAlignmentType.Right, toReturn, '0', 6);
         return toReturn;
      }

      /// <summary>
      /// Refreshes LibCurrentUser from the table using the stored login name; it returns false
      /// without changing anything when no user is logged in or the row is no longer found.
      /// </summary>
      public static bool ReadCurrentUserAgain() {
         bool toReturn = false;
         if (LibString.Len(LibCurrentUser.UserName) > 0) {
            LibGUserNavigator GUserNavigator = new LibGUserNavigator();
            if (GUserNavigator.SearchByUserName(LibCurrentUser.UserName, true)) {
               GUserNavigator.SetValuesWithDataSetForMaster(true);
               GUserNavigator.ChooseCurrentUser();
               toReturn = true;
            }
            GUserNavigator = null;
         }
         return toReturn;
      }

      //Password Key Routine
      public static string PwdKrp(string valPwd) {
         // Upper-cases before DES encryption, so every password comparison made in encrypted form
         // in this class ignores letter case; the equality searches here compare against exactly
         // this output.
         return TelneVan.Encrypt.LibCryptography.SymEncryptDES(LibString.UCase(valPwd)); 
      }

      //Password UnKey Routine
      public static string PwdUnKrp(string valPwd) {
         // Treats anything it cannot decrypt as a plain password: text whose length is not a
         // positive multiple of 4, or that raises a format or cryptographic error, is returned as
         // given. Text that does decrypt comes back upper-case, as PwdKrp encrypted it.
         try {
            if (!IsValidLengthForBase64String(valPwd)) {
               return valPwd;
            }
            return TelneVan.Encrypt.LibCryptography.SymDecryptDES(valPwd);
         } catch(System.Security.Cryptography.CryptographicException){
            return valPwd;
         } catch (System.FormatException) {
            return valPwd;
         }
      }

      /// <summary>
      /// Por el momento se verifica que la longitud de la cadena sea múltiplo de 4 y >= 4.
      /// La idea sería ver que todos los caracteres estén en el conjunto A-Z, a-z, 0-9, '+','=','/',
      /// pero no he encontrado hasta el momento una función nativa de C#.
      /// </summary>
      /// <param name="valText"></param>
      /// <returns></returns>
      private static bool IsValidLengthForBase64String(string valText) {
         // Checks length only; for example, a 4-character plain password passes here and then
         // depends on the catch blocks in PwdUnKrp if decryption throws one of the two caught
         // types.
         if (valText.Length < 4 || valText.Length % 4 != 0) {
            return false;
         }
         return true;
      }

      /// <summary>
      /// Dado un nombre de usuario y password si existe en la base de datos, verifica que el
      /// password no tenga encriptación DES y si no es así lo encripta.
      /// La utilidad de este método es para poder soportar el cambio del algoritmo que encripta
      /// el password, pero usando la misma base de datos a la cual no se le hizo un update.
      /// </summary>
      private bool SearchUserWithNonEncryptedPwdIfFoundEncryptIt(string valUserName, string valUserPassword) {
         // Looks for the active row whose password column equals the typed text exactly as typed,
         // unencrypted. If exactly one exists and the text is not itself cipher text, it rewrites
         // the column with PwdKrp of it, which stores the upper-cased, encrypted form.
         bool toReturn = false;
         string strSql = "SELECT * FROM " + GetTableName() +
                        " WHERE " + GetFN_UserName() +
                        " = " + LibDb.Sql.ToSqlValue(valUserName) +
                        " AND " + GetFN_UserPassword() +
                        " = " + LibDb.Sql.ToSqlValue(valUserPassword) +
                        " AND " + GetFN_Status() +
                        " = " + LibDb.Sql.EnumToSqlValue((int)eUserStatus.UsrActivo);
         IDbDataAdapter oDataAdapter = LibDb.Db.InitDataAdapter(strSql);
         DataSet dataSet = LibDb.Db.OpenDataSet(GetTableName(), oDataAdapter);
         // PwdUnKrp returning its input means the text did not decrypt, so a value that is already
         // cipher text is not encrypted a second time.
         if (dataSet.Tables[0].Rows.Count == 1 && PwdUnKrp(valUserPassword) == valUserPassword) {
            strSql = "UPDATE " + GetTableName() + " SET " + GetFN_UserPassword() + " = " + LibDb.Sql.ToSqlValue(PwdKrp(valUserPassword)) +
                        " WHERE " + GetFN_UserName() + "  = " + LibDb.Sql.ToSqlValue(valUserName);
            LibDb.Db.Execute(strSql);
            toReturn = true;
         }
         dataSet = null;
         oDataAdapter = null;
         return toReturn;
      }

      /// <summary>
      /// Makes sure an active user exists. If none does, it either inserts "JEFE" with access to
      /// all levels or, when a "JEFE" row exists, forces it active and supervisor and resets its
      /// password to the encrypted "JEFE". It returns true only when it had to act; any exception
      /// is shown through LibError and gives false.
      /// </summary>
      internal bool CreateOrReactivateDefaultUserIfNeccesary() {
         bool toReturn = false;
         try {
            // Top(1) limits the existence probe to one row, since only the presence of an active
            // user matters.
            bool exist = ExistBySqlClause("SELECT " + LibDb.Sql.Top(1) + GetFN_UserName() + " FROM " + GetTableName() + " WHERE " +
                                       GetFN_Status() + " = " + LibDb.Sql.EnumToSqlValue((int)eUserStatus.UsrActivo));
            if (!exist) {
               //esto es por si no hay ningún usuario con su campo status en 'A'.
               if (!ExistBySqlClause(" SELECT " + GetFN_UserName() + " FROM " + GetTableName() + " WHERE " + GetFN_UserName() +
                                     " = " + LibDb.Sql.ToSqlValue("JEFE"))) {
                  InsertDefaultRecords();
                  InsertSecurityLevelsForUser("JEFE", true);
                  LibMsg.Information("El usuario 'JEFE' ha sido creado nuevamente ya que no habían usuarios activos en su base de datos."
                     , MessageName());
               } else {
                  // Updates status, password and supervisor flag together so the reactivated
                  // "JEFE" can log in with the default password and passes the supervisor checks.
                  LibDb.Db.Execute( " UPDATE " + GetTableName() + " SET " +
                                    GetFN_Status() + " = " + LibDb.Sql.EnumToSqlValue((int)eUserStatus.UsrActivo) + ", " +
                                    GetFN_UserPassword() + " = " + LibDb.Sql.ToSqlValue(PwdKrp("JEFE")) + ", " +
                                    GetFN_IsSuperviser() + " = 'S'" +
                                    " WHERE " + GetFN_UserName() + " = " + LibDb.Sql.ToSqlValue("JEFE")
                                    );
                  LibMsg.Information("El usuario 'JEFE' ha sido Reactivado ya que no habían usuarios activos en su base de datos."
                     , MessageName());
               }
               toReturn = true;
            }
         } catch (System.Exception err) {
            LibError.Show(err);
         }
         return toReturn;
      }

      public bool UpdateLastMFCList(string valUserName, string valLastMFCList) {
         string strSql;
         bool toReturn = false;
         try {
            // SET and WHERE are each built by SqlValueWithAnd from an empty clause, giving one
            // column-to-value pair per part; errors are caught and reported as false.
            strSql = "UPDATE " + GetTableName() +
                     " SET " + LibDb.Sql.SqlValueWithAnd("", "LastUsedMFCList", valLastMFCList) +
                     " WHERE " + LibDb.Sql.SqlValueWithAnd("", "UserName", valUserName);
            LibDb.Db.Execute(strSql);
            toReturn = true;
         } catch {
         }
         return toReturn;
      }
      public void UpdateLastMFCListForCurrentUser(string valLastMFCList) {
         // The session copy changes only when the table update succeeded.
         if (UpdateLastMFCList(LibCurrentUser.UserName, valLastMFCList)) {
            LibCurrentUser.LastUsedMFCList = valLastMFCList;
         }
      }

      // Es lo mismo que el otro, pero recibe un parametro arreglo en vez de un lista de string
      public void UpdateLastMFCListForCurrentUser(string[] valLastMFCList) {
         // Joins the array into one tab-separated string, then stores it through the string
         // overload, which applies the same success rule.
         UpdateLastMFCListForCurrentUser(LibArray.ToList(valLastMFCList, LibString.TAB(), true));
      }

   }
}
