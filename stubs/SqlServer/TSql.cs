// Part of the SQL Server stand-in (SQL Server cannot run here): T-SQL tokens, statement splitting, and the
// light rewriting of the program's T-SQL into SQLite's dialect (brackets, TOP, string +, T-SQL functions,
// date literals read per SET DATEFORMAT); IF … ELSE and BEGIN … END of batches and procedure bodies.
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// Turns T-SQL text into tokens, parses them into statements with IF … ELSE and BEGIN … END
/// nesting, and rewrites one statement at a time into SQLite SQL. Translator first folds
/// schema-qualified names and adds INTO or FROM. It then builds a tree of parenthesised groups and
/// CASE blocks, and Level walks that tree: it renames functions, drops table hints, moves TOP to
/// LIMIT, rewrites date literals per DATEFORMAT and turns string + into ||. Emit turns the tree
/// back into text.
/// </summary>
enum K { Id, QId, Str, Num, Var, Op }

sealed class Tok {
   public K K; public string S; public bool DQuoted;
   public Tok(K k, string s) { K = k; S = s; }
   public bool Is(string w) => K == K.Id && S.Equals(w, StringComparison.OrdinalIgnoreCase);
   public bool IsOp(string o) => K == K.Op && S == o;
   public bool IsName => K is K.Id or K.QId;
   public override string ToString() => K == K.Str ? $"'{S}'" : S;
}

/// <summary>A token, or a parenthesised group / CASE…END block holding its own tokens.</summary>
sealed class Node {
   public Tok T; public List<Node> Kids; public bool IsCase;
   public bool IsGroup => Kids != null && !IsCase;
   public bool Is(string w) => T != null && T.Is(w);
   public bool IsOp(string o) => T != null && T.IsOp(o);
}

/// <summary>A statement of a batch or procedure body: plain tokens, IF Cond Then [ELSE Else], or a BEGIN … END block.</summary>
sealed class Stmt { public List<Tok> Toks, Cond; public Stmt Then, Else; public List<Stmt> Block; }

static class TSql {
   public static List<Tok> Lex(string sql) {
      var r = new List<Tok>(); int i = 0, n = sql.Length;
      while (i < n) {
         char c = sql[i];
         if (char.IsWhiteSpace(c)) { i++; continue; }
         if (c == '-' && i + 1 < n && sql[i + 1] == '-') { while (i < n && sql[i] != '\n') i++; continue; }
         if (c == '/' && i + 1 < n && sql[i + 1] == '*') { int e = sql.IndexOf("*/", i + 2); i = e < 0 ? n : e + 2; continue; }
         if ((c == 'N' || c == 'n') && i + 1 < n && sql[i + 1] == '\'') { i++; c = '\''; }
         if (c == '\'' || c == '[' || c == '"') {
            char close = c == '[' ? ']' : c; var sb = new StringBuilder(); i++;
            while (i < n) {
               if (sql[i] == close) { if (i + 1 < n && sql[i + 1] == close) { sb.Append(close); i += 2; continue; } i++; break; }
               sb.Append(sql[i++]);
            }
            r.Add(new Tok(c == '\'' ? K.Str : K.QId, sb.ToString()) { DQuoted = c == '"' }); continue;
         }
         int s = i;
         if (c == '@') { i++; while (i < n && (char.IsLetterOrDigit(sql[i]) || sql[i] is '_' or '@' or '#' or '$')) i++; r.Add(new Tok(K.Var, sql[s..i])); continue; }
         if (c == '0' && i + 1 < n && (sql[i + 1] | 0x20) == 'x') { i += 2; while (i < n && Uri.IsHexDigit(sql[i])) i++; r.Add(new Tok(K.Num, sql[s..i])); continue; }
         if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(sql[i + 1]))) {
            while (i < n && (char.IsDigit(sql[i]) || sql[i] == '.')) i++;
            if (i < n && (sql[i] | 0x20) == 'e' && i + 1 < n && (char.IsDigit(sql[i + 1]) || sql[i + 1] is '+' or '-')) { i += 2; while (i < n && char.IsDigit(sql[i])) i++; }
            r.Add(new Tok(K.Num, sql[s..i])); continue;
         }
         if (char.IsLetter(c) || c is '_' or '#') {
            while (i < n && (char.IsLetterOrDigit(sql[i]) || sql[i] is '_' or '#' or '$' or '@')) i++;
            r.Add(new Tok(K.Id, sql[s..i])); continue;
         }
         i++;
         if (c is '<' or '>' or '!') {   // "<=", ">=", "<>", "!=", also written with a blank: "> ="
            int j = i; while (j < n && sql[j] == ' ') j++;
            if (j < n && (sql[j] == '=' || (c == '<' && sql[j] == '>' && j == i))) { r.Add(new Tok(K.Op, c + sql[j].ToString())); i = j + 1; continue; }
         }
         if (c == '|' && i < n && sql[i] == '|') { i++; r.Add(new Tok(K.Op, "||")); continue; }
         r.Add(new Tok(K.Op, c.ToString()));
      }
      return r;
   }

   /// <summary>Splits a batch into statements: at ';' and where a new statement keyword starts (T-SQL needs no separator).</summary>
   public static List<List<Tok>> Split(List<Tok> toks) {
      var all = new List<List<Tok>>(); var cur = new List<Tok>(); int depth = 0;
      for (int i = 0; i < toks.Count; i++) {
         var t = toks[i];
         if (depth == 0 && t.IsOp(";")) { if (cur.Count > 0) all.Add(cur); cur = new(); continue; }
         if (depth == 0 && cur.Count > 0 && StartsStatement(cur, t, i + 1 < toks.Count ? toks[i + 1] : null)) { all.Add(cur); cur = new(); }
         if (t.IsOp("(")) depth++; else if (t.IsOp(")")) depth--;
         cur.Add(t);
      }
      if (cur.Count > 0) all.Add(cur);
      return all;
   }
   /// <summary>Parses a batch or procedure body into statements, with IF … [ELSE …] and BEGIN … END blocks;
   /// CREATE/ALTER PROCEDURE takes the rest of the batch, as in SQL Server.</summary>
   public static List<Stmt> Parse(List<Tok> toks) {
      int i = 0; var r = new List<Stmt>();
      while (More(toks, ref i)) r.Add(ParseOne(toks, ref i));
      return r;
   }
   static bool More(List<Tok> toks, ref int i) { while (i < toks.Count && toks[i].IsOp(";")) i++; return i < toks.Count; }
   static SqlError Syntax(Tok t) => new(102, $"Incorrect syntax near '{t?.S ?? "end of batch"}'.", 15);
   static Stmt ParseOne(List<Tok> toks, ref int i) {
      if (!More(toks, ref i)) throw Syntax(null);
      var t = toks[i]; var next = i + 1 < toks.Count ? toks[i + 1] : null;
      if (t.Is("BEGIN") && !(next != null && (next.Is("TRAN") || next.Is("TRANSACTION")))) {
         i++; var block = new List<Stmt>();
         while (More(toks, ref i) && !toks[i].Is("END")) block.Add(ParseOne(toks, ref i));
         if (i >= toks.Count) throw Syntax(null);
         i++; return new Stmt { Block = block };
      }
      if (t.Is("IF")) {
         i++; var s = new Stmt { Cond = Plain(toks, ref i) };
         if (s.Cond.Count == 0) throw Syntax(i < toks.Count ? toks[i] : null);
         s.Then = ParseOne(toks, ref i);
         if (More(toks, ref i) && toks[i].Is("ELSE")) { i++; s.Else = ParseOne(toks, ref i); }
         return s;
      }
      if ((t.Is("CREATE") || t.Is("ALTER")) && next != null && (next.Is("PROC") || next.Is("PROCEDURE"))) {
         var rest = toks.Skip(i).ToList(); i = toks.Count; return new Stmt { Toks = rest };
      }
      var p = Plain(toks, ref i);
      if (p.Count == 0) throw Syntax(t);   // END or ELSE out of place
      return new Stmt { Toks = p };
   }
   /// <summary>The tokens of one plain statement (or an IF condition), up to where the next statement starts.</summary>
   static List<Tok> Plain(List<Tok> toks, ref int i) {
      var cur = new List<Tok>(); int depth = 0, cases = 0;
      for (; i < toks.Count; i++) {
         var t = toks[i];
         if (depth == 0 && cases == 0 && (t.IsOp(";") || t.Is("END") || t.Is("ELSE") || cur.Count > 0 && StartsStatement(cur, t, i + 1 < toks.Count ? toks[i + 1] : null))) break;
         if (t.IsOp("(")) depth++; else if (t.IsOp(")")) depth--; else if (t.Is("CASE")) cases++; else if (t.Is("END")) cases--;
         cur.Add(t);
      }
      return cur;
   }
   /// <summary>Tokens back as T-SQL text that lexes to the same tokens (how a procedure body is kept).</summary>
   public static string Source(IEnumerable<Tok> toks) => string.Join(" ", toks.Select(t => t.K switch {
      K.Str => "'" + t.S.Replace("'", "''") + "'", K.QId => "[" + t.S.Replace("]", "]]") + "]", _ => t.S }));

   static bool StartsStatement(List<Tok> cur, Tok t, Tok next) {
      if (t.K != K.Id) return false;
      var first = cur[0]; var prev = cur[^1];
      bool Top(string w) { int d = 0; foreach (var x in cur) { if (x.IsOp("(")) d++; else if (x.IsOp(")")) d--; else if (d == 0 && x.Is(w)) return true; } return false; }
      switch (t.S.ToUpperInvariant()) {
         case "SELECT": return !(first.Is("INSERT") && !Top("VALUES") && !Top("SELECT")) && !(prev.Is("UNION") || prev.Is("ALL") || prev.Is("EXCEPT") || prev.Is("INTERSECT"));
         case "UPDATE": case "DELETE": return !prev.Is("ON");
         case "SET": return !(first.Is("UPDATE") && !Top("SET"));
         case "ALTER": case "CREATE": case "DROP": return next != null && (next.Is("TABLE") || next.Is("VIEW") || next.Is("PROCEDURE") || next.Is("PROC") || next.Is("INDEX") || next.Is("FUNCTION") || next.Is("TRIGGER") || next.Is("DATABASE"));
         case "INSERT": case "EXEC": case "EXECUTE": case "USE": case "DECLARE": case "PRINT": case "TRUNCATE": case "COMMIT": case "ROLLBACK": case "BEGIN": case "RETURN": return true;
         case "IF": return !(prev.Is("PROCEDURE") || prev.Is("PROC") || prev.Is("TABLE"));   // not DROP … IF EXISTS
         default: return false;
      }
   }

   public static List<Node> Tree(List<Tok> toks) { int i = 0; return Tree(toks, ref i, null); }
   static List<Node> Tree(List<Tok> toks, ref int i, string until) {
      var r = new List<Node>();
      while (i < toks.Count) {
         var t = toks[i++];
         if (until == ")" && t.IsOp(")") || until == "END" && t.Is("END")) return r;
         if (t.IsOp("(")) r.Add(new Node { Kids = Tree(toks, ref i, ")") });
         else if (t.Is("CASE")) r.Add(new Node { IsCase = true, Kids = Tree(toks, ref i, "END") });
         else r.Add(new Node { T = t });
      }
      return r;
   }
   public static List<List<Node>> Args(List<Node> kids) {   // a group's contents split at top-level commas
      var r = new List<List<Node>> { new() };
      foreach (var k in kids) if (k.IsOp(",")) r.Add(new()); else r[^1].Add(k);
      return r;
   }
   public static string Emit(IEnumerable<Node> nodes) {
      var sb = new StringBuilder();
      foreach (var n in nodes) {
         if (n.IsCase) sb.Append(" CASE ").Append(Emit(n.Kids)).Append(" END");
         else if (n.IsGroup) sb.Append(" (").Append(Emit(n.Kids)).Append(')');
         else sb.Append(' ').Append(EmitTok(n.T));
      }
      return sb.ToString();
   }
   public static string EmitTok(Tok t) => t.K switch {
      K.Str => "'" + t.S.Replace("'", "''") + "'",
      K.QId => "\"" + t.S.Replace("\"", "\"\"") + "\"",
      K.Num when t.S.StartsWith("0x", StringComparison.OrdinalIgnoreCase) => "X'" + (t.S.Length % 2 == 1 ? "0" : "") + t.S[2..] + "'",
      _ => t.S };
   public static string Text(IEnumerable<Node> nodes) => Regex.Replace(Emit(nodes).Trim(), @"\s*([(),])\s*", "$1");

   // ---- Dates: literals as the session's DATEFORMAT reads them, stored as "yyyy-MM-dd HH:mm:ss.fff" ----
   static readonly Regex DateRx = new(@"^\s*(\d{1,4})([/.-])(\d{1,2})\2(\d{1,4})(?:[ T]+(\d{1,2}):(\d{2})(?::(\d{2})(?:\.(\d{1,7}))?)?\s*([AaPp][Mm])?)?\s*$");
   public static bool TryDate(string s, string dateFormat, out DateTime d) {
      d = default; var m = DateRx.Match(s); if (!m.Success) return false;
      int a = int.Parse(m.Groups[1].Value), b = int.Parse(m.Groups[3].Value), c = int.Parse(m.Groups[4].Value), y, mo, da;
      // A literal starting with a four-digit year is always read as year-month-day, although SQL
      // Server reads '2020-01-02' as year-day-month for datetime under DATEFORMAT dmy. Any format
      // other than mdy or ymd falls to the dmy branch, so ydm, myd and dym, which SQL Server
      // accepts, act as dmy.
      if (m.Groups[1].Length == 4) { y = a; mo = b; da = c; }
      else if (m.Groups[4].Length != 4 && m.Groups[4].Length != 2) return false;
      else if (dateFormat == "mdy") { mo = a; da = b; y = c; }
      else if (dateFormat == "ymd") { y = a; mo = b; da = c; }
      else { da = a; mo = b; y = c; }
      if (y < 100) y += y < 50 ? 2000 : 1900;
      if (mo < 1 || mo > 12 || da < 1 || y < 1753 || da > DateTime.DaysInMonth(y, mo)) return false;
      d = new DateTime(y, mo, da);
      if (m.Groups[5].Success) {
         int h = int.Parse(m.Groups[5].Value); string ap = m.Groups[9].Value.ToUpperInvariant();
         if (ap == "PM" && h < 12) h += 12; if (ap == "AM" && h == 12) h = 0;
         d = d.AddHours(h).AddMinutes(int.Parse(m.Groups[6].Value));
         if (m.Groups[7].Success) d = d.AddSeconds(int.Parse(m.Groups[7].Value));
         // The fraction is kept to the tick, with no rounding to the 1/300-second steps of SQL
         // Server's datetime.
         if (m.Groups[8].Success) d = d.AddTicks(long.Parse(m.Groups[8].Value.PadRight(7, '0')));
      }
      return true;
   }
}

/// <summary>Rewrites one DML/SELECT statement into SQLite SQL.</summary>
sealed class Translator {
   readonly Database db; readonly string dateFormat; readonly IDictionary<string, object> pars;
   public readonly List<TableDef> Tables = new();   // catalog tables the statement names
   readonly HashSet<Tok> keepText = new();
   public Translator(Database db, string dateFormat, IDictionary<string, object> pars) { this.db = db; this.dateFormat = dateFormat; this.pars = pars; }

   /// <summary>
   /// Some of these differ from SQL Server: ifnull does not convert to the first argument's type as
   /// ISNULL does, and substr counts a negative start from the end where SUBSTRING clips it.
   /// </summary>
   static readonly Dictionary<string, string> Renamed = new(StringComparer.OrdinalIgnoreCase) {
      ["ISNULL"] = "ifnull", ["LEN"] = "t_len", ["GETDATE"] = "t_getdate", ["CHARINDEX"] = "t_charindex", ["LEFT"] = "t_left",
      ["RIGHT"] = "t_right", ["SUBSTRING"] = "substr", ["SPACE"] = "t_space", ["REPLICATE"] = "t_replicate", ["ASCII"] = "unicode",
      ["DATEADD"] = "t_dateadd", ["DATEDIFF"] = "t_datediff", ["DATENAME"] = "t_datename", ["DATEPART"] = "t_datepart",
      ["YEAR"] = "t_year", ["MONTH"] = "t_month", ["DAY"] = "t_day", ["ROUND"] = "t_round", ["SIGN"] = "t_sign",
      ["SERVERPROPERTY"] = "t_serverproperty", ["DB_NAME"] = "t_dbname", ["NEWID"] = "t_newid", ["FLOOR"] = "t_floor",
      ["CEILING"] = "t_ceiling", ["POWER"] = "t_power", ["STR"] = "t_str", ["CONVERT"] = "t_convert", ["CAST"] = "t_cast" };
   static readonly HashSet<string> StringFuncs = new(StringComparer.OrdinalIgnoreCase) {
      "char", "nchar", "t_left", "t_right", "substr", "upper", "lower", "ltrim", "rtrim", "replace", "t_space", "t_replicate",
      "t_datename", "t_serverproperty", "t_dbname", "t_newid", "t_str" };
   static readonly HashSet<string> Keywords = new(StringComparer.OrdinalIgnoreCase) {
      "SELECT", "FROM", "WHERE", "AND", "OR", "NOT", "IN", "IS", "LIKE", "BETWEEN", "AS", "ON", "JOIN", "INNER", "LEFT", "RIGHT",
      "OUTER", "CROSS", "FULL", "GROUP", "ORDER", "BY", "HAVING", "UNION", "ALL", "DISTINCT", "TOP", "WHEN", "THEN", "ELSE",
      "SET", "VALUES", "INTO", "INSERT", "UPDATE", "DELETE", "ASC", "DESC", "EXISTS", "LIMIT", "ESCAPE", "COLLATE", "EXCEPT", "INTERSECT" };

   public string Translate(List<Tok> toks) {
      var t = new List<Tok>();
      for (int i = 0; i < toks.Count; i++) {   // "dbo.T" → T; "Lib.T" → the table "Lib.T"; "INSERT T" → "INSERT INTO T"; "DELETE T" → "DELETE FROM T"
         if (toks[i].IsName && i + 2 < toks.Count && toks[i + 1].IsOp(".") && db.FindTable(toks[i].S + "." + toks[i + 2].S) is TableDef st) { t.Add(new Tok(K.QId, st.Name)); i += 2; continue; }
         if (toks[i].IsName && toks[i].S.Equals("dbo", StringComparison.OrdinalIgnoreCase) && i + 1 < toks.Count && toks[i + 1].IsOp(".")) { i++; continue; }
         t.Add(toks[i]);
         if (t.Count == 1 && i + 1 < toks.Count && toks[i + 1].IsName && (toks[i].Is("INSERT") && !toks[i + 1].Is("INTO") || toks[i].Is("DELETE") && !toks[i + 1].Is("FROM")))
            t.Add(new Tok(K.Id, toks[i].Is("INSERT") ? "INTO" : "FROM"));
      }
      foreach (var x in t) if (x.IsName && db.FindAny(x.S) is TableDef td && !Tables.Contains(td)) Tables.Add(td);
      foreach (var x in t) if (x.K == K.Var && pars.Keys.FirstOrDefault(k => k.Equals(x.S, StringComparison.OrdinalIgnoreCase)) is string key) x.S = key;
      tree = TSql.Tree(t);
      if (t.Count > 0 && t[0].Is("INSERT")) MarkInsertTexts(tree);
      Level(tree);
      return TSql.Emit(tree).Trim();
   }

   /// <summary>INSERT INTO T (cols) VALUES (…): literals going to text columns stay text even when they look like dates.</summary>
   void MarkInsertTexts(List<Node> tree) {
      int v = tree.FindIndex(n => n.Is("VALUES"));
      if (v < 3 || !tree[v - 1].IsGroup || v + 1 >= tree.Count || !tree[v + 1].IsGroup) return;
      var td = db.FindTable(tree[v - 2].T?.S ?? ""); if (td == null) return;
      var cols = TSql.Args(tree[v - 1].Kids); var vals = TSql.Args(tree[v + 1].Kids);
      for (int i = 0; i < Math.Min(cols.Count, vals.Count); i++)
         if (cols[i].Count == 1 && td.Col(cols[i][0].T?.S ?? "") is ColumnDef c && !c.T.IsDate && vals[i].Count == 1 && vals[i][0].T is Tok s) keepText.Add(s);
   }

   void Level(List<Node> items) {
      // function calls: T-SQL names → SQLite or stand-in functions; datepart and type arguments become strings
      for (int i = 0; i + 1 < items.Count; i++) {
         var f = items[i].T; var g = items[i + 1];
         if (f == null || f.K != K.Id || !g.IsGroup || !Renamed.TryGetValue(f.S, out var nn)) continue;
         if (i > 0 && items[i - 1].IsOp(".")) continue;
         if (f.Is("LEFT") || f.Is("RIGHT")) { if (i + 2 < items.Count && items[i + 2].Is("JOIN")) continue; }
         var args = TSql.Args(g.Kids);
         if (nn is "t_dateadd" or "t_datediff" or "t_datename" or "t_datepart" && args[0].Count == 1 && args[0][0].T is Tok p && p.K == K.Id)
            args[0][0] = new Node { T = new Tok(K.Str, p.S.ToLowerInvariant()) };
         if (nn == "t_convert" && args.Count >= 2) args[0] = new List<Node> { new() { T = new Tok(K.Str, TSql.Text(args[0])) } };
         if (nn == "t_cast") {
            int a = g.Kids.FindLastIndex(k => k.Is("AS"));
            if (a < 0) continue;
            args = new List<List<Node>> { g.Kids.Take(a).ToList(), new() { new Node { T = new Tok(K.Str, TSql.Text(g.Kids.Skip(a + 1))) } } };
         }
         items[i] = new Node { T = new Tok(K.Id, nn) };
         g.Kids = args.SelectMany((x, j) => j == 0 ? x : x.Prepend(new Node { T = new Tok(K.Op, ",") })).ToList();
      }
      // The hints are dropped, so NOLOCK and the like have no effect here.
      for (int i = 0; i < items.Count; i++)   // table hints: WITH (NOLOCK)
         if (items[i].Is("WITH") && i + 1 < items.Count && items[i + 1].IsGroup && items[i + 1].Kids.All(k => k.T?.K == K.Id || k.IsOp(","))) { items.RemoveRange(i, 2); i--; }
      foreach (var n in items) if (n.Kids != null) Level(n.Kids);
      Top(items);
      for (int i = 0; i < items.Count; i++)
         if (items[i].T is Tok s && s.K == K.Str && !keepText.Contains(s) && TSql.TryDate(s.S, dateFormat, out var d) && !TextContext(items, i))
            items[i] = new Node { T = new Tok(K.Str, Conv.Canon(d)) };
      Concat(items);
   }

   /// <summary>SELECT [DISTINCT] TOP n … → SELECT [DISTINCT] … LIMIT n.</summary>
   void Top(List<Node> items) {
      for (int i = 0; i < items.Count; i++) {
         if (!items[i].Is("SELECT")) continue;
         int j = i + 1; if (j < items.Count && (items[j].Is("DISTINCT") || items[j].Is("ALL"))) j++;
         if (j + 1 >= items.Count || !items[j].Is("TOP")) continue;
         var n = items[j + 1]; items.RemoveRange(j, 2);
         // PERCENT is removed, so TOP 10 PERCENT gives ten rows, where SQL Server gives ten
         // percent of them.
         if (j < items.Count && items[j].Is("PERCENT")) items.RemoveAt(j);
         int end = j; while (end < items.Count && !(items[end].Is("UNION") || items[end].Is("EXCEPT") || items[end].Is("INTERSECT"))) end++;
         items.InsertRange(end, new[] { new Node { T = new Tok(K.Id, "LIMIT") }, n });
      }
   }

   /// <summary>Whether a date-looking string literal is compared with, or assigned to, a column that is not a date.</summary>
   bool TextContext(List<Node> items, int i) {
      for (int j = i - 1, seen = 0; j >= 0 && seen < 8; j--, seen++) {
         var n = items[j];
         if (n.T == null) return false;
         if (n.T.K == K.Op && n.T.S is "=" or "<>" or "!=" or "<" or ">" or "<=" or ">=" or "," || n.T.K is K.Str or K.Num || n.Is("BETWEEN") || n.Is("AND") || n.Is("NOT") || n.Is("IN")) continue;
         if (n.T.IsName && !Keywords.Contains(n.T.S)) return Column(n.T.S) is ColumnDef c && !c.T.IsDate;
         return false;
      }
      return false;
   }

   List<Node> tree;
   /// <summary>The top-level select list: each item's expression and whether it has an alias; stops at a '*'.</summary>
   public List<(List<Node> expr, bool alias)> SelectItems() {
      var r = new List<(List<Node>, bool)>();
      int s = tree.FindIndex(n => n.Is("SELECT")); if (s < 0) return r;
      var list = new List<Node>();
      foreach (var n in tree.Skip(s + 1)) { if (n.Is("FROM") || n.Is("WHERE") || n.Is("UNION") || n.Is("ORDER") || n.Is("GROUP") || n.Is("LIMIT")) break; list.Add(n); }
      if (list.Count > 0 && list[0].Is("DISTINCT") || list.Count > 0 && list[0].Is("ALL")) list.RemoveAt(0);
      foreach (var item in TSql.Args(list)) {
         if (item.Count == 0 || item[^1].IsOp("*")) break;
         if (item.Count >= 2 && item[^2].Is("AS")) r.Add((item.Take(item.Count - 2).ToList(), true));
         else if (item.Count >= 2 && item[^1].T is Tok a && (a.K == K.QId || a.K == K.Id && !Keywords.Contains(a.S)) && !item[^2].IsOp(".")) r.Add((item.Take(item.Count - 1).ToList(), true));
         else r.Add((item, false));
      }
      return r;
   }
   /// <summary>The SQL Server type of a select-list expression, where its form tells it.</summary>
   public SqlType TypeOf(List<Node> e) {
      if (e.Count == 1 && e[0].T is Tok t) {
         // The N prefix is lost in lexing, so N'…' is typed varchar here, where SQL Server types
         // it nvarchar.
         if (t.K == K.Str) return new SqlType("varchar", Math.Max(1, t.S.Length));
         // Every literal without a dot is int here, while SQL Server types integers beyond the int
         // range as numeric and 1e5 as float.
         if (t.K == K.Num) return t.S.Contains('.') ? new SqlType("numeric", 0, Math.Max(t.S.Length - 1, 1), t.S.Length - t.S.IndexOf('.') - 1) : new SqlType("int");
         if (t.IsName) return Column(t.S)?.T;
         return null;
      }
      if (e.Count == 1 && e[0].IsGroup) return TypeOf(e[0].Kids);
      if (e.Count == 1 && e[0].IsCase) {   // the type of the first THEN
         int th = e[0].Kids.FindIndex(k => k.Is("THEN")); if (th < 0) return null;
         return TypeOf(e[0].Kids.Skip(th + 1).TakeWhile(k => !k.Is("WHEN") && !k.Is("ELSE")).ToList());
      }
      if (e.Count == 3 && e[1].IsOp(".") && e[2].T is Tok c) return Column(c.S)?.T;
      if (e.Count == 2 && e[0].T is Tok f && f.K == K.Id && e[1].IsGroup) {
         var args = TSql.Args(e[1].Kids);
         switch (f.S.ToLowerInvariant()) {
            case "max": case "min": case "sum": case "avg": case "ifnull": case "coalesce": case "upper": case "lower": case "ltrim": case "rtrim":
            case "t_left": case "t_right": case "substr": case "replace": case "t_round": case "abs": case "t_floor": case "t_ceiling": return TypeOf(args[0]);
            case "count": case "t_len": case "t_charindex": case "t_datediff": case "t_datepart": case "t_year": case "t_month": case "t_day": case "unicode": case "t_sign": return new SqlType("int");
            case "t_getdate": case "t_dateadd": return new SqlType("datetime");
            case "char": return new SqlType("char", 1);
            case "t_space": case "t_replicate": return new SqlType("varchar", 8000);
            case "t_datename": return new SqlType("nvarchar", 30);
            case "t_dbname": case "t_serverproperty": return new SqlType("nvarchar", 128);
            case "t_newid": return new SqlType("uniqueidentifier");
            case "t_cast": return SqlType.Parse(args[1][0].T.S);
            case "t_convert": return SqlType.Parse(args[0][0].T.S);
         }
         return null;
      }
      // operator chains: a string concatenation is as long as its parts; arithmetic takes the highest-ranked operand type
      var parts = new List<List<Node>> { new() };
      foreach (var n in e) if (n.T?.K == K.Op && n.T.S is "||" or "+" or "-" or "*" or "/" or "%") parts.Add(new()); else parts[^1].Add(n);
      var types = parts.Where(p => p.Count > 0).Select(TypeOf).ToList();
      if (parts.Count == 1) return null;
      if (e.Any(n => n.IsOp("||"))) return new SqlType("varchar", Math.Clamp(types.Sum(x => x == null ? 30 : x.IsChar ? (x.IsLong ? 8000 : x.Len) : 30), 1, 8000));
      string[] rank = { "datetime", "smalldatetime", "float", "real", "decimal", "numeric", "money", "smallmoney", "bigint", "int", "smallint", "tinyint", "bit" };
      // The operand's type is returned as it is, with no new precision or scale worked out for
      // decimal results as SQL Server does.
      return types.Where(x => x != null && rank.Contains(x.Name)).OrderBy(x => Array.IndexOf(rank, x.Name)).FirstOrDefault();
   }

   public ColumnDef Column(string name) {
      foreach (var t in Tables) if (t.Col(name) is ColumnDef c) return c;
      return null;
   }

   /// <summary>Turns "+" into "||" in each chain of operands where one operand is a string.</summary>
   void Concat(List<Node> items) {
      var chain = new List<int>(); bool lastWasOperand = false;
      // A chain with any string operand is joined as text, so '1' + 2 gives '12', where SQL Server
      // converts the string to int and gives 3.
      void Close() {
         if (chain.Any(k => items[k].IsOp("+")) && chain.Any(k => Stringy(items, k)))
            foreach (int k in chain) if (items[k].IsOp("+")) items[k] = new Node { T = new Tok(K.Op, "||") };
         chain.Clear(); lastWasOperand = false;
      }
      for (int i = 0; i < items.Count; i++) {
         var n = items[i];
         bool op = n.T != null && n.T.K == K.Op && n.T.S is "+" or "-" or "*" or "/" or "%";
         bool dot = n.IsOp(".") || (i > 0 && items[i - 1].IsOp("."));
         bool call = n.IsGroup && i > 0 && items[i - 1].T is Tok f && f.K == K.Id && !Keywords.Contains(f.S);
         bool operand = !op && (n.Kids != null || n.T.K is K.Str or K.Num or K.Var or K.QId || n.T.K == K.Id && !Keywords.Contains(n.T.S) || n.Is("NULL"));
         if (dot || call) { chain.Add(i); continue; }
         if (op) { chain.Add(i); lastWasOperand = false; continue; }
         if (operand) { if (lastWasOperand) Close(); chain.Add(i); lastWasOperand = true; continue; }
         Close();
      }
      Close();
   }
   bool Stringy(List<Node> items, int k) {
      var n = items[k];
      if (n.T != null) {
         if (n.T.K == K.Str) return true;
         if (n.T.K == K.Var) return !pars.TryGetValue(n.T.S, out var v) || v is string;
         if (n.T.IsName && !(k + 1 < items.Count && items[k + 1].IsGroup)) return Column(n.T.S) is ColumnDef c && c.T.IsChar;
         if (n.T.K == K.Id && k + 1 < items.Count && items[k + 1].IsGroup) {
            string f = n.T.S; var args = TSql.Args(items[k + 1].Kids);
            if (StringFuncs.Contains(f)) return true;
            if (f is "t_cast" or "t_convert") return SqlType.Parse(args[f == "t_cast" ? 1 : 0].FirstOrDefault()?.T?.S ?? "").IsChar;
            if (f.Equals("ifnull", StringComparison.OrdinalIgnoreCase) || f.Equals("coalesce", StringComparison.OrdinalIgnoreCase)) return args[0].Count > 0 && Stringy(args[0], 0);
            return false;
         }
         return false;
      }
      if (n.IsGroup) return n.Kids.Count > 0 && Enumerable.Range(0, n.Kids.Count).Any(j => !n.Kids[j].IsOp("+") && Stringy(n.Kids, j));
      for (int j = 0; j + 1 < n.Kids.Count; j++)   // CASE: a string after THEN or ELSE
         if ((n.Kids[j].Is("THEN") || n.Kids[j].Is("ELSE")) && Stringy(n.Kids, j + 1)) return true;
      return false;
   }
}
