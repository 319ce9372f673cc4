/*
 * Backs up the program's database tables into password-protected zip archives and restores them by
 * unzipping. Each table that passes the type and prefix checks is read with a SELECT and written
 * as an XML file with its schema into a temp folder. When BackUpType is OneCompany the rows are
 * filtered by company. The folder is then zipped and deleted. The settings record (controller
 * table, consecutive field, current company) and BackUpType are shared state read by the filtering
 * steps, so they must be set before tables are saved. Static entry points run unattended backups,
 * directly or through LibFrmBackUp, and log programmed runs.
 */
namespace TelneVan.Backup {
	using System;
	using System.Data;
	using System.IO;
	using System.Windows.Forms;
	using System.Xml;
	using TelneVan.Base;
	using static LibDb;
	using Xceed.Compression;
	using Xceed.FileSystem;
	using Xceed.Zip;
	
	public class LibBackUp {
		/// <summary>
		/// The zip library's license key is assigned before every zip or unzip call in this class.
		/// </summary>
		private static string VALID_XCEED_VERSION {
			get {return "YOUR-XCEED-LICENSE-KEY";}
		}
		/// <summary>
		/// Encrypts every entry written by ZipFiles and decrypts entries in UnZipFiles; archives
		/// built by SimpleZipFiles carry no password.
		/// </summary>
		public static string FilePassword{
			get {return "YOUR-BACKUP-PASSWORD";}
		}

		/// <summary>
		/// Shared by every step: the controller table and consecutive field decide which rows
		/// belong to a company, and ControllerCurrentConsecutive is the company being saved.
		/// </summary>
		private recBackUpSettings insSettings;
		/// <summary>
		/// Only OneCompany turns on the WHERE filters and the lookup of other controllers; any
		/// other value saves whole tables.
		/// </summary>
		private eBackUpType mBackUpType;
		private string mTempFolder;

		/// <summary>
		/// Fixed at construction from the settings and today's date, so later changes to Settings
		/// do not update these names.
		/// </summary>
		private string mSuggestedTotalBackupFileName;
		private string mSuggestedLongFileName;
		private string mSuggestedShortFileName;

		public TelneVan.Base.eBackUpType BackUpType {
			set { mBackUpType = value; }
			get { return mBackUpType; }
		}
		public recBackUpSettings Settings {
			get { return insSettings; }
		}
		public string TempFolder {
			get {return mTempFolder;}
			// A non-empty path is created and probed with a written file; on an access error the
			// value falls back to a fixed subfolder of the user's Personal folder. The value must
			// end with a separator, because file names are appended to it directly.
			set {
				mTempFolder=value;
				if (TelneVan.Base.LibString.Len(mTempFolder)>0 && !this.FolderHasWritePermission(mTempFolder)) {
					mTempFolder=TelneVan.Base.LibIO.AddSlashCharToEndOfPathIfRequired(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal))+"MyCyretraTmp\\Respaldo\\";
				}
			}
		}
		/// <summary>
		/// Path.GetTempPath ends with a separator, which the main constructor needs because it
		/// appends RESPALDO\ directly.
		/// </summary>
		public LibBackUp() : this(new recBackUpSettings(), System.IO.Path.GetTempPath()) {
		}
		public LibBackUp(string valParentPathForTempFolder) : this(new recBackUpSettings(), valParentPathForTempFolder) {
		}

		// Respaldo desde las pantallas Aos: la compañía (controlador) sale de BackUpSettings, el zip va a
		// BackUpPath con el nombre BackUpFileName y el avance se informa por BWorker.
		public TelneVan.Aos.Base.ILibBackupSettings BackUpSettings { get; set; }
		public string BackUpPath { get; set; }
		public string BackUpFileName { get; set; }
		public System.ComponentModel.BackgroundWorker BWorker { get; set; }

		// Un solo zip: de la compañía actual (OneCompany) o de todas. Devuelve cuántas compañías respaldó.
		public int ExecuteZipBackUp(string valMetadata) {
			SetControllerFromBackUpSettings();
			// The count is 1 without a controller table or for OneCompany. Otherwise it is the
			// number of controller rows, so three companies give 3, all packed unfiltered into the
			// single zip.
			int companyCount = insSettings.ControllerTableName.Length == 0 || BackUpType == eBackUpType.OneCompany ? 1 : ControllerConsecutives().Count;
			// For example, BackUpPath D:\Resp and BackUpFileName Total give D:\Resp\Total.zip.
			ZipTablesOfCompany(valMetadata, System.IO.Path.Combine(BackUpPath, BackUpFileName + ".zip"));
			return companyCount;
		}

		// Un zip por compañía, cada uno con el código de la compañía tras BackUpFileName.
		public int ExecuteZipBackupIndividual(string valMetadata) {
			SetControllerFromBackUpSettings();
			// Without a controller table there is only one data set, so a single zip is made.
			if (insSettings.ControllerTableName.Length == 0) {
				return ExecuteZipBackUp(valMetadata);
			}
			System.Collections.Generic.List<int> consecutives = ControllerConsecutives();
			// OneCompany makes each pass filter rows by the current consecutive; the type becomes
			// AllCompaniesIndiv once the loop ends.
			BackUpType = eBackUpType.OneCompany;
			for (int i = 0; i < consecutives.Count; i++) {
				insSettings.ControllerCurrentConsecutive = consecutives[i];
				// Integer percentage before each company: with 4 companies the values are 0, 25,
				// 50 and 75.
				ReportProgress((i * 100) / consecutives.Count, "Respaldando compañía " + (i + 1) + " de " + consecutives.Count);
				// Consecutive 7 with BackUpFileName Total gives Total_7.zip.
				ZipTablesOfCompany(valMetadata, System.IO.Path.Combine(BackUpPath, BackUpFileName + "_" + consecutives[i] + ".zip"));
			}
			BackUpType = eBackUpType.AllCompaniesIndiv;
			return consecutives.Count;
		}

		private void SetControllerFromBackUpSettings() {
			// Initials are refreshed so the table prefix check matches the running program.
			insSettings.ProgramInitials = TelneVan.DefGen.LibDefGen.ProgramInfo.ProgramInitials;
			// The controller is copied only when both objects exist; null names become empty,
			// which disables filtering and the controller-table step.
			if (BackUpSettings != null && BackUpSettings.Controller != null) {
				insSettings.ControllerTableName = BackUpSettings.Controller.TableName ?? "";
				insSettings.ControllerConsecutiveFieldName = BackUpSettings.Controller.FieldName ?? "";
			}
		}

		private System.Collections.Generic.List<int> ControllerConsecutives() {
			System.Collections.Generic.List<int> result = new System.Collections.Generic.List<int>();
			// Each row's first column is converted to int, so the consecutive field must hold
			// numeric values.
			DataSet data = GetData(insSettings.ControllerTableName, "SELECT " + insSettings.ControllerConsecutiveFieldName + " FROM " + insSettings.ControllerTableName);
			foreach (DataRow row in data.Tables[0].Rows) {
				result.Add(Convert.ToInt32(row[0]));
			}
			return result;
		}

		// Las tablas van a la carpeta temporal (con la descripción del respaldo en Respaldo.txt) y de ahí al zip.
		private void ZipTablesOfCompany(string valMetadata, string valBackupPathAndFileName) {
			// CreateTempFolder deletes before creating, so files from a previous company never
			// reach the next zip; the finally block removes the folder even when saving or zipping
			// throws.
			CreateTempFolder();
			try {
				ReportProgress(0, "Guardando las tablas...");
				// The controller rows are saved first, because CanBackupThisTable skips the
				// controller table during the scan.
				if (SaveControllerData(TempFolder)) {
					CrossTablesAndSaveData(TempFolder);
				}
				// The description file sits in the same folder, so ZipFiles packs it with the
				// tables.
				TelneVan.Base.LibIO.WriteLineInFile(TempFolder + "Respaldo.txt", valMetadata, false);
				ReportProgress(50, "Comprimiendo...");
				ZipFiles(TempFolder, valBackupPathAndFileName, null);
				ReportProgress(100, "Respaldo finalizado");
			} finally {
				DeleteTempFolder();
			}
		}

		private void ReportProgress(int valPercent, string valMessage) {
			// ReportProgress on a worker without WorkerReportsProgress throws
			// InvalidOperationException; without a worker, progress is simply dropped.
			if (BWorker != null && BWorker.WorkerReportsProgress) {
				BWorker.ReportProgress(valPercent, new TelneVan.Aos.Base.LibNoticationBackupProgess { ProgressCompanyName = insSettings.ControllerCurrentName, ProgressMessage = valMessage });
			}
		}

		// Respaldo en la nube (mi-BackUp): configurado cuando el programa tiene su archivo de configuración en la carpeta de datos.
		public bool IsConfiguredBackUpInTheCloud() {
			return LibIO.FileExists(System.IO.Path.Combine(TelneVan.DefGen.LibDefGen.DataPath(TelneVan.DefGen.LibDefGen.ProgramInfo.ProgramInitials), "MiBackup.config"));
		}

		public bool IsValidStructureMiBackup() {
			return IsConfiguredBackUpInTheCloud();
		}

		// mi-BackUp sube a la nube los respaldos automáticos: el último es el más reciente de su carpeta.
		public DateTime DateLastCloudBackUp() {
			// Stays DateTime.MinValue when the folder is missing or holds no zip files.
			DateTime vResult = DateTime.MinValue;
			if (LibIO.DirExists(TelneVan.CommonModules.LibParametersLib.PathForAutomaticBackup)) {
				foreach (string vFile in System.IO.Directory.GetFiles(TelneVan.CommonModules.LibParametersLib.PathForAutomaticBackup, "*.zip")) {
					// The newest file is chosen by last write time, not by its name.
					DateTime vDate = System.IO.File.GetLastWriteTime(vFile);
					if (vDate > vResult) {
						vResult = vDate;
					}
				}
			}
			return vResult;
		}

		public int NumberOfDaysBacklessCloud() {
			// With no zip found the start is DateTime.MinValue, so the day count is very large.
			return LibDate.DateDiff("d", DateLastCloudBackUp(), LibDate.Today());
		}

		// Sin tabla controladora (como en LIB) el único juego de datos es lo que hay que respaldar.
		public bool ExistMfcToProcess(string valTableName) {
			// True for an empty name; otherwise true only when the SELECT returns at least one
			// row.
			return LibString.Len(valTableName) == 0 || LibDb.Db.RecordCountOfSql("SELECT * FROM " + valTableName) > 0;
		}

		public static bool UnZipFiles(string valZipFileName, string valDestinyFolder) {
			// Shows no message for a missing file and raises no progress events.
			return UnZipFiles(valZipFileName, valDestinyFolder, false, "", null);
		}

		public LibBackUp(recBackUpSettings initBackUpSettings, string valParentPathForTempFolder) {
			insSettings = initBackUpSettings;
			// Assigned through the setter, so the write check runs here; the parent path must end
			// with a separator.
			TempFolder = valParentPathForTempFolder+"RESPALDO\\";
			// Must follow the settings assignment, since the names are built from insSettings.
			this.SetSuggestedFilesNames();
		}
		public bool CreateTempFolder(){
			bool result;
			result=false;
			// The result reflects only CreateDir; the delete clears leftovers from earlier runs.
			this.DeleteTempFolder();
			result= TelneVan.Base.LibIO.CreateDir(this.TempFolder);
			return result;
		}
		public bool DeleteTempFolder(){
			bool result;
			result=false;
			result= TelneVan.IOMng.LibDirectory.DeleteDir(this.TempFolder);
			return result;
		}
		public void DeleteRstFiles() {
			// Removes only the .rst table files, leaving others such as Respaldo.txt.
			TelneVan.IOMng.LibFile.DeleteFilesWithPattern(this.TempFolder, "*.rst");
		}
		private void WriteXmlToFile(DataSet thisDataSet, string valPath, string valFileName){
			// A null data set writes no file.
			if (thisDataSet==null) return;
			string pathtoWrite;
			// valPath C:\Tmp\RESPALDO\ and name Cliente give C:\Tmp\RESPALDO\Cliente.rst;
			// FileMode.Create overwrites an existing file.
			pathtoWrite=valPath+valFileName+".rst";
			//Open stream for the file to write to
			System.IO.FileStream xmlSent=new System.IO.FileStream(pathtoWrite, System.IO.FileMode.Create);
			//Create an XmlTextWriter to write out the file
			System.Xml.XmlTextWriter writeOut=null;
			try {
				// UTF-16 text with an inline schema, so the data set can be read back with its
				// column types.
				writeOut=new System.Xml.XmlTextWriter(xmlSent, System.Text.Encoding.Unicode); 
				thisDataSet.WriteXml(writeOut,XmlWriteMode.WriteSchema);
			} finally {
				// Closing the writer also closes the stream; the stream is closed separately so it
				// is released even if the writer was never created.
				if (writeOut!=null) {
					writeOut.Close();
				}
				xmlSent.Close();
			}
		}
		private DataSet GetData(string valTableName, string valSql){
			IDbDataAdapter dataAdapter=null;
			DataSet thisDataSet=null;
			thisDataSet = new DataSet();
			dataAdapter=Db.InitDataAdapterOnlyWithSelectCommand(valSql);
			// The result of OpenDataSet replaces the empty DataSet, and valTableName names the
			// table inside it.
			thisDataSet=Db.OpenDataSet(valTableName, dataAdapter, false, true);
			return thisDataSet;
		}
		private string SqlWhereClauseForTable(string valTableName, string valMultiFileControllerFieldName, int valMFControllerFieldValue) {
			string sqlWhereClause="";
			// Filtering needs a field name, OneCompany mode and a positive value; -1 or 0 gives an
			// empty clause and the whole table. Field ConsecutivoCompania with value 3 gives "
			// WHERE ConsecutivoCompania = 3", with a leading space because the clause follows the
			// table name directly.
			if (TelneVan.Base.LibString.Len(valMultiFileControllerFieldName)>0 && BackUpType==eBackUpType.OneCompany 
				&& valMultiFileControllerFieldName.Length>0 && valMFControllerFieldValue>0) {
				sqlWhereClause=" WHERE "+valMultiFileControllerFieldName+" = "+valMFControllerFieldValue;
				// When filtering by the main controller field, a table named in OthersControllers
				// (case-insensitive) gets a second condition on that controller's current value;
				// only the first match is used.
				if (insSettings.OthersControllers.Count>0 && valMultiFileControllerFieldName.Equals(this.insSettings.ControllerConsecutiveFieldName, StringComparison.CurrentCultureIgnoreCase)) {
					foreach (MultifileController oneController in this.insSettings.OthersControllers ) {
						if (valTableName.Equals(oneController.TblName,  StringComparison.CurrentCultureIgnoreCase)) {
							sqlWhereClause+=" AND "+oneController.FieldName+" = "+oneController.Current;
							break;
						}
					}
				}
			}
			return sqlWhereClause;
		}
		private bool OpenDataSetAndSaveItAsXml(string valPath, string valTableName, string valMultiFileControllerFieldName, int valMFControllerFieldValue) {
			DataSet thisDataSet;
			string fileName= FileNameForTable(valTableName);
			thisDataSet=GetData(valTableName, "SELECT * FROM "+valTableName+this.SqlWhereClauseForTable(valTableName, valMultiFileControllerFieldName, valMFControllerFieldValue));
			WriteXmlToFile(thisDataSet, valPath, fileName);
			// Returns true whenever saving completes; failures surface as exceptions.
			return true;
		}
		public static string FileNameForTable(string valTableName){
			// Keeps the text after the first underscore as located by InStr, so prefixed tables
			// are stored under their short names.
			return LibString.Mid(valTableName, LibString.InStr(valTableName, "_")+1);
		}
		private void CrossTablesAndSaveData(string valPath) {
			DataTable schema = Db.DbTableSchema();
			string tableName;
			string tableType;
			int indexTableName;
			int indexTableType;
			// A null schema saves nothing and raises no error.
			if (schema!=null) {
				indexTableName=schema.Columns["TABLE_NAME"].Ordinal;
				indexTableType=schema.Columns["TABLE_TYPE"].Ordinal;
				for (int i=0;i<schema.Rows.Count; i++ ){
					tableName= schema.Rows[i][indexTableName].ToString();
					tableType= schema.Rows[i][indexTableType].ToString();
					this.SaveDataIntoTextFileIfTableIsValidForBackup(tableName, tableType, valPath);
				}
			}
		}
		/// <summary>
		/// Same scan as the overload above, but it updates the label and progress bar on the
		/// calling thread; Refresh forces the label to repaint inside the loop.
		/// </summary>
		private void CrossTablesAndSaveData(string valPath, Label refLblProcess, ProgressBar refPgbProcess) {
			DataTable schema = Db.DbTableSchema();
			string tableName;
			string tableType;
			int indexTableName;
			int indexTableType;
			if (schema!=null) {
				indexTableName=schema.Columns["TABLE_NAME"].Ordinal;
				indexTableType=schema.Columns["TABLE_TYPE"].Ordinal;
				if(schema.Rows.Count > 0) {
					// Maximum is set only when rows exist, and Value i+1 never exceeds it.
					refPgbProcess.Maximum=schema.Rows.Count;
					if (!refPgbProcess.Visible) {
						refPgbProcess.Visible=true;
					}
				}
				for (int i=0;i<schema.Rows.Count; i++ ){
					refLblProcess.Text="Verificando archivo "+(i+1);
					refLblProcess.Refresh();
					tableName= schema.Rows[i][indexTableName].ToString();
					tableType= schema.Rows[i][indexTableType].ToString();
					this.SaveDataIntoTextFileIfTableIsValidForBackup(tableName, tableType, valPath);
					refPgbProcess.Value=i+1;
				}
			}
		}
		internal void SaveDataIntoTextFileIfTableIsValidForBackup(string valTableName, string valTableType, string valPath) {
			bool tableIsValidForBackup;
			bool backupForTableIsSaved;
			backupForTableIsSaved=false;
			tableIsValidForBackup=CanBackupThisTable(valTableName, valTableType, this.insSettings.ProgramInitials, this.insSettings.ControllerTableName);
			if (tableIsValidForBackup) {
				// Precedence: the main controller column first; then, only in OneCompany mode, the
				// first other controller whose column the table has; otherwise the whole table.
				// Each valid table is written once.
				if (LibDb.Db.ColumnExists(valTableName, insSettings.ControllerConsecutiveFieldName)) {
					backupForTableIsSaved=true;
					OpenDataSetAndSaveItAsXml(valPath, valTableName, this.insSettings.ControllerConsecutiveFieldName, this.insSettings.ControllerCurrentConsecutive);
				} else if (this.insSettings.OthersControllers.Count>0 && BackUpType==eBackUpType.OneCompany) {
					foreach (MultifileController oneController in this.insSettings.OthersControllers ) {
						if (LibDb.Db.ColumnExists(valTableName, oneController.FieldName)) {
							backupForTableIsSaved=true;
							OpenDataSetAndSaveItAsXml(valPath, valTableName, oneController.FieldName, oneController.Current);
							break;
						}
					}
				}
				if (!backupForTableIsSaved) {
					// An empty field and -1 make SqlWhereClauseForTable return no clause.
					OpenDataSetAndSaveItAsXml(valPath, valTableName, "", -1);
				}
			}
		}
		private bool CanBackupThisTable(string valTableName, string valTableType, string valProgramInitials, string valControllerTableName) {
			bool result = false;
			// Only schema rows of type TABLE are considered, so other types such as views are
			// skipped.
			if (TelneVan.Base.LibString.S1IsEqualToS2(valTableType, "TABLE")) {
				result=!TelneVan.Base.LibString.S1IsEqualToS2(valTableName, "dtproperties");
				// The controller table is excluded because SaveControllerData writes it
				// separately.
				result=result && !TelneVan.Base.LibString.S1IsEqualToS2(valTableName, valControllerTableName);
				// The && chain short-circuits, so the prefix check and its programmer message
				// happen only for tables that passed the earlier tests.
				result=result && this.HasValidTablePrefix(valTableName, valProgramInitials);
				result =result && !IsAnyOfTheSecureLibraryTables(valTableName, valProgramInitials);
			}
			return result;
		}
		private bool IsAnyOfTheSecureLibraryTables(string valTableName, string valProgramInitials) {
			bool result;
			string tableNamePrefix;
			result=false;
			try {
				// Initials ABCD give the prefix IGABC_, so IGABC_CompanyInfo and
				// IGABC_ParametrosMsdeManager are excluded; an exception leaves the table not
				// excluded.
				tableNamePrefix="IG"+TelneVan.Base.LibString.Mid(valProgramInitials, 0,3)+"_";
				if (TelneVan.Base.LibString.S1IsEqualToS2(valTableName, tableNamePrefix+"CompanyInfo") || TelneVan.Base.LibString.S1IsEqualToS2(valTableName, tableNamePrefix+"ParametrosMsdeManager")) {
					result=true;
				}
			} catch {}
			return result;
		}
		private bool HasValidTablePrefix(string valTableName, string valProgramInitials) {
			string prefix;
			// Starts true, so an exception while building the prefix lets the table through; every
			// table without the prefix produces a programmer message.
			bool result=true;
			try {
				prefix="IG"+TelneVan.Base.LibString.Mid(valProgramInitials, 0,3)+"_";
				if (!TelneVan.Base.LibString.S1StartsWithS2(valTableName, prefix)) {
					result=false;
					LibMsg.Programmer("Prefijo inválido.\n" + valTableName +" no es tabla del programa actual. Verifique");
				}
			} catch {}
			return result;
		}
		internal bool SaveControllerData(string valPath) {
			bool result=true;
			// With no controller table nothing is saved and true is returned.
			if (insSettings.ControllerTableName.Length>0) {
				result= OpenDataSetAndSaveItAsXml(valPath, insSettings.ControllerTableName, insSettings.ControllerConsecutiveFieldName, insSettings.ControllerCurrentConsecutive);
			}
			return result;
		}
		internal bool SaveDataIntoTextFiles(Label refLblProcess, ProgressBar refPgbProcess){
			// The controller rows are saved before the table scan, and the method returns true in
			// every case that does not throw.
			if (this.SaveControllerData(TempFolder)) {
				CrossTablesAndSaveData(TempFolder, refLblProcess, refPgbProcess);
			}
			return true;
		}
		private void SetSuggestedFilesNames(){
			string todayAsKey;
			todayAsKey= TelneVan.Base.LibConvert.DateToKeyOrder(TelneVan.Base.LibDate.Today());
			mSuggestedTotalBackupFileName=this.insSettings.ProgramInitials+"Total"+todayAsKey;
			string controllerCurrentName;
			controllerCurrentName=this.insSettings.ControllerCurrentName;
			// A name like "Ventas, Norte." loses its comma, space and period, giving VentasNorte
			// followed by the date key.
			controllerCurrentName=TelneVan.Base.LibString.EraseInvalidCharsFromText(controllerCurrentName, Path.GetInvalidPathChars());
			controllerCurrentName=TelneVan.Base.LibString.EraseInvalidCharsFromText(controllerCurrentName, ";=, <>.");
			mSuggestedLongFileName=controllerCurrentName+todayAsKey;
			mSuggestedShortFileName=this.insSettings.ControllerCurrentCode +todayAsKey;
		}
		public string SuggestedFileName(TelneVan.Base.eBackUpType valBackUpType, bool valReturnLongName) {
			string result;
			// AllCompanies ignores valReturnLongName and always gives the Total name.
			if (valBackUpType==TelneVan.Base.eBackUpType.AllCompanies) {
				return this.GetSuggestedTotalBackupFileName();
			}
			if (valReturnLongName) {
				result=this.GetSuggestedLongFileName();				
			} else {
				result=this.GetSuggestedShortFileName();
			}
			return result;
		}
		internal string GetSuggestedTotalBackupFileName() {
			return mSuggestedTotalBackupFileName;
		}
		private string GetSuggestedLongFileName() {
			return mSuggestedLongFileName;
		}
		private string GetSuggestedShortFileName() {
			return mSuggestedShortFileName;
		}

		public static bool ExecuteAutomaticBackup(string valParentPathForSourceTempFolder, string valDestinyBackupFolder, string valProgramInitials, out string outNameOfCreatedZip) {
			LibBackUp backupWorker;
			recBackUpSettings settings;
			string pathAndFileNameForBackup="";
			bool zipResult=false;
			outNameOfCreatedZip=pathAndFileNameForBackup;
			// A database name containing _INVALIDA (any case) skips the backup, returning false
			// with an empty output name.
			if (TelneVan.DefGen.LibDefGen.DataBaseInfo.DataBaseName.IndexOf("_INVALIDA", StringComparison.CurrentCultureIgnoreCase)<0) {
				settings= new recBackUpSettings();
				settings.ProgramInitials=valProgramInitials;
				backupWorker = new LibBackUp(settings , valParentPathForSourceTempFolder);
				backupWorker.CreateTempFolder();
				// Only the table scan runs here, without SaveControllerData.
				backupWorker.CrossTablesAndSaveData(backupWorker.TempFolder);
				TelneVan.Base.LibIO.CreateDir(valDestinyBackupFolder);
				// Takes the next free name, so earlier backups in the folder are kept.
				pathAndFileNameForBackup=NameForZipOfAutomaticBackup(valDestinyBackupFolder, backupWorker.GetSuggestedTotalBackupFileName());
				zipResult= ZipFiles(backupWorker.TempFolder, pathAndFileNameForBackup, null);
				outNameOfCreatedZip=pathAndFileNameForBackup;
				backupWorker.DeleteTempFolder();
				settings=null;
				backupWorker=null;
			}
			return zipResult;
		}
		internal static string NameForZipOfAutomaticBackup(string valBackupPath, string valBackupFileName) {
			// Path and name are joined directly, so valBackupPath must end with a separator.
			return TelneVan.IOMng.LibFile.NextNonExistentFileNameBySuccesiveIncrement(valBackupPath+""+valBackupFileName+".zip");
		}
		internal static bool ZipFiles(string valTempFolder, string valBackupPathAndFileName, ZipEvents refEvents){
			Licenser.LicenseKey = VALID_XCEED_VERSION;
			try {
				// The old archive is removed so the zip is built fresh; errors while deleting are
				// ignored.
				if (LibIO.FileExists(valBackupPathAndFileName)) {
					LibIO.DeleteFile(valBackupPathAndFileName);
				}
			}catch{}
			DiskFile diskFile= new DiskFile(valBackupPathAndFileName);
			if (!diskFile.Exists) {
				diskFile.Create();
			}
			ZipArchive zipArchive = new ZipArchive(diskFile);
			zipArchive.DefaultCompressionMethod = CompressionMethod.Deflated;
			zipArchive.DefaultEncryptionPassword = FilePassword;
			zipArchive.AllowSpanning = true;
			DiskFolder tempFolder=new DiskFolder(valTempFolder);
			if (refEvents!=null){
				// Copies only the top-level files of the temp folder (not recursive) and replaces
				// same-named entries; "Zipping" is passed as user data to the event handlers.
				tempFolder.CopyFilesTo(refEvents, "Zipping" , zipArchive , false , true , "*.*");
			} else {
				tempFolder.CopyFilesTo(zipArchive, false, true, "*.*");
			}
			return true;
		}
		public static bool SimpleZipFiles(string valTempFolder, string valBackupPathAndFileName){
			Licenser.LicenseKey = VALID_XCEED_VERSION;
			// Nothing is deleted and no password is set, so an existing archive at the path is
			// opened and the files are added to it.
			DiskFile diskFile= new DiskFile(valBackupPathAndFileName);
			if (!diskFile.Exists) {
				diskFile.Create();
			}
			ZipArchive zipArchive = new ZipArchive(diskFile);
			zipArchive.DefaultCompressionMethod = CompressionMethod.Deflated;
			zipArchive.AllowSpanning = true;
			DiskFolder tempFolder=new DiskFolder(valTempFolder);
			tempFolder.CopyFilesTo( zipArchive , false , true , "*.*");
			return true;
		}
		internal static bool UnZipFiles(string valZipFileName, string valDestinyFolder, bool valShowMsgIfFileNotExists, string valAdditionalInfoForFileNotFoundMsg, ZipEvents refEvents) {
			Licenser.LicenseKey = VALID_XCEED_VERSION;
			DiskFile diskFile= new DiskFile(valZipFileName);
			// A missing zip returns false, with a warning only when requested.
			if (!diskFile.Exists) {
				if (valShowMsgIfFileNotExists) {
					LibMsg.Warning("El archivo especificado: '"+valZipFileName+"' no existe.\n"+valAdditionalInfoForFileNotFoundMsg);
				}
				return false;
			}
			ZipArchive zipArchive = new ZipArchive(diskFile);
			zipArchive.DefaultDecryptionPassword = FilePassword;
			zipArchive.AllowSpanning = true;
			DiskFolder destinyFolder = new DiskFolder(valDestinyFolder);
			if (refEvents!=null) {
				// Extraction is recursive and overwrites existing files in the destination.
				zipArchive.CopyFilesTo(refEvents, "Extrayendo", destinyFolder, true, true, "*.*");
			} else {
				zipArchive.CopyFilesTo(destinyFolder, true, true, "*.*");
			}
			return true;
		}
		public static bool ExecuteAutomaticBackupWithProgress(string valParentPathForSourceTempFolder, string valDestinyBackupFolder, string valProgramInitials, out string outNameOfCreatedZip){
			recBackUpSettings settings;
			bool zipResult=false;
			outNameOfCreatedZip = "";
			if (TelneVan.DefGen.LibDefGen.DataBaseInfo.DataBaseName.IndexOf("_INVALIDA", StringComparison.CurrentCultureIgnoreCase)<0) {
				valParentPathForSourceTempFolder=TelneVan.Base.LibIO.AddSlashCharToEndOfPathIfRequired(valParentPathForSourceTempFolder);
				valDestinyBackupFolder = TelneVan.Base.LibIO.AddSlashCharToEndOfPathIfRequired(valDestinyBackupFolder);
				settings = new recBackUpSettings();
				settings.ProgramInitials=valProgramInitials;
				LibFrmBackUp backup = new LibFrmBackUp();
				// The form runs an AllCompanies backup; the output name is filled only when
				// BackupResult is true.
				backup.InitLookAndFeelForAutomaticBackUp(settings, valParentPathForSourceTempFolder, valDestinyBackupFolder, eBackUpType.AllCompanies);
				backup.StartBackupProcess(true);
				zipResult = backup.BackupResult;
				if (zipResult) {
					outNameOfCreatedZip = backup.AutomaticBackUpFileName;
				}
			}
			return zipResult;
		}
		public bool FolderHasWritePermission(string valTempFolder) {
			bool result = false;
			try {
				TelneVan.Base.LibIO.CreateDir(valTempFolder);
				TelneVan.Base.LibIO.WriteLineInFile(valTempFolder+"gscfp.1", "Chequeando permiso", false);
				result= true;
			} catch (System.UnauthorizedAccessException) {
				LibMsg.PM("No tiene suficientes permisos para escribir en este directorio");
			}
			return result;
		}
		public static bool ExecuteProgrammedBackup(string valParentPathForSourceTempFolder, string valDestinyBackupFolder, string valDestinyLogFolder, string valProgramInitials) {
			bool ok = false;
			string outFileName = "";
			string lineToWrite="";
			// An invalid backup folder returns false before anything is logged.
			if (!TelneVan.Base.LibIO.IsValidExpressionAsPath(valDestinyBackupFolder)) {
				return false;
			}
			// The log goes to the backup folder when no valid log folder is given.
			if (valDestinyLogFolder.Length==0 || !TelneVan.Base.LibIO.IsValidExpressionAsPath(valDestinyLogFolder)) {
				valDestinyLogFolder=valDestinyBackupFolder;
			}
			// Path.Combine adds the separator, so initials ABC give ABC_RespaldoProgramado.log
			// inside the log folder.
			string fileNameForBackupLogFile=System.IO.Path.Combine(valDestinyLogFolder, valProgramInitials+"_RespaldoProgramado.log");
			TelneVan.Base.LibIO.CreateDir(valDestinyLogFolder);
			lineToWrite=TelneVan.Base.LibConvert.DateToKeyOrder(TelneVan.Base.LibDate.Today())+" - Iniciando proceso de respaldo a las "+TelneVan.Base.LibDate.CurrentHourAsStr;
			// Lines are appended so the log keeps every run; the closing line is written whatever
			// the result, but not if the backup throws.
			TelneVan.Base.LibIO.WriteLineInFile(fileNameForBackupLogFile, lineToWrite, true);
			ok = ExecuteAutomaticBackupWithProgress(valParentPathForSourceTempFolder, valDestinyBackupFolder, valProgramInitials, out outFileName);
			lineToWrite=TelneVan.Base.LibConvert.DateToKeyOrder(TelneVan.Base.LibDate.Today())+" - Finalizado proceso de respaldo a las "+TelneVan.Base.LibDate.CurrentHourAsStr;
			TelneVan.Base.LibIO.WriteLineInFile(fileNameForBackupLogFile, lineToWrite, true);
			return ok; 
		}
		public static bool ExecuteAutomaticBackupCurrentCompany(string valParentPathForSourceTempFolder, string valDestinyBackupFolder, recBackUpSettings refInsSettings,  out string outNameOfCreatedZip){
			bool zipResult=false;
			outNameOfCreatedZip = "";
			// Null settings throw before the database name is checked.
			if (refInsSettings==null) {
				throw new System.ApplicationException("No fue proporcionada la información de configuración para el respaldo.");
			}
			if (TelneVan.DefGen.LibDefGen.DataBaseInfo.DataBaseName.IndexOf("_INVALIDA", StringComparison.CurrentCultureIgnoreCase)<0) {
				valParentPathForSourceTempFolder=TelneVan.Base.LibIO.AddSlashCharToEndOfPathIfRequired(valParentPathForSourceTempFolder);
				valDestinyBackupFolder = TelneVan.Base.LibIO.AddSlashCharToEndOfPathIfRequired(valDestinyBackupFolder);
				LibFrmBackUp backup = new LibFrmBackUp();
				// OneCompany makes the form filter rows by the company in refInsSettings.
				backup.InitLookAndFeelForAutomaticBackUp(refInsSettings, valParentPathForSourceTempFolder, valDestinyBackupFolder, eBackUpType.OneCompany);
				backup.StartBackupProcess(true);
				zipResult = backup.BackupResult;
				if (zipResult) {
					outNameOfCreatedZip = backup.AutomaticBackUpFileName;
				}
			}
			return zipResult;
		}
	}
}
