/*
 * Exports SQL query results to delimited text files and reads such files back into a string-typed
 * DataTable for a step-by-step import. Export writes a master file made of a table-name tag line,
 * a comma-separated column header line, a detail-names line and the data rows. It then writes one
 * extra file per detail query, named after the master file. On import, PrepareMfcImportProcess
 * reads the tag lines, builds and fills the table and resets the shared counters mMfcIndex and
 * mMfcRecordsAdded. The caller then loops with EofMfc and NextMfcRecord and finishes with
 * EndMfcImportProcess, which writes the totals and releases the navigator opened during
 * preparation.
 */
using System;
using System.IO;
using TelneVan.Base;
using System.Data;
using TelneVan.DbAdo;
using TelneVan.IOMng;

namespace TelneVan.DataTransfering
{
    public class LibImpExp:LibImportData
    {
        /// <summary>
        /// Set to -1 by the constructor. PrepareMfcImportProcess only overwrites it with a positive
        /// value, and EndMfcImportProcess reports it only when it is greater than zero.
        /// </summary>
        int mLotConsecutive;
        bool mIsDOSImport;
        /// <summary>
        /// Position of the current row in the import DataTable. PrepareMfcImportProcess sets it to
        /// 0, NextMfcRecord advances it, and EofMfc compares it with Rows.Count.
        /// </summary>
        int mMfcIndex;
        /// <summary>
        /// Incremented together with mMfcIndex on every NextMfcRecord call, so it counts advances
        /// through the table, not confirmed saves.
        /// </summary>
        int mMfcRecordsAdded;

        public LibImpExp():base()
        {
            mIsDOSImport = false;
            mLotConsecutive = -1;
        }
        
        public int LotConsecutive
        {
            get { return mLotConsecutive; }
            set { mLotConsecutive = value; }
        }

        public bool IsDOSImport
        {
            get { return mIsDOSImport; }
            set { mIsDOSImport = value; }
        }
        
        int MfcIndex
        {
            get { return mMfcIndex; }
            set { mMfcIndex = value; }
        }

        int MfcRecordsAdded
        {
            get { return mMfcRecordsAdded; }
            set { mMfcRecordsAdded = value; }
        }

        /// <summary>
        /// Returns true only when the master file was written with data; the detail files are
        /// written afterwards and their results do not change retVal. When the target path can't be
        /// prepared, or the master query yields no rows, a message is shown and false is returned.
        /// </summary>
        public bool Export(ILibImpExp refInsImpExp, string valBaseModuleName, string valBaseTableName,
            string valPathAndFileName, string valColumnDelimiter)
        {
            bool   retVal = false;
            string columnDelimiter = valColumnDelimiter;

            if (PrepareExportDir(valPathAndFileName))
            {
                string sqlExport    = refInsImpExp.SqlExport(valBaseTableName);

                // Passing true adds the detail-names line to the master file; detail files are
                // written with false below.
                retVal = ExportQueryData(refInsImpExp, sqlExport, columnDelimiter, valBaseModuleName, valBaseTableName, valPathAndFileName, true);
                if (retVal)
                {
                    LibCollRelatedStrings downLines = refInsImpExp.SqlDetailExport(valBaseTableName);
                    if (downLines != null && downLines.Count > 0)
                    {
                        // Verifico si el Base Module tiene sublíneas
                        //
                        string downModuleFileName;
                        for (int i = 0; i < downLines.Count; i++)
                        {
                            // The detail file sits in the master's directory. With a master file
                            // named ventas and a detail named Renglon, the name becomes
                            // ventas_Renglon followed by whatever LibFile.FileExtension returns
                            // for the master.
                            downModuleFileName = ToDetailFileName(downLines[i].DisplayValue, valPathAndFileName);
                            // The detail's DisplayValue is passed as both the module and the table
                            // name, so it is also what ends up in the detail file's table-name tag
                            // line.
                            ExportQueryData(refInsImpExp, downLines[i].DbValue, columnDelimiter,
                                downLines[i].DisplayValue, downLines[i].DisplayValue, 
                                downModuleFileName, false );
                        }
                    }
                }
                else
                {
                    LibMsg.Information("No se encontró información para exportar.", "Exportación de Datos");
                }
            }
            else
            {
                LibMsg.Error("No se pudo crear la ruta especificada para el archivo de exportación:\n" +
                    valPathAndFileName + ".\nVerifique que la misma es válida.", "Exportación de Datos");
            }
            
            return retVal;
        }

        /// <summary>
        /// LibIO.DirExists is called on the full path and file name. If it reports true, success
        /// depends on FileExists; otherwise the parent directory is created. In both branches the
        /// final result is what DeleteFile returns, so any existing target file is removed before
        /// exporting.
        /// </summary>
        private bool PrepareExportDir(string valPathAndFileName)
        {
            bool retVal = false;
            if (LibIO.DirExists(valPathAndFileName))
            {
                retVal = LibIO.FileExists(valPathAndFileName);
            }
            else
            {
                retVal = LibIO.CreateDir(LibIO.DirectoryName(valPathAndFileName));
            }

            if (retVal)
            {
                retVal = LibIO.DeleteFile(valPathAndFileName);
            }
            return retVal;
        }

        /// <summary>
        /// An empty SQL string returns false without touching the file. Otherwise the file is
        /// deleted first, so a query with no rows leaves no file and the FileExists check at the
        /// end yields false. Export relies on this to show its "no information" message.
        /// </summary>
        private bool ExportQueryData(ILibImpExp refInsImpExp, string valSql, string valColumnDelimiter, string valBaseModule,
            string valBaseTableName, string valPathAndFileName, bool valAddDetailInfoToHeader)
        {
            bool retVal = false;
            if (valSql.Length > 0)
            {
                LibIO.DeleteFile(valPathAndFileName);
                DataTable dt = LibDb.Db.OpenResulsetAsTable(valSql);
                if (LibDataTable.DataTableHasRows(dt))
                {
                    // Armo y escribo encabezado del Archivo
                    // 19-05-08 : Agrego descripción de campos de sublíneas
                    //
                    string header = BuildHeaderFromDt(dt);

                    // The table-name tag line must come first, followed by the column header.
                    // ReadTags stops scanning at the first non-empty line that is not a tag, so
                    // every tag line has to precede the data rows.
                    LibIO.WriteLineInFile(valPathAndFileName, LibImportData.TagForFileTableName() + valBaseTableName, true);
                    LibIO.WriteLineInFile(valPathAndFileName, header, true);

                    // Si es líneas principales las que estoy exportando, le agrego informacion
                    // de las sublíneas (los campos de las sublíneas). Esta validación es necesaria,
                    // dado que voy a llamar a este método también para exportar cada sublínea en particular.
                    //
                    if (valAddDetailInfoToHeader)
                    {
                        // When the module has no details this returns an empty string, so an empty
                        // line is still written. Both ReadTags and FillDtWithFileInfo skip empty
                        // lines.
                        string detailHeader = BuildDetailHeaderForMasterBaseModule(refInsImpExp, valBaseTableName);
                        LibIO.WriteLineInFile(valPathAndFileName, detailHeader, true);
                    }
                    
                    // Escribo información del archivo
                    //
                    LibIO.WriteLineInFile(valPathAndFileName, GetString(dt, valColumnDelimiter, LibString.CRLF()), true);
                }
                dt.Dispose();
                dt = null;

                // Success is judged by the file's existence, which at this point means at least
                // one row was written.
                retVal = LibIO.FileExists(valPathAndFileName);
            }
            return retVal;
        }

        /// <summary>
        /// Column names are always joined with commas, whatever column delimiter the data uses.
        /// BuildDtWithHeader splits the header on commas in the same way when importing.
        /// </summary>
        string BuildHeaderFromDt(DataTable valDt)
        {
            string retVal = "";
            for (int i = 0; i < valDt.Columns.Count; i++)
            {
                retVal = LibText.AddElementToList(retVal, valDt.Columns[i].ColumnName, ",");
            }

            retVal = TagForFileHeader() + retVal;
            return retVal;
        }

        /// <summary>
        /// Runs SqlDetailExport again just to collect the detail DisplayValues. It returns an empty
        /// string, without the tag, when the module has no details.
        /// </summary>
        string BuildDetailHeaderForMasterBaseModule(ILibImpExp refInsImpExp, string valBaseModule)
        {
            string                  retVal      ="";
            LibCollRelatedStrings   detailNames = refInsImpExp.SqlDetailExport(valBaseModule);
            if (detailNames != null && detailNames.Count > 0)
            {
                for (int i = 0; i < detailNames.Count; i++)
                {
                    retVal = LibText.AddElementToList(retVal, detailNames[i].DisplayValue, ",");
                }
                retVal = TagForFileDetailInfo() + retVal;
            }
            return retVal;
        }

        /// <summary>
        /// Empty delimiters fall back to a tab between columns and CRLF between rows. Non-null
        /// DateTime columns are written as dd/MM/yyyy; every other value goes through
        /// LibConvert.ToStr. For example, a row holding 12 and "Ana" with ";" as the delimiter
        /// becomes "12;Ana".
        /// </summary>
        string GetString(DataTable valDt, string valColumnDelimiter, string valRowDelimiter)
        {
            string retVal = "";
            if (LibString.Len(valColumnDelimiter) == 0)
            {
                valColumnDelimiter = "\t";
            }

            if (LibString.Len(valRowDelimiter) == 0)
            {
                valRowDelimiter = LibString.CRLF();
            }

            if (LibDataTable.DataTableHasRows(valDt))
            {
                for (int i = 0; i < valDt.Rows.Count; i++)
                {
                    string curLine = "";
                    string outVal;
                    for (int j = 0; j < valDt.Columns.Count; j++)
                    {
                        // The DataType check uses the type's full name as a string, and the null
                        // check comes first so the DateTime cast is never applied to DBNull.
                        if (!LibConvert.IsNull(valDt.Rows[i][j]) && valDt.Columns[j].DataType.ToString() == "System.DateTime")
                        {
                            outVal = LibConvert.ToStr((DateTime)valDt.Rows[i][j], "dd/MM/yyyy");
                        }
                        else
                        {
                            outVal = LibConvert.ToStr(valDt.Rows[i][j]);
                        }

                        // The first column is assigned outright, so an empty first value still
                        // keeps its position and the line never starts with a delimiter.
                        curLine = (j == 0) ? outVal : curLine + valColumnDelimiter + outVal;
                    }
                    retVal = LibText.AddElementToList(retVal, curLine, valRowDelimiter);
                }
            }

            return retVal;
        }

        private string ToDetailFileName(string valDetailModuleName, string valMasterPathAndFileName)
        {
            string retVal;
            string dir  = LibIO.AddSlashCharToEndOfPathIfRequired(LibIO.DirectoryName(valMasterPathAndFileName));
            string ext  = LibFile.FileExtension(valMasterPathAndFileName);
            retVal      = dir + LibFile.FileNameWithoutExtension(valMasterPathAndFileName) + "_" + valDetailModuleName + ext;
            return retVal;
        }

        /// <summary>
        /// Scans the file from the top and keeps only the first occurrence of each tag, with the
        /// tag text stripped off. Scanning stops at the first non-empty line that is not a tag,
        /// which is the first data row. It returns true whenever the file could be opened, even
        /// when no tags were found; in that case all three outputs stay empty.
        /// </summary>
        bool ReadTags(string valPathAndFileName, out string outTagTableName, out string outTagColumnsDefinitions, out string outTagDetailsNames)
        {
            bool retVal = false;
            string tagDetailColumnDescription   = TagForFileHeader();
            string tagTable                     = TagForFileTableName();
            string tagDetailsNames              = TagForFileDetailInfo();

            StreamReader readFImport = GetFileImportacion(valPathAndFileName);
            // The out parameters are set before the null check so that they are assigned even when
            // the file can't be opened.
            outTagColumnsDefinitions    = "";
            outTagDetailsNames          = "";
            outTagTableName             = "";

            if (readFImport != null)
            {
                retVal = true;
                bool go = true;
                while (go)
                {
                    string curLine;
                    go = (LibFile.ReadLine(readFImport, out curLine));
                    if (go)
                    {
                        if (LibString.S1StartsWithS2(curLine, tagTable))
                        {
                            if (LibString.Len(outTagTableName) == 0)
                            {
                                outTagTableName = LibString.Mid(curLine, LibString.Len(tagTable));
                            }
                        }
                        else if (LibString.S1StartsWithS2(curLine, tagDetailColumnDescription))
                        {
                            if (LibString.Len(outTagColumnsDefinitions) == 0)
                            {
                                outTagColumnsDefinitions = LibString.Mid(curLine, LibString.Len(tagDetailColumnDescription));
                            }
                        }
                        else if (LibString.S1StartsWithS2(curLine, tagDetailsNames))
                        {
                            if (LibString.Len(outTagDetailsNames) == 0)
                            {
                                outTagDetailsNames = LibString.Mid(curLine, LibString.Len(tagDetailsNames));
                            }
                        }
                        else if (LibString.Len(curLine) > 0)
                        {
                            go = false;
                        }
                    }
                }
                CloseFileImportacion(readFImport);
            }
            return retVal;
        }

        /// <summary>
        /// The column header stored in the file takes priority. ILibImpExp.ImportFileHeader
        /// supplies one only when the file has none. The result becomes true once a header exists,
        /// no matter how many rows were read.
        /// </summary>
        bool BuildImportStructure(ILibImpExp refInsImpExp, DataTable refDt, string valTableName, string valPathAndFileName,
            string valColumnDelimiter, string valTagOfColumnsDefinitions)
        {
            bool    retVal      = false;
            string  header      = valTagOfColumnsDefinitions;
            if (LibString.Len(header) == 0)
            {
                header = refInsImpExp.ImportFileHeader(valTableName);
            }

            if (LibString.Len(header) > 0)
            {
                BuildDtWithHeader(refDt, header);
                FillDtWithFileInfo(refDt, valPathAndFileName, valColumnDelimiter, valTagOfColumnsDefinitions);
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// Every column is typed as string, so values keep their file text and type conversion is
        /// left to whatever consumes the table. A repeated name in the header would make
        /// DataTable.Columns.Add throw.
        /// </summary>
        bool BuildDtWithHeader(DataTable refDt, string valHeader)
        {
            bool retVal = false;
            string[] nameHeadersArray = LibString.Split(valHeader, ",");
            if (nameHeadersArray != null)
            {
                for (int i = 0; i < nameHeadersArray.Length; i++)
                {
                    refDt.Columns.Add(nameHeadersArray[i], System.Type.GetType("System.String"));
                }
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// Reopens the file from the start rather than reusing ReadTags' reader. Empty lines and
        /// tag lines are skipped, and each remaining line is split on the caller's delimiter. That
        /// delimiter must match the one used on export, because no tab default is applied here.
        /// </summary>
        bool FillDtWithFileInfo(DataTable refDt, string valPathAndFileName, string valColumnDelimiter,
            string valTagOfColumnsDefinitions)
        {
            bool retVal = false;
            StreamReader readFImport = GetFileImportacion(valPathAndFileName);
            if (readFImport != null)
            {
                bool go = true;
                while (go)
                {
                    string curLine;

                    go = (LibFile.ReadLine(readFImport, out curLine));
                    if (go && LibString.Len(curLine) > 0)
                    {
                        // 19-05-08 : Siempre escribo el tag que indica los campos de la sublíneas, para poder
                        //            identificar este campo cuando estoy importando las líneas principales. No 
                        //            grabaré con ella cuando estoy grabando la parte de líneas principales.
                        //
                        string curLine2 = curLine;
                        if (!LineStartsWithAnyTagInArray(curLine2,
                            TagForFileDetailInfo(), TagForFileHeader(), TagForFileTableName()))
                        {
                            string[] params1 = LibString.Split(curLine, valColumnDelimiter);
                            AddNewRow(refDt, params1);

                        }
                    }
                }
                CloseFileImportacion(readFImport);
            }

            return retVal;
        }

        /// <summary>
        /// Extra fields beyond the table's columns are dropped, and missing ones stay DBNull. For
        /// example, with three columns, "A;B" fills two of them, while "A;B;C;D" discards D.
        /// </summary>
        void AddNewRow(DataTable refDt, string[] valLineArray)
        {
            if (valLineArray.Length > 0)
            {
                DataRow dr = refDt.NewRow();
                for (int i = 0; i < valLineArray.Length && i < refDt.Columns.Count; i++)
                {
                    dr[i] = valLineArray[i];
                }
                refDt.Rows.Add(dr);
            }
        }

        /// <summary>
        /// Joins the field values with the given delimiter, using only LibConvert.ToStr. Unlike
        /// GetString, it applies no date format.
        /// </summary>
        string RowToListOfValues(DataRow valRow, string valColumnDelimiter)
        {
            string retVal = "";
            for (int i = 0; i < valRow.Table.Columns.Count; i++)
            {
                string curVal = LibConvert.ToStr(valRow[i]);
                retVal = LibText.AddElementToList(retVal, curVal, valColumnDelimiter);
            }
            return retVal;
        }

        /// <summary>
        /// An empty line never matches. Otherwise the loop stops at the first tag that the line
        /// starts with.
        /// </summary>
        bool LineStartsWithAnyTagInArray(string valLine, params string[] valTagsToCheck)
        {
            bool retVal = false;
            if (LibString.Len(valLine) > 0)
            {
                bool go = true;
                for (int i = 0; i < valTagsToCheck.Length && go != false; i++)
                {
                    if (LibString.S1StartsWithS2(valLine, valTagsToCheck[i]))
                    {
                        retVal = true;
                        go = false;
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// A positive consecutive is reused as is. Otherwise a new import lot is inserted with the
        /// next consecutive, today's date, a description built from the module name and the current
        /// user. If the insert fails, 0 is returned.
        /// </summary>
        private int GenerateImportLotIfRequired(int valCurrentConsecutive, string valModuleName)
        {
            int retVal = 0;
            if (valCurrentConsecutive > 0)
            {
                retVal = valCurrentConsecutive;
            }
            else
            {
                LibImportLotNav importLot = new LibImportLotNav();
                importLot.Consecutivo = importLot.GenerateNextConsecutivo();
                importLot.LotDate = LibDate.Today();
                importLot.LotDescription = "Importación de " + valModuleName;
                importLot.LotUserName = LibCurrentUser.UserName;
                string speMsg;
                if (importLot.InsertRecord(out speMsg))
                {
                    retVal = importLot.Consecutivo;
                }
            }

            return retVal;
        }

        /// <summary>
        /// refDt is replaced with a new table, which is why it is passed by ref; any table the
        /// caller held before is no longer referenced through it. The counters are reset and the
        /// navigator is initialised only when the structure was built. This call must therefore
        /// succeed before EofMfc, NextMfcRecord and EndMfcImportProcess are used.
        /// </summary>
        public bool PrepareMfcImportProcess(ILibImpExp refInsImpExp, ref DataTable refDt, string valModuleName,
            string valTableName, string valPathAndFileName, string valColumnDelimiter, bool valShowFileNotFoundMsg,
            int valLotConsecutive)
        {
            bool retVal = false;
            
            
            if (LibIO.FileExists(valPathAndFileName))
            {
                string tableName;
                string columnsDescriptions;
                string detailsNames;

                ReadTags(valPathAndFileName, out tableName, out columnsDescriptions, out detailsNames);
                
                refDt = new DataTable("Importacion");
                if (BuildImportStructure(refInsImpExp, refDt, valTableName, valPathAndFileName, valColumnDelimiter, columnsDescriptions))
                {
                    refInsImpExp.InitNavigator(valTableName);
                    retVal = true;
                    mMfcIndex = 0;
                    mMfcRecordsAdded = 0;
                    // A zero or negative lot number leaves the existing LotConsecutive in place,
                    // which starts at -1 for a new instance.
                    if (valLotConsecutive > 0)
                    {
                        mLotConsecutive = valLotConsecutive;
                    }
                }
            }
            else
            {
                if (valShowFileNotFoundMsg)
                {
                    LibMsg.Error("El archivo especificado para la importación no fue proporcionado o no existe.", "Importación de Datos");
                }
            }
            return retVal;
        }

        /// <summary>
        /// An empty table reports end of file immediately, because the index starts at 0.
        /// </summary>
        public bool EofMfc(DataTable valDt)
        {
            if (mMfcIndex < valDt.Rows.Count)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public void NextMfcRecord()
        {
            mMfcIndex++;
            mMfcRecordsAdded++;
        }

        /// <summary>
        /// The lot number line is written only when at least one record was counted and the lot is
        /// positive. DestroyNavigator pairs with the InitNavigator call made in
        /// PrepareMfcImportProcess.
        /// </summary>
        public void EndMfcImportProcess(ILibImpExp refInsImpExp, string valTableName)
        {
            LibIO.WriteLineInFile(LibImportData.PathAndNameOfResultFile(), "Se grabaron un total de: " + LibConvert.ToStr(mMfcRecordsAdded) +
                " registros en la tabla '" + valTableName + "'.", true);
            if (mMfcRecordsAdded > 0 && LotConsecutive > 0)
            {
                LibIO.WriteLineInFile(LibImportData.PathAndNameOfResultFile(), "Número de Lote: " + LibConvert.ToStr(LotConsecutive) + ".", true);
            }
            refInsImpExp.DestroyNavigator(valTableName);
        }
    }
}
