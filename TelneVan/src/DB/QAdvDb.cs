/*
 * Wraps one database connection, either OLE DB or SqlClient, picked from the connection string in
 * the constructor, and routes each query, adapter, schema and DDL operation to the matching
 * connection field through switches on mConnectionType. Most SQL text first passes through
 * AddSetDateFormatToSqlAndSetLastSql, which prefixes the dialect's date-format statement from
 * InsSql() and records the raw text in LibError.LastSql. Schema-maintenance helpers build
 * ALTER/DROP/UPDATE text by concatenation and run it through Execute; many of them act only for
 * SqlClient and post a missing-code message otherwise. RestructureDbIfNeccesary is a startup path
 * that checks version information and may show a restructuring dialog. OpenDataReader leaves the
 * connection open, so each reader must go back through CloseDataReader, which closes the
 * connection as well.
 */
#region
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using TelneVan.Base;
using TelneVan.CommonModules;
using TelneVan.DbAdo;
using TelneVan.DefGen;
using TelneVan.Utilities;
#endregion

namespace TelneVan.DB
{
	/// <summary>
	/// The constructor initializes exactly one of the two connection fields, the one matching
	/// mConnectionType; the other keeps its default null, so every member must branch on the type
	/// before touching a connection.
	/// </summary>
	public class QAdvDb
	{
		private SqlConnection mSQLConn; 
		private OleDbConnection mOleConn; 
		/// <summary>
		/// Set once in the public constructor and read by every switch; switches with a default
		/// branch send any non-OleDb value to the SqlClient field, while switches with only
		/// explicit cases do nothing for an unlisted value and return their initial result.
		/// </summary>
		private eConnectionType mConnectionType; 
		/// <summary>
		/// Not set by either constructor, so it stays null until DateFormatInSqlServer is assigned;
		/// it is read only when a QAdvSql is built here (WhereClauseForPrimaryKeyValue and the
		/// fallback in InsSql).
		/// </summary>
		private string mDateFormatInSqlServer;
		/// <summary>
		/// Holds the resolved string, after an empty argument has been replaced by the program's
		/// current connection string, and is handed back by CurrentConnectionString.
		/// </summary>
		private string mConnectionString;
     
		/// <summary>
		/// Leaves every field at its default, so no connection exists and mConnectionType holds the
		/// enum's default value; a derived type must set things up itself before any database
		/// member is used.
		/// </summary>
		protected QAdvDb()
		{
		}
	
		public QAdvDb (string valConnectionString) 
		{
			// Una cadena vacía es la conexión actual del programa (LibDb.Db).
			if (string.IsNullOrEmpty(valConnectionString) && LibDb.Db != null)
			{
				// The substitution needs LibDb.Db to exist; without it a null or empty string goes
				// on unchanged to ConnectionType and Init.
				valConnectionString = LibDb.Db.CurrentConnectionString();
			}
			mConnectionString = valConnectionString;
			// The provider is decided from the connection string text alone and fixed for the
			// lifetime of the instance.
			mConnectionType = LibConnection.ConnectionType(valConnectionString);
			bool vResult;
			// Only CnOleDb selects the OLE DB field; every other detected type, including an
			// unrecognized one, is initialized as a SqlClient connection.
			switch (mConnectionType)
			{
				case eConnectionType.CnOleDb:
					vResult = LibConnection.Init(ref mOleConn, valConnectionString);
					break;
				default:
					vResult = LibConnection.Init(ref mSQLConn, valConnectionString);
					break;
			}
			// A failed Init aborts construction with LibDbConnectException, so any instance built
			// through this constructor has had its connection initialized successfully.
			if (!vResult)
			{
				throw new LibDbConnectException("No pudo ser inicializada la conexión con la Base de Datos.");
			}
		}

		public string DateFormatInSqlServer 
		{
			// Only stores the value; readers pick it up at call time, so it must be assigned
			// before WhereClauseForPrimaryKeyValue or the InsSql fallback need it.
			set 
			{
				mDateFormatInSqlServer = value;
			}
			get 
			{
				return (mDateFormatInSqlServer);
			}
		}

		/// <summary>
		/// Opens the connection field that matches mConnectionType, treating any non-OleDb type as
		/// SqlClient, and returns LibConnection.Open's result.
		/// </summary>
		public bool OpenConnection () 
		{
			LibConnection lConnection = new LibConnection();
			bool vResult = false;
			switch (mConnectionType) 
			{
				case eConnectionType.CnOleDb:
					vResult = LibConnection.Open(ref mOleConn);
					break;
				default:
					vResult = LibConnection.Open(ref mSQLConn);
					break;
			}
			return (vResult);
		}

		/// <summary>
		/// Unlike OpenConnection, only an explicit CnSqlClient closes the SqlClient field; any
		/// other non-OleDb type returns false without closing anything.
		/// </summary>
		public bool CloseConnection () 
		{
			LibConnection lConnection = new LibConnection();
			bool vResult = false;
			switch (mConnectionType) 
			{
				case eConnectionType.CnOleDb:
					vResult = LibConnection.Close (ref mOleConn);
					break;
				case eConnectionType.CnSqlClient:
					vResult = LibConnection.Close (ref mSQLConn);
					break;
			}
			return (vResult);
		}

		/// <summary>
		/// Builds a provider-specific command, opens the connection on demand and returns the
		/// reader while the connection stays open; the caller must release both through
		/// CloseDataReader.
		/// </summary>
		public IDataReader OpenDataReader (string valSQL) 
		{
			IDataReader vDataReader;
			IDbCommand vCommand = LibConnection.InitCommand(mConnectionType);
	   
			// Adds the date-format prefix; an empty or blank statement comes back as an empty
			// string, so the command text would be empty.
			valSQL = AddSetDateFormatToSqlAndSetLastSql(valSQL);
	   
			switch (mConnectionType) 
			{
				case eConnectionType.CnOleDb:
					// Opens only when LibConnection.IsOpened reports the connection closed, so an
					// already open connection is reused rather than reopened.
					if (!LibConnection.IsOpened(mOleConn)) 
					{
						mOleConn.Open();
					}
					vCommand.Connection = mOleConn;
					break;
				default:
					if (!LibConnection.IsOpened(mSQLConn)) 
					{
						mSQLConn.Open();
					}
					vCommand.Connection = mSQLConn;
					break;
			}
			vCommand.CommandText = valSQL;
			vDataReader = LibConnection.OpenDataReader(vCommand);
			return (vDataReader);
		}

		/// <summary>
		/// Closes the reader and then unconditionally closes the connection, even one that was
		/// opened earlier through OpenConnection; the return value reflects only the reader close,
		/// not the connection close.
		/// </summary>
		public bool CloseDataReader(ref IDataReader refDataReader)
		{
			bool vResult = LibConnection.CloseDataReader(ref refDataReader);
			switch (mConnectionType) 
			{
				case eConnectionType.CnOleDb:
					LibConnection.Close(ref mOleConn);
					break;
				default:
					LibConnection.Close(ref mSQLConn);
					break;
			}
			return(vResult);
		}

		/// <summary>
		/// Prefixes the date format and builds the adapter for the active provider; the
		/// dynamic-command flag reaches only the SqlClient path, and the OleDb path posts a
		/// programmer message on every call.
		/// </summary>
		protected IDbDataAdapter InitDataAdapter (string valSQL, bool valCheckIfCanUseDynamicGeneratedSqlCommands)
		{
			valSQL = AddSetDateFormatToSqlAndSetLastSql(valSQL);
			IDbDataAdapter vResult;
			LibDataAdapter vDA = new LibDataAdapter();
			switch (mConnectionType) 
			{
				case eConnectionType.CnOleDb:
					vResult = vDA.Init(mOleConn, valSQL);
					LibMsg.PM("Para Access Falta implementar uso variable: valCheckIfCanUseDynamicGeneratedSqlCommands");
					break;
				default:
					vResult = vDA.Init(mSQLConn, valSQL, valCheckIfCanUseDynamicGeneratedSqlCommands);
					break;
			}
			return(vResult);
		}
        
		/// <summary>
		/// Public entry point that never asks for dynamically generated insert, update or delete
		/// commands.
		/// </summary>
		public IDbDataAdapter InitDataAdapter (string valSQL)
		{
			return(InitDataAdapter (valSQL, false));
		}

		//Usado para dataset de vistas (en ellas no se pueden ejecutar los comandos de inserción o de actualización
		public IDbDataAdapter InitDataAdapterOnlyWithSelectCommand (string valSQL)
		{
			// On SqlClient this goes to InitWithoutDynamicGeneratedSqlCommands, giving an adapter
			// with only the select; on OleDb it falls back to the same Init as InitDataAdapter and
			// posts a programmer message, so OleDb gets no such distinction.
			valSQL = AddSetDateFormatToSqlAndSetLastSql(valSQL);
			IDbDataAdapter vResult;
			LibDataAdapter vDA = new LibDataAdapter();
			switch (mConnectionType) 
			{
				case eConnectionType.CnOleDb:
					vResult = vDA.Init(mOleConn, valSQL);
					LibMsg.PM("Para Access Falta implementar solo con SqlCommand (ni DeleteCommand ni Update o InsertCommand)");
					break;
				default:
					vResult = vDA.InitWithoutDynamicGeneratedSqlCommands (mSQLConn, valSQL);
					break;
			}
			return(vResult);
		}

		/// <summary>
		/// A null adapter returns false and nothing changes; otherwise the result is true whether
		/// or not AddWithKey was already set, and the ref argument itself is never replaced.
		/// </summary>
		public bool ConfigureAdapterFillOptions (ref IDbDataAdapter refDataAdapter)
		{
			bool vResult = false;
			if (refDataAdapter != null)
			{
				// With AddWithKey, a later Fill also loads primary key information into
				// DataTable.PrimaryKey, which WhereClauseForPrimaryKeyValue reads.
				if (refDataAdapter.MissingSchemaAction != MissingSchemaAction.AddWithKey)
				{
					refDataAdapter.MissingSchemaAction = MissingSchemaAction.AddWithKey; //ASi muestra las claves primarias de la tabla
				}
				vResult = true;
			}
			return(vResult);
		}

		/// <summary>
		/// Delegates straight to LibConnection with no connection handling here, so the adapter's
		/// connection state is up to the caller.
		/// </summary>
		public DataSet OpenDataSet (string valDataSetName, IDbDataAdapter valDataAdapter)
		{
			DataSet vDataSet = LibConnection.OpenDataSet(valDataSetName, valDataAdapter);
			return (vDataSet);
		}

		public DataSet OpenDataSet (string valDataSetName, IDbDataAdapter valDataAdapter, bool valIsForInsert)
		{
			DataSet vDataSet = LibConnection.OpenDataSet(valDataSetName, valDataAdapter, valIsForInsert);
			return (vDataSet);
		}

		/// <summary>
		/// With valDoOpenConnection true the connection is opened, the fill runs and the finally
		/// block closes it even if the fill throws; if OpenConnection returns false the method
		/// returns null without filling. With false the fill runs on whatever state the connection
		/// is in.
		/// </summary>
		public DataSet OpenDataSet (string valDataSetName, IDbDataAdapter valDataAdapter, bool valIsForInsert, bool valDoOpenConnection)
		{
			DataSet vDataSet = null;
			LibConnection lConnection = new LibConnection();
			if (valDoOpenConnection)
			{
				if (OpenConnection())
				{
					try
					{
						vDataSet = LibConnection.OpenDataSet(valDataSetName, valDataAdapter, valIsForInsert);
					}
					finally
					{
						CloseConnection();
					}
				}
			}
			else
			{
				vDataSet = LibConnection.OpenDataSet(valDataSetName, valDataAdapter, valIsForInsert);
			}
			return (vDataSet);
		}

		/// <summary>
		/// Supplies the SQL dialect for every QAdvSql built here; ExecuteAddNotNullConstraint and
		/// ModifyLengthOfColumnString act only when this returns DbSqlServer.
		/// </summary>
		public eDataBaseType CurrentDataBaseType()
		{
			switch (mConnectionType)
			{
				case eConnectionType.CnOleDb:
					return(eDataBaseType.DbAccess);
				case eConnectionType.CnSqlClient:
					return(eDataBaseType.DbSqlServer);
				default:
					return(eDataBaseType.NotAssigned);
			}
		}

		/// <summary>
		/// Returns -1 without touching the database when LibString.Len(valSql, true) reports zero,
		/// and also when the connection type is neither listed case; otherwise the value comes from
		/// LibConnection.Execute.
		/// </summary>
		public int Execute (string valSql, int valCommandTimeOut)
		{
			if (LibString.Len(valSql, true) == 0)
			{
				return(-1);
			}
			// The logged LastSql keeps the unprefixed text, while the executed text carries the
			// date-format prefix.
			valSql = AddSetDateFormatToSqlAndSetLastSql(valSql);
			int vResult = -1;
			switch (mConnectionType) 
			{
				case eConnectionType.CnOleDb:
					vResult = LibConnection.Execute(mOleConn, valSql, valCommandTimeOut);
					break;
				case eConnectionType.CnSqlClient:
					vResult = LibConnection.Execute(mSQLConn, valSql, valCommandTimeOut);
					break;
			}
			return (vResult);
		}

		public int Execute (string valSql)
		{
			// Passes -1 as the timeout unchanged; LibConnection.Execute decides how that value is
			// applied.
			return (Execute(valSql, -1));
		}

		/// <summary>
		/// Empty text returns null without a query; there is no timeout parameter here, unlike
		/// Execute.
		/// </summary>
		public object ExecuteScalar (string valSql)
		{
			if (LibString.Len(valSql, true) == 0)
			{
				return(null);
			}
			object vResult = null;
			valSql = AddSetDateFormatToSqlAndSetLastSql(valSql);
			switch (mConnectionType) 
			{
				case eConnectionType.CnOleDb:
					vResult = LibConnection.ExecuteScalar(mOleConn, valSql);
					break;
				case eConnectionType.CnSqlClient:
					vResult = LibConnection.ExecuteScalar(mSQLConn, valSql);
					break;
			}
			return (vResult);
		}

		/// <summary>
		/// The adapter is cast to the concrete type of the active provider, so an adapter created
		/// for the other provider raises InvalidCastException; the ref lets LibDataAdapter.Fill
		/// replace the DataSet instance.
		/// </summary>
		public int FillFromAdapter (IDbDataAdapter valDataAdapter, ref DataSet refDataSet)
		{
			int vResult = -1;
			LibDataAdapter vDA = new LibDataAdapter();
			switch (mConnectionType) 
			{
				case eConnectionType.CnOleDb:
					vResult = vDA.Fill ((OleDbDataAdapter)valDataAdapter, ref refDataSet);
					break;
				default:
					vResult = vDA.Fill ((SqlDataAdapter)valDataAdapter, ref refDataSet);
					break;  
			}
			return (vResult);
		}

		/// <summary>
		/// Same provider cast as the DataSet overload, filling a single DataTable that Fill may
		/// replace through the ref.
		/// </summary>
		public int FillFromAdapter (IDbDataAdapter valDataAdapter, ref DataTable refDataTable)
		{
			int vResult = -1;
			LibDataAdapter vLibAdoNet = new LibDataAdapter();
			switch (mConnectionType)
			{
				case eConnectionType.CnOleDb:
					vResult = vLibAdoNet.Fill((OleDbDataAdapter)valDataAdapter, ref refDataTable);
					break;
				default:
					vResult = vLibAdoNet.Fill((SqlDataAdapter)valDataAdapter, ref refDataTable);
					break;
			}
			return (vResult);
		}

		/// <summary>
		/// The four UpdateAdapter overloads differ only in what is pushed back (whole DataSet, one
		/// DataTable, one named table or an array of rows); each casts the adapter to the active
		/// provider type and returns LibDataAdapter.Update's count, or -1 if it is never reached.
		/// </summary>
		public int UpdateAdapter (IDbDataAdapter valDataAdapter, DataSet valDataSet)
		{
			int vResult = -1;
			LibDataAdapter vDA = new LibDataAdapter();
			switch (mConnectionType) 
			{
				case eConnectionType.CnOleDb:
					vResult = vDA.Update ((OleDbDataAdapter)valDataAdapter, valDataSet);
					break;
				default:
					vResult = vDA.Update ((SqlDataAdapter)valDataAdapter, valDataSet);
					break;
			}
			return (vResult);
		}

		public int UpdateAdapter (IDbDataAdapter valDataAdapter, DataTable valDataTable)
		{
			int vResult = -1;
			LibDataAdapter vDA = new LibDataAdapter();
			switch (mConnectionType) 
			{
				case eConnectionType.CnOleDb:
					vResult = vDA.Update ((OleDbDataAdapter)valDataAdapter, valDataTable);
					break;
				default:
					vResult = vDA.Update ((SqlDataAdapter)valDataAdapter, valDataTable);
					break;
			}
			return (vResult);
		}

		public int UpdateAdapter (IDbDataAdapter valDataAdapter, DataSet valDataSet, string valTableName)
		{
			int vResult = -1;
			LibDataAdapter vDA = new LibDataAdapter();
			switch (mConnectionType) 
			{
				case eConnectionType.CnOleDb:
					vResult = vDA.Update ((OleDbDataAdapter)valDataAdapter, valDataSet, valTableName);
					break;
				default:
					vResult = vDA.Update ((SqlDataAdapter)valDataAdapter, valDataSet, valTableName);
					break;
			}
			return (vResult);
		}

		/// <summary>
		/// Only the rows in the array are sent, which lets a caller save a filtered subset of a
		/// table.
		/// </summary>
		public int UpdateAdapter (IDbDataAdapter valDataAdapter, DataRow[] valDataRowCollection)
		{
			int vResult = -1;
			LibDataAdapter vDA = new LibDataAdapter();
			switch (mConnectionType) 
			{
				case eConnectionType.CnOleDb:
					vResult = vDA.Update ((OleDbDataAdapter)valDataAdapter, valDataRowCollection);
					break;
				default:
					vResult = vDA.Update ((SqlDataAdapter)valDataAdapter, valDataRowCollection);
					break;
			}
			return (vResult);
		}

		/// <summary>
		/// Builds "col = value" terms for each column in the row table's PrimaryKey joined by " AND
		/// "; for a key (Code string, Num int) and a row holding "A1" and 7 the result is "Code = "
		/// + ToSqlValue("A1") + " AND Num = " + ToSqlValue(7). A table without a primary key yields
		/// an empty string.
		/// </summary>
		public string WhereClauseForPrimaryKeyValue(DataRow valDataRow)
		{
			// A fresh QAdvSql is built from the current type and DateFormatInSqlServer, so
			// LibDb.Sql is not consulted here, unlike InsSql.
			QAdvSql vQAdvSql = new QAdvSql(CurrentDataBaseType(), DateFormatInSqlServer);
			string vWhereClause = "";
			DataColumn[] vPrimaryKey = valDataRow.Table.PrimaryKey;
			for (int vCounter = 0; vCounter < vPrimaryKey.Length; vCounter++)
			{
				string vSqlStatement = "";
				// The type is matched by its full name text; Int32, DateTime and Decimal reach
				// their typed ToSqlValue overloads, and String and every other type go through the
				// string overload via ToString.
				if (vPrimaryKey[vCounter].DataType.ToString() == "System.String")
				{
					vSqlStatement = vPrimaryKey[vCounter].ColumnName + " = " + vQAdvSql.ToSqlValue(valDataRow.ItemArray.GetValue(vPrimaryKey[vCounter].Ordinal).ToString());
				}
				else if (vPrimaryKey[vCounter].DataType.ToString() =="System.Int32")
				{
					// The value is read through ItemArray by the column's Ordinal and cast
					// directly, so the stored value must be of the column's exact type for the
					// cast to succeed.
					vSqlStatement = vPrimaryKey[vCounter].ColumnName + " = " + vQAdvSql.ToSqlValue((int)valDataRow.ItemArray.GetValue(vPrimaryKey[vCounter].Ordinal));
				}
				else if (vPrimaryKey[vCounter].DataType.ToString() == "System.DateTime")
				{
					vSqlStatement = vPrimaryKey[vCounter].ColumnName + " = " + vQAdvSql.ToSqlValue((DateTime)valDataRow.ItemArray.GetValue(vPrimaryKey[vCounter].Ordinal));
				}
				else if (vPrimaryKey[vCounter].DataType.ToString() == "System.Decimal")
				{
					vSqlStatement = vPrimaryKey[vCounter].ColumnName + " = " + vQAdvSql.ToSqlValue((decimal)valDataRow.ItemArray.GetValue(vPrimaryKey[vCounter].Ordinal));
				}
				else
				{
					vSqlStatement = vPrimaryKey[vCounter].ColumnName + " = " + vQAdvSql.ToSqlValue(valDataRow.ItemArray.GetValue(vPrimaryKey[vCounter].Ordinal).ToString());
				}
				vWhereClause += vSqlStatement;
				// The separator is added only between terms, so a one-column key produces a single
				// term with no " AND ".
				if (vCounter + 1 < vPrimaryKey.Length)
				{
					vWhereClause += " AND ";
				}
			}
			vQAdvSql = null;
			return(vWhereClause);
		}

		/// <summary>
		/// Fetches the database's table schema and scans its TABLE_NAME column with
		/// LibString.S1IsEqualToS2, stopping at the first match; false when no row matches.
		/// </summary>
		public bool TableExists(string valTableName)
		{
			bool vResult = false;
			DataTable vDataBaseTableSchema = null;
			switch (mConnectionType) 
			{
				case eConnectionType.CnOleDb:
					vDataBaseTableSchema = LibConnection.DataBaseTableSchema(mOleConn);
					break;
				case eConnectionType.CnSqlClient:
					vDataBaseTableSchema = LibConnection.DataBaseTableSchema(mSQLConn);
					break;
			}
			if (vDataBaseTableSchema.Rows.Count > 0)
			{
				int vIndexTableNameColumn = vDataBaseTableSchema.Columns["TABLE_NAME"].Ordinal;
				foreach (DataRow vCurrentRow in vDataBaseTableSchema.Rows)
				{
					if (LibString.S1IsEqualToS2(vCurrentRow.ItemArray[vIndexTableNameColumn].ToString(), valTableName))
					{
						vResult = true;
						break;
					}
				}
			}
			return (vResult);
		}

		/// <summary>
		/// Each provider has its own LibConnection check; any other connection type reports false.
		/// </summary>
		private bool ForeignKeyNameExists (string valName)
		{
			bool vResult = false;
			if (mConnectionType == eConnectionType.CnSqlClient)
			{
				vResult = LibConnection.ForeignKeyNameExists(mSQLConn, valName);
			}
			else if (mConnectionType == eConnectionType.CnOleDb)
			{
				vResult = LibConnection.ForeignKeyNameExists(mOleConn, valName);
			}
			return(vResult);
		}

		private bool ForeignKeyExists(string valParentTableName, string valChildTableName, string[] valFieldsInParentTable, string[] valFieldsInChildTable)
		{
			return(true);
		}

		/// <summary>
		/// Tries the base name, then base plus LibConnection-converted ordinals 1, 2, 3 and so on
		/// until ForeignKeyNameExists reports a free name: if "fk_X" and "fk_X1" exist, "fk_X2" is
		/// returned. The ordinal is a byte, so after 255 the cast wraps it to 0.
		/// </summary>
		private string BuildForeignKeyName(string valInitialValue)
		{
			string vForeignKeyName = valInitialValue;
			byte vForeignKeyNameOrdinal = 1;
			while (ForeignKeyNameExists(vForeignKeyName))
			{
				vForeignKeyName = valInitialValue + LibConvert.ToStr(vForeignKeyNameOrdinal);
				vForeignKeyNameOrdinal = (byte)(vForeignKeyNameOrdinal + 1);
			}
			return (vForeignKeyName);
		}

		/// <summary>
		/// On SqlClient, builds ALTER TABLE child ADD CONSTRAINT name FOREIGN KEY (child columns)
		/// REFERENCES parent (parent columns) ON UPDATE CASCADE plus the chosen delete action; both
		/// lists are joined in array order, so the i-th child column pairs with the i-th parent
		/// column.
		/// </summary>
		private bool CreateRelationWithReferentialIntegrity(string valRelationName, string valParentTableName, string valChildTableName, string[] valFieldsInParentTable, string[] valFieldsInChildTable, bool valDeleteOnCascade) 
		{
			bool vResult = false;
			string vSql = "";
			if (mConnectionType == eConnectionType.CnSqlClient)
			{
				vSql = "ALTER TABLE " + valChildTableName + 
					" ADD CONSTRAINT " + valRelationName +
					" FOREIGN KEY (" + string.Join(",",valFieldsInChildTable) +
					")  REFERENCES " + valParentTableName + 
					" (" + string.Join(",",valFieldsInParentTable) +
					")  ON UPDATE CASCADE ";
				if (valDeleteOnCascade)
				{
					vSql += " ON DELETE CASCADE ";
				}
				else
				{
					vSql += " ON DELETE NO ACTION ";
				}
				// The result is set to true once Execute returns, whatever count it reports.
				this.Execute(vSql);
				vResult = true;
			}
			else if (mConnectionType == eConnectionType.CnOleDb)
			{
				// On OleDb nothing is executed; a programmer message is shown and false is
				// returned.
				LibMsg.Programmer("Falta programar crear relación de integridad para access");
				vResult = false;
			}
			return (vResult);
		}

		public bool AddForeignKey(string valParentTableName, string valChildTableName, 
			string[] valFieldsInParentTable, string[] valFieldsInChildTable, bool valDeleteOnCascade, int valParentLengthForBuildRelationName)
		{
			bool vResult = false;
			// Mismatched column counts show a programmer message and return false before any name
			// is built or SQL is run.
			if (valFieldsInChildTable.Length != valFieldsInParentTable.Length)
			{
				LibMsg.PM ("Los conjuntos de campos pasados por parámetro para construir la clave foránea no tienen la misma longitud. DEBE CORREGIRLO");
			}
			else
			{
				// The base name is "fk_" + child table + the part of the parent name that
				// LibString.Mid returns from start 6 with the requested length;
				// BuildForeignKeyName then appends an ordinal if that name is already taken.
				string vInitialValue = "fk_" + valChildTableName + LibString.Mid(valParentTableName, 6, valParentLengthForBuildRelationName);
				string vForeignKeyName = BuildForeignKeyName(vInitialValue);
				vResult = CreateRelationWithReferentialIntegrity (vForeignKeyName, valParentTableName, valChildTableName, valFieldsInParentTable, valFieldsInChildTable, valDeleteOnCascade);
			}
			return (vResult);
		}

		public bool AddForeignKey(string valParentTableName, string valChildTableName, 
			string[] valFieldsInParentTable, string[] valFieldsInChildTable, bool valDeleteOnCascade)
		{
			// Uses 4 characters of the parent name for the relation name.
			bool vResult = this.AddForeignKey(valParentTableName, valChildTableName, valFieldsInParentTable, valFieldsInChildTable, valDeleteOnCascade, 4);
			return (vResult);
		}

		/// <summary>
		/// Returns true only when TableExists found the table before the DROP; the count from
		/// Execute is not inspected.
		/// </summary>
		public bool ExecuteDropTable (string valTableName)
		{
			bool vResult = false;
			if (this.TableExists (valTableName))
			{
				string vSql = "DROP TABLE " + valTableName;
				Execute (vSql);
				vResult = true;
			}
			return (vResult);
		}

		/// <summary>
		/// Only SqlClient is queried; on OleDb a missing-code message is shown and false is
		/// returned, which AddUniqueKey then reads as "name free".
		/// </summary>
		public bool RelationNameExists (string valName)
		{
			bool vResult = false;
			if (mConnectionType == eConnectionType.CnSqlClient) 
			{
				vResult = LibConnection.RelationNameExists (mSQLConn, valName);
			}
			else if (mConnectionType == eConnectionType.CnOleDb) 
			{
				LibMsg.CodeMissingFor ("Base de Datos Access");
			}
			return(vResult);
		}

		/// <summary>
		/// The constraint name always gets a "u_" prefix, so "CodeName" becomes "u_CodeName"; if
		/// that name already exists nothing runs and false is returned. valListOfFields is inserted
		/// verbatim inside UNIQUE(...).
		/// </summary>
		public bool AddUniqueKey(string valTableName, string valListOfFields, string valConstraintName)
		{
			bool vResult = false;
			string vConstraintName = "u_" + valConstraintName;
			if (! RelationNameExists(vConstraintName))
			{
				string vSql = "ALTER TABLE " + valTableName + " ADD CONSTRAINT " + vConstraintName + " UNIQUE(" + valListOfFields + ")";
				Execute(vSql);
				vResult = true;
			}
			return (vResult);
		}

		/// <summary>
		/// Names the key "p_" + table name and runs the ALTER without any existence check; true is
		/// returned once Execute returns.
		/// </summary>
		public bool AddPrimaryKey(string valTableName, string valListOfFields)
		{
			bool vResult = false;
			string vSql = "ALTER TABLE " + valTableName + " ADD CONSTRAINT p_" + valTableName + " PRIMARY KEY(" + valListOfFields + ")";
			Execute(vSql);
			vResult = true;
			return(vResult);
		}

		private bool DatabaseHasTables()
		{
			bool vHasTables = false;
			if (mConnectionType == eConnectionType.CnSqlClient) 
			{
				// A count of 0 means empty; a count of 1 is empty only when that single table is
				// the LibMsdeMng control table; two or more always count as having tables. On
				// OleDb a missing-code message is shown and false is returned.
				int vTableCount = LibConnection.NumberOfTablesInDatabase (mSQLConn);
				if (vTableCount == 0) 
				{
					vHasTables = false;
				}
				else if (vTableCount == 1) 
				{
					//La tabla del MSDE no cuenta.
					LibMsdeMng vMsdeMng = new LibMsdeMng ();
					if (! this.TableExists (vMsdeMng.GetTableName ()))
					{
						vHasTables = true;
					}
				}
				else 
				{
					vHasTables = true;
				}
			}
			else if (mConnectionType == eConnectionType.CnOleDb)
			{
				LibMsg.CodeMissingFor ("HasToCreateTable");
			}
			return (vHasTables);
		}

		/// <summary>
		/// Reads the LibMsdeMng control table, when present, to decide whether table creation is
		/// still allowed.
		/// </summary>
		private bool CanCreateTables ()
		{
			bool vCanCreate = false;
			LibMsdeMng vMsdeMng = new LibMsdeMng();
			if (this.TableExists (vMsdeMng.GetTableName ()))
			{
				string vSql = "SELECT * FROM " + vMsdeMng.GetTableName ();
				// The reader is opened through OpenDataReader and released through
				// CloseDataReader, which also closes the connection.
				IDataReader vSourceTableDataReader = this.OpenDataReader(vSql);
				if (vSourceTableDataReader.Read())
				{
					// Only the first row is inspected, and only an upper-cased value of "N" allows
					// creation; a DBNull converts to an empty string, and an empty table leaves
					// the result false.
					if (LibString.UCase(vSourceTableDataReader.GetValue(vSourceTableDataReader.GetOrdinal(vMsdeMng.GetFN_CreatedTables())).ToString()) == "N")
					{
						vCanCreate = true;
					}
				}
				this.CloseDataReader(ref vSourceTableDataReader);
			}
			else
			{
				//Se asume que quien llama a CanCreateTables es porque sabe que no hay tablas pero se necesitan crear si o si.
				vCanCreate = true;
			}
			return (vCanCreate);
		}

		/// <summary>
		/// Entrega true si la base de datos esta vacía y se admite crear tablas en ella.
		/// </summary>
		/// <returns> bool </returns>
		public bool MustCreateTables()
		{
			// Tables are created only when the SqlClient database is empty by DatabaseHasTables'
			// rule and CanCreateTables agrees; on OleDb a missing-code message is shown and false
			// is returned.
			bool vResult = false;
			if (mConnectionType == eConnectionType.CnSqlClient) 
			{
				bool vHasTables = DatabaseHasTables();
				if (! vHasTables)
				{
					vResult = CanCreateTables ();
				}
			}
			else if (mConnectionType == eConnectionType.CnOleDb)
			{
				LibMsg.CodeMissingFor ("HasToCreateTable");
			}
			return (vResult);
		}

		public void ExecuteProcessAfterCreateDatabaseStructure ()
		{
			try
			{
				LibMsdeMng vMsdeMng = new LibMsdeMng();
				// The UPDATE has no WHERE, so every row of the control table gets 'S' in the
				// created-tables field, after which CanCreateTables no longer returns true while
				// the table exists. Any exception is swallowed by the empty catch.
				string vSql = "UPDATE " + vMsdeMng.GetTableName () + " SET " + vMsdeMng.GetFN_CreatedTables () + " = 'S'";
				Execute(vSql);
			}
			catch
			{
			}
		}

		/// <summary>
		/// GetChanges returns null when nothing is pending, giving false with outDataSetHadChanges
		/// false; otherwise the change copy is sent through the adapter and AcceptChanges clears
		/// the pending states on the original set.
		/// </summary>
		public bool UpdateRecord (IDbDataAdapter refDataAdapter, DataSet refDataSet, out bool outDataSetHadChanges)
		{
			bool vResult = false;
			DataSet vChangedSet = refDataSet.GetChanges();
			if (vChangedSet != null)
			{
				outDataSetHadChanges = true;
				refDataAdapter.Update (vChangedSet);
				refDataSet.AcceptChanges();
                vResult = true;
			}
			else
			{
				outDataSetHadChanges = false;
			}
			return (vResult);
		}

		/// <summary>
		/// Restricted to single-table DataSets; the row is marked deleted, the whole set is pushed
		/// through the adapter, and only table 0 has its changes accepted.
		/// </summary>
		public bool DeleteRecord (IDbDataAdapter refDataAdapter, DataSet refDataSet, DataRow refDataRow) 
		{
			if (refDataSet.Tables.Count > 1) 
			{
				LibMsg.PM("La función DeleteRecord fue diseñada para trabajar con datasets de 1 sola tabla, utilice otro método para borrar el registro.");
				return (false);
			}
			refDataRow.Delete();
			refDataAdapter.Update (refDataSet);
			refDataSet.Tables[0].AcceptChanges();
			return (true);
		}

		/// <summary>
		/// Restricted to single-table DataSets; a null row returns false with nothing sent. The row
		/// is added to table 0, so it has to be a detached row from that table (for example from
		/// NewRow), since ADO.NET rejects a row that belongs to another table.
		/// </summary>
		public bool InsertRecord (IDbDataAdapter refDataAdapter, DataSet refDataSet, DataRow refDataRow) 
		{
			if (refDataSet.Tables.Count > 1) 
			{
				LibMsg.PM("La función InsertRecord fue diseñada para trabajar con DataSets de 1 sola tabla, utilice otro método para insertar el registro.");
				return (false);
			}
			bool vResult = false;
			if (refDataRow != null) 
			{
				refDataSet.Tables[0].Rows.Add(refDataRow);
				refDataSet.Tables[0].GetChanges();
				if (refDataSet != null) 
				{
					refDataAdapter.Update (refDataSet);
					refDataSet.AcceptChanges();
					vResult = true;
				}
			}
			return (vResult);
		}

		/// <summary>
		/// Returns InsSql().SetDateFormat() followed directly by the statement, with no separator
		/// inserted here; blank input returns an empty string with no prefix. LastSql always
		/// receives the unprefixed input, blank or not.
		/// </summary>
		private string AddSetDateFormatToSqlAndSetLastSql(string valSql)
		{
			string vSql = "";
			if (LibString.Len(valSql, true) > 0)
			{
				vSql = InsSql().SetDateFormat() + valSql;
			}
			LibError.LastSql = valSql;
			return (vSql);
		}

		/// <summary>
		/// Returns the provider's table schema, or null for a connection type that is neither
		/// listed case.
		/// </summary>
		public DataTable DbTableSchema()
		{
			DataTable vDataBaseTableSchema = null;
			switch (mConnectionType) 
			{
				case eConnectionType.CnOleDb:
					vDataBaseTableSchema = LibConnection.DataBaseTableSchema(mOleConn);
					break;
				case eConnectionType.CnSqlClient:
					vDataBaseTableSchema = LibConnection.DataBaseTableSchema(mSQLConn);
					break;
			}
			return (vDataBaseTableSchema);
		}

		internal string CurrentConnectionString()
		{
			return(mConnectionString);
		}

		/// <summary>
		/// Both names must be non-empty; the query "WHERE 1 = 0" loads the column layout without
		/// any rows, and the column is then looked up in the filled DataTable.
		/// </summary>
		public bool ColumnExists (string valTableName, string valColumnName)
		{
			if ((LibString.Len(valTableName) > 0) && (LibString.Len (valColumnName) > 0))
			{
				string vSql = "SELECT * FROM " + valTableName + " WHERE 1 = 0"; //Lo apaño porque MySql de access no acepta clausula Top.
				IDbDataAdapter vDataAdapter = this.InitDataAdapterOnlyWithSelectCommand (vSql);
				DataTable vDataTable = new DataTable();
				this.FillFromAdapter (vDataAdapter, ref vDataTable);
				return(LibDataTable.ColumnInTable(vDataTable, valColumnName));
			}
			return(false);
		}

		/// <summary>
		/// No WHERE is added, so every row of the table is removed; the statement goes through
		/// Execute and gets the date-format prefix.
		/// </summary>
		public void DeleteAllDataForTable (string valTableName)
		{
			this.Execute ("DELETE FROM " + valTableName);
		}

		public bool DataSetHasChanges (DataSet valDataSet)
		{
			return (LibDataSet.DataSetHasChanges(valDataSet));
		}

		public DataSet ReadFromXml (string valDataSetName, string valPathAndFileName)
		{
			// The read mode is fixed to XmlReadMode.Auto for every call.
			return (LibDataSet.ReadFromXml(valDataSetName, valPathAndFileName, XmlReadMode.Auto));
		}

		public DataRow [] GetRowsFromXml(string valXmlPathAndFileName, string valTableName, string valFilterExpression)
		{
			return (LibDataSet.GetRowsFromXml(valXmlPathAndFileName, valTableName, valFilterExpression));
		}

		public DataRow [] GetRows(DataSet valDataSet, string valFilterExpression)
		{
			return (LibDataSet.GetRows(valDataSet, valFilterExpression));
		}

		#region CAMBIOS PARA MIGRACION DE BASES VBA A .NET

		/// <summary>
		/// Only SqlClient is supported; any other connection type returns null, which then flows
		/// into OpenDataSet in OpenResulsetAsTable.
		/// </summary>
		public IDbDataAdapter InitDataAdapter (string valSQL, SqlCommand valInsertCommand, SqlCommand valDeleteCommand, SqlCommand valUpdateCommand)
		{
			valSQL = AddSetDateFormatToSqlAndSetLastSql(valSQL);
			IDbDataAdapter vResult;
			LibDataAdapter vDA = new LibDataAdapter();
			switch (mConnectionType) 
			{
				case eConnectionType.CnSqlClient:
					vResult = vDA.Init(mSQLConn, valSQL, valInsertCommand, valDeleteCommand, valUpdateCommand);
					break;
				default:
					vResult = null;
					break;
			}
			return(vResult);
		}

		/// <summary>
		/// Para Reemplazar en todo aquel código donde se usa la siguiente secuencia : 
		/// Data.DBInit();
		/// Data.DBOpen(false);
		/// Data.DBRecordCount(vSql);
		/// Data.DBExecute();
		/// </summary>
		public DataTable OpenResulsetAsTable(string valSql)
		{
			DataTable vDataTable = null;
			// Null insert, delete and update commands mean only the select is configured on the
			// adapter.
			IDbDataAdapter vDataAdapter = this.InitDataAdapter(valSql,null,null, null);
			// The DataSet is named "dsConsult", and with valDoOpenConnection false no open or
			// close happens here.
			DataSet vDataSet = this.OpenDataSet("dsConsult", vDataAdapter, false, false);
			if (vDataSet != null)
			{
				if (vDataSet.Tables != null)
				{
					if (vDataSet.Tables.Count > 0)
					{
						// Only the first table is returned; a missing DataSet or one without
						// tables yields null.
						vDataTable = vDataSet.Tables[0];
					}
				}
			}
			return (vDataTable);
		}

		public bool RestructureDbIfNeccesary (ILibRestructureDb intInsReestructureDb, out bool outExitApp, bool valIsAccesingToOldVbaStructure /* CAMBIOS PARA MIGRACION DE BASES VBA A .NET */)
		{
			LibVersionNav vLibVersion;
			LibVersionLibNav vLibVersionLib;
			bool vThereWasAnErrorReadingVersionInf;
			bool vResult = false;
			outExitApp = false;
			bool vHasToUpgradeDB;
			bool vHasToUpdateELibG;
			byte vReestType = 0;
			vLibVersion = new LibVersionNav();
			vLibVersionLib = new LibVersionLibNav();
			// The library version is checked first and may set outExitApp itself; its MustReestDb
			// flag is captured even when the app is going to exit.
			vLibVersionLib.ReadVersionAndSetVarsToCheckIfItsUpToDate(ref outExitApp, valIsAccesingToOldVbaStructure /* CAMBIOS PARA MIGRACION DE BASES VBA A .NET */ );
			vHasToUpdateELibG = vLibVersionLib.MustReestDb;
			vHasToUpgradeDB = false;
			if (! outExitApp)
			{
				// Program version checks run only when the library check did not request an exit,
				// in this order: database upgrade, program upgrade, then matching program
				// initials; a failed read exits with a warning.
				if (vLibVersion.ReadVersionInfo(out vThereWasAnErrorReadingVersionInf, valIsAccesingToOldVbaStructure /* CAMBIOS PARA MIGRACION DE BASES VBA A .NET */))
				{
					if (vLibVersion.HasToUpgradeDatabase(vThereWasAnErrorReadingVersionInf))
					{
						vHasToUpgradeDB = true;
					}
					else
					{
						if (vLibVersion.HasToUpgradeProgram())
						{
							outExitApp = true;
						}
						else
						{
							if (! vLibVersion.InitialsOfCurrentProgramMatch())
							{
								LibMsg.Warning("Usted está tratando de ejecutar el sistema contra una base de datos que no le corresponde.\nComuníquese con " + LibDefGen.CyretraName() + ".");
								outExitApp = true;
							}
						}
					}
				}
				else
				{
					outExitApp = true;
					LibMsg.Warning ("No se pudo obtener la información de versión del programa.");
				}
			}

			if (! outExitApp)
			{
				// Shared files are unzipped only when the checks above did not request an exit.
				vLibVersion.UnzipSharedFilesOrFoldersIfNeccesary (true, true);
			}

			// This block does not consult outExitApp, so a library-restructure flag set before an
			// exit request still leads to ReestructureData.
			if (vHasToUpgradeDB || vHasToUpdateELibG)
			{
				// Both flags give type 2, only the library flag gives 1, and only the database
				// flag leaves 0; ReestructureData skips the version-history record only for type
				// 1.
				if (vHasToUpgradeDB && (vHasToUpdateELibG))
				{
					vReestType = 2;
				}
				else if (vHasToUpdateELibG)
				{
					vReestType = 1;
				}
				ReestructureData(vLibVersion, vLibVersionLib, intInsReestructureDb, vReestType, valIsAccesingToOldVbaStructure /* CAMBIOS PARA MIGRACION DE BASES VBA A .NET */, ref outExitApp);
				// True means a restructuring was attempted, regardless of what ReestructureData
				// returned.
				vResult = true;
			}
			return (vResult);
		}

		void ExecuteAddColumn(string valTableName, string valColumnName, string valColumnType, string valColumnConstraint)
		{
			// An empty constraint still leaves a trailing space after the type.
			string vSql = "ALTER TABLE " + valTableName + " ADD " +  valColumnName + " " + valColumnType + " " + valColumnConstraint;
			Execute(vSql);
		}

		void ExecuteAddNotNullConstraint(string valTableName, string valColumnName, string valColumnType)
		{
			// The type is repeated because SQL Server's ALTER COLUMN restates the full column
			// type; other database types only get a programmer message.
			if (this.CurrentDataBaseType () == eDataBaseType.DbSqlServer)
			{
				string vSql = "ALTER TABLE " + valTableName + " ALTER COLUMN " +  valColumnName + " " + valColumnType + " NOT NULL";
				Execute(vSql);
			}
			else	
			{
				LibMsg.PM("Falta agregar ExecuteAddNotNullConstraint para base de datos:" + this.CurrentDataBaseType ().ToString());
			}
		}

		void ExecuteDropColumn(string valTableName, string valColumnName)
		{
			string vSql = "ALTER TABLE " + valTableName + " DROP COLUMN " +  valColumnName + " ";
			Execute(vSql);
		}

		/// <summary>
		/// Builds " CONSTRAINT nn" + the part of the table name that LibString.Mid returns from the
		/// position after the first underscore + the constraint text, appended with no space; an
		/// empty constraint yields an empty string.
		/// </summary>
		string BuildConstraintForAddColumn(string valTableName, string valConstraint)
		{
			string vConstraintOfTable = LibString.Mid(valTableName, (LibString.InStr(valTableName, "_") + 1));
			if (LibString.Len(valConstraint) == 0)
			{
				return ("");
			}
			return (" CONSTRAINT nn" + vConstraintOfTable + valConstraint);
		}

		bool IsNotNullConstraint(string valConstraint)
		{
			// Only the last eight characters, trimmed, are compared, so both "NOT NULL" and
			// "DEFAULT 0 NOT NULL" count as a NOT NULL request.
			valConstraint = LibString.Right(valConstraint, 8);
			valConstraint = LibString.Trim(valConstraint);
			if (LibString.S1IsEqualToS2(valConstraint, "NOT NULL"))
			{
				return (true);
			}
			return (false);
		}

		/// <summary>
		/// Returns false with a message when the table is missing, and false silently when the
		/// column already exists; true after the column has been added.
		/// </summary>
		bool AddColumnIfNotExist (string valTableName, string valColumnName, string valColumnType, string valConstraint, string valDefaultValueInSQLFormat)
		{
			bool vResult = false;
			if (! this.TableExists(valTableName))
			{
				LibMsg.PM("La tabla " + valTableName + " no existe.");
			}
			else if (! this.ColumnExists (valTableName, valColumnName))
			{
				if (this.IsNotNullConstraint(valConstraint))
				{
					// SQLServer no permite cambiar directamente asignando NOT NULL cuando ya tiene información
					this.ExecuteAddColumn (valTableName, valColumnName, valColumnType, "");
				}
				else
				{
					// A constraint that is not a NOT NULL request is attached inline, named
					// through BuildConstraintForAddColumn.
					string vColumnConstraint = this.BuildConstraintForAddColumn(valTableName, valConstraint);
					this.ExecuteAddColumn (valTableName, valColumnName, valColumnType, vColumnConstraint);
				}
				// Si tenemos un valor Default, lo aplicamos
				if (LibString.Len(valDefaultValueInSQLFormat) > 0)
				{
					// No WHERE is used, so every existing row receives the default; the 120-second
					// timeout allows for large tables.
					string vSql = "UPDATE " + valTableName + " SET " + valColumnName + " = " + valDefaultValueInSQLFormat;
					this.Execute (vSql, 120);
				}
				if (this.IsNotNullConstraint(valConstraint))
				{
					// NOT NULL is applied last, after the column exists and the default has been
					// written to the existing rows.
					this.ExecuteAddNotNullConstraint(valTableName, valColumnName, valColumnType);
				}
				vResult = true;
			}
			return (vResult);
		}

		public bool AddColumnString (string valTableName, string valColumnName, int valColumnSize, string valConstraint, string valDefaultValue)
		{
			string vSqlValue = "";
			// The default is converted to an SQL literal first, and the column type comes from
			// VarCharTypeForDb for the requested size.
			vSqlValue = InsSql().ToSqlValue(valDefaultValue);
			return (AddColumnIfNotExist (valTableName, valColumnName, InsSql().VarCharTypeForDb (valColumnSize), valConstraint, vSqlValue));
		}

		public bool AddColumnBoolean (string valTableName, string valColumnName, string valConstraint, bool valDefaultValue)
		{
			// Stored as a one-character column whose default is the SQL literal of
			// LibConvert.BoolToSN(valDefaultValue).
			string vSqlValue = InsSql().ToSqlValue(LibConvert.BoolToSN(valDefaultValue));
			return (AddColumnIfNotExist (valTableName, valColumnName, InsSql().CharTypeForDb(1), valConstraint, vSqlValue));
		}

		public bool AddColumnEnumerative (string valTableName, string valColumnName, string valConstraint, string valDefaultValue)
		{
			string vSqlValue = InsSql().ToSqlValue(valDefaultValue);
			return (AddColumnIfNotExist (valTableName, valColumnName, InsSql().CharTypeForDb(1), valConstraint, vSqlValue));
		}

		public bool AddColumnEnumerative (string valTableName, string valColumnName, string valConstraint, int valDefaultValue)
		{
			// The integer default is converted with LibConvert.EnumToDbValue and then stored like
			// the string overload, in a one-character column.
			return AddColumnEnumerative(valTableName, valColumnName, valConstraint, LibConvert.EnumToDbValue(valDefaultValue));
		}

		public bool AddColumnNumeric (string valTableName, string valColumnName, int valLength, int valDecimalPlaces, string valConstraint, decimal valDefaultValue)
		{
			string vSqlValue = InsSql().ToSqlValue(valDefaultValue);
			return (AddColumnIfNotExist (valTableName, valColumnName, InsSql().NumericTypeForDb(valLength, valDecimalPlaces), valConstraint, vSqlValue));
		}

		public bool AddColumnInteger (string valTableName, string valColumnName, string valConstraint, int valDefaultValue)
		{
			// An integer column is a numeric of length 12 with 0 decimals; the two-argument
			// overload below uses a default of 0.
			return AddColumnNumeric(valTableName, valColumnName, 12, 0, valConstraint, valDefaultValue);
		}

		public bool AddColumnInteger (string valTableName, string valColumnName, string valConstraint)
		{
			return AddColumnInteger(valTableName, valColumnName, valConstraint, 0);
		}

		public bool AddColumnCurrency (string valTableName, string valColumnName, string valConstraint, decimal valDefaultValue)
		{
			// A currency column is a numeric of length 12 with 4 decimals; the overload below uses
			// a default of 0.
			return AddColumnNumeric(valTableName, valColumnName, 12, 4, valConstraint, valDefaultValue);
		}

		public bool AddColumnCurrency (string valTableName, string valColumnName, string valConstraint)
		{
			return AddColumnCurrency(valTableName, valColumnName, valConstraint, 0);
		}

		public bool AddColumnTimeStamp (string valTableName, string valColumnName)
		{
			// No constraint and no default are passed, so no UPDATE follows the ALTER.
			return (AddColumnIfNotExist (valTableName, valColumnName, InsSql().TimeStampTypeForDb(), "", ""));
		}

		public bool AddColumnDate (string valTableName, string valColumnName, string valConstraint, bool valUseTodayAsDefaultValue, bool valUseLibMinValueForDateAsDefaultValue)
		{
			string vSqlValue = "";
			// Today wins when requested; otherwise LibConvert.NullValueForDate is the default when
			// asked for or when NOT NULL is requested, so a NOT NULL column always has a value to
			// fill existing rows; with neither, no UPDATE runs.
			if (valUseTodayAsDefaultValue)
			{
				vSqlValue = InsSql().ToSqlValue(LibDate.Today());
			}
			else if (valUseLibMinValueForDateAsDefaultValue || this.IsNotNullConstraint(valConstraint))
			{
				vSqlValue = InsSql().ToSqlValue(LibConvert.NullValueForDate());
			}
			return (AddColumnIfNotExist (valTableName, valColumnName, InsSql().DateTypeForDb(), valConstraint, vSqlValue));
		}

		public bool AddColumnDate (string valTableName, string valColumnName, string valConstraint)
		{
			// Defaults to today's date as the column default.
			return AddColumnDate (valTableName, valColumnName, valConstraint, true, false);
		}

		public bool AddColumnDecimal (string valTableName, string valColumnName, short valLengthOfIntPart, short valDecimalPlaces, string valConstraint, decimal valDefaultValue)
		{
			string vSqlValue = InsSql().ToSqlValue(valDefaultValue);
			return (AddColumnIfNotExist (valTableName, valColumnName, InsSql().DecimalTypeForDb(valLengthOfIntPart, valDecimalPlaces), valConstraint, vSqlValue));
		}

		public bool AddColumnDecimal (string valTableName, string valColumnName, short valLengthOfIntPart, short valDecimalPlaces, string valConstraint)
		{
			return AddColumnDecimal(valTableName, valColumnName, valLengthOfIntPart, valDecimalPlaces, valConstraint, 0);
		}

		public bool DropColumnIfExist(string valTableName, string valColumnName)
		{
			bool vResult = false;
			if (ColumnExists(valTableName, valColumnName))
			{
				ExecuteDropColumn(valTableName, valColumnName);
				vResult = true;
			}
			return (vResult);
		}

		/// <summary>
		/// Widens a string column on SQL Server only; returns false when the column is missing,
		/// when the new size is not larger, or on another database type.
		/// </summary>
		public bool ModifyLengthOfColumnString (string valTableName, string valColumnName, short valNewColumnSize, string valConstraint, bool valShowProgrammerMsgs)
		{
			bool vResult = false;
			if (! ColumnExists (valTableName, valColumnName))
			{
				return (false);
			}
			if (ColumnSizeIsValidForChange(valTableName, valColumnName, valNewColumnSize, valShowProgrammerMsgs))
			{
				if (this.CurrentDataBaseType() == eDataBaseType.DbSqlServer)
				{
					string vSql = "ALTER TABLE " + valTableName + " ALTER COLUMN " +  valColumnName + " " + InsSql().VarCharTypeForDb((int)valNewColumnSize);
					Execute(vSql);
					vResult = true;
					// The ALTER COLUMN text carries no NULL option, so nullability is re-read
					// afterwards and NOT NULL is re-applied when requested and the column now
					// allows nulls.
					if (ColumnAllowNullValues(valTableName, valColumnName) && this.IsNotNullConstraint(valConstraint))
					{
						ExecuteAddNotNullConstraint(valTableName, valColumnName, InsSql().VarCharTypeForDb((int)valNewColumnSize));
					}
				}
				else
				{
					if (valShowProgrammerMsgs)
					{
						LibMsg.PM("Falta agregar ModifyLengthOfColumnString para base de datos:" + this.CurrentDataBaseType().ToString());
					}
				}

			}
			return(vResult);
		}

		public bool ModifyLengthOfColumnString(string valTableName, string valColumnName, short valNewColumnSize, string valConstraint)
		{
			return (ModifyLengthOfColumnString(valTableName, valColumnName, valNewColumnSize, valConstraint, false));
		}

		/// <summary>
		/// Compares the column's MaxLength with the requested size: current 20, request 30 gives
		/// true; request 10 or 20 gives false, with an optional programmer message. A null result
		/// table also gives false.
		/// </summary>
		private bool ColumnSizeIsValidForChange(string valTableName, string valColumnName, int valNewRequiredSize, bool valShowProgrammerMsgs)
		{
			bool vIsValidForChange = false;
			string vSql = "SELECT * FROM " + valTableName + " WHERE 1 = 0"; //Lo apaño porque MySql de access no acepta clausula Top.
			DataTable vDataTable = this.OpenResulsetAsTable (vSql);
			if (vDataTable != null)
			{
				if (vDataTable.Columns[valColumnName].MaxLength > valNewRequiredSize)
				{
					if (valShowProgrammerMsgs)
					{
						LibMsg.Programmer("La longitud del campo " + valTableName + "." + valColumnName + " es de " + vDataTable.Columns[valColumnName].MaxLength.ToString() + " y usted está solicitando cambiarlo a: " + valNewRequiredSize.ToString() + ".\nSólo puede asignar una longitud superior para este campo.");
					}
				}
				else if (vDataTable.Columns[valColumnName].MaxLength == valNewRequiredSize)
				{
					if (valShowProgrammerMsgs)
					{
						LibMsg.Programmer("La longitud del campo " + valTableName + "." + valColumnName + " ya es de " + valNewRequiredSize.ToString() + ". No requiere reestructuración.");
					}
				}
				else
				{
					vIsValidForChange = true;
				}
			}
			return (vIsValidForChange);
		}

		private bool ColumnAllowNullValues(string valTableName, string valColumnName)
		{
			bool vAllowNullValues = false;
			string vSql = "SELECT * FROM " + valTableName + " WHERE 1 = 0"; //Lo apaño porque MySql de access no acepta clausula Top.
			DataTable vDataTable = this.OpenResulsetAsTable (vSql);
			if (vDataTable != null)
			{
				// Reads AllowDBNull from the empty result's column metadata; a null result table
				// gives false.
				vAllowNullValues = vDataTable.Columns[valColumnName].AllowDBNull;
			}
			return (vAllowNullValues);
		}

		/// <summary>
		/// Prefers the shared LibDb.Sql; when it is null a new QAdvSql is built on every call from
		/// the current type and mDateFormatInSqlServer.
		/// </summary>
		private QAdvSql InsSql()
		{
			if (LibDb.Sql == null)
			{
				return (new QAdvSql(this.CurrentDataBaseType(), this.mDateFormatInSqlServer));
			}
			return (LibDb.Sql);
		}

		/// <summary>
		/// Joins the first column's values with commas, skipping nulls and DBNull: Int32 rows 3,
		/// NULL, 5 with preparation off give "3,5". Preparation converts String, DateTime and Int32
		/// through LibDb.Sql.ToSqlValue and leaves other types as ToString text.
		/// </summary>
		public string BuildResulSetAsString (string valSql, bool valPrepareForSqlStatement)
		{
			DataTable vDataTable = this.OpenResulsetAsTable(valSql);
			string vResulSetAsString = "";
			if (vDataTable == null)
			{
				return ("");
			}
			if (vDataTable.Rows.Count > 0)
			{
				// The type is taken once from the column definition and applied to every row.
				string vColumnDataType = vDataTable.Columns[0].DataType.ToString();
				string vValue;
				foreach (DataRow vCurrentDataRow in vDataTable.Rows)
				{
					if (vCurrentDataRow[0] != null && vCurrentDataRow[0] != DBNull.Value)
					{
						if (LibString.Len(vResulSetAsString) > 0)
						{
							vResulSetAsString += ","; 
						}
						if (valPrepareForSqlStatement)
						{
							if (vColumnDataType == "System.String")
							{
								vValue = LibDb.Sql.ToSqlValue(vCurrentDataRow[0].ToString());
							}
							else if (vColumnDataType == "System.DateTime")
							{
								vValue = LibDb.Sql.ToSqlValue((DateTime)vCurrentDataRow[0]);
							}
							else if (vColumnDataType == "System.Int32")
							{
								vValue = LibDb.Sql.ToSqlValue((int)vCurrentDataRow[0]);
							}
							else 
							{
								vValue = vCurrentDataRow[0].ToString();
							}
						}
						else
						{
							vValue = vCurrentDataRow[0].ToString();
						}
						vResulSetAsString += vValue;
					}
				}
			}
			return (vResulSetAsString);
		}

		/// <summary>
		/// Returns an empty string for a null row or a null value; otherwise Int32, Decimal and
		/// DateTime use their typed ToSqlValue overloads and everything else is converted as text.
		/// </summary>
		public string SqlValueFromColumn(DataRow refDataRow, string valColumnName)
		{
			string vSqlValue = "";
			if ((refDataRow != null) && (! LibConvert.IsNull(refDataRow[valColumnName])))
			{
				string vColumnType = LibDataTable.ColumnType(refDataRow, valColumnName);
				if (vColumnType == "System.Int32")
				{
					vSqlValue = LibDb.Sql.ToSqlValue((int)refDataRow[valColumnName]);
				}
				else if (vColumnType == "System.Decimal")
				{
					vSqlValue =  LibDb.Sql.ToSqlValue((decimal)refDataRow[valColumnName]);
				}
				else if (vColumnType == "System.DateTime")
				{
					vSqlValue = LibDb.Sql.ToSqlValue((DateTime)refDataRow[valColumnName]);
				}
				else
				{
					vSqlValue = LibDb.Sql.ToSqlValue(refDataRow[valColumnName].ToString());
				}
			}
			return (vSqlValue);
		}

		/// <summary>
		/// Copies one source value into a destination column; nothing runs when the source column
		/// is missing or its value converts to an empty string, so a null source leaves the
		/// destination untouched.
		/// </summary>
		public void UpdateDestinyColumnInTableWithSourceColumnInRow (string valDestinyTableName, string valDestinyColumnName, DataRow valSourceRow, string valSourceColumnName, string valAdditionalSqlWhereClause)
		{
			valAdditionalSqlWhereClause = LibString.Trim(valAdditionalSqlWhereClause);
			if (LibDataTable.ColumnInTable(valSourceRow.Table, valSourceColumnName))
			{
				string vSqlValue = this.SqlValueFromColumn(valSourceRow, valSourceColumnName);
				if (LibString.Len(vSqlValue) > 0)
				{
					string vSql = "UPDATE " + valDestinyTableName + " SET " + valDestinyColumnName + " = " + vSqlValue;
					if (LibString.Len(valAdditionalSqlWhereClause) > 0)
					{
						// WhereOrAnd looks at the statement built so far to choose the joining
						// keyword, giving for example "UPDATE T SET C = 5" followed by the join
						// and "Id = 1".
						vSql += LibDb.Sql.WhereOrAnd(vSql) + valAdditionalSqlWhereClause;
					}
					Execute(vSql);
				}
			}
		}

		/// <summary>
		/// Only SqlClient returns a column schema; other providers show a missing-code message and
		/// return null.
		/// </summary>
		public DataTable DbColumnsSchema ( string valTableName ) 
		{
			DataTable vDataBaseFieldSchema = null;
			switch (mConnectionType) 
			{
				case eConnectionType.CnSqlClient:
					vDataBaseFieldSchema = LibConnection.DataBaseColumnsSchemaOfTable(mSQLConn, valTableName);
					break;
				default:
					LibMsg.CodeMissingFor("DbColumnsSchema para proveedor " + this.mConnectionType.ToString());
					break;
			}
			return (vDataBaseFieldSchema);
		}

		/// <summary>
		/// Collects tables whose upper-cased name starts with "IG" plus the upper-cased initials,
		/// so "ab" matches "IGABClients" and "igabx"; returns null when none match.
		/// </summary>
		public string [] ArrayOfProgramTablesNames(string valProgramInitials)
		{
			DataTable vTablesSchema;
			vTablesSchema = this.DbTableSchema();
			string[] vArrayOfTableNames = null;
			string vElementList = "";
			if (vTablesSchema != null)
			{
				string vCurrentCameName;
				foreach ( DataRow vCurrentTableRow in vTablesSchema.Rows) 
				{
					vCurrentCameName = vCurrentTableRow[ "TABLE_NAME" ].ToString();
					if (LibString.UCase(vCurrentCameName).StartsWith(LibString.UCase("IG" + valProgramInitials)))
					{
						vElementList = LibText.AddElementToList(vElementList, vCurrentCameName, ",");
					}
				}
			}
			if (LibString.Len(vElementList) > 0)
			{
				vArrayOfTableNames = vElementList.Split(','); 
			}
			return (vArrayOfTableNames);
		}

		private bool ReestructureData(LibVersionNav insVersion, LibVersionLibNav insVersionLib, ILibRestructureDb intInsReestructureDb, byte valReestType, bool valIsAccesingToOldVbaStructure, ref bool refExitApp)
		{
			bool vResult = false;
			// Shared files are unzipped before restructuring whenever InstallWorkPathsIfNotExists
			// returns false.
			if (! LibWorkPaths.InstallWorkPathsIfNotExists())
			{
				insVersion.UnzipSharedFilesOrFoldersIfNeccesary (false, false);
			}
			// When restructuring is not allowed, the user is told to contact the administrator,
			// the app is flagged to exit and false is returned.
			if (! insVersion.CanRestructureDB())
			{
				LibMsg.Alert("La base de datos requiere ser actualizada.\nPor favor diríjase a su Administrador de Base de Datos.", "Reestructuación");
				refExitApp = true;
			}
			else
			{
				LibFrmRestructureDb vFrm;
				// The old VBA structure passes a null second restructure object; otherwise a
				// LibControlVersion is supplied.
				if (valIsAccesingToOldVbaStructure)
				{
					vFrm  = new LibFrmRestructureDb(intInsReestructureDb, (ILibRestructureDb)null
						, insVersion.DataBaseCurrentVersion, insVersionLib.CurrentVersion, insVersion.SqlUpgradeVersionInfo(), insVersionLib.SqlUpgradeVersionInfo());
				}
				else
				{
					vFrm = new LibFrmRestructureDb(intInsReestructureDb, new LibControlVersion()
						, insVersion.DataBaseCurrentVersion, insVersionLib.CurrentVersion, insVersion.SqlUpgradeVersionInfo(), insVersionLib.SqlUpgradeVersionInfo());
				}
				vFrm.ShowDialog();
				// The exit decision after the modal dialog comes from the dialog itself.
				refExitApp = vFrm.HasToExitApp;
				vFrm = null;
				if (! refExitApp)
				{
					if (! valIsAccesingToOldVbaStructure)
					{
						// History is recorded only after a successful run on the new structure
						// when a database upgrade was part of it, that is when the type is not 1.
						if (valReestType != 1)
						{
							LibInstalledVersionNav vInstalledVersion = new LibInstalledVersionNav(valIsAccesingToOldVbaStructure);
							vInstalledVersion.AddThisVersionToHistory();
						}
					}
				}
				vResult = true;
			}
			return (vResult);
		}

		/// <summary>
		/// Same dispatch as Execute, but there is no blank check and no date-format prefix; LastSql
		/// still records the text.
		/// </summary>
		public int ExecuteWithoutAddSetDateFormat (string valSql, int valCommandTimeOut) 
		{
			int vResult = -1;
			LibError.LastSql = valSql;
			switch (mConnectionType) 
			{
				case eConnectionType.CnOleDb:
					vResult = LibConnection.Execute(mOleConn, valSql, valCommandTimeOut);
					break;
				case eConnectionType.CnSqlClient:
					vResult = LibConnection.Execute(mSQLConn, valSql, valCommandTimeOut);
					break;
			}
			return (vResult);
		}

		/// <summary>
		/// Borra todas las relaciones de FK que existan entre las tablas pasadas por argumento.
		/// La idea es que despues se pueda borrar la PK o reordenarla.
		/// </summary>
		public bool DeleteAllrelationShipsBetweenTables(string valPrimaryTableName, string valSecondaryTableName)
		{
			string vSql;
			DataTable vDataTableForeignKeysRelations = null;
			DataTable vDataTableOfForeignKeyRelation = null;
			string vPrimaryTableID;
			string vSecondaryTableID;
			bool vFKFound = false;
			// Both tables are resolved to IDs first; the foreign-key query takes the secondary
			// table's ID before the primary's.
			vPrimaryTableID = this.GetTableID(valPrimaryTableName);
			vSecondaryTableID = this.GetTableID(valSecondaryTableName);
			if (mConnectionType == eConnectionType.CnSqlClient)
			{
				vDataTableForeignKeysRelations = LibConnection.DtSysForeignKeysConstID(mSQLConn, vSecondaryTableID, vPrimaryTableID);
			}
			else
			{
				// Other providers get a message and the relation table stays null, so the method
				// returns false without dropping anything.
				LibMsg.CodeMissingFor("Falta programar DeleteAllrelationShipsBetweenTables para la conexion " + this.mConnectionType.ToString());
			}
			if (LibDataTable.DataTableHasRows(vDataTableForeignKeysRelations))
			{
				// True means relations were found, whatever happens to the individual DROP
				// statements.
				vFKFound = true;
				for (int vCounter = 0; vCounter < vDataTableForeignKeysRelations.Rows.Count; vCounter++)
				{
					if (mConnectionType == eConnectionType.CnSqlClient)
					{
						// Each relation ID in column 0 is resolved to its constraint name, which
						// is then dropped on the secondary table.
						vDataTableOfForeignKeyRelation = LibConnection.DtSysObjectNameForThisId(mSQLConn, vDataTableForeignKeysRelations.Rows[vCounter][0].ToString());
					}
					else
					{
						LibMsg.CodeMissingFor("Falta programar DeleteAllrelationShipsBetweenTables para la conexion " + this.mConnectionType.ToString());
					}
					if (LibDataTable.DataTableHasRows(vDataTableOfForeignKeyRelation))
					{
						for (int vSecondCounter = 0; vSecondCounter < vDataTableOfForeignKeyRelation.Rows.Count; vSecondCounter++)
						{
							vSql = "ALTER TABLE " + valSecondaryTableName + " DROP CONSTRAINT " + vDataTableOfForeignKeyRelation.Rows[vSecondCounter][0].ToString();
							Execute (vSql);
						}
					}
				}
			}
			return (vFKFound);
		}

		/// <summary>
		/// Only SqlClient resolves an ID; other providers show a message and return an empty
		/// string.
		/// </summary>
		private string GetTableID(string valTableName)
		{
			string vTableID = "";
			switch (this.mConnectionType)
			{
				case eConnectionType.CnSqlClient:
					vTableID = LibConnection.TableID(mSQLConn, valTableName);
					break;
				default:
					LibMsg.CodeMissingFor("Falta programar GetTableID para la conexion " + this.mConnectionType.ToString());
					break;
			}
			return (vTableID);
		}

		public bool DeletePrimaryKey(string valTableName)
		{
			bool vResult = false;
			// With an empty constraint name nothing is dropped, and the final check reports true.
			string vConstraintName = PrimaryKeyConstraintName(valTableName);
			if (LibString.Len(vConstraintName) > 0)
			{
				string vCurrentOtherTableName;

				DataTable vDatabaseSchema = this.DbTableSchema();
				if (LibDataTable.DataTableHasRows(vDatabaseSchema))
				{
					for (int i = 0; i < vDatabaseSchema.Rows.Count; i++)
					{
						vCurrentOtherTableName = vDatabaseSchema.Rows[i]["TABLE_NAME"].ToString();
						if (! LibString.S1IsEqualToS2(valTableName, vCurrentOtherTableName))
						{
							// Relations in which this table is the primary side are removed from
							// every other table first, clearing the way for dropping the key.
							this.DeleteAllrelationShipsBetweenTables(valTableName, vCurrentOtherTableName);
						}
					}
					// The drop runs without an existence check and only when the schema listing
					// returned rows.
					this.ExecuteDropConstraint(valTableName, vConstraintName, false);
				}
			}
			// Success is judged by querying the constraint name again, so a table that had no
			// primary key at all also reports true.
			vResult = (LibString.Len(this.PrimaryKeyConstraintName(valTableName)) == 0);//Si el nombre del constraint es vacio es porque la PK ya no existe.
			return (vResult);
		}

		/// <summary>
		/// Only SqlClient is queried; other providers show a message and return an empty string,
		/// which callers read as "no primary key".
		/// </summary>
		private string PrimaryKeyConstraintName(string valTableName)
		{
			string vPrimaryKeyConstraintName = "";
			switch (this.mConnectionType)
			{
				case eConnectionType.CnSqlClient:
					vPrimaryKeyConstraintName = LibConnection.PrimaryKeyConstraintName(mSQLConn, valTableName);
					break;
				default:
					LibMsg.CodeMissingFor("Falta programar PrimaryKeyConstraintName para la conexion " + this.mConnectionType.ToString());
					break;
			}
			return (vPrimaryKeyConstraintName);
		}

		public bool UniqueKeyContraintNameExists(string valTableName, string valConstraintName)
		{
			bool vExists = false;
			switch (this.mConnectionType)
			{
				case eConnectionType.CnSqlClient:
					vExists = LibConnection.UniqueKeyContraintNameExists(mSQLConn, valTableName, valConstraintName);
					break;
				default:
					LibMsg.CodeMissingFor("Falta programar UniqueKeyContraintNameExists para la conexion " + this.mConnectionType.ToString());
					break;
			}
			return (vExists);
		}

		public void ExecuteDropConstraint(string valTableName, string valConstraintName, bool valBeforeCallDropCheckIfConstraintNameExists)
		{
			// Blank table or constraint names skip the drop entirely.
			if ((LibString.Len(valTableName, true) > 0) && (LibString.Len(valConstraintName, true) > 0))
			{
				bool vCanDrop = true;
				if (valBeforeCallDropCheckIfConstraintNameExists)
				{
					// The optional pre-check goes through UniqueKeyContraintNameExists.
					vCanDrop = UniqueKeyContraintNameExists(valTableName, valConstraintName);
				}
				if (vCanDrop)
				{
					string vSql = "ALTER TABLE " + valTableName + "  DROP CONSTRAINT " + valConstraintName;
					Execute(vSql);
				}
			}
		}

		/// <summary>
		/// Devuelve true si la tabla tiene pk.
		/// </summary>
		public bool TableHasPrimaryKey(string valTableName)
		{
			// True exactly when PrimaryKeyConstraintName returns a non-empty name.
			bool vTableHasPrimaryKey = false;
			string vPrimaryKeyContraintName = PrimaryKeyConstraintName(valTableName);
			if (LibString.Len(vPrimaryKeyContraintName) > 0)
			{
				vTableHasPrimaryKey = true;
			}
			return (vTableHasPrimaryKey);
		}

		/// <summary>
		/// Agrega un constraint not null en la columna pasada por argumento.
		/// El ColumnType es Ej: char(3), int, etc ...
		/// </summary>
		public void AddNotNullConstraint(string valTableName, string valColumnName, string valColumnType)
		{
			// Unlike ExecuteAddNotNullConstraint, this runs for any database type without checking
			// CurrentDataBaseType.
			string vSql = "ALTER TABLE " + valTableName + " ALTER COLUMN " +  valColumnName + " " + valColumnType + "  NOT NULL";
			Execute(vSql);
		}

		/// <summary>
		/// Same first-match scan on TABLE_NAME as TableExists, over the view schema instead of the
		/// table schema.
		/// </summary>
		public bool ViewExists (string valViewName)
		{
			bool vResult = false;
			DataTable vDataBaseViewSchema = null;
			switch (mConnectionType) 
			{
				case eConnectionType.CnOleDb:
					vDataBaseViewSchema = LibConnection.DataBaseViewSchema(mOleConn);
					break;
				case eConnectionType.CnSqlClient:
					vDataBaseViewSchema = LibConnection.DataBaseViewSchema(mSQLConn);
					break;
			}
			if (vDataBaseViewSchema.Rows.Count > 0)
			{
				int vIndexTableNameColumn = vDataBaseViewSchema.Columns["TABLE_NAME"].Ordinal;
				for (int vDataBaseViewSchemaRowCounter = 0; vDataBaseViewSchemaRowCounter < vDataBaseViewSchema.Rows.Count; vDataBaseViewSchemaRowCounter++)
				{
					if (LibString.S1IsEqualToS2(vDataBaseViewSchema.Rows[vDataBaseViewSchemaRowCounter].ItemArray[vIndexTableNameColumn].ToString(), valViewName))
					{
						vResult = true;
						break;
					}
				}
			}
			return (vResult);
		}

		public DataTable DbViewSchema ()
		{
			// Returns null for a connection type that is neither listed case.
			DataTable vDataBaseTableSchema = null;
			switch (mConnectionType) 
			{
				case eConnectionType.CnOleDb:
					vDataBaseTableSchema = LibConnection.DataBaseViewSchema(mOleConn);
					break;
				case eConnectionType.CnSqlClient:
					vDataBaseTableSchema = LibConnection.DataBaseViewSchema(mSQLConn);
					break;
			}
			return (vDataBaseTableSchema);
		}

		/// <summary>
		/// Loads the whole result into a table and counts its rows, disposing the table afterwards;
		/// a result of 3 rows returns 3, and no table or no rows returns 0.
		/// </summary>
		public int RecordCountOfSql(string valSql)
		{
			int vResult = 0;
			DataTable vDataTable = this.OpenResulsetAsTable(valSql);
			if (LibDataTable.DataTableHasRows(vDataTable))
			{
				vResult = vDataTable.Rows.Count;
			}
			if (vDataTable != null)
			{
				vDataTable.Dispose();
			}
			return (vResult);
		}

		public bool ExistsValue(string valTableName, string valFieldName, string valFieldSQLValue)
		{
			bool vExists = false;
			// valFieldSQLValue is inserted as-is, so it must already be an SQL literal;
			// InsSql().Top(1) supplies the dialect's row-limit text ahead of the field name.
			string vSql = "SELECT " + InsSql().Top(1) + valFieldName + " FROM " + valTableName + " WHERE " + valFieldName + " = " + valFieldSQLValue;
			if (RecordCountOfSql(vSql) > 0)
			{
				vExists = true;
			}
			return (vExists);
		}

		public bool ExistsValueWithValidation(string valTableName, string valFieldName, string valFieldSqlValue, bool valApplyValidation)
		{
			bool vExists = false;
			// With validation off the database is not queried and false is returned.
			if (valApplyValidation)
			{
				vExists = this.ExistsValue(valTableName, valFieldName, valFieldSqlValue);
			}
			return (vExists);
		}

		public bool ExistsValueOnMultifile(string valTableName, string valFieldName, string valMultifileControllerFieldName, string valFieldSQLValue, string valMultifileControllerFieldSQLValue)
		{
			bool vExists = false;
			string vSql = "SELECT " + InsSql().Top(1) + valFieldName + " FROM " + valTableName + " WHERE " + valFieldName + " = " + valFieldSQLValue;
			// The controller condition is added only when its field name is non-empty, giving "...
			// WHERE F = v AND Ctl = c".
			if (LibString.Len(valMultifileControllerFieldName) > 0)
			{
				vSql += " AND " + valMultifileControllerFieldName + " = " + valMultifileControllerFieldSQLValue;
			}
			if (RecordCountOfSql(vSql) > 0)
			{
				vExists = true;
			}
			return (vExists);
		}

		public bool ExistsValueOnMultifileWithValidation(string valTableName, string valFieldName, string valMultifileControllerFieldName, string valFieldSQLValue, string valMultifileControllerFieldSQLValue, bool valApplyValidation)
		{
			bool vExists = false;
			// With validation off the database is not queried and false is returned.
			if (valApplyValidation)
			{
				vExists = this.ExistsValueOnMultifile(valTableName, valFieldName, valMultifileControllerFieldName, valFieldSQLValue, valMultifileControllerFieldSQLValue);
			}
			return (vExists);
		}

		/// <summary>
		/// Returns the primary key's COLUMN_NAME values as a comma list in schema row order; only
		/// SqlClient is supported, and other providers give an empty string.
		/// </summary>
		public string PrimaryKeyList(string valTableName)
		{
			string vPrimaryKeyList = "";
			DataTable vDataBaseTableSchema = null;
			switch (mConnectionType) 
			{
				case eConnectionType.CnSqlClient:
					vDataBaseTableSchema = LibConnection.PrimaryKeyTableSchema(mSQLConn, valTableName);
					break;
				default:
					LibMsg.CodeMissingFor("PrimaryKeyList para proveedor " + this.mConnectionType.ToString());
					break;
			}
			if (LibDataTable.DataTableHasRows(vDataBaseTableSchema))
			{
				for (int vCounter = 0; vCounter < vDataBaseTableSchema.Rows.Count; vCounter++)
				{
					vPrimaryKeyList = LibText.AddElementToList(vPrimaryKeyList, vDataBaseTableSchema.Rows[vCounter]["COLUMN_NAME"].ToString(), ",");
				}
			}
			return (vPrimaryKeyList);
		}

		public DataTable OpenQueryForReport(string valSql)
		{
			// A timeout of -1 is passed through unchanged.
			return OpenQueryForReport(valSql, -1);
		}

		public DataTable OpenQueryForReport(string valSql, int valCommandTimeout)
		{
			DataTable vDataTable = null;
			// The date-format prefix is applied; only SqlClient runs the query, and other
			// providers return null after a message.
			valSql = AddSetDateFormatToSqlAndSetLastSql(valSql);
			switch (mConnectionType) 
			{
				case eConnectionType.CnSqlClient:
					vDataTable = LibConnection.OpenDataTableForReport(mSQLConn, valSql, valCommandTimeout);
					break;
				default:
					LibMsg.CodeMissingFor("OpenQueryForReport para proveedor " + this.mConnectionType.ToString());
					break;
			}
			return (vDataTable);
		}

		public bool ExistsAnyWithClause(string valFieldName, string valSQLFromClause, string valSQLWhereClause)
		{
			bool valExists = false;
			valSQLFromClause = LibString.Trim(valSQLFromClause);
			// Text without "FROM " gets " FROM " prepended, so "Clients" becomes " FROM Clients".
			if (LibString.InStr(valSQLFromClause, "FROM ", false) < 0 )
			{
				valSQLFromClause = " FROM " + valSQLFromClause;
			}
			// The row limit comes from LibDb.Sql.Top(1), and LibDb.Sql.WhereSql builds the tail
			// from the given where text.
			string vSql = "SELECT " + LibDb.Sql.Top(1) + valFieldName + " " + valSQLFromClause + LibDb.Sql.WhereSql(valSQLWhereClause);	
			if (RecordCountOfSql(vSql) > 0)
			{
				valExists = true;
			}
			return (valExists);
		}

		/// <summary>
		/// Cambia las columnas que son money por decimal(25, 4) en todas las tablas del programa pasado por parámetro.
		/// </summary>
		public void ChangeColumnsDataTypeFromMoneyToDecimalInAllTables(string valProgramInitials)
		{
			// Collects one ALTER COLUMN per money column across the program's tables into a
			// ";"-joined batch and runs it with a single Execute; nothing runs when there are no
			// matches.
			string[] vTableNames;
			string[] vArrayOfMoneyFields;
			string vSql = "";
			vTableNames = ArrayOfProgramTablesNames(valProgramInitials);
			if (vTableNames != null )
			{
				for ( int vTablesCounter = 0; vTablesCounter < vTableNames.Length; vTablesCounter++) 
				{
					vArrayOfMoneyFields = this.ArrayOfMoneyFieldsOfTable(vTableNames[vTablesCounter]);
					if (vArrayOfMoneyFields != null)
					{
						for (int vFieldCounter = 0; vFieldCounter < vArrayOfMoneyFields.Length; vFieldCounter++)
						{
							vSql = LibText.AddElementToList(vSql, " ALTER TABLE " + vTableNames[vTablesCounter] + " ALTER COLUMN " + vArrayOfMoneyFields[vFieldCounter] + LibDb.Sql.DecimalTypeForDb(25, 4), ";");
						}
					}
				}
			}
			if (LibString.Len(vSql) > 0)
			{
				Execute(vSql);
			}
		}

		/// <summary>
		/// Returns the names of columns whose DATA_TYPE equals "money" by S1IsEqualToS2, or null
		/// when none match or no schema was returned.
		/// </summary>
		private string[] ArrayOfMoneyFieldsOfTable(string valTableName)
		{
			DataTable vFieldsSchema;
			vFieldsSchema = this.DbColumnsSchema(valTableName);
			string[] vArrayOfFields = null;
			string vElementList = "";
			if (vFieldsSchema != null)
			{
				for ( int vCounter = 0; vCounter < vFieldsSchema.Rows.Count; vCounter++) 
				{
					if (LibString.S1IsEqualToS2(vFieldsSchema.Rows[vCounter]["DATA_TYPE"].ToString(),"money"))
					{
						vElementList = LibText.AddElementToList(vElementList, vFieldsSchema.Rows[vCounter]["COLUMN_NAME"].ToString(), ",");
					}
				}
			}
			if (LibString.Len(vElementList) > 0)
			{
				vArrayOfFields = vElementList.Split(','); 
			}
			return (vArrayOfFields);
		}


		/// <summary>
		/// Switches the catalog on the held connection; ADO.NET requires the connection to be open
		/// for ChangeDatabase.
		/// </summary>
		internal void ChangeDatabase(string valNewDbName)
		{
			switch (mConnectionType)
			{
				case eConnectionType.CnOleDb:
					mOleConn.ChangeDatabase(valNewDbName);
					break;
				case eConnectionType.CnSqlClient:
					mSQLConn.ChangeDatabase(valNewDbName);
					break;
			}
		}

		public bool StoredProcedureExists(string valStoredProcedureName)
		{
			bool vRet = false;
			DataTable vDT = null;
			switch(mConnectionType)
			{
				case eConnectionType.CnSqlClient:
					// Single quotes are doubled so the name stays inside the SQL literal, and a
					// null name becomes an empty string.
					string vSafeName = (valStoredProcedureName == null) ? "" : valStoredProcedureName.Replace("'", "''");
					vDT = this.OpenResulsetAsTable("SELECT name FROM sysobjects WHERE type = 'P' AND name = '" + vSafeName + "'");
					break;
				default:
					break;
			}
			// Any non-SqlClient connection leaves the table null, which gives false.
			vRet = LibDataTable.DataTableHasRows(vDT);
			return (vRet);
		}

		public DateTime MinValueForDateType()
		{
			// A fixed constant that is the same for every connection type.
			return (new DateTime(1900,1,1));
		}

		public DateTime MaxValueForDateType()
		{
			return (new DateTime(2079,6,6));//Es el maximo valor de la base de datos
		}

		public bool WriteToXml(string valPath, string valFileNameWithoutExtension, string valSql)
		{
			bool vResult = false;
			// The DataSet takes the file name as its name, and the file is written with an ".rst"
			// extension and its schema included.
			DataSet vResultOfQuery = this.GetData(valFileNameWithoutExtension, valSql);
			vResult = LibDataSet.WriteXmlToFile(vResultOfQuery, valPath, valFileNameWithoutExtension + ".rst", XmlWriteMode.WriteSchema);
			return (vResult);
		}

		/// <summary>
		/// The adapter carries only the select, and OpenDataSet opens and closes the connection
		/// around the fill; the initial new DataSet is replaced by OpenDataSet's result.
		/// </summary>
		private DataSet GetData(string valDsName, string valSql)
		{
			IDbDataAdapter vDataAdapter = null;
			DataSet vDataSet = null;
			vDataSet = new DataSet();
			vDataAdapter = this.InitDataAdapterOnlyWithSelectCommand (valSql);
			vDataSet = this.OpenDataSet (valDsName, vDataAdapter, false, true);
			return (vDataSet);
		}

		public bool FunctionExists(string valName)
		{
			bool vResult = false;
			DataTable vDbSchema = null;
			switch(mConnectionType)
			{
				case eConnectionType.CnOleDb:
					vDbSchema = LibConnection.DataBaseFunctionSchema(mOleConn);
					break;
				case eConnectionType.CnSqlClient:
					vDbSchema = LibConnection.DataBaseFunctionSchema(mSQLConn);
					break;
			}

			if (vDbSchema.Rows.Count > 0)
			{
				int vFunctionsNameColumn = vDbSchema.Columns["PROCEDURE_NAME"].Ordinal;
				for (int vCant = 0;vCant < vDbSchema.Rows.Count ;vCant++ )
				{
					// Only the part before the first ';' is compared, so a schema entry such as
					// "fnTotal;1" matches "fnTotal".
					string vFunction = vDbSchema.Rows[vCant].ItemArray[vFunctionsNameColumn].ToString().Split(';')[0];
					if (LibString.S1IsEqualToS2(vFunction, valName))
					{
						vResult = true;
						break;
					}
				}
			}
			return (vResult);
		}

		public DataTable DbSpsSchema ()
		{
			DataTable vFncSchema;
			DataTable vSpSchema;
			vFncSchema = null;
			vSpSchema = null;
			switch(mConnectionType)
			{
				case eConnectionType.CnOleDb:
					vFncSchema = LibConnection.DataBaseFunctionSchema(mOleConn);
					vSpSchema = LibConnection.DataBaseProcedureSchema(mOleConn);
					break;
				case eConnectionType.CnSqlClient:
					vFncSchema = LibConnection.DataBaseFunctionSchema(mSQLConn);
					vSpSchema = LibConnection.DataBaseProcedureSchema(mSQLConn);
					break;
			}
			// Function rows are merged into the procedure schema; when the procedure schema is
			// null, the function schema, possibly null as well, is returned instead.
			if (vSpSchema != null && vFncSchema != null)
			{
				vSpSchema.Merge(vFncSchema);
			}
			else if (vSpSchema == null)
			{
				vSpSchema = vFncSchema;
			}
			return (vSpSchema);
		}

		public bool AlterColumnDecimal (string valTableName, string valColumnName, short valLengthOfIntPart, short valDecimalPlaces, string valConstraint, decimal valDefaultValue)
		{
			// Converts the default to an SQL literal and redefines an existing column as a
			// decimal.
			string vSqlValue = InsSql().ToSqlValue(valDefaultValue);
			return (AlterColumnIfExist (valTableName, valColumnName, InsSql().DecimalTypeForDb(valLengthOfIntPart, valDecimalPlaces), valConstraint, vSqlValue));
		}

		public bool AlterColumnDecimal (string valTableName, string valColumnName, short valLengthOfIntPart, short valDecimalPlaces)
		{
			// Uses no constraint and a default of 0.
			return AlterColumnDecimal (valTableName, valColumnName, valLengthOfIntPart, valDecimalPlaces, "", 0);
		}

		/// <summary>
		/// The existence checks go through the shared LibDb.Db rather than this instance; a missing
		/// table or column shows a message and returns false.
		/// </summary>
		bool AlterColumnIfExist (string valTableName, string valColumnName, string valColumnType, string valConstraint, string valDefaultValueInSQLFormat)
		{
			bool vResult = false;
			if (! LibDb.Db.TableExists(valTableName))
			{
				LibMsg.PM("La tabla " + valTableName + " no existe.");
			}
			else if (! LibDb.Db.ColumnExists(valTableName, valColumnName))
			{
				LibMsg.PM("La columna " + valColumnName + " no existe en la tabla " + valTableName);
			}
			else
			{
				if (this.IsNotNullConstraint(valConstraint))
				{
					this.ExecuteAlterColumn (valTableName, valColumnName, valColumnType, "");
				}
				else
				{
					string vColumnConstraint = this.BuildConstraintForAddColumn(valTableName, valConstraint);
					this.ExecuteAlterColumn (valTableName, valColumnName, valColumnType, vColumnConstraint);
				}
				// Si tenemos un valor Default, lo aplicamos
				if (this.IsNotNullConstraint(valConstraint))
				{
					if (LibString.Len(valDefaultValueInSQLFormat) > 0)
					{
						// Only rows where the column is null receive the default, unlike
						// AddColumnIfNotExist, which updates every row; the backfill runs only
						// when NOT NULL is requested.
						string vSql = "UPDATE " + valTableName + " SET " + valColumnName + " = " + valDefaultValueInSQLFormat + " WHERE " + LibDb.Sql.IsNull(valColumnName);
						this.Execute (vSql, 120);
					}

					this.ExecuteAddNotNullConstraint(valTableName, valColumnName, valColumnType);
				}
				vResult = true;
			}
			return (vResult);
		}

		void ExecuteAlterColumn(string valTableName, string valColumnName, string valColumnType, string valColumnConstraint)
		{
			// Type and constraint are joined with no space, relying on
			// BuildConstraintForAddColumn's leading space; the statement skips the date-format
			// prefix and uses a 120-second timeout.
			string vSql = "ALTER TABLE " + valTableName + " ALTER COLUMN " +  valColumnName + " " + valColumnType  + valColumnConstraint;
			this.ExecuteWithoutAddSetDateFormat(vSql, 120);
		}
		#endregion
	}
}
