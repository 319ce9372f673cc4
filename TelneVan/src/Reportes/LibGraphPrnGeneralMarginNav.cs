/*
 * Persists one row of general graphic-print margins per machine name, on top of the
 * LibBaseNavigator record machinery. The properties hold the current record; SetValuesWithDataSet
 * and SetDataSetWithValues move it to and from mDataRow, and SQLCreateTable defines the matching
 * table. ChooseCurrentGeneralMargins ties these together. It looks up the row for the current
 * machine, inserts one with default margins when none exists, re-reads it, and hands the values to
 * LibCurrentGeneralMargin.
 */
using System;
using System.Data;
using TelneVan.Base;
using TelneVan.DefGen;
using TelneVan.Navigator;

namespace TelneVan.Reportes
{
    public class LibGraphPrnGeneralMarginNav : LibBaseNavigator
    {
        public LibGraphPrnGeneralMarginNav()
        {
        }

        private string mMachineName;
        private decimal mLeftMargin;
        private decimal mTopMargin;
        private decimal mRightMargin;
        private decimal mBottomMargin;
        
        public override string  MessageName()
        {
            return "Márgenes Generales de Impresión Gráfica";
        }
        public override string ClassName()
        {
            return "LibGraphPrnGeneralMarginNav";
        }
        public override string  GetTableName()
        {
            // The table name carries the prefix supplied by the base class, so the constraint name
            // built in SQLCreateTable carries it too.
            return GetTablePrefix()+"GraphPrnGeneralMargin";
        }

        /// <summary>
        /// Resets every field, including the operator name and last-modification date from the base
        /// class; the date is set to today.
        /// </summary>
        public override void ClrRecord()
        {
            this.MachineName = "";
            this.LeftMargin = 0;
            this.TopMargin = 0;
            this.RightMargin = 0;
            this.BottomMargin = 0;
            this.NombreOperador = "";
            this.FechaUltimaModificacion = LibDate.Today();
        }

        

        public string MachineName
        {
            get => mMachineName;
            // Truncated to 70 characters to fit the VARCHAR(70) key column created in
            // SQLCreateTable.
            set => mMachineName = LibString.Mid(value, 0, 70);
        }

        public decimal LeftMargin
        {
            get => mLeftMargin;
            set => mLeftMargin = value;
        }

        public decimal TopMargin
        {
            get => mTopMargin;
            set => mTopMargin = value;
        }

        public decimal RightMargin
        {
            get => mRightMargin;
            set => mRightMargin = value;
        }

        public decimal BottomMargin
        {
            get => mBottomMargin;
            set => mBottomMargin = value;
        }

        public string GetFN_MachineName()
        {
            return "MachineName";
        }

        public string GetFN_LeftMargin()
        {
            return "LeftMargin";
        }

        public string GetFN_TopMargin()
        {
            return "TopMargin";
        }

        public string GetFN_RightMargin()
        {
            return "RightMargin";
        }

        public string GetFN_BottomMargin()
        {
            return "BottomMargin";
        }

        public override bool CanBeChoosen(eAccionSR valAction, bool valShowMessage)
        {
            return true;
        }

        public override bool CanBeInserted()
        {
            return true;
        }
        /// <summary>
        /// MachineName alone is the key, so each machine has at most one margin row.
        /// </summary>
        public override string PrimaryKeyFields()
        {
            return GetFN_MachineName();
        }

        /// <summary>
        /// Compares the key and the four margins with mDataRow in that order and stops at the first
        /// difference. The operator name and date are not compared, so changing only those reports
        /// no modification. Without a loaded row it returns false.
        /// </summary>
        public override bool RecordWasModifiedByCurrentUser()
        {
            bool FieldsWasUpdated = false;
            if (mDataRow == null)
            {
                return false;
            }
            if (FieldIsNullOrDifferentTo(GetFN_MachineName(), MachineName))
            {
                FieldsWasUpdated = true;
            }
            else if (FieldIsNullOrDifferentTo(GetFN_LeftMargin(), LeftMargin))
            {
                FieldsWasUpdated = true;
            }
            else if (FieldIsNullOrDifferentTo(GetFN_TopMargin(), TopMargin))
            {
                FieldsWasUpdated = true;
            }
            else if (FieldIsNullOrDifferentTo(GetFN_RightMargin(), RightMargin))
            {
                FieldsWasUpdated = true;
            }
            else if (FieldIsNullOrDifferentTo(GetFN_BottomMargin(), BottomMargin))
            {
                FieldsWasUpdated = true;
            }
            return FieldsWasUpdated;
        }

        public override void SetDataSetWithValues(eAccionSR valAction)
        {
            // The key is written only on insert, so an update never rewrites MachineName on an
            // existing row. The other columns are written on both insert and update, each only if
            // the column exists in the table.
            if (valAction == eAccionSR.Insertar)
            {
                if (ColumnInTable(GetFN_MachineName()))
                {
                    mDataRow[GetFN_MachineName()] = MachineName;
                }
            }
            if (ColumnInTable(GetFN_LeftMargin()))
            {
                mDataRow[GetFN_LeftMargin()] = LeftMargin;
            }
            if (ColumnInTable(GetFN_TopMargin()))
            {
                mDataRow[GetFN_TopMargin()] = TopMargin;
            }
            if (ColumnInTable(GetFN_RightMargin()))
            {
                mDataRow[GetFN_RightMargin()] = RightMargin;
            }
            if (ColumnInTable(GetFN_BottomMargin()))
            {
                mDataRow[GetFN_BottomMargin()] = BottomMargin;
            }
            if (ColumnInTable(GetFN_NombreOperador()))
            {
                mDataRow[GetFN_NombreOperador()] = NombreOperador;
            }
            if (ColumnInTable(GetFN_FechaUltimaModificacion()))
            {
                mDataRow[GetFN_FechaUltimaModificacion()] = FechaUltimaModificacion;
            }
        }

        public override void SetValuesWithDataSet()
        {
            if (mDataRow == null)
            {
                return;
            }
            // Columns that are absent or null leave the matching property at its current value, so
            // calling ClrRecord first gives cleared defaults for them. Margins are read through
            // ToString and LibConvert.ToDec rather than by a direct cast.
            if (ColumnInTable(GetFN_MachineName()) && !LibConvert.IsNull(mDataRow[GetFN_MachineName()]))
            {
                MachineName = mDataRow[GetFN_MachineName()].ToString();
            }
            if (ColumnInTable(GetFN_LeftMargin()) && !LibConvert.IsNull(mDataRow[GetFN_LeftMargin()]))
            {
                LeftMargin = LibConvert.ToDec(mDataRow[GetFN_LeftMargin()].ToString());
            }
            if (ColumnInTable(GetFN_TopMargin()) && !LibConvert.IsNull(mDataRow[GetFN_TopMargin()]))
            {
                TopMargin = LibConvert.ToDec(mDataRow[GetFN_TopMargin()].ToString());
            }
            if (ColumnInTable(GetFN_RightMargin()) && !LibConvert.IsNull(mDataRow[GetFN_RightMargin()]))
            {
                RightMargin = LibConvert.ToDec(mDataRow[GetFN_RightMargin()].ToString());
            }
            if (ColumnInTable(GetFN_BottomMargin()) && !LibConvert.IsNull(mDataRow[GetFN_BottomMargin()]))
            {
                BottomMargin = LibConvert.ToDec(mDataRow[GetFN_BottomMargin()].ToString());
            }
            if (ColumnInTable(GetFN_NombreOperador()) && !LibConvert.IsNull(mDataRow[GetFN_NombreOperador()]))
            {
                NombreOperador = mDataRow[GetFN_NombreOperador()].ToString();
            }
            if (ColumnInTable(GetFN_FechaUltimaModificacion()) && !LibConvert.IsNull(mDataRow[GetFN_FechaUltimaModificacion()]))
            {
                FechaUltimaModificacion = Convert.ToDateTime(mDataRow[GetFN_FechaUltimaModificacion()].ToString());
            }
        }

        public override string SQLCreateTable()
        {
            string Result = "";
            // Only the machine name is declared NOT NULL. The margin, operator and date columns
            // accept nulls, which SetValuesWithDataSet skips when reading, and the margins are
            // numeric with 20 digits and 2 decimals.
            Result = LibDb.Sql.CreateTable(GetTableName())+" ( ";
            Result = Result + GetFN_MachineName() + LibDb.Sql.VarCharTypeForDb(70) + " CONSTRAINT nn" + GetTableName() + "MachineNam NOT NULL, ";
            Result = Result + GetFN_LeftMargin() + LibDb.Sql.NumericTypeForDb(20, 2) + ", ";
            Result = Result + GetFN_TopMargin() + LibDb.Sql.NumericTypeForDb(20, 2) + ", ";
            Result = Result + GetFN_RightMargin() + LibDb.Sql.NumericTypeForDb(20, 2) + ", ";
            Result = Result + GetFN_BottomMargin() + LibDb.Sql.NumericTypeForDb(20, 2) + ", ";
            Result = Result + GetFN_NombreOperador() + LibDb.Sql.VarCharTypeForDb(10) + ", ";
            Result = Result + GetFN_FechaUltimaModificacion() + LibDb.Sql.DateTypeForDb() + ", ";
            Result = Result + GetFN_TimeStamp() + LibDb.Sql.TimeStampTypeForDb() + ")";                               //TimeStamp debe ser obligatoriamente la última columna de la entidad.
            return(Result);
        }

        public bool SearchByMachineName(string valMachineName, bool valSetValues)
        {
            string LocalSQL;

            // Builds an equality condition on MachineName with no preceding clause. When
            // valSetValues is true, the base search loads the found row into the properties.
            LocalSQL = LibDb.Sql.SqlValueWithAnd("", GetFN_MachineName(), valMachineName);
            return SearchBySqlWhereClause(LocalSQL, valSetValues);
        }

        public void RealizaLosCalculos()
        {
            LibMsg.CodeMissingFor("RealizaLosCalculos");
        }

        public override bool InsertFromExternalDataRow(System.Data.DataRow valRow, out string outErrorMsg)
        {
            // Clearing first means fields the external row does not supply keep the ClrRecord
            // defaults instead of values left from the previous record.
            ClrRecord();
            SetValuesWithDataRow(valRow);
            return InsertRecord(out outErrorMsg);
        }

        private bool CreateRecordForMachine(string valMachineName)
        {
            this.MachineName = valMachineName;
            // A machine without a row gets default margins of 0.5 bottom, 0.75 top, 0.5 left and
            // 0.25 right, while the other fields keep whatever the instance already holds. If the
            // insert fails, its error message is shown as a validation error against the main
            // form.
            this.BottomMargin = (decimal)0.5;
            this.TopMargin = (decimal).75;
            this.LeftMargin = (decimal).5;
            this.RightMargin = (decimal).25;
            string ErrorMsg;
            bool WasInserted = this.InsertRecord(out ErrorMsg);
            if (!WasInserted)
            {
                LibMsg.ValidationError(TelneVan.DefGen.LibDefGen.MainForm, ErrorMsg, MessageName());
            }
            return WasInserted;
        }

        public bool SearchAndIfNotFoundCreateIt(string valMachineName)
        {
            bool SearchWasSuccessfull = SearchByMachineName(valMachineName, true);
            if (!SearchWasSuccessfull)
            {
                if (CreateRecordForMachine(valMachineName))
                {
                    // After a successful insert the row is searched again, so the instance holds
                    // the stored row as the database returns it, and the result reports that
                    // second search.
                    SearchWasSuccessfull = SearchByMachineName(valMachineName, true);
                }
                else
                {
                    LibMsg.Warning("No pudo crearse el record de márgenes generales de impresión.");
                }
            }
            return SearchWasSuccessfull;
        }

        public void ChooseCurrentGeneralMargins()
        {
            // The key is the current machine name from LibApp, so each workstation gets its own
            // margins.
            if (this.SearchAndIfNotFoundCreateIt(LibApp.MachineName()))
            {
                LibCurrentGeneralMargin.FillValues(this.MachineName, this.LeftMargin, this.TopMargin, this.RightMargin, this.BottomMargin);
            }
        }
    }
}
