/*
 * Stores, for each printer model, a set of named characteristics, each holding up to seven short
 * numeric codes, and turns a characteristic's codes into a character sequence or a dash-separated
 * text. The properties hold one record at a time. SetValuesWithDataSet and SetDataSetWithValues
 * copy between those properties and the base class's mDataRow, while the search methods load
 * mDataSet through where clauses built by LibDb.Sql. For data entry,
 * PrepareDataTableWithCharacteristicsForInsert seeds a grid table with one row per fixed label.
 * SetNavigatorWithGridDataTable and ValidateDataTableDetail then stamp the master's model onto
 * every row before it is stored. The old-structure flag decides the table name and is passed on to
 * the printer model navigator for the foreign key.
 */
using System;
using System.Data;
using TelneVan;
using TelneVan.Base;
using TelneVan.DB;
using TelneVan.DefGen;
using TelneVan.Navigator;

namespace TelneVan.Reportes
{
    /// <summary>
    /// Detail navigator whose rows belong to a printer model master. Its key is the pair model and
    /// characteristic, and the code columns carry the values that BuildCodeSequence and
    /// EscapeCodeSequence render.
    /// </summary>
    public class LibPrinterCodeNav : LibBaseDetailNavigator
    {
        private string mPrinterModel;
        private string mCharacteristic;
        private string mCode1;
        private string mCode2;
        private string mCode3;
        private string mCode4;
        private string mCode5;
        private string mCode6;
        private string mCode7;
        /// <summary>
        /// When true, GetTableName drops the prefix from GetTablePrefix. AddForeignKeys hands the
        /// same flag to LibPrinterModelNav so both tables are named the same way.
        /// </summary>
        private bool mIsAccesingOldVbaDbStructure;

        /// <summary>
        /// Master-message constructor that defaults to the prefixed table naming.
        /// </summary>
        public LibPrinterCodeNav(string initMasterMessageName)
            : base(initMasterMessageName)
        {
            mIsAccesingOldVbaDbStructure = false;
        }

        public LibPrinterCodeNav(string initMasterMessageName, bool initIsAccesingOldVbaDbStructure)
            : base(initMasterMessageName)
        {
            mIsAccesingOldVbaDbStructure = initIsAccesingOldVbaDbStructure;
        }

        public override string MessageName()
        {
            return "Códigos de Impresión";
        }

        public override string ClassName()
        {
            return "LibPrinterCodeNav";
        }

        /// <summary>
        /// With the flag set the bare name "PrinterCode" is used; otherwise the prefix is
        /// prepended. SQLCreateTable, AddForeignKeys and the constraint names all build on this
        /// value.
        /// </summary>
        public override string GetTableName()
        {
            if (mIsAccesingOldVbaDbStructure)
            {
                return "PrinterCode";
            }
            else
            {
                return GetTablePrefix() + "PrinterCode";
            }
        }

        /// <summary>
        /// Resets every field to empty text. Callers run this before loading a new record so that
        /// values from the previous record do not survive where no column or argument overwrites
        /// them.
        /// </summary>
        public override void ClrRecord()
        {
            PrinterModel = "";
            Characteristic = "";
            Code1 = "";
            Code2 = "";
            Code3 = "";
            Code4 = "";
            Code5 = "";
            Code6 = "";
            Code7 = "";
        }

        public string PrinterModel
        {
            get
            {
                return mPrinterModel;
            }
            set
            {
                // Passed through LibString.Mid with start 0 and length 30, the same width
                // SQLCreateTable gives the PrinterModel column.
                mPrinterModel = LibString.Mid(value, 0, 30);
            }
        }

        public string Characteristic
        {
            get
            {
                return mCharacteristic;
            }
            set
            {
                // Cut with LibString.Mid to 50, matching the VarChar(50) column. The Name* labels
                // used as characteristic values must stay within this width.
                mCharacteristic = LibString.Mid(value, 0, 50);
            }
        }

        public string Code1
        {
            get
            {
                return mCode1;
            }
            set
            {
                // Cut to 3 characters, the width of each code column. BuildCodeSequence converts
                // every non-empty code with LibConvert.ToByte, so the text is expected to be
                // numeric.
                mCode1 = LibString.Mid(value, 0, 3);
            }
        }

        public string Code2
        {
            get
            {
                return mCode2;
            }
            set
            {
                mCode2 = LibString.Mid(value, 0, 3);
            }
        }

        public string Code3
        {
            get
            {
                return mCode3;
            }
            set
            {
                mCode3 = LibString.Mid(value, 0, 3);
            }
        }

        public string Code4
        {
            get
            {
                return mCode4;
            }
            set
            {
                mCode4 = LibString.Mid(value, 0, 3);
            }
        }

        public string Code5
        {
            get
            {
                return mCode5;
            }
            set
            {
                mCode5 = LibString.Mid(value, 0, 3);
            }
        }

        public string Code6
        {
            get
            {
                return mCode6;
            }
            set
            {
                mCode6 = LibString.Mid(value, 0, 3);
            }
        }

        public string Code7
        {
            get
            {
                return mCode7;
            }
            set
            {
                mCode7 = LibString.Mid(value, 0, 3);
            }
        }

        /// <summary>
        /// The GetFN_* methods give the column names used by every query, row access and CREATE
        /// TABLE script in this class. Renaming one changes all of those places at once.
        /// </summary>
        public string GetFN_PrinterModel()
        {
            return "PrinterModel";
        }

        public string GetFN_Characteristic()
        {
            return "Characteristic";
        }

        public string GetFN_Code1()
        {
            return "Code1";
        }

        public string GetFN_Code2()
        {
            return "Code2";
        }

        public string GetFN_Code3()
        {
            return "Code3";
        }

        public string GetFN_Code4()
        {
            return "Code4";
        }

        public string GetFN_Code5()
        {
            return "Code5";
        }

        public string GetFN_Code6()
        {
            return "Code6";
        }

        public string GetFN_Code7()
        {
            return "Code7";
        }

        /// <summary>
        /// Model plus characteristic form the key, so a model holds at most one row per
        /// characteristic.
        /// </summary>
        public override string PrimaryKeyFields()
        {
            return GetFN_PrinterModel() + ", " + GetFN_Characteristic();
        }

        /// <summary>
        /// Compares each column, by name, with its property through FieldIsNullOrDifferentTo. The
        /// else-if chain stops at the first column that reports a difference, so later columns are
        /// not examined once one has matched.
        /// </summary>
        public override bool RecordWasModifiedByCurrentUser()
        {
            bool recordWasModifiedByCurrentUser = false;
            if (FieldIsNullOrDifferentTo(GetFN_PrinterModel(), PrinterModel))
            {
                recordWasModifiedByCurrentUser = true;
            }
            else if (FieldIsNullOrDifferentTo(GetFN_Characteristic(), Characteristic))
            {
                recordWasModifiedByCurrentUser = true;
            }
            else if (FieldIsNullOrDifferentTo(GetFN_Code1(), Code1))
            {
                recordWasModifiedByCurrentUser = true;
            }
            else if (FieldIsNullOrDifferentTo(GetFN_Code2(), Code2))
            {
                recordWasModifiedByCurrentUser = true;
            }
            else if (FieldIsNullOrDifferentTo(GetFN_Code3(), Code3))
            {
                recordWasModifiedByCurrentUser = true;
            }
            else if (FieldIsNullOrDifferentTo(GetFN_Code4(), Code4))
            {
                recordWasModifiedByCurrentUser = true;
            }
            else if (FieldIsNullOrDifferentTo(GetFN_Code5(), Code5))
            {
                recordWasModifiedByCurrentUser = true;
            }
            else if (FieldIsNullOrDifferentTo(GetFN_Code6(), Code6))
            {
                recordWasModifiedByCurrentUser = true;
            }
            else if (FieldIsNullOrDifferentTo(GetFN_Code7(), Code7))
            {
                recordWasModifiedByCurrentUser = true;
            }
            return recordWasModifiedByCurrentUser;
        }

        /// <summary>
        /// The key columns are written only on Insertar, so an update can never change a row's
        /// model or characteristic. The seven code columns are written for every action.
        /// ColumnInTable skips any column not present in mDataRow's table.
        /// </summary>
        public override void SetDataSetWithValues(eAccionSR valAction)
        {
            if (valAction == eAccionSR.Insertar && ColumnInTable(GetFN_PrinterModel()))
            {
                mDataRow[GetFN_PrinterModel()] = PrinterModel;
            }
            if (valAction == eAccionSR.Insertar && ColumnInTable(GetFN_Characteristic()))
            {
                mDataRow[GetFN_Characteristic()] = Characteristic;
            }
            if (ColumnInTable(GetFN_Code1()))
            {
                mDataRow[GetFN_Code1()] = Code1;
            }
            if (ColumnInTable(GetFN_Code2()))
            {
                mDataRow[GetFN_Code2()] = Code2;
            }
            if (ColumnInTable(GetFN_Code3()))
            {
                mDataRow[GetFN_Code3()] = Code3;
            }
            if (ColumnInTable(GetFN_Code4()))
            {
                mDataRow[GetFN_Code4()] = Code4;
            }
            if (ColumnInTable(GetFN_Code5()))
            {
                mDataRow[GetFN_Code5()] = Code5;
            }
            if (ColumnInTable(GetFN_Code6()))
            {
                mDataRow[GetFN_Code6()] = Code6;
            }
            if (ColumnInTable(GetFN_Code7()))
            {
                mDataRow[GetFN_Code7()] = Code7;
            }
        }

        public override void SetValuesWithDataSet()
        {
            // With no current row the properties keep whatever they held.
            if (mDataRow == null)
            {
                return;
            }
            // A column that is missing or holds a database null leaves the property untouched
            // rather than clearing it. Call ClrRecord first if stale values matter.
            if (ColumnInTable(GetFN_PrinterModel()) && !LibConvert.IsNull(mDataRow[GetFN_PrinterModel()]))
            {
                PrinterModel = mDataRow[GetFN_PrinterModel()].ToString();
            }
            if (ColumnInTable(GetFN_Characteristic()) && !LibConvert.IsNull(mDataRow[GetFN_Characteristic()]))
            {
                Characteristic = mDataRow[GetFN_Characteristic()].ToString();
            }
            if (ColumnInTable(GetFN_Code1()) && !LibConvert.IsNull(mDataRow[GetFN_Code1()]))
            {
                Code1 = mDataRow[GetFN_Code1()].ToString();
            }
            if (ColumnInTable(GetFN_Code2()) && !LibConvert.IsNull(mDataRow[GetFN_Code2()]))
            {
                Code2 = mDataRow[GetFN_Code2()].ToString();
            }
            if (ColumnInTable(GetFN_Code3()) && !LibConvert.IsNull(mDataRow[GetFN_Code3()]))
            {
                Code3 = mDataRow[GetFN_Code3()].ToString();
            }
            if (ColumnInTable(GetFN_Code4()) && !LibConvert.IsNull(mDataRow[GetFN_Code4()]))
            {
                Code4 = mDataRow[GetFN_Code4()].ToString();
            }
            if (ColumnInTable(GetFN_Code5()) && !LibConvert.IsNull(mDataRow[GetFN_Code5()]))
            {
                Code5 = mDataRow[GetFN_Code5()].ToString();
            }
            if (ColumnInTable(GetFN_Code6()) && !LibConvert.IsNull(mDataRow[GetFN_Code6()]))
            {
                Code6 = mDataRow[GetFN_Code6()].ToString();
            }
            if (ColumnInTable(GetFN_Code7()) && !LibConvert.IsNull(mDataRow[GetFN_Code7()]))
            {
                Code7 = mDataRow[GetFN_Code7()].ToString();
            }
        }

        /// <summary>
        /// Builds the CREATE TABLE script. The two key columns get named NOT NULL constraints; with
        /// the old structure the first is "nnPrinterCodePrinterMod". The seven code columns are
        /// nullable VarChar(3), and the base class's timestamp column closes the list.
        /// </summary>
        public override string SQLCreateTable()
        {
            string wScript = "";
            wScript = LibDb.Sql.CreateTable(GetTableName()) + " ( ";
            wScript += GetFN_PrinterModel() + LibDb.Sql.VarCharTypeForDb(30) + " CONSTRAINT nn" + GetTableName() + "PrinterMod NOT NULL, ";
            wScript += GetFN_Characteristic() + LibDb.Sql.VarCharTypeForDb(50) + " CONSTRAINT nn" + GetTableName() + "Characteri NOT NULL, ";
            wScript += GetFN_Code1() + LibDb.Sql.VarCharTypeForDb(3) + ", ";
            wScript += GetFN_Code2() + LibDb.Sql.VarCharTypeForDb(3) + ", ";
            wScript += GetFN_Code3() + LibDb.Sql.VarCharTypeForDb(3) + ", ";
            wScript += GetFN_Code4() + LibDb.Sql.VarCharTypeForDb(3) + ", ";
            wScript += GetFN_Code5() + LibDb.Sql.VarCharTypeForDb(3) + ", ";
            wScript += GetFN_Code6() + LibDb.Sql.VarCharTypeForDb(3) + ", ";
            wScript += GetFN_Code7() + LibDb.Sql.VarCharTypeForDb(3) + ", ";
            wScript += GetFN_TimeStamp() + LibDb.Sql.TimeStampTypeForDb() + ")";
            return wScript;
        }

        /// <summary>
        /// Filters on Characteristic alone, so the match can include rows of several printer
        /// models. valSetValues controls whether the found values are copied into the properties.
        /// </summary>
        public bool SearchByCharacteristic(string valCharacteristic, bool valSetValues)
        {
            string wSql = "";
            wSql = LibDb.Sql.SqlValueWithAnd(wSql, GetFN_Characteristic(), valCharacteristic);
            return SearchBySqlWhereClause(wSql, valSetValues);
        }

        /// <summary>
        /// Ties PrinterModel to the model column of the printer model table. The navigator is built
        /// with the same old-structure flag so that both table names resolve under the same scheme.
        /// </summary>
        public override void AddForeignKeys()
        {
            LibPrinterModelNav wPrinterModelNavigator = new LibPrinterModelNav(mIsAccesingOldVbaDbStructure);

            LibDb.Db.AddForeignKey(wPrinterModelNavigator.GetTableName(), GetTableName(), new string[] { wPrinterModelNavigator.GetFN_Model() }, new string[] { GetFN_PrinterModel() }, true);
        }

        /// <summary>
        /// Where clause on PrinterModel only, so it selects every characteristic row of that model.
        /// </summary>
        private string SQLSearchDetail(string valPrinterModel)
        {
            string wSql = "";

            wSql = LibDb.Sql.SqlValueWithAnd(wSql, GetFN_PrinterModel(), valPrinterModel);
            return (wSql);
        }

        /// <summary>
        /// Loads all rows of the model into mDataSet with the columns of ListOfFieldsForInput. The
        /// result is true when at least one row came back, and the first copy into the properties
        /// happens only if valSetValues is set.
        /// </summary>
        public bool SearchDetail(eAccionSR valAction, string valPrinterModel, bool valSetValues)
        {
            bool wResult = false;

            InitAndFillDataSet(valAction, SQLSearchDetail(valPrinterModel), ListOfFieldsForInput());
            if (mDataSet.Tables[0].Rows.Count != 0)
            {
                wResult = true;
                if (valSetValues)
                {
                    SetValuesWithDataSet();
                }
            }
            return (wResult);
        }

        /// <summary>
        /// Characteristic comes first and PrinterModel last. FindCharacteristicAndSetValues passes
        /// its key values to Rows.Find in that same order, characteristic then model.
        /// </summary>
        private string ListOfFieldsForInput()
        {
            string wResult;

            wResult = GetFN_Characteristic() + ", " +
                GetFN_Code1() + ", " + 
                GetFN_Code2() + ", " + 
                GetFN_Code3() + ", " + 
                GetFN_Code4() + ", " + 
                GetFN_Code5() + ", " + 
                GetFN_Code6() + ", " + 
                GetFN_Code7() + ", " + 
                GetFN_PrinterModel();

            return (wResult);
        }

        /// <summary>
        /// The &amp;&amp; short-circuits, so when the model check fails the characteristic check is
        /// not run. With both fields empty on Insertar, only the PrinterModel message reaches
        /// outErrorMessage.
        /// </summary>
        public override bool ValidateAll(eAccionSR valAction, out string outErrorMessage)
        {
            string wErrorMessage = "";
            bool wResult = true;

            wResult = IsValidPrinterModel(valAction, PrinterModel, ref wErrorMessage);
            wResult = wResult && IsValidCharacteristic(valAction, Characteristic, ref wErrorMessage);
            outErrorMessage = wErrorMessage;
            return wResult;
        }

        public bool IsValidPrinterModel(eAccionSR valAction, string valPrinterModel, ref string refErrorMessage)
        {
            bool wResult = true; 

            // Query and delete actions do not need the field filled, so they pass without checks.
            if (valAction == eAccionSR.Consultar || valAction == eAccionSR.Eliminar)
            {
                return true;
            }
            // Trimming first makes a value of only spaces count as empty and fail as a required
            // field.
            valPrinterModel = LibString.Trim(valPrinterModel);
            if (valPrinterModel == "")
            {
                refErrorMessage = BuildValidationMessage(refErrorMessage, MsgRequiredField(GetFN_PrinterModel()));
               wResult = false;
            }
            return wResult;
        }

        public bool IsValidCharacteristic(eAccionSR valAction, string valCharacteristic, ref string refErrorMessage)
        {
            bool wResult = true;

            // Same rule as for the model: Consultar and Eliminar skip the required-field check.
            if (valAction == eAccionSR.Consultar || valAction == eAccionSR.Eliminar)
            {
                return true;
            }
            // A blank or whitespace-only characteristic adds the required-field message to
            // whatever refErrorMessage already holds.
            valCharacteristic = LibString.Trim(valCharacteristic);
            if (valCharacteristic == "")
            {
                 refErrorMessage = BuildValidationMessage(refErrorMessage, MsgRequiredField(GetFN_Characteristic()));
                wResult = false;
            }
            return wResult;
        }

        /// <summary>
        /// Clears the record first so that columns absent from valRow do not keep values from the
        /// previous record, then copies the row in and inserts it.
        /// </summary>
        public override bool InsertFromExternalDataRow(DataRow valRow, out string outErrorMsg)
        {
            ClrRecord();
            SetValuesWithDataRow(valRow);
            return InsertRecord(out outErrorMsg);
        }

        /// <summary>
        /// Grid rows are created without a model. Stamping valPrinterModel onto every row first
        /// gives them the master's key before the base class takes the table.
        /// </summary>
        public void SetNavigatorWithGridDataTable(DataTable refDtOfInput, string valPrinterModel)
        {
            FillRequiredFieldsInAllRows(refDtOfInput, valPrinterModel);
            base.SetNavigatorWithGridDataTable(refDtOfInput);
        }

        /// <summary>
        /// Overwrites PrinterModel in every row with the master's value. When the table has no
        /// PrinterModel column, the loop writes nothing.
        /// </summary>
        private void FillRequiredFieldsInAllRows(DataTable refDataTable, string valPrinterModel)
        {
            for (int i = 0; i < refDataTable.Rows.Count; i++)
            {
                if (ColumnInTable(refDataTable, GetFN_PrinterModel()))
                {
                    refDataTable.Rows[i][GetFN_PrinterModel()] = valPrinterModel;
                }
            }
        }

        /// <summary>
        /// Only rows not marked Deleted are counted and re-stamped with valPrinterModel. With three
        /// rows that are all deleted, the count stays 0, LibMsg.Error reports that a master can't
        /// be stored without detail, and false is returned.
        /// </summary>
        public bool ValidateDataTableDetail(DataTable refDtDetail, string valPrinterModel)
        {
            bool wAllRowsAreValid = true;
            int wDetailRowCount = 0;

            for (int i = 0; i < refDtDetail.Rows.Count; i++)
            {
                if (refDtDetail.Rows[i].RowState != DataRowState.Deleted)
                {
                    wDetailRowCount++;
                    if (refDtDetail.Rows[i][GetFN_PrinterModel()].ToString() != valPrinterModel)
                    {
                        refDtDetail.Rows[i][GetFN_PrinterModel()] = valPrinterModel;
                    }
                }
            }
            if (wDetailRowCount <= 0)
            {
                wAllRowsAreValid = false;
                LibMsg.Error(MsgCantStoreMasterWithoutDetail());
            }
            return wAllRowsAreValid;
        }

        /// <summary>
        /// Shortcut that checks the first table of mDataSet, the one filled by the last search.
        /// </summary>
        public bool ValidateDataTableDetail(string valPrinterModel)
        {
            return ValidateDataTableDetail(mDataSet.Tables[0], valPrinterModel);
        }

        /// <summary>
        /// The Name* properties are the 26 fixed characteristic labels.
        /// PrepareDataTableWithCharacteristicsForInsert adds a row for each, and BuildCodeSequence
        /// expects one of them as its key.
        /// </summary>
        public string NameHighLine1Point
        {
            get
            {
                return "Salto de Línea de 1 Punto";
            }
        }
        public string NameHighLine12Point
        {
            get
            {
                return "Salto de Línea Normal";
            }
        }
        public string NameFormFeed
        {
            get
            {
                return "Form Feed";
            }
        }
        public string NameReset
        {
            get
            {
                return "Reset";
            }
        }
        public string NameInternationalChars
        {
            get
            {
                return "Caracteres Internacionales";
            }
        }
        public string NameGraphicMode
        {
            get
            {
                return "Modo Gráfico";
            }
        }
        public string NameFontCourier
        {
            get
            {
                return "Font Courier";
            }
        }
        public string NameFontDraft
        {
            get
            {
                return "Font Draft (Puntos)";
            }
        }

        /// <summary>
        /// The four initial-string labels differ only by their number, so each occupies its own key
        /// row for the same model.
        /// </summary>
        public string NameInitialString1
        {
            get
            {
                return "String Inicial (1)";
            }
        }
        public string NameInitialString2
        {
            get
            {
                return "String Inicial (2)";
            }
        }
        public string NameInitialString3
        {
            get
            {
                return "String Inicial (3)";
            }
        }
        public string NameInitialString4
        {
            get
            {
                return "String Inicial (4)";
            }
        }
        /// <summary>
        /// The style labels below come in start/end pairs, each pair holding the codes that switch
        /// a print style on and then off.
        /// </summary>
        public string NameInitUnderlying
        {
            get
            {
                return "Inicio Subrayado";
            }
        }
        public string NameEndUnderlying
        {
            get
            {
                return "Fin Subrayado";
            }
        }
        public string NameInitBold
        {
            get
            {
                return "Inicio Bold";
            }
        }
        public string NameEndBold
        {
            get
            {
                return "Fin Bold";
            }
        }
        public string NameInitEnfatizado
        {
            get
            {
                return "Inicio Enfatizado";
            }
        }
        public string NameEndEnfatizado
        {
            get
            {
                return "Fin Enfatizado";
            }
        }
        public string NameInitElite
        {
            get
            {
                return "Inicio Elite";
            }
        }
        public string NameEndElite
        {
            get
            {
                return "Fin Elite";
            }
        }
        public string NameInitItalic
        {
            get
            {
                return "Inicio Itálico";
            }
        }
        public string NameEndItalic
        {
            get
            {
                return "Fin Itálico";
            }
        }
        public string NameInitCondensed
        {
            get
            {
                return "Inicio Comprimido";
            }
        }
        public string NameEndCondensed
        {
            get
            {
                return "Fin Comprimido";
            }
        }
        public string NameInitExpanded
        {
            get
            {
                return "Inicio Expandido";
            }
        }
        public string NameEndExpanded
        {
            get
            {
                return "Fin Expandido";
            }
        }

        /// <summary>
        /// Empties the given table and refills it through mDataAdapter, which must already be set
        /// up by an earlier search such as SearchDetail.
        /// </summary>
        public void ClearAndFillTable(DataTable refDataTable)
        {
            if (refDataTable == null)
            {
                refDataTable = new DataTable();
            }
            refDataTable.Clear();
            LibDb.Db.FillFromAdapter(mDataAdapter, ref refDataTable);
        }

        /// <summary>
        /// Same filter as SQLSearchDetail, selecting every characteristic row of a single model.
        /// </summary>
        private string SQLWhereClauseByPrinterModel(string valPrinterModel)
        {
            string wSql = "";

            wSql = LibDb.Sql.SqlValueWithAnd(wSql, GetFN_PrinterModel(), valPrinterModel);
            return (wSql);
        }

        /// <summary>
        /// Uses the Buscar action and always copies values into the properties when rows are found.
        /// A false result leaves the properties as they were.
        /// </summary>
        public bool SearchByPrinterModel(string valPrinterModel)
        {
            InitAndFillDataSet(eAccionSR.Buscar, SQLWhereClauseByPrinterModel(valPrinterModel), ListOfFieldsForInput()); 
            if (mDataSet.Tables[0].Rows.Count == 0)
            {
                return false;
            }
            SetValuesWithDataSet();
            return true;
        }

        /// <summary>
        /// Looks up the row in the already loaded mDataSet, not the database.
        /// DataRowCollection.Find needs a primary key on that table whose columns run
        /// characteristic first, then model, to match wValues. When found, the row's values replace
        /// the properties.
        /// </summary>
        private bool FindCharacteristicAndSetValues(string valPrinterModel, string valCharacteristic)
        {
            object[] wValues = { valCharacteristic, valPrinterModel };
            DataRow wFoundRow;
            bool wResult = false;

            wFoundRow = mDataSet.Tables[0].Rows.Find(wValues);
            if (wFoundRow != null)
            {
                SetValuesWithDataRow(wFoundRow);
                wResult = true;
            }
            return wResult;
        }

        /// <summary>
        /// Relies on PrinterModel already holding the model and on mDataSet holding its rows, for
        /// example after SearchByPrinterModel. On a hit, every non-empty code from Code1 to Code7
        /// goes through LibConvert.ToByte and LibString.Char and is appended in order. A code such
        /// as "12" therefore adds one element, and empty codes add nothing.
        /// </summary>
        public string BuildCodeSequence(string valCharacteristic)
        {
            string wResult = "";

            // When the characteristic is not among the loaded rows, the result is empty text and
            // the properties are left unchanged.
            if (FindCharacteristicAndSetValues(PrinterModel, valCharacteristic))
            {
                if (Code1 != "")
                {
                    wResult += LibString.Char(LibConvert.ToByte(Code1));
                }
                if (Code2 != "")
                {
                    wResult += LibString.Char(LibConvert.ToByte(Code2));
                }
                if (Code3 != "")
                {
                    wResult += LibString.Char(LibConvert.ToByte(Code3));
                }
                if (Code4 != "")
                {
                    wResult += LibString.Char(LibConvert.ToByte(Code4));
                }
                if (Code5 != "")
                {
                    wResult += LibString.Char(LibConvert.ToByte(Code5));
                }
                if (Code6 != "")
                {
                    wResult += LibString.Char(LibConvert.ToByte(Code6));
                }
                if (Code7 != "")
                {
                    wResult += LibString.Char(LibConvert.ToByte(Code7));
                }
            }
            return wResult;
        }

        /// <summary>
        /// Text form of the current record's codes, for display. Each non-empty code is added with
        /// LibText.AddElementToList using "-" as separator, and empty codes are skipped, so gaps do
        /// not add separators.
        /// </summary>
        public string EscapeCodeSequence
        {
            get
            {
                string wResult = "";

                if (Code1 != "")
                {
                    wResult = LibText.AddElementToList(wResult, LibConvert.ToStr(Code1), "-");
                }
                if (Code2 != "")
                {
                    wResult = LibText.AddElementToList(wResult, LibConvert.ToStr(Code2), "-");
                }
                if (Code3 != "")
                {
                    wResult = LibText.AddElementToList(wResult, LibConvert.ToStr(Code3), "-");
                }
                if (Code4 != "")
                {
                    wResult = LibText.AddElementToList(wResult, LibConvert.ToStr(Code4), "-");
                }
                if (Code5 != "")
                {
                    wResult = LibText.AddElementToList(wResult, LibConvert.ToStr(Code5), "-");
                }
                if (Code6 != "")
                {
                    wResult = LibText.AddElementToList(wResult, LibConvert.ToStr(Code6), "-");
                }
                if (Code7 != "")
                {
                    wResult = LibText.AddElementToList(wResult, LibConvert.ToStr(Code7), "-");
                }
                return wResult;
            }
        }

        /// <summary>
        /// Uses the navigator's own properties as scratch space, so the current record is lost. An
        /// empty valPrinterModel leaves PrinterModel empty from ClrRecord. Insertar makes
        /// SetDataRowWithValues include the key columns in the new row.
        /// </summary>
        private void AddCharacteristic(ref DataTable refGridDataTable, string valPrinterModel, string valCharacteristic)
        {
            ClrRecord();
            Characteristic = valCharacteristic;
            if (LibString.Len(valPrinterModel) > 0)
            {
                PrinterModel = valPrinterModel;
            }
            DataRow wRow = refGridDataTable.NewRow();

            SetDataRowWithValues(eAccionSR.Insertar, wRow);
            refGridDataTable.Rows.Add(wRow);
        }

        /// <summary>
        /// Adds 26 rows in label order, all without a model. SetNavigatorWithGridDataTable later
        /// fills in the model before the rows are stored.
        /// </summary>
        public void PrepareDataTableWithCharacteristicsForInsert(ref DataTable refGridDataTable)
        {
            AddCharacteristic(ref refGridDataTable, "", NameHighLine1Point);
            AddCharacteristic(ref refGridDataTable, "", NameHighLine12Point);
            AddCharacteristic(ref refGridDataTable, "", NameFormFeed);
            AddCharacteristic(ref refGridDataTable, "", NameReset);
            AddCharacteristic(ref refGridDataTable, "", NameInternationalChars);
            AddCharacteristic(ref refGridDataTable, "", NameGraphicMode);
            AddCharacteristic(ref refGridDataTable, "", NameFontCourier);
            AddCharacteristic(ref refGridDataTable, "", NameFontDraft);
            AddCharacteristic(ref refGridDataTable, "", NameInitialString1);
            AddCharacteristic(ref refGridDataTable, "", NameInitialString2);
            AddCharacteristic(ref refGridDataTable, "", NameInitialString3);
            AddCharacteristic(ref refGridDataTable, "", NameInitialString4);
            AddCharacteristic(ref refGridDataTable, "", NameInitUnderlying);
            AddCharacteristic(ref refGridDataTable, "", NameEndUnderlying);
            AddCharacteristic(ref refGridDataTable, "", NameInitBold);
            AddCharacteristic(ref refGridDataTable, "", NameEndBold);
            AddCharacteristic(ref refGridDataTable, "", NameInitEnfatizado);
            AddCharacteristic(ref refGridDataTable, "", NameEndEnfatizado);
            AddCharacteristic(ref refGridDataTable, "", NameInitElite);
            AddCharacteristic(ref refGridDataTable, "", NameEndElite);
            AddCharacteristic(ref refGridDataTable, "", NameInitItalic);
            AddCharacteristic(ref refGridDataTable, "", NameEndItalic);
            AddCharacteristic(ref refGridDataTable, "", NameInitCondensed);
            AddCharacteristic(ref refGridDataTable, "", NameEndCondensed);
            AddCharacteristic(ref refGridDataTable, "", NameInitExpanded);
            AddCharacteristic(ref refGridDataTable, "", NameEndExpanded);
        }

        /// <summary>
        /// Like the private overload, but it also fills the codes. Codes whose LibString.Len(value,
        /// true) is 0 stay empty from ClrRecord; the others are cut to 3 characters by the Code
        /// setters. The current record is overwritten.
        /// </summary>
        public void AddCharacteristic(DataTable refDataTable, string valPrinterModel, string valCharacteristic, string valCode1, 
            string valCode2, string valCode3, string valCode4, string valCode5, string valCode6, string valCode7)
        {
            ClrRecord();
            Characteristic = valCharacteristic;
            if (LibString.Len(valPrinterModel) > 0)
            {
                PrinterModel = valPrinterModel;
            }
            if (LibString.Len(valCode1, true) > 0)
            {
                Code1 = valCode1;
            }
            if (LibString.Len(valCode2, true) > 0)
            {
                Code2 = valCode2;
            }
            if (LibString.Len(valCode3, true) > 0)
            {
                Code3 = valCode3;
            }
            if (LibString.Len(valCode4, true) > 0)
            {
                Code4 = valCode4;
            }
            if (LibString.Len(valCode5, true) > 0)
            {
                Code5 = valCode5;
            }
            if (LibString.Len(valCode6, true) > 0)
            {
                Code6 = valCode6;
            }
            if (LibString.Len(valCode7, true) > 0)
            {
                Code7 = valCode7;
            }
            // The row is built from the freshly set properties with Insertar, so the model and
            // characteristic are written into the row along with the codes.
            DataRow wRow = refDataTable.NewRow();

            SetDataRowWithValues(eAccionSR.Insertar, wRow);
            refDataTable.Rows.Add(wRow);
        }

    }
}
