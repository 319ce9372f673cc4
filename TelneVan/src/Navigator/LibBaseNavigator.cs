/*
 * Base class for a navigator bound to one database table. Subclasses supply the table name, the
 * SQL, the key fields and the mapping between their own properties and the current DataRow. The
 * base class fills a shared DataSet, IDbDataAdapter and current DataRow (mDataSet, mDataAdapter,
 * mDataRow) through the Db helper. It then moves between rows of Tables[0] and runs insert, update
 * and delete through overridable before and after hooks. A fill method has to run before any
 * navigation, row-count, update or delete call, because those index mDataSet.Tables[0] directly.
 * Static helpers compute the next consecutive key value from a MAX query and do not touch instance
 * state.
 */
using System;
using System.Data;
using System.Windows.Forms;
using TelneVan.Base;
using TelneVan.DefGen;
using TelneVan.DbAdo;
using TelneVan.Reportes;
using static LibDb;

namespace TelneVan.Navigator
{
	/// <summary>
	/// The constructor calls the abstract ClrRecord. Every subclass therefore has its own ClrRecord
	/// running before its constructor body, so that override must not rely on state the body sets.
	/// </summary>
	abstract public class LibBaseNavigator
	{
		/// <summary>
		/// Audit values. The insert and update paths stamp these just before copying the properties
		/// into the row.
		/// </summary>
		public string mNombreOperador;
		public DateTime mFechaUltimaModificacion;
		/// <summary>
		/// Tables[0] of this DataSet is the working table. mDataRow is either one of its rows or,
		/// after an Insertar fill, a detached NewRow of it. mDataAdapter is the adapter that sends
		/// changes back to the database.
		/// </summary>
		public DataSet mDataSet;
		public DataRow mDataRow;
		public IDbDataAdapter mDataAdapter;
		/// <summary>
		/// When true, InsertRecord returns its errors in outErrorMessage instead of showing
		/// dialogs, and DeleteRecord deletes without asking for confirmation.
		/// </summary>
		protected bool mRestoringData;
		protected string mExtendedAction;

		#region Datos y Metodos obligatorios sobreescribir en clases hijas
		abstract public string MessageName();
		abstract public string ClassName();
		abstract public string GetTableName();
		/// <summary>
		/// Copies the object's properties into mDataRow. Insert, update and delete all call it,
		/// passing the action, before the adapter writes.
		/// </summary>
		abstract public void SetDataSetWithValues(eAccionSR valAction);
		/// <summary>
		/// Copies mDataRow into the object's properties. Every row move and every search that loads
		/// values ends with this call.
		/// </summary>
		abstract public void SetValuesWithDataSet();
		abstract public void ClrRecord();
		abstract public bool CanBeInserted();
		abstract public bool CanBeChoosen(eAccionSR valAction, bool valShowMessage);
		abstract public string SQLCreateTable();
		/// <summary>
		/// When this returns false, UpdateRecord and UpdateMasterDetailRecord report success
		/// without writing anything.
		/// </summary>
		abstract public bool RecordWasModifiedByCurrentUser();
		/// <summary>
		/// Used for primary-key creation, as the default ORDER BY through SortOrderFields, and in
		/// the duplicate-key message.
		/// </summary>
		abstract public string PrimaryKeyFields();

		public virtual void GL_CreateControls(LibFrmSearch refForm)
		{
		}
		
		public virtual void GL_GridFieldsFormat(ref LibCollFieldFormatForGrid refFieldFormat)
		{
		
		}
		
		public virtual void GL_DoActionOnSelectedRecord(LibFrmSearch refForm, eAccionSR valAction, string valSqlSearchForInput, int valCurrentRowPosition)
		{
		}
		
		/// <summary>
		/// The text is placed verbatim between SELECT and FROM by GL_SqlSearchForFillGrid, so
		/// subclasses that use that query return a column list here.
		/// </summary>
		public virtual string GL_FieldsForList()
		{
			return "";
		}
		/// <summary>
		/// A subclass that is restored without overriding this gets false and a fixed message, so
		/// the failure is reported rather than skipped.
		/// </summary>
		public virtual bool InsertFromExternalDataRow(System.Data.DataRow valRow, out string outErrorMsg)
		{
			outErrorMsg = "NO ESTA ESCRITO PROCESO DE RESTAURACION PARA LA CLASE";
			return false;
		}

		/// <summary>
		/// Order matters: create the table, then add primary, unique and foreign keys, then adjust
		/// field properties, then insert default rows, so the default rows land in a table whose
		/// constraints already exist. rv becomes true once every step has run without throwing.
		/// </summary>
		public virtual bool CreateTable(bool valShowMessage)
		{
			string SqlCreateTable;
			bool rv = false;
			SqlCreateTable = SQLCreateTable();
			Db.Execute(SqlCreateTable);
			AddPrimaryKeyAndOtherConstrains(this.GetTableName(), this.PrimaryKeyFields());
			ModifyOtherPropertiesOfFields();
			InsertDefaultRecords();
			if (valShowMessage)
			{
				LibMsg.Warning("La tabla " + MessageName() + " fue creada con éxito.");
			}
			rv = true;
			return rv;
		}

		public virtual void DropTable()
		{
			// The success message is shown only in programmer sessions or when running from the
			// IDE. Ordinary users see nothing.
			if (Db.ExecuteDropTable(GetTableName()))
			{
				if (LibSpecialSession.IsActiveProgrammerParameter() || LibApp.IsRunningFromIde())
				{
					LibMsg.Success("La tabla " + MessageName() + " fue eliminada con éxito.");
				}
			}
		}

		public virtual void ModifyOtherPropertiesOfFields()
		{
		}

		public virtual void InsertDefaultRecords()
		{
		}

		/// <summary>
		/// Returning false makes InsertRecord and InsertMasterDetailRecord stop before any fill or
		/// write.
		/// </summary>
		public virtual bool ExecuteProcessBeforeInsert()
		{
			return true;
		}

		/// <summary>
		/// Returning false keeps DeleteRecord from deleting the row.
		/// </summary>
		public virtual bool ExecuteProcessBeforeDelete()
		{
			return true;
		}

		/// <summary>
		/// The insert and update methods call the after-hooks and ignore their return values.
		/// </summary>
		public virtual bool ExecuteProcessAfterInsert()
		{
			return true;
		}
		
		public virtual bool ExecuteProcessAfterUpdate()
		{
			return true;
		}

		public virtual bool ExecuteProcessAfterDelete()
		{
			return true;
		}
		
		/// <summary>
		/// Shown, or returned while RestoringData, when LibError.IsPrimaryKeyViolation recognises
		/// the caught exception.
		/// </summary>
		protected virtual string MessagePrimaryKeyExist()
		{
			return "Ya existe la clave primaria " + PrimaryKeyFields();
		}

		public virtual void AddForeignKeys()
		{
		}

		public virtual void AddUniqueKeys()
		{
		}

		/// <summary>
		/// InitAndFillDataSet appends " ORDER BY " plus this value. Returning "" leaves the query
		/// unsorted.
		/// </summary>
		public virtual string SortOrderFields()
		{
			return PrimaryKeyFields();
		}

		/// <summary>
		/// Lets a caller point the navigator at a row it already holds, such as a grid or import
		/// row, and load the properties from it through the usual mapper.
		/// </summary>
		public virtual void SetValuesWithDataRow(DataRow valSelectedRow)
		{
			mDataRow = valSelectedRow;
			SetValuesWithDataSet();
		}

		/// <summary>
		/// The reverse of SetValuesWithDataRow: it makes valRow current and writes the properties
		/// into it.
		/// </summary>
		public virtual void SetDataRowWithValues(eAccionSR valAction, DataRow valRow)
		{
			mDataRow = valRow;
			SetDataSetWithValues(valAction);
		}
		
		/// <summary>
		/// The where and order texts are appended with no separator, so each must carry its own
		/// leading space and keyword. For example, fields "Codigo, Nombre", table T and where "
		/// WHERE Codigo &gt; 5" give "SELECT Codigo, Nombre FROM T WHERE Codigo &gt; 5".
		/// </summary>
		public virtual string GL_SqlSearchForFillGrid(eAccionSR valAction, string valWhereSql, string valOrderBySql)
		{
			string rtSql = "SELECT " + GL_FieldsForList() + " FROM " + GetTableName();
			if (LibString.Len(valWhereSql) > 0)
			{
				rtSql = rtSql + valWhereSql;
			}
			if (LibString.Len(valOrderBySql) > 0)
			{
				rtSql = rtSql + valOrderBySql;
			}
			return rtSql;
		}

		/// <summary>
		/// Master values are written first. Detail values follow only when valUseDetail is true.
		/// </summary>
		public virtual void SetDataSetWithValuesForMaster(eAccionSR valAction, bool valUseDetail)
		{
			SetDataSetWithValues(valAction);
			if (valUseDetail)
			{
				SetDetailWithValues();
			}
		}

		/// <summary>
		/// Loads master values from mDataRow, then, when asked, lets the subclass search and load
		/// the detail rows.
		/// </summary>
		public virtual void SetValuesWithDataSetForMaster(bool valUseDetail)
		{
			SetValuesWithDataSet();
			if (valUseDetail)
			{
				SearchAndSetDetailValuesWithDataSet();
			}
		}
		
		public virtual bool ShowListSelect(string valFieldName, string valFieldValue)
		{
			return ShowListSelect(valFieldName, valFieldValue, "");
		}
		
		/// <summary>
		/// Clears the current values so the search form starts from an empty record. The result is
		/// whatever InitLookAndFeelForSelect reports.
		/// </summary>
		public virtual bool ShowListSelect(string valFieldName, string valFieldValue, string valFixedWhereClause)
		{
			bool rv = false;
			LibFrmSearch frmselect = new LibFrmSearch();
			this.ClrRecord();
			rv = frmselect.InitLookAndFeelForSelect(this.MessageName(), this.GetTableName(), this, valFieldName, valFieldValue, valFixedWhereClause);
			return rv;
		}
		#endregion

		#region Datos y Metodos virtuales sobreescribir en clases hijas
		/// <summary>
		/// Text of the confirmation dialog that DeleteRecord shows unless deletion is forced or
		/// RestoringData is set.
		/// </summary>
		protected virtual string MessageAreYouSureYouWantDeleteRecord()
		{
			return "¿Está seguro de que desea eliminar este registro.?";
		}
		
		public virtual void SearchAndSetDetailValuesWithDataSet()
		{
		}

		public virtual void SetDetailWithValues()
		{
		}

		/// <summary>
		/// The default is false, and both master-detail write methods require true. A master-detail
		/// subclass must therefore override this or nothing is written.
		/// </summary>
		public virtual bool ValidateDetail(eAccionSR valAction)
		{
			return false;
		}

		/// <summary>
		/// Sends every pending change in mDataSet through mDataAdapter, then accepts the changes so
		/// the rows count as unchanged. It returns true once the update has run.
		/// </summary>
		public virtual bool UpdateDetail()
		{
			bool rv = false;
			DataTable DBSDetailChanges;
			DBSDetailChanges = mDataSet.Tables[0].GetChanges();
			if (mDataSet != null)
			{
				mDataAdapter.Update(mDataSet);
				mDataSet.AcceptChanges();
				rv = true;
			}
			return rv;
		}

		/// <summary>
		/// The default passes with an empty message. Overrides put their failure text in
		/// outErrorMessage, typically joined with BuildValidationMessage.
		/// </summary>
		public virtual bool ValidateAll(eAccionSR valAction, out string outErrorMessage)
		{
			outErrorMessage = "";
			return true;
		}

		/// <summary>
		/// Copies the value of the current row's column named by refVarEspecial.FieldName into the
		/// special variable, choosing the setter by the column's .NET type. It returns false when
		/// the variable or row is missing, when the column is absent, or when the type is not
		/// handled.
		/// </summary>
		public virtual bool FindSpecialVarThenTraduc(ref LibObSpecialVar refVarEspecial)
		{
			bool rv = false;
			if ((refVarEspecial != null) && (mDataRow != null) && LibDataTable.ColumnInTable(mDataRow, refVarEspecial.FieldName))
			{
				rv = true;
				string columnType;
				string columnName = refVarEspecial.FieldName;
				columnType = LibDataTable.ColumnType(mDataRow, columnName);
				if (columnType == "System.Decimal")
				{
					refVarEspecial.SetContentNumeric(LibConvert.ToDec(mDataRow[columnName]));
				}
				else if (columnType == "System.Int32")
				{
					// Integer columns also go through the numeric setter, as a decimal.
					refVarEspecial.SetContentNumeric(LibConvert.ToDec(mDataRow[columnName], 0));
				}
				else if (columnType == "System.DateTime")
				{
					refVarEspecial.SetContentDate(LibConvert.ToDate(mDataRow[columnName]));
				}
				else if (columnType == "System.String")
				{
					refVarEspecial.SetContentString(mDataRow[columnName].ToString());
				}
				else
				{
					// For any other column type the programmer gets a message naming the type and
					// the field, and the lookup counts as not found.
					LibMsg.PM(this.MessageName() + "\n" +
						   "No programado FindSpecialVarThenTraduc para el tipo de campo: " + columnType + "\n" +
						   "Campo actual: " + columnName);
					rv = false;
				}
			}
			return rv;
		}
		#endregion

		#region Constructors
		public LibBaseNavigator()
		{
			this.ClrRecord();
		}
		#endregion

		#region Properties
		/// <summary>
		/// The table name prefixed with "ds". For a table named Articulos this gives dsArticulos.
		/// </summary>
		public string DataSetName
		{
			get { return "ds" + this.GetTableName(); }
		}
		
		public string NombreOperador 
		{
			get { return mNombreOperador; }
			set { mNombreOperador = value; }
		}

		/// <summary>
		/// Returns the column name of the operator audit field. GetFN_FechaUltimaModificacion and
		/// GetFN_TimeStamp do the same for their fields.
		/// </summary>
		public string GetFN_NombreOperador()
		{
			return "NombreOperador";
		}

		public DateTime FechaUltimaModificacion 
		{
			get { return mFechaUltimaModificacion; }
			// The value passes through LibConvert.DateToDbValue, so the getter returns the
			// converted date, not necessarily the exact value assigned.
			set { mFechaUltimaModificacion = LibConvert.DateToDbValue(value); }
		}

		public string GetFN_FechaUltimaModificacion()
		{
			return "FechaUltimaModificacion";
		}

		public string GetFN_TimeStamp()
		{
			return "fldTimeStamp";
		}

		public bool RestoringData
		{
			get { return this.mRestoringData; }
			set { this.mRestoringData = value; }
		}
		#endregion

		#region Methods

		/// <summary>
		/// Stamps the current user and the current time into the audit properties. Callers run this
		/// before SetDataSetWithValues so the stamp reaches the row.
		/// </summary>
		public void SetFieldsNombreOperadorAndFechaUltimaModificacion()
		{
			NombreOperador = LibCurrentUser.UserName;
			FechaUltimaModificacion = System.DateTime.Now;
		}

		public void InitAndFillDataSetWithSqlSearch(string valSqlSearch)
		{
			InitAndFillDataSetWithSqlSearch(ref mDataAdapter, ref mDataSet, ref mDataRow, valSqlSearch);
		}

		/// <summary>
		/// Runs the caller's complete SQL with an adapter from InitDataAdapter, the same kind the
		/// insert and edit paths use. The DataSet created when none exists is replaced by the one
		/// OpenDataSet returns. With zero rows, refDataRow keeps whatever it pointed to before.
		/// </summary>
		protected void InitAndFillDataSetWithSqlSearch(
			ref IDbDataAdapter refDataAdapter,
			ref DataSet refDataSet,
			ref DataRow refDataRow,
			string valSqlSearch)
		{
			if (refDataSet == null)
			{
				refDataSet = new DataSet();
			}
			if (refDataSet != null)
			{
				refDataAdapter = Db.InitDataAdapter(valSqlSearch);
				refDataSet = LibDb.Db.OpenDataSet(GetTableName(), refDataAdapter, false, true);
				if (refDataSet.Tables[0].Rows.Count != 0)
				{
					refDataRow = refDataSet.Tables[0].Rows[0];
				}
			}
		}

		/// <summary>
		/// Same as InitAndFillDataSetWithSqlSearch, except that the adapter comes from
		/// InitDataAdapterOnlyWithSelectCommand.
		/// </summary>
		protected void InitAndFillDataSetWithSqlSearchOnlyForView(
			ref IDbDataAdapter refDataAdapter,
			ref DataSet refDataSet,
			ref DataRow refDataRow,
			string valSqlSearch)
		{
			if (refDataSet == null)
			{
				refDataSet = new DataSet();
			}
			if (refDataSet != null)
			{
				refDataAdapter = Db.InitDataAdapterOnlyWithSelectCommand(valSqlSearch);
				refDataSet = Db.OpenDataSet(GetTableName(), refDataAdapter, false, true);
				if (refDataSet.Tables[0].Rows.Count != 0)
				{
					refDataRow = refDataSet.Tables[0].Rows[0];
				}
			}
		}

		public void InitAndFillDataSet(eAccionSR valAction, string valSqlWhereClause)
		{
			this.InitAndFillDataSet(valAction, ref mDataAdapter, ref mDataSet, ref mDataRow, valSqlWhereClause, "");
		}

		public void InitAndFillDataSet(string valSqlWhereClause)
		{
			this.InitAndFillDataSet(eAccionSR.Buscar, ref mDataAdapter, ref mDataSet, ref mDataRow, valSqlWhereClause, "");
		}

		public void InitAndFillDataSet(eAccionSR valAction, string valSqlWhereClause, string valListOfFieldsForSelect)
		{
			this.InitAndFillDataSet(valAction, ref mDataAdapter, ref mDataSet, ref mDataRow, valSqlWhereClause, valListOfFieldsForSelect);
		}

		/// <summary>
		/// For Insertar the query has no WHERE or ORDER BY, OpenDataSet gets true as its third
		/// argument, and refDataRow becomes a new detached row. For any other action the where text
		/// goes through Sql.WhereSql, the sort order is appended, and refDataRow becomes the first
		/// row or null. Exceptions are shown, not rethrown, so the caller continues with whatever
		/// state was left.
		/// </summary>
		protected void InitAndFillDataSet(eAccionSR valAction, ref IDbDataAdapter refDataAdapter,
			ref DataSet refDataSet,
			ref DataRow refDataRow,
			string valSqlWhereClause, string valListOfFieldsForSelect)
		{
			try
			{
				string SqlSearch;
				string sqlOrder = "";
				if (refDataSet == null)
				{
					refDataSet = new DataSet();
				}
				if (refDataSet != null)
				{
					// An empty field list means every column is read.
					if (valListOfFieldsForSelect == "")
					{
						SqlSearch = "SELECT * FROM " + GetTableName();
					}
					else
					{
						SqlSearch = "SELECT " + valListOfFieldsForSelect + " FROM " + GetTableName();
					}
					if (valAction == eAccionSR.Insertar)
					{
						refDataAdapter = Db.InitDataAdapter(SqlSearch);
					}
					else
					{
						valSqlWhereClause = Sql.WhereSql(valSqlWhereClause);
						if (this.SortOrderFields() != "")
						{
							sqlOrder = " ORDER BY " + this.SortOrderFields();
						}
						refDataAdapter = Db.InitDataAdapter(SqlSearch + valSqlWhereClause + sqlOrder);
					}
					refDataSet = LibDb.Db.OpenDataSet(GetTableName(), refDataAdapter, (valAction == TelneVan.DefGen.eAccionSR.Insertar), true);
					if (valAction != TelneVan.DefGen.eAccionSR.Insertar)
					{
						if (refDataSet.Tables[0].Rows.Count > 0)
						{
							refDataRow = refDataSet.Tables[0].Rows[0];
						}
						else
						{
							refDataRow = null;
						}
					}
					else
					{
						// NewRow gives a row with the table's schema that is not yet in the table.
						// Db.InsertRecord or AddRowAndUpdateDB later sends it to the database.
						refDataRow = refDataSet.Tables[0].NewRow();
					}
				}
			}
			catch (Exception e)
			{
				LibError.Show(e, MessageName());
			}
		}

		/// <summary>
		/// Only positions below the row count move the cursor. With 3 rows, position 2 loads the
		/// last row, and position 3 returns false and leaves mDataRow unchanged.
		/// </summary>
		public bool MoveRow(int valNewPosition)
		{
			bool rv = false;
			if (mDataSet.Tables[0].Rows.Count > valNewPosition)
			{
				mDataRow = mDataSet.Tables[0].Rows[valNewPosition];
				rv = true;
				SetValuesWithDataSet();
			}
			return rv;
		}

		public bool MoveRow(int valNewPosition, bool valUseDetail)
		{
			bool rv = false;
			if (mDataSet.Tables[0].Rows.Count > valNewPosition)
			{
				mDataRow = mDataSet.Tables[0].Rows[valNewPosition];
				rv = true;
				SetValuesWithDataSetForMaster(valUseDetail);
			}
			return rv;
		}

		/// <summary>
		/// Replaces the shared adapter and DataSet with the result of valSql and returns true when
		/// a DataSet came back. Errors are shown and give false.
		/// </summary>
		public bool InitDataSetForEdit(string valSql)
		{
			bool rv = false;
			try
			{
				mDataAdapter = Db.InitDataAdapter(valSql);
				mDataSet = LibDb.Db.OpenDataSet(GetTableName(), mDataAdapter);
				if (mDataSet != null)
				{
					rv = true;
				}
			}
			catch (Exception e)
			{
				LibError.Show(e, MessageName());
			}
			return rv;

		}

		/// <summary>
		/// Reloads with valSqlSearch and moves to valPosition. When exactly one row comes back, the
		/// position is forced to 0. An empty result returns false silently. A position beyond the
		/// rows warns that the record may have been deleted or changed by another user.
		/// </summary>
		public bool SearchBetweenRecordsForListEdit(string valSqlSearch, int valPosition)
		{
			bool rv = false;
			if (this.InitDataSetForEdit(valSqlSearch))
			{
				if (mDataSet.Tables[0].Rows.Count != 0)
				{
					if (mDataSet.Tables[0].Rows.Count == 1)
					{
						valPosition = 0;
					}
					if (this.MoveRow(valPosition))
					{
						rv = true;
					}
					else
					{
						LibMsg.Warning("La fila seleccionada no es válida, puede que haya sido eliminada o modificada por otro usuario.\n" +
											"Intente ejecutar nuevamente la búsqueda.");
					}
				}
			}
			return rv;
		}

		/// <summary>
		/// Drops only the DataSet reference. mDataAdapter and mDataRow still point to their old
		/// objects.
		/// </summary>
		public void DisposeDataSet()
		{
			mDataSet = null;
		}

		/// <summary>
		/// mDataRow must be a detached row of Tables[0], such as the NewRow made for Insertar,
		/// because DataRowCollection.Add throws for a row that already belongs to a table.
		/// </summary>
		public bool AddRowAndUpdateDB()
		{
			bool rv = false;
			DataTable DSChanges;
			if (mDataRow != null)
			{
				mDataSet.Tables[0].Rows.Add(this.mDataRow);
				DSChanges = mDataSet.Tables[0].GetChanges();
				if (mDataSet != null)
				{
					mDataAdapter.Update(mDataSet);
					mDataSet.AcceptChanges();
					rv = true;
				}
			}
			return rv;
		}

		public bool InsertRecord(out string outErrorMessage)
		{
			return InsertRecord(eAccionSR.Insertar, out outErrorMessage);
		}
		
		/// <summary>
		/// The flow is: stamp audit fields, run the before-insert hook, fill with Insertar to get a
		/// new row, validate using valActionToValidateAll, copy the properties into the row, let
		/// Db.InsertRecord write it, and run the after hook only on success. The DataSet is dropped
		/// after any attempt that got past the before hook. Any failure returns false.
		/// </summary>
		public bool InsertRecord(eAccionSR valActionToValidateAll, out string outErrorMessage)
		{
			bool rv = false;
			outErrorMessage = "";
			try
			{
				SetFieldsNombreOperadorAndFechaUltimaModificacion();
				if (ExecuteProcessBeforeInsert())
				{
					InitAndFillDataSet(eAccionSR.Insertar, "");
					if (ValidateAll(valActionToValidateAll, out outErrorMessage))
					{
						SetDataSetWithValues(eAccionSR.Insertar);
						rv = Db.InsertRecord(mDataAdapter, mDataSet, mDataRow);
						if (rv)
						{
							ExecuteProcessAfterInsert();
						}
					}
					DisposeDataSet();
				}
			}
			catch (Exception e)
			{
				// A duplicate key gets the key-specific message. While RestoringData it is
				// returned to the caller instead of shown, so a batch restore can continue.
				if (LibError.IsPrimaryKeyViolation(e))
				{
					if (RestoringData)
					{
						outErrorMessage = MessagePrimaryKeyExist();
					}
					else
					{
						LibError.ShowControlledError(e, MessagePrimaryKeyExist());
					}
				}
				else
				{
					if (RestoringData)
					{
						outErrorMessage = e.Message;
					}
					else
					{
						LibError.Show(e, MessageName());
					}
				}
			}
			return rv;
		}

		/// <summary>
		/// Like InsertRecord, but detail values are copied with the master values. Because of the
		/// short-circuit, the master row is not inserted when ValidateDetail fails. Detail changes
		/// are pushed only after the master insert succeeds, and the DataSet is dropped only on
		/// that success path. Errors are always shown, whatever RestoringData is.
		/// </summary>
		public bool InsertMasterDetailRecord(bool valUseDetail, out string outErrorMessage)
		{
			bool rv = false;
			outErrorMessage = "";
			try
			{
				SetFieldsNombreOperadorAndFechaUltimaModificacion();
				if (ExecuteProcessBeforeInsert())
				{
					InitAndFillDataSet(eAccionSR.Insertar, "");
					if (ValidateAll(eAccionSR.Insertar, out outErrorMessage))
					{
						SetDataSetWithValuesForMaster(eAccionSR.Insertar, valUseDetail);
						if (ValidateDetail(eAccionSR.Insertar) && LibDb.Db.InsertRecord(mDataAdapter, mDataSet, mDataRow))
						{
							UpdateDetail();
							rv = true;
							ExecuteProcessAfterInsert();
							DisposeDataSet();
						}
					}
				}
			}
			catch (Exception e)
			{
				if (LibError.IsPrimaryKeyViolation(e))
				{
					LibError.ShowControlledError(e, MessagePrimaryKeyExist());
				}
				else
				{
					LibError.Show(e, MessageName());
				}
			}
			return rv;
		}

		/// <summary>
		/// The audit stamp is applied after the values are copied into the row. UpdateDetail pushes
		/// its changes before the master's pending changes are collected. GetChanges returns null
		/// when nothing is pending, in which case rv stays false and the after-update hook does not
		/// run.
		/// </summary>
		public bool UpdateMasterDetailRecord(eAccionSR valAction, bool valUseDetail, out string outErrorMessage)
		{
			bool rv = false;
			outErrorMessage = "";
			try
			{
				if (RecordWasModifiedByCurrentUser())
				{
					if (ValidateAll(valAction, out outErrorMessage) && ExecuteProcessBeforeUpdate())
					{
						SetDataSetWithValuesForMaster(valAction, valUseDetail);
						SetFieldsNombreOperadorAndFechaUltimaModificacion();
						if (ValidateDetail(valAction) && UpdateDetail())
						{
							DataSet DSChanges = mDataSet.GetChanges();
							if (DSChanges != null)
							{
								mDataAdapter.Update(DSChanges);
								mDataSet.AcceptChanges();
								rv = true;
								ExecuteProcessAfterUpdate();
							}
						}
					}
				}
				else
				{
					// An unmodified record counts as a successful update.
					rv = true;
				}
			}
			catch (Exception e)
			{
				if (LibError.IsPrimaryKeyViolation(e))
				{
					LibError.ShowControlledError(e, MessagePrimaryKeyExist());
				}
				else
				{
					LibError.Show(e, MessageName());
				}
			}
			return rv;
		}

		/// <summary>
		/// When valFillWithZeros is set, MAX runs over the field left-padded to valWidthField, so
		/// text values compare numerically. As plain text "9" beats "10", but padded to width 3,
		/// "009" is below "010". A null MAX, from no rows or an empty filter, leaves "" for
		/// LibText.NextSequential. That call gets the width when padding and 0 otherwise. The
		/// reader is closed before returning.
		/// </summary>
		public static string GenerateNextStringConsecutive(string valFieldName, string valTableName, string valStrWhere, bool valFillWithZeros, byte valWidthField)
		{
			string sql, rv = "1";
			if (valFillWithZeros)
			{
				valFieldName = Sql.PadLeft(valFieldName, '0', LibConvert.ToByte(valWidthField));
			}
			sql = "SELECT MAX(" + valFieldName + ") AS Maximo FROM " + valTableName + Sql.WhereSql(valStrWhere);
			System.Data.IDataReader reader = Db.OpenDataReader(sql);
			rv = "";
			if (reader.Read() && !reader.IsDBNull(0))
			{
				rv = reader.GetValue(0).ToString();
			}
			if (valFillWithZeros)
			{
				rv = LibText.NextSequential(rv, valWidthField);
			}
			else
			{
				rv = LibText.NextSequential(rv, 0);
			}
			LibDb.Db.CloseDataReader(ref reader);
			return rv;
		}

		/// <summary>
		/// Returns MAX + 1, or 1 when MAX is null. With a stored maximum of 41 the result is 42.
		/// The maximum is parsed with Convert.ToInt32 from its text, which throws for text that is
		/// not an integer.
		/// </summary>
		public static int GenerateNextIntConsecutive(string fieldName, string tableName, string strWhere)
		{
			string sql;
			int rv = 1;
			sql = "SELECT MAX(" + fieldName + ") AS Maximo FROM " + tableName + LibDb.Sql.WhereSql(strWhere);
			System.Data.IDataReader reader = LibDb.Db.OpenDataReader(sql);
			if (reader.Read() && !reader.IsDBNull(0))
			{
				rv = System.Convert.ToInt32(reader.GetValue(0).ToString()) + 1;
			}
			LibDb.Db.CloseDataReader(ref reader);
			return rv;
		}

		/// <summary>
		/// Returns true when any row matches. searchString is inserted as raw SQL, so text values
		/// must arrive already quoted. For example, "Codigo", "'0005'" and "Empresa = 1" build
		/// "SELECT * FROM t WHERE Empresa = 1 AND Codigo = '0005'". The finally block closes the
		/// reader even if reading throws.
		/// </summary>
		public static bool SearchNextConsecutive(string fieldName, string tableName, string searchString, string strWhere)
		{
			bool Result = false;
			string Sql = "SELECT * FROM " + tableName + " WHERE ";
			if (strWhere != "")
			{
				Sql += strWhere + " AND ";
			}
			Sql += fieldName + " = " + searchString;
			System.Data.IDataReader reader = LibDb.Db.OpenDataReader(Sql);
			try
			{
				while (reader.Read())
				{
					Result = true;
				}
			}
			finally
			{
				LibDb.Db.CloseDataReader(ref reader);
			}
			return Result;
		}


		public bool ColumnInTable(string valColumnName)
		{
			bool rv = false;
			rv = LibDataTable.ColumnInTable(mDataRow, valColumnName);
			return rv;
		}

		public bool ColumnInTable(DataTable refDataTable, string valColumnName)
		{
			bool rv = LibDataTable.ColumnInTable(refDataTable, valColumnName);
			return rv;
		}

		/// <summary>
		/// Adds the primary key from this navigator's own table name and key fields, then unique
		/// keys, then foreign keys.
		/// </summary>
		public void AddPrimaryKeyAndOtherConstrains(string valTableName, string valPrimaryFields)
		{
			LibDb.Db.AddPrimaryKey(GetTableName(), this.PrimaryKeyFields());
			this.AddUniqueKeys();
			this.AddForeignKeys();
		}

		public bool UpdateRecord(eAccionSR valAction, out string outErrorMessage)
		{
			return UpdateRecord(valAction, out outErrorMessage, true);
		}

		/// <summary>
		/// The audit stamp runs before RecordWasModifiedByCurrentUser, so that check sees the
		/// stamped values, and runs again after the values are copied into the row. Passing false
		/// for valExecuteValidateAllFields skips ValidateAll and leaves outErrorMessage empty. An
		/// unmodified record returns true without writing.
		/// </summary>
		public bool UpdateRecord(eAccionSR valAction, out string outErrorMessage, bool valExecuteValidateAllFields)
		{
			bool rv = false;
			outErrorMessage = "";
			try
			{
				SetFieldsNombreOperadorAndFechaUltimaModificacion();
				if (RecordWasModifiedByCurrentUser())
				{
					bool validationWasExcecute = true;
					if (valExecuteValidateAllFields)
					{
						validationWasExcecute = ValidateAll(valAction, out outErrorMessage);
					}
					if (validationWasExcecute && ExecuteProcessBeforeUpdate())
					{
						SetDataSetWithValues(valAction);
						SetFieldsNombreOperadorAndFechaUltimaModificacion();
						bool conditionalFieldValuesUpdated;
						if (LibDb.Db.UpdateRecord(mDataAdapter, mDataSet, out conditionalFieldValuesUpdated))
						{
							rv = true;
							ExecuteProcessAfterUpdate();
						}
					}
				}
				else
				{
					rv = true;
				}
			}
			catch (Exception e)
			{
				if (LibError.IsPrimaryKeyViolation(e))
				{
					LibError.ShowControlledError(e, MessagePrimaryKeyExist());
				}
				else
				{
					LibError.Show(e, MessageName());
				}
			}
			return rv;
		}

		public void DeleteRecord()
		{
			DeleteRecord(false);
		}

		/// <summary>
		/// CanBeChoosen, with messages shown, decides whether deletion is allowed at all. Values
		/// are copied into the row before the confirmation. Delete only marks the row, Update sends
		/// the deletion, and AcceptChanges then removes the row from Tables[0]. Nothing reports the
		/// outcome to the caller, and errors are shown.
		/// </summary>
		public void DeleteRecord(bool valDeleteWithoutAsk)
		{
			if (this.CanBeChoosen(eAccionSR.Eliminar, true))
			{
				try
				{
					SetDataSetWithValues(eAccionSR.Eliminar);
					if (RestoringData || valDeleteWithoutAsk || LibMsg.YesNoMsg(this.MessageAreYouSureYouWantDeleteRecord(), "Eliminar " + this.MessageName()))
					{
						if ((mDataRow != null) && this.ExecuteProcessBeforeDelete())
						{
							mDataRow.Delete();
							mDataAdapter.Update(mDataSet);
							mDataSet.Tables[0].AcceptChanges();
							ExecuteProcessAfterDelete();
						}
					}
				}
				catch (Exception e)
				{
					LibError.Show(e, MessageName());
				}
			}
		}

		/// <summary>
		/// Needs a filled DataSet, because it reads Tables[0] directly.
		/// </summary>
		public int RowCount()
		{
			int rv = mDataSet.Tables[0].Rows.Count;
			return rv;
		}

		public bool IsFirstRow(int mActualRow)
		{
			bool rv = false;
			if (mActualRow == 0)
			{
				rv = true;
			}
			return rv;
		}

		/// <summary>
		/// The last index is RowCount() - 1. With 5 rows, index 4 is last.
		/// </summary>
		public bool IsLastRow(int mActualRow)
		{
			bool rv = false;
			if (mActualRow == this.RowCount() - 1)
			{
				rv = true;
			}
			return rv;
		}

		/// <summary>
		/// Advances the caller's index by reference and loads that row's values. At the last row it
		/// returns false and leaves the index unchanged.
		/// </summary>
		public bool NextRow(ref int mActualRow)
		{
			bool rv = false;
			if (this.IsLastRow(mActualRow) == false)
			{
				mActualRow = mActualRow + 1;
				mDataRow = mDataSet.Tables[0].Rows[mActualRow];
				SetValuesWithDataSet();
				rv = true;
			}
			return rv;
		}

		public bool NextRow(ref int mActualRow, bool valUseDetail)
		{
			bool rv = false;
			if (this.IsLastRow(mActualRow) == false)
			{
				mActualRow = mActualRow + 1;
				mDataRow = mDataSet.Tables[0].Rows[mActualRow];
				SetValuesWithDataSetForMaster(valUseDetail);
				rv = true;
			}
			return rv;
		}

		/// <summary>
		/// Moves the caller's index back by one and loads the row. At index 0 it returns false and
		/// leaves the index unchanged.
		/// </summary>
		public bool PrevRow(ref int mActualRow)
		{
			bool rv = false;
			if (this.IsFirstRow(mActualRow) == false)
			{
				mActualRow = mActualRow - 1;
				mDataRow = mDataSet.Tables[0].Rows[mActualRow];
				SetValuesWithDataSet();
				rv = true;
			}
			return rv;
		}

		public bool PrevRow(ref int mActualRow, bool valUseDetail)
		{
			bool rv = false;
			if (this.IsFirstRow(mActualRow) == false)
			{
				mActualRow = mActualRow - 1;
				mDataRow = mDataSet.Tables[0].Rows[mActualRow];
				SetValuesWithDataSetForMaster(valUseDetail);
				rv = true;
			}
			return rv;
		}

		/// <summary>
		/// The index is reset to 0 even when the table is empty, in which case no values are loaded
		/// and the result is false.
		/// </summary>
		public bool FirstRow(ref int mActualRow)
		{
			bool rv = false;
			mActualRow = 0;
			if (LibDataTable.DataTableHasRows(mDataSet.Tables[0]))
			{
				mDataRow = mDataSet.Tables[0].Rows[mActualRow];
				SetValuesWithDataSet();
				rv = true;
			}
			return rv;
		}

		public bool FirstRow(ref int mActualRow, bool valUseDetail)
		{
			bool rv = false;
			mActualRow = 0;
			if (LibDataTable.DataTableHasRows(mDataSet.Tables[0]))
			{
				mDataRow = mDataSet.Tables[0].Rows[mActualRow];
				SetValuesWithDataSetForMaster(valUseDetail);
				rv = true;
			}
			return rv;
		}

		/// <summary>
		/// Pads on the left with '0' to the given width. "42" at width 5 becomes "00042", and a
		/// value already that long or longer is returned unchanged.
		/// </summary>
		public string FillWithCeros(string valField, bool valToTheLeft, int width)
		{
			string rv = "";
			char cero = Convert.ToChar("0");
			rv = Convert.ToString(valField);
			rv = rv.PadLeft(width, cero);
			return rv;
		}

		/// <summary>
		/// Position of mDataRow within Tables[0]. A negative result means the row was not found,
		/// and it is mapped to 0 only when valReturnZeroIfNotFound is true.
		/// </summary>
		public int CurrentRowIndex(bool valReturnZeroIfNotFound)
		{
			int rv = LibDataTable.RowIndex(mDataSet.Tables[0], mDataRow);
			if (valReturnZeroIfNotFound && rv < 0)
			{
				rv = 0;
			}
			return rv;
		}

		/// <summary>
		/// Formats the last-modified date as day/month/four-digit year, followed by the operator.
		/// When no operator is stored, the current user's name is used instead.
		/// </summary>
		public string TextDateLastModifiedForInput()
		{
			if (this.NombreOperador == "")
			{
				return LibConvert.ToStr(mFechaUltimaModificacion, "dd/MM/yyyy") + " - " + LibCurrentUser.UserName;
			}
			else
			{
				return LibConvert.ToStr(mFechaUltimaModificacion, "dd/MM/yyyy") + " - " + NombreOperador;
			}
		}

		/// <summary>
		/// True when the current row's column, read as text, differs from the value. String == is
		/// an ordinal, case-sensitive comparison.
		/// </summary>
		protected bool FieldIsNullOrDifferentTo(string valFieldName, string valFieldValue)
		{
			bool rv = false;
			if ((mDataRow[valFieldName].ToString() != valFieldValue) || (mDataRow[valFieldName] == null))
			{
				rv = true;
			}
			return rv;
		}

		/// <summary>
		/// The stored value is converted with LibConvert.ToInt before comparing.
		/// </summary>
		protected bool FieldIsNullOrDifferentTo(string valFieldName, int valFieldValue)
		{
			bool rv = false;
			if ((LibConvert.ToInt(mDataRow[valFieldName].ToString()) != valFieldValue) || (mDataRow[valFieldName] == null))
			{
				rv = true;
			}
			return rv;
		}

		protected bool FieldIsNullOrDifferentTo(string valFieldName, decimal valFieldValue)
		{
			bool rv = false;
			if ((LibConvert.ToDec(mDataRow[valFieldName].ToString()) != valFieldValue) || (mDataRow[valFieldName] == null))
			{
				rv = true;
			}
			return rv;
		}

		protected bool FieldIsNullOrDifferentTo(string valFieldName, DateTime valFieldValue)
		{
			bool rv = false;
			if ((LibConvert.ToDate(mDataRow[valFieldName]) != valFieldValue) || (mDataRow[valFieldName] == null))
			{
				rv = true;
			}
			return rv;
        }
        
        /// <summary>
        /// The stored text is turned into a bool with LibConvert.SNToBool before comparing.
        /// </summary>
        protected bool FieldIsNullOrDifferentTo(string valFieldName, bool valFieldValue)
        {
            bool rv = false;
            if ((LibConvert.SNToBool(mDataRow[valFieldName].ToString()) != valFieldValue) || (mDataRow[valFieldName] == null))
            {
                rv = true;
            }
            return rv;
		}

		public bool CanBeChoosen(eAccionSR valAction)
		{
			return CanBeChoosen(valAction, true);
		}

		/// <summary>
		/// Text that LibString.InStr does not find "SELECT " in is taken as a bare where fragment.
		/// For example, "Codigo = 'A'" becomes "SELECT * FROM " plus the table name and
		/// Sql.WhereSql of that fragment. Temporary adapter, DataSet and row are used, so the
		/// navigator's current record is left alone.
		/// </summary>
		public bool ExistBySqlClause(string valSql)
		{
			bool rv = false;
			IDbDataAdapter TempDataAdapter = null;
			DataSet TempDSResult = null;
			DataRow TempDRResult = null;
			rv = false;
			if (LibString.InStr(valSql, "SELECT ") < 0)
			{
				valSql = "SELECT * FROM " + this.GetTableName() + Sql.WhereSql(valSql);
			}
			this.InitAndFillDataSetWithSqlSearchOnlyForView(ref TempDataAdapter, ref TempDSResult, ref TempDRResult, valSql);
			rv = TempDSResult.Tables[0].Rows.Count > 0;
			return rv;
		}

		/// <summary>
		/// Reads a column of the current row as text. Without a row it shows a programmer message
		/// and returns "".
		/// </summary>
		public string OriginalValue(string valFieldName)
		{
			if (mDataRow != null)
			{
				return mDataRow[valFieldName].ToString();
			}
			LibMsg.PM("Invocó función OriginalValue del Navegador sin haber realizado una búsqueda primero, el DataRow no está inicializado.");
			return "";
		}

		/// <summary>
		/// Without a current row it shows a programmer message and returns 0.
		/// </summary>
		public int OriginalIntValue(string valFieldName)
		{
			if (mDataRow != null)
			{
				return LibConvert.ToInt(mDataRow[valFieldName]);
			}
			LibMsg.PM("Invocó función OriginalIntValue del Navegador sin haber realizado una búsqueda primero, el DataRow no está inicializado.");
			return 0;
		}

		/// <summary>
		/// Comparison is case-insensitive because both sides are upper-cased first.
		/// </summary>
		public bool OriginalValueIsEqualTo(string valFieldName, string valValue)
		{
			if ( LibString.UCase(OriginalValue(valFieldName)) == LibString.UCase(valValue) )
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		public bool OriginalValueIsEqualTo(string valFieldName, int valValue)
		{
			if (OriginalIntValue(valFieldName) == valValue)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// An empty stored date never counts as equal, even when valValue is also the empty date.
		/// </summary>
		public bool OriginalValueIsEqualTo(string valFieldName, System.DateTime valValue)
		{
			System.DateTime originalValue = OriginalDateValue(valFieldName);
			if (!LibDate.IsEmptyDate(originalValue) && LibDate.F1IsEqualToF2(originalValue, valValue))
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Without a current row it shows a programmer message and returns LibDate.EmptyDate().
		/// </summary>
		private System.DateTime OriginalDateValue(string valFieldName)
		{
			if (mDataRow != null)
			{
				return LibConvert.ToDate(mDataRow[valFieldName]);
			}
			LibMsg.PM("Invocó función OriginalDateValue del Navegador sin haber realizado una búsqueda primero, el DataRow no está inicializado.");
			return LibDate.EmptyDate();
		}

		public string MsgFieldValueAlreadyExist(string valFieldName)
		{
			return "El valor asignado al campo " + valFieldName + " ya existe.";
		}

		public string MsgRequiredField(string valFieldName)
		{
			return "El campo " + valFieldName + " es obligatorio.";
		}

		public string MsgInvalidFieldValue(string valFieldName)
		{
			return "El valor asignado al campo " + valFieldName + " no es válido.";
		}

		/// <summary>
		/// Joins validation messages with LibText.ColumnSeparator(). "" plus "A" gives "A", and "A"
		/// plus "B" gives "A", the separator, then "B".
		/// </summary>
		protected string BuildValidationMessage(string valErrorMessage, string valNewMessage)
		{
			if (valErrorMessage == "")
			{
				valErrorMessage = valNewMessage;
			}
			else
			{
				valErrorMessage = valErrorMessage + LibText.ColumnSeparator() + valNewMessage;
			}
			return valErrorMessage;
		}

		/// <summary>
		/// With valChangeDataSetAndSetValues true, it reloads the shared DataSet and loads the
		/// first row's values when there is one. With false, it only checks existence through
		/// ExistBySqlClause and leaves the current record as it was.
		/// </summary>
		public bool SearchBySqlWhereClause(string valSqlWhereClause, bool valChangeDataSetAndSetValues)
		{
			bool rv = false;
			if (valChangeDataSetAndSetValues)
			{
				this.InitAndFillDataSet(eAccionSR.Buscar, valSqlWhereClause);
				if (mDataSet.Tables[0].Rows.Count != 0)
				{
					this.SetValuesWithDataSet();
					rv = true;
				}
			}
			else
			{
				rv = this.ExistBySqlClause(valSqlWhereClause);
			}
			return rv;
		}

		/// <summary>
		/// False means the table was not created, either because it already existed or because
		/// creation reported false. It does not on its own mean an error.
		/// </summary>
		public virtual bool CreateTableIfNotExist(bool valShowMessage)
		{
			bool rv = false;
			if (!LibDb.Db.TableExists(GetTableName()))
			{
				rv = CreateTable(valShowMessage);
			}
			return rv;
		}
		
		/// <summary>
		/// Joins with AND. "A = 1" plus "B = 2" gives "A = 1 AND B = 2", and an empty new clause
		/// leaves the original unchanged.
		/// </summary>
		private string AddNewClauseToSqlWhereClause(string valSqlWhereClause, string valNewClause)
		{
			string rv = valSqlWhereClause;
			if (LibString.Len(valNewClause) > 0)
			{
				if (LibString.Len(valSqlWhereClause) > 0)
				{
					rv = rv + " AND " + valNewClause;
				} 
				else 
				{
					rv = valNewClause;
				}
			}
			return rv;
		}

		/// <summary>
		/// Sql.SqlValueWithAnd, given an empty starting clause, builds the single field condition,
		/// and any extra clause is ANDed on. The date and int variants below follow the same steps
		/// with their typed builders.
		/// </summary>
		public bool SearchByFieldString(string valFieldName, string valFieldValue, string valAdditionalWhereClause, bool valSetValues)
		{
			bool rv;
			string sqlWhereClause = Sql.SqlValueWithAnd("", valFieldName, valFieldValue);
			sqlWhereClause = AddNewClauseToSqlWhereClause(sqlWhereClause, valAdditionalWhereClause);
			rv = SearchBySqlWhereClause(sqlWhereClause, valSetValues);
			return rv;
		}

		public bool SearchByFieldString(string valFieldName, string valFieldValue, bool valSetValues)
		{
			return SearchByFieldString(valFieldName, valFieldValue, "", valSetValues);
		}

		public bool SearchByFieldDate(string valFieldName, System.DateTime valFieldValue, string valAdditionalWhereClause, bool valSetValues)
		{
			bool rv;
			string sqlWhereClause = Sql.SqlDateValueWithAnd("", valFieldName, valFieldValue);
			sqlWhereClause = AddNewClauseToSqlWhereClause(sqlWhereClause, valAdditionalWhereClause);
			rv = SearchBySqlWhereClause(sqlWhereClause, valSetValues);
			return rv;
		}

		public bool SearchByFieldDate(string valFieldName, System.DateTime valFieldValue, bool valSetValues)
		{
			return SearchByFieldDate(valFieldName, valFieldValue, "", valSetValues);
		}

		public bool SearchByFieldInt(string valFieldName, int valFieldValue, string valAdditionalWhereClause, bool valSetValues)
		{
			bool rv;
			string sqlWhereClause = Sql.SqlIntValueWithAnd("", valFieldName, valFieldValue);
			sqlWhereClause = AddNewClauseToSqlWhereClause(sqlWhereClause, valAdditionalWhereClause);
			rv = SearchBySqlWhereClause(sqlWhereClause, valSetValues);
			return rv;
		}

		public bool SearchByFieldInt(string valFieldName, int valFieldValue, bool valSetValues)
		{
			return SearchByFieldInt(valFieldName, valFieldValue, "", valSetValues);
		}

		/// <summary>
		/// Takes a complete SQL statement. On the existence-only path, ExistBySqlClause uses it as
		/// it is, since it already contains "SELECT ".
		/// </summary>
		public bool SearchBySql(string valSql, bool valChangeDataSetAndSetValues)
		{
			bool rv = false;
			if (valChangeDataSetAndSetValues)
			{
				this.InitAndFillDataSetWithSqlSearch(ref mDataAdapter, ref mDataSet, ref mDataRow, valSql);
				if (mDataSet.Tables[0].Rows.Count != 0)
				{
					this.SetValuesWithDataSet();
					rv = true;
				}
			}
			else
			{
				rv = ExistBySqlClause(valSql);
			}
			return rv;
		}

		/// <summary>
		/// Replaces the shared mDataAdapter with one from InitDataAdapterOnlyWithSelectCommand. The
		/// update and delete methods then use that adapter until the next fill.
		/// </summary>
		public bool SearchBySqlOnlyForView(string valSql, bool valChangeDataSetAndSetValues)
		{
			bool rv = false;
			if (valChangeDataSetAndSetValues)
			{
				this.InitAndFillDataSetWithSqlSearchOnlyForView(ref mDataAdapter, ref mDataSet, ref mDataRow, valSql);
				if (mDataSet.Tables[0].Rows.Count != 0)
				{
					this.SetValuesWithDataSet();
					rv = true;
				}
			}
			else
			{
				rv = this.ExistBySqlClause(valSql);
			}
			return rv;
		}
		
		public string GetTableNameWithoutPrefix()
		{
			// Returns the table name from position 6 onward, as LibString.Mid counts it.
			return LibString.Mid(GetTableName(), 6);
		}
		
		protected void ImportDataFromXML(string valXMLFileName, eAccionSR valAction, bool valStartInLoad, bool valDisplaySuccessMsgAtEndProcess)
		{
			LibFrmImpXml vFrmImpXml;
			// Wraps this navigator and the single file name in one-element arrays, the form that
			// LibFrmImpXml takes, then starts its process.
			vFrmImpXml = new LibFrmImpXml(new LibBaseNavigator[1] { this }, valAction, new string[1] { valXMLFileName }, valDisplaySuccessMsgAtEndProcess);
			vFrmImpXml.StartInstallProcess(valStartInLoad);
		}
		
		public string ExtendedAction { 
			set { mExtendedAction = value; } 
			get { return mExtendedAction; } 
		}
		
		protected string GetTablePrefix()
		{
			// Builds the table prefix from "IG", the program's three-character initials string and
			// "_".
			return "IG" + LibDefGen.ProgramInfo.ProgramInitialsStr3 + "_";
		}

        /// <summary>
        /// Shows nothing when valShowMessage is false. Delete and modify get their dedicated
        /// foreign-key messages. Any other action gets a generic warning built from the gendered
        /// article, this navigator's message name, the user-facing name of the referencing record
        /// and the action's name.
        /// </summary>
        protected void SendMsgForeignKeyCanNotBeChoosen(eAccionSR valAction, string valReplayerRecordUserName, eGender valGender, bool valShowMessage)
        {
            if (valShowMessage)
            {
                if (valAction == eAccionSR.Eliminar)
                {
                    LibMsg.ForeignKeyCanNotBeDeleted(this.MessageName(), valReplayerRecordUserName, valGender);
                }
                else if (valAction == eAccionSR.Modificar)
                {
                    LibMsg.ForeignKeyCanNotBeModified(this.MessageName(), valReplayerRecordUserName, valGender);
                }
                else
                {
                    LibMsg.Warning(LibText.DemonstrativeArticle(valGender, false, true) + " " + this.MessageName() + " es usado en algún(os) " + valReplayerRecordUserName + "(s). No se puede " + LibEAccionSR.ToString(valAction) + ".");
                }
            }
        }

		public virtual bool ExecuteProcessBeforeReinstall()
		{
			return true;
		}

		public virtual bool ExecuteProcessBeforeUpdate()
		{
			return true;
		}
		#endregion
	}
}
