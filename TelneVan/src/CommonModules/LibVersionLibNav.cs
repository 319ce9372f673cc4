/*
 * Keeps one row per program initials holding the current and previous library version, and at
 * startup decides whether the database must be restructured, the program must be upgraded, or the
 * program must exit. ReadVersionAndSetVarsToCheckIfItsUpToDate is the entry point. It first calls
 * ReadVersionInfo, which creates the table if it is absent or else loads the row. It then compares
 * CurrentVersion with the running program's version through HasToUpgradeDatabase and
 * HasToUpgradeLib, and finally checks the initials. mIsAccesingToOldVbaTableStructure, set inside
 * ReadVersionInfo, picks both the table name and which version string is compared. GetTableName,
 * the version comparisons and SqlUpgradeVersionInfo therefore depend on that read having run
 * first.
 */
using System;
using System.Data;
using TelneVan.Base;
using TelneVan.Utilities;
using static LibDb;
using TelneVan.DefGen;
using TelneVan.IOMng;
using TelneVan.Navigator;
using TelneVan.Protection;

namespace TelneVan.CommonModules {
	public class LibVersionLibNav:LibBaseNavigator {
	#region Variables
		string mInitialsOfProgram;
		string mCurrentVersion;
		string mOldVersion;
		/// <summary>
		/// When true, GetTableName returns the unprefixed name and the version checks compare
		/// against TelneVanCIVersion instead of TelneVanVersion; it is assigned in the constructor
		/// and in ReadVersionInfo.
		/// </summary>
		bool mIsAccesingToOldVbaTableStructure;
		bool mMustReestDb;
		bool mMustUpgradeApp;		
	#endregion
		#region Constructors and Destructors
		public LibVersionLibNav():base() {			
			mIsAccesingToOldVbaTableStructure=false;
		}
		#endregion
		#region Funciones Heredadas
		public override string MessageName() {
			return "Versión Librería";
		}
		public override string ClassName() {
			return "LibVersionLibNav";
		}
		public override string GetTableName() {
			if (mIsAccesingToOldVbaTableStructure)
				return "VersionLib";
			else
				return GetTablePrefix()+ "VersionLib";
		}
		public override void ClrRecord() {
			InitialsOfProgram="";
			CurrentVersion="";
			OldVersion="";
		}
		public string InitialsOfProgram {
			get {
				return mInitialsOfProgram;
			}
			set {
				// The length 5 matches the VarChar(5) declared for this column in SQLCreateTable,
				// and the 10 used by the version setters matches their VarChar(10) columns, so
				// each pair must change together.
				mInitialsOfProgram= LibString.Mid(value,0,5);
			}
		}
		public string CurrentVersion {
			get {
				return mCurrentVersion;
			}
			set {
				mCurrentVersion= LibString.Mid(value,0,10);
			}
		}
		public string OldVersion {
			get {
				return mOldVersion;
			}
			set {
				mOldVersion= LibString.Mid(value,0,10);
			}
		}
		public override bool CanBeChoosen(eAccionSR valAction,  bool valShowMessage) {
			return true;
		}
		public override bool CanBeInserted() {
			return true;
		}
		public override string PrimaryKeyFields() {
			return "InitialsOfProgram";
		}
		public override bool RecordWasModifiedByCurrentUser() {
			bool vlRet=false;
			// The checks stop at the first field that differs, so the result is true as soon as
			// any one of the three properties differs from the loaded row.
			if (FieldIsNullOrDifferentTo("InitialsOfProgram", InitialsOfProgram)){
				vlRet=true;
			} else if (FieldIsNullOrDifferentTo("CurrentVersion", CurrentVersion)){
				vlRet=true;
			} else if (FieldIsNullOrDifferentTo("OldVersion", OldVersion)){
				vlRet=true;
			}
			return vlRet;
		}
		public override void SetDataSetWithValues(eAccionSR valAction){
			// Each column is written only if the table has it, so a table lacking a column is
			// skipped for that column instead of failing.
			if (ColumnInTable("InitialsOfProgram")){mDataRow["InitialsOfProgram"]=InitialsOfProgram;}
			if (ColumnInTable("CurrentVersion")){mDataRow["CurrentVersion"]=CurrentVersion;}
			if (ColumnInTable("OldVersion")){mDataRow["OldVersion"]=OldVersion;}
		}
		public override void SetValuesWithDataSet(){
			if (mDataRow!=null){
				// A null database value leaves the property as it was, which is why
				// InsertFromExternalDataRow calls ClrRecord before loading a row.
				if (ColumnInTable("InitialsOfProgram") &&!LibConvert.IsNull(mDataRow["InitialsOfProgram"])){InitialsOfProgram=mDataRow["InitialsOfProgram"].ToString();}
				if (ColumnInTable("CurrentVersion") &&!LibConvert.IsNull(mDataRow["CurrentVersion"])){CurrentVersion=mDataRow["CurrentVersion"].ToString();}
				if (ColumnInTable("OldVersion") &&!LibConvert.IsNull(mDataRow["OldVersion"])){OldVersion=mDataRow["OldVersion"].ToString();}
			}
		}
		public override string SQLCreateTable(){
			string strSQL="";
			strSQL=LibDb.Sql.CreateTable(GetTableName())+" ( ";
			// The initials column is the only one declared NOT NULL, and its constraint name is
			// built from the table name so that each prefixed table gets its own name.
			strSQL=strSQL+"InitialsOfProgram"+LibDb.Sql.VarCharTypeForDb(5)+" CONSTRAINT nn"+GetTableName()+"InitialsOf NOT NULL, ";
			strSQL=strSQL+"CurrentVersion"+LibDb.Sql.VarCharTypeForDb(10)+", ";
			strSQL=strSQL+"OldVersion"+LibDb.Sql.VarCharTypeForDb(10)+", ";
			strSQL=strSQL+GetFN_TimeStamp()+LibDb.Sql.TimeStampTypeForDb()+")";
			return strSQL;
		}
	#endregion
		public bool SearchByInitialsOfProgram(string valInitialsOfProgram, bool valSetValues){
			string strWhere="";
			strWhere=LibDb.Sql.SqlValueWithAnd(strWhere,"InitialsOfProgram",valInitialsOfProgram);
			return SearchBySqlWhereClause(strWhere, valSetValues);
		}	
		public void RealizaLosCalculos() {
			LibMsg.CodeMissingFor("RealizaLosCalculos");
		}
		public override bool ValidateAll(eAccionSR valAction, out string outErrorMessage) {
			string strError="";
			bool vlValRdo=true;

			vlValRdo=IsValidInitialsOfProgram(valAction,InitialsOfProgram, ref strError);
			outErrorMessage=strError;
			return vlValRdo;
		}
		public bool IsValidInitialsOfProgram(eAccionSR valAction, string valInitialsOfProgram, ref string refErrorMessage) {
			bool vlValRdo=true;
			// Queries and deletions are never blocked by validation; only other actions require
			// initials.
			if (valAction==eAccionSR.Consultar||valAction==eAccionSR.Eliminar){
				return true;
			}
			// Only the local copy is trimmed, so a value of spaces alone fails here while the
			// stored property keeps its spaces.
			valInitialsOfProgram=LibString.Trim(valInitialsOfProgram);
			if (valInitialsOfProgram==""){
				refErrorMessage=BuildValidationMessage(refErrorMessage,MsgRequiredField("InitialsOfProgram"));
				vlValRdo=false;
			}
			return vlValRdo;
		}
		public override bool InsertFromExternalDataRow(DataRow valRow, out string outErrorMsg) {
			ClrRecord();
			SetValuesWithDataRow(valRow);
			return InsertRecord(out outErrorMsg);
		}
		public override void InsertDefaultRecords() {
			string strOldMessage;
			
			// The seeded row has current and old version both equal to the running library
			// version, and any insert error message is discarded.
			InitialsOfProgram=LibDefGen.ProgramInfo.ProgramInitials;
			CurrentVersion=LibDefGen.ProgramInfo.TelneVanVersion;
			OldVersion=LibDefGen.ProgramInfo.TelneVanVersion;
			InsertRecord(out strOldMessage);
		}
		public bool MustReestDb {
			get{return mMustReestDb;	}
		}
		public bool MustUpgradeApp {
			get{return mMustUpgradeApp;	}
		}
		/// <summary>
		/// refExitApp is both input and output: if it is already true nothing is read and false is
		/// returned. Both flags are reset first so a previous run leaves no stale result. The
		/// checks are exclusive and ordered. When the table version is higher than the program's,
		/// HasToUpgradeDatabase gives false, so HasToUpgradeLib is reached and sets the exit. When
		/// it is lower, only MustReestDb is set. The initials are compared only when neither
		/// upgrade applies.
		/// </summary>
		public bool ReadVersionAndSetVarsToCheckIfItsUpToDate(ref bool refExitApp, bool valIsAccesingToOldVbaStructure) {
			bool vlTableWasRecentlyCreated=false;
			bool vlRdo=false;
			
			mMustReestDb=false;
			mMustUpgradeApp=false;
			if (refExitApp){
				return false;
			}
			if (ReadVersionInfo(out vlTableWasRecentlyCreated, valIsAccesingToOldVbaStructure)){
				if (HasToUpgradeDatabase(vlTableWasRecentlyCreated)){
					mMustReestDb=true;
				}else if (HasToUpgradeLib()){
					mMustUpgradeApp=true;
					refExitApp=true;
				}else if (!InitialsOfCurrentProgramMatch()){
					LibMsg.Warning("Usted está tratando de ejecutar el sistema contra una base de datos que no le corresponde.\nComuníquese con "+TelneVan.DefGen.LibDefGen.CyretraName()+".");
					refExitApp=true;
				}
				// The result is true whenever version info was read, even when an exit was
				// requested; callers must check refExitApp separately.
				vlRdo=true;
			}else{
				LibMsg.Warning("No se pudo obtener la información de versión de la librería.");
			}
			return vlRdo;
		}
		bool ReadVersionInfo(out bool outHadToCreateTable, bool valIsAccesingToOldVbaStructure) {
			bool vlRdo=false;
			
			outHadToCreateTable=false;
			// This must be assigned before GetTableName is used below, or the existence check
			// would look at the wrong table.
			mIsAccesingToOldVbaTableStructure=valIsAccesingToOldVbaStructure;
			if (!LibDb.Db.TableExists(GetTableName())){
				if (CreateTable(false)){
					vlRdo=true;
					outHadToCreateTable=true;
					// A freshly created table has no version row.
					// ReadVersionAndSetVarsToCheckIfItsUpToDate passes the returned
					// outHadToCreateTable to HasToUpgradeDatabase, which then reports that a
					// restructure is needed.
					ClearVersionInfo();
				}
			} else {
				string initOfProgram;
				
				initOfProgram=LibDefGen.ProgramInfo.ProgramInitials;
				// For the three internal products the row is looked up by their own initials; any
				// other program takes whatever row an empty where clause returns.
				if (LibString.S1IsEqualToS2(initOfProgram, LibProduct.GetInitialsAutoriza())
					|| LibString.S1IsEqualToS2(initOfProgram, LibProduct.GetInitialsSoporteInterno()) 
					|| LibString.S1IsEqualToS2(initOfProgram, LibProduct.GetInitialsAdmInterno())) {
					string where;
					
					where="InitialsOfProgram = "+LibDb.Sql.ToSqlValue(initOfProgram);
					vlRdo=SearchBySqlWhereClause(where, true);//siempre setea CurrentVersion
					// If an internal product other than the administrative one has no row yet, one
					// is inserted by copying the versions of the administrative product's row, and
					// the search is repeated.
					if (!vlRdo && !LibString.S1IsEqualToS2(initOfProgram, LibProduct.GetInitialsAdmInterno())) {
						LibDb.Db.Execute(SqlInsertVersionInfoForInternalProduct());
						vlRdo=SearchBySqlWhereClause(where, true);
					}
				} else {
					vlRdo=SearchBySqlWhereClause("", true);//siempre setea CurrentVersion
				}
			}
			return vlRdo;
		}
		
		public bool HasToUpgradeDatabase(bool valTableWasRecentlyCreated) {
			bool vlRdo;
			
			// A table created in this run always needs the database upgraded, whatever the
			// versions say.
			if (valTableWasRecentlyCreated){
				vlRdo=true;
			}else if (DBVersionMatch()||DBVersionIsGreaterThanCurrent()){
				vlRdo=false;
			}else {
				vlRdo=true;
			}
			return vlRdo;
		}
		
		public bool HasToUpgradeLib() {
			bool vlRdo=false;
			
			// Besides returning true, this shows the error to the user, so calling it also
			// produces that message.
			if (DBVersionIsGreaterThanCurrent()){
				LibMsg.LibError("Está ejecutando el programa contra una base de datos de versión superior.\nDebe actualizar su programa para poder ejecutarlo.","VERSION LIBRERIA");				
				vlRdo=true;
			}
			return vlRdo;
		}
		
		bool DBVersionMatch() {
			string sibbLibVersion;
			
			if (mIsAccesingToOldVbaTableStructure){
				sibbLibVersion=LibDefGen.ProgramInfo.TelneVanCIVersion;
			} else {
				sibbLibVersion=LibDefGen.ProgramInfo.TelneVanVersion;
			}
			return LibString.S1IsEqualToS2(CurrentVersion, sibbLibVersion);
		}
		
		bool DBVersionIsGreaterThanCurrent() {
			string sibbLibVersion;
			
			if (mIsAccesingToOldVbaTableStructure){
				sibbLibVersion=LibDefGen.ProgramInfo.TelneVanCIVersion;
			} else {
				sibbLibVersion=LibDefGen.ProgramInfo.TelneVanVersion;
			}
			return LibString.S1IsGreaterThanS2(CurrentVersion, sibbLibVersion);
		}		

		public bool CanReestructureDB() {
			bool vlRdo=false;
			LibMsdeMng obj=new LibMsdeMng();
			
			// Restructuring is allowed either when the database manager reports it can restructure
			// automatically, or when the ini upgrade parameter is active for today.
			if (obj.CanExecuteAutomaticRestructure(LibDb.Db)){
				vlRdo=true;
			}else if (TelneVan.DefGen.LibSpecialSession.IsActiveUpgradeDbParameter()){
				vlRdo=true;
			}
			return vlRdo;
		}

		public string SqlUpgradeVersionInfo() {
			string strSql;

			// OldVersion is assigned from CurrentVersion within the same UPDATE, so the version
			// being replaced is kept as the previous one.
			strSql="UPDATE "+GetTableName()+" SET OldVersion = CurrentVersion, CurrentVersion = ";
			// With the old structure, internal products update only their own row and the others
			// update every row, both with the CI version; the new structure updates every row with
			// TelneVanVersion.
			if (mIsAccesingToOldVbaTableStructure){
				if (LibString.S1IsEqualToS2(LibDefGen.ProgramInfo.ProgramInitials, LibProduct.GetInitialsAutoriza())
					|| LibString.S1IsEqualToS2(LibDefGen.ProgramInfo.ProgramInitials, LibProduct.GetInitialsSoporteInterno()) 
					|| LibString.S1IsEqualToS2(LibDefGen.ProgramInfo.ProgramInitials, LibProduct.GetInitialsAdmInterno())) {
					
					strSql=strSql+LibDb.Sql.ToSqlValue(LibDefGen.ProgramInfo.TelneVanCIVersion)+" WHERE InitialsOfProgram = "+LibDb.Sql.ToSqlValue(LibDefGen.ProgramInfo.ProgramInitials);
				} else {
					strSql=strSql+LibDb.Sql.ToSqlValue(LibDefGen.ProgramInfo.TelneVanCIVersion);
				}
			}else{
				strSql=strSql+LibDb.Sql.ToSqlValue(LibDefGen.ProgramInfo.TelneVanVersion);
			}
			return strSql;
		}
		
		public bool InitialsOfCurrentProgramMatch() {
			return LibString.S1IsEqualToS2(InitialsOfProgram, LibDefGen.ProgramInfo.ProgramInitials);
		}
		
		public void ClearVersionInfo() {
			try{
				// The in-memory CurrentVersion is cleared before the UPDATE, so it stays empty
				// even when the statement fails and the exception is swallowed.
				CurrentVersion="";
				LibDb.Db.Execute("UPDATE "+GetTableName()+" SET CurrentVersion = '', "
											+		"OldVersion = ''");
			}catch{
			}
		}
		
		string SqlInsertVersionInfoForInternalProduct() {
			string strRdo="";
			
			// Only the two products named here get a statement, and any other program gets an
			// empty string. ReadVersionInfo calls this only for internal products other than the
			// administrative one, so it always receives a statement. The source rows are read from
			// the unprefixed VersionLib table.
			if (LibString.S1IsEqualToS2(LibDefGen.ProgramInfo.ProgramInitials, LibProduct.GetInitialsAutoriza())
				|| LibString.S1IsEqualToS2(LibDefGen.ProgramInfo.ProgramInitials, LibProduct.GetInitialsSoporteInterno())) {
				
				strRdo="INSERT INTO "+GetTableName()+" (InitialsOfprogram, OldVersion, CurrentVersion) "
				+"SELECT "+LibDb.Sql.ToSqlValue(LibDefGen.ProgramInfo.ProgramInitials)+", OldVersion, CurrentVersion "
				+"FROM VersionLib WHERE InitialsOfProgram = "+LibDb.Sql.ToSqlValue(LibProduct.GetInitialsAdmInterno());
			}
			return strRdo;
		}

	}
}
