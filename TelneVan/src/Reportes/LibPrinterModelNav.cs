/*
 * Manages printer model records (a model name, the printers it applies to and a text-mode flag)
 * together with a detail of printer codes held by insPrinterCode and keyed by Model. Record values
 * move between the properties and mDataRow through SetDataSetWithValues and SetValuesWithDataSet,
 * while list, grid and SQL table definitions are built from the same field names. CreateTable
 * creates the model table, then the printer-code detail, then the current-printer table, and
 * finally loads default records from .rst files. DropTable removes them in the reverse dependency
 * order. Install, reinstall and add-missing all go through ReadRstFileAndStoreRecordsInTable,
 * which hands both navigators and their .rst files to one import form.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Data;
using TelneVan.Base;
using TelneVan.Navigator;
using TelneVan.DbAdo;
using static LibDb;
using TelneVan.Reportes;
using TelneVan.DefGen;

namespace TelneVan.Reportes
{
    public class LibPrinterModelNav : LibBaseNavigator
    {
        string mModel;
        string mAppliesFor;
        bool mCanPrintInTextMode;
        /// <summary>
        /// Detail navigator for the printer codes of the current model. It is built in each
        /// constructor with this navigator's message name and storage flag, and every detail
        /// search, validation, update and table operation is delegated to it.
        /// </summary>
        protected LibPrinterCodeNav insPrinterCode;
        /// <summary>
        /// When true the table name carries no prefix. The flag is passed to the detail navigator
        /// and to the current-printer navigator in CreateTable and DropTable. InstallPrinters,
        /// ExecuteProcessBeforeReinstall and HasCurrentPrinterWithPrinterModel build the
        /// current-printer navigator with false whatever this flag holds.
        /// </summary>
        private bool mIsAccesingOldVbaDbStructure;

        public LibPrinterModelNav() {
            mIsAccesingOldVbaDbStructure = false;
            insPrinterCode = new LibPrinterCodeNav(MessageName(), mIsAccesingOldVbaDbStructure);
        }

        public LibPrinterModelNav(bool initIsAccesingOldVbaDbStructure) {
            mIsAccesingOldVbaDbStructure = initIsAccesingOldVbaDbStructure;
            insPrinterCode = new LibPrinterCodeNav(MessageName(), initIsAccesingOldVbaDbStructure);
        }

        public override string MessageName() {
            return "Modelo de Impresora";
        }

        public override string ClassName() {
            return "LibPrinterModelNav";
        }

        /// <summary>
        /// With the flag false the name is GetTablePrefix() followed by "PrinterModel". The result
        /// is reused for SQL statements, constraint names and list columns, so all of them follow
        /// the same flag.
        /// </summary>
        public override string GetTableName() {
            if (mIsAccesingOldVbaDbStructure)
                return "PrinterModel";
            else
                return GetTablePrefix() + "PrinterModel";
        }

        /// <summary>
        /// Resets to insert defaults: empty text fields, text mode enabled, and the operator and
        /// modification date taken from the current user and today.
        /// </summary>
        public override void ClrRecord() {
            Model = "";
            AppliesFor = "";
            CanPrintInTextMode = true;
            NombreOperador = LibCurrentUser.UserName;
            FechaUltimaModificacion = LibDate.Today();
        }

        public string Model {
            get { return mModel; }
            // Limits the stored value to 30 characters, the width declared for the Model column in
            // SQLCreateTable; AppliesFor below likewise matches its 100-character column.
            set { mModel = LibString.Mid(value, 0, 30); }
        }

        public string AppliesFor {
            get { return mAppliesFor; }
            set { mAppliesFor = LibString.Mid(value, 0, 100); }
        }
        public bool CanPrintInTextMode {
            get { return mCanPrintInTextMode; }
            set { mCanPrintInTextMode = value; }
        }

        /// <summary>
        /// Retorna el nombre del campo que contiene el valor Model
        /// </summary>
        /// <returns></returns>
        public  string GetFN_Model() {
            return "Model";
        }

        /// <summary>
        /// Retorna el nombre del campo que contiene el valor AppliesFor
        /// </summary>
        /// <returns></returns>
        public string GetFN_AppliesFor() {
            return "AppliesFor";
        }

        /// <summary>
        /// Deletion is allowed only when no current printer uses this Model. Modification is
        /// allowed when running from the IDE or in a programmer session, and otherwise only for
        /// models whose name starts with "ZZ". For example, "ZZ01" can be modified but "ABC" is
        /// refused with a warning. Every other action is allowed.
        /// </summary>
        public override bool CanBeChoosen(eAccionSR valAction, bool valShowMessage)
        {
            bool result = false;
            string tableName = "";
            if (valAction == eAccionSR.Eliminar) {
                // tableName is filled by reference with the current-printer message name, so a
                // refused deletion can name the table that still uses the model.
                if (!HasCurrentPrinterWithPrinterModel(Model, ref tableName))
                    result = true;

                if (!result) {
                    if (valShowMessage) {
                        LibMsg.ForeignKeyCanNotBeDeleted(this.MessageName(), tableName, eGender.Male);
                    }
                }
            } else if (valAction == eAccionSR.Modificar) {
                if ((LibApp.IsRunningFromIde()) ||
                    (LibSpecialSession.IsActiveProgrammerParameter())) {
                    result = true; //Como programador se puede todo, permitiendo modificar de manera posible el registro
                } else {
                    if (LibString.S1StartsWithS2(this.Model, "ZZ")) {
                        result = true; //Si viene de la instalación
                    } else {
                        result = false;
                        if (valShowMessage)
                            LibMsg.Warning("El Modelo de Impresora '" + this.Model + "' no puede ser Modificado.");
                    }
                }
            }
            else {
                result = true;
            }
            return result;
        }
        public override bool CanBeInserted()
        {
            return true;
        }

        #region Only List
        /// <summary>
        /// The search form offers a single filter, the Model field, with a 30-character input.
        /// </summary>
        public override void GL_CreateControls(LibFrmSearch refForm)
        {
            LibSearch.AddControlLabel(refForm, "Modelo de Impresora", true, 10, 10);
            LibSearch.AddControlString(refForm, GetFN_Model(), 30, 140, 10, 250, 20);

        }

        /// <summary>
        /// Works on a fresh navigator instance, so this object's values are left untouched. The
        /// input form opens only when the row is found and the form accepts the values.
        /// </summary>
        public override void GL_DoActionOnSelectedRecord(LibFrmSearch refForm, eAccionSR valAction, string valSqlSearchForInput, int valCurrentRowPosition)
        {
            LibPrinterModelNav InsPrinterModelNav = new LibPrinterModelNav();
            if (InsPrinterModelNav.SearchBetweenRecordsForListEdit(valSqlSearchForInput, valCurrentRowPosition)) {
                InsPrinterModelNav.SearchAndSetDetailValuesWithDataSet();
                LibFrmPrinterModelInput FrmInput = new LibFrmPrinterModelInput("Modelos de Impresora", valAction);
                if ((FrmInput.InitLookAndFeelAndSetValues(InsPrinterModelNav, refForm))) {
                    FrmInput.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Columns are qualified with the table name, so the prefix chosen in GetTableName applies
        /// here too.
        /// </summary>
        public override string GL_FieldsForList()
        {
            string result;
            result = GetTableName() + ".Model, "
                + GetTableName() + ".AppliesFor, "
                + GetTableName() + ".CanPrintInTextMode";

            return result;
        }

        public override void GL_GridFieldsFormat(ref LibCollFieldFormatForGrid refFieldFormat) {
            refFieldFormat.Add(GetFN_Model(), "Modelo de Impresora", 25);
            refFieldFormat.Add(GetFN_AppliesFor(), "Aplica Para", 30);
            refFieldFormat.Add("CanPrintInTextMode", "¿Imprime en Modo Texto?", 20);
        }
        #endregion

        /// <summary>
        /// Model alone identifies a record; SearchByModel, detail searches and deletion checks all
        /// key on it.
        /// </summary>
        public override string PrimaryKeyFields()
        {
            return GetFN_Model();
        }

        /// <summary>
        /// Indica si el usuario actual modificó algún valor del registro o de su detalle
        /// </summary>
        public override bool RecordWasModifiedByCurrentUser() {
            // Stops at the first field that differs from the loaded row. Changes that exist only
            // in the printer-code detail dataset also count as a modification.
            bool result = false;
            if (FieldIsNullOrDifferentTo(GetFN_Model(), Model))
                result = true;
            else if (FieldIsNullOrDifferentTo(GetFN_AppliesFor(), AppliesFor))
                result = true;
            else if (FieldIsNullOrDifferentTo("CanPrintInTextMode", CanPrintInTextMode))
                result = true;
            else if (LibDataTable.DataSetHasChanges(insPrinterCode.mDataSet))
                result = true;
            return result;
        }

        #region SetDataSetWithValues

        /// <summary>
        /// Model is written only on insert, because it is the key and stays fixed during
        /// modification. Each column is written only if it exists in the row. The boolean is stored
        /// through BoolToSN to fit the one-character column.
        /// </summary>
        public override void SetDataSetWithValues(eAccionSR valAction) {
            if ((valAction == eAccionSR.Insertar) && (this.ColumnInTable(GetFN_Model())))
                mDataRow[GetFN_Model()] = Model;
            if (ColumnInTable(GetFN_AppliesFor()))
                mDataRow[GetFN_AppliesFor()] = AppliesFor;
            if (ColumnInTable("CanPrintInTextMode"))
                mDataRow["CanPrintInTextMode"] = LibConvert.BoolToSN(CanPrintInTextMode);

            if (ColumnInTable(GetFN_NombreOperador()))
                mDataRow[GetFN_NombreOperador()] = NombreOperador;
            if (ColumnInTable(GetFN_FechaUltimaModificacion()))
                mDataRow[GetFN_FechaUltimaModificacion()] = FechaUltimaModificacion;
        }

        #endregion

        /// <summary>
        /// Columns that are missing or null leave the property as it was. After ClrRecord this
        /// means the defaults survive, for example CanPrintInTextMode stays true.
        /// </summary>
        public override void SetValuesWithDataSet() {
            if (mDataRow != null) {
                if (ColumnInTable(GetFN_Model()) && !LibConvert.IsNull(mDataRow[GetFN_Model()]))
                    Model = mDataRow[GetFN_Model()].ToString();
                if (ColumnInTable(GetFN_AppliesFor()) && !LibConvert.IsNull(mDataRow[GetFN_AppliesFor()]))
                    AppliesFor = mDataRow[GetFN_AppliesFor()].ToString();
                if (ColumnInTable("CanPrintInTextMode") && !LibConvert.IsNull(mDataRow["CanPrintInTextMode"]))
                    CanPrintInTextMode = LibConvert.SNToBool(mDataRow["CanPrintInTextMode"].ToString());

                if (ColumnInTable(GetFN_NombreOperador()) && !LibConvert.IsNull(mDataRow[GetFN_NombreOperador()]))
                    NombreOperador = mDataRow[GetFN_NombreOperador()].ToString();
                if (ColumnInTable(GetFN_FechaUltimaModificacion()) && !LibConvert.IsNull(mDataRow[GetFN_FechaUltimaModificacion()]))
                    FechaUltimaModificacion = Convert.ToDateTime(mDataRow[GetFN_FechaUltimaModificacion()].ToString());
            }

        }

        /// <summary>
        /// Constraint names embed the table name. For the unprefixed table, the Model constraint is
        /// nnPrinterModelModel. Model and CanPrintInTextMode are NOT NULL, while AppliesFor may be
        /// null.
        /// </summary>
        public override string SQLCreateTable() {
            string result = "";
            result = LibDb.Sql.CreateTable(this.GetTableName()) + " ( ";
            result += GetFN_Model() + LibDb.Sql.VarCharTypeForDb(30) + " CONSTRAINT nn" + GetTableName() + "Model NOT NULL, ";
            result += GetFN_AppliesFor() + LibDb.Sql.VarCharTypeForDb(100) + ", ";
            result += "CanPrintInTextMode" + LibDb.Sql.CharTypeForDb(1) + " CONSTRAINT nn" + GetTableName() + "CanPrintIn NOT NULL, ";
            result += GetFN_NombreOperador() + LibDb.Sql.VarCharTypeForDb(10) + ", ";
            result += GetFN_FechaUltimaModificacion() + LibDb.Sql.DateTypeForDb() + ", ";
            result += GetFN_TimeStamp() + LibDb.Sql.TimeStampTypeForDb() + ")";

            return result;
        }

        /// <summary>
        /// Busca un registro por Modelo
        /// </summary>
        /// <param name="valModel"></param>
        /// <param name="valSetValues"></param>
        /// <param name="valUseDetail"></param>
        /// <returns></returns>
        public bool SearchByModel(string valModel, bool valSetValues, bool valUseDetail)
        {
            // The where clause is built with an empty leading clause, so it holds only the Model
            // condition. The detail is loaded only when the master row is found and valUseDetail
            // is set.
            string where = LibDb.Sql.SqlValueWithAnd("", GetFN_Model(), valModel);
            bool result = SearchBySqlWhereClause(where, valSetValues);
            if (result) {
                if (valUseDetail)
                    SearchAndSetDetailValuesWithDataSet();
            }
            return result;
        }

        #region Create Table and Initialize from xml

        /// <summary>
        /// Crea la tabla PrinterModel e inicializa con los datos del xml.
        /// </summary>
        /// <param name="valShowMessage">Muestra el mensaje de información del proceso o no</param>
        public override bool CreateTable(bool valShowMessage)
        {
            // The result is true only when the base table, the detail table and the
            // current-printer table are all created. Once the detail exists, the .rst load runs
            // with valStartInLoad true whatever the current-printer result was, and its outcome
            // does not change the result.
            bool result = base.CreateTable(valShowMessage);
            if (result) {
                result = insPrinterCode.CreateTable(valShowMessage);
                if (result) {
                    result = false;
                    LibCurrentPrinterNav insCurrentPrinter = new LibCurrentPrinterNav(mIsAccesingOldVbaDbStructure);
                    if (insCurrentPrinter.CreateTable(valShowMessage))
                        result = true;
                    insCurrentPrinter = null;

                    this.ReadRstFileAndStoreRecordsInTable(eAccionSR.Instalar, true,
                                                            false, "");
                }

            }
            return result;
        }

        /// <summary>
        /// Elimina la tabla PrinterModel y sus tablas relacionadas
        /// </summary>
        public override void DropTable()
        {
            // Dependent tables are dropped before the model table itself is dropped by
            // base.DropTable.
            insPrinterCode.DropTable();
            LibCurrentPrinterNav insCurrentPrinter = new LibCurrentPrinterNav(mIsAccesingOldVbaDbStructure);
            insCurrentPrinter.DropTable();
            insCurrentPrinter = null;

            base.DropTable();
        }
        #endregion Create Table and Initialize from xml

        #region Detail

        /// <summary>
        /// Busca el detalle del renglón indicado por el parámetro
        /// </summary>
        public override void SearchAndSetDetailValuesWithDataSet()
        {
            // Loads the printer codes that belong to the current Model.
            insPrinterCode.SearchDetail(eAccionSR.Buscar, Model, true);
        }

        //Limpia los campos del registro y limpia y crea los campos del detalle necesarios por defecto para la inserción
        public void ClrRecordAndInitDetailsForInput()
        {
            ClrRecord();
            // Called right after ClrRecord, so the detail is prepared for insertion with an empty
            // Model.
            InitPrinterCodeDataSetForInsert();
        }

        public void PrinterCode_SetGridDataTableWithNavigator(ref DataTable refGridDataTable)
        {
            insPrinterCode.SetGridDataTableWithNavigator(ref refGridDataTable);
        }

        public void PrinterCode_SetNavigatorWithGridDataTable(DataTable refGridDataTable) {
                // Passes Model so the rows taken from the grid are tied to the current master key.
                insPrinterCode.SetNavigatorWithGridDataTable(refGridDataTable, Model);
        }

        public override bool UpdateDetail()
        {
            // The variable starts true, so the outcome depends only on the detail update.
            bool result = true;

            if (result)
                result = insPrinterCode.UpdateDetail();

            return result;
        }

        /// <summary>
        /// Inicializa y crea los campos del detalle necesarios por defecto
        /// </summary>
        protected void InitPrinterCodeDataSetForInsert()
        {
            insPrinterCode.SearchDetail(eAccionSR.Insertar, Model, false);
        }

        /// <summary>
        /// Valida el detalle del renglón indicado
        /// </summary>
        /// <param name="valAction">Acción actual que se está ejecutando (Insertar, Modificar, Eliminar, Consultar)</param>
        /// <returns></returns>
        public override bool ValidateDetail(eAccionSR valAction)
        {
            bool result = true;

            if (result)
                result = insPrinterCode.ValidateDataTableDetail(Model);

            return result;
        }
        #endregion

        public void RealizaLosCalculos() {
            LibMsg.CodeMissingFor("RealizaLosCalculos");
        }

        /// <summary>
        /// Valida todo antes de insertar en el sistema
        /// </summary>
        /// <param name="valAction">Tipo de acción que se está realizando en el nav</param>
        /// <param name="outErrorMessage">Mensaje de error que se construye en todos los validates a ser llamados</param>
        /// <returns>TRUE: Si todos los registros son validados correctamente, FALSE: En caso contrario</returns>
        public override bool ValidateAll(eAccionSR valAction, out string outErrorMessage) {
            // Only the Model check runs. Its messages accumulate in currentErrorMessage and are
            // returned through outErrorMessage.
            String currentErrorMessage = "";
            Boolean result = true;

            result = IsValidModel(valAction, Model, ref currentErrorMessage);

            outErrorMessage = currentErrorMessage;
            return result;
        }

        /// <summary>
        /// Skipped for Consultar and Eliminar. Trimming changes only the local copy, so the Model
        /// property keeps its spaces. A model of "   " fails, and the required-field message is
        /// appended to any message already in refErrorMessage.
        /// </summary>
        public bool IsValidModel(eAccionSR valAction, string valModel, ref string refErrorMessage)
        {
            bool result = true;

            if (valAction != eAccionSR.Consultar && valAction != eAccionSR.Eliminar) {
                //First Valid Model
                valModel = LibString.Trim(valModel);
                if (valModel == "") {
                    refErrorMessage = BuildValidationMessage(refErrorMessage, MsgRequiredField(GetFN_Model()));
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Método que recibe un DataRow para llenar el objeto y además crea un nuevo registro (con valores default) a ser insertado
        /// </summary>
        /// <param name="valRow">DataRow con el valores a ser insertados en el nuevo registro</param>
        /// <param name="outErrorMsg">Mensaje de error que se construye en todos los validates a ser llamados</param>
        /// <returns></returns>
        public override bool InsertFromExternalDataRow(DataRow valRow, out string outErrorMsg)
        {
            // ClrRecord runs first, so columns that the external row lacks keep their insert
            // defaults.
            ClrRecord();
            SetValuesWithDataRow(valRow);
            return this.InsertRecord(out outErrorMsg);
        }

        public override bool ExecuteProcessBeforeInsert()
        {
            return true;
        }

        /// <summary>
        /// Instala los modelos de impresora contenidos en el .rst
        /// </summary>
        public void InstallPrinters(){
            // Reinstalls from the .rst files without starting the load by itself. After success, a
            // current printer is chosen before the completion message is shown.
            bool resultRestoredInformation = this.ReadRstFileAndStoreRecordsInTable(eAccionSR.ReInstalar, false, false, "");
            if (resultRestoredInformation) {
                LibCurrentPrinterNav insCurrentPrinter = new LibCurrentPrinterNav(false);
                insCurrentPrinter.ChooseCurrentPrinter(false);
                insCurrentPrinter = null;
                LibMsg.LibSuccess("El proceso de instalación de modelos de impresoras ha concluido.", "Instalar Modelos de Impresoras");
            } else
                LibMsg.LibInformation("El proceso fue cancelado por el usuario.", "Instalar Modelos de Impresoras");
        }

        /// <summary>
        /// Método que se ejecuta detrás del proceso de reinstalación por defecto (Se desarrolla en cada navegador).
        /// </summary>
        /// <returns></returns>
        public override bool ExecuteProcessBeforeReinstall() {
            // Deletes current-printer rows before models, because current printers reference
            // models by their PrinterModel field.
            LibCurrentPrinterNav insCurrentPrinter = new LibCurrentPrinterNav(false);
            LibDb.Db.Execute("DELETE FROM " + insCurrentPrinter.GetTableName());
            LibDb.Db.Execute("DELETE FROM " + this.GetTableName());
            return true;
        }

        /// <summary>
        /// Retorna un array (llenado diferente al insPrinterCode.PrinterCodeInformationOnlyForView)
        /// indicado por el modelo indicado
        /// </summary>
        public StringCollection PrinterCodeSequenceInformationOnlyForView(string valPrinterModel)
        {
            // Each entry has the form "Characteristic;EscapeCodeSequence", for example "Bold;X".
            // The collection is empty when the model is not found. SearchByModel also loads this
            // navigator's values and detail as a side effect.
            StringCollection mCSCharacteristicSecuence = new StringCollection();
            if (SearchByModel(valPrinterModel, true, true)) {
                for (int i = 0; i < insPrinterCode.RowCount(); i++) {
                    insPrinterCode.MoveRow(i);
                    mCSCharacteristicSecuence.Add(insPrinterCode.Characteristic + ";" + insPrinterCode.EscapeCodeSequence);
                }
            }
            return mCSCharacteristicSecuence;
        }

        public void PrinterCodeAddSetOfCharacteristicsForInsert(ref DataTable refGridDataTable) {
            // Uses a separate detail navigator built with false, not insPrinterCode, to fill the
            // grid with characteristic rows for a new model.
            new LibPrinterCodeNav(MessageName(), false).PrepareDataTableWithCharacteristicsForInsert(ref refGridDataTable);
        }

        #region Validate With other Navigators
        /// <summary>
        /// Determina si el modelo indicado se encuentra siendo utilizado por alguna unidad en LIB_TBCURRENTPRINTER
        /// </summary>
        /// <param name="valModel"></param>
        /// <param name="refReplayerRecordName"></param>
        /// <returns></returns>
        bool HasCurrentPrinterWithPrinterModel(string valModel, ref string refReplayerRecordName)
        {
            LibCurrentPrinterNav insCurrentPrinter = new LibCurrentPrinterNav(false);
            // The referencing name is set before the search, so the caller receives it whether or
            // not a match exists.
            refReplayerRecordName = insCurrentPrinter.MessageName();
            bool result = insCurrentPrinter.SearchByFieldString(insCurrentPrinter.GetFN_PrinterModel(), valModel, false);
            insCurrentPrinter = null;
            return result;
        }
        #endregion

        /// <summary>
        /// Returns false without importing when the model table does not exist. Otherwise the paths
        /// of the model and printer-code .rst files are passed in the same order as their
        /// navigators. Cancelling is disabled in the form, and the result is the negation of
        /// UserCancelAction.
        /// </summary>
        public bool ReadRstFileAndStoreRecordsInTable(eAccionSR valAction, bool valStartInLoad, bool valDisplaySuccessMsgAtEndProcess, string valProcessInformation){
            bool result = false;
            if (LibDb.Db.TableExists(GetTableName())) {
                // Both files come from the .rst tables folder and are named after the table
                // without its prefix, for example PrinterModel.rst.
                string mFileNameAndPahtImportPrinterModelRst = LibWorkPaths.PathOfTablesRst(true) + this.GetTableNameWithoutPrefix() + ".rst";
                string mFileNameAndPahtPrinterCodeRst = LibWorkPaths.PathOfTablesRst(true) + insPrinterCode.GetTableNameWithoutPrefix() + ".rst";

                LibFrmImpXml formXml = new LibFrmImpXml(new LibBaseNavigator[] { this, insPrinterCode }, valAction,
                                                new string[] { mFileNameAndPahtImportPrinterModelRst, mFileNameAndPahtPrinterCodeRst }, valDisplaySuccessMsgAtEndProcess);
                // An empty text keeps the form's own default process description.
                if (LibString.Len(valProcessInformation) > 0)
                    formXml.ProcessInformation = valProcessInformation;
                formXml.AllowCancelProcess = false;
                formXml.StartInstallProcess(valStartInLoad);
                result = !formXml.UserCancelAction;
            } else
                LibMsg.PM("La Tabla" + GetTableName() + " no existe.");

            return result;
        }

        /// <summary>
        /// Agrega los modelos de impresoras que no se encuentren el navegador
        /// </summary>
        /// <param name="valAskFirst">Realizar proceso al estilo CreateTable (Load in Table es falso) o al estilo Reinstalar (Load in Table es True)</param>
        /// <param name="valShowSuccessMsg">Indica si se mostrará un mensaje de que se finalizó la importación de los datos</param>
        public void AddMissing(bool valAskFirst, bool valShowSuccessMsg){
            // The import runs with the Importar action. With valAskFirst the prompt is passed as
            // process information and valStartInLoad is false, so the form waits for the user.
            // Without it the load starts immediately. The final message, for either outcome, is
            // shown only when valShowSuccessMsg is set.
            bool result = false;
            string mStrMsg = "";
            if (valAskFirst) {
                StringBuilder strBMessage = new StringBuilder();
                strBMessage.Append("Este proceso CREARA los registros de " + MessageName() + " predeterminados");
                strBMessage.Append(" del sistema que no se encuentran ingresados en el mismo.");
                strBMessage.Append("\nPresione el botón <" + TelneVan.DefGen.LibEAccionSR.ToString(eAccionSR.Importar) + " Datos> para continuar con el proceso o el botón <Cancelar> para salir sin efectuar cambios.");
                strBMessage.Append("\n\nNOTA: Una vez que el proceso se haya iniciado, no podrá ser cancelado.");
                mStrMsg = strBMessage.ToString();
            }

            result = ReadRstFileAndStoreRecordsInTable(TelneVan.DefGen.eAccionSR.Importar, !valAskFirst,
                                                        false, mStrMsg);
            if (result){
                if (valShowSuccessMsg)
                    LibMsg.LibSuccess("El proceso de agregar registros de modelos de impresoras ha concluido.", "Agregar Modelos Faltantes");
            }else{
                if (valShowSuccessMsg)
                    LibMsg.LibInformation("El proceso fue cancelado por el usuario.", "Agregar Modelos Faltantes");
            }            
        }
    }
}
