// Part of the SQL Server stand-in (SQL Server cannot run here): one SQLite database per Initial Catalog, the
// statements run against it, result sets with SQL Server column types, T-SQL functions and SQL Server error numbers.
using System.Data;
using System.Globalization;
using System.Text.Json;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

sealed class ResultColumn {
   public string Name; public SqlType Type; public bool Nullable = true, Identity, ReadOnly, Expression, IsKey;
   public string BaseTable, BaseColumn;
}
sealed class ResultSet { public List<ResultColumn> Cols = new(); public List<object[]> Rows = new(); }
/// <summary>What one statement gave: a result set, a row count (curCmd as in DONE) or nothing.</summary>
sealed class StmtResult { public ResultSet Rs; public long Count = -1; public int Cmd; }

static class Conv {
   static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
   public static bool IsNull(object v) => v == null || v is DBNull;
   /// <summary>The stored form of a date: "yyyy-MM-dd HH:mm:ss.fff", on SQL Server's 1/300 s grid.</summary>
   public static string Canon(DateTime d) {
      long t300 = (long)Math.Round(d.TimeOfDay.TotalMilliseconds * 0.3);
      return d.Date.AddMilliseconds(Math.Floor(t300 / 0.3)).ToString("yyyy-MM-dd HH:mm:ss.fff", Inv);
   }
   public static DateTime ToDate(object v) => v switch {
      DateTime d => d,
      long or int or double => new DateTime(1900, 1, 1).AddDays(Convert.ToDouble(v)),
      _ => DateTime.TryParseExact(v.ToString(), new[] { "yyyy-MM-dd HH:mm:ss.fff", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd" }, Inv, DateTimeStyles.None, out var d) ? d
         : TSql.TryDate(v.ToString(), "ymd", out d) ? d : DateTime.Parse(v.ToString(), Inv) };
   public static long ToLong(object v) => v switch { long l => l, double d => (long)Math.Truncate(d), bool b => b ? 1 : 0,
      string s => long.TryParse(s.Trim(), NumberStyles.Any, Inv, out var l) ? l : (long)Math.Truncate(double.Parse(s.Trim(), Inv)), _ => Convert.ToInt64(v, Inv) };
   public static double ToDouble(object v) => v is string s ? double.Parse(s.Trim(), Inv) : Convert.ToDouble(v, Inv);
   public static decimal ToDecimal(object v) => v switch { string s => decimal.Parse(s.Trim(), NumberStyles.Float, Inv), double d => (decimal)d, _ => Convert.ToDecimal(v, Inv) };
   public static string ToStr(object v) => v switch { null or DBNull => null, string s => s, double d => d.ToString("R", Inv), byte[] b => Convert.ToHexString(b), _ => Convert.ToString(v, Inv) };
   public static byte[] ToBytes(object v) => v switch {
      byte[] b => b, long l => BitConverter.GetBytes(l).Reverse().ToArray(), string s => System.Text.Encoding.UTF8.GetBytes(s), _ => Array.Empty<byte>() };
}

sealed class Database {
   public readonly string Name; readonly SqliteConnection cn; public readonly object Lock = new();
   public readonly List<TableDef> Tables = new(); public readonly List<ProcDef> Procs = new(); public readonly List<string> Schemas = new() { "dbo" };
   readonly Dictionary<string, TableDef> sys = new(StringComparer.OrdinalIgnoreCase);
   public string DateFormat = "mdy";   // of the statement running now (read by CAST/CONVERT)

   static readonly Dictionary<string, Database> open = new(StringComparer.OrdinalIgnoreCase);
   public static Database Open(string name, string dir) {
      lock (open) {
         if (!open.TryGetValue(name, out var db)) open[name] = db = new Database(name, Path.Combine(dir, Regex.Replace(name.ToLowerInvariant(), @"[^\w.-]", "_") + ".db"));
         return db;
      }
   }

   Database(string name, string path) {
      Name = name;
      cn = new SqliteConnection($"Data Source={path}"); cn.Open();
      Functions.Register(cn, this);
      Exec("PRAGMA journal_mode = WAL"); Exec("PRAGMA synchronous = NORMAL");
      Exec("PRAGMA foreign_keys = ON"); Exec("ATTACH ':memory:' AS INFORMATION_SCHEMA");
      Exec("CREATE TABLE IF NOT EXISTS __meta (k TEXT PRIMARY KEY, v)"); Exec("CREATE TABLE IF NOT EXISTS __catalog (name TEXT PRIMARY KEY, def TEXT)");
      Exec("CREATE TABLE IF NOT EXISTS __procs (name TEXT PRIMARY KEY, def TEXT)");
      Exec("INSERT OR IGNORE INTO __meta VALUES ('objid', 1000000), ('dbts', 2000)");
      using (var c = Cmd("SELECT def FROM __catalog")) using (var r = c.ExecuteReader())
         while (r.Read()) Tables.Add(JsonSerializer.Deserialize<TableDef>(r.GetString(0)));
      using (var c = Cmd("SELECT def FROM __procs")) using (var r = c.ExecuteReader())
         while (r.Read()) Procs.Add(JsonSerializer.Deserialize<ProcDef>(r.GetString(0)));
      using (var c = Cmd("SELECT substr(k, 8) FROM __meta WHERE substr(k, 1, 7) = 'schema:'")) using (var r = c.ExecuteReader())
         while (r.Read()) Schemas.Add(r.GetString(0));
      sysLoading = true;
      foreach (var stmt in TSql.Split(TSql.Lex(Ddl.SystemTables))) Ddl.Execute(stmt, this);
      sysLoading = false;
      RefreshSystem();
   }

   public SqliteCommand Cmd(string sql) { var c = cn.CreateCommand(); c.CommandText = sql; return c; }
   public void Exec(string sql, params object[] args) {
      using var c = Cmd(sql);
      for (int i = 0; i < args.Length; i++) c.Parameters.AddWithValue("$" + (i + 1), args[i] ?? DBNull.Value);
      c.ExecuteNonQuery();
   }
   object Scalar(string sql) { using var c = Cmd(sql); return c.ExecuteScalar(); }

   public TableDef FindTable(string name) => Tables.Find(t => t.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
   public TableDef FindAny(string name) => FindTable(name) ?? (sys.TryGetValue(name, out var t) ? t : null);
   public bool ObjectExists(string name) => Tables.Any(t => t.Name.Equals(name, StringComparison.OrdinalIgnoreCase) || t.Cons.Any(k => k.Name.Equals(name, StringComparison.OrdinalIgnoreCase))) || FindProc(name) != null;
   public ProcDef FindProc(string name) => Procs.Find(p => p.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
   public int NextObjectId() {
      if (sysLoading) return 0; Exec("UPDATE __meta SET v = v + 1 WHERE k = 'objid'"); return Convert.ToInt32(Scalar("SELECT v FROM __meta WHERE k = 'objid'")); }
   public string AutoName(string kind, string table) => $"{kind}__{table}__{Random.Shared.Next():X8}";
   public long RowCount(string table) => Convert.ToInt64(Scalar($"SELECT COUNT(*) FROM \"{table}\""));

   /// <summary>Creates a table, or rebuilds it to a changed declaration (SQLite alters little in place), keeping its rows.</summary>
   public void Rebuild(TableDef old, TableDef t) {
      if (sysLoading) { sys[t.Name] = t; t.Schema = t.Name.StartsWith("sys") ? "temp" : "INFORMATION_SCHEMA"; Exec(Ddl.Create(t, t.Name)); return; }
      Exec("PRAGMA foreign_keys = OFF"); Exec("BEGIN");
      try {
         if (old == null) {
            Exec(Ddl.Create(t, t.Name));
            if (t.Cols.Find(c => c.Identity) is ColumnDef id) Exec("INSERT OR REPLACE INTO __meta VALUES ($1, $2)", "ident:" + t.Name, id.Seed - id.Incr);
         } else {
            Exec(Ddl.Create(t, "__new"));
            var common = string.Join(", ", t.Cols.Where(c => old.Col(c.Name) != null).Select(c => $"\"{c.Name}\""));
            if (common.Length > 0) Exec($"INSERT INTO \"__new\" ({common}) SELECT {common} FROM \"{old.Name}\"");
            Exec($"DROP TABLE \"{old.Name}\""); Exec($"ALTER TABLE \"__new\" RENAME TO \"{t.Name}\"");
            if (t.Cols.Find(c => c.Identity) is ColumnDef id && old.Col(id.Name)?.Identity != true)
               Exec("INSERT OR REPLACE INTO __meta VALUES ($1, $2)", "ident:" + t.Name, id.Seed - id.Incr);
         }
         foreach (var trg in Ddl.Triggers(t)) Exec(trg);
         using (var c = Cmd($"PRAGMA foreign_key_check(\"{t.Name}\")")) using (var r = c.ExecuteReader())
            if (r.Read()) {
               var fk = t.Cons.Where(k => k.Kind == "F").ElementAtOrDefault(r.GetInt32(3)) ?? t.Cons.First(k => k.Kind == "F");
               throw new SqlError(547, $"The ALTER TABLE statement conflicted with the FOREIGN KEY constraint \"{fk.Name}\". The conflict occurred in database \"{Name}\", table \"dbo.{fk.RefTable}\".");
            }
         Exec("INSERT OR REPLACE INTO __catalog VALUES ($1, $2)", t.Name, JsonSerializer.Serialize(t));
         Exec("COMMIT");
      } catch (SqliteException e) { Exec("ROLLBACK"); throw MapError(e, "ALTER TABLE", t.Name); }
      catch { Exec("ROLLBACK"); throw; }
      finally { Exec("PRAGMA foreign_keys = ON"); }
      if (old != null) Tables.Remove(old);
      Tables.Add(t); RefreshSystem();
   }
   bool sysLoading;
   public void Drop(TableDef t) {
      Exec($"DROP TABLE \"{t.Name}\""); Exec("DELETE FROM __catalog WHERE name = $1", t.Name); Exec("DELETE FROM __meta WHERE k = $1", "ident:" + t.Name);
      Tables.Remove(t); RefreshSystem();
   }
   public void SaveProc(ProcDef old, ProcDef p) {
      Exec("INSERT OR REPLACE INTO __procs VALUES ($1, $2)", p.Name, JsonSerializer.Serialize(p));
      if (old != null) Procs.Remove(old);
      Procs.Add(p); RefreshSystem();
   }
   public void AddSchema(string name) {
      if (Schemas.Contains(name, StringComparer.OrdinalIgnoreCase)) throw new SqlError(2714, $"There is already an object named '{name}' in the database.");
      Exec("INSERT INTO __meta VALUES ($1, 0)", "schema:" + name); Schemas.Add(name); RefreshSystem();
   }
   public void DropProc(ProcDef p) { Exec("DELETE FROM __procs WHERE name = $1", p.Name); Procs.Remove(p); RefreshSystem(); }
   void RefreshSystem() {
      foreach (var t in sys.Values) Exec($"DELETE FROM {t.Schema}.\"{t.Name}\"");
      foreach (var (table, row) in Ddl.SystemRows(this)) {
         var t = sys[table];
         Exec($"INSERT INTO {t.Schema}.\"{t.Name}\" VALUES ({string.Join(", ", row.Select((_, i) => "$" + (i + 1)))})", row);
      }
   }

   // ---- statements ----
   /// <summary>Runs one statement (other than SET, which the session keeps).</summary>
   public StmtResult Run(List<Tok> toks, Session s, IDictionary<string, object> pars) {
      DateFormat = s.DateFormat;
      switch (toks[0].S.ToUpperInvariant()) {
         case "CREATE": case "ALTER": case "DROP":
            if (!s.FmtOnly) Ddl.Execute(toks, this);
            return new StmtResult();
         case "EXEC": case "EXECUTE": return Proc(toks, s, pars);
         case "TRUNCATE":
            if (toks.Count < 3 || !toks[1].Is("TABLE")) throw new SqlError(102, "Incorrect syntax near 'TRUNCATE'.", 15);
            // TRUNCATE runs as a plain DELETE, so the identity counter in __meta is not reset to
            // the seed and referenced tables are not refused. SQL Server's TRUNCATE TABLE does
            // both.
            return Query(TSql.Lex("DELETE FROM").Concat(toks.Skip(2)).ToList(), s, pars);
         case "DECLARE": return Declare(toks, s, pars);
         case "SET" when toks.Count > 3 && toks[1].K == K.Var && toks[2].IsOp("="):   // SET @v = expr
            pars[Declared(toks[1].S, pars)] = Eval(toks.Skip(3).ToList(), s, pars);
            return new StmtResult();
         case "SELECT" when Assign(toks, s, pars) is StmtResult r: return r;
         case "SELECT": case "INSERT": case "UPDATE": case "DELETE": return Query(toks, s, pars);
         default: throw new SqlError(102, $"Incorrect syntax near '{toks[0].S}' (the SQL Server stand-in does not handle this statement).", 15);
      }
   }

   /// <summary>The value of an expression (SELECT expr), for IF, SET, DECLARE, RETURN and parameter defaults.</summary>
   public object Eval(List<Tok> expr, Session s, IDictionary<string, object> pars) =>
      Query(TSql.Lex("SELECT").Concat(expr).ToList(), s, pars).Rs?.Rows.FirstOrDefault()?[0] is var v && !Conv.IsNull(v) ? v : null;
   /// <summary>Whether an IF condition holds.</summary>
   public bool Test(List<Tok> cond, Session s, IDictionary<string, object> pars) =>
      Eval(TSql.Lex("CASE WHEN").Concat(cond).Concat(TSql.Lex("THEN 1 ELSE 0 END")).ToList(), s, pars) is long x && x == 1;
   /// <summary>A value as a parameter or variable of the given type holds it.</summary>
   public object Coerce(object v, SqlType t) => Conv.IsNull(v) ? null : t.IsChar ? Conv.ToStr(v) : Functions.Convert(v, t, 0, this);

   /// <summary>DECLARE @v type [= expr], …</summary>
   StmtResult Declare(List<Tok> toks, Session s, IDictionary<string, object> pars) {
      var p = new Ddl.P(toks, 1);
      do {
         var v = p.Next(); if (v.K != K.Var) throw p.Syntax();
         p.Accept("AS"); var t = SqlType.Parse(p.TypeText());
         pars[v.S] = p.Accept("=") ? Coerce(Eval(p.Until(x => false), s, pars), t) : null;
      } while (p.Accept(","));
      if (!p.End) throw p.Syntax();
      return new StmtResult();
   }
   static string Declared(string v, IDictionary<string, object> pars) =>
      pars.ContainsKey(v) ? v : throw new SqlError(137, $"Must declare the scalar variable \"{v}\".", 15);
   /// <summary>SELECT @v = expr, … [FROM …]: the variables take the values of the last row; null when no item assigns.</summary>
   StmtResult Assign(List<Tok> toks, Session s, IDictionary<string, object> pars) {
      var q = new List<Tok>(); var names = new List<string>(); int d = 0;
      for (int i = 0; i < toks.Count; i++) {
         var t = toks[i];
         if (d == 0 && t.Is("FROM")) { q.AddRange(toks.Skip(i)); break; }
         if (t.IsOp("(") || t.Is("CASE")) d++; else if (t.IsOp(")") || t.Is("END")) d--;
         if (d == 0 && t.K == K.Var && i + 1 < toks.Count && toks[i + 1].IsOp("=") && (q[^1].Is("SELECT") || q[^1].IsOp(",") || q[^1].Is("DISTINCT") || q[^1].K == K.Num)) {
            names.Add(Declared(t.S, pars)); i++; continue;
         }
         q.Add(t);
      }
      if (names.Count == 0) return null;
      var rows = Query(q, s, pars).Rs?.Rows ?? new();
      if (rows.Count > 0) for (int j = 0; j < names.Count; j++) pars[names[j]] = Conv.IsNull(rows[^1][j]) ? null : rows[^1][j];
      return new StmtResult { Count = rows.Count, Cmd = 0xC1 };
   }

   StmtResult Query(List<Tok> toks, Session s, IDictionary<string, object> pars) {
      string verb = toks[0].S.ToUpperInvariant();
      bool select = verb == "SELECT" && !toks.Any(t => t.Is("INTO"));
      if (s.FmtOnly && !select) return new StmtResult();
      var tr = new Translator(this, s.DateFormat, pars);
      return RunSql(tr.Translate(toks), s, pars, tr, verb);
   }

   StmtResult RunSql(string sql, Session s, IDictionary<string, object> pars, Translator tr, string verb) {
      if (Program.Trace) Console.WriteLine("  sqlite> " + sql);
      using var cmd = Cmd(sql);
      foreach (var (k, v) in pars) cmd.Parameters.AddWithValue(k, v ?? DBNull.Value);
      try {
         using var r = cmd.ExecuteReader();
         if (r.FieldCount == 0) {
            while (r.Read()) { }
            return new StmtResult { Count = r.RecordsAffected, Cmd = verb switch { "INSERT" => 0xC3, "DELETE" => 0xC4, _ => 0xC5 } };
         }
         var rs = new ResultSet(); var schema = r.GetSchemaTable();
         while ((!s.FmtOnly || rs.Rows.Count < 100) && r.Read()) { var row = new object[r.FieldCount]; r.GetValues(row); rs.Rows.Add(row); }
         var items = tr.SelectItems();
         for (int i = 0; i < r.FieldCount; i++) {
            var sr = schema.Rows[i]; var rc = new ResultColumn { Name = r.GetName(i) };
            var td = sr["BaseTableName"] is string bt ? FindAny(bt) : null;
            var col = td != null && sr["BaseColumnName"] is string bc ? td.Col(bc) : null;
            if (col != null) {
               rc.Type = col.T; rc.Nullable = col.Null; rc.Identity = col.Identity; rc.ReadOnly = col.Identity || rc.Type.Name == "timestamp";
               rc.BaseTable = td.Name; rc.BaseColumn = col.Name; rc.IsKey = td.Pk?.Cols.Contains(col.Name, StringComparer.OrdinalIgnoreCase) == true;
            } else {
               var item = i < items.Count ? items[i] : default;
               if (item.expr != null && !item.alias) rc.Name = "";
               rc.Expression = rc.ReadOnly = true;
               rc.Type = (item.expr != null ? tr.TypeOf(item.expr) : null) ?? Infer(rs.Rows, i);
            }
            rs.Cols.Add(rc);
         }
         if (s.FmtOnly) rs.Rows.Clear();   // FMTONLY: metadata only (the rows above only helped to type expressions)
         return new StmtResult { Rs = rs, Count = rs.Rows.Count, Cmd = 0xC1 };
      } catch (SqliteException e) { throw MapError(e, verb, tr.Tables.FirstOrDefault()?.Name); }
   }
   static SqlType Infer(List<object[]> rows, int i) {
      var vals = rows.Select(r => r[i]).Where(v => !Conv.IsNull(v)).ToList();
      if (vals.Any(v => v is string)) return vals.Any(v => Conv.ToStr(v).Length > 4000) ? new SqlType("ntext") : new SqlType("nvarchar", 4000);
      if (vals.Any(v => v is byte[])) return vals.Any(v => Conv.ToBytes(v).Length > 8000) ? new SqlType("image") : new SqlType("varbinary", 8000);
      if (vals.Any(v => v is double)) return new SqlType("float");
      return vals.Any(v => v is long l && (l > int.MaxValue || l < int.MinValue)) ? new SqlType("bigint") : new SqlType("int");
   }

   /// <summary>EXEC name [@p =] value [OUTPUT], …: the procedure's name and the arguments (an OUTPUT one names its variable).</summary>
   public (string name, List<(string name, object value, string outVar)> args) ExecArgs(List<Tok> toks, IDictionary<string, object> pars) {
      int i = 1; string name = toks[i++].S;
      while (i < toks.Count && toks[i].IsOp(".")) { i++; if (i < toks.Count && toks[i].IsName) name = toks[i++].S; }
      var args = new List<(string name, object value, string outVar)>();
      while (i < toks.Count) {
         string an = null;
         if (toks[i].K == K.Var && i + 1 < toks.Count && toks[i + 1].IsOp("=")) { an = toks[i].S.ToLowerInvariant(); i += 2; }
         bool neg = toks[i].IsOp("-") && i + 1 < toks.Count && toks[i + 1].K == K.Num; if (neg) i++;
         var t = toks[i++];
         object v = t.K switch {
            K.Var => pars.TryGetValue(t.S, out var pv) ? pv : throw new SqlError(137, $"Must declare the scalar variable \"{t.S}\".", 15),
            K.Num => t.S.Contains('.') ? double.Parse(t.S, CultureInfo.InvariantCulture) * (neg ? -1 : 1) : long.Parse(t.S) * (neg ? -1 : 1),
            _ => t.Is("NULL") ? null : t.S };
         bool output = i < toks.Count && (toks[i].Is("OUTPUT") || toks[i].Is("OUT")); if (output) i++;
         args.Add((an, v, output && t.K == K.Var ? t.S : null));
         if (i < toks.Count && !toks[i].IsOp(",")) throw new SqlError(102, $"Incorrect syntax near '{toks[i].S}'.", 15);
         i++;
      }
      return (name, args);
   }

   /// <summary>The catalog procedures the program calls: sp_tables, sp_pkeys, sp_stored_procedures.</summary>
   StmtResult Proc(List<Tok> toks, Session s, IDictionary<string, object> pars) {
      var (name, args) = ExecArgs(toks, pars);
      (string[] names, string sql) p = name.ToLowerInvariant() switch {
         "sp_tables" => (new[] { "@table_name", "@table_owner", "@table_qualifier", "@table_type" },
            "SELECT TABLE_CATALOG AS TABLE_QUALIFIER, TABLE_SCHEMA AS TABLE_OWNER, TABLE_NAME, CAST(CASE TABLE_TYPE WHEN 'BASE TABLE' THEN 'TABLE' ELSE TABLE_TYPE END AS varchar(32)) AS TABLE_TYPE, CAST(NULL AS varchar(254)) AS REMARKS FROM INFORMATION_SCHEMA.TABLES " +
            "WHERE TABLE_NAME LIKE ISNULL(@table_name, '%') AND TABLE_SCHEMA LIKE ISNULL(@table_owner, '%') AND (CASE TABLE_TYPE WHEN 'BASE TABLE' THEN 'TABLE' ELSE TABLE_TYPE END) IN (@types) ORDER BY 4, 1, 2, 3"),
         "sp_pkeys" => (new[] { "@table_name", "@table_owner", "@table_qualifier" },
            "SELECT k.TABLE_CATALOG AS TABLE_QUALIFIER, k.TABLE_SCHEMA AS TABLE_OWNER, k.TABLE_NAME, k.COLUMN_NAME, CAST(k.ORDINAL_POSITION AS smallint) AS KEY_SEQ, k.CONSTRAINT_NAME AS PK_NAME " +
            "FROM INFORMATION_SCHEMA.KEY_COLUMN_USAGE k JOIN INFORMATION_SCHEMA.TABLE_CONSTRAINTS c ON c.CONSTRAINT_NAME = k.CONSTRAINT_NAME WHERE c.CONSTRAINT_TYPE = 'PRIMARY KEY' AND k.TABLE_NAME = @table_name ORDER BY 1, 2, 3, 5"),
         "sp_stored_procedures" => (new[] { "@sp_name", "@sp_owner", "@sp_qualifier" },
            "SELECT CAST(DB_NAME() AS nvarchar(128)) AS PROCEDURE_QUALIFIER, CAST('dbo' AS nvarchar(128)) AS PROCEDURE_OWNER, CAST(name + ';1' AS nvarchar(134)) AS PROCEDURE_NAME, " +
            "CAST(-1 AS int) AS NUM_INPUT_PARAMS, CAST(-1 AS int) AS NUM_OUTPUT_PARAMS, CAST(-1 AS int) AS NUM_RESULT_SETS, CAST(NULL AS varchar(254)) AS REMARKS, CAST(2 AS smallint) AS PROCEDURE_TYPE " +
            "FROM sysobjects WHERE xtype = 'P' AND name LIKE ISNULL(@sp_name, '%') ORDER BY 1, 2, 3"),
         _ => throw new SqlError(2812, $"Could not find stored procedure '{name}'.") };
      // Of sp_pkeys' arguments only @table_name filters the rows; @table_owner and
      // @table_qualifier are accepted but ignored. SQL Server's sp_pkeys also filters by owner
      // when one is given.
      var pv2 = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
      foreach (var n in p.names) pv2[n] = null;
      for (int a = 0; a < args.Count; a++) pv2[args[a].name ?? (a < p.names.Length ? p.names[a] : "@x" + a)] = args[a].value;
      string sql = p.sql;
      if (sql.Contains("@types")) {   // @table_type = "'TABLE','VIEW'"
         var types = Regex.Matches(Conv.ToStr(pv2["@table_type"]) ?? "'TABLE','VIEW','SYSTEM TABLE'", "'([^']*)'").Select(m => m.Groups[1].Value).ToList();
         sql = sql.Replace("@types", types.Count == 0 ? "NULL" : string.Join(", ", types.Select(x => "'" + x.Replace("'", "''") + "'")));
      }
      return Query(TSql.Lex(sql), s, pv2);
   }

   /// <summary>SQLite's error, as the SQL Server error the program checks for.</summary>
   public SqlError MapError(SqliteException e, string verb, string table) {
      string m = Regex.Match(e.Message, @"^SQLite Error \d+: '(.*)'\.?$", RegexOptions.Singleline) is { Success: true } x ? x.Groups[1].Value : e.Message;
      Match g;
      if ((g = Regex.Match(m, @"^UNIQUE constraint failed: (.+)$")).Success) {
         var parts = g.Groups[1].Value.Split(", ").Select(p => p.Split('.')).ToList();
         var t = FindTable(parts[0][0]); var cols = parts.Select(p => p[^1]).ToList();
         var k = t?.Cons.Find(c => c.Kind != "F" && c.Cols.Count == cols.Count && c.Cols.All(a => cols.Contains(a, StringComparer.OrdinalIgnoreCase)));
         if (k != null) return new SqlError(2627, $"Violation of {(k.Kind == "PK" ? "PRIMARY KEY" : "UNIQUE KEY")} constraint '{k.Name}'. Cannot insert duplicate key in object 'dbo.{t.Name}'.", 14, k.Kind == "PK" ? 1 : 2);
         return new SqlError(1505, $"The CREATE UNIQUE INDEX statement terminated because a duplicate key was found for the object name 'dbo.{table}'.");
      }
      if ((g = Regex.Match(m, @"^NOT NULL constraint failed: (.+)\.(.+)$")).Success)
         return new SqlError(515, $"Cannot insert the value NULL into column '{g.Groups[2].Value}', table '{Name}.dbo.{(FindTable(g.Groups[1].Value)?.Name ?? table)}'; column does not allow nulls. {(verb == "INSERT" ? "INSERT" : "UPDATE")} fails.", 16, 2);
      if (m.StartsWith("FOREIGN KEY constraint failed")) {
         var t = FindTable(table ?? "");
         if (verb == "DELETE" && t != null) {
            var (child, k) = Tables.SelectMany(c => c.Cons.Where(f => f.Kind == "F" && f.RefTable.Equals(t.Name, StringComparison.OrdinalIgnoreCase)).Select(f => (c, f))).FirstOrDefault();
            if (k != null) return new SqlError(547, $"The DELETE statement conflicted with the REFERENCE constraint \"{k.Name}\". The conflict occurred in database \"{Name}\", table \"dbo.{child.Name}\", column '{k.Cols[0]}'.", 16, 0);
         }
         var fk = t?.Cons.Find(c => c.Kind == "F");
         return new SqlError(547, $"The {verb} statement conflicted with the FOREIGN KEY constraint \"{fk?.Name}\". The conflict occurred in database \"{Name}\", table \"dbo.{fk?.RefTable}\", column '{fk?.RefCols.FirstOrDefault()}'.", 16, 0);
      }
      if ((g = Regex.Match(m, @"^no such table: (?:\w+\.)?(.+)$")).Success) return new SqlError(208, $"Invalid object name '{g.Groups[1].Value}'.", 16, 1);
      if ((g = Regex.Match(m, @"^no such column: (?:.+\.)?(.+)$")).Success) return new SqlError(207, $"Invalid column name '{g.Groups[1].Value}'.", 16, 1);
      if ((g = Regex.Match(m, @"near ""(.*)"": syntax error")).Success) return new SqlError(102, $"Incorrect syntax near '{g.Groups[1].Value}'.", 15, 1);
      return new SqlError(50000, m, 16, 1);
   }
}
