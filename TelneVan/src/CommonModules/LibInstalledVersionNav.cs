/*
 * Reads and writes rows of the InstalledVersion table, a history of installed program versions
 * with their install date and operator, on top of LibBaseNavigator. Field values live in private
 * members. SetValuesWithDataSet copies them in from mDataRow and SetDataSetWithValues copies them
 * back out, and both skip columns the table lacks. Before an insert, ExecuteProcessBeforeInsert
 * assigns an unused Secuencial, and ValidateAll requires a non-zero Secuencial and a non-empty
 * ProgramVersion that is not already stored. AddThisVersionToHistory records the running program's
 * version when the table exists, and SQLCreateTable supplies the table's DDL.
 */
using System;
using System.Data;
using TelneVan.Base;
using TelneVan.DefGen;
using TelneVan.Navigator;
using static LibDb;

namespace TelneVan.CommonModules
{
    public class LibInstalledVersionNav : LibBaseNavigator
    {
        private int mSecuencial;
        private string mProgramVersion;
        private DateTime mInstallDate;
        /// <summary>
        /// Set once in the constructor; when true, GetTableName returns the bare name without
        /// GetTablePrefix().
        /// </summary>
        private bool mIsAccesingToOldVbaTableStructure;

        public LibInstalledVersionNav(bool initIsAccesingToOldVbaTableStructure)
        {
            mIsAccesingToOldVbaTableStructure = initIsAccesingToOldVbaTableStructure;
        }

        /// <summary>
        /// Defaults to the prefixed table name.
        /// </summary>
        public LibInstalledVersionNav()
            : this(false)
        {
        }

        public override string MessageName()
        {
            return "InstalledVersion";
        }
        //----------------------------------------------------------------------
        public override string ClassName()
        {
            return "LibInstalledVersionNav";
        }
        //----------------------------------------------------------------------
        public override string GetTableName()
        {
            // With the flag set the name is InstalledVersion; otherwise it is GetTablePrefix()
            // followed by InstalledVersion.
            if ( mIsAccesingToOldVbaTableStructure ) {
                return "InstalledVersion";
            }
            return GetTablePrefix() + "InstalledVersion";
        }
        //----------------------------------------------------------------------
        public override void ClrRecord()
        {
            // Resets to an unsaved record. Secuencial 0 makes ExecuteProcessBeforeInsert generate
            // a number, and the date and operator default to today and the current user.
            Secuencial = 0;
            ProgramVersion = "";
            InstallDate = LibDate.Today();
            NombreOperador = LibCurrentUser.UserName;
        }
        //----------------------------------------------------------------------
        public int Secuencial
        {
            get
            {
                return mSecuencial;
            }
            set
            {
                mSecuencial = value;
            }
        }
        //----------------------------------------------------------------------
        public string ProgramVersion
        {
            get
            {
                return mProgramVersion;
            }
            set
            {
                // Cut with LibString.Mid(value, 0, 5), which matches the VarChar(5) column that
                // SQLCreateTable declares for this field.
                mProgramVersion = LibString.Mid(value,0,5);
            }
        }
        //----------------------------------------------------------------------
        public DateTime InstallDate
        {
            get
            {
                return mInstallDate;
            }
            set
            {
                // Stored after LibConvert.DateToDbValue, so reading InstallDate returns the
                // converted value, which is not necessarily the one assigned.
                mInstallDate = LibConvert.DateToDbValue(value);
            }
        }
        //----------------------------------------------------------------------
        public string GetFN_Secuencial()
        {
            return "Secuencial";
        }
        //----------------------------------------------------------------------
        public string GetFN_ProgramVersion()
        {
            return "ProgramVersion";
        }
        //----------------------------------------------------------------------
        public string GetFN_InstallDate()
        {
            return "InstallDate";
        }
        //----------------------------------------------------------------------
        public override bool CanBeChoosen(TelneVan.DefGen.eAccionSR valAction, bool valShowMessage)
        {
            return true;
        }
        //----------------------------------------------------------------------
        public override bool CanBeInserted()
        {
            return true;
        }
        //----------------------------------------------------------------------
        public override bool ExecuteProcessBeforeInsert()
        {
            // Repeats until Secuencial is non-zero and no stored row holds it. The probe passes
            // false as valSetValues. For example, Secuencial 0 leads to
            // GenerateNextIntConsecutive, and if that yields a number another row already has, the
            // loop asks again.
            while (Secuencial == 0 || SearchBySecuencial(mSecuencial, false))
            {
                Secuencial = GenerateNextIntConsecutive(GetFN_Secuencial(), GetTableName(), "");
            }
            return true;
        }
        //----------------------------------------------------------------------
        public override void GL_CreateControls(LibFrmSearch refForm)
        {
        }

        public override void GL_DoActionOnSelectedRecord(LibFrmSearch refForm, TelneVan.DefGen.eAccionSR valAction, string valSqlSearchForInput, int valCurrentRowPosition)
        {
        }
        //----------------------------------------------------------------------
        public override string GL_FieldsForList()
        {
            // Lists only the qualified key column, GetTablePrefix() + InstalledVersion +
            // .Secuencial in the usual case.
            string refSql = GetTableName() + "." + GetFN_Secuencial();
            return refSql;
        }
        //----------------------------------------------------------------------
        public override void GL_GridFieldsFormat(ref LibCollFieldFormatForGrid refFieldFormat)
        {
        }
        //----------------------------------------------------------------------
        public override string PrimaryKeyFields()
        {
            // SQLCreateTable gives this column only a NOT NULL constraint; an unused value is
            // picked by ExecuteProcessBeforeInsert.
            return GetFN_Secuencial();
        }
        //----------------------------------------------------------------------
        public override bool RecordWasModifiedByCurrentUser()
        {
            bool refResult = false;
            // Stops at the first field that is null or differs from the loaded row. NombreOperador
            // is not compared, so a change to the operator alone yields false.
            if (FieldIsNullOrDifferentTo(GetFN_Secuencial(), Secuencial))
            {
                refResult = true;
            }
            else if (FieldIsNullOrDifferentTo(GetFN_ProgramVersion(), ProgramVersion))
            {
                refResult = true;
            }
            else if (FieldIsNullOrDifferentTo(GetFN_InstallDate(), InstallDate))
            {
                refResult = true;
            }
            return refResult;
        }
        //----------------------------------------------------------------------
        public override void SetDataSetWithValues(TelneVan.DefGen.eAccionSR valAction)
        {
            // Secuencial is written only on Insertar, so an update never changes an existing row's
            // key. Each column is guarded by ColumnInTable, so a table lacking a column can still
            // be written.
            if (valAction == TelneVan.DefGen.eAccionSR.Insertar && ColumnInTable(GetFN_Secuencial()))
            {
                mDataRow[GetFN_Secuencial()] = Secuencial;
            }
            if (ColumnInTable(GetFN_ProgramVersion()))
            {
                mDataRow[GetFN_ProgramVersion()] = ProgramVersion;
            }
            if (ColumnInTable(GetFN_InstallDate()))
            {
                mDataRow[GetFN_InstallDate()] = InstallDate;
            }
            if (ColumnInTable(GetFN_NombreOperador()))
            {
                mDataRow[GetFN_NombreOperador()] = NombreOperador;
            }
        }
        //----------------------------------------------------------------------
        public override void SetValuesWithDataSet()
        {	
            // Without a loaded row nothing changes. Null columns are skipped, so those fields keep
            // their previous values, such as the ClrRecord defaults when this runs after
            // ClrRecord.
            if (mDataRow == null)
            {
                return;
            }
            if (ColumnInTable(GetFN_Secuencial()) && LibConvert.IsNull((mDataRow[GetFN_Secuencial()])) == false)
            {
                Secuencial = LibConvert.ToInt(mDataRow[GetFN_Secuencial()].ToString());
            }
            if (ColumnInTable(GetFN_ProgramVersion()) && LibConvert.IsNull((mDataRow[GetFN_ProgramVersion()])) == false)
            {
                ProgramVersion = mDataRow[GetFN_ProgramVersion()].ToString();
            }
            if (ColumnInTable(GetFN_InstallDate()) && LibConvert.IsNull((mDataRow[GetFN_InstallDate()])) == false)
            {
                // The date goes through its string form, which Convert.ToDateTime parses with the
                // current culture.
                InstallDate = Convert.ToDateTime(mDataRow[GetFN_InstallDate()].ToString());
            }
            if (ColumnInTable(GetFN_NombreOperador()) && LibConvert.IsNull((mDataRow[GetFN_NombreOperador()])) == false)
            {
                NombreOperador = mDataRow[GetFN_NombreOperador()].ToString();
            }
        }
        //----------------------------------------------------------------------
        public override string SQLCreateTable()
        {
            string refSql = "";
            // Columns in order: Secuencial with a 10-digit, 0-decimal numeric type and a NOT NULL
            // constraint named nn + table name + Secuencial, ProgramVersion VarChar(5),
            // InstallDate, NombreOperador VarChar(10) and the timestamp column. The type words
            // come from LibDb.Sql.
            refSql = LibDb.Sql.CreateTable(GetTableName()) + " ( ";
            refSql += GetFN_Secuencial() + Sql.NumericTypeForDb(10, 0)
                         + " CONSTRAINT nn" + GetTableName() + "Secuencial NOT NULL, ";
            refSql += GetFN_ProgramVersion() + Sql.VarCharTypeForDb(5) + ", ";
            refSql += GetFN_InstallDate() + Sql.DateTypeForDb() + ", ";
            refSql += GetFN_NombreOperador() + Sql.VarCharTypeForDb(10) + ", ";
            refSql += GetFN_TimeStamp() + Sql.TimeStampTypeForDb();
            refSql += ")";
            return refSql;
        }
        //----------------------------------------------------------------------
        public bool SearchBySecuencial(int valSecuencial, bool valSetValues)
        {
            // valSetValues is handed unchanged to SearchBySqlWhereClause; the result says whether
            // a row with this Secuencial exists.
            string refSql = Sql.SqlIntValueWithAnd("", GetFN_Secuencial(), valSecuencial);
            return SearchBySqlWhereClause(refSql, valSetValues);
        }
        //----------------------------------------------------------------------
        public void RealizaLosCalculos()
        {
            LibMsg.CodeMissingFor("RealizaLosCalculos");
        }
        //----------------------------------------------------------------------
        public override bool ValidateAll(TelneVan.DefGen.eAccionSR valAction, out string outErrorMessage)
        {
            string refErrorMessage = "";
            bool refResult = true;
            // Both checks always run, so their messages accumulate in refErrorMessage, and the
            // conditional on the second keeps an earlier false. For example, Secuencial 0 with an
            // empty ProgramVersion gives two messages and false.
            refResult = IsValidSecuencial(valAction, Secuencial, ref refErrorMessage);
            refResult = IsValidProgramVersion(valAction, ProgramVersion, ref refErrorMessage) ? refResult : false;
            outErrorMessage = refErrorMessage;
            return refResult;
        }
        //------------------------------------------------------------------
        public bool IsValidSecuencial(TelneVan.DefGen.eAccionSR valAction, int valSecuencial, ref string refErrorMessage)
        {
            bool refResult = true;
            // Consultar and Eliminar skip the check; Insertar and every other action need a
            // non-zero Secuencial.
            if (valAction == eAccionSR.Consultar || valAction == eAccionSR.Eliminar)
            {
                return true;
            }
            if (valSecuencial == 0)
            {
                refErrorMessage = BuildValidationMessage(refErrorMessage, MsgRequiredField(GetFN_Secuencial()));
                refResult = false;
            }
            return refResult;
        }
        //-----------------------------------------------------------------------
        public bool IsValidProgramVersion(TelneVan.DefGen.eAccionSR valAction, string valProgramVersion, ref string refErrorMessage)
        {
            bool refResult = true;
            if (valAction == eAccionSR.Consultar || valAction == eAccionSR.Eliminar)
            {
                return true;
            }
            // An empty version fails for any action other than Consultar and Eliminar.
            if (LibString.Len(valProgramVersion) == 0)
            {
                refErrorMessage = BuildValidationMessage(refErrorMessage, MsgRequiredField(GetFN_ProgramVersion()));
                refResult = false; 
            }
            else if (valAction == eAccionSR.Insertar && SearchByFieldString(GetFN_ProgramVersion(), valProgramVersion, false))
            {
                refErrorMessage = BuildValidationMessage(refErrorMessage, MsgFieldValueAlreadyExist("Versión del Programa"));
                refResult = false; 
            }
            return refResult;
        }
        //----------------------------------------------------------------------
        public override bool InsertFromExternalDataRow(DataRow valRow, out string outErrorMsg)
        {
            // ClrRecord runs first so that any column SetValuesWithDataRow leaves unset keeps its
            // default, such as Secuencial 0, today's date and the current user.
            ClrRecord();
            SetValuesWithDataRow(valRow);
            return InsertRecord(out outErrorMsg);
        }
        //----------------------------------------------------------------------
        public void AddThisVersionToHistory()
        {
            string refErrorMsg;
            try
            {
                // Does nothing when the table does not exist. refErrorMsg is never read
                // afterwards, so a failed insert shows no message here; only exceptions surface,
                // through LibError.ShowProgrammer.
                if (LibDb.Db.TableExists(GetTableName()))
                {
                    ClrRecord();
                    // Takes the running program's version from LibDefGen.ProgramInfo; the setter
                    // trims it as described on ProgramVersion.
                    ProgramVersion = TelneVan.DefGen.LibDefGen.ProgramInfo.ProgramVersion;
                    InstallDate = LibDate.Today();
                    NombreOperador = LibCurrentUser.UserName;
                    InsertRecord(out refErrorMsg);
                }
            }
            catch (Exception refEx)
            {
                LibError.ShowProgrammer(refEx, MessageName());
            }
        }
        //----------------------------------------------------------------------
    }
}
