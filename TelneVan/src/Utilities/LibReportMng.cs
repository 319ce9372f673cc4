/*
 * Finds the on-disk path of a report layout (.rpx) file by looking it up in a report registry
 * table in a database and then probing report folders under a source-control working tree. The
 * entry point PathOfRpxFile opens a lazily created connection, searches the registry for the
 * current program, falls back to a record held by another program, or asks a programmer to
 * register the report. It then builds the folder from the record's source program and application
 * type and probes the Usuario, Original, Informatica and library folders. All state is static and
 * shared: the connection pair, the last row found, the source program and type, and the
 * programmer's identity. Other helpers insert registry records, fill combo and list boxes with
 * program initials or branch names, and list origin programs.
 */
using System;
using System.Data;
using System.Windows.Forms;
using TelneVan.Base;
using TelneVan.DB;
using TelneVan.DefGen;
using TelneVan.DbAdo;
using TelneVan.IOMng;

namespace TelneVan.Utilities
{
    internal class LibReportMng
    {
        public LibReportMng()
        { }
        /// <summary>
        /// Connection to the registry database, created by InitializeAccessToDataBase and reused by
        /// OpenManagerObjects while it and mInsSql are both set; PathOfRpxFile clears both at its
        /// end, so its next call reconnects.
        /// </summary>
        static QAdvDb mInsDB = null;
        /// <summary>
        /// SQL text builder matched to the connected database type and date format; it is only
        /// created when the connection succeeds.
        /// </summary>
        private static QAdvSql mInsSql = null;
        /// <summary>
        /// Row returned by the last successful SearchBySql. A failed search leaves the previous row
        /// in place, so callers read it only after a search has returned true.
        /// </summary>
        private static DataRow mDataRow;
        /// <summary>
        /// Source program and application type of the report found last. PathOfRpxFile reads them
        /// to choose the report folder, so every path that returns success must set them first.
        /// </summary>
        private static string mSourceProgramInitials;
        private static string mSourceAppType;
        /// <summary>
        /// Programmer identity captured by ReadProgrammerName and used when a new registry record
        /// is written.
        /// </summary>
        private static string mUserName;
        private static string mProgrammerLastAndFirstName;
        private static string GetTableName()
        { return "Reporte"; }
        private static string GetTableNameBranch()
        { return "Branch"; }
        private static string GetFN_SiglasProgramaActual()
        { return "SiglasProgramaActual"; }
        private static string GetFN_NombreDelFile()
        { return "NombreDelFile"; }
        private static string GetFN_SiglasProgramaDeOrigen()
        { return "SiglasProgramaDeOrigen"; }
        private static string GetFN_TipoDeAplicacion()
        { return "TipoDeAplicacion"; }
        private static string GetFN_ElaboradoPor()
        { return "ElaboradoPor"; }
        private static string GetFN_Status()
        { return "Status"; }
        private static string GetFN_FechaUltModDelFile()
        { return "FechaUltModDelFile"; }
        private static string GetFN_Observaciones()
        { return "Observaciones"; }
        private static string GetFN_AplicaParaInstalacion()
        { return "AplicaParaInstalacion"; }
        private static string GetFN_EsFileDeBranch()
        { return "EsFileDeBranch"; }
        private static string GetFN_NombreOperador()
        { return "NombreOperador"; }
        private static string GetFN_FechaUltimaModificacion()
        { return "FechaUltimaModificacion"; }
        /// <summary>
        /// The registry table stores the branch in NombreDelBranch, and any other table, such as
        /// Branch, uses Nombre. GetFN_NombreDelBranch("Branch") therefore yields "Nombre".
        /// </summary>
        private static string GetFN_NombreDelBranch(string valTableName)
        {
            if (valTableName == GetTableName())
            {
                return "NombreDelBranch";
            }
            else
            {
                return "Nombre";
            }
        }

        /// <summary>
        /// Picks the folder that holds the registry's ini file. An empty logon server gives the
        /// fixed network path. The registry program itself running from the IDE gives the local
        /// working folder. A logon server containing srvalpha or srvbeta gives the network path,
        /// and any other server gives the local folder.
        /// </summary>
        private static string PathOfBugsIniFile()
        {
            string logonServer = LibApp.LogonServer();
            if (logonServer == "")
            {
                return @"I:\VBRMDEF\175MN4GD9R01\";
            }


            if ((LibDefGen.ProgramInfo.ProgramInitials == LibProduct.GetInitialsBugs()) && LibApp.IsRunningFromIde())
            {
                return @"c:\cvs\vba\proyectos\";
            }


            if (LibString.S1IsInS2("srvalpha", logonServer) ||
                LibString.S1IsInS2("srvbeta", logonServer))
            {
                return @"I:\VBRMDEF\175MN4GD9R01\";
            }
            else
            {
                return @"c:\cvs\vba\proyectos\";
            }
        }

        /// <summary>
        /// Builds a connector for the registry program with the chosen ini folder, and lets it read
        /// the ini and fill mInsDB through the ref parameter. An exception is shown to the user and
        /// the method returns false.
        /// </summary>
        private static bool InitializeAccessToDataBase()
        {
            bool resultOk = false;
            LibDbConnect insDB = new LibDbConnect(LibProduct.GetInitialsBugs(), PathOfBugsIniFile());
            try
            {
                resultOk = insDB.ReadIniAndConnectDataBase(ref mInsDB);
                if (resultOk)
                {
                    mInsSql = new QAdvSql(mInsDB.CurrentDataBaseType(), mInsDB.DateFormatInSqlServer);
                }
            }
            catch (Exception exc)
            {
                LibError.Show(exc);
            }
            finally
            {
                insDB = null;
            }

            return resultOk;
        }

        /// <summary>
        /// Connects only when either shared object is missing. Every public entry point calls this
        /// before building SQL, because mInsSql is needed to format values.
        /// </summary>
        private static bool OpenManagerObjects()
        {
            bool connectionOk = false;
            if (mInsDB == null || mInsSql == null)
            {
                connectionOk = InitializeAccessToDataBase();
            }
            else
            {
                connectionOk = true;
            }

            return connectionOk;
        }

        /// <summary>
        /// Needs an open mInsDB, so OpenManagerObjects must have succeeded first. The data set
        /// passed in is replaced by the one OpenDataSet returns, and the adapter comes back through
        /// the ref parameter.
        /// </summary>
        private static void InitAndFillDataSetWithSql(ref IDbDataAdapter refDataAdapter, ref DataSet refDataSet,
                                               string valSql, string valDataSetName)
        {
            if (refDataSet == null)
            {
                refDataSet = new DataSet();
            }

            if (refDataSet != null)
            {
                refDataAdapter = mInsDB.InitDataAdapter(valSql);
                refDataSet = mInsDB.OpenDataSet(valDataSetName, refDataAdapter, false, true);
            }
        }

        /// <summary>
        /// Keeps only the first row of the result in mDataRow. When several records match, the
        /// ORDER BY in the search SQL decides which one wins.
        /// </summary>
        private static bool SearchBySql(string valSql)
        {
            bool resultOk;
            IDbDataAdapter dataAdapter = null;
            DataSet ds = null;

            resultOk = false;
            InitAndFillDataSetWithSql(ref dataAdapter, ref ds, valSql, "Search");
            if (ds.Tables[0].Rows.Count > 0)
            {
                mDataRow = ds.Tables[0].Rows[0];
                resultOk = true;
            }

            return resultOk;
        }

        /// <summary>
        /// Joins the conditions with AND, starting from an empty clause: program initials, file
        /// name, then optionally Status "0" (the value InsertRecordOfReport writes for new records)
        /// and the install flag. The result has the form SELECT * FROM Reporte plus the where
        /// clause, ordered by program initials and file name.
        /// </summary>
        private static string SqlSearchByProgramInitialsAndFileName(string valProgramInitials, string valFileName,
                                                             bool valOnlyWithStatusAsset, bool valOnlyThoseThatApplyForInstall)
        {
            string whereToSearch = "";

            whereToSearch = mInsSql.SqlValueWithAnd(whereToSearch,
                                                 GetFN_SiglasProgramaActual(), valProgramInitials);

            whereToSearch = mInsSql.SqlValueWithAnd(whereToSearch, GetFN_NombreDelFile(), valFileName);

            if (valOnlyWithStatusAsset)
            {
                whereToSearch = mInsSql.SqlValueWithAnd(whereToSearch, GetFN_Status(), "0");
            }

            if (valOnlyThoseThatApplyForInstall)
            {
                whereToSearch = mInsSql.SqlValueWithAnd(whereToSearch, GetFN_AplicaParaInstalacion(),
                                                        LibConvert.BoolToSN(true));
            }

            whereToSearch = "SELECT * FROM " + GetTableName() + mInsSql.WhereSql(whereToSearch) +
                            " ORDER BY " + GetFN_SiglasProgramaActual() + ", " + GetFN_NombreDelFile();
            return whereToSearch;
        }

        /// <summary>
        /// Never filters on the install flag. The third argument limits the search to records with
        /// Status "0".
        /// </summary>
        private static bool SearchByProgramInitialsAndFileName(string valProgramInitials, string valFileName,
                                                              bool valBuscarSoloLosActivos)
        {
            return SearchBySql(SqlSearchByProgramInitialsAndFileName(valProgramInitials, valFileName, 
                                                                     valBuscarSoloLosActivos, false));
        }

        /// <summary>
        /// Single-column equality lookup. The result lands in mDataRow through SearchBySql.
        /// </summary>
        private static bool SearchByField(string valTableName, string valFieldName, string valFieldValue)
        {
            string sqlTemp;
            sqlTemp = "SELECT * FROM " + valTableName + " WHERE " + valFieldName + " = " +
                           mInsSql.ToSqlValue(valFieldValue);
            return SearchBySql(sqlTemp);
        }

        /// <summary>
        /// Joins the first column of every row with ", ", so rows A and B give "A, B". In set
        /// format, string and DateTime columns get each value quoted, giving "'A', 'B'" for use
        /// inside an SQL IN list. Other types stay unquoted, for example "1, 2". An empty result
        /// returns "".
        /// </summary>
        public static string BuildResulsetAsString(string valSql, bool valReturnItForSqlValuesSetFormat)
        {
            IDbDataAdapter dataAdapter = null;
            DataSet ds = null;
            string initialsStr = "";

            InitAndFillDataSetWithSql(ref dataAdapter, ref ds, valSql, "DsBusqueda");
            if (ds.Tables[0].Rows.Count > 0)
            {
                string temp = "";
                // DataRow values are turned into text with ToString, so DateTime values follow the
                // current culture's format.
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    if (temp != "")
                    {
                        temp += ", ";
                    }
                    temp += dr[0].ToString();
                }

                if (valReturnItForSqlValuesSetFormat)
                {
                    if (ds.Tables[0].Columns[0].DataType.ToString() == "System.String")
                    {
                        initialsStr = LibString.Replace(temp, ", ", "', '");
                        initialsStr = "'" + initialsStr + "'";
                    }
                    else if (ds.Tables[0].Columns[0].DataType.ToString() == "System.DateTime")
                    {
                        initialsStr = LibString.Replace(temp, ", ", "', '");
                        initialsStr = "'" + initialsStr + "'";
                    }
                    else
                    {
                        initialsStr = temp;
                    }
                }
                else
                {
                    initialsStr = temp;
                }
            }

            return initialsStr;
        }

        /// <summary>
        /// Original holds the shipped layouts and Usuario holds user copies. PathOfRpxFile swaps
        /// one name for the other to prefer a user copy.
        /// </summary>
        private static string FolderNameOriginalOrUser(bool valReturnPathOfOriginal)
        {
            string folderName;

            if (valReturnPathOfOriginal)
            {
                folderName = "Original";
            }
            else
            {
                folderName = "Usuario";
            }

            return folderName;
        }

        /// <summary>
        /// Library reports sit under Lib in the vba module and under TelneVan in any other module.
        /// </summary>
        private static string FolderNameLibrary(string valCvsModule)
        {
            if (valCvsModule == "vba")
            {
                return "Lib";
            }

            return "TelneVan";
        }

        /// <summary>
        /// Only the stored value "1" maps to the dotnet module. Every other value, including an
        /// empty string, maps to vba.
        /// </summary>
        public static string AppTypeAsCvsModule(string valAppTypeAsDbValue)
        {
            if (valAppTypeAsDbValue == "1")
            {
                return "dotnet";
            }
            return "vba";
        }

        /// <summary>
        /// Maps program initials to the project folder, which may be nested (for example
        /// Ecuador\Iva). Initials not listed return an empty string.
        /// </summary>
        private static string FolderOfProgram(string valProgramInitials)
        {
            string appFolder = "";

            if (LibString.S1IsEqualToS2(LibProduct.GetInitialsDer(), valProgramInitials))
            {
                return "Der";
            }
            else if (LibString.S1IsEqualToS2(LibProduct.GetInitialsAdmInterno(), valProgramInitials) ||
                     LibString.S1IsEqualToS2(LibProduct.GetInitialsSaw(), valProgramInitials))
            {
                return "Administrativo";
            }
            else if (LibString.S1IsEqualToS2(LibProduct.GetInitialsWinCont(), valProgramInitials))
            {
                return "Contabilidad";
            }
            else if (LibString.S1IsEqualToS2(LibProduct.GetInitialsRet(), valProgramInitials))
            {
                return "RET";
            }
            else if (LibString.S1IsEqualToS2(LibProduct.GetInitialsWinIva(), valProgramInitials))
            {
                return "IVA";
            }
            else if (LibString.S1IsEqualToS2(LibProduct.GetInitialsNomina(), valProgramInitials) ||
                     LibString.S1IsEqualToS2(LibProduct.GetInitialsWinNomina(), valProgramInitials))
            {
                return "Nomina";
            }
            else if (LibString.S1IsEqualToS2(LibProduct.GetInitialsAxi(), valProgramInitials) ||
                     LibString.S1IsEqualToS2(LibProduct.GetInitialsWinAxi(), valProgramInitials))
            {
                return "Axi";
            }
            else if (LibString.S1IsEqualToS2(LibProduct.GetInitialsPdv(), valProgramInitials))
            {
                return "Pdv";
            }
            else if (LibString.S1IsEqualToS2(LibProduct.GetInitialsPresupuesto(), valProgramInitials))
            {
                return "Presupuesto";
            }
            else if (LibString.S1IsEqualToS2(LibProduct.GetInitialsWinIvaEcuador(), valProgramInitials))
            {
                return "Ecuador\\Iva";
            }
            else if (LibString.S1IsEqualToS2(LibProduct.GetInitialsIvaPeru(), valProgramInitials))
            {
                return "Peru\\Iva";
            }
            else if (LibString.S1IsEqualToS2(LibProduct.GetInitialsContEcuador(), valProgramInitials))
            {
                return "Ecuador\\Contabilidad";
            }
            else if (LibString.S1IsEqualToS2(LibProduct.GetInitialsContPeru(), valProgramInitials))
            {
                return "Peru\\Contabilidad";
            }
            else if (LibString.S1IsEqualToS2(LibProduct.GetInitialsAdmEcuador(), valProgramInitials))
            {
                return "Ecuador\\Administrativo";
            }
            else if (LibString.S1IsEqualToS2(LibProduct.GetInitialsAdmPeru(), valProgramInitials))
            {
                return "Peru\\Administrativo";
            }
            else if (LibString.S1IsEqualToS2(LibProduct.GetInitialsGanadero(), valProgramInitials))
            {
                return "Ganadero";
            }
            else if (LibString.S1IsEqualToS2(LibProduct.GetInitialsAutoriza(), valProgramInitials))
            {
                return "desarrollo\\autoriza";
            }
			else if (LibString.S1IsEqualToS2(LibProduct.GetInitialsBugs(), valProgramInitials))
			{
				return "Bugs";
			}
			else
            {
                return appFolder;
            }
        }

        /// <summary>
        /// Finds the module root that report folders hang under; librariesCvsModule defaults to
        /// dotnet when no module is given.
        /// </summary>
        private static string DevelopCurrentPath(string valProgramInitials, string valCvsDriveAndFolderName,
                                                string valCvsModule)
        {
            string pathFoundAsStr;
            string librariesCvsModule = "dotnet";

            pathFoundAsStr = "";

            if (valCvsModule != "")
            {
                librariesCvsModule = valCvsModule;
            }

            // With neither folder nor module given, the program's project path is used with its
            // "initials\" segment removed, leaving the parent folder.
            if (valCvsDriveAndFolderName == "" && valCvsModule == "")
            {
                pathFoundAsStr = LibWorkPaths.ProjectPath(valProgramInitials);
                pathFoundAsStr = LibString.Replace(pathFoundAsStr, valProgramInitials + "\\", "");
            }
            else if (valCvsDriveAndFolderName == "" && valCvsModule != "")
            {
                // With only a module given, the application path is cut at the first backslash
                // after \cvs and the module is appended. An application under d:\cvs\dotnet\App
                // with module vba gives d:\cvs\vba\.
                int indexOfCvs = LibString.InStr(LibApp.AppPath(), @"\cvs", false);
                pathFoundAsStr = LibString.Mid(LibApp.AppPath(), 0, LibString.InStr(LibApp.AppPath(), @"\", indexOfCvs + 1));
                pathFoundAsStr = pathFoundAsStr + "\\" + valCvsModule + "\\";
            }
            else if (valCvsDriveAndFolderName != "")
            {
                // An explicit working folder is joined with the module, or with dotnet when no
                // module is given, for example e:\cvs plus dotnet giving e:\cvs\dotnet\.
                pathFoundAsStr = valCvsDriveAndFolderName + "\\" + librariesCvsModule + "\\";
            }

            // Any branch that yields nothing falls back to the default dotnet working folder.
            if (pathFoundAsStr == "")
            {
                pathFoundAsStr = @"c:\cvs\dotnet\";
            }

            return pathFoundAsStr;
        }

        /// <summary>
        /// Result shape: module root, program folder, then Reportes\Original\ or Reportes\Usuario\.
        /// With valReturnPathWithOutCheck false, the path is returned only when that folder already
        /// holds some .rpx file, and otherwise an empty string comes back.
        /// </summary>
        public static string PathOfReport(string valProgramInitials, string valCvsDriveAndFolderName, string valCvsModule,
                                          bool valReturnPathOfOriginal, bool valReturnPathWithOutCheck)
        {
            string reportPath = "";
            string folderNameOriginalOrUser = FolderNameOriginalOrUser(valReturnPathOfOriginal);
            string currentPath = DevelopCurrentPath(valProgramInitials, valCvsDriveAndFolderName, valCvsModule);
            // The program folder is appended only when the root does not already contain it, so a
            // ProjectPath-based root is not doubled. For example, c:\cvs\dotnet\ for the payroll
            // program becomes c:\cvs\dotnet\Nomina\.
            if (LibString.InStr(currentPath, "\\" + FolderOfProgram(valProgramInitials) + "\\" , 0, false) < 0)
            {
                currentPath = currentPath + FolderOfProgram(valProgramInitials) + "\\";
            }


            if (!valReturnPathWithOutCheck)
            {
                if (LibFile.ExistFilesWithPatternInPath(currentPath
                    + "Reportes\\" + folderNameOriginalOrUser + "\\", "*.rpx"))
                {
                    reportPath = currentPath + "Reportes\\" + folderNameOriginalOrUser + "\\";
                }
            }
            else
            {
                reportPath = currentPath + "Reportes\\" + folderNameOriginalOrUser + "\\";
            }

            return reportPath;
        }

        /// <summary>
        /// Returns an empty string when there is no connection or no record could be found or
        /// created. Otherwise it returns a full file path, even when no candidate file exists on
        /// disk.
        /// </summary>
        public static string PathOfRpxFile(string valRpxFileName, bool valShowMsgIfNotFound, string valCurrentProgramInitials)
        {
            bool resultOk;
            string pathOfRpxFileAsStr = "";

            resultOk = OpenManagerObjects();
            if (!resultOk)
            {
                LibMsg.Error("No pudo abrirse la conexión con el administrador de reportes.");
            }
            else
            {
                // A name such as "Ventas" becomes "Ventas.rpx", so registry lookups and file
                // probes always use the extension.
                if (!LibString.S1IsEqualToS2(LibString.Right(valRpxFileName, 4), ".rpx"))
                {
                    valRpxFileName = valRpxFileName + ".rpx";
                }

                resultOk = false;
                // First choice: an active record for the current program, which supplies both the
                // source program and the app type.
                if (SearchByProgramInitialsAndFileName(valCurrentProgramInitials, valRpxFileName, true))
                {
                    resultOk = true;
                    mSourceProgramInitials = mDataRow[GetFN_SiglasProgramaDeOrigen()].ToString();
                    mSourceAppType = mDataRow[GetFN_TipoDeAplicacion()].ToString();
                }
                else if (SearchByProgramInitialsAndFileName("*", valRpxFileName, true))
                {
                    mSourceAppType = mDataRow[GetFN_TipoDeAplicacion()].ToString();
                    string nameProgram = mDataRow[GetFN_SiglasProgramaActual()].ToString();
                    if (LibMsg.YesNoMsg("El reporte " + valRpxFileName + " no existe en el " +
                                  LibProduct.GetProgramName(valCurrentProgramInitials) +
                                  " pero existe para el sistema " +
                                  LibProduct.GetProgramName(nameProgram) + "\n" +
                                  "Desea crear este reporte para el sistema " +
                                  LibProduct.GetProgramName(valCurrentProgramInitials) +
                                  " de forma que haga siempre la búsqueda al momento de ser solicitado en el sistema " +
                                  LibProduct.GetProgramName(nameProgram) + "?", "Archivo Encontrado para Otro Programa"))
                    {
                        // A successful insert inside CreateRecordFromAnotherProgram sets
                        // mSourceProgramInitials, so the path below points at the other program's
                        // folder.
                        if (CreateRecordFromAnotherProgram(valCurrentProgramInitials, nameProgram, valRpxFileName, mSourceAppType))
                        {
                            resultOk = true;
                        }
                        else
                        {
                            LibMsg.Error("El registro no pudo ser creado.");
                        }
                    }
                    else
                    {
                        resultOk = ExecuteProcessInsertNewReport(valCurrentProgramInitials, valRpxFileName);
                    }
                }
                else
                {
                    resultOk = ExecuteProcessInsertNewReport(valCurrentProgramInitials, valRpxFileName);
                }
            }

            // Probe order: the Usuario copy first, then the Original path as built, then
            // Informatica in place of Original, then the library reports folder. If none exists,
            // the Original path is kept.
            if (resultOk)
            {
                pathOfRpxFileAsStr = PathOfReport(mSourceProgramInitials, "",
                                                     AppTypeAsCvsModule(mSourceAppType), true, true) + valRpxFileName;
                if (LibIO.FileExists(LibString.Replace(pathOfRpxFileAsStr, "Original", "Usuario")))
                {
                    pathOfRpxFileAsStr = LibString.Replace(pathOfRpxFileAsStr, "Original", "Usuario");
                }
                else if (!LibIO.FileExists(pathOfRpxFileAsStr))
                {
                    if (LibIO.FileExists(LibString.Replace(pathOfRpxFileAsStr, "Original", "Informatica")))
                    {
                        pathOfRpxFileAsStr = LibString.Replace(pathOfRpxFileAsStr, "Original", "Informatica");
                    }
                    else if (LibIO.FileExists(PathOfLibraryReports("", AppTypeAsCvsModule(mSourceAppType)) + valRpxFileName))
                    {
                        pathOfRpxFileAsStr = PathOfLibraryReports("", AppTypeAsCvsModule(mSourceAppType)) + valRpxFileName;
                    }
                }
            }

            // Dropping the shared connection here means the next registry call opens a new one
            // through OpenManagerObjects.
            mInsSql = null;
            mInsDB = null;

            return pathOfRpxFileAsStr;
        }

        /// <summary>
        /// Asks for a registry user name until it matches a user record, allowing up to three
        /// unknown names. Cancelling or entering an empty name ends the loop at once and returns
        /// false.
        /// </summary>
        private static bool ReadProgrammerName(string valCurrentProgramInitials)
        {
            string userNameTemp;
            bool exitCycle;
            bool resultOk;
            Byte countWrongAttempts;
            exitCycle = false;
            resultOk = false;
            countWrongAttempts = 0;
            while (!exitCycle)
            {
                bool cancelInput;

                userNameTemp = LibMsg.InputBox(LibDefGen.MainForm, "Creación de Nuevo Reporte",
                                         "Programador ingrese su nombre de usuario del sistema BUGS por favor", out cancelInput);

                if (cancelInput || userNameTemp == "")
                {
                    LibMsg.Warning("El proceso será cancelado.");
                    exitCycle = true;
                }
                else if (SearchByField(LibVBDefUsuario.GetTableName(), LibVBDefUsuario.GetFN_NombreDelUsuario(), userNameTemp))
                {
                    mUserName = userNameTemp;
                    // For the accounting program the full name is not read, so
                    // mProgrammerLastAndFirstName keeps whatever an earlier call stored.
                    if (!LibString.S1IsEqualToS2(valCurrentProgramInitials, LibProduct.GetInitialsWinCont()))
                    {
                        mProgrammerLastAndFirstName = mDataRow[LibVBDefUsuario.GetFN_NombreYApellido(valCurrentProgramInitials)].ToString();
                    }
                    exitCycle = true;
                    resultOk = true;
                }
                else
                {
                    // Three unknown names in a row take the counter through 1, 2 and 3, and the
                    // check below then ends the loop with false.
                    countWrongAttempts = (byte)(countWrongAttempts + 1);
                }
                if (countWrongAttempts == 3)
                {
                    exitCycle = true;
                }
            }

            return resultOk;
        }

        /// <summary>
        /// Returns true both when a record is inserted and when one already exists. It returns
        /// false only when no connection could be opened.
        /// </summary>
        public static bool InsertRecordOfReport(string valCurrentProgramInitials, string valSourceProgramInitials,
                                         string valFileName, string valUserName, DateTime valFileDateLastAccessed,
                                         bool valApplyForInstall, bool valIsFileOfBranch, string valBranchName,
                                         string valSourceAppTypeAsDbValue, bool valShowMessage)
        {
            string insertValuesSql;
            bool resultOk;
            bool functionResult = false;


            resultOk = OpenManagerObjects();

            if (resultOk)
            {
                // The existence check ignores Status, so an inactive record with the same program
                // and file also blocks the insert.
                if (!SearchByProgramInitialsAndFileName(valCurrentProgramInitials, valFileName, false))
                {
                    insertValuesSql = "INSERT INTO " + GetTableName() + "(" + GetFN_SiglasProgramaActual() +
                                      ", " + GetFN_NombreDelFile() + ", " + GetFN_TipoDeAplicacion() + ", " + GetFN_ElaboradoPor() + ", " +
                                       GetFN_NombreOperador() + ", " + GetFN_SiglasProgramaDeOrigen() + ", " + GetFN_Status() + ", "
                                      + GetFN_FechaUltModDelFile() + ", " + GetFN_AplicaParaInstalacion() + ", " + GetFN_EsFileDeBranch() +
                                      ", " + GetFN_NombreDelBranch(GetTableName()) + ", " + GetFN_FechaUltimaModificacion() + ")";

                    // Both author columns receive the same user name. Status starts at '0', which
                    // the active-only search matches. The modification date is today, and the file
                    // date comes from the caller.
                    insertValuesSql += " VALUES (" + mInsSql.ToSqlValue(valCurrentProgramInitials) + ", " +
                                       mInsSql.ToSqlValue(valFileName) + ", " +
                                       mInsSql.ToSqlValue(valSourceAppTypeAsDbValue) + ", " + mInsSql.ToSqlValue(valUserName) + ", " +
                                       mInsSql.ToSqlValue(valUserName) + ", " +
                                       mInsSql.ToSqlValue(valSourceProgramInitials) + ", '0', " + mInsSql.ToSqlValue(valFileDateLastAccessed) +
                                       ", '" + LibConvert.BoolToSN(valApplyForInstall) + "', '" +
                                       LibConvert.BoolToSN(valIsFileOfBranch) + "', " + mInsSql.ToSqlValue(valBranchName) + ", " +
                                       mInsSql.ToSqlValue(LibDate.Today()) + ")";

                    mInsDB.Execute(insertValuesSql);
                    // Sets the source program that PathOfRpxFile uses afterwards to build the
                    // folder.
                    mSourceProgramInitials = valSourceProgramInitials;
                    functionResult = true;
                }
                else
                {
                    functionResult = true;
                    if (valShowMessage)
                        LibMsg.Warning("No se creó el registro de " + valFileName + " pues ya existía.");
                }
            }
            else
            {
                LibMsg.Warning("No se estableció la conexión.");
            }
            return functionResult;
        }

        /// <summary>
        /// Links the current program to a report owned by another program. The programmer must
        /// identify themselves, and the file must exist in that program's Original folder or in the
        /// library reports folder.
        /// </summary>
        private static bool CreateRecordFromAnotherProgram(string valCurrentProgramInitials, string valSourceProgramInitials,
                                                           string valRpxFileName, string valSourceAppTypeAsDbValue)
        {
            bool resultOk = false;
            bool connectionOk = OpenManagerObjects();
            if (connectionOk)
            {
                if (ReadProgrammerName(valCurrentProgramInitials))
                {
                    string pathTemp = PathOfReport(valSourceProgramInitials, "",
                                         AppTypeAsCvsModule(valSourceAppTypeAsDbValue), true, true) + valRpxFileName;

                    if (!LibIO.FileExists(pathTemp))
                    {
                        pathTemp = PathOfLibraryReports("", AppTypeAsCvsModule(valSourceAppTypeAsDbValue)) + valRpxFileName;
                        connectionOk = LibIO.FileExists(pathTemp);
                    }
                    else
                        connectionOk = true;

                    // The new record is flagged for installation and not tied to a branch. Its
                    // file date is the layout's last write time.
                    if (connectionOk)
                        resultOk = InsertRecordOfReport(valCurrentProgramInitials, valSourceProgramInitials, valRpxFileName, mUserName,
                                                        LibFile.LastWriteTime(pathTemp), true, false, "", valSourceAppTypeAsDbValue, true);
                    else
                        LibMsg.Warning("No se ha encontrado el archivo " + pathTemp);
                }
                else
                {
                    LibMsg.Warning("Falló en el ingreso de su nombre de usuario del sistema Bugs");
                }
            }
            return resultOk;
        }

        /// <summary>
        /// After the programmer identifies themselves, a modal input form is shown. Success depends
        /// on an active record existing once the form closes, so closing it without saving returns
        /// false.
        /// </summary>
        private static bool ExecuteProcessInsertNewReport(string valCurrentProgramInitials, string valRpxFileName)
        {
            bool resultOk = false;

            if (ReadProgrammerName(valCurrentProgramInitials))
            {
                LibFrmReportMngInput frm = new LibFrmReportMngInput();
                frm.InitLookAndFeel(valCurrentProgramInitials, mProgrammerLastAndFirstName, mUserName, valRpxFileName);
                frm.ShowDialog(LibDefGen.MainForm);

                resultOk = SearchByProgramInitialsAndFileName(valCurrentProgramInitials, valRpxFileName, true);
                if (resultOk)
                {
                    mSourceProgramInitials = mDataRow[GetFN_SiglasProgramaDeOrigen()].ToString();
                    mSourceAppType = mDataRow[GetFN_TipoDeAplicacion()].ToString();
                }
            }

            return resultOk;
        }

        public static void FillComboWithProgramsInitials(ComboBox refComboBox, string valCurrentProgramInitials,
                                                         bool valSearchAll)
        {
            refComboBox.Items.Clear();
            if (valSearchAll)
            {
                refComboBox.Items.Add("Todo(as)");
            }
            refComboBox.Items.Add(LibProduct.GetInitialsAdmInterno());
            refComboBox.Items.Add(LibProduct.GetInitialsAxi());
            refComboBox.Items.Add(LibProduct.GetInitialsAxp());
            refComboBox.Items.Add(LibProduct.GetInitialsBugs());
            refComboBox.Items.Add(LibProduct.GetInitialsDer());
            refComboBox.Items.Add(LibProduct.GetInitialsWinIva());
            refComboBox.Items.Add(LibProduct.GetInitialsNomina());
            refComboBox.Items.Add(LibProduct.GetInitialsWinRet());
            refComboBox.Items.Add(LibProduct.GetInitialsSaw());
            refComboBox.Items.Add(LibProduct.GetInitialsWinCont());
            refComboBox.Items.Add(LibProduct.GetInitialsPdv());
			refComboBox.Items.Add(LibProduct.GetInitialsPresupuesto());
			refComboBox.Items.Add(LibProduct.GetInitialsWinNomina());
            refComboBox.Items.Add(LibProduct.GetInitialsWinAxi());
            refComboBox.Items.Add(LibProduct.GetInitialsGanadero());
            refComboBox.Items.Add(LibProduct.GetInitialsWinIvaEcuador());
            refComboBox.Items.Add(LibProduct.GetInitialsContEcuador());
            refComboBox.Items.Add(LibProduct.GetInitialsAdmEcuador());
            refComboBox.Items.Add(LibProduct.GetInitialsIvaPeru());
            refComboBox.Items.Add(LibProduct.GetInitialsContPeru());
            refComboBox.Items.Add(LibProduct.GetInitialsAdmPeru());
            refComboBox.Items.Add(LibProduct.GetInitialsAutoriza());

            LibBaseApi.SelectElementInComboBox(refComboBox, valCurrentProgramInitials);
        }

        /// <summary>
        /// "Ninguno" is always the first entry. The branch names come from the Branch table as one
        /// comma-joined string, so they are split and trimmed to drop the space after each comma.
        /// </summary>
        public static void FillListWithBranchs(ListBox refListBox)
        {
            refListBox.Items.Clear();
            refListBox.Items.Add("Ninguno");
            if (OpenManagerObjects())
            {
                string sql;
                string resulSetAsStr;

                sql = "SELECT " + GetFN_NombreDelBranch(GetTableNameBranch()) + " FROM " + GetTableNameBranch();
                resulSetAsStr = BuildResulsetAsString(sql, false);
                if (resulSetAsStr != "")
                {
                    foreach (string branchListElementStr in resulSetAsStr.Split(','))
                    {
                        refListBox.Items.Add(LibString.Trim(branchListElementStr));
                    }
                }
            }
        }

        /// <summary>
        /// Lists folders matching cvs* and preselects the first one ending in ":\cvs", so c:\cvs is
        /// chosen over c:\cvs2. When none matches, nothing is selected.
        /// </summary>
        private static void FillComboBoxWithCvsFolders(ComboBox refComboBox)
        {
            string driveAndFolderName;
            string selectedItem;

            selectedItem = "";
            refComboBox.Items.Clear();
            driveAndFolderName = LibDirectory.ListOfDirectories("", "cvs*", ",");

            foreach (string driveAndFolderNameElement in driveAndFolderName.Split(','))
            {
                refComboBox.Items.Add(driveAndFolderNameElement);

                if (selectedItem == "" && LibString.S1IsEqualToS2(LibString.Right(driveAndFolderNameElement, 5), @":\cvs"))
                {
                    selectedItem = driveAndFolderNameElement;
                }
            }

            if (selectedItem != "")
            {
                LibBaseApi.SelectElementInComboBox(refComboBox, selectedItem);
            }
        }

        /// <summary>
        /// Library root under the module: Lib for vba, TelneVan otherwise, then Reportes\Original\.
        /// It returns an empty string unless that folder holds some .rpx file.
        /// </summary>
        public static string PathOfLibraryReports(string valCvsDriveAndFolderName, string valCvsModule)
        {
            string pathFoundAsStr = "";

            string currentPath = DevelopCurrentPath("", valCvsDriveAndFolderName, valCvsModule);

            string folderNameOriginalOrUser = FolderNameOriginalOrUser(true);
            string librariesName = FolderNameLibrary(valCvsModule);

            if (LibFile.ExistFilesWithPatternInPath(currentPath + librariesName + "\\Reportes\\" + folderNameOriginalOrUser + "\\", "*.rpx"))
            {
                pathFoundAsStr = currentPath + librariesName + "\\Reportes\\" + folderNameOriginalOrUser + "\\";
            }

            return pathFoundAsStr;
        }

        /// <summary>
        /// Skips the registry entirely. It treats the current program as the source with the .NET
        /// application type, then applies the same probe order as PathOfRpxFile and optionally
        /// warns when no file exists.
        /// </summary>
        public static string PathOfRpxFileForTesting(string valRpxFileName, bool valShowMsgIfNotFound,
                                                     string valCurrentProgramInitials)
        {
            string pathOfRpxFileAsStr;
            LibMsg.Warning("Ha seleccionado la búsqueda de un reporte para pruebas, este proceso no busca ni almacena " +
            "la información en el Sistema de Mejoras y Errores, se buscará en la carpeta de reportes de su aplicación.\n" +
            "Una vez concluya con las pruebas, recuerde cambiar la invocación de LibWorkPaths.PathOfRpxFileForTest por " +
            "LibWorkPaths.PathOfRpxFile para poder almacenarlo en la base de datos.");

            pathOfRpxFileAsStr = "";

            if (!LibString.S1IsEqualToS2(LibString.Right(valRpxFileName, 4), ".rpx"))
            {
                valRpxFileName = valRpxFileName + ".rpx";
            }

            mSourceProgramInitials = valCurrentProgramInitials;
            mSourceAppType = new LibEApplicationType().ToDBValue((int)eApplicationType.AppNet);
            pathOfRpxFileAsStr = PathOfReport(mSourceProgramInitials, "", AppTypeAsCvsModule(mSourceAppType), true, true) + valRpxFileName;

            if (LibIO.FileExists(LibString.Replace(pathOfRpxFileAsStr, "Original", "Usuario")))
            {
                pathOfRpxFileAsStr = LibString.Replace(pathOfRpxFileAsStr, "Original", "Usuario");
            }
            else if (!LibIO.FileExists(pathOfRpxFileAsStr))
            {
                if (LibIO.FileExists(LibString.Replace(pathOfRpxFileAsStr, "Original", "Informatica")))
                {
                    pathOfRpxFileAsStr = LibString.Replace(pathOfRpxFileAsStr, "Original", "Informatica");
                }
                else if (LibIO.FileExists(PathOfLibraryReports("", AppTypeAsCvsModule(mSourceAppType)) + valRpxFileName))
                {
                    pathOfRpxFileAsStr = PathOfLibraryReports("", AppTypeAsCvsModule(mSourceAppType)) + valRpxFileName;
                }
            }

            if (valShowMsgIfNotFound && (!LibIO.FileExists(pathOfRpxFileAsStr)))
            {
                LibMsg.Programmer("El archivo " + valRpxFileName + " para la impresión del reporte no existe.");
            }

            return pathOfRpxFileAsStr;
        }


        /// <summary>
        /// Returns the distinct source programs registered for a current program. When no
        /// connection opens, splitting an empty string yields a one-element array holding "".
        /// </summary>
        internal static string[] ListOfInitialsOfProgramsOfOrigin(string valProgramActualInitials)
        {
			string resulSetAsStr = "";
			string sqlTemp;
			if (OpenManagerObjects())
			{
				sqlTemp = "SELECT DISTINCT " + GetFN_SiglasProgramaDeOrigen();
				sqlTemp += " FROM " + GetTableName();
				sqlTemp += " WHERE " + GetFN_SiglasProgramaActual();
				sqlTemp += " = " + mInsSql.ToSqlValue(valProgramActualInitials);
				resulSetAsStr = mInsDB.BuildResulSetAsString(sqlTemp, false);
			}
			return resulSetAsStr.Split(',');
        }
    }
}
