/*
 * Maps one record of the report security table, keyed by report file name. Each record holds the
 * module, title, SQL text, operator and last-change date, plus an allowed-user list split across
 * two 500-character columns. It plugs into LibBaseNavigator: ClrRecord resets the fields,
 * SetValuesWithDataSet and SetDataSetWithValues move them to and from mDataRow, ValidateAll checks
 * the key, and SQLCreateTable defines the table. The search-form overrides build filter controls,
 * list columns and grid headings, and open an input form for the chosen row. Static helpers list
 * active users for a checked list box, reading a different user table by project type.
 */
using System.Data;
using TelneVan.Base;
using TelneVan.DbAdo;
using TelneVan.DefGen;
using TelneVan.Navigator;


namespace TelneVan.CustomReport {
	public class LibUserReportSecurityNav : LibBaseNavigator {

		private string mUrpFileName;
		private string mUrpModuleName;
		private string mUrpReportTitle;
		private string mUrpSqlSource;
		private string mUsersWithAccess1;
		private string mUsersWithAccess2;

		public LibUserReportSecurityNav() {
		}

		public override string MessageName() {
			return "Seguridad x URP";
		}

		public override string ClassName() {
			return "LibUserReportSecurityNav";
		}

		public override string GetTableName() {
			// TCS projects prefix the table name via GetTablePrefix, while other project types use
			// the bare name; the search, list, create-table and existence checks here all use this
			// method.
			if ( LibDefCrp.ProjectType == eAppType.TCS ) {
				return GetTablePrefix() + "UserReportSecurity";
			} else {
				return "UserReportSecurity";
			}
		}

		public override void ClrRecord() {
			UrpFileName = "";
			UrpModuleName = "";
			UrpReportTitle = "";
			UrpSqlSource = "";
			UsersWithAccess1 = "";
			UsersWithAccess2 = "";

			// Besides blanking the report fields, a cleared record is stamped with the current
			// user and today's date, which SetDataSetWithValues later writes out.
			NombreOperador = LibCurrentUser.UserName;
			FechaUltimaModificacion = LibDate.Today();
		}

		//************Valores del Nav************
		public string UrpFileName {
			get {
				return mUrpFileName;
			}
			set {
				// Setters cut values to the column widths declared in SQLCreateTable (100 here,
				// 7000 for the SQL text, 500 for each user column); both sides must change
				// together.
				mUrpFileName = LibString.Mid( value, 0, 100 );
			}
		}

		public string UrpModuleName {
			get {
				return mUrpModuleName;
			}
			set {
				mUrpModuleName = LibString.Mid( value, 0, 100 );
			}
		}

		public string UrpReportTitle {
			get {
				return mUrpReportTitle;
			}
			set {
				mUrpReportTitle = LibString.Mid( value, 0, 100 );
			}
		}

		public string UrpSqlSource {
			get {
				return mUrpSqlSource;
			}
			set {
				mUrpSqlSource = LibString.Mid( value, 0, 7000 );
			}
		}

		public string UsersWithAccess1 {
			get {
				return mUsersWithAccess1;
			}
			set {
				mUsersWithAccess1 = LibString.Mid( value, 0, 500 );
			}
		}

		public string UsersWithAccess2 {
			get {
				return mUsersWithAccess2;
			}
			set {
				mUsersWithAccess2 = LibString.Mid( value, 0, 500 );
			}
		}

		public override bool CanBeChoosen( eAccionSR valAction, bool valShowMessage ) {
			//ESTE es el método tiene sentido usarlo en los include que representan hijos de doble llave
			// No se implementa, tiene como tal el mismo sentido que tenia la mayoria de la misma función en los ejecutables anteriores y que en el nuevo caso NO tiene.
			return true;
		}

		/// <summary>
		/// tiene sentido usarlo en los include que representan hijos de doble llave
		/// NO se implementa , tiene como tal el mismo sentido que tenia la mayoria de la misma función en los 
		/// ejecutables anteriores y que en el nuevo caso NO tiene.
		/// </summary>
		/// <returns></returns>
		public override bool CanBeInserted() {
			return true;
		}

		public override void GL_CreateControls( LibFrmSearch refForm ) {
			LibSearch.AddControlLabel( refForm, "Nombre del Archivo", true, 10, 10 );
			LibSearch.AddControlString( refForm, "UrpFileName", 100, 120, 10, 240 );
			LibSearch.AddControlLabel( refForm, "Módulo", true, 10, 35 );
			LibSearch.AddControlString( refForm, "UrpModuleName", 100, 120, 35, 240 );
			LibSearch.AddControlLabel( refForm, "Título del Reporte", true, 10, 60 );
			LibSearch.AddControlString( refForm, "UrpReportTitle", 100, 120, 60, 240 );

			// Pairs shown captions with table-qualified column names for the sort-order combo box.
			LibCollRelatedStrings CollRStr = new LibCollRelatedStrings();
			CollRStr.Add( "Nombre del Archivo", GetTableName() + ".UrpFileName" );
			CollRStr.Add( "Módulo", GetTableName() + ".UrpModuleName" );
			CollRStr.Add( "Título del Reporte", GetTableName() + ".UrpReportTitle" );
			CollRStr.Add( "Modificado Por", GetTableName() + ".NombreOperador" );

			LibSearch.AddSortOrderComboBox( refForm, CollRStr );
		}

		public override void GL_DoActionOnSelectedRecord( LibFrmSearch refForm, eAccionSR valAction, string valSqlSearchForInput, int valCurrentRowPosition ) {
			// A separate navigator is positioned on the selected row, leaving this instance's
			// state untouched; the input form opens as an MDI child only when its initialisation
			// returns true.
			LibUserReportSecurityNav Nav = new LibUserReportSecurityNav();
			if ( Nav.SearchBetweenRecordsForListEdit( valSqlSearchForInput, valCurrentRowPosition ) ) {
				LibFrmUserReportSecurityInput FrmInput = new LibFrmUserReportSecurityInput( "Seguridad de Reporte", valAction );
				FrmInput.MdiParent = TelneVan.DefGen.LibDefGen.MainForm;
				if ( FrmInput.InitLookAndFeelAndSetValues( Nav, refForm ) ) {
					FrmInput.Show();
				}
			}
		}

		public override string GL_FieldsForList() {
			string Result = GetTableName() + ".UrpModuleName, " +  GetTableName() + ".UrpReportTitle, " + GetTableName() + ".UrpFileName, " + GetTableName() + ".NombreOperador";
			return Result;
		}

		public override void GL_GridFieldsFormat( ref LibCollFieldFormatForGrid refFieldFormat ) {
			refFieldFormat.Add( "UrpFileName", "Nombre del Archivo", 25 );
			refFieldFormat.Add( "UrpModuleName", "Módulo", 15 );
			refFieldFormat.Add( "UrpReportTitle", "Título del Reporte", 25 );
			refFieldFormat.Add( "NombreOperador", "Modificado Por", 10 );
		}

		public override string PrimaryKeyFields() {
			return "UrpFileName";
		}

		public override bool RecordWasModifiedByCurrentUser() {
			bool Result = false;

			// Only the six report columns are compared with the stored row; the first one that is
			// null or different makes the result true.
			if ( FieldIsNullOrDifferentTo( "UrpFileName", this.UrpFileName ) ) {
				Result = true;
			} else if ( FieldIsNullOrDifferentTo( "UrpModuleName", this.UrpModuleName ) ) {
				Result = true;
			} else if ( FieldIsNullOrDifferentTo( "UrpReportTitle", this.UrpReportTitle ) ) {
				Result = true;
			} else if ( FieldIsNullOrDifferentTo( "UrpSqlSource", this.UrpSqlSource ) ) {
				Result = true;
			} else if ( FieldIsNullOrDifferentTo( "UsersWithAccess1", this.UsersWithAccess1 ) ) {
				Result = true;
			} else if ( FieldIsNullOrDifferentTo( "UsersWithAccess2", this.UsersWithAccess2 ) ) {
				Result = true;
			}
			return Result;
		}

		public override void SetDataSetWithValues( eAccionSR valAction ) {
			// Each column is written only if the table has it, so a table missing a column still
			// saves the rest.
			if ( ColumnInTable( "UrpFileName" ) ) {
				mDataRow["UrpFileName"] = UrpFileName;
			}
			if ( ColumnInTable( "UrpModuleName" ) ) {
				mDataRow["UrpModuleName"] = UrpModuleName;
			}
			if ( ColumnInTable( "UrpReportTitle" ) ) {
				mDataRow["UrpReportTitle"] = UrpReportTitle;
			}
			if ( ColumnInTable( "UrpSqlSource" ) ) {
				mDataRow["UrpSqlSource"] = UrpSqlSource;
			}
			if ( ColumnInTable( "UsersWithAccess1" ) ) {
				mDataRow["UsersWithAccess1"] = UsersWithAccess1;
			}
			if ( ColumnInTable( "UsersWithAccess2" ) ) {
				mDataRow["UsersWithAccess2"] = UsersWithAccess2;
			}
			if ( ColumnInTable( "NombreOperador" ) ) {
				mDataRow["NombreOperador"] = NombreOperador;
			}
			if ( ColumnInTable( "FechaUltimaModificacion" ) ) {
				mDataRow["FechaUltimaModificacion"] = FechaUltimaModificacion;
			}
		}

		public override void SetValuesWithDataSet() {
			if ( mDataRow == null ) {
				return; //con esto chequea que el mDataRow tenga datos válidos.
			}
			// Null database values leave the matching property unchanged.
			if ( ColumnInTable( "UrpFileName" ) && !LibConvert.IsNull( mDataRow["UrpFileName"] ) ) {
				this.UrpFileName = mDataRow["UrpFileName"].ToString();
			}
			if ( ColumnInTable( "UrpModuleName" ) && !LibConvert.IsNull( mDataRow["UrpModuleName"] ) ) {
				this.UrpModuleName = mDataRow["UrpModuleName"].ToString();
			}
			if ( ColumnInTable( "UrpReportTitle" ) && !LibConvert.IsNull( mDataRow["UrpReportTitle"] ) ) {
				this.UrpReportTitle = mDataRow["UrpReportTitle"].ToString();
			}
			if ( ColumnInTable( "UrpSqlSource" ) && !LibConvert.IsNull( mDataRow["UrpSqlSource"] ) ) {
				this.UrpSqlSource = mDataRow["UrpSqlSource"].ToString();
			}
			if ( ColumnInTable( "UsersWithAccess1" ) && !LibConvert.IsNull( mDataRow["UsersWithAccess1"] ) ) {
				this.UsersWithAccess1 = mDataRow["UsersWithAccess1"].ToString();
			}
			if ( ColumnInTable( "UsersWithAccess2" ) && !LibConvert.IsNull( mDataRow["UsersWithAccess2"] ) ) {
				this.UsersWithAccess2 = mDataRow["UsersWithAccess2"].ToString();
			}
			if ( ColumnInTable( "NombreOperador" ) && !LibConvert.IsNull( mDataRow["NombreOperador"] ) ) {
				this.NombreOperador = mDataRow["NombreOperador"].ToString();
			}
			if ( ColumnInTable( "FechaUltimaModificacion" ) && !LibConvert.IsNull( mDataRow["FechaUltimaModificacion"] ) ) {
				// The date goes through its string form and Convert.ToDateTime, so it is read back
				// with the current culture.
				this.FechaUltimaModificacion = System.Convert.ToDateTime( mDataRow["FechaUltimaModificacion"].ToString() );
			}
		}

		public override string SQLCreateTable() {
			string Result = "";

			Result = LibDb.Sql.CreateTable( GetTableName() ) + " ( ";
			// Only the key column is NOT NULL, with a constraint named from nn, the table name and
			// a shortened column name; the last column is the navigator's timestamp field.
			Result = Result + "UrpFileName" + LibDb.Sql.VarCharTypeForDb( 100 ) + " CONSTRAINT nn" + GetTableName() + "UrpFileNam NOT NULL, ";
			Result = Result + "UrpModuleName" + LibDb.Sql.VarCharTypeForDb( 100 ) + ", ";
			Result = Result + "UrpReportTitle" + LibDb.Sql.VarCharTypeForDb( 100 ) + ", ";
			Result = Result + "UrpSqlSource" + LibDb.Sql.VarCharTypeForDb( 7000 ) + ", ";
			Result = Result + "UsersWithAccess1" + LibDb.Sql.VarCharTypeForDb( 500 ) + ", ";
			Result = Result + "UsersWithAccess2" + LibDb.Sql.VarCharTypeForDb( 500 ) + ", ";
			Result = Result + "NombreOperador" + LibDb.Sql.VarCharTypeForDb( 10 ) + ", ";
			Result = Result + "FechaUltimaModificacion" + LibDb.Sql.DateTypeForDb() + ", ";
			Result = Result + GetFN_TimeStamp() + LibDb.Sql.TimeStampTypeForDb() + ")";

			return Result;
		}

		public bool SearchByUrpFileName( string valUrpFileName, bool valSetValues ) {
			string SqlWhere = LibDb.Sql.SqlValueWithAnd( "", "UrpFileName", valUrpFileName );
			return SearchBySqlWhereClause( SqlWhere, valSetValues );
		}

		public void RealizaLosCalculos() {
			LibMsg.CodeMissingFor( "RealizaLosCalculos" );
		}

		public override bool ValidateAll( eAccionSR valAction, out string outErrorMessage ) {
			string ErrorMessage = "";
			bool Result = true;
			// Only the file name is validated; its message, if any, is returned through
			// outErrorMessage.
			Result = this.IsValidUrpFileName( valAction, this.UrpFileName, ref ErrorMessage );
			outErrorMessage = ErrorMessage;
			return Result;
		}

		public bool IsValidUrpFileName( eAccionSR valAction, string valUrpFileName, ref string refErrorMessage ) {
			bool Result = true;
			// Queries and deletions pass without checking.
			if ( valAction == eAccionSR.Consultar || valAction == eAccionSR.Eliminar ) {
				return true;
			}
			// Trimming first means a name of only spaces counts as empty and adds a required-field
			// message to refErrorMessage.
			valUrpFileName = LibString.Trim( valUrpFileName );
			if ( valUrpFileName == "" ) {
				refErrorMessage = BuildValidationMessage( refErrorMessage, MsgRequiredField( "UrpFileName" ) );
				Result = false;
			}
			return Result;
		}

		public override bool InsertFromExternalDataRow( DataRow valRow, out string outErrorMsg ) {
			// Clearing first blanks the fields and stamps the current user and today's date before
			// the external row's values are applied and inserted.
			this.ClrRecord();
			this.SetValuesWithDataRow( valRow );
			return InsertRecord( out outErrorMsg );
		}

		public static void FillListBoxWithActiveUsers( System.Windows.Forms.CheckedListBox refList ) {
			refList.Items.Clear();
			string SqlStr = SqlActiveUsersNames();
			string UserName;
			DataTable DTable = LibDb.Db.OpenResulsetAsTable( SqlStr );
			if ( LibDataTable.DataTableHasRows( DTable ) ) {
				refList.Items.Add( "Todos" );
				for ( int Row = 0; Row < DTable.Rows.Count; Row++ ) {
					UserName = DTable.Rows[Row][0].ToString();
					if ( LibString.Len( UserName ) > 0 ) {
						refList.Items.Add( UserName );
					}
				}
			}
			DTable = null;
		}

		public string GetUsersWithAccess() {
			string Result = UsersWithAccess1;
			// Concatenates the two halves with nothing between them, undoing the split in
			// SetUsersWithAccess.
			if ( LibString.Len( UsersWithAccess2 ) > 0 ) {
				Result += UsersWithAccess2;
			}
			return Result;
		}

		public void SetUsersWithAccess( string valListOfUsers ) {
			int MaxleftFieldLen = 500;
			// A 620-character list puts 500 characters in the first column and the remaining 120
			// in the second; the split may fall inside a name, which GetUsersWithAccess rejoins.
			// Past 1000 characters the second setter truncates the rest.
			UsersWithAccess1 = LibString.Mid( valListOfUsers, 0, MaxleftFieldLen );
			UsersWithAccess2 = LibString.Mid( valListOfUsers, MaxleftFieldLen );
		}

		private static string SqlActiveUsersNames() {
			string Result;
			// TCS projects read active users from a table named with the program's initials;
			// others read the Usuario table with the two status values shown.
			if ( LibDefCrp.ProjectType == eAppType.TCS ) {
				string Prefix = "IG" + LibDefGen.ProgramInfo.ProgramInitialsStr3 + "_";
				Result = "SELECT UserName FROM " + Prefix + "GUser " + " WHERE Status = " + LibDb.Sql.EnumToSqlValue( (int)TelneVan.CommonModules.eUserStatus.UsrActivo ) + " ORDER BY UserName";
			} else {
				Result = "SELECT NombreDelUsuario FROM Usuario " + " WHERE Status IN (" + LibDb.Sql.ToSqlValue( "0" ) + ", " + LibDb.Sql.ToSqlValue( "S" ) + ") ORDER BY NombreDelUsuario";
			}
			return Result;
		}

		public bool CanReadAvailableReports() {
			bool Result = false;
			// If the table is missing it is created on demand, and the result of that attempt
			// decides whether reports can be read.
			if ( LibDb.Db.TableExists( GetTableName() ) ) {
				Result = true;
			} else {
				Result = CreateTableIfNotExist( false );
			}
			return Result;
		}

	}
}
