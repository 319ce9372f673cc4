/*
 * Builds ADO.NET connection strings for Jet (Access) or SQL Server databases and wraps connection,
 * command, reader, data set and schema operations for the SqlClient, OleDb and Odbc providers.
 * Callers first build a string with one of the ConnectionString overloads. They can pick a
 * provider from it with ConnectionType and check it with Init or TestConnection. They then pass
 * connections into the query and schema helpers. Most helpers that take a connection open it when
 * needed and close it again before returning, so a caller-owned connection normally ends closed
 * after each call. Schema lookups for SQL Server read sysobjects, INFORMATION_SCHEMA views or
 * system procedures, while the OleDb versions use GetOleDbSchemaTable.
 */
using System;
using System.Data.SqlClient;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Data;
using System.Data.Common;
using TelneVan.Base;

namespace TelneVan.DbAdo  {
   /// <summary>
   /// Stateless static helpers; every member is static and no fields are shared between calls.
   /// </summary>
   public class LibConnection {
      /// <summary>
      /// Provider name written into Access connection strings; ConnectionType also searches for it
      /// to recognise OLE DB strings, so both must stay identical.
      /// </summary>
      private static string JetProvider() {
          return "Microsoft.Jet.OLEDB.4.0";
      }

      private static string SqlOleDbProvider() {
          return "SQLOLEDB";
      }

      private static string ConnectionStringForAccesDb(string valDataSource, string valDataBasePassword) {
         string resConnectionString = "";
         resConnectionString = "Provider=" + JetProvider() + ";" +
                      "Data Source=" + valDataSource;
         if(valDataBasePassword != "") {
            resConnectionString = resConnectionString + ";Jet OLEDB:Database Password=" + valDataBasePassword;
         }
         return resConnectionString;
      }

      /// <summary>
      /// Appends one key/value pair using DbConnectionStringBuilder.AppendKeyValuePair, which
      /// inserts the ";" separator when the builder already has text and quotes or escapes the
      /// value. With ODBC rules a value such as a;b becomes {a;b}, so passwords with separators
      /// cannot split the string. A null value is written as an empty value.
      /// </summary>
      private static string AppendConnectionValue(string valConnectionString, string valKey, string valValue, bool valUseOdbcRules) {
         System.Text.StringBuilder sb = new System.Text.StringBuilder(valConnectionString);
         DbConnectionStringBuilder.AppendKeyValuePair(sb, valKey, valValue ?? "", valUseOdbcRules);
         return sb.ToString();
      }

      /// <summary>
      /// A non-empty DSN takes precedence and produces an ODBC-style string; otherwise a
      /// SqlClient-style string is built from server and catalog. Example without DSN and without
      /// integrated security: server srv, catalog db, user u, password p gives "Data
      /// Source=srv;Initial Catalog=db;User ID=u;Password=p;Connection TimeOut=45".
      /// </summary>
      private static string ConnectionStringForSqlServerDb(string valDataSource, string valSQLServerDSN, string valInitialCatalog, bool valUseIntegratedSecurity, string valUserID, string valUserPwd) {
         string resConnectionString = "";
         if(valSQLServerDSN != ""){
            resConnectionString = "DSN=" + valSQLServerDSN;
            // With integrated security the DSN string carries no credentials at all, leaving
            // authentication to the DSN configuration.
            if(!valUseIntegratedSecurity){
               resConnectionString = AppendConnectionValue(resConnectionString, "UID", valUserID, true);
               resConnectionString = AppendConnectionValue(resConnectionString, "PWD", valUserPwd, true);
            }
         } else {
            resConnectionString = "Data Source=" + valDataSource + ";Initial Catalog=" + valInitialCatalog;
            if (!valUseIntegratedSecurity) {
               resConnectionString = AppendConnectionValue(resConnectionString, "User ID", valUserID, false);
               resConnectionString = AppendConnectionValue(resConnectionString, "Password", valUserPwd, false);
            }
            else {
               resConnectionString = resConnectionString + ";Integrated Security=SSPI";
            }
            // The 45-second connect timeout is only applied to the non-DSN form.
            resConnectionString = resConnectionString + ";Connection TimeOut=45";
         }
         return resConnectionString;
      }

      /// <summary>
      /// Chooses the Access builder only when the provider equals the Jet name; any other value,
      /// including the empty string the SQL Server overload passes, selects the SQL Server builder.
      /// A final ";" is always appended.
      /// </summary>
      private static string BuildConnectionString(string valProvider, string valDataSource, string valSQLServerDSN,
                                                  string valInitialCatalog, bool valUseIntegratedSecurity,
                                                  string valUserID, string valUserPwd, string valDataBasePassword) {
         string resConnectionString = "";
         if(valProvider == JetProvider()) {
            resConnectionString = ConnectionStringForAccesDb(valDataSource, valDataBasePassword);
         } else {
            resConnectionString = ConnectionStringForSqlServerDb(valDataSource, valSQLServerDSN, valInitialCatalog, valUseIntegratedSecurity, valUserID, valUserPwd);
         }
         resConnectionString = resConnectionString + ";";
         return resConnectionString;
      }

      /// <summary>
      /// Access overload: the path becomes the Data Source, and the database password is added only
      /// when non-empty.
      /// </summary>
      public static string ConnectionString(string valDataBasePathAndName, string valDataBasePassword) {
         string cs = BuildConnectionString(JetProvider(), valDataBasePathAndName, "", "", false, "", "", valDataBasePassword);
         return cs;
      }

      /// <summary>
      /// SQL Server overload: a non-empty DSN makes server and database name irrelevant, because
      /// the DSN branch ignores them.
      /// </summary>
      public static string ConnectionString(string valServerName, string valDataBaseName, string valDSN, bool valUseIntegratedSecurity, string valUserID, string valUserPwd) {
         string cs = BuildConnectionString("", valServerName, valDSN, valDataBaseName, valUseIntegratedSecurity, valUserID, valUserPwd,"");
         return cs;
      }

      /// <summary>
      /// Classifies by content: any string in which LibString.InStr finds the Jet provider name at
      /// a non-negative position is OLE DB; everything else, including DSN strings, is reported as
      /// CnSqlClient.
      /// </summary>
      public static eConnectionType ConnectionType(string valConnectionString) {
         eConnectionType conAux;
         if(LibString.InStr(valConnectionString, JetProvider()) >= 0) {
            conAux = eConnectionType.CnOleDb;
         } else {
            conAux = eConnectionType.CnSqlClient;
         }
         return conAux;
      }
      
      /// <summary>
      /// Creates the connection in the ref argument and test-opens it. Any exception is swallowed
      /// and yields false, with no message. The finally block closes it either way, so the caller
      /// receives a constructed but closed connection.
      /// </summary>
      public static bool Init(ref SqlConnection refConnection, string valConnectionString) {
         bool resInit = false;
         refConnection = new SqlConnection(valConnectionString);
         try {
            refConnection.Open();
            resInit = true;
         } catch {
         } finally{
            refConnection.Close();
         }
         return resInit;
      }
      
      /// <summary>
      /// Same test-open pattern as the SqlConnection overload, but a failure is reported through
      /// LibMsg.Error together with the exception text.
      /// </summary>
      public static bool Init(ref OdbcConnection refConnection, string valConnectionString) {
         bool resInit = false;
         refConnection = new OdbcConnection(valConnectionString);
         try {
            refConnection.Open();
            resInit = true;
         } catch (Exception Ex) {
            LibMsg.Error("Falló la conexión con el origen de datos" + Ex.Message, "ODBC Provider");
         } finally{
            refConnection.Close();
         }
         return resInit;
      }
      
      public static bool Init(ref OleDbConnection refConnection, string valConnectionString) {
         bool resInit = false;
         refConnection = new OleDbConnection(valConnectionString);
         try {
            refConnection.Open();
            resInit = true;
         } catch (Exception Ex) {
            LibMsg.Error("Falló la conexión con el origen de datos" + Ex.Message, "OLEDB Provider");
         } finally{
            refConnection.Close();
         }
         return resInit;
      }

      /// <summary>
      /// Creates an OleDb or SqlClient connection according to the type, then test-opens and closes
      /// it like the typed overloads. For any other enum value the ref argument is left as passed
      /// in before the open is attempted.
      /// </summary>
      public static bool Init(ref IDbConnection refConnection, eConnectionType valConnectionType, string valConnectionString) {
         bool resInit = false;
         switch(valConnectionType){
            case eConnectionType.CnOleDb:
               refConnection = new OleDbConnection(valConnectionString);
               break;
            case eConnectionType.CnSqlClient:
               refConnection = new SqlConnection(valConnectionString);
               break;
         }
         try {
            refConnection.Open();
            resInit = true;
         } catch (Exception Ex) {
            LibMsg.Error("Falló la conexión con el origen de datos" + Ex.Message, "Proveedor");
         } finally{
            refConnection.Close();
         }
         return resInit;
      }

      /// <summary>
      /// Returns true for any non-null connection and opens it only when it is Closed; other
      /// states, such as Open or Connecting, are left untouched. Exceptions from Open propagate to
      /// the caller.
      /// </summary>
      public static bool Open(ref SqlConnection refConnection) {
         bool resOpen = false;
         if(refConnection != null) {
            resOpen = true;
            if(refConnection.State == ConnectionState.Closed) {
               refConnection.Open();
               resOpen = true;
            }
         }
         return resOpen;
      }

      public static bool Open(ref OleDbConnection refConnection) {
         bool resOpen = false;
         if(refConnection != null) {
            resOpen = true;
            if(refConnection.State == ConnectionState.Closed) {
               refConnection.Open();
               resOpen = true;
            }
         }
         return resOpen;
      }

      public static bool Open(ref OdbcConnection refConnection) {
         bool resOpen = false;
         if(refConnection != null) {
            resOpen = true;
            if(refConnection.State == ConnectionState.Closed) {
               refConnection.Open();
               resOpen = true;
            }
         }
         return resOpen;
      }

      /// <summary>
      /// Returns true when the connection ends closed: an Open connection is closed, an already
      /// Closed one is left alone. Any other state returns false without action.
      /// </summary>
      public static bool Close(ref SqlConnection refConnection) {
         bool resClose = false;
         if(refConnection.State == ConnectionState.Open) {
            refConnection.Close();
            resClose = true;
         } else if(refConnection.State == ConnectionState.Closed) {
            resClose = true;
         }
         return resClose;
      }

      public static bool Close(ref OleDbConnection refConnection) {
         bool resClose = false;
         if(refConnection.State == ConnectionState.Open) {
            refConnection.Close();
            resClose = true;
         } else if(refConnection.State == ConnectionState.Closed) {
            resClose = true;
         }
         return resClose;
      }

      public static bool Close(ref OdbcConnection refConnection) {
         bool resClose = false;
         if(refConnection.State == ConnectionState.Open) {
            refConnection.Close();
            resClose = true;
         } else if(refConnection.State == ConnectionState.Closed) {
            resClose = true;
         }
         return resClose;
      }

      /// <summary>
      /// Uses a bitwise test because ConnectionState is a flags enum; states such as Executing or
      /// Fetching combined with Open still trigger Close, unlike the equality checks in the typed
      /// overloads.
      /// </summary>
      public static bool Close(ref IDbConnection refConnection) {
         bool resClose = false;
         if((refConnection.State & ConnectionState.Open) != 0) {
            refConnection.Close();
            resClose = true;
         } else if(refConnection.State == ConnectionState.Closed) {
            resClose = true;
         }
         return resClose;
      }
      
      /// <summary>
      /// Any type other than CnOleDb, including an unexpected value, yields a SqlCommand.
      /// </summary>
      public static IDbCommand InitCommand(eConnectionType valConnectionType) {
         switch(valConnectionType){
            case eConnectionType.CnOleDb:
               return new OleDbCommand();
            default:
               return new SqlCommand();
         }
      }

      /// <summary>
      /// Sets the command text and executes; the command's connection must already be assigned and
      /// open, and the caller owns the returned reader.
      /// </summary>
      public static OleDbDataReader OpenDataReader(string valSQL, OleDbCommand valCommand) {
         valCommand.CommandText = valSQL;
         OleDbDataReader rdr = valCommand.ExecuteReader();
         return rdr;
      }

      public static OdbcDataReader OpenDataReader(string valSQL, OdbcCommand valCommand) {
         valCommand.CommandText = valSQL;
         OdbcDataReader rdr = valCommand.ExecuteReader();
         return rdr;
      }

      public static SqlDataReader OpenDataReader(string valSQL, SqlCommand valCommand) {
         valCommand.CommandText = valSQL;
         SqlDataReader rdr = valCommand.ExecuteReader();
         return rdr;
      }

      public static IDataReader OpenDataReader(string valSQL, IDbCommand valCommand) {
         valCommand.CommandText = valSQL;
         IDataReader rdr = valCommand.ExecuteReader();
         return rdr;
      }

      /// <summary>
      /// Runs the command as already configured; CommandBehavior.CloseConnection makes closing the
      /// reader also close the command's connection, so callers should not close it separately.
      /// </summary>
      public static IDataReader OpenDataReader(IDbCommand valCommand) {
         IDataReader rdr = valCommand.ExecuteReader(CommandBehavior.CloseConnection);
         return rdr;
      }

      /// <summary>
      /// Always returns true; exceptions from Close propagate.
      /// </summary>
      public static bool CloseDataReader(ref OleDbDataReader refDataReader) {
         refDataReader.Close();
         return true;
      }

      public static bool CloseDataReader(ref OdbcDataReader refDataReader) {
         refDataReader.Close();
         return true;
      }

      public static bool CloseDataReader(ref SqlDataReader refDataReader) {
         refDataReader.Close();
         return true;
      }

      public static bool CloseDataReader(ref IDataReader refDataReader) {
         refDataReader.Close();
         return true;
      }

      /// <summary>
      /// Gives a single-table data set's table the data set's own name so callers can address it by
      /// that name; any exception is ignored and other table counts are left unchanged.
      /// </summary>
      private static void IfTableCountIsOneSetTableName(DataSet refDataSet){
         try {
            if (refDataSet.Tables.Count==1){
               refDataSet.Tables[0].TableName = refDataSet.DataSetName;
            }
         } catch{
         }
      }

      /// <summary>
      /// Returns null when no adapter is given; otherwise fills a new named data set using the
      /// adapter's configured select command.
      /// </summary>
      public static DataSet OpenDataSet(string valDataSetName, IDbDataAdapter valDataAdapter) {
         DataSet resDataSet=null;
         if(valDataAdapter != null) {
            resDataSet = new DataSet(valDataSetName);
            valDataAdapter.Fill(resDataSet);
         }
         return resDataSet;
      }

      /// <summary>
      /// FillSchema with SchemaType.Source loads column types and primary keys from the source
      /// first. In the full mode this means the following Fill merges rows by key instead of only
      /// appending. With valRetrieveOnlySchema true the tables stay empty.
      /// </summary>
      public static DataSet OpenDataSet(string valDataSetName, IDbDataAdapter valDataAdapter, bool valRetrieveOnlySchema) {
         DataSet resDataSet=null;
         if(valDataAdapter != null) {
            resDataSet = new DataSet(valDataSetName);
            if (valRetrieveOnlySchema){
               valDataAdapter.FillSchema(resDataSet, SchemaType.Source);
            } else {
               valDataAdapter.FillSchema(resDataSet, SchemaType.Source);
               valDataAdapter.Fill(resDataSet);
            }
         }
         return resDataSet;
      }

      /// <summary>
      /// Any state other than Closed (Open, Connecting, Executing, Fetching, Broken) counts as
      /// opened; null counts as not opened.
      /// </summary>
      public static bool IsOpened(OleDbConnection refConnection){
         bool resIsOpened = false;
         if(refConnection != null) {
            if(refConnection.State != ConnectionState.Closed){
               resIsOpened = true;
            }
         }
         return resIsOpened;
      }

      public static bool IsOpened(OdbcConnection refConnection){
         bool resIsOpened = false;
         if(refConnection != null) {
            if(refConnection.State != ConnectionState.Closed){
               resIsOpened = true;
            }
         }
         return resIsOpened;
      }

      public static bool IsOpened(SqlConnection refConnection){
         bool resIsOpened = false;
         if(refConnection != null) {
            if(refConnection.State != ConnectionState.Closed){
               resIsOpened = true;
            }
         }
         return resIsOpened;
      }


      /// <summary>
      /// Lists user tables via sp_tables with a table_type filter of 'TABLE'. SqlDataAdapter.Fill
      /// opens a closed connection itself and returns it to closed; the following check closes a
      /// connection the caller passed in already open.
      /// </summary>
      public static DataTable DataBaseTableSchema(SqlConnection valConnection) {
         DataTable resSchemaDataTable = new DataTable();
         SqlDataAdapter schemaDataAdapter = new SqlDataAdapter(" EXEC sp_tables  @table_type = \"'TABLE'\" ", valConnection);
         schemaDataAdapter.Fill(resSchemaDataTable);
         if (IsOpened(valConnection)) {
               Close(ref valConnection);
         }
         return resSchemaDataTable;
      }

      /// <summary>
      /// GetOleDbSchemaTable needs an open connection, so it is opened first. The restriction array
      /// is catalog, schema, table name, table type; only the type is set, to "TABLE".
      /// </summary>
      public static DataTable DataBaseTableSchema(OleDbConnection valConnection) {
         if(!IsOpened(valConnection))
            Open(ref valConnection);
         DataTable resSchemaDataTable = valConnection.GetOleDbSchemaTable(
            OleDbSchemaGuid.Tables,
            new object[] { null, null, null, "TABLE" });
         if (IsOpened(valConnection)) {
               Close(ref valConnection);
         }
         return resSchemaDataTable;
      }

      /// <summary>
      /// All four restrictions are null, so every foreign key in the database is returned.
      /// </summary>
      private static DataTable DataBaseForeingKeySchema(OleDbConnection valConnection) {
         if(!IsOpened(valConnection))
            Open(ref valConnection);
         DataTable resSchemaDataTable = valConnection.GetOleDbSchemaTable(
            OleDbSchemaGuid.Foreign_Keys,
            new object[] { null, null, null, null });
         if (IsOpened(valConnection)) {
               Close(ref valConnection);
         }
         return resSchemaDataTable;
      }

      /// <summary>
      /// Delegates to a sysobjects name lookup, so true is returned for any object with that name,
      /// not only foreign keys.
      /// </summary>
      public static bool ForeignKeyNameExists(SqlConnection valConnection, string valName) {
         return SysObjectNameExists(valConnection, valName);
      }

      /// <summary>
      /// Filters the OleDb foreign-key schema by FK_NAME in a DataTable.Select expression; single
      /// quotes are doubled so a name like O'K becomes FK_NAME='O''K'. A null name is searched as
      /// empty.
      /// </summary>
      public static bool ForeignKeyNameExists(OleDbConnection valConnection, string valName) {
         DataTable DT = DataBaseForeingKeySchema(valConnection);
         DataRow[] res = DT.Select("FK_NAME='" + (valName ?? "").Replace("'", "''") + "'");
         bool resExists = false;
         if (res.Length>0)
            resExists = true;

         if (IsOpened(valConnection)) {
               Close(ref valConnection);
         }
         return resExists;
      }

      /// <summary>
      /// Parameterised lookup against sysobjects by name; any matching row makes the result true.
      /// The connection is closed afterwards if it was left open.
      /// </summary>
      private static bool SysObjectNameExists(SqlConnection valConnection, string valName) {
         DataTable DT = new DataTable();
         bool resExists = false;
         SqlDataAdapter DA = new SqlDataAdapter("SELECT * FROM sysobjects WHERE sysobjects.name=@Name", valConnection);
         DA.SelectCommand.Parameters.AddWithValue("@Name", valName ?? "");
         DA.Fill(DT);
         if (DT.Rows.Count>0)
            resExists = true;

         if (IsOpened(valConnection)) {
               Close(ref valConnection);
         }
         return resExists;
      }

      public static bool RelationNameExists(SqlConnection valConnection, string valName) {
         return SysObjectNameExists(valConnection, valName);
      }

      /// <summary>
      /// Counts user tables (xtype 'u') excluding 'dtproperties'; the ORDER BY has no effect on the
      /// count.
      /// </summary>
      public static int NumberOfTablesInDatabase(SqlConnection valConnection) {
         DataTable DT = new DataTable();
         int resNumberOfTablesInDatabase = 0;
         SqlDataAdapter DA = new SqlDataAdapter("SELECT * FROM sysobjects WHERE (sysobjects.xtype = 'u') AND (sysobjects.name <> 'dtproperties') ORDER BY sysobjects.xtype, sysobjects.name", valConnection);
         DA.Fill(DT);
         resNumberOfTablesInDatabase = DT.Rows.Count;

         if (IsOpened(valConnection)) {
               Close(ref valConnection);
         }
         return resNumberOfTablesInDatabase;
      }

      /// <summary>
      /// Opens the connection if needed and always closes it in finally, even when it was open on
      /// entry. A timeout of 30 or less keeps the command's default. Returns the affected row
      /// count; exceptions propagate after cleanup.
      /// </summary>
      public static int Execute(OleDbConnection valConnection, string valSql, int valCommandTimeOut) {
         OleDbCommand cmd = new OleDbCommand();
         int resAffected = -1;
         if (!IsOpened(valConnection))
            valConnection.Open();
         cmd.Connection = valConnection;
         cmd.CommandText = valSql;
         if (valCommandTimeOut > 30)
            cmd.CommandTimeout = valCommandTimeOut;
         try {
            resAffected = cmd.ExecuteNonQuery();
         } finally {
            LibConnection.Close(ref valConnection);
            cmd.Dispose();
         }
         return resAffected;
      }

      public static int Execute(SqlConnection valConnection, string valSql, int valCommandTimeOut) {
         SqlCommand cmd = new SqlCommand();
         int resAffected = -1;
         if (!IsOpened(valConnection))
            valConnection.Open();
         cmd.Connection = valConnection;
         cmd.CommandText = valSql;
         if (valCommandTimeOut > 30)
            cmd.CommandTimeout = valCommandTimeOut;
         try {
            resAffected = cmd.ExecuteNonQuery();
         } finally {
            LibConnection.Close(ref valConnection);
            cmd.Dispose();
         }
         return resAffected;
      }

      /// <summary>
      /// Same open-and-always-close pattern as Execute, but uses the default command timeout. The
      /// result is null when the query returns no rows.
      /// </summary>
      public static object ExecuteScalar(OleDbConnection valConnection, string valSql) {
         OleDbCommand cmd = new OleDbCommand();
         object resScalarValue = null;
         if (!IsOpened(valConnection))
            valConnection.Open();
         cmd.Connection = valConnection;
         cmd.CommandText = valSql;
         try {
            resScalarValue = cmd.ExecuteScalar();
         } finally {
            LibConnection.Close(ref valConnection);
            cmd.Dispose();
         }
         return resScalarValue;
      }

      public static object ExecuteScalar(SqlConnection valConnection, string valSql) {
         SqlCommand cmd = new SqlCommand();
         object resScalarValue = null;
         if (!IsOpened(valConnection))
            valConnection.Open();
         cmd.Connection = valConnection;
         cmd.CommandText = valSql;
         try {
            resScalarValue = cmd.ExecuteScalar();
         } finally {
            LibConnection.Close(ref valConnection);
            cmd.Dispose();
         }
         return resScalarValue;
      }

      /// <summary>
      /// Filters INFORMATION_SCHEMA.COLUMNS by table name only, so same-named tables in different
      /// schemas all contribute rows.
      /// </summary>
      public static DataTable DataBaseColumnsSchemaOfTable(SqlConnection valConnection, string valTableName) {
         DataTable resSchemaDataTable = new DataTable();
         SqlDataAdapter schemaDataAdapter = new SqlDataAdapter("SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = @TableName", valConnection);
         schemaDataAdapter.SelectCommand.Parameters.AddWithValue("@TableName", valTableName ?? "");
         schemaDataAdapter.Fill(resSchemaDataTable);
         if (IsOpened(valConnection)) {
               Close(ref valConnection);
         }
         return resSchemaDataTable;
      }

      /// <summary>
      /// Unlike Init, failures are not caught: an exception from Open reaches the caller. Success
      /// means the connection opened and was disposed. An unsupported type is reported through
      /// LibMsg.CodeMissingFor and returns false.
      /// </summary>
      public static bool TestConnection(eConnectionType valConnectionType, string valConnectionString) {
         bool resTestConnection = false;
         switch(valConnectionType) {
            case(eConnectionType.CnSqlClient): {
               SqlConnection conn = new SqlConnection(valConnectionString);
               conn.Open();
               conn.Close();
               conn.Dispose();
               resTestConnection = true;
               break;
            }
            case(eConnectionType.CnOleDb): {
               OleDbConnection conn = new OleDbConnection(valConnectionString);
               conn.Open();
               conn.Close();
               conn.Dispose();
               resTestConnection = true;
               break;
            }
            default: {
               LibMsg.CodeMissingFor("TestConnection caso " + valConnectionType.ToString());
               break;
            }
         }
         return resTestConnection;
      }

      /// <summary>
      /// Shared parameterised query helper for the internal lookups. It leaves the connection state
      /// to SqlDataAdapter.Fill and does no explicit close. Each caller creates fresh SqlParameter
      /// objects because a parameter can belong to only one collection.
      /// </summary>
      private static DataTable GetDT(SqlConnection valConnection, string valSql, params SqlParameter[] valParameters) {
         DataTable resDT = new DataTable();
         SqlDataAdapter schemaDataAdapter = new SqlDataAdapter(valSql, valConnection);
         schemaDataAdapter.SelectCommand.Parameters.AddRange(valParameters);
         schemaDataAdapter.Fill(resDT);
         return resDT;
      }

      /// <summary>
      /// Returns the sysobjects id of the named object as a string, or "" when no row matches; only
      /// the first row is used.
      /// </summary>
      internal static string TableID(SqlConnection valConnection, string valTableName) {
         string resTableID = "";
         string sql = "SELECT sysobjects.id FROM sysobjects WHERE sysobjects.name = @TableName";
         DataTable DT = GetDT(valConnection, sql, new SqlParameter("@TableName", valTableName ?? ""));
         if (LibDataTable.DataTableHasRows(DT)) {
            resTableID = DT.Rows[0][0].ToString();
         }
         return resTableID;
      }

      /// <summary>
      /// Takes the ids as strings, in the form TableID returns them, and lists the constraint ids
      /// of foreign keys from the secondary (referencing) table to the primary (referenced) table.
      /// </summary>
      internal static DataTable DtSysForeignKeysConstID(SqlConnection valConnection, string valSecondaryTableId, string valPrimaryTableId) {
         DataTable resDT;
         string sql = "SELECT sysforeignkeys.constid FROM sysforeignkeys WHERE sysforeignkeys.fkeyid = @SecondaryTableId AND sysforeignkeys.rkeyid = @PrimaryTableId";
         resDT = GetDT(valConnection, sql, new SqlParameter("@SecondaryTableId", valSecondaryTableId ?? ""), new SqlParameter("@PrimaryTableId", valPrimaryTableId ?? ""));
         return resDT;
      }

      internal static DataTable DtSysObjectNameForThisId(SqlConnection valConnection, string valSysobjectId) {
         DataTable resDT;
         string sql = "SELECT sysobjects.name FROM sysobjects WHERE sysobjects.id = @SysobjectId";
         resDT = GetDT(valConnection, sql, new SqlParameter("@SysobjectId", valSysobjectId ?? ""));
         return resDT;
      }

      /// <summary>
      /// Returns the first PRIMARY KEY constraint name found for the table, or "" when the table
      /// has none.
      /// </summary>
      internal static string PrimaryKeyConstraintName(SqlConnection valConnection, string valTableName) {
         string resPrimaryKeyConstraintName = "";
         DataTable DT = GetDT(valConnection, "SELECT CONSTRAINT_NAME FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS WHERE CONSTRAINT_TYPE = 'PRIMARY KEY' AND TABLE_NAME = @TableName", new SqlParameter("@TableName", valTableName ?? ""));
         if (LibDataTable.DataTableHasRows(DT)) {
            resPrimaryKeyConstraintName = DT.Rows[0][0].ToString();
         }
         return resPrimaryKeyConstraintName;
      }

      /// <summary>
      /// True only when a UNIQUE constraint with exactly this name exists on the named table.
      /// </summary>
      internal static bool UniqueKeyContraintNameExists(SqlConnection valConnection, string valTableName, string valConstraintName) {
         bool resExists = false;
         DataTable DT;
         string sql = "SELECT CONSTRAINT_NAME FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS WHERE CONSTRAINT_TYPE = 'UNIQUE' AND TABLE_NAME = @TableName AND CONSTRAINT_NAME = @ConstraintName";
         DT = GetDT(valConnection, sql, new SqlParameter("@TableName", valTableName ?? ""), new SqlParameter("@ConstraintName", valConstraintName ?? ""));
         if (LibDataTable.DataTableHasRows(DT)) {
            resExists = true;
         }
         return resExists;
      }

      /// <summary>
      /// Same pattern as the SQL Server table listing, with the sp_tables type filter set to
      /// 'VIEW'.
      /// </summary>
      public static DataTable DataBaseViewSchema(SqlConnection valConnection) {
         DataTable resSchemaDataTable = new DataTable();
         SqlDataAdapter schemaDataAdapter = new SqlDataAdapter(" EXEC sp_tables  @table_type = \"'VIEW'\" ", valConnection);
         schemaDataAdapter.Fill(resSchemaDataTable);
         if (IsOpened(valConnection)) {
               Close(ref valConnection);
         }
         return resSchemaDataTable;
      }

      /// <summary>
      /// Uses the same Tables schema rowset as the OleDb table listing, restricted to type "VIEW".
      /// </summary>
      public static DataTable DataBaseViewSchema(OleDbConnection valConnection) {
         if(!IsOpened(valConnection))
            Open(ref valConnection);
         DataTable resSchemaDataTable = valConnection.GetOleDbSchemaTable(
            OleDbSchemaGuid.Tables,
            new object[] { null, null, null, "VIEW" });
         if (IsOpened(valConnection)) {
               Close(ref valConnection);
         }
         return resSchemaDataTable;
      }

      /// <summary>
      /// Primary key columns come from sp_pkeys, with the table name passed as a parameter rather
      /// than concatenated.
      /// </summary>
      public static DataTable PrimaryKeyTableSchema(SqlConnection valConnection, string valTableName) {
         DataTable resSchemaDataTable = new DataTable();
         SqlDataAdapter schemaDataAdapter = new SqlDataAdapter("EXEC sp_pkeys @table_name = @TableName", valConnection);
         schemaDataAdapter.SelectCommand.Parameters.AddWithValue("@TableName", valTableName ?? "");
         schemaDataAdapter.Fill(resSchemaDataTable);
         if (IsOpened(valConnection)) {
               Close(ref valConnection);
         }
         return resSchemaDataTable;
      }

      /// <summary>
      /// Convenience overload that passes -1 as the command timeout to the full version.
      /// </summary>
      public static DataTable OpenDataTableForReport(SqlConnection valSQLConn, string valSQL) {
         return OpenDataTableForReport(valSQLConn, valSQL, -1);
      }

      /// <summary>
      /// Returns null when LibDataAdapter yields no adapter. An empty SQL string still returns an
      /// empty table named "dtReporte" without querying.
      /// </summary>
      public static DataTable OpenDataTableForReport(SqlConnection valSQLConn, string valSQL, int valCommandTimeOut) {
         DataTable resDataTable = null;
         SqlDataAdapter adapter = new LibDataAdapter().InitWithoutDynamicGeneratedSqlCommands(valSQLConn, valSQL, valCommandTimeOut);
         if ( adapter != null ) {
            resDataTable = new DataTable("dtReporte");
            if (valSQL.Length > 0){
               adapter.Fill(resDataTable);
            }
         }
         return resDataTable;
      }

      /// <summary>
      /// Functions are identified purely by the name prefix Gf, matched through a LIKE-style
      /// pattern given to sp_stored_procedures.
      /// </summary>
      public static DataTable DataBaseFunctionSchema(SqlConnection valConnection) {
         DataTable resSchemaDataTable = new DataTable();
         SqlDataAdapter schemaDataAdapter;
         string sql = "EXEC sp_stored_procedures @sp_name = " + LibDb.Sql.ToSqlValue("Gf%");
         schemaDataAdapter = new SqlDataAdapter(sql, valConnection);
         schemaDataAdapter.Fill(resSchemaDataTable);
         if (IsOpened(valConnection)) {
               Close(ref valConnection);
         }
         return resSchemaDataTable;
      }

      /// <summary>
      /// Same lookup as the function listing, with the Gp prefix for procedures.
      /// </summary>
      public static DataTable DataBaseProcedureSchema(SqlConnection valConnection) {
         DataTable resSchemaDataTable = new DataTable();
         SqlDataAdapter schemaDataAdapter;
         string sql = "EXEC sp_stored_procedures @sp_name = " + LibDb.Sql.ToSqlValue("Gp%");
         schemaDataAdapter = new SqlDataAdapter(sql, valConnection);
         schemaDataAdapter.Fill(resSchemaDataTable);
         if (IsOpened(valConnection)) {
               Close(ref valConnection);
         }
         return resSchemaDataTable;
      }
   
      public static DataTable DataBaseFunctionSchema(OleDbConnection valConnection) {
         return DataBaseProcedureSchema(valConnection, "Gf");
      }

      public static DataTable DataBaseProcedureSchema(OleDbConnection valConnection) {
         return DataBaseProcedureSchema(valConnection, "Gp");
      }

      /// <summary>
      /// Fetches every procedure and then removes rows whose PROCEDURE_NAME does not start with the
      /// prefix. Iterating from the last row down keeps RemoveAt from shifting rows not yet
      /// visited: for rows [GpA, X, GpB], i=2 keeps GpB, i=1 removes X, i=0 keeps GpA. The
      /// connection is always closed at the end.
      /// </summary>
      private static DataTable DataBaseProcedureSchema(OleDbConnection valConnection, string valNamePrefix) {
         if (!IsOpened(valConnection))
            valConnection.Open();
         DataTable resSchemaDataTable = valConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Procedures, null);
         for (int i = resSchemaDataTable.Rows.Count - 1; i >= 0; i--) {
            if (!LibString.S1StartsWithS2(resSchemaDataTable.Rows[i]["PROCEDURE_NAME"].ToString(), valNamePrefix))
               resSchemaDataTable.Rows.RemoveAt(i);
         }
         Close(ref valConnection);
         return resSchemaDataTable;
      }
}
}
