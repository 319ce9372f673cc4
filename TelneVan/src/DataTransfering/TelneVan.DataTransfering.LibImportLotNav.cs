/*
 * Wraps one row of the ImportLot table (table prefix plus "ImportLot") as an editable record keyed
 * by Consecutivo, built on the shared LibBaseNavigator machinery. SetDataSetWithValues copies the
 * private fields into the base class's mDataRow, and SetValuesWithDataSet reads them back. Before
 * an insert, the key is regenerated until it is non-zero and unused. When a process object is
 * passed to the constructor, choosing and deleting a record are handed to it. The search form,
 * list query and grid format all describe the same four lot columns.
 */
using System;
using System.Data;
using TelneVan.Base;
using TelneVan.DefGen;
using TelneVan.Navigator;

namespace TelneVan.DataTransfering
{
    public class LibImportLotNav : LibBaseNavigator
    {
        #region Atributos

        /// <summary>
        /// Primary key of the lot; 0 means not yet assigned, and ExecuteProcessBeforeInsert
        /// replaces it.
        /// </summary>
        private int mConsecutivo;
        private DateTime mLotDate;
        private string mLotDescription;
        private string mLotUserName;
        /// <summary>
        /// Optional hook; when null, CanBeChoosen and ExecuteProcessBeforeDelete simply allow the
        /// action.
        /// </summary>
        private ILibTableNav insProcesses;

        #endregion

        #region Constructores

        public LibImportLotNav()
        {
            insProcesses = null;
        }

        /// <summary> 
        /// If you want to implement an especific process
        /// before a delete or when a record is chosen
        /// </summary>
        public LibImportLotNav(ILibTableNav refTabProcess)
        {
            insProcesses = refTabProcess;
        }

        #endregion

        #region Metodos Generales

        public override string MessageName()
        {
            return "Lote de Importación";
        }

        public override string ClassName()
        {
            return "LibImportLotNav";
        }

        public override string GetTableName()
        {
            return this.GetTablePrefix() + "ImportLot";
        }

        /// <summary>
        /// Resets to defaults: key 0, so an insert will generate one; today's date; empty texts;
        /// and the current user and today as operator and last-modification date.
        /// </summary>
        public override void ClrRecord()
        {
            Consecutivo = 0;
            LotDate = LibDate.Today();
            LotDescription = "";
            LotUserName = "";
            NombreOperador = LibCurrentUser.UserName;
            FechaUltimaModificacion = LibDate.Today();
        }

        #endregion

        #region Propiedades

        public int Consecutivo
        {
            get { return mConsecutivo; }
            set { mConsecutivo = value; }
        }

        public DateTime LotDate
        {
            get { return mLotDate; }
            // Stored through LibConvert.DateToDbValue, so the field holds the database form of the
            // date whether it is set directly or loaded from the row.
            set { mLotDate = LibConvert.DateToDbValue(value); }
        }

        public string LotDescription
        {
            get { return mLotDescription; }
            // Routed through LibString.Mid with 255, the same size as the VarChar(255) column in
            // SQLCreateTable; LotUserName does the same with 10.
            set { mLotDescription = LibString.Mid(value, 0, 255); }
        }

        public string LotUserName
        {
            get { return mLotUserName; }
            set { mLotUserName = LibString.Mid(value, 0, 10); }
        }


        #endregion

        #region Metodos Especificos

        /// <summary>
        /// Passes the current mDataRow and the action to the hook so it can refuse the selection;
        /// without a hook every record may be chosen.
        /// </summary>
        public override bool CanBeChoosen(eAccionSR valAction, bool valShowMessage)
        {
            if (this.insProcesses == null)
            {
                return true;
            }
            else
            {
                return this.insProcesses.CanBeChoosen(mDataRow, valAction, valShowMessage);
            }
        }
        public override bool CanBeInserted()
        {
            return true;
        }
        public override bool ExecuteProcessBeforeInsert()
        {
            // Skipped while restoring data, so restored lots keep their original numbers.
            if (!RestoringData)
            {
                // Loops until the key is non-zero and not already in the table. For example, a new
                // record with 0 gets the next generated number, and if that number is found to
                // exist, another is generated. SearchByConsecutivo is called with false so the
                // lookup does not overwrite this record's fields.
                while (Consecutivo == 0 || SearchByConsecutivo(mConsecutivo, false))
                {
                    Consecutivo = LibBaseNavigator.GenerateNextIntConsecutive("Consecutivo", GetTableName(), "");
                }
            }
            return true;
        }

        public override void GL_CreateControls(LibFrmSearch refForm)
        {
            // Labels sit at x=10 and inputs at x=125, with one row every 25 units (y = 10, 35,
            // 60).
            LibSearch.AddControlLabel(refForm, "Número", true, 10, 10);
            LibSearch.AddControlString(refForm, "Consecutivo", 10, 125, 10, 80);

            LibSearch.AddControlLabel(refForm, "Fecha de Importación", true, 10, 35);
            LibSearch.AddControlDate(refForm, "LotDate", 125, 35, 80);

            LibSearch.AddControlLabel(refForm, "Descripción", true, 10, 60);
            LibSearch.AddControlString(refForm, "LotDescription", 255, 125, 60, 200);

            // Maps each visible label to its table-qualified column so the sort combo can order by
            // the chosen field.
            LibCollRelatedStrings valRelatedStrings = new LibCollRelatedStrings();
            valRelatedStrings.Add("Número", this.GetTableName() + ".Consecutivo");
            valRelatedStrings.Add("Fecha de Importación", this.GetTableName() + ".LotDate");
            valRelatedStrings.Add("Descripción", this.GetTableName() + ".LotDescription");

            LibSearch.AddSortOrderComboBox(refForm, valRelatedStrings, 2);
        }

        public override void GL_DoActionOnSelectedRecord(LibFrmSearch refForm, eAccionSR valAction, string valSqlSearchForInput, int valCurrentRowPosition)
        {
            // A separate navigator, sharing the same hook, loads the selected row, so this
            // instance's record is left untouched. The input form opens only when the row is found
            // and the form initialises successfully.
            LibImportLotNav tmpObjNav = new LibImportLotNav(insProcesses);
            if (tmpObjNav.SearchBetweenRecordsForListEdit(valSqlSearchForInput, valCurrentRowPosition))
            {
                LibFrmImportLotInput frmInput = new LibFrmImportLotInput("Lote", valAction);
                frmInput.MdiParent = DefGen.LibDefGen.MainForm;
                if (frmInput.InitLookAndFeelAndSetValues(tmpObjNav, refForm))
                {
                    frmInput.Show();
                }
            }
        }

        /// <summary>
        /// Selects the four lot columns qualified by table name; GL_GridFieldsFormat gives their
        /// captions and widths in the same order.
        /// </summary>
        public override string GL_FieldsForList()
        {
            return this.GetTableName() + ".Consecutivo, " +
                   this.GetTableName() + ".LotDate, " +
                   this.GetTableName() + ".LotDescription, " +
                   this.GetTableName() + ".LotUserName";
        }

        public override void GL_GridFieldsFormat(ref LibCollFieldFormatForGrid refFieldFormat)
        {
            refFieldFormat.Add("Consecutivo", "Número", 8);
            refFieldFormat.Add("LotDate", "Fecha de Importación", 12);
            refFieldFormat.Add("LotDescription", "Descripción", 25);
            refFieldFormat.Add("LotUserName", "Usuario", 10);
        }

        public override string PrimaryKeyFields()
        {
            return "Consecutivo";
        }

        /// <summary>
        /// Compares each field with the loaded row and stops at the first difference;
        /// NombreOperador and FechaUltimaModificacion are not compared.
        /// </summary>
        public override bool RecordWasModifiedByCurrentUser()
        {
            bool valWasModified = false;
            if (FieldIsNullOrDifferentTo("Consecutivo", this.Consecutivo)) { valWasModified = true; }
            else if (FieldIsNullOrDifferentTo("LotDate", this.LotDate)) { valWasModified = true; }
            else if (FieldIsNullOrDifferentTo("LotDescription", this.LotDescription)) { valWasModified = true; }
            else if (FieldIsNullOrDifferentTo("LotUserName", this.LotUserName)) { valWasModified = true; }
            return valWasModified;
        }

        public override void SetDataSetWithValues(eAccionSR valAction)
        {
            // The key is written only on insert, so an edit never changes an existing row's
            // primary key. Every column write is guarded by ColumnInTable, so a table that lacks a
            // column is tolerated.
            if (valAction == eAccionSR.Insertar && this.ColumnInTable("Consecutivo"))
            {
                this.mDataRow["Consecutivo"] = this.Consecutivo;
            }
            if (this.ColumnInTable("LotDate"))
            {
                this.mDataRow["LotDate"] = this.LotDate;
            }
            if (this.ColumnInTable("LotDescription"))
            {
                this.mDataRow["LotDescription"] = this.LotDescription;
            }
            if (this.ColumnInTable("LotUserName"))
            {
                this.mDataRow["LotUserName"] = this.LotUserName;
            }
            if (this.ColumnInTable("NombreOperador"))
            {
                this.mDataRow["NombreOperador"] = this.NombreOperador;
            }
            if (this.ColumnInTable("FechaUltimaModificacion"))
            {
                this.mDataRow["FechaUltimaModificacion"] = this.FechaUltimaModificacion;
            }
        }

        public override void SetValuesWithDataSet()
        {
            // With no loaded row there is nothing to read, and the fields keep their current
            // values. Null columns are skipped in the same way, leaving whatever ClrRecord or an
            // earlier load set.
            if (mDataRow == null)
                return;

            if (this.ColumnInTable("Consecutivo") && !LibConvert.IsNull(this.mDataRow["Consecutivo"]))
            {
                // Assigned through the properties, so the date conversion and length limits apply
                // to loaded values as well.
                Consecutivo = LibConvert.ToInt(mDataRow["Consecutivo"].ToString());
            }
            if (this.ColumnInTable("LotDate") && !LibConvert.IsNull(this.mDataRow["LotDate"]))
            {
                LotDate = Convert.ToDateTime(this.mDataRow["LotDate"].ToString());
            }
            if (this.ColumnInTable("LotDescription") && !LibConvert.IsNull(this.mDataRow["LotDescription"]))
            {
                LotDescription = this.mDataRow["LotDescription"].ToString();
            }
            if (this.ColumnInTable("LotUserName") && !LibConvert.IsNull(this.mDataRow["LotUserName"]))
            {
                LotUserName = this.mDataRow["LotUserName"].ToString();
            }
            if (this.ColumnInTable("NombreOperador") && !LibConvert.IsNull(this.mDataRow["NombreOperador"]))
            {
                NombreOperador = this.mDataRow["NombreOperador"].ToString();
            }
            if (this.ColumnInTable("FechaUltimaModificacion") && !LibConvert.IsNull(this.mDataRow["FechaUltimaModificacion"]))
            {
                FechaUltimaModificacion = Convert.ToDateTime(this.mDataRow["FechaUltimaModificacion"].ToString());
            }
        }

        public override string SQLCreateTable()
        {
            string valSQLCreateTable = "";
            valSQLCreateTable = LibDb.Sql.CreateTable(GetTableName()) + " ( ";
            // Only Consecutivo is declared NOT NULL, and the constraint name is built from the
            // table name. The last column takes its name from the base class's timestamp field.
            valSQLCreateTable += "Consecutivo" + LibDb.Sql.NumericTypeForDb(10, 0) + " CONSTRAINT nn" + this.GetTableName() + "Consecutiv NOT NULL, ";
            valSQLCreateTable += "LotDate" + LibDb.Sql.DateTypeForDb() + ", ";
            valSQLCreateTable += "LotDescription" + LibDb.Sql.VarCharTypeForDb(255) + ", ";
            valSQLCreateTable += "LotUserName" + LibDb.Sql.VarCharTypeForDb(10) + ", ";
            valSQLCreateTable += "NombreOperador" + LibDb.Sql.VarCharTypeForDb(10) + ", ";
            valSQLCreateTable += "FechaUltimaModificacion" + LibDb.Sql.DateTypeForDb() + ", ";
            valSQLCreateTable += this.GetFN_TimeStamp() + LibDb.Sql.TimeStampTypeForDb() + ")";
            return valSQLCreateTable;
        }

        #endregion

        #region Metodos Busqueda

        public bool SearchByConsecutivo(int valConsecutivo, bool valSetValues)
        {
            // Builds a condition on Consecutivo equal to valConsecutivo and hands it to the
            // generic where-clause search.
            string valCondition = LibDb.Sql.SqlIntValueWithAnd("", "Consecutivo", valConsecutivo);
            return this.SearchBySqlWhereClause(valCondition, valSetValues);
        }
        #endregion

        #region Metodos de Validacion

        public void RealizaLosCalculos()
        {
            LibMsg.CodeMissingFor("RealizaLosCalculos");
        }

        /// <summary>
        /// Only the key is checked; the message is returned through outErrorMessage even when it is
        /// empty.
        /// </summary>
        public override bool ValidateAll(eAccionSR valAction, out string outErrorMessage)
        {
            string valErrorMessage = string.Empty;
            bool valResult = true;
            valResult = this.IsValidConsecutivo(valAction, this.Consecutivo, ref valErrorMessage);
            outErrorMessage = valErrorMessage;
            return valResult;
        }

        public bool IsValidConsecutivo(eAccionSR valAction, int valConsecutivo, ref string refErrorMessage)
        {
            bool valResult = true;
            // Queries and deletions pass whatever the key is, since they act on a record that
            // already exists.
            if (valAction == eAccionSR.Consultar || valAction == eAccionSR.Eliminar)
            {
                return true;
            }
            if (valConsecutivo == 0)
            {
                // A zero key fails, and the required-field message is combined with any text
                // already in refErrorMessage.
                refErrorMessage = this.BuildValidationMessage(refErrorMessage, MsgRequiredField("Consecutivo"));
                valResult = false;
            }
            return valResult;
        }

        #endregion

        //Metodos cuando la tabla se importa
        #region Metodos ForeignTable

        public override bool InsertFromExternalDataRow(DataRow valRow, out string outErrorMsg)
        {
            // Clearing first gives columns missing from the external row their default values
            // instead of leftovers from a previous import.
            this.ClrRecord();
            SetValuesWithDataRow(valRow);
            return InsertRecord(out outErrorMsg);
        }

        public int GenerateNextConsecutivo()
        {
            // Runs the same generator call as the key loop in ExecuteProcessBeforeInsert.
            return LibBaseNavigator.GenerateNextIntConsecutive("Consecutivo", GetTableName(), "");
        }

        public override bool ExecuteProcessBeforeDelete()
        {
            // Without a hook the deletion proceeds; otherwise the hook receives the current row
            // and its result decides.
            if (insProcesses == null)
            {
                return true;
            }
            else
            {
                return insProcesses.DoProcessBeforeDelete(mDataRow);
            }
        }
        #endregion
    }
}
