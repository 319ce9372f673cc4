 /*
  * Reads and writes the library parameters table, which holds the automatic database backup
  * settings: whether backups run, the days between them and the target folder. The navigator moves
  * values between its properties and the base class's mDataRow, in SetValuesWithDataSet when
  * loading and in SetDataSetWithValues when saving. It also builds the CREATE TABLE statement,
  * assigns the Secuencial key before an insert and seeds a default row. ChooseCurrent loads
  * whatever row the table holds and passes this object to LibParametersLib.FillValues.
  */
 using System.Data;
using TelneVan.Base;
using TelneVan.DefGen;
using static LibDb;
using TelneVan.Navigator;

namespace TelneVan.CommonModules {
   public class LibParametersLibNav : LibBaseNavigator {

      #region Campos

      int mSecuencial;
      bool mUseAutomaticBackupOfDatabase;
      int mDaysBetweenEachBackup;
      string mPathForAutomaticBackup;

      #endregion
      #region Constructores

      public LibParametersLibNav()
         : base() {
      }
      #endregion
      #region Miembros sobreescritos
      public override string MessageName() {
         return "Parámetros de Librería";
      }
      public override string ClassName() {
         return "LibParametersLibNav";
      }
      public override string GetTableName() {
         return GetTablePrefix() + "ParametersLib";
      }
      /// <summary>
      /// Resets every property to a blank state, but stamps the current user and today's date so a
      /// record saved from here carries its author and modification date.
      /// </summary>
      public override void ClrRecord() {
         Secuencial = 0;
         UseAutomaticBackupOfDatabase = false;
         DaysBetweenEachBackup = 0;
          PathForAutomaticBackup = "";
            NombreOperador = LibCurrentUser.UserName;
            FechaUltimaModificacion = TelneVan.Base.LibDate.Today();
      }
      #endregion
      #region Propiedades

      public int Secuencial {
         get {
            return mSecuencial;
         }
         set {
            mSecuencial = value;
         }
      }

      public bool UseAutomaticBackupOfDatabase {
         get {
            return mUseAutomaticBackupOfDatabase;
         }
         set {
            mUseAutomaticBackupOfDatabase = value;
         }
      }

      public int DaysBetweenEachBackup {
         get {
            return mDaysBetweenEachBackup;
         }
         set {
            mDaysBetweenEachBackup = value;
         }
      }

      /// <summary>
      /// Values are passed through LibString.Mid(value, 0, 150), matching the VarChar(150) column
      /// that SQLCreateTable declares.
      /// </summary>
      public string PathForAutomaticBackup {
         get {
            return mPathForAutomaticBackup;
         }
         set {
            mPathForAutomaticBackup = LibString.Mid(value, 0, 150);
         }
      }
      #endregion
      #region Miembros especializados

      public override bool CanBeChoosen(eAccionSR valAction, bool valShowMessage) {
         return true;
      }
      public override bool CanBeInserted() {
         return true;
      }
      public override bool ExecuteProcessBeforeInsert() {
         // Keeps generating until the key is non-zero and no stored row already uses it. For
         // example, if Secuencial is 0 a value is generated, and if that value is already found a
         // new one is generated. Passing false to SearchBySecuencial leaves the current properties
         // untouched while checking.
         while (Secuencial == 0 || SearchBySecuencial(mSecuencial, false)) {
            Secuencial = GenerateNextIntConsecutive("Secuencial", GetTableName(), "");
         }
         return true;
      }
      public override string PrimaryKeyFields() {
         return "Secuencial";
      }
      /// <summary>
      /// Returns true at the first field that is null or differs from the stored row and checks no
      /// further. NombreOperador and FechaUltimaModificacion are not compared.
      /// </summary>
      public override bool RecordWasModifiedByCurrentUser() {
         bool vResult = false;
         if (FieldIsNullOrDifferentTo("Secuencial", Secuencial)) {
            vResult = true;
         } else if (FieldIsNullOrDifferentTo("UseAutomaticBackupOfDatabase", UseAutomaticBackupOfDatabase)) {
            vResult = true;
         }
         else if (FieldIsNullOrDifferentTo("DaysBetweenEachBackup", DaysBetweenEachBackup)) {
            vResult = true;
         }
         else if (FieldIsNullOrDifferentTo("PathForAutomaticBackup", PathForAutomaticBackup)) {
            vResult = true;
         }
         return vResult;
      }
      public override void SetDataSetWithValues(eAccionSR valAction) {
         // Secuencial is the primary key, so it is written only on insert and left unchanged on
         // update.
         if (valAction == eAccionSR.Insertar && ColumnInTable("Secuencial")) {
            mDataRow["Secuencial"] = Secuencial;
         }
         if (ColumnInTable("UseAutomaticBackupOfDatabase")) {
            // The flag is stored through BoolToSN because its column is declared as a
            // one-character field in SQLCreateTable.
            mDataRow["UseAutomaticBackupOfDatabase"] = LibConvert.BoolToSN(UseAutomaticBackupOfDatabase);
         }
         if (ColumnInTable("DaysBetweenEachBackup")) {
            mDataRow["DaysBetweenEachBackup"] = DaysBetweenEachBackup;
         }
         if (ColumnInTable("PathForAutomaticBackup")) {
            mDataRow["PathForAutomaticBackup"] = PathForAutomaticBackup;
         }
          if (ColumnInTable("NombreOperador")) {
            mDataRow["NombreOperador"] = NombreOperador;
         }
         if (ColumnInTable("FechaUltimaModificacion")) {
            mDataRow["FechaUltimaModificacion"] = FechaUltimaModificacion;
         }
      }
      public override void SetValuesWithDataSet() {
         if (mDataRow == null) {
            return;
         }
         // Each column is read only if it exists and is not null. Otherwise the property keeps its
         // previous value, so calling ClrRecord first gives defaults for missing data.
         if (ColumnInTable("Secuencial") && !LibConvert.IsNull(mDataRow["Secuencial"])) {
            Secuencial = LibConvert.ToInt(mDataRow["Secuencial"].ToString());
         }
         if (ColumnInTable("UseAutomaticBackupOfDatabase") && !LibConvert.IsNull(mDataRow["UseAutomaticBackupOfDatabase"])) {
            UseAutomaticBackupOfDatabase = LibConvert.SNToBool(mDataRow["UseAutomaticBackupOfDatabase"].ToString());
         }
         if (ColumnInTable("DaysBetweenEachBackup") && !LibConvert.IsNull(mDataRow["DaysBetweenEachBackup"])) {
            DaysBetweenEachBackup = LibConvert.ToInt(mDataRow["DaysBetweenEachBackup"].ToString());
         }
         if (ColumnInTable("PathForAutomaticBackup") && !LibConvert.IsNull(mDataRow["PathForAutomaticBackup"])) {
            PathForAutomaticBackup = mDataRow["PathForAutomaticBackup"].ToString();
         }
           if (ColumnInTable("NombreOperador") && !LibConvert.IsNull(mDataRow["NombreOperador"])) {
            NombreOperador = mDataRow["NombreOperador"].ToString();
         }
         if (ColumnInTable("FechaUltimaModificacion") && !LibConvert.IsNull(mDataRow["FechaUltimaModificacion"])) {
            FechaUltimaModificacion = System.Convert.ToDateTime(mDataRow["FechaUltimaModificacion"].ToString());
         }
      }
      #endregion
      #region Miembros públicos

      public override string SQLCreateTable() {
         string vResult = "";
         vResult = Sql.CreateTable(GetTableName()) + " ( ";
         // Constraint names are built from "nn", the table name and a field name, so each table
         // prefix gets its own names. The flag's constraint uses the shortened suffix
         // "UseAutomat".
         vResult += "Secuencial" + Sql.NumericTypeForDb(10, 0) + " CONSTRAINT nn" + GetTableName() + "Secuencial NOT NULL, ";
         vResult += "UseAutomaticBackupOfDatabase" + Sql.CharTypeForDb(1) + " CONSTRAINT nn" + GetTableName() + "UseAutomat NOT NULL, ";
         vResult += "DaysBetweenEachBackup" + Sql.NumericTypeForDb(10, 0) + ", ";
         vResult += "PathForAutomaticBackup" + Sql.VarCharTypeForDb(150) + ", ";
          vResult += "NombreOperador" + Sql.VarCharTypeForDb(10) + ", ";
         vResult += "FechaUltimaModificacion" + Sql.DateTypeForDb() + ", ";
         // Closes the column list with the base class's timestamp column.
         vResult += GetFN_TimeStamp() + Sql.TimeStampTypeForDb() + ")";
         return vResult;
      }
      public bool SearchBySecuencial(int valSecuencial, bool valSetValues) {
         string vWhere = Sql.SqlIntValueWithAnd("", "Secuencial", valSecuencial);
         return SearchBySqlWhereClause(vWhere, valSetValues);
      }
      public void RealizaLosCalculos() {
         LibMsg.CodeMissingFor("RealizaLosCalculos");
      }
      /// <summary>
      /// Only Secuencial is validated, and any message it builds is returned through
      /// outErrorMessage.
      /// </summary>
      public override bool ValidateAll(eAccionSR valAction, out string outErrorMessage) {
         string vErrorTmp = "";
         bool vResult = true;
         vResult = IsValidSecuencial(valAction, Secuencial, ref vErrorTmp);
         outErrorMessage = vErrorTmp;
         return vResult;
      }
      public bool IsValidSecuencial(eAccionSR valAction, int valSecuencial, ref string refErrorMessage) {
         bool vResult = true;
         // Consulting and deleting need no key check, so those actions pass at once.
         if (valAction == eAccionSR.Consultar || valAction == eAccionSR.Eliminar) {
            return true;
         }
         if (valSecuencial == 0) {
            // BuildValidationMessage receives the existing message, so this text is added to any
            // earlier validation errors.
            refErrorMessage = BuildValidationMessage(refErrorMessage, MsgRequiredField("Secuencial"));
            vResult = false;
         }
         return vResult;
      }
      public override bool InsertFromExternalDataRow(DataRow valRow, out string outErrorMsg) {
         // Clearing first means any column missing from valRow keeps the ClrRecord default instead
         // of a value left from a previous record.
         ClrRecord();
         SetValuesWithDataRow(valRow);
         return InsertRecord(out outErrorMsg);
      }
      /// <summary>
      /// Uses the same generator as ExecuteProcessBeforeInsert, but without the check for a key
      /// that is already in use.
      /// </summary>
      public int GenerateNextSecuencial() {
         return GenerateNextIntConsecutive("Secuencial", GetTableName(), "");
      }
      public override void InsertDefaultRecords() {
         // Seeds the first row with key 1, backups turned on every 7 days into the work-path
         // backup folder, and an empty operator name.
         Secuencial = 1;
         UseAutomaticBackupOfDatabase = true;
         DaysBetweenEachBackup = 7;
         PathForAutomaticBackup = TelneVan.DefGen.LibWorkPaths.AutomaticBackUpDir(false);
         NombreOperador = "";
         FechaUltimaModificacion = TelneVan.Base.LibDate.Today();
         string vErrorInsert;
         InsertRecord(out vErrorInsert);
      }

      public bool SearchActual() {
         string vSQLStr;
         bool vResult = false;

         // No WHERE clause is used, so this depends on the table holding the single parameters
         // row.
         vSQLStr = "SELECT * FROM " + GetTableName();
         InitAndFillDataSetWithSqlSearch(vSQLStr);

         // If the query returns no rows, the properties are left as they were and false is
         // returned.
         if (mDataSet.Tables[0].Rows.Count != 0) {
            SetValuesWithDataSet();
            vResult = true;
         }
         return vResult;
      }

      public bool ChooseCurrent() {

         bool vResult = false;
         // For the two programs whose initials match these products, the stored row is never read:
         // the record is cleared and false is returned.
         if (LibString.S1IsEqualToS2(LibDefGen.ProgramInfo.ProgramInitials, LibProduct.GetInitialsAdmInterno()) ||
            LibString.S1IsEqualToS2(LibDefGen.ProgramInfo.ProgramInitials, LibProduct.GetInitialsBugs())) {
            ClrRecord();
         } else if (SearchActual()) {
            // This object is passed to LibParametersLib.FillValues only after a row was found, and
            // only that case returns true.
            LibParametersLib.FillValues(this);
            vResult = true;
         } else {
            ClrRecord();
         }
         return vResult;
      }
      #endregion
   }
}
