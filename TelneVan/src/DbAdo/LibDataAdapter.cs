/*
 * Creates and drives ADO.NET data adapters for OleDb, Odbc and SQL Server connections. Each Init
 * overload opens a closed connection and builds an adapter for the SELECT text. It may also fill
 * in the insert, delete and update commands. It then closes the connection if it is open,
 * including one the caller had opened. Fill loads key information along with the rows, and Update
 * sends changes back through the adapter's commands and returns the count of affected rows. For
 * SQL Server, a schema-only read of the SELECT can decide beforehand whether generated commands
 * are possible.
 */
namespace TelneVan.DbAdo {
	using System;
	using System.Data;
	using System.Data.OleDb;
	using System.Data.SqlClient;
	using System.Data.Odbc;

	public class LibDataAdapter {
		public LibDataAdapter() { }

		//OleDb
		public OleDbDataAdapter Init(OleDbConnection valConnection,  string valSQL) {
			// If the SELECT does not allow generated commands, such as a join of two tables or no
			// key column, the Get calls throw. The finally block still closes the connection, and
			// the exception reaches the caller.
			if (valConnection.State != ConnectionState.Open) {
				valConnection.Open();
			}
			OleDbDataAdapter tmpDataAdapter = new OleDbDataAdapter(valSQL, valConnection);
			try {
				OleDbCommandBuilder tmpCommandBuilder = new OleDbCommandBuilder(tmpDataAdapter);
				tmpDataAdapter.InsertCommand = tmpCommandBuilder.GetInsertCommand();
				tmpDataAdapter.DeleteCommand = tmpCommandBuilder.GetDeleteCommand();
				tmpDataAdapter.UpdateCommand = tmpCommandBuilder.GetUpdateCommand();
			} finally {
				if (LibConnection.IsOpened(valConnection)) { 
					LibConnection.Close(ref valConnection);
				}
			}
			return tmpDataAdapter;
		}
		
		//Odbc
		public OdbcDataAdapter Init(OdbcConnection valConnection,  string valSQL) {
			// Same steps as the OleDb overload, using the Odbc command builder.
			if (valConnection.State != ConnectionState.Open) {
				valConnection.Open();
			}
			OdbcDataAdapter tmpDataAdapter = new OdbcDataAdapter(valSQL, valConnection);
			try {
				OdbcCommandBuilder tmpCommandBuilder = new OdbcCommandBuilder(tmpDataAdapter);
				tmpDataAdapter.InsertCommand = tmpCommandBuilder.GetInsertCommand();
				tmpDataAdapter.DeleteCommand = tmpCommandBuilder.GetDeleteCommand();
				tmpDataAdapter.UpdateCommand = tmpCommandBuilder.GetUpdateCommand();
			} finally {
				if (LibConnection.IsOpened(valConnection)) { 
					LibConnection.Close(ref valConnection);
				}
			}
			return tmpDataAdapter;
		}
		
		//SQL
		public SqlDataAdapter Init(SqlConnection valConnection,  string valSQL,  bool valCheckIfCanUseSqlDynamicGeneratedCommands) {
			// The connection must be open because the schema check runs a reader on the select
			// command.
			if (valConnection.State != ConnectionState.Open) {
				valConnection.Open();
			}
			SqlDataAdapter tmpDataAdapter = new SqlDataAdapter(valSQL, valConnection);
			bool useDynamicSqlGeneratedCommands = true;
			// With the check on, a SELECT that fails the schema test gets no generated commands.
			// With the check off, the builder is tried anyway and any failure is hidden, so the
			// adapter can come back without insert, delete or update commands.
			if (valCheckIfCanUseSqlDynamicGeneratedCommands) {
				useDynamicSqlGeneratedCommands = DynamicSqlGenerationIsSupportedAgainstSelectCommand(tmpDataAdapter.SelectCommand);
			}
			if (useDynamicSqlGeneratedCommands) {
				AddAutomaticCommandBuilders(tmpDataAdapter);
			}
			if (LibConnection.IsOpened(valConnection)) { 
				LibConnection.Close(ref valConnection);
			}
			return tmpDataAdapter;
		}

		/// <summary>
		/// Exceptions from the builder are discarded. Commands assigned before the failure stay
		/// set, and the rest stay null.
		/// </summary>
		private static void AddAutomaticCommandBuilders(SqlDataAdapter refDa) {
			try {
				SqlCommandBuilder tmpCommandBuilder = new SqlCommandBuilder(refDa);
				refDa.InsertCommand = tmpCommandBuilder.GetInsertCommand();
				refDa.DeleteCommand = tmpCommandBuilder.GetDeleteCommand();
				refDa.UpdateCommand = tmpCommandBuilder.GetUpdateCommand();
			} catch {
			}
		}

		/// <summary>
		/// Passing -1 keeps the default SqlCommand timeout.
		/// </summary>
		public SqlDataAdapter InitWithoutDynamicGeneratedSqlCommands(SqlConnection valConnection, string valSQL) {
			return InitWithoutDynamicGeneratedSqlCommands(valConnection, valSQL, -1);
		}

		public SqlDataAdapter InitWithoutDynamicGeneratedSqlCommands(SqlConnection valConnection, string valSQL, int valCommandTimeOut) {
			SqlDataAdapter tmpDataAdapter = null;
			if (valConnection.State != ConnectionState.Open) {
				valConnection.Open();
			}
			// Only a timeout above 30 seconds, the SqlCommand default, gets an explicit command.
			// For example, 120 yields CommandTimeout 120, while 30 or -1 use the plain
			// constructor.
			if (valCommandTimeOut > 30) {
				SqlCommand sqlCommand = new SqlCommand();
				sqlCommand.Connection = valConnection;
				sqlCommand.CommandTimeout = valCommandTimeOut;
				sqlCommand.CommandText = valSQL;
				tmpDataAdapter = new SqlDataAdapter(sqlCommand);
			} else {
				tmpDataAdapter = new SqlDataAdapter(valSQL, valConnection);
			}
			if (LibConnection.IsOpened(valConnection)) { 
				LibConnection.Close(ref valConnection);
			}
			return tmpDataAdapter;
		}
		
		//SQL
		public SqlDataAdapter Init(SqlConnection valConnection,  string valSQL) {
			// This form skips the schema check, so generated commands are always attempted.
			return Init(valConnection, valSQL, false);
		}

		public SqlDataAdapter Init(SqlConnection valConnection, string valSQL, SqlCommand valInsertCommand,  SqlCommand valDeleteCommand, SqlCommand valUpdateCommand) {
			if (valConnection.State != ConnectionState.Open) {
				valConnection.Open();
			}
			SqlDataAdapter tmpDataAdapter = new SqlDataAdapter(valSQL, valConnection);
			// A null argument leaves the matching adapter command unset, and Update then fails for
			// rows that need it.
			if (valInsertCommand != null) { 
				tmpDataAdapter.InsertCommand = valInsertCommand;
			}
			if (valDeleteCommand != null) {
				tmpDataAdapter.DeleteCommand = valDeleteCommand;
			}
			if (valUpdateCommand != null) {
				tmpDataAdapter.UpdateCommand = valUpdateCommand;
			}
			if (LibConnection.IsOpened(valConnection)) { 
				LibConnection.Close(ref valConnection);
			}
			return tmpDataAdapter;
		}

		//OleDb
		public int Fill(OleDbDataAdapter valDataAdapter, ref DataSet refDataSet) {
			// AddWithKey makes Fill copy primary keys and column constraints from the source into
			// the table. Init left the connection closed; Fill opens it and closes it again
			// itself.
			valDataAdapter.MissingSchemaAction = MissingSchemaAction.AddWithKey;
			int rowsAffected =  valDataAdapter.Fill(refDataSet);
			return rowsAffected;
		}
		
		//OleDb
		public int Fill(OleDbDataAdapter valDataAdapter, ref DataTable refDataTable) {
			valDataAdapter.MissingSchemaAction = MissingSchemaAction.AddWithKey;
			int rowsAffected =  valDataAdapter.Fill(refDataTable);
			return rowsAffected;
		}

		//SQL
		public int Fill(SqlDataAdapter valDataAdapter, ref DataSet refDataSet) {
			valDataAdapter.MissingSchemaAction = MissingSchemaAction.AddWithKey;
			int rowsAffected =  valDataAdapter.Fill(refDataSet);
			return rowsAffected;
		}
		
		//SQL
		public int Fill(SqlDataAdapter valDataAdapter, ref DataTable refDataTable) {
			valDataAdapter.MissingSchemaAction = MissingSchemaAction.AddWithKey;
			int rowsAffected =  valDataAdapter.Fill(refDataTable);
			return rowsAffected;
		}
		
		//OleDb
		public int Update(OleDbDataAdapter valDataAdapter, DataSet valDataSet) {
			// Returns the number of rows changed by the adapter's insert, update and delete
			// commands.
			int rowsAffected =  valDataAdapter.Update(valDataSet);
			return rowsAffected;
		}

		//OleDb
		public int Update(OleDbDataAdapter valDataAdapter, DataTable valDataTable) {
			int rowsAffected =  valDataAdapter.Update(valDataTable);
			return rowsAffected;
		}
		
		//OleDb
		public int Update(OleDbDataAdapter valDataAdapter, DataSet valDataSet,  string valTableName) {
			int rowsAffected =  valDataAdapter.Update(valDataSet, valTableName);
			return rowsAffected;
		}

		//OleDb
		public int Update(OleDbDataAdapter valDataAdapter, DataRow[] valDataRowCollection) {
			int rowsAffected =  valDataAdapter.Update(valDataRowCollection);
			return rowsAffected;
		}

		//SQL
		public int Update(SqlDataAdapter valDataAdapter, DataSet valDataSet) {
			int rowsAffected =  valDataAdapter.Update(valDataSet);
			return rowsAffected;
		}

		//SQL
		public int Update(SqlDataAdapter valDataAdapter, DataTable valDataTable) {
			// Unlike the other Update overloads, this one shows an exception through LibError.Show
			// and returns -1 instead of throwing.
			int rowsAffected = -1;
			try {
				rowsAffected =  valDataAdapter.Update(valDataTable);
			} catch (Exception bugTracking) {
				TelneVan.Base.LibError.Show(bugTracking);
			}
			return rowsAffected;
		}
		
		//SQL
		public int Update(SqlDataAdapter valDataAdapter, DataSet valDataSet,  string valTableName) {
			int rowsAffected =  valDataAdapter.Update(valDataSet, valTableName);
			return rowsAffected;
		}

		//SQL
		public int Update(SqlDataAdapter valDataAdapter, DataRow[] valDataRowCollection) {
			int rowsAffected =  valDataAdapter.Update(valDataRowCollection);
			return rowsAffected;
		}
		
		/// <summary>
		/// True only when the schema could be read, at least one key column was seen, and all
		/// non-expression columns come from one base table.
		/// </summary>
		static private bool DynamicSqlGenerationIsSupportedAgainstSelectCommand(SqlCommand valSelectCommand) {
			//Dynamic SQL generation for UPDATE and DELETE is supported if the data adapter's SelectCommand property references a SQL table and all primary key columns are included in the SELECT statement. 
			//Dynamic SQL generation for the INSERT command is supported if the SelectCommand property references a SQL table. 
			bool bRetValue = false;
			bool bHasPrimaryKey;
			bool bHasMultipleBaseTable;

			if (CheckSchemaTable(valSelectCommand, out bHasPrimaryKey, out bHasMultipleBaseTable)) {
				bRetValue = bHasPrimaryKey && !bHasMultipleBaseTable;
			}
			return bRetValue;
		}

		static private bool CheckSchemaTable(SqlCommand valSelectCommand, out bool outHasPrimaryKey, out bool outHasMultipleBaseTable) {
			DataTable selectSchema;
			SqlDataReader dbDataReader;
			string firstBaseTableName;
			string baseTableName;
			bool bRetValue = false;
			outHasPrimaryKey = false;
			outHasMultipleBaseTable = false;
			try {
				if (valSelectCommand != null) {
					// SchemaOnly returns column metadata without any rows. The reader is closed at
					// once so the connection is free again.
					dbDataReader = valSelectCommand.ExecuteReader(CommandBehavior.SchemaOnly);
					selectSchema = dbDataReader.GetSchemaTable();
					dbDataReader.Close();
					firstBaseTableName = "";
					foreach (DataRow dataRow in selectSchema.Rows) {
						baseTableName = "";
						if (dataRow["BaseTableName"] != null) {
							baseTableName = dataRow["BaseTableName"].ToString();
						}
						if (firstBaseTableName.Length == 0) {
							firstBaseTableName = baseTableName;
						}
						// Expression columns with a differing base table are skipped. For example,
						// Id from Clientes, a computed Total, then Nombre from Ventas: Total is
						// skipped, Nombre marks a second table, and the loop stops.
						if ((firstBaseTableName != baseTableName) && !dataRow.IsNull("IsExpression") && ((bool)dataRow["IsExpression"]==false)) {
							outHasMultipleBaseTable = true;
							break;
						}
						if (!dataRow.IsNull("IsKey") && (bool)dataRow["IsKey"]) {
							outHasPrimaryKey = true;
						}
					}
					// Reaching here means the schema was read. A null command leaves all three
					// results false, and an exception does too after LibMsg.PM shows its message.
					bRetValue = true;
				}
			} catch (Exception bugTracking) {
				TelneVan.Base.LibMsg.PM(bugTracking.Message);
			}
			return bRetValue;
		}
	}
}
