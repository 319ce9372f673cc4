/*
 * Keeps the version record of the database and uses it to decide whether the database or the
 * program must be upgraded, and whether shared report, printing-format and table files must be
 * refreshed. ReadVersionInfo must run first. It sets the flag that chooses between the old VBA
 * table layout and the current one, which every table and field name depends on, and then loads or
 * creates the record. HasToUpgradeDatabase and HasToUpgradeProgram then compare the stored
 * versions with LibDefGen.ProgramInfo and raise the shared HasToUnzipReports flag.
 * UnzipReportsIfNeccesary and UnzipSharedFilesOrFoldersIfNeccesary read that flag later to decide
 * what to reinstall or copy.
 */
using System;
using System.Data;
using static LibDb;
using TelneVan.Base;
using TelneVan.DefGen;
using TelneVan.Navigator;
using TelneVan.Reportes;
using TelneVan.Utilities;
using TelneVan.IOMng;
using System.IO;
using System.Text;

namespace TelneVan.CommonModules
{
   public class LibVersionNav : LibBaseNavigator
   {
      #region Variable locales
      private string mInitialsOfProgram;
      private string mDataBaseCurrentVersion;
      private string mProgramCurrentVersion;
      private string mProgramOldVersion;
      /// <summary>
      /// This is shared state. HasToUpgradeDatabase and HasToUpgradeProgram raise it,
      /// DoFinalValidationsToHasToUnzipReports recomputes it, and the unzip and copy methods read
      /// it.
      /// </summary>
      private bool mHasToUnzipReports;
      /// <summary>
      /// Set by ReadVersionInfo and false until then. It switches GetTableName and the GetFN_
      /// methods between the old VBA names and the current ones.
      /// </summary>
      private bool mIsAccesingToOldVbaTableStructure;
      #endregion

      #region Constructores / destructores
      public LibVersionNav()
      {
         mIsAccesingToOldVbaTableStructure = false;
      }
      #endregion

      #region Funciones publicas
      #region Sobreescritas
      public override string MessageName()
      {
         return "Versión";
      }
      public override string ClassName()
      {
         return "LibVersionNav";
      }
      /// <summary>
      /// In the old layout the table is VersionContabil when the running program's initials equal
      /// the WinCont product's, and Version otherwise. The current layout uses GetTablePrefix plus
      /// Version.
      /// </summary>
      public override string GetTableName()
      {
         if (mIsAccesingToOldVbaTableStructure)
         {
            if (LibString.S1IsEqualToS2(LibDefGen.ProgramInfo.ProgramInitials, LibProduct.GetInitialsWinCont()))
               return "VersionContabil";
            else
               return "Version";
         }
         else
            return this.GetTablePrefix() + "Version";
      }
      /// <summary>
      /// Empties the four stored values and leaves the layout flag as it is.
      /// </summary>
      public override void ClrRecord()
      {
         this.InitialsOfProgram = "";
         this.DataBaseCurrentVersion = "";
         this.ProgramCurrentVersion = "";
         this.ProgramOldVersion = "";
      }
      #endregion

      #region Propiedades
      public string InitialsOfProgram
      {
         get { return mInitialsOfProgram; }
         // The value goes through LibString.Mid with length 5, the width SQLCreateTable gives this
         // column. The three version properties use 4, matching their columns.
         set { mInitialsOfProgram = LibString.Mid(value, 0, 5); }
      }
      public string DataBaseCurrentVersion
      {
         get { return mDataBaseCurrentVersion; }
         set { mDataBaseCurrentVersion = LibString.Mid(value, 0, 4); }
      }
      public string ProgramCurrentVersion
      {
         get { return mProgramCurrentVersion; }
         set { mProgramCurrentVersion = LibString.Mid(value, 0, 4); }
      }
      public string ProgramOldVersion
      {
         get { return mProgramOldVersion; }
         set { mProgramOldVersion = LibString.Mid(value, 0, 4); }
      }
      #endregion
      #region Nombre de los campos en la base de datos
      /// <summary>
      /// Each GetFN_ method returns the column name for the layout chosen by
      /// mIsAccesingToOldVbaTableStructure. ProgramOldVersion has one name in both layouts, and the
      /// old-layout UPDATE statements below do not set it.
      /// </summary>
      public string GetFN_InitialsOfProgram()
      {
         if (mIsAccesingToOldVbaTableStructure)
            return "fldSiglasPrograma";
         else
            return "InitialsOfProgram";
      }
      public string GetFN_DataBaseCurrentVersion()
      {
         if (mIsAccesingToOldVbaTableStructure)
            return "fldVersionBDD";
         else
            return "DataBaseCurrentVersion";
      }
      public string GetFN_ProgramCurrentVersion()
      {
         if (mIsAccesingToOldVbaTableStructure)
            return "fldVersionPrograma";
         else
            return "ProgramCurrentVersion";
      }
      public string GetFN_ProgramOldVersion()
      {
         return "ProgramOldVersion";
      }
      #endregion

      public override Boolean CanBeChoosen(eAccionSR valAction, bool valShowMessage)
      {

         return true;
      }
      public override Boolean CanBeInserted()
      {

         return true;
      }
      public override string PrimaryKeyFields()
      {
         return GetFN_InitialsOfProgram();
      }
      /// <summary>
      /// Returns true as soon as one of the four columns in mDataRow is null or differs from its
      /// property. Columns after the first differing one are not checked.
      /// </summary>
      public override Boolean RecordWasModifiedByCurrentUser()
      {
         Boolean mResult = false;

         if (FieldIsNullOrDifferentTo(GetFN_InitialsOfProgram(), this.InitialsOfProgram))
         {
            mResult = true;
         }
         else if (FieldIsNullOrDifferentTo(GetFN_DataBaseCurrentVersion(), this.DataBaseCurrentVersion))
         {
            mResult = true;
         }
         else if (FieldIsNullOrDifferentTo(GetFN_ProgramCurrentVersion(), this.ProgramCurrentVersion))
         {
            mResult = true;
         }
         else if (FieldIsNullOrDifferentTo(GetFN_ProgramOldVersion(), this.ProgramOldVersion))
         {
            mResult = true;
         }

         return mResult;
      }
      /// <summary>
      /// The key column is written only on Insertar, so other actions leave it as read. A column is
      /// skipped whenever ColumnInTable reports it absent, so a table without ProgramOldVersion
      /// still gets the other values.
      /// </summary>
      public override void SetDataSetWithValues(eAccionSR valAction)
      {
         if ((valAction == eAccionSR.Insertar) && ColumnInTable(GetFN_InitialsOfProgram()))
         {
            mDataRow[GetFN_InitialsOfProgram()] = this.InitialsOfProgram;
         }
         if (ColumnInTable(GetFN_DataBaseCurrentVersion()))
         {
            mDataRow[GetFN_DataBaseCurrentVersion()] = this.DataBaseCurrentVersion;
         }
         if (ColumnInTable(GetFN_ProgramCurrentVersion()))
         {
            mDataRow[GetFN_ProgramCurrentVersion()] = this.ProgramCurrentVersion;
         }
         if (ColumnInTable(GetFN_ProgramOldVersion()))
         {
            mDataRow[GetFN_ProgramOldVersion()] = this.ProgramOldVersion;
         }
      }
      /// <summary>
      /// Does nothing when no row is loaded. Missing columns are skipped, so their properties keep
      /// whatever they held before.
      /// </summary>
      public override void SetValuesWithDataSet()
      {
         if (mDataRow == null) return;

         if (ColumnInTable(GetFN_InitialsOfProgram()) && (mDataRow[GetFN_InitialsOfProgram()] != null))
         {
            this.InitialsOfProgram = mDataRow[GetFN_InitialsOfProgram()].ToString();
         }
         if (ColumnInTable(GetFN_DataBaseCurrentVersion()) && (mDataRow[GetFN_DataBaseCurrentVersion()] != null))
         {
            this.DataBaseCurrentVersion = mDataRow[GetFN_DataBaseCurrentVersion()].ToString();
         }
         if (ColumnInTable(GetFN_ProgramCurrentVersion()) && (mDataRow[GetFN_ProgramCurrentVersion()] != null))
         {
            this.ProgramCurrentVersion = mDataRow[GetFN_ProgramCurrentVersion()].ToString();
         }
         if (ColumnInTable(GetFN_ProgramOldVersion()) && (mDataRow[GetFN_ProgramOldVersion()] != null))
         {
            this.ProgramOldVersion = mDataRow[GetFN_ProgramOldVersion()].ToString();
         }
      }
      /// <summary>
      /// Builds CREATE TABLE text with character columns of widths 5, 4, 4 and 4 plus a timestamp
      /// column. Only the initials column is NOT NULL, under a constraint named nn, then the table
      /// name, then InitialsOf.
      /// </summary>
      public override String SQLCreateTable()
      {
         String mResutl = "";
         mResutl = LibDb.Sql.CreateTable(GetTableName()) + " ( ";

         mResutl = mResutl + GetFN_InitialsOfProgram() + LibDb.Sql.VarCharTypeForDb(5) + " CONSTRAINT nn" + GetTableName() +"InitialsOf NOT NULL, ";
         mResutl = mResutl + GetFN_DataBaseCurrentVersion() + LibDb.Sql.VarCharTypeForDb(4) + ", ";
         mResutl = mResutl + GetFN_ProgramCurrentVersion() + LibDb.Sql.VarCharTypeForDb(4) + ", ";
         mResutl = mResutl + GetFN_ProgramOldVersion() + LibDb.Sql.VarCharTypeForDb(4) + ", ";
         mResutl = mResutl + GetFN_TimeStamp() + LibDb.Sql.TimeStampTypeForDb() + ")";

         return mResutl;
      }
      /// <summary>
      /// The WHERE text starts from an empty string, so the single condition on the initials column
      /// is the whole clause.
      /// </summary>
      public Boolean SearchByInitialsOfProgram(string valInitialsOfProgram, Boolean valSetValues)
      {
         String SqlWhereClause;
         SqlWhereClause = LibDb.Sql.SqlValueWithAnd("", GetFN_InitialsOfProgram(), valInitialsOfProgram);
         return SearchBySqlWhereClause(SqlWhereClause, valSetValues);
      }
      /// <summary>
      /// Fills the row from the running program, with both the current and the old program version
      /// set to ProgramVersion. The error text that InsertRecord returns is discarded.
      /// </summary>
      public override void InsertDefaultRecords()
      {
         this.InitialsOfProgram = LibDefGen.ProgramInfo.ProgramInitials;
         this.ProgramCurrentVersion = LibDefGen.ProgramInfo.ProgramVersion;
         this.ProgramOldVersion = LibDefGen.ProgramInfo.ProgramVersion;
         this.DataBaseCurrentVersion = LibDefGen.ProgramInfo.DataBaseVersion;
         String ErrorDescription;
         InsertRecord(out ErrorDescription);
      }
      #endregion

      #region Funciones privadas
      private Boolean HasToUnzipReports
      {
         get { return mHasToUnzipReports; }
         set
         {
            mHasToUnzipReports = value;
         }

      }


      /// <summary>
      /// The layout flag is set before anything else because GetTableName depends on it. A missing
      /// table is created and outHadToCreateTable is set, with no row loaded. Otherwise the row
      /// found by SearchBySqlWhereClause with an empty WHERE clause is loaded into the properties.
      /// Returns false when creation or the search fails.
      /// </summary>
      public bool ReadVersionInfo(out Boolean outHadToCreateTable, Boolean valIsAccesingToOldVbaStructure)
      {
         Boolean result = false;
         outHadToCreateTable = false;
         mIsAccesingToOldVbaTableStructure = valIsAccesingToOldVbaStructure;
         if (!Db.TableExists(GetTableName()))
         {
            if (CreateTable(false))
            {
               result = true;
               outHadToCreateTable = true;
            }
         }
         else
            result = SearchBySqlWhereClause("",true);
         return result;

      }
      /// <summary>
      /// A newly created table always needs an upgrade. A stored database version equal to or above
      /// the program's needs none, and any other stored version does. For example, stored 3.10
      /// against program 3.20 is neither equal nor greater, so the result is true. A true result
      /// also raises HasToUnzipReports, while false leaves the flag unchanged.
      /// </summary>
      public Boolean HasToUpgradeDatabase(Boolean valTableWasRecentlyCreated)
      {
         Boolean mResult;
         if (valTableWasRecentlyCreated)
         {
            mResult = true;
         }
         else if (this.DBVersionMatch() || this.DBVersionIsGreaterThanCurrent())
         {
            mResult = false;
         }
         else
         {
            this.HasToUnzipReports = true;
            mResult = true;
         }
         if (mResult) this.HasToUnzipReports = true;
         return mResult;
      }

      /// <summary>
      /// Returns true when the program must not go on: the database is newer than the program, or
      /// the stored program version is newer than the running one. Each of these cases shows an
      /// error. When the running program is newer, the stored version is updated in place, reports
      /// are flagged for reinstall, the version is added to the installed-version history, and the
      /// result stays false.
      /// </summary>
      public Boolean HasToUpgradeProgram()
      {
         Boolean mResult = false;

         if (this.DBVersionIsGreaterThanCurrent())
         {
            TelneVan.Base.LibMsg.Error("Está ejecutando el programa contra una base de datos de versión superior.\nDebe actualizar su programa para poder ejecutarlo.");
            mResult = true;
         }
         else if (this.ProgramVersionIsGreaterThanCurrent())
         {
            TelneVan.Base.LibMsg.Error("Usted está ejecutando una versión anterior de su programa. Debe actualizarlo.");
            mResult = true;
         } 
         else if (this.ProgramVersionIsLessThanCurrent())
         {
            string SqlUpgradeVersion;

            // Within one UPDATE the right-hand sides read the row as it was before the update, so
            // ProgramOldVersion receives the previous ProgramCurrentVersion. For example, stored
            // 3.10 with running 3.20 leaves old at 3.10 and current at 3.20. The old layout sets
            // only the current version.
            if (mIsAccesingToOldVbaTableStructure)
            {
               SqlUpgradeVersion = "UPDATE " + this.GetTableName() + " SET " + this.GetFN_ProgramCurrentVersion() + " = " + LibDb.Sql.ToSqlValue(LibDefGen.ProgramInfo.ProgramVersion);
            }
            else
            {
               SqlUpgradeVersion = "UPDATE " + this.GetTableName() + " SET " + this.GetFN_ProgramOldVersion() + " = " + this.GetFN_ProgramCurrentVersion() + ", " + this.GetFN_ProgramCurrentVersion() + " = " + LibDb.Sql.ToSqlValue(LibDefGen.ProgramInfo.ProgramVersion);
            }
            
            LibDb.Db.Execute(SqlUpgradeVersion);
            HasToUnzipReports = true;
            LibInstalledVersionNav nav = new LibInstalledVersionNav(mIsAccesingToOldVbaTableStructure);
            nav.AddThisVersionToHistory();
         }


         return mResult;
      }

      Boolean DBVersionMatch()
      {

         return LibString.S1IsEqualToS2(this.DataBaseCurrentVersion, LibDefGen.ProgramInfo.DataBaseVersion);
      }

      Boolean DBVersionIsGreaterThanCurrent()
      {

         return LibString.S1IsGreaterThanS2(this.DataBaseCurrentVersion, LibDefGen.ProgramInfo.DataBaseVersion);
      }

      Boolean ProgramVersionIsGreaterThanCurrent()
      {

         return LibString.S1IsGreaterThanS2(this.ProgramCurrentVersion, LibDefGen.ProgramInfo.ProgramVersion);
      }

      Boolean ProgramVersionIsLessThanCurrent()
      {

         return LibString.S1IsLessThanS2(this.ProgramCurrentVersion, LibDefGen.ProgramInfo.ProgramVersion);
      }

      /// <summary>
      /// True when the parameters table enables automatic restructuring or the session carries the
      /// upgrade-database parameter. The table is checked first.
      /// </summary>
      public Boolean CanRestructureDB()
      {
         Boolean mResult = false;
         if (CanExecuteAutomaticRestructure())
         {
            mResult = true;
         }
         else if (LibSpecialSession.IsActiveUpgradeDbParameter())
         {
            mResult = true;
         }
         return mResult;

      }

      /// <summary>
      /// Reads only the first row of the parameters table, and a missing table or an empty table
      /// gives false. The flag text is turned into a boolean by LibConvert.SNToBool.
      /// LibMsdeMng.CanExecuteAutomaticRestructure runs the same check against a database it is
      /// given, while this one uses Db.
      /// </summary>
      private Boolean CanExecuteAutomaticRestructure()
      {
         LibMsdeMng insMsdeMng;
         DataTable dtResultset;
         Boolean result = false;
         insMsdeMng = new LibMsdeMng();
         if (Db.TableExists(insMsdeMng.GetTableName()))
         {
            dtResultset = Db.OpenResulsetAsTable("SELECT * FROM " + insMsdeMng.GetTableName());
            if ((dtResultset != null) && (dtResultset.Rows.Count > 0) &&
            (dtResultset.Rows[0][insMsdeMng.GetFN_AutomaticRestructuring()] != null))
            {
               result = LibConvert.SNToBool(dtResultset.Rows[0][insMsdeMng.GetFN_AutomaticRestructuring()].ToString());
            }
         }
         insMsdeMng = null;
         return result;
      }

      public Boolean InitialsOfCurrentProgramMatch()
      {
         return (LibString.S1IsEqualToS2(this.InitialsOfProgram, LibDefGen.ProgramInfo.ProgramInitials));
      }

      /// <summary>
      /// Returns the statement without running it. Unlike the UPDATE in HasToUpgradeProgram, it
      /// also sets DataBaseCurrentVersion. In the current layout it moves the previous program
      /// version into ProgramOldVersion within the same statement.
      /// </summary>
      public string SqlUpgradeVersionInfo()
      {
         String strSQL;

         if (mIsAccesingToOldVbaTableStructure)
         {
            strSQL = "UPDATE " + this.GetTableName() + " SET " + this.GetFN_ProgramCurrentVersion() + " = "
            + LibDb.Sql.ToSqlValue(LibDefGen.ProgramInfo.ProgramVersion)
            + ", " + this.GetFN_DataBaseCurrentVersion() + " = "
            + LibDb.Sql.ToSqlValue(LibDefGen.ProgramInfo.DataBaseVersion);
         }
         else
         {
            strSQL = "UPDATE " + this.GetTableName() + " SET " + this.GetFN_ProgramOldVersion() + " = " + this.GetFN_ProgramCurrentVersion() + ", "
            + this.GetFN_ProgramCurrentVersion() + " = "
            + LibDb.Sql.ToSqlValue(LibDefGen.ProgramInfo.ProgramVersion)
            + ", " + this.GetFN_DataBaseCurrentVersion() + " = "
            + LibDb.Sql.ToSqlValue(LibDefGen.ProgramInfo.DataBaseVersion);
         }

         return strSQL;
      }

      /// <summary>
      /// First DoFinalValidationsToHasToUnzipReports adjusts the flag. If a reinstall is needed,
      /// the original reports are installed and older report zips are removed when the install
      /// succeeds. Otherwise a version marker file in the reports path is checked, and when it is
      /// absent the user is asked whether to reinstall. Neither install path runs while
      /// LibApp.IsRunningFromIde is true. Any exception is shown by LibError.Show.
      /// </summary>
      public Boolean UnzipReportsIfNeccesary()
      {
         Boolean mResult = false;
         StringBuilder message = new StringBuilder();
         string outOption = "";
         bool isCanceled = false;
         try
         {
            if (!LibString.S1IsEqualToS2(LibDefGen.ProgramInfo.ProgramInitials, LibProduct.GetInitialsBugs())
               && !LibString.S1IsEqualToS2(LibDefGen.ProgramInfo.ProgramInitials, LibProduct.GetInitialsAdmInterno()))
            {// No se pregunta por las versiones de reportes originales en Bugs
               DoFinalValidationsToHasToUnzipReports(HasToUnzipReports);
               if (HasToUnzipReports && !LibApp.IsRunningFromIde())
               {
                  if (LibReport.InstallOriginalReports(LibDefGen.ProgramInfo.ProgramInitials, LibDefGen.ProgramInfo.ProgramVersion,
                     LibWorkPaths.ProgramDir, LibWorkPaths.LogicUnitDir, LibWorkPaths.OriginalReportDir, true))
                  {
                     DeleteOlderReportZipFiles();
                  }
               }
               else if (!LibApp.IsRunningFromIde())
               {
                  // The marker name is the initials, then Version_, then the version with its dots
                  // removed, then .txt. For example, version 3.20 gives Version_320.txt after the
                  // initials.
                  string verFile = LibWorkPaths.PathOfReports(LibDefGen.ProgramInfo.ProgramInitials, true)
                     + LibDefGen.ProgramInfo.ProgramInitials + "Version_" + LibString.Replace(LibDefGen.ProgramInfo.ProgramVersion, ".", "") + ".txt";
                  if (!LibIO.FileExists(verFile))
                  {
                     message.Append("Aparentemente los reportes disponibles en la ruta: '");
                     message.Append(LibWorkPaths.PathOfReports(LibDefGen.ProgramInfo.ProgramInitials, true));
                     message.AppendLine("' no se corresponden con esta versión de software.");
                     message.AppendLine();
                     message.Append("Es posible que en su computador u otros computadores de la organización tenga establecida de forma incorrecta la Unidad Lógica del Servidor de datos. ");
                     message.AppendLine("Informe al personal encargado para su revisión y corrección antes de continuar operando el sistema.");
                     message.AppendLine();
                     message.Append("Si aún así desea que el software intente la actualización en este momento, presione la opción [Actualizar], de lo contrario presione la opción [Cerrar].");
                     outOption = LibMsg.RequestOption("Versión de Reportes Originales Incorrecta",
                        message.ToString(), new string[] { "Actualizar", "Cerrar" }, out isCanceled);
                     // Cancelling the dialog or choosing Cerrar skips the install. The old zips
                     // are deleted only when InstallOriginalReports reports success.
                     if (!isCanceled && outOption.Equals("Actualizar", StringComparison.CurrentCultureIgnoreCase)
                     && LibReport.InstallOriginalReports(LibDefGen.ProgramInfo.ProgramInitials, LibDefGen.ProgramInfo.ProgramVersion,
                     LibWorkPaths.ProgramDir, LibWorkPaths.LogicUnitDir, LibWorkPaths.OriginalReportDir, true))
                     {
                        DeleteOlderReportZipFiles();
                     }
                  }
               }
            }
         }
         catch (Exception ex)
         {
            LibError.Show(ex);
         }
         return mResult;
      }
      /// <summary>
      /// Deletes every file in the application folder that matches Reportes, then the initials,
      /// then _*.zip, except the one for the running version. For example, initials XYZ and version
      /// 3.20 keep ReportesXYZ_320.zip.
      /// </summary>
      private void DeleteOlderReportZipFiles()
      {
         string fileName;
         System.IO.DirectoryInfo dirInfo = new DirectoryInfo(LibApp.AppPath());
         System.IO.FileInfo[] zipFilesInfo = dirInfo.GetFiles("Reportes" + LibDefGen.ProgramInfo.ProgramInitials + "_*.zip");
         fileName = "Reportes" + LibDefGen.ProgramInfo.ProgramInitials + "_" + LibString.Replace(LibDefGen.ProgramInfo.ProgramVersion, ".", "") + ".zip";
         foreach (FileInfo zipFileInfo in zipFilesInfo)
         {
            if (!LibString.S1IsEqualToS2(zipFileInfo.Name, fileName))
            {
               zipFileInfo.Delete();
            }
         }
      }

      /// <summary>
      /// Overrides the incoming value. A missing OriginalReportDir, or one with no .rpx file,
      /// forces true. Otherwise single-user, multi-user master and demo installations keep
      /// valNewValue, and an additional user of a multi-user version that is not a demo gets false.
      /// </summary>
      void DoFinalValidationsToHasToUnzipReports(Boolean valNewValue)
      {
         if (!LibIO.DirExists(LibWorkPaths.OriginalReportDir))
         {
            mHasToUnzipReports = true;
         }
         else if (!LibFile.ExistFilesWithPatternInPath(LibWorkPaths.OriginalReportDir, "*.rpx"))
         {
            mHasToUnzipReports = true;
         }
         else if (LibDefGen.IsMultiUserVersion && !LibDefGen.IsAdditionalUser)
         {
            mHasToUnzipReports = valNewValue;
         }
         else if (!LibDefGen.IsMultiUserVersion)
         {
            mHasToUnzipReports = valNewValue;
         }
         else if (LibDefGen.IsDemoProgram)
         {
            mHasToUnzipReports = valNewValue;
         }
         else
         {
            mHasToUnzipReports = false;
         }
      }

      /// <summary>
      /// False only for an additional user of a multi-user version that is not a demo. Every other
      /// combination gives true.
      /// </summary>
      private bool IsDemoXorMonouserXorMultiuserMasterApplication()
      {
         bool mResult = false;
         if (LibDefGen.IsMultiUserVersion && !LibDefGen.IsAdditionalUser)
         {
            mResult = true;
         }
         else if (!LibDefGen.IsMultiUserVersion)
         {
            mResult = true;
         }
         else if (LibDefGen.IsDemoProgram)
         {
            mResult = true;
         }
         return mResult;
      }

      /// <summary>
      /// A missing PrintingFormatDir, or one with no .ID files, forces true. Otherwise the caller's
      /// value is kept only where IsDemoXorMonouserXorMultiuserMasterApplication is true, and the
      /// result is false for the rest.
      /// </summary>
      private Boolean GetHasToUpgradeIDFiles(Boolean valValue)
      {
         Boolean mResult;
         if (!LibIO.DirExists(LibWorkPaths.PrintingFormatDir))
         {
            mResult = true;
         }
         else if (!LibFile.ExistFilesWithPatternInPath(LibWorkPaths.PrintingFormatDir, "*.ID"))
         {
            mResult = true;
         }
         else if (IsDemoXorMonouserXorMultiuserMasterApplication())
         {
            mResult = valValue;
         }
         else
         {
            mResult = false;
         }
         return mResult;
      }

      /// <summary>
      /// A missing TablesDir, no .txt files in it, a missing PathOfTablesRst(false) folder or no
      /// .rst files in that folder forces true. Otherwise the value is kept only where
      /// IsDemoXorMonouserXorMultiuserMasterApplication is true.
      /// </summary>
      private Boolean GetHasToUpgradeImportTablesFiles(Boolean valValue)
      {
         Boolean mResult;
         if (!LibIO.DirExists(LibWorkPaths.TablesDir))
         {
            mResult = true;
         }
         else if (!LibFile.ExistFilesWithPatternInPath(LibWorkPaths.TablesDir, "*.txt"))
         {
            mResult = true;
         }
         else if (!LibIO.DirExists(LibWorkPaths.PathOfTablesRst(false)))
         {
            mResult = true;
         }
         else if (!LibFile.ExistFilesWithPatternInPath(LibWorkPaths.PathOfTablesRst(false), "*.rst"))
         {
            mResult = true;
         }
         else if (IsDemoXorMonouserXorMultiuserMasterApplication())
         {
            mResult = valValue;
         }
         else
         {
            mResult = false;
         }
         return mResult;
      }


      /// <summary>
      /// Returns true whenever no exception escapes, including when the Bugs or AdmInterno initials
      /// skip all the work. An exception gives false and shows no message. Success messages appear
      /// only when valShowMsg is set and the copy reports success.
      /// </summary>
      public Boolean UnzipSharedFilesOrFoldersIfNeccesary(Boolean valDoUnzipReports, Boolean valShowMsg)
      {
         Boolean mResult = false;
         try
         {
            if (!LibString.S1IsEqualToS2(LibDefGen.ProgramInfo.ProgramInitials, LibProduct.GetInitialsBugs())
               && !LibString.S1IsEqualToS2(LibDefGen.ProgramInfo.ProgramInitials, LibProduct.GetInitialsAdmInterno()))
            {// No se instala formato de impresión ni maestros en Bugs
               // The flag is captured before the optional report step, so both copy decisions use
               // the value set by the upgrade checks, not the value
               // DoFinalValidationsToHasToUnzipReports may write. Printing formats pass it through
               // GetHasToUpgradeIDFiles, and tables use it as is.
               Boolean HasToUpgradeFiles = HasToUnzipReports;
               if (valDoUnzipReports)
               {
                  UnzipReportsIfNeccesary();
               }
               if (CopyFolderOfPrintingFormat(GetHasToUpgradeIDFiles(HasToUpgradeFiles)))
               {
                  if (valShowMsg)
                     LibMsg.Success("Ha sido actualizado el directorio de " + LibWorkPaths.FolderNamePrintingFormat + ".");
               }
               if (CopyFolderOfTables(HasToUpgradeFiles))
               {
                  if (valShowMsg)
                     LibMsg.Success("Ha sido actualizado el directorio de " + LibWorkPaths.FolderNameTables + ".");
               }
            }
            mResult = true;
         }
         catch
         {
         }
         return mResult;
      }

      /// <summary>
      /// Copies the FolderNamePrintingFormat folder next to the executable into PrintingFormatDir.
      /// Returns false when not asked to copy, when running from the IDE, or after an exception,
      /// which is shown.
      /// </summary>
      private Boolean CopyFolderOfPrintingFormat(Boolean valHasToUpgradeFiles)
      {
         string sourceDirName, destDirName;
         bool result = false;
         try
         {
            if (valHasToUpgradeFiles && !LibApp.IsRunningFromIde())
            {
               sourceDirName = LibApp.AppPath() + LibWorkPaths.FolderNamePrintingFormat + "\\";
               destDirName = LibWorkPaths.PrintingFormatDir;
               result = LibDirectory.CopyFolder(sourceDirName, destDirName, true);
            }
         }
         catch (Exception ex)
         {
            LibError.Show(ex);
         }
         return result;
      }

      /// <summary>
      /// Works like CopyFolderOfPrintingFormat, but copies the FolderNameTables folder into
      /// TablesDir.
      /// </summary>
      private Boolean CopyFolderOfTables(Boolean valHasToUpgradeFiles)
      {
         string sourceDirName, destDirName;
         bool result = false;
         try
         {
            if (valHasToUpgradeFiles && !LibApp.IsRunningFromIde())
            {
               sourceDirName = LibApp.AppPath() + LibWorkPaths.FolderNameTables + "\\";
               destDirName = LibWorkPaths.TablesDir;
               result = LibDirectory.CopyFolder(sourceDirName, destDirName, true);
            }
         }
         catch (Exception ex)
         {
            LibError.Show(ex);
         }
         return result;
      }
      #endregion
   }
}
