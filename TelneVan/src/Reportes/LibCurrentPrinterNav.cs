/*
 * Keeps one current-printer record per machine, keyed by machine name and holding the printer name
 * and model, and loads, validates and saves it through the base navigator. ChooseCurrentPrinter
 * finds the record for this machine, then its model and printer codes, and writes the printer
 * name, page limits and control sequences into LibImp's static settings. PrintRules and
 * PrintTestPage read those settings, so they work only after a successful choose.
 * CheckIfCurrentPrinterIsValidAndDeleteRecordIfNot removes the record when its printer is no
 * longer among the installed ones.
 */
using System;
using System.Data;
using TelneVan.Navigator;
using TelneVan.DB;
using TelneVan.Base;
using TelneVan.DefGen;

namespace TelneVan.Reportes {
	public class LibCurrentPrinterNav : LibBaseNavigator  {
		private string mMachineName;
		private string mPrinterName;
		private string mPrinterModel;
		/// <summary>
		/// When true, the table name is used without the table prefix, and the constructor flag is
		/// passed on to the model navigator in AddForeignKeys.
		/// </summary>
		private bool mIsAccesingOldVbaDbStructure;
		
		public LibCurrentPrinterNav() : base() {		
			mIsAccesingOldVbaDbStructure = false;
		}

		public LibCurrentPrinterNav(bool initIsAccesingOldVbaDbStructure) : base() {			
			mIsAccesingOldVbaDbStructure = initIsAccesingOldVbaDbStructure;
		}

		public override string MessageName() {
			return "Impresora Actual";
		}

		public override string ClassName() {
			return "LibCurrentPrinterNav";
		}

		public override string GetTableName() {
			if ( mIsAccesingOldVbaDbStructure ){
				return "CurrentPrinter";
			}else {
				return GetTablePrefix() + "CurrentPrinter";
			}
		}

		public override void ClrRecord() {
			MachineName = "";
			PrinterName = "";
			PrinterModel = "";								
		}

		/// <summary>
		/// The limits 70, 60 and 30 passed to LibString.Mid in these setters match the VarChar
		/// widths declared in SQLCreateTable.
		/// </summary>
		public string MachineName {
			get {
				return  mMachineName;				
			}
			set {
				mMachineName = LibString.Mid( value, 0, 70);
			}
		}

		public string PrinterName {
			get {
				return  mPrinterName;				
			}
			set {
				mPrinterName = LibString.Mid( value, 0, 60);
			}
		}

		public string PrinterModel {
			get {
				return  mPrinterModel;				
			}
			set {
				mPrinterModel = LibString.Mid( value, 0, 30);
			}
		}

		// Campos para Filtros et. al
		public string GetFN_MachineName() {
			return "MachineName";
		}

		public string GetFN_PrinterName() {
			return "PrinterName";
		}

		public string GetFN_PrinterModel() {
			return "PrinterModel";
		}

		public override bool CanBeChoosen(eAccionSR valAction, bool valShowMessage) {
			return true;
		}

		public override bool CanBeInserted() {
			bool result;
			// All three fields must differ from "", so a record cleared by ClrRecord cannot be
			// inserted until each is set.
			result = ((mPrinterName!="") && (mPrinterModel!="") && (mMachineName!=""));
			return result;					
		}

		public override string PrimaryKeyFields() {
			return GetFN_MachineName();
		}

		public override bool RecordWasModifiedByCurrentUser() {
			bool result=false;
			if (mDataRow != null) {
				if (FieldIsNullOrDifferentTo(GetFN_MachineName(), MachineName)) {
					result = true;
				}
				else if (FieldIsNullOrDifferentTo(GetFN_PrinterName(), PrinterName)) {	
					result = true;
				}
				else if (FieldIsNullOrDifferentTo(GetFN_PrinterModel(), PrinterModel)) {
					result = true;
				}
			}
			return result;
		}

		public override void SetDataSetWithValues(eAccionSR valAction) {
			// The machine name is the primary key, so it is written only on insert and left alone
			// on updates.
			if (valAction == eAccionSR.Insertar) {
				if (ColumnInTable(GetFN_MachineName())) {
					mDataRow[GetFN_MachineName()] = MachineName;
				}
			}
			if (ColumnInTable(GetFN_PrinterName())) {	
				mDataRow[GetFN_PrinterName()] = PrinterName;				
			}
			if (ColumnInTable(GetFN_PrinterModel())) { 
				mDataRow[GetFN_PrinterModel()] = PrinterModel;
			}
		}

		public override void SetValuesWithDataSet() {
			if (mDataRow != null) {
				// Null fields are skipped, which leaves the property's current value in place;
				// ClrRecord beforehand gives empty strings instead.
				if (ColumnInTable(GetFN_MachineName()) && (!LibConvert.IsNull(mDataRow[GetFN_MachineName()]))) {
					MachineName = mDataRow[GetFN_MachineName()].ToString();
				}
				if (ColumnInTable(GetFN_PrinterName()) && (!LibConvert.IsNull(mDataRow[GetFN_PrinterName()]))) {
					PrinterName = mDataRow[GetFN_PrinterName()].ToString();
				}
				if (ColumnInTable(GetFN_PrinterModel()) && (!LibConvert.IsNull(mDataRow[GetFN_PrinterModel()]))) {
					PrinterModel = mDataRow[GetFN_PrinterModel()].ToString();	
				}	
			}
		}

		public override string SQLCreateTable() {
			string sQLCreateTable="";
			
			sQLCreateTable = LibDb.Sql.CreateTable(GetTableName()) + " ( ";
			// Machine and printer name are NOT NULL with constraint names built from the table
			// name; the model may be null.
			sQLCreateTable += GetFN_MachineName() + LibDb.Sql.VarCharTypeForDb(70) + " CONSTRAINT nn" + GetTableName() + "MachineNam NOT NULL, ";
			sQLCreateTable += GetFN_PrinterName() + LibDb.Sql.VarCharTypeForDb(60) + " CONSTRAINT nn" + GetTableName() + "PrinterNam NOT NULL, ";
			sQLCreateTable += GetFN_PrinterModel() + LibDb.Sql.VarCharTypeForDb(30) + ", ";						
			sQLCreateTable += GetFN_TimeStamp() + LibDb.Sql.TimeStampTypeForDb() + ")";			
						
			return sQLCreateTable;
		}

		public bool SearchByMachineName(string valMachineName, bool valSetValues) {
			string voSql;
			voSql = LibDb.Sql.SqlValueWithAnd("", GetFN_MachineName(), valMachineName);
			return SearchBySqlWhereClause(voSql, valSetValues);
		}	


		/* Métodos de Validación para CurrentPrinter */
		public override bool ValidateAll(eAccionSR valAction, out string outErrorMessage) {
			string errorDetected = "";
			bool result = true;
			
			// Each validator is called before "&& result", so all three always run and their
			// messages accumulate even after an earlier failure.
			result = IsValidMachineName(valAction, MachineName, ref errorDetected);
			result = ((IsValidPrinterName(valAction, PrinterName, ref errorDetected) && (result)));
			result = ((IsValidPrinterModelName(valAction, PrinterModel, ref errorDetected) && (result)));
			outErrorMessage = errorDetected;
			return  result;
		}

		public bool IsValidMachineName(eAccionSR valAction, string valMachineName, ref string refErrorMessage) {
			bool result = true;
			// Query and delete skip the check; for other actions a name that is empty after
			// trimming adds a required-field message.
			if ((valAction == eAccionSR.Consultar) || (valAction == eAccionSR.Eliminar)){
				return true;
			}

			valMachineName = LibString.Trim(valMachineName);						
			if (valMachineName == "") {		
				refErrorMessage = BuildValidationMessage(refErrorMessage, MsgRequiredField("Nombre del Equipo"));				
				result = false;
			}
			return result;
		}

		public bool IsValidPrinterName(eAccionSR valAction, string valPrinterName, ref string refErrorMessage) {
			bool result = true;
			if ((valAction == eAccionSR.Consultar) || (valAction == eAccionSR.Eliminar)){
				return true;
			}

			valPrinterName = LibString.Trim(valPrinterName);						
			if (valPrinterName == "") {		
				refErrorMessage = BuildValidationMessage(refErrorMessage, MsgRequiredField("Nombre de la Impresora"));				
				result = false;
			}
			return result;
		}

		public override bool InsertFromExternalDataRow(DataRow valRow, out string outErrorMsg) {
			ClrRecord();
			SetValuesWithDataRow(valRow);						
			return InsertRecord(out outErrorMsg);			
		}

		public override void AddForeignKeys() {
			LibPrinterModelNav printerModel = new LibPrinterModelNav(this.mIsAccesingOldVbaDbStructure);
			// Links this table's PrinterModel column to the model column of the printer model
			// table.
			LibDb.Db.AddForeignKey(printerModel.GetTableName(), GetTableName(), new string[] {printerModel.GetFN_Model()}, new string[] {GetFN_PrinterModel()} ,false );
		}

		public override bool ExecuteProcessBeforeInsert() {
			return true;
		}

		private bool CreateRecordForCurrentMachine() {			
			MachineName = LibApp.MachineName();
			string sMsgI;
			return InsertRecord(out sMsgI);
		}

		public bool SearchCurrentPrinter(bool valShowMessageIfNotFound) {		
			// Uses this machine's name as the key; passing true to the search asks it to load the
			// found values into the properties.
			MachineName = LibApp.MachineName();
			bool result = SearchByMachineName(MachineName, true);
			if ( ! result ) {
				if ( valShowMessageIfNotFound ) {
					TelneVan.Base.LibMsg.Warning("No se encontró el registro de Impresora Actual." + MsgForLocateOptionChoosePrinter + ".");					
				}
			}
			return result;
		}

		public bool ChooseCurrentPrinter(bool valShowMsgIfNotFound) {			
			bool result = false;
			// Cleared first, so a failed lookup leaves no printer selected for the print methods.
			LibImp.PrinterName = "";
			if ( SearchCurrentPrinter(valShowMsgIfNotFound) ) {
				LibPrinterCodeNav printerCode = new LibPrinterCodeNav(new LibPrinterModelNav(false).MessageName(), false);			
				LibPrinterModelNav printerModel = new LibPrinterModelNav(false);
				result = printerModel.SearchByModel(PrinterModel, true, false);
				// Both the model and its printer codes must be found; the second search runs only
				// when the first succeeds.
				result = result && ( printerCode.SearchByPrinterModel(PrinterModel) );
				if (result) {					
					LibImp.PrinterName = PrinterName;
					// Fixed page limits are set, then each control sequence is built from the
					// printer codes found for this model.
					LibImp.MaxLinPage = 58;
					LibImp.MaxChrLinCondensed80Columns = 131;
					LibImp.ChrFormFeed = printerCode.BuildCodeSequence(printerCode.NameFormFeed);
					LibImp.ChrCondensed = printerCode.BuildCodeSequence(printerCode.NameInitCondensed);
					LibImp.ChrNormal = printerCode.BuildCodeSequence(printerCode.NameEndCondensed);
					LibImp.ChrInitExpanded = printerCode.BuildCodeSequence(printerCode.NameInitExpanded);
					LibImp.ChrEndExpanded = printerCode.BuildCodeSequence(printerCode.NameEndExpanded);
					LibImp.ChrBold = printerCode.BuildCodeSequence(printerCode.NameInitBold);
					LibImp.ChrLight = printerCode.BuildCodeSequence(printerCode.NameEndBold);
					LibImp.ChrReset = printerCode.BuildCodeSequence(printerCode.NameReset);
					LibImp.ChrInitUnderlying = printerCode.BuildCodeSequence(printerCode.NameInitUnderlying);
					LibImp.ChrEndUnderlying = printerCode.BuildCodeSequence(printerCode.NameEndUnderlying);
					LibImp.ChrFont12Points = printerCode.BuildCodeSequence(printerCode.NameInitElite);
					LibImp.ChrFont10Points = printerCode.BuildCodeSequence(printerCode.NameEndElite);
					LibImp.ChrInitItalic = printerCode.BuildCodeSequence(printerCode.NameInitItalic);
					LibImp.ChrEndItalic = printerCode.BuildCodeSequence(printerCode.NameEndItalic);
					LibImp.ChrHighLine1Point = printerCode.BuildCodeSequence(printerCode.NameHighLine1Point);
					LibImp.ChrHighLine12Points = printerCode.BuildCodeSequence(printerCode.NameHighLine12Point);
					LibImp.ChrGraphics = printerCode.BuildCodeSequence(printerCode.NameGraphicMode);
					LibImp.ChrInternationalChars = printerCode.BuildCodeSequence(printerCode.NameInternationalChars);
					LibImp.ChrInitialString1 = printerCode.BuildCodeSequence(printerCode.NameInitialString1);
					LibImp.ChrInitialString2 = printerCode.BuildCodeSequence(printerCode.NameInitialString2);
					LibImp.ChrInitialString3 = printerCode.BuildCodeSequence(printerCode.NameInitialString3);
					LibImp.ChrInitialString4 = printerCode.BuildCodeSequence(printerCode.NameInitialString4);
					LibImp.CanPrintInTextMode = printerModel.CanPrintInTextMode;
				}
				printerCode = null;
				printerModel = null;
			}
			return result;
		}

		public void PrintRules() {			
			if (LibString.Len(LibImp.PrinterName) > 0) {
				// Requires a printer chosen by ChooseCurrentPrinter and a model able to print in
				// text mode, then asks for confirmation. The finally block closes the printer
				// handle even if printing throws.
				if ( ! LibImp.CanPrintInTextMode ){
					LibMsg.Alert("La impresora '" + LibImp.PrinterName + "' no admite impresión en Modo Texto.", "Impresión de Reglas");
					return;
				}
				if (LibMsg.YesNoMsg("Se procederá a imprimir las Reglas (Horizontal y Vertical) en la impresora "+ LibImp.PrinterName +".\nDesea Continuar?", "Impresión de Reglas")) {					
					LibImp.InitializePrinterFileHandle(LibImp.PrinterName, "Reglas");											
					try {
						LibImp.PrintHorizontalRule(false);
						if (LibMsg.YesNoMsg("Desea imprimir la Regla Vertical?", "Impresión de Reglas")) {
							LibImp.WriteLn("");
							LibImp.WriteLn("");
							LibImp.PrintVerticalRule();
						}
					} finally {
						LibImp.ClosePrinterFileHandle();
					}
				}
			} else {
				LibMsg.Error("Aún no ha sido escogida la impresora.\n" + MsgForLocateOptionChoosePrinter + "\n\nEste proceso será cancelado.", "Imprimir Reglas");
			}
		}

		internal void CheckIfCurrentPrinterIsValidAndDeleteRecordIfNot() {
			try {
				if ( ! CurrentPrinterRemainsInstalledInThisMachine() ) {
					// The name is kept before ChooseCurrentPrinter runs its search again, so the
					// warning shows the printer that was removed.
					string msg = PrinterName;
					// Deletes this machine's record by the MachineName already loaded, so a search
					// must have filled the properties first.
					LibDb.Db.Execute("DELETE FROM " + GetTableName() + " WHERE " + GetFN_MachineName() + " = " + LibDb.Sql.ToSqlValue(MachineName));
					if ( ! ChooseCurrentPrinter(false) ) {
						LibMsg.Warning("El registro de Impresora Actual fue eliminado debido a que no se encontró la impresora configurada para el mismo: '" + msg + "'." + MsgForLocateOptionChoosePrinter + ".");						
					}
				}
			} catch (Exception ex) {
				// Any error is shown to the user instead of propagating to the caller.
				LibError.Show(ex);
			}
		}

		private bool CurrentPrinterRemainsInstalledInThisMachine() {
			string installedPrinters = LibImp.ListOfPhysicalNamesOfInstalledPrinters(";");
			// The installed names are split on ";" and matched exactly, e.g. "A;B" gives ["A","B"]
			// and PrinterName "B" is found at index 1. An empty list gives [""], which matches
			// only an empty name.
			string[] installedPrintersArray = installedPrinters.Split(';');
			bool result = ElementIsInArray(installedPrintersArray, PrinterName);
			return result;
		}

		private bool ElementIsInArray(string[] valArray, string valValueToSearch) {
			bool result = false;
			int index = Array.IndexOf(valArray, valValueToSearch);
			result = ( index >= 0 );
			return result;						
		}
		public static string MsgForLocateOptionChoosePrinter {
			get {
				return "\nPara accesar a la opción de Escoger Impresora, debe dirigirse en el menú G, seleccionar la opción '"
					+ "Configuración de Impresión', una vez allí presione el botón 'Impresión Texto' y ubíquese en la "
					+ "pestaña 'Escoger Impresora'";
			}
		}
		public bool IsValidPrinterModelName(eAccionSR valAction , string valPrinterModelName, ref string refErrorMessage) {
			bool result = true;
			if ((valAction == eAccionSR.Consultar) || (valAction == eAccionSR.Eliminar)){
				return true;
			}

			valPrinterModelName = LibString.Trim(valPrinterModelName);						
			if (LibString.Len(valPrinterModelName) == 0) {
				refErrorMessage = BuildValidationMessage(refErrorMessage, MsgRequiredField("Modelo de Impresora"));
				result = false;
			} else if (! new LibPrinterModelNav().SearchByModel(valPrinterModelName, false, false) ) {
				refErrorMessage = BuildValidationMessage(refErrorMessage, "No ha seleccionado un Modelo de Impresora Existente.");
				result = false;
			}			
			return result;
		}		

		public void PrintTestPage() {
			if (LibString.Len(LibImp.PrinterName) > 0) {
				// Same preconditions as PrintRules: a chosen printer that supports text mode, plus
				// confirmation; the handle is closed in finally.
				if ( ! LibImp.CanPrintInTextMode ){
					LibMsg.Alert("La impresora '" + LibImp.PrinterName + "' no admite impresión en Modo Texto.", "Impresión de Página de Prueba");
					return;
				}
				if (LibMsg.YesNoMsg("Se procederá a imprimir la Página de Prueba en la impresora "+ LibImp.PrinterName +".\nDesea Continuar?", "Impresión de Página de Prueba")) {
					LibImp.InitializePrinterFileHandle(LibImp.PrinterName, "Pagina de Prueba");
					try {
						LibImp.PrintTestPage();
					} finally {
						LibImp.ClosePrinterFileHandle();
					}
				}
			} else {
				LibMsg.Error("Aún no ha sido escogida la impresora.\n" + MsgForLocateOptionChoosePrinter + "\n\nEste proceso será cancelado.", "Imprimir Página de Prueba");
			}		
		}
	}
}
