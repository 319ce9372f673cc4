/*
 * Keeps the single graphic-print settings row in the database in step with this navigator's
 * properties and hands the result to LibGraphPrnSettings. Reading goes from row to properties
 * through SetValuesWithDataSet, which turns flag text into booleans and sends the stored quality
 * through DbValueToPrintQuality; writing goes back through SetDataSetWithValues.
 * SearchAndIfNotFoundCreateIt and ChooseCurrentSettings sit on top: search key 1, insert the
 * ClrRecord defaults if the row is absent, read it again, then fill the global settings. The
 * properties and the inherited mDataRow are the shared state, so a row must be loaded or prepared
 * before SetDataSetWithValues or RecordWasModifiedByCurrentUser runs.
 */
using System;
using System.Data;
using TelneVan.Base;
using TelneVan.DefGen;
using TelneVan.Navigator;

namespace TelneVan.Reportes
{
    //-------------------------------------------------------------------------------------
    // Parámetros de Impresión Gráfica: un único registro (Consecutivo 1) con la calidad de
    // impresión, si se muestra el diálogo de la impresora y si los informes llevan fecha de
    // emisión y número de página. ChooseCurrentSettings lo busca (si no existe lo crea con los
    // valores predeterminados, los mismos que deja "Restablecer": todo desmarcado y calidad
    // Normal) y lo pasa a LibGraphPrnSettings. Los lógicos se guardan como "S"/"N" y la calidad
    // como el carácter del enumerativo ("0" = Draft ... "3" = Normal).
    public class LibGraphPrnSettingsNav : LibBaseNavigator
    {
        /// <summary>
        /// The only key this class reads or writes: ClrRecord, SearchAndIfNotFoundCreateIt and both
        /// searches there all use it, so the table is expected to hold one settings row.
        /// </summary>
        private const int CurrentSettingsConsecutive = 1;
        private int mConsecutivo;
        private bool mSpecifyPrintQuality;
        private ePrintQuality mPrintQuality;
        private bool mDisplayPrinterDialog;
        private bool mPrintEmitDate;
        private bool mPrintPageNumber;

        //-------------------------------------------------------------------------------------
        public LibGraphPrnSettingsNav()
        {
        }
        //-------------------------------------------------------------------------------------
        public override string MessageName()
        {
            // Also used as the caption of the validation error that SearchAndIfNotFoundCreateIt
            // shows when the insert fails.
            return "Parámetros de Impresión Gráfica";
        }
        //-------------------------------------------------------------------------------------
        public override string ClassName()
        {
            return "LibGraphPrnSettingsNav";
        }
        //-------------------------------------------------------------------------------------
        public override string GetTableName()
        {
            // The shared prefix from GetTablePrefix comes first, so the physical table name
            // changes with that prefix while the suffix stays fixed.
            return GetTablePrefix() + "GraphPrnSettings";
        }
        //-------------------------------------------------------------------------------------
        public override void ClrRecord()
        {
            // Resetting the key too means a record cleared after a failed search still points at
            // the one settings row when it is inserted.
            this.Consecutivo = CurrentSettingsConsecutive;
            this.SpecifyPrintQuality = false;
            this.PrintQuality = ePrintQuality.Normal;
            this.DisplayPrinterDialog = false;
            this.PrintEmitDate = false;
            this.PrintPageNumber = false;
            this.NombreOperador = "";
            // The modification date starts as today, so an inserted default record carries its
            // creation date.
            this.FechaUltimaModificacion = LibDate.Today();
        }

        #region Propiedades
        //-------------------------------------------------------------------------------------
        public int Consecutivo
        {
            get { return mConsecutivo; }
            set { mConsecutivo = value; }
        }
        //-------------------------------------------------------------------------------------
        public bool SpecifyPrintQuality
        {
            get { return mSpecifyPrintQuality; }
            set { mSpecifyPrintQuality = value; }
        }
        //-------------------------------------------------------------------------------------
        public ePrintQuality PrintQuality
        {
            get { return mPrintQuality; }
            set { mPrintQuality = value; }
        }
        //-------------------------------------------------------------------------------------
        public string PrintQualityAsString
        {
            // Read-only display text produced by LibEPrintQuality; it is not the value stored in
            // the row, which SetDataSetWithValues writes through EnumToDbValue.
            get { return LibEPrintQuality.ToString(mPrintQuality); }
        }
        //-------------------------------------------------------------------------------------
        public bool DisplayPrinterDialog
        {
            get { return mDisplayPrinterDialog; }
            set { mDisplayPrinterDialog = value; }
        }
        //-------------------------------------------------------------------------------------
        public bool PrintEmitDate
        {
            get { return mPrintEmitDate; }
            set { mPrintEmitDate = value; }
        }
        //-------------------------------------------------------------------------------------
        public bool PrintPageNumber
        {
            get { return mPrintPageNumber; }
            set { mPrintPageNumber = value; }
        }
        #endregion Propiedades

        #region Nombres de campos
        //-------------------------------------------------------------------------------------
        public string GetFN_Consecutivo()
        {
            return "Consecutivo";
        }
        //-------------------------------------------------------------------------------------
        public string GetFN_SpecifyPrintQuality()
        {
            return "SpecifyPrintQuality";
        }
        //-------------------------------------------------------------------------------------
        public string GetFN_PrintQuality()
        {
            return "PrintQuality";
        }
        //-------------------------------------------------------------------------------------
        public string GetFN_DisplayPrinterDialog()
        {
            return "DisplayPrinterDialog";
        }
        //-------------------------------------------------------------------------------------
        public string GetFN_PrintEmitDate()
        {
            return "PrintEmitDate";
        }
        //-------------------------------------------------------------------------------------
        public string GetFN_PrintPageNumber()
        {
            return "PrintPageNumber";
        }
        #endregion Nombres de campos

        //-------------------------------------------------------------------------------------
        public override bool CanBeChoosen(eAccionSR valAction, bool valShowMessage)
        {
            // No condition is checked, so the settings can always be chosen, whatever the action
            // and whether or not messages are requested.
            return true;
        }
        //-------------------------------------------------------------------------------------
        public override bool CanBeInserted()
        {
            // Inserting is never refused here; SearchAndIfNotFoundCreateIt relies on InsertRecord
            // to create the missing row.
            return true;
        }
        //-------------------------------------------------------------------------------------
        public override string PrimaryKeyFields()
        {
            // The key is the Consecutivo column alone, matching the one column
            // SetDataSetWithValues writes only on insert.
            return GetFN_Consecutivo();
        }
        //-------------------------------------------------------------------------------------
        private static ePrintQuality DbValueToPrintQuality(string valDbValue)
        {
            // The stored text is trimmed before it is converted, so padding around the character
            // does not change the result.
            int value = LibConvert.DbValueToEnum(LibString.Trim(valDbValue));
            // Anything outside the Draft to Normal range of the enum becomes Normal; with the
            // numbering in the class comment, a stored "7" falls above Normal and is read as
            // Normal, while "2" is kept.
            if (value < (int)ePrintQuality.Draft || value > (int)ePrintQuality.Normal)
            {
                return ePrintQuality.Normal;
            }
            return (ePrintQuality)value;
        }
        //-------------------------------------------------------------------------------------
        public override bool RecordWasModifiedByCurrentUser()
        {
            // With no row loaded there is nothing to compare against, so the record counts as
            // unmodified.
            if (mDataRow == null)
            {
                return false;
            }
            // Each field is compared to the row and the first difference or null stops the check.
            // Quality is compared in its stored form so it matches what SetDataSetWithValues
            // writes. Operator name and modification date are not compared, so a change in only
            // those returns false.
            return FieldIsNullOrDifferentTo(GetFN_Consecutivo(), Consecutivo)
                || FieldIsNullOrDifferentTo(GetFN_SpecifyPrintQuality(), SpecifyPrintQuality)
                || FieldIsNullOrDifferentTo(GetFN_PrintQuality(), LibConvert.EnumToDbValue((int)PrintQuality))
                || FieldIsNullOrDifferentTo(GetFN_DisplayPrinterDialog(), DisplayPrinterDialog)
                || FieldIsNullOrDifferentTo(GetFN_PrintEmitDate(), PrintEmitDate)
                || FieldIsNullOrDifferentTo(GetFN_PrintPageNumber(), PrintPageNumber);
        }
        //-------------------------------------------------------------------------------------
        public override void SetDataSetWithValues(eAccionSR valAction)
        {
            // The key goes into the row only on insert; on update the row keeps the key it was
            // loaded with.
            if (valAction == eAccionSR.Insertar)
            {
                if (ColumnInTable(GetFN_Consecutivo()))
                {
                    mDataRow[GetFN_Consecutivo()] = Consecutivo;
                }
            }
            // Every column is written only if the table has it, so a table created without one of
            // these columns is skipped rather than written to. mDataRow must already be set when
            // this runs.
            if (ColumnInTable(GetFN_SpecifyPrintQuality()))
            {
                mDataRow[GetFN_SpecifyPrintQuality()] = LibConvert.BoolToSN(SpecifyPrintQuality);
            }
            if (ColumnInTable(GetFN_PrintQuality()))
            {
                mDataRow[GetFN_PrintQuality()] = LibConvert.EnumToDbValue((int)PrintQuality);
            }
            if (ColumnInTable(GetFN_DisplayPrinterDialog()))
            {
                mDataRow[GetFN_DisplayPrinterDialog()] = LibConvert.BoolToSN(DisplayPrinterDialog);
            }
            if (ColumnInTable(GetFN_PrintEmitDate()))
            {
                mDataRow[GetFN_PrintEmitDate()] = LibConvert.BoolToSN(PrintEmitDate);
            }
            if (ColumnInTable(GetFN_PrintPageNumber()))
            {
                mDataRow[GetFN_PrintPageNumber()] = LibConvert.BoolToSN(PrintPageNumber);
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
        //-------------------------------------------------------------------------------------
        public override void SetValuesWithDataSet()
        {
            if (mDataRow == null)
            {
                return;
            }
            // A column that is missing or null leaves the property as it was, so calling ClrRecord
            // first makes such fields take their default values.
            if (ColumnInTable(GetFN_Consecutivo()) && !LibConvert.IsNull(mDataRow[GetFN_Consecutivo()]))
            {
                Consecutivo = LibConvert.ToInt(mDataRow[GetFN_Consecutivo()]);
            }
            if (ColumnInTable(GetFN_SpecifyPrintQuality()) && !LibConvert.IsNull(mDataRow[GetFN_SpecifyPrintQuality()]))
            {
                SpecifyPrintQuality = LibConvert.SNToBool(mDataRow[GetFN_SpecifyPrintQuality()].ToString());
            }
            if (ColumnInTable(GetFN_PrintQuality()) && !LibConvert.IsNull(mDataRow[GetFN_PrintQuality()]))
            {
                // Goes through DbValueToPrintQuality, so an out-of-range stored quality is read as
                // Normal instead of being cast blindly into the enum.
                PrintQuality = DbValueToPrintQuality(mDataRow[GetFN_PrintQuality()].ToString());
            }
            if (ColumnInTable(GetFN_DisplayPrinterDialog()) && !LibConvert.IsNull(mDataRow[GetFN_DisplayPrinterDialog()]))
            {
                DisplayPrinterDialog = LibConvert.SNToBool(mDataRow[GetFN_DisplayPrinterDialog()].ToString());
            }
            if (ColumnInTable(GetFN_PrintEmitDate()) && !LibConvert.IsNull(mDataRow[GetFN_PrintEmitDate()]))
            {
                PrintEmitDate = LibConvert.SNToBool(mDataRow[GetFN_PrintEmitDate()].ToString());
            }
            if (ColumnInTable(GetFN_PrintPageNumber()) && !LibConvert.IsNull(mDataRow[GetFN_PrintPageNumber()]))
            {
                PrintPageNumber = LibConvert.SNToBool(mDataRow[GetFN_PrintPageNumber()].ToString());
            }
            if (ColumnInTable(GetFN_NombreOperador()) && !LibConvert.IsNull(mDataRow[GetFN_NombreOperador()]))
            {
                NombreOperador = mDataRow[GetFN_NombreOperador()].ToString();
            }
            if (ColumnInTable(GetFN_FechaUltimaModificacion()) && !LibConvert.IsNull(mDataRow[GetFN_FechaUltimaModificacion()]))
            {
                FechaUltimaModificacion = LibConvert.ToDate(mDataRow[GetFN_FechaUltimaModificacion()]);
            }
        }
        //-------------------------------------------------------------------------------------
        public override string SQLCreateTable()
        {
            string result = LibDb.Sql.CreateTable(GetTableName()) + " ( ";
            // The key is the only column declared NOT NULL, and its constraint name is "nn", then
            // the table name, then "Consecutiv". The flag and quality columns are one character
            // wide, matching the single-character values SetDataSetWithValues writes.
            result += GetFN_Consecutivo() + LibDb.Sql.NumericTypeForDb(10, 0) + " CONSTRAINT nn" + GetTableName() + "Consecutiv NOT NULL, ";
            result += GetFN_SpecifyPrintQuality() + LibDb.Sql.CharTypeForDb(1) + ", ";
            result += GetFN_PrintQuality() + LibDb.Sql.CharTypeForDb(1) + ", ";
            result += GetFN_DisplayPrinterDialog() + LibDb.Sql.CharTypeForDb(1) + ", ";
            result += GetFN_PrintEmitDate() + LibDb.Sql.CharTypeForDb(1) + ", ";
            result += GetFN_PrintPageNumber() + LibDb.Sql.CharTypeForDb(1) + ", ";
            result += GetFN_NombreOperador() + LibDb.Sql.VarCharTypeForDb(10) + ", ";
            result += GetFN_FechaUltimaModificacion() + LibDb.Sql.DateTypeForDb() + ", ";
            result += GetFN_TimeStamp() + LibDb.Sql.TimeStampTypeForDb() + ")";      //TimeStamp debe ser obligatoriamente la última columna de la entidad.
            return result;
        }
        //-------------------------------------------------------------------------------------
        public override bool InsertFromExternalDataRow(DataRow valRow, out string outErrorMsg)
        {
            // Clearing first means any field the external row does not supply keeps its ClrRecord
            // default instead of a value left from an earlier record.
            ClrRecord();
            SetValuesWithDataRow(valRow);
            return InsertRecord(out outErrorMsg);
        }
        //-------------------------------------------------------------------------------------
        public bool SearchByConsecutivo(int valConsecutivo, bool valSetValues)
        {
            // Builds a filter on Consecutivo equal to valConsecutivo with an empty first argument,
            // and passes valSetValues through unchanged.
            return SearchBySqlWhereClause(LibDb.Sql.SqlIntValueWithAnd("", GetFN_Consecutivo(), valConsecutivo), valSetValues);
        }
        //-------------------------------------------------------------------------------------
        // Busca el registro de parámetros; si no existe lo crea con los valores predeterminados.
        public bool SearchAndIfNotFoundCreateIt()
        {
            // With valSetValues true, a found row is loaded into the properties and nothing else
            // happens.
            bool result = SearchByConsecutivo(CurrentSettingsConsecutive, true);
            if (!result)
            {
                // Resets every property, key 1 included, so the inserted row holds the defaults.
                ClrRecord();
                string errorMsg;
                if (InsertRecord(out errorMsg))
                {
                    // Searches again after a successful insert so the properties and mDataRow come
                    // from the stored row; the result then depends on this second search.
                    result = SearchByConsecutivo(CurrentSettingsConsecutive, true);
                }
                else
                {
                    // The validation error appears only when InsertRecord returned a message, but
                    // the warning below always appears, and the method returns false.
                    if (LibString.Len(errorMsg) > 0)
                    {
                        LibMsg.ValidationError(LibDefGen.MainForm, errorMsg, MessageName());
                    }
                    LibMsg.Warning("No pudo crearse el registro de parámetros de impresión gráfica.");
                }
            }
            return result;
        }
        //-------------------------------------------------------------------------------------
        // Carga el registro de parámetros (creándolo si hace falta) en LibGraphPrnSettings; si no
        // se pudo, LibGraphPrnSettings toma los valores predeterminados.
        public void ChooseCurrentSettings()
        {
            // On failure the properties may hold whatever the failed search or insert left, so
            // they are cleared to the defaults before LibGraphPrnSettings is filled.
            if (!this.SearchAndIfNotFoundCreateIt())
            {
                ClrRecord();
            }
            LibGraphPrnSettings.FillValues(this);
        }
    }
}
