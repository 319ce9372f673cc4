// Part of the SQL Server stand-in (SQL Server cannot run here): one client connection — pre-login, LOGIN7,
// SQL batches, RPC (sp_executesql, stored procedures), attention — and the session settings SQL Server keeps per connection.
using System.Text;

/// <summary>
/// Serves one TDS connection. Run reads client messages in a loop and answers pre-login, LOGIN7,
/// SQL batches, RPCs and attention; the loop ends when Read gives no data or a login fails. Batch
/// and sp_executesql text is lexed and parsed by TSql into statements. Run and Call execute these
/// against the Database under its lock, gathering every token of a request in one TdsWriter that is
/// sent as a single reply. The SET options kept in the fields are restored on a reset request.
/// </summary>
sealed class Session {
   readonly TdsConn c; Database db; string user; bool failed;
   public string DateFormat = "mdy"; public bool FmtOnly, Browse, NoCount;
   const string ServerName = "SQLSTANDIN";
   public Session(Stream s) { c = new TdsConn(s); }

   public void Run() {
      while (true) {
         var (type, data) = c.Read();
         if (data == null) return;
         if (c.ResetRequested) { DateFormat = "mdy"; FmtOnly = Browse = NoCount = false; c.ResetRequested = false; }
         switch (type) {
            case 0x12: PreLogin(); break;
            case 0x10: if (!Login(data)) return; break;
            case 0x01: { var r = new TdsReader(data); if (c.V72) r.SkipAllHeaders(); Execute(r.UStr((data.Length - r.Pos) / 2), new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase), false); break; }
            case 0x03: Rpc(data); break;
            case 0x06: { var w = new TdsWriter(c.V72); w.Done(0xFD, TdsWriter.DoneAttn, 0, 0); c.Send(4, w.M.ToArray()); break; }
            default: SendError(50000, $"The SQL Server stand-in does not handle TDS messages of type 0x{type:X2}.", 16); break;
         }
      }
   }

   void PreLogin() {   // VERSION, ENCRYPTION = not supported, INSTOPT, THREADID, MARS = off
      var opts = new (byte tok, byte[] data)[] { (0, new byte[] { 10, 50, 0x17, 0x70, 0, 0 }), (1, new byte[] { 2 }), (2, new byte[] { 0 }), (3, Array.Empty<byte>()), (4, new byte[] { 0 }) };
      var m = new MemoryStream(); int off = opts.Length * 5 + 1;
      foreach (var (tok, d) in opts) { m.WriteByte(tok); m.WriteByte((byte)(off >> 8)); m.WriteByte((byte)off); m.WriteByte((byte)(d.Length >> 8)); m.WriteByte((byte)d.Length); off += d.Length; }
      m.WriteByte(0xFF); foreach (var (_, d) in opts) m.Write(d);
      c.Send(4, m.ToArray());
   }

   bool Login(byte[] data) {
      var r = new TdsReader(data);
      string Str(int at, bool pwd = false) {
         r.Pos = at; int off = r.U16(), len = r.U16(); var b = new TdsReader(data, off).Bytes(len * 2);
         if (pwd) for (int i = 0; i < b.Length; i++) { int x = b[i] ^ 0xA5; b[i] = (byte)((x << 4 | x >> 4) & 0xFF); }
         return Encoding.Unicode.GetString(b);
      }
      r.Pos = 4; c.Version = (uint)r.I32(); int packet = r.I32();
      r.Pos = 25; bool integrated = (r.U8() & 0x80) != 0;
      user = Str(40); string pwd = Str(44, true), dbName = Str(68);
      if (dbName == "") dbName = "master";
      // Integrated (Windows) logins are always refused here, unlike SQL Server, which can
      // authenticate them.
      if (integrated || !Program.Logins.TryGetValue(user, out var expected) || expected != pwd) {
         SendError(18456, $"Login failed for user '{user}'.", 14, 1);
         Console.WriteLine($"login refused for '{user}'");
         return false;
      }
      db = Database.Open(dbName, Program.DataDir);
      if (packet >= 512 && packet <= 32767) c.PacketSize = packet;
      var w = new TdsWriter(c.V72);
      w.EnvChange(1, db.Name, "master");
      w.Message(false, 5701, 2, 0, $"Changed database context to '{db.Name}'.", ServerName);
      w.Token(0xE3, t => { t.U8(7); t.U8(5); t.Bytes(TdsConn.Collation); t.U8(0); });
      w.EnvChange(2, "us_english", "");
      w.Message(false, 5703, 1, 0, "Changed language setting to us_english.", ServerName);
      w.Token(0xAD, t => {
         // The client's own TDS version is echoed back, unlike SQL Server, which answers with the
         // version it negotiates.
         t.U8(1); var v = BitConverter.GetBytes(c.Version); Array.Reverse(v); t.Bytes(v);
         t.BVarChar("Microsoft SQL Server"); t.U8(10); t.U8(50); t.U8(6000 >> 8); t.U8(6000 & 0xFF);
      });
      w.EnvChange(4, c.PacketSize.ToString(), "4096");
      w.Done(0xFD, 0, 0, 0);
      c.Send(4, w.M.ToArray());
      if (Program.Trace) Console.WriteLine($"login '{user}' to '{db.Name}', TDS 0x{c.Version:X8}, packet {c.PacketSize}");
      return true;
   }

   void Rpc(byte[] data) {
      var r = new TdsReader(data); if (c.V72) r.SkipAllHeaders();
      int nameLen = r.U16(); string proc;
      // Only ProcID 10 is mapped; SQL Server also runs the other special procedures sent by ID,
      // such as sp_prepexec, which become names like "#13" here.
      if (nameLen == 0xFFFF) { int id = r.U16(); proc = id == 10 ? "sp_executesql" : "#" + id; } else proc = r.UStr(nameLen);
      r.U16();
      var ps = new List<(string name, object value, bool isString, bool output)>();
      try { while (!r.End && data[r.Pos] != 0x80 && data[r.Pos] != 0xFF) ps.Add(r.Param()); }
      catch (Exception e) { SendError(8016, e.Message, 16); return; }
      var pars = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
      if (proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase)) {
         if (ps.Count == 0) { SendError(201, "Procedure or function 'sp_executesql' expects parameter '@statement', which was not supplied.", 16); return; }
         // The @params definitions are skipped, so values keep the types they were sent with,
         // unlike SQL Server, which converts them to the declared types.
         foreach (var p in ps.Skip(2)) pars[p.name] = p.value;
         Execute(Conv.ToStr(ps[0].value) ?? "", pars, true);
      } else if (UserProc(proc) is ProcDef pd) {
         if (Program.Trace) Console.WriteLine($"rpc> {pd.Name} " + string.Join(", ", ps.Select(p => $"{p.name}={Conv.ToStr(p.value) ?? "NULL"}{(p.output ? " OUTPUT" : "")}")));
         var w = new TdsWriter(c.V72); failed = false;
         Call(w, pd, ps.Select(p => (p.name == "" ? null : p.name, p.value, p.output ? p.name : null)).ToList(), pars, true);
         c.Send(4, w.M.ToArray());
      } else {
         foreach (var p in ps) pars[p.name] = p.value;
         Execute("EXEC " + proc + " " + string.Join(", ", ps.Where(p => p.name != "").Select(p => p.name + " = " + p.name)), pars, true);
      }
   }

   /// <summary>Runs a batch (or the statement of an RPC) and sends every statement's tokens.</summary>
   void Execute(string sql, Dictionary<string, object> pars, bool rpc) {
      if (Program.Trace) Console.WriteLine((rpc ? "rpc> " : "sql> ") + sql + (pars.Count > 0 ? "  [" + string.Join(", ", pars.Select(p => $"{p.Key}={Conv.ToStr(p.Value) ?? "NULL"}")) + "]" : ""));
      var w = new TdsWriter(c.V72); failed = false;
      List<Stmt> stmts;
      try { stmts = TSql.Parse(TSql.Lex(sql)); } catch (Exception e) { stmts = new(); failed = true; Error(w, e as SqlError ?? new SqlError(102, e.Message, 15)); }
      Run(w, stmts, pars, rpc ? 0xFF : 0xFD);
      if (rpc) { w.U8(0x79); w.I32(failed ? -6 : 0); w.Done(0xFE, failed ? TdsWriter.DoneError : 0, 0, 0); }
      else w.EndBatch(failed);
      c.Send(4, w.M.ToArray());
   }

   /// <summary>Runs statements of a batch or procedure, sending each one's tokens; a RETURN ends them, giving its status.</summary>
   int? Run(TdsWriter w, List<Stmt> stmts, Dictionary<string, object> vars, int done) {
      foreach (var st in stmts) {
         try {
            if (st.Block != null) { if (Run(w, st.Block, vars, done) is int r) return r; continue; }
            if (st.Cond != null) {
               bool yes; lock (db.Lock) yes = db.Test(st.Cond, this, vars);
               if ((yes ? st.Then : st.Else) is Stmt b && Run(w, new() { b }, vars, done) is int r) return r;
               continue;
            }
            var toks = st.Toks;
            if (toks[0].Is("RETURN")) lock (db.Lock) return toks.Count > 1 ? (int)Conv.ToLong(db.Eval(toks.Skip(1).ToList(), this, vars) ?? 0L) : 0;
            if (toks[0].Is("EXEC") || toks[0].Is("EXECUTE")) {
               var (name, args) = db.ExecArgs(toks, vars);
               if (UserProc(name) is ProcDef pd) { Call(w, pd, args, vars, false); continue; }
            }
            var res = Set(toks);
            if (res == null) lock (db.Lock) res = db.Run(toks, this, vars);
            if (res.Rs != null) Result(w, res.Rs);
            w.Done(done, TdsWriter.DoneMore | (res.Count >= 0 && !NoCount ? TdsWriter.DoneCount : 0), res.Cmd, Math.Max(res.Count, 0));
         } catch (Exception e) {
            // Every error ends only its own statement and the loop goes on, while SQL Server
            // aborts the whole batch for some errors, such as conversion failures.
            failed = true;
            Error(w, e as SqlError ?? new SqlError(50000, e.Message, 16));
            if (Program.Trace) Console.WriteLine("  error: " + e.Message);
            w.Done(done, TdsWriter.DoneMore | TdsWriter.DoneError, 0, 0);
         }
      }
      return null;
   }
   ProcDef UserProc(string name) { lock (db.Lock) return db.FindProc(TSql.Lex(name).LastOrDefault(t => t.IsName)?.S ?? name); }

   /// <summary>Runs a stored procedure: its parameters from the arguments (by name or position) or their defaults, its
   /// statements (DONEINPROC each), then RETURNSTATUS, the OUTPUT parameters (RETURNVALUE on an RPC) and DONEPROC.</summary>
   void Call(TdsWriter w, ProcDef p, List<(string name, object value, string outVar)> args, Dictionary<string, object> outer, bool rpc) {
      var vars = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase); var bound = new ParamDef[args.Count];
      bool failedBefore = failed, noCount = NoCount; failed = false; int? status = null;
      try {
         lock (db.Lock) {
            for (int a = 0; a < args.Count; a++) {
               bound[a] = args[a].name == null ? (a < p.Params.Count ? p.Params[a] : throw new SqlError(8144, $"Procedure or function {p.Name} has too many arguments specified."))
                  : p.Params.Find(x => x.Name.Equals(args[a].name, StringComparison.OrdinalIgnoreCase)) ?? throw new SqlError(8145, $"{args[a].name} is not a parameter for procedure {p.Name}.");
               vars[bound[a].Name] = db.Coerce(args[a].value, bound[a].T);
            }
            foreach (var x in p.Params.Where(x => !vars.ContainsKey(x.Name)))
               vars[x.Name] = x.Default != null ? db.Coerce(db.Eval(TSql.Lex(x.Default), this, vars), x.T)
                  : x.Output ? null : throw new SqlError(201, $"Procedure or function '{p.Name}' expects parameter '{x.Name}', which was not supplied.", 16, 4);
         }
         status = Run(w, TSql.Parse(TSql.Lex(p.Body)), vars, 0xFF) ?? 0;
      } catch (Exception e) { failed = true; Error(w, e as SqlError ?? new SqlError(50000, e.Message, 16)); }
      NoCount = noCount;
      if (status is int rs) {
         w.U8(0x79); w.I32(rs);
         for (int a = 0; a < args.Count; a++)
            if (args[a].outVar != null && bound[a].Output) {
               if (rpc) w.ReturnValue(a, args[a].name ?? bound[a].Name, bound[a].T, vars[bound[a].Name]);
               else outer[args[a].outVar] = vars[bound[a].Name];
            }
      }
      w.Done(0xFE, (rpc ? 0 : TdsWriter.DoneMore) | (failed ? TdsWriter.DoneError : 0), 0, 0);
      failed |= failedBefore;
   }
   void Error(TdsWriter w, SqlError e) => w.Message(true, e.Number, e.State, e.Class, e.Message, ServerName);
   void SendError(int number, string msg, int cls, int state = 1) {
      var w = new TdsWriter(c.V72); w.Message(true, number, state, cls, msg, ServerName); w.Done(0xFD, TdsWriter.DoneError, 0, 0); c.Send(4, w.M.ToArray());
   }

   /// <summary>COLMETADATA, in browse mode TABNAME and COLINFO (base tables and key columns), then the rows.</summary>
   void Result(TdsWriter w, ResultSet rs) {
      var t = new TdsWriter(c.V72);
      t.ColMetadata(rs.Cols);
      if (Browse) {
         var tables = rs.Cols.Where(x => x.BaseTable != null).Select(x => x.BaseTable).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
         t.Token(0xA4, x => { foreach (var n in tables) { if (c.Version >= 0x71000000) x.U8(1); x.USVarChar(n); } });
         t.Token(0xA5, x => {
            for (int i = 0; i < rs.Cols.Count; i++) {
               var col = rs.Cols[i]; bool diff = col.BaseColumn != null && col.BaseColumn != col.Name;
               x.U8(i + 1); x.U8(col.BaseTable == null ? 0 : tables.FindIndex(n => n.Equals(col.BaseTable, StringComparison.OrdinalIgnoreCase)) + 1);
               x.U8((col.Expression ? 4 : 0) | (col.IsKey ? 8 : 0) | (diff ? 0x20 : 0));
               if (diff) x.BVarChar(col.BaseColumn);
            }
         });
      }
      foreach (var row in rs.Rows) {
         try { t.Row(rs.Cols, row); }
         catch (OverflowException) { throw new SqlError(8115, "Arithmetic overflow error converting expression to a result column's data type."); }
         catch (Exception e) when (e is FormatException or InvalidCastException) {
            throw new SqlError(245, $"Conversion failed when converting a value of the result to the column's data type ({e.Message}).");
         }
      }
      t.M.WriteTo(w.M);
   }

   /// <summary>SET statements: the ones that change how the session works are kept here; others are accepted.</summary>
   StmtResult Set(List<Tok> st) {
      if (!st[0].Is("SET") || st.Count < 2) return null;
      string opt = st[1].S.ToUpperInvariant(), val = st.Count > 2 ? st[2].S.ToLowerInvariant() : "";
      switch (opt) {
         case "DATEFORMAT": DateFormat = val; break;
         case "FMTONLY": FmtOnly = val == "on"; break;
         case "NO_BROWSETABLE": Browse = val == "on"; break;
         case "NOCOUNT": NoCount = val == "on"; break;
         // Any other option is accepted and ignored, unlike SQL Server, which applies it or
         // rejects an unknown one.
         default: if (st[1].K != K.Id) return null; break;   // SET @var = … is not handled
      }
      return new StmtResult();
   }
}
