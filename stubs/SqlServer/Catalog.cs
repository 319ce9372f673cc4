// Part of the SQL Server stand-in (SQL Server cannot run here): the side catalog of tables as T-SQL declared
// them (types, lengths, identity, named constraints), CREATE/ALTER/DROP TABLE, and the SQLite tables built from it
// (a table of a schema other than dbo is named "Schema.T"); CREATE SCHEMA; stored procedures (CREATE/ALTER/DROP
// PROCEDURE), kept as their parameters and body text.
using System.Text.Json;

/// <summary>
/// Parses T-SQL CREATE, ALTER and DROP for tables, schemas and procedures into TableDef and ProcDef
/// records and checks them against the Database's catalog. Each new or changed TableDef goes to
/// Database.Rebuild, which builds the SQLite table from Create and Triggers. SystemRows turns the
/// catalog into the rows of sysobjects, syscolumns, sysforeignkeys and the INFORMATION_SCHEMA
/// tables that SystemTables declares.
/// </summary>
sealed class ColumnDef {
   public string Name { get; set; } public string Type { get; set; } public bool Null { get; set; } = true;
   public bool Identity { get; set; } public long Seed { get; set; } = 1; public long Incr { get; set; } = 1; public string Default { get; set; }
   public SqlType T => SqlType.Parse(Type);
}
sealed class ConstraintDef {
   public string Name { get; set; } public string Kind { get; set; }   // PK, UQ, F
   public List<string> Cols { get; set; } = new(); public string RefTable { get; set; } public List<string> RefCols { get; set; } = new();
   public string OnDelete { get; set; } = "NO ACTION"; public string OnUpdate { get; set; } = "NO ACTION"; public int Id { get; set; }
}
sealed class TableDef {
   public string Name { get; set; } public int Id { get; set; } public string Created { get; set; } public string Schema { get; set; } = "main";
   public List<ColumnDef> Cols { get; set; } = new(); public List<ConstraintDef> Cons { get; set; } = new();
   public ColumnDef Col(string n) => Cols.Find(c => c.Name.Equals(n, StringComparison.OrdinalIgnoreCase));
   public ConstraintDef Pk => Cons.Find(c => c.Kind == "PK");
}

sealed class ParamDef {
   public string Name { get; set; } public string Type { get; set; } public string Default { get; set; } public bool Output { get; set; }
   public SqlType T => SqlType.Parse(Type);
}
sealed class ProcDef {
   public string Name { get; set; } public int Id { get; set; } public string Created { get; set; }
   public List<ParamDef> Params { get; set; } = new(); public string Body { get; set; }
}

/// <summary>An error the stand-in reports with a SQL Server error number.</summary>
sealed class SqlError : Exception {
   public int Number, State, Class;
   public SqlError(int number, string msg, int cls = 16, int state = 1) : base(msg) { Number = number; Class = cls; State = state; }
}

static class Ddl {
   static string Q(string n) => "\"" + n.Replace("\"", "\"\"") + "\"";
   static string Names(IEnumerable<string> n) => string.Join(", ", n.Select(Q));
   static bool Eq(string a, string b) => a.Equals(b, StringComparison.OrdinalIgnoreCase);
   /// <summary>A catalog name's schema and name: "Lib.T" is T of schema Lib, "T" is T of dbo.</summary>
   public static (string schema, string name) Split(string n) => n.IndexOf('.') is int d && d > 0 ? (n[..d], n[(d + 1)..]) : ("dbo", n);

   /// <summary>The SQLite CREATE TABLE for a catalog table.</summary>
   public static string Create(TableDef t, string name) {
      var parts = t.Cols.Select(c => {
         var ty = c.T; string s = Q(c.Name) + " " + ty.Affinity + (ty.IsChar ? " COLLATE TSQL" : "");
         if (!c.Null && !c.Identity && ty.Name != "timestamp") s += " NOT NULL";
         if (c.Default != null) s += " DEFAULT (" + c.Default + ")";
         return s;
      }).ToList();
      foreach (var k in t.Cons)
         parts.Add($"CONSTRAINT {Q(k.Name)} " + (k.Kind == "F"
            ? $"FOREIGN KEY ({Names(k.Cols)}) REFERENCES {Q(k.RefTable)} ({Names(k.RefCols)}) ON UPDATE {k.OnUpdate} ON DELETE {k.OnDelete}"
            : (k.Kind == "PK" ? "PRIMARY KEY" : "UNIQUE") + $" ({Names(k.Cols)})"));
      return $"CREATE TABLE {(t.Schema == "main" ? "" : t.Schema + ".")}{Q(name)} ({string.Join(", ", parts)})";
   }

   /// <summary>Triggers giving IDENTITY columns their numbers, storing money, decimal and dates as SQL Server keeps them
   /// (rounded to their scale, dates to their precision), and giving timestamp columns a new database-wide value on every write.</summary>
   public static IEnumerable<string> Triggers(TableDef t) {
      var id = t.Cols.Find(c => c.Identity); var ts = t.Cols.Find(c => c.T.Name == "timestamp"); string T = Q(t.Name), row = " WHERE rowid = NEW.rowid;";
      var norm = t.Cols.Select(c => c.T switch {
         { Name: "money" or "smallmoney" } => $"{Q(c.Name)} = round({Q(c.Name)}, 4)",
         { Name: "decimal" or "numeric" } d => $"{Q(c.Name)} = round({Q(c.Name)}, {d.Scale})",
         { IsDate: true } d => $"{Q(c.Name)} = t_cast({Q(c.Name)}, '{d.Name}')",
         _ => null }).Where(x => x != null).ToList();
      string normalize = norm.Count == 0 ? "" : $"UPDATE {T} SET {string.Join(", ", norm)}{row} ";
      string bump = ts == null ? "" : $"UPDATE __meta SET v = v + 1 WHERE k = 'dbts'; UPDATE {T} SET {Q(ts.Name)} = t_ts((SELECT v FROM __meta WHERE k = 'dbts')){row}";
      string ident = id == null ? "" : $"UPDATE __meta SET v = v + {id.Incr} WHERE k = 'ident:{t.Name}'; UPDATE {T} SET {Q(id.Name)} = (SELECT v FROM __meta WHERE k = 'ident:{t.Name}'){row[..^1]} AND NEW.{Q(id.Name)} IS NULL; ";
      if (ident + normalize + bump != "") yield return $"CREATE TRIGGER {Q(t.Name + "$ins")} AFTER INSERT ON {T} BEGIN {ident}{normalize}{bump} END";
      if (normalize + bump != "") yield return $"CREATE TRIGGER {Q(t.Name + "$upd")} AFTER UPDATE ON {T} BEGIN {normalize}{bump} END";
   }

   // ---- parsing ----
   public sealed class P {
      readonly List<Tok> t; int i;
      public P(List<Tok> toks, int start = 0) { t = toks; i = start; }
      public bool End => i >= t.Count;
      public Tok Peek => i < t.Count ? t[i] : null;
      public Tok Next() => i < t.Count ? t[i++] : throw Syntax();
      public bool Accept(string w) { if (Peek != null && (Peek.Is(w) || Peek.IsOp(w))) { i++; return true; } return false; }
      public void Expect(string w) { if (!Accept(w)) throw Syntax(); }
      public SqlError Syntax() => new(102, $"Incorrect syntax near '{(Peek?.S ?? w0)}'.", 15);
      const string w0 = "end of statement";
      public string Name() {
         if (Peek == null || !Peek.IsName) throw Syntax();
         string s = null, n = t[i++].S;
         while (Accept(".")) { s = n; n = t[i++].S; }   // dbo.T → T; another schema stays in the name: Lib.T
         return s == null || Eq(s, "dbo") ? n : s + "." + n;
      }
      public List<string> NameList() {
         Expect("("); var r = new List<string>();
         do { r.Add(Name()); Accept("ASC"); Accept("DESC"); } while (Accept(","));
         Expect(")"); return r;
      }
      public string TypeText() {
         string n = Name(); if (Accept("(")) { n += "(" + t[i++].S; if (Accept(",")) n += "," + t[i++].S; Expect(")"); n += ")"; }
         return n;
      }
      public List<Tok> Rest() { var r = t.Skip(i).ToList(); i = t.Count; return r; }
      public List<Tok> Until(Func<Tok, bool> stop) {   // tokens up to a top-level stop token or ',' / ')'
         var r = new List<Tok>(); int d = 0;
         while (!End) {
            var x = Peek;
            if (d == 0 && (x.IsOp(",") || x.IsOp(")") || stop(x))) break;
            if (x.IsOp("(")) d++; else if (x.IsOp(")")) d--;
            r.Add(x); i++;
         }
         return r;
      }
   }
   static readonly string[] ColumnOptions = { "CONSTRAINT", "NOT", "NULL", "PRIMARY", "UNIQUE", "DEFAULT", "REFERENCES", "CHECK", "COLLATE", "IDENTITY" };

   static ColumnDef Column(P p, TableDef t, Database db) {
      var c = new ColumnDef { Name = p.Name(), Type = p.TypeText() };
      string cname = null;
      while (!p.End && !p.Peek.IsOp(",") && !p.Peek.IsOp(")")) {
         if (p.Accept("CONSTRAINT")) { cname = p.Name(); continue; }
         if (p.Accept("IDENTITY")) { if (p.Accept("(")) { c.Seed = long.Parse(p.Next().S); p.Expect(","); c.Incr = long.Parse(p.Next().S); p.Expect(")"); } c.Identity = true; c.Null = false; }
         else if (p.Accept("NOT")) { p.Expect("NULL"); c.Null = false; }
         else if (p.Accept("NULL")) c.Null = true;
         else if (p.Accept("PRIMARY")) { p.Expect("KEY"); p.Accept("CLUSTERED"); p.Accept("NONCLUSTERED"); c.Null = false; t.Cons.Add(new() { Name = cname ?? db.AutoName("PK", t.Name), Kind = "PK", Cols = { c.Name } }); }
         else if (p.Accept("UNIQUE")) { p.Accept("CLUSTERED"); p.Accept("NONCLUSTERED"); t.Cons.Add(new() { Name = cname ?? db.AutoName("UQ", t.Name), Kind = "UQ", Cols = { c.Name } }); }
         else if (p.Accept("DEFAULT")) c.Default = new Translator(db, "mdy", new Dictionary<string, object>()).Translate(p.Until(x => ColumnOptions.Any(x.Is)));
         else if (p.Accept("REFERENCES")) { var k = new ConstraintDef { Name = cname ?? db.AutoName("FK", t.Name), Kind = "F", Cols = { c.Name } }; ForeignKeyTail(p, k); t.Cons.Add(k); }
         else if (p.Accept("CHECK")) p.Until(x => false);   // not enforced
         else if (p.Accept("COLLATE")) p.Name();
         else if (p.Accept("ROWGUIDCOL")) { }
         else throw p.Syntax();
         cname = null;
      }
      if (c.T.Name == "timestamp") c.Null = false;
      return c;
   }
   static void ForeignKeyTail(P p, ConstraintDef k) {
      k.RefTable = p.Name();
      if (p.Peek?.IsOp("(") == true) k.RefCols = p.NameList();
      while (p.Accept("ON")) {
         bool del = p.Accept("DELETE"); if (!del) p.Expect("UPDATE");
         string a = p.Accept("CASCADE") ? "CASCADE" : p.Accept("NO") ? (p.Accept("ACTION") ? "NO ACTION" : throw p.Syntax())
            : p.Accept("SET") ? (p.Accept("NULL") ? "SET NULL" : p.Accept("DEFAULT") ? "SET DEFAULT" : throw p.Syntax()) : throw p.Syntax();
         if (del) k.OnDelete = a; else k.OnUpdate = a;
      }
      p.Accept("NOT"); p.Accept("FOR"); p.Accept("REPLICATION");
   }
   /// <summary>Table constraint: [CONSTRAINT n] PRIMARY KEY (…) | UNIQUE (…) | FOREIGN KEY (…) REFERENCES … | CHECK (…) | DEFAULT x FOR c.</summary>
   static bool TableConstraint(P p, TableDef t, Database db) {
      string name = p.Accept("CONSTRAINT") ? p.Name() : null;
      ConstraintDef k;
      if (p.Accept("PRIMARY")) { p.Expect("KEY"); p.Accept("CLUSTERED"); p.Accept("NONCLUSTERED"); k = new() { Kind = "PK", Cols = p.NameList() }; }
      else if (p.Accept("UNIQUE")) { p.Accept("CLUSTERED"); p.Accept("NONCLUSTERED"); k = new() { Kind = "UQ", Cols = p.NameList() }; }
      else if (p.Accept("FOREIGN")) { p.Expect("KEY"); k = new() { Kind = "F", Cols = p.NameList() }; p.Expect("REFERENCES"); ForeignKeyTail(p, k); }
      else if (p.Accept("CHECK")) { p.Until(x => false); return true; }
      else if (p.Accept("DEFAULT")) {
         // A DEFAULT … FOR column only sets the column's default, and any constraint name given is
         // not kept. In SQL Server the default is a named constraint that can later be dropped by
         // that name; here a DROP CONSTRAINT with that name fails with 3728.
         var e = p.Until(x => x.Is("FOR")); p.Expect("FOR");
         var c = t.Col(p.Name()) ?? throw new SqlError(1752, "Column does not exist in the target table.");
         c.Default = new Translator(db, "mdy", new Dictionary<string, object>()).Translate(e); return true;
      }
      else if (name == null) return false;
      else throw p.Syntax();
      k.Name = name ?? db.AutoName(k.Kind, t.Name);
      if (db.ObjectExists(k.Name) || t.Cons.Any(x => Eq(x.Name, k.Name))) throw new SqlError(2714, $"There is already an object named '{k.Name}' in the database.");
      if (k.Kind == "PK" && t.Pk != null) throw new SqlError(1779, $"Table '{t.Name}' already has a primary key defined on it.");
      foreach (var c in k.Cols) if (t.Col(c) == null) throw new SqlError(1911, $"Column name '{c}' does not exist in the target table or view.");
      if (k.Kind == "PK") foreach (var c in k.Cols) t.Col(c).Null = false;
      if (k.Kind == "F") {
         var r = Eq(k.RefTable, t.Name) ? t : db.FindTable(k.RefTable) ?? throw new SqlError(1767, $"Foreign key '{k.Name}' references invalid table '{k.RefTable}'.");
         k.RefTable = r.Name;
         if (k.RefCols.Count == 0) k.RefCols = r.Pk?.Cols.ToList() ?? new();
         if (!r.Cons.Any(x => x.Kind != "F" && x.Cols.Count == k.RefCols.Count && x.Cols.All(a => k.RefCols.Any(b => Eq(a, b)))))
            throw new SqlError(1776, $"There are no primary or candidate keys in the referenced table '{r.Name}' that match the referencing column list in the foreign key '{k.Name}'.");
      }
      t.Cons.Add(k);
      return true;
   }

   /// <summary>CREATE/ALTER PROC[EDURE] name [(]@p type [= default] [OUTPUT], …[)] AS body (the rest of the batch).</summary>
   static void Procedure(P p, Database db, bool alter) {
      string name = p.Name(); var old = db.FindProc(name);
      if (alter && old == null) throw new SqlError(208, $"Invalid object name '{name}'.");
      if (!alter && (old != null || db.FindTable(name) != null || db.ObjectExists(name))) throw new SqlError(2714, $"There is already an object named '{name}' in the database.");
      var d = new ProcDef { Name = old?.Name ?? name, Id = old?.Id ?? db.NextObjectId(), Created = old?.Created ?? Conv.Canon(DateTime.Now) };
      bool paren = p.Accept("(");
      while (p.Peek?.K == K.Var) {
         var a = new ParamDef { Name = p.Next().S }; p.Accept("AS"); a.Type = p.TypeText();
         if (p.Accept("=")) a.Default = TSql.Source(p.Until(x => x.Is("OUTPUT") || x.Is("OUT") || x.Is("AS")));
         a.Output = p.Accept("OUTPUT") || p.Accept("OUT");
         d.Params.Add(a);
         if (!p.Accept(",")) break;
      }
      if (paren) p.Expect(")");
      p.Expect("AS");
      var body = p.Rest(); TSql.Parse(body);   // a body that does not parse is refused now, as SQL Server does
      d.Body = TSql.Source(body);
      db.SaveProc(old, d);
   }

   /// <summary>CREATE TABLE / ALTER TABLE / DROP TABLE, and the same for PROCEDURE.</summary>
   public static void Execute(List<Tok> toks, Database db) {
      var p = new P(toks);
      if (p.Accept("CREATE")) {
         if (p.Accept("PROC") || p.Accept("PROCEDURE")) { Procedure(p, db, false); return; }
         if (p.Accept("SCHEMA")) { db.AddSchema(p.Name()); if (!p.End) throw p.Syntax(); return; }
         p.Expect("TABLE"); string name = p.Name();
         if (db.FindTable(name) != null || db.ObjectExists(name)) throw new SqlError(2714, $"There is already an object named '{name}' in the database.");
         string schema = Split(name).schema;
         if (!db.Schemas.Contains(schema, StringComparer.OrdinalIgnoreCase)) throw new SqlError(2760, $"The specified schema name \"{schema}\" either does not exist or you do not have permission to use it.");
         var t = new TableDef { Name = name, Id = db.NextObjectId(), Created = Conv.Canon(DateTime.Now) };
         p.Expect("(");
         do { if (!TableConstraint(p, t, db)) t.Cols.Add(Column(p, t, db)); } while (p.Accept(","));
         p.Expect(")");
         foreach (var k in t.Cons) k.Id = db.NextObjectId();
         db.Rebuild(null, t);
      } else if (p.Accept("DROP") && (p.Accept("PROC") || p.Accept("PROCEDURE"))) {
         bool ifExists = false; if (p.Accept("IF")) { p.Expect("EXISTS"); ifExists = true; }
         do {
            string name = p.Name(); var d = db.FindProc(name);
            if (d != null) db.DropProc(d);
            else if (!ifExists) throw new SqlError(3701, $"Cannot drop the procedure '{name}', because it does not exist or you do not have permission.", 11);
         } while (p.Accept(","));
      } else if (p.Peek?.Is("TABLE") == true) {
         p.Expect("TABLE");
         do {
            string name = p.Name(); var t = db.FindTable(name) ?? throw new SqlError(3701, $"Cannot drop the table '{name}', because it does not exist or you do not have permission.", 11);
            var refBy = db.Tables.SelectMany(o => o.Cons.Where(k => k.Kind == "F" && Eq(k.RefTable, t.Name) && o != t)).FirstOrDefault();
            if (refBy != null) throw new SqlError(3726, $"Could not drop object '{t.Name}' because it is referenced by a FOREIGN KEY constraint.");
            db.Drop(t);
         } while (p.Accept(","));
      } else {
         p.Expect("ALTER");
         if (p.Accept("PROC") || p.Accept("PROCEDURE")) { Procedure(p, db, true); return; }
         p.Expect("TABLE"); string name = p.Name();
         var old = db.FindTable(name) ?? throw new SqlError(4902, $"Cannot find the object \"{name}\" because it does not exist or you do not have permissions.");
         var t = JsonSerializer.Deserialize<TableDef>(JsonSerializer.Serialize(old));
         if (p.Accept("WITH")) { if (!p.Accept("CHECK")) p.Expect("NOCHECK"); }
         if (p.Accept("ADD")) {
            do {
               if (!TableConstraint(p, t, db)) {
                  var c = Column(p, t, db);
                  if (t.Col(c.Name) != null) throw new SqlError(2705, $"Column names in each table must be unique. Column name '{c.Name}' in table '{t.Name}' is specified more than once.");
                  if (!c.Null && c.Default == null && !c.Identity && c.T.Name != "timestamp" && db.RowCount(t.Name) > 0)
                     throw new SqlError(4901, $"ALTER TABLE only allows columns to be added that can contain nulls, or have a DEFAULT definition specified, or the column being added is an identity or timestamp column, or alternatively if none of the previous conditions are satisfied the table must be empty to allow addition of this column. Column '{c.Name}' cannot be added to non-empty table '{t.Name}' because it does not satisfy these conditions.");
                  t.Cols.Add(c);
               }
            } while (p.Accept(","));
         } else if (p.Accept("ALTER")) {
            p.Expect("COLUMN"); string cn = p.Name();
            var c = t.Col(cn) ?? throw new SqlError(4924, $"ALTER TABLE ALTER COLUMN failed because column '{cn}' does not exist in table '{t.Name}'.");
            c.Type = p.TypeText(); c.Null = true;
            while (!p.End) { if (p.Accept("NOT")) { p.Expect("NULL"); c.Null = false; } else if (p.Accept("NULL")) c.Null = true; else if (p.Accept("COLLATE")) p.Name(); else throw p.Syntax(); }
         } else if (p.Accept("DROP")) {
            if (p.Accept("COLUMN")) {
               do {
                  string cn = p.Name(); var c = t.Col(cn) ?? throw new SqlError(4924, $"ALTER TABLE DROP COLUMN failed because column '{cn}' does not exist in table '{t.Name}'.");
                  var dep = t.Cons.Find(k => k.Cols.Any(x => Eq(x, cn)));
                  if (dep != null) throw new SqlError(5074, $"The object '{dep.Name}' is dependent on column '{cn}'.");
                  t.Cols.Remove(c);
               } while (p.Accept(","));
            } else {
               do {
                  p.Accept("CONSTRAINT"); string kn = p.Name();
                  var k = t.Cons.Find(x => Eq(x.Name, kn)) ?? throw new SqlError(3728, $"'{kn}' is not a constraint.");
                  if (k.Kind != "F" && db.Tables.Any(o => o.Cons.Any(f => f.Kind == "F" && Eq(f.RefTable, t.Name) && f.RefCols.SequenceEqual(k.Cols, StringComparer.OrdinalIgnoreCase))))
                     throw new SqlError(3725, $"The constraint '{kn}' is being referenced by table, foreign key constraint. Could not drop constraint.");
                  t.Cons.Remove(k);
               } while (p.Accept(","));
            }
         } else throw p.Syntax();
         foreach (var k in t.Cons) if (k.Id == 0) k.Id = db.NextObjectId();
         db.Rebuild(old, t);
      }
      if (!p.End) throw p.Syntax();
   }

   /// <summary>The system tables and views the program reads, declared in T-SQL so that their columns carry SQL Server's types.</summary>
   public const string SystemTables = @"
CREATE TABLE sysobjects (name sysname NOT NULL, id int NOT NULL, xtype char(2) NOT NULL, uid smallint, info smallint, status int,
  base_schema_ver int, replinfo int, parent_obj int NOT NULL, crdate datetime NOT NULL, ftcatid smallint, schema_ver int,
  stats_schema_ver int, type char(2), userstat smallint, sysstat smallint, indexdel smallint, refdate datetime NOT NULL, version int,
  deltrig int, instrig int, updtrig int, seltrig int, category int, cache smallint)
CREATE TABLE sysforeignkeys (constid int NOT NULL, fkeyid int NOT NULL, rkeyid int NOT NULL, fkey smallint, rkey smallint, keyno smallint)
CREATE TABLE syscolumns (name sysname, id int NOT NULL, xtype tinyint NOT NULL, length smallint NOT NULL, colid smallint, prec smallint, scale int, isnullable int, colorder smallint)
CREATE TABLE SCHEMATA (CATALOG_NAME nvarchar(128), SCHEMA_NAME nvarchar(128) NOT NULL, SCHEMA_OWNER nvarchar(128))
CREATE TABLE TABLES (TABLE_CATALOG nvarchar(128), TABLE_SCHEMA nvarchar(128), TABLE_NAME sysname NOT NULL, TABLE_TYPE varchar(10))
CREATE TABLE COLUMNS (TABLE_CATALOG nvarchar(128), TABLE_SCHEMA nvarchar(128), TABLE_NAME sysname NOT NULL, COLUMN_NAME sysname,
  ORDINAL_POSITION int, COLUMN_DEFAULT nvarchar(4000), IS_NULLABLE varchar(3), DATA_TYPE nvarchar(128), CHARACTER_MAXIMUM_LENGTH int,
  CHARACTER_OCTET_LENGTH int, NUMERIC_PRECISION tinyint, NUMERIC_PRECISION_RADIX smallint, NUMERIC_SCALE int, DATETIME_PRECISION smallint,
  CHARACTER_SET_CATALOG sysname, CHARACTER_SET_SCHEMA sysname, CHARACTER_SET_NAME sysname, COLLATION_CATALOG sysname,
  COLLATION_SCHEMA sysname, COLLATION_NAME sysname, DOMAIN_CATALOG sysname, DOMAIN_SCHEMA sysname, DOMAIN_NAME sysname)
CREATE TABLE TABLE_CONSTRAINTS (CONSTRAINT_CATALOG nvarchar(128), CONSTRAINT_SCHEMA nvarchar(128), CONSTRAINT_NAME sysname NOT NULL,
  TABLE_CATALOG nvarchar(128), TABLE_SCHEMA nvarchar(128), TABLE_NAME sysname NOT NULL, CONSTRAINT_TYPE varchar(11), IS_DEFERRABLE varchar(2), INITIALLY_DEFERRED varchar(2))
CREATE TABLE KEY_COLUMN_USAGE (CONSTRAINT_CATALOG nvarchar(128), CONSTRAINT_SCHEMA nvarchar(128), CONSTRAINT_NAME sysname NOT NULL,
  TABLE_CATALOG nvarchar(128), TABLE_SCHEMA nvarchar(128), TABLE_NAME sysname NOT NULL, COLUMN_NAME nvarchar(128), ORDINAL_POSITION int NOT NULL)
CREATE TABLE REFERENTIAL_CONSTRAINTS (CONSTRAINT_CATALOG nvarchar(128), CONSTRAINT_SCHEMA nvarchar(128), CONSTRAINT_NAME sysname NOT NULL,
  UNIQUE_CONSTRAINT_CATALOG nvarchar(128), UNIQUE_CONSTRAINT_SCHEMA nvarchar(128), UNIQUE_CONSTRAINT_NAME sysname, MATCH_OPTION varchar(7), UPDATE_RULE varchar(11), DELETE_RULE varchar(11))";

   /// <summary>The rows of the system tables, from the catalog.</summary>
   public static IEnumerable<(string table, object[] row)> SystemRows(Database db) {
      string cat = db.Name; int colTypeId(SqlType t) => t.Name switch {
         "int" => 56, "bigint" => 127, "smallint" => 52, "tinyint" => 48, "bit" => 104, "float" => 62, "real" => 59, "money" => 60,
         "decimal" => 106, "numeric" => 108, "datetime" => 61, "smalldatetime" => 58, "char" => 175, "varchar" => 167, "nchar" => 239,
         "nvarchar" => 231, "text" => 35, "ntext" => 99, "binary" => 173, "varbinary" => 165, "image" => 34, "timestamp" => 189, _ => 0 };
      foreach (var d in db.Procs) yield return ("sysobjects", SysObject(d.Name, d.Id, "P ", 0, d.Created));
      foreach (var sc in db.Schemas) yield return ("SCHEMATA", new object[] { cat, sc, "dbo" });
      foreach (var t in db.Tables) {
         var (schema, name) = Split(t.Name);
         yield return ("sysobjects", SysObject(name, t.Id, "U ", 0, t.Created));
         yield return ("TABLES", new object[] { cat, schema, name, "BASE TABLE" });
         for (int i = 0; i < t.Cols.Count; i++) {
            var c = t.Cols[i]; var ty = c.T; bool num = ty.IsInt || ty.Name is "decimal" or "numeric" or "money" or "smallmoney" or "float" or "real";
            int? prec = ty.Name switch { "int" => 10, "bigint" => 19, "smallint" => 5, "tinyint" => 3, "money" => 19, "smallmoney" => 10, "float" => 53, "real" => 24, "decimal" or "numeric" => ty.Prec, _ => null };
            yield return ("COLUMNS", new object[] { cat, schema, name, c.Name, i + 1, c.Default, c.Null ? "YES" : "NO", ty.Name,
               ty.IsChar || ty.IsBinary && ty.Name != "timestamp" ? (ty.IsLong ? (ty.Len < 0 ? -1 : int.MaxValue) : ty.Len) : null,
               ty.IsChar || ty.IsBinary && ty.Name != "timestamp" ? (ty.IsLong ? (ty.Len < 0 ? -1 : int.MaxValue) : ty.Len * (ty.IsUnicode ? 2 : 1)) : null,
               prec, num ? (ty.Name is "float" or "real" ? 2 : 10) : null, num && ty.Name is not ("float" or "real") ? (ty.Name.Contains("money") ? 4 : ty.IsInt ? 0 : ty.Scale) : null,
               ty.IsDate ? (ty.Name == "smalldatetime" ? 0 : 3) : null, null, null, ty.IsChar ? (ty.IsUnicode ? "UNICODE" : "iso_1") : null,
               null, null, ty.IsChar ? "SQL_Latin1_General_CP1_CI_AS" : null, null, null, null });
            // Every type that is neither character nor binary gets a fixed length of 8. SQL Server
            // instead gives the type's own storage size, such as 4 for int and 2 for smallint.
            yield return ("syscolumns", new object[] { c.Name, t.Id, colTypeId(ty), ty.IsChar || ty.IsBinary ? ty.Len * (ty.IsUnicode ? 2 : 1) : 8, i + 1, prec ?? 0, ty.Scale, c.Null ? 1 : 0, i + 1 });
         }
         foreach (var k in t.Cons) {
            yield return ("sysobjects", SysObject(k.Name, k.Id, k.Kind == "F" ? "F " : k.Kind + (k.Kind.Length == 1 ? " " : ""), t.Id, t.Created));
            yield return ("TABLE_CONSTRAINTS", new object[] { cat, schema, k.Name, cat, schema, name, k.Kind switch { "PK" => "PRIMARY KEY", "UQ" => "UNIQUE", _ => "FOREIGN KEY" }, "NO", "NO" });
            for (int i = 0; i < k.Cols.Count; i++) yield return ("KEY_COLUMN_USAGE", new object[] { cat, schema, k.Name, cat, schema, name, t.Col(k.Cols[i])?.Name ?? k.Cols[i], i + 1 });
            if (k.Kind != "F") continue;
            var r = db.FindTable(k.RefTable);
            var u = r?.Cons.Find(x => x.Kind != "F" && x.Cols.Count == k.RefCols.Count && x.Cols.All(a => k.RefCols.Any(b => Eq(a, b))));
            yield return ("REFERENTIAL_CONSTRAINTS", new object[] { cat, "dbo", k.Name, cat, "dbo", u?.Name, "SIMPLE", k.OnUpdate, k.OnDelete });
            for (int i = 0; i < k.Cols.Count; i++)
               yield return ("sysforeignkeys", new object[] { k.Id, t.Id, r?.Id ?? 0, t.Cols.FindIndex(c => Eq(c.Name, k.Cols[i])) + 1, r == null ? 0 : r.Cols.FindIndex(c => Eq(c.Name, k.RefCols[i])) + 1, i + 1 });
         }
      }
   }
   static object[] SysObject(string name, int id, string xtype, int parent, string crdate) =>
      new object[] { name, id, xtype, 1, 0, 0, 0, 0, parent, crdate, 0, 0, 0, xtype, 1, 0, 0, crdate, 0, 0, 0, 0, 0, 0, 0 };
}
