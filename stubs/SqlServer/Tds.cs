// Part of the SQL Server stand-in (SQL Server cannot run here): the TDS wire format, written from the
// public MS-TDS specification. Packets, the tokens the stand-in sends, and the values of RPC parameters.
using System.Buffers.Binary;
using System.Text;

/// <summary>A T-SQL column type as declared (name, length, precision, scale).</summary>
sealed class SqlType {
   public string Name; public int Len; public int Prec; public int Scale;
   public SqlType(string name, int len = 0, int prec = 0, int scale = 0) {
      Name = name.ToLowerInvariant(); Len = len; Prec = prec; Scale = scale;
      if (Name == "sysname") { Name = "nvarchar"; Len = 128; }
      if (Name == "rowversion") Name = "timestamp";
      if (Name is "numeric" or "decimal" && Prec == 0) { Prec = 18; }
      if (IsChar && Len == 0) Len = 1;
   }
   public bool IsChar => Name is "char" or "varchar" or "nchar" or "nvarchar" or "text" or "ntext";
   public bool IsUnicode => Name is "nchar" or "nvarchar" or "ntext";
   public bool IsDate => Name is "datetime" or "smalldatetime" or "date" or "datetime2";
   public bool IsInt => Name is "int" or "bigint" or "smallint" or "tinyint" or "bit";
   public bool IsBinary => Name is "binary" or "varbinary" or "image" or "timestamp";
   public bool IsLong => Name is "text" or "ntext" or "image" || Len < 0;   // Len -1 = (max)
   /// <summary>The SQLite column type whose affinity stores this type.</summary>
   public string Affinity => IsInt ? "INT" : IsChar || IsDate || Name == "uniqueidentifier" ? "TEXT"
      : Name is "float" or "real" ? "REAL" : IsBinary ? "BLOB" : "NUMERIC";
   public override string ToString() => Name switch {
      "char" or "varchar" or "nchar" or "nvarchar" or "binary" or "varbinary" => $"{Name}({(Len < 0 ? "max" : Len)})",
      "decimal" or "numeric" => $"{Name}({Prec},{Scale})",
      _ => Name };
   public static SqlType Parse(string s) {   // "varchar(10)", "decimal(18, 2)", "int"
      var m = System.Text.RegularExpressions.Regex.Match(s.Trim(), @"^([A-Za-z_ ]+?)\s*(?:\(\s*(\w+)\s*(?:,\s*(\d+)\s*)?\))?$");
      if (!m.Success) return new SqlType(s.Trim());
      string a = m.Groups[2].Value, b = m.Groups[3].Value, n = m.Groups[1].Value.Trim().ToLowerInvariant();
      int x = a == "" ? 0 : a.Equals("max", StringComparison.OrdinalIgnoreCase) ? -1 : int.Parse(a);
      if (n is "decimal" or "numeric") return new SqlType(n, 0, x, b == "" ? 0 : int.Parse(b));
      // A varchar, nvarchar or varbinary parsed with no length gets 30 here wherever it appears.
      // SQL Server gives 30 only in CAST and CONVERT, and gives 1 to such a type in a declaration.
      if (n is "varchar" or "nvarchar" or "varbinary" && x == 0 && a == "") x = 30;
      return new SqlType(n, x);
   }
}

/// <summary>Reads client messages and writes server replies, packet by packet.</summary>
sealed class TdsConn {
   readonly Stream s;
   public int PacketSize = 4096;
   public uint Version = 0x74000004;   // TDS version agreed at login
   public bool V72 => Version >= 0x72000000;
   public bool ResetRequested;
   public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };   // SQL_Latin1_General_CP1_CI_AS
   public static readonly Encoding Ansi = Encoding.GetEncoding(1252);
   public TdsConn(Stream stream) { s = stream; }

   public (byte type, byte[] data) Read() {
      var body = new MemoryStream(); byte type = 0; var hdr = new byte[8];
      while (true) {
         if (!Fill(hdr)) return (0, null);
         type = hdr[0]; int len = BinaryPrimitives.ReadUInt16BigEndian(hdr.AsSpan(2));
         if ((hdr[1] & 0x08) != 0) ResetRequested = true;
         var buf = new byte[len - 8]; if (!Fill(buf)) return (0, null);
         body.Write(buf);
         if ((hdr[1] & 0x01) != 0) return (type, body.ToArray());
      }
   }
   bool Fill(byte[] b) {
      for (int o = 0; o < b.Length;) { int n = s.Read(b, o, b.Length - o); if (n <= 0) return false; o += n; }
      return true;
   }
   public void Send(byte type, byte[] data) {
      int max = PacketSize - 8, o = 0; byte id = 1;
      do {
         int n = Math.Min(max, data.Length - o); var p = new byte[n + 8];
         p[0] = type; p[1] = (byte)(o + n >= data.Length ? 1 : 0);
         // Bytes 4 and 5 of the header, the SPID, stay zero in every packet sent here, while SQL
         // Server puts the session's SPID in the header of its replies.
         BinaryPrimitives.WriteUInt16BigEndian(p.AsSpan(2), (ushort)(n + 8)); p[6] = id++;
         Array.Copy(data, o, p, 8, n); s.Write(p); o += n;
      } while (o < data.Length);
      s.Flush();
   }
}

/// <summary>Builds the token stream of one reply.</summary>
sealed class TdsWriter {
   public readonly MemoryStream M = new(); readonly bool v72;
   public TdsWriter(bool v72) { this.v72 = v72; }
   public void U8(int v) => M.WriteByte((byte)v);
   public void U16(int v) { Span<byte> b = stackalloc byte[2]; BinaryPrimitives.WriteUInt16LittleEndian(b, (ushort)v); M.Write(b); }
   public void I32(int v) { Span<byte> b = stackalloc byte[4]; BinaryPrimitives.WriteInt32LittleEndian(b, v); M.Write(b); }
   public void I64(long v) { Span<byte> b = stackalloc byte[8]; BinaryPrimitives.WriteInt64LittleEndian(b, v); M.Write(b); }
   public void Bytes(byte[] b) => M.Write(b);
   public void BVarChar(string s) { U8(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
   public void USVarChar(string s) { U16(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
   /// <summary>Writes a token whose body starts with a 2-byte length.</summary>
   public void Token(int token, Action<TdsWriter> body) {
      var t = new TdsWriter(v72); body(t); U8(token); U16((int)t.M.Length); t.M.WriteTo(M);
   }
   public void EnvChange(int type, string nv, string ov) => Token(0xE3, w => { w.U8(type); w.BVarChar(nv); w.BVarChar(ov); });
   public void Message(bool error, int number, int state, int cls, string msg, string server) => Token(error ? 0xAA : 0xAB, w => {
      // The procedure name is always empty and the line number always 1 here; SQL Server reports
      // the procedure and the line the message came from.
      w.I32(number); w.U8(state); w.U8(cls); w.USVarChar(msg); w.BVarChar(server); w.BVarChar("");
      if (v72) w.I32(1); else w.U16(1);
   });
   public const int DoneMore = 1, DoneError = 2, DoneCount = 0x10, DoneAttn = 0x20;
   long lastDone = -1;
   public void Done(int token, int status, int curCmd, long count) {
      lastDone = M.Position; U8(token); U16(status); U16(curCmd); if (v72) I64(count); else I32((int)count);
   }
   /// <summary>Ends a batch: the last DONE written loses DONE_MORE, or a DONE is written when there was none.</summary>
   public void EndBatch(bool error) { if (lastDone < 0) Done(0xFD, error ? DoneError : 0, 0, 0); else M.GetBuffer()[lastDone + 1] &= 0xFE; }
   /// <summary>RETURNVALUE: an OUTPUT parameter of a procedure called by RPC.</summary>
   public void ReturnValue(int ordinal, string name, SqlType t, object v) {
      U8(0xAC); U16(ordinal); BVarChar(name); U8(1); if (v72) I32(0); else U16(0); U16(1);
      TypeInfo(t, true); Value(t, v, true);
   }

   public void ColMetadata(IList<ResultColumn> cols) {
      U8(0x81); U16(cols.Count);
      foreach (var c in cols) {
         int userType = c.Type.Name == "timestamp" ? 80 : 0;
         if (v72) I32(userType); else U16(userType);
         int flags = (c.Nullable ? 1 : 0) | (c.ReadOnly ? 0 : 8) | (c.Identity ? 0x10 : 0) | (c.Expression ? 0x20 : 0)
                     | (c.IsKey ? 0x4000 : 0);
         U16(flags); TypeInfo(c.Type, c.Nullable);
         if (c.Type.IsLong) { if (v72) U8(1); USVarChar(c.BaseTable ?? ""); }
         BVarChar(c.Name);
      }
   }
   /// <summary>TYPE_INFO of a column type (MS-TDS 2.2.5.4, 2.2.5.5).</summary>
   void TypeInfo(SqlType t, bool nullable) {
      if (!nullable && Fixed(t) is int f) { U8(f); return; }   // NOT NULL columns go as the fixed-length types, as SQL Server sends them
      switch (t.Name) {
         case "int": U8(0x26); U8(4); break;
         case "bigint": U8(0x26); U8(8); break;
         case "smallint": U8(0x26); U8(2); break;
         case "tinyint": U8(0x26); U8(1); break;
         case "bit": U8(0x68); U8(1); break;
         case "float": U8(0x6D); U8(8); break;
         case "real": U8(0x6D); U8(4); break;
         case "money": U8(0x6E); U8(8); break;
         case "smallmoney": U8(0x6E); U8(4); break;
         // The maximum length is always 17 here, and Value always sends all 17 bytes. SQL Server
         // sends 5, 9, 13 or 17 according to the precision, for example 5 for decimal(9,2).
         case "decimal": case "numeric": U8(t.Name == "decimal" ? 0x6A : 0x6C); U8(17); U8(t.Prec); U8(t.Scale); break;
         case "smalldatetime": U8(0x6F); U8(4); break;
         // date and datetime2 columns go out as datetime here (and as the fixed datetime type when
         // NOT NULL), so a date carries a midnight time and datetime2 is cut to datetime's
         // 1/300-second steps. SQL Server sends them to TDS 7.3 and later clients as the date and
         // datetime2 types.
         case "datetime": case "date": case "datetime2": U8(0x6F); U8(8); break;
         case "uniqueidentifier": U8(0x24); U8(16); break;
         case "timestamp": U8(0xAD); U16(8); break;
         case "binary": U8(0xAD); U16(t.Len); break;
         case "varbinary" when t.Len > 0: U8(0xA5); U16(t.Len); break;
         // The (max) types go out as the old types here: varbinary(max) as image, nvarchar(max) as
         // ntext below, and varchar(max) as text in the default case. SQL Server sends them to TDS
         // 7.2 and later clients as varbinary, nvarchar and varchar with length 0xFFFF and PLP
         // data.
         case "image": case "varbinary": U8(0x22); I32(int.MaxValue); break;
         // Every character column carries this one collation here, whatever collation it was
         // declared with, while SQL Server sends each column's own collation.
         case "char": U8(0xAF); U16(t.Len); Bytes(TdsConn.Collation); break;
         case "nchar": U8(0xEF); U16(t.Len * 2); Bytes(TdsConn.Collation); break;
         case "varchar" when t.Len > 0: U8(0xA7); U16(t.Len); Bytes(TdsConn.Collation); break;
         case "nvarchar" when t.Len > 0: U8(0xE7); U16(t.Len * 2); Bytes(TdsConn.Collation); break;
         case "ntext": case "nvarchar": U8(0x63); I32(int.MaxValue); Bytes(TdsConn.Collation); break;
         default: U8(0x23); I32(int.MaxValue); Bytes(TdsConn.Collation); break;   // text, varchar(max)
      }
   }
   static int? Fixed(SqlType t) => t.Name switch {
      "int" => 0x38, "bigint" => 0x7F, "smallint" => 0x34, "tinyint" => 0x30, "bit" => 0x32, "float" => 0x3E, "real" => 0x3B,
      "money" => 0x3C, "smallmoney" => 0x7A, "smalldatetime" => 0x3A, "datetime" or "date" or "datetime2" => 0x3D, _ => null };
   public void Row(IList<ResultColumn> cols, object[] row) {
      U8(0xD1);
      for (int i = 0; i < cols.Count; i++) Value(cols[i].Type, row[i], cols[i].Nullable || Fixed(cols[i].Type) == null);
   }
   void Value(SqlType t, object v, bool lenPrefix) {
      bool isNull = v == null || v is DBNull;
      if (isNull && !lenPrefix) throw new FormatException("NULL in a NOT NULL column");
      void L(int n) { if (lenPrefix) U8(n); }   // the length byte of a nullable type
      switch (t.Name) {
         case "int": case "bigint": case "smallint": case "tinyint": {
            int n = t.Name switch { "int" => 4, "bigint" => 8, "smallint" => 2, _ => 1 };
            if (isNull) { U8(0); break; }
            long x = Conv.ToLong(v); L(n); if (n == 4) x = checked((int)x); else if (n == 2) x = checked((short)x); else if (n == 1) x = checked((byte)x);
            if (n == 8) I64(x); else if (n == 4) I32((int)x); else if (n == 2) U16((int)x); else U8((int)x);
            break;
         }
         case "bit": if (isNull) U8(0); else { L(1); U8(Conv.ToLong(v) != 0 ? 1 : 0); } break;
         case "float": if (isNull) U8(0); else { L(8); I64(BitConverter.DoubleToInt64Bits(Conv.ToDouble(v))); } break;
         case "real": if (isNull) U8(0); else { L(4); I32(BitConverter.SingleToInt32Bits((float)Conv.ToDouble(v))); } break;
         case "money": case "smallmoney": {
            if (isNull) { U8(0); break; }
            long x = (long)Math.Round(Conv.ToDecimal(v) * 10000m);
            if (t.Name == "smallmoney") { L(4); I32((int)x); } else { L(8); I32((int)(x >> 32)); I32((int)x); }
            break;
         }
         case "decimal": case "numeric": {
            if (isNull) { U8(0); break; }
            decimal d = Conv.ToDecimal(v);
            var bits = decimal.GetBits(decimal.Round(Math.Abs(d) * Pow10(t.Scale), MidpointRounding.AwayFromZero));
            U8(17); U8(d < 0 ? 0 : 1); I32(bits[0]); I32(bits[1]); I32(bits[2]); I32(0);
            break;
         }
         case "smalldatetime": case "datetime": case "date": case "datetime2": {
            if (isNull) { U8(0); break; }
            var dt = Conv.ToDate(v); var day0 = new DateTime(1900, 1, 1);
            if (t.Name == "smalldatetime") {
               var m = dt.AddSeconds(30); L(4); U16((m.Date - day0).Days); U16(m.Hour * 60 + m.Minute);
            } else {
               int days = (dt.Date - day0).Days; long ticks = (long)Math.Round(dt.TimeOfDay.TotalMilliseconds * 0.3);
               if (ticks >= 25920000) { days++; ticks = 0; }
               L(8); I32(days); I32((int)ticks);
            }
            break;
         }
         case "uniqueidentifier": if (isNull) U8(0); else { U8(16); Bytes(Guid.Parse(v.ToString()).ToByteArray()); } break;
         case "timestamp": case "binary": case "varbinary" when t.Len > 0: {
            if (isNull) { U16(0xFFFF); break; }
            var b = Conv.ToBytes(v);
            if (t.Name != "varbinary") { int n = t.Name == "timestamp" ? 8 : t.Len; Array.Resize(ref b, n); }
            U16(b.Length); Bytes(b); break;
         }
         case "char": case "varchar" when t.Len > 0: case "nchar": case "nvarchar" when t.Len > 0: {
            if (isNull) { U16(0xFFFF); break; }
            string s = Conv.ToStr(v);
            if (t.Name is "char" or "nchar" && s.Length < t.Len) s = s.PadRight(t.Len);
            var b = t.IsUnicode ? Encoding.Unicode.GetBytes(s) : TdsConn.Ansi.GetBytes(s);
            U16(b.Length); Bytes(b); break;
         }
         default: {   // text, ntext, image and the (max) types: a text pointer, a timestamp and the data
            if (isNull) { U8(0); break; }
            var b = t.IsBinary ? Conv.ToBytes(v) : t.IsUnicode || t.Name == "nvarchar" ? Encoding.Unicode.GetBytes(Conv.ToStr(v)) : TdsConn.Ansi.GetBytes(Conv.ToStr(v));
            // The text pointer and the timestamp are all zeros here, unlike SQL Server, which
            // sends a real text pointer and timestamp for a value that is not null.
            U8(16); Bytes(new byte[16]); Bytes(new byte[8]); I32(b.Length); Bytes(b); break;
         }
      }
   }
   static decimal Pow10(int n) { decimal r = 1; for (int i = 0; i < n; i++) r *= 10; return r; }
}

/// <summary>Reads the body of a client message (LOGIN7, SQLBatch, RPC).</summary>
sealed class TdsReader {
   readonly byte[] b; public int Pos;
   public TdsReader(byte[] data, int pos = 0) { b = data; Pos = pos; }
   public bool End => Pos >= b.Length;
   public int U8() => b[Pos++];
   public int U16() { int v = BinaryPrimitives.ReadUInt16LittleEndian(b.AsSpan(Pos)); Pos += 2; return v; }
   public int I32() { int v = BinaryPrimitives.ReadInt32LittleEndian(b.AsSpan(Pos)); Pos += 4; return v; }
   public long I64() { long v = BinaryPrimitives.ReadInt64LittleEndian(b.AsSpan(Pos)); Pos += 8; return v; }
   public byte[] Bytes(int n) { var r = b.AsSpan(Pos, n).ToArray(); Pos += n; return r; }
   public string UStr(int chars) => Encoding.Unicode.GetString(Bytes(chars * 2));
   public void SkipAllHeaders() { int total = BinaryPrimitives.ReadInt32LittleEndian(b.AsSpan(Pos)); Pos += total; }

   /// <summary>Reads one RPC parameter: its TYPE_INFO, then its value, turned into a value SQLite can bind.</summary>
   public (string name, object value, bool isString, bool output) Param() {
      string name = UStr(U8()); bool output = (U8() & 1) != 0;   // status flags: by reference (OUTPUT)
      int type = U8(); object v; bool str = false;
      switch (type) {
         case 0x1F: v = null; break;   // NULL type
         case 0x30: v = (long)U8(); break;
         case 0x32: v = (long)(U8() != 0 ? 1 : 0); break;
         case 0x34: v = (long)(short)U16(); break;
         case 0x38: v = (long)I32(); break;
         case 0x7F: v = I64(); break;
         case 0x3B: v = (double)BitConverter.Int32BitsToSingle(I32()); break;
         case 0x3E: v = BitConverter.Int64BitsToDouble(I64()); break;
         case 0x3C: v = Money(8); break;
         case 0x7A: v = Money(4); break;
         case 0x3D: v = DateTimeVal(8); break;
         case 0x3A: v = DateTimeVal(4); break;
         case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24: {   // nullable fixed types, 1-byte length
            U8(); int n = U8();
            if (n == 0) v = null;
            else if (type == 0x26) v = n switch { 1 => (long)U8(), 2 => (long)(short)U16(), 4 => (long)I32(), _ => I64() };
            else if (type == 0x68) v = (long)(U8() != 0 ? 1 : 0);
            else if (type == 0x6D) v = n == 4 ? BitConverter.Int32BitsToSingle(I32()) : BitConverter.Int64BitsToDouble(I64());
            else if (type == 0x6E) v = Money(n);
            else if (type == 0x6F) v = DateTimeVal(n);
            else v = new Guid(Bytes(16)).ToString().ToUpperInvariant();
            break;
         }
         case 0x6A: case 0x6C: {   // decimal, numeric
            U8(); U8(); int scale = U8(); int n = U8();
            if (n == 0) { v = null; break; }
            int sign = U8(); var mag = Bytes(n - 1); Array.Resize(ref mag, 16);
            var d = new decimal(BitConverter.ToInt32(mag, 0), BitConverter.ToInt32(mag, 4), BitConverter.ToInt32(mag, 8), sign == 0, (byte)scale);
            v = (double)d; break;
         }
         case 0x28: { int n = U8(); v = n == 0 ? null : Conv.Canon(new DateTime(1, 1, 1).AddDays(Bytes(3).Select((x, i) => x << (8 * i)).Sum())); break; }
         case 0x29: case 0x2A: case 0x2B: {   // time, datetime2, datetimeoffset
            int scale = U8(); int n = U8();
            if (n == 0) { v = null; break; }
            var raw = Bytes(n); int tl = scale <= 2 ? 3 : scale <= 4 ? 4 : 5; long t = 0;
            for (int i = tl - 1; i >= 0; i--) t = t << 8 | raw[i];
            var time = TimeSpan.FromTicks(t * (long)Math.Pow(10, 7 - scale));
            if (type == 0x29) { v = time.ToString(@"hh\:mm\:ss\.fff"); break; }
            int days = raw[tl] | raw[tl + 1] << 8 | raw[tl + 2] << 16;
            v = Conv.Canon(new DateTime(1, 1, 1).AddDays(days) + time); break;
         }
         case 0xA5: case 0xA7: case 0xAD: case 0xAF: case 0xE7: case 0xEF: {   // 2-byte length types
            int max = U16(); bool chr = type is 0xA7 or 0xAF or 0xE7 or 0xEF; if (chr) Bytes(5);
            byte[] data;
            if (max == 0xFFFF) data = Plp();
            else { int n = U16(); data = n == 0xFFFF ? null : Bytes(n); }
            str = chr;
            v = data == null ? null : !chr ? data : type is 0xE7 or 0xEF ? Encoding.Unicode.GetString(data) : TdsConn.Ansi.GetString(data);
            break;
         }
         case 0x22: case 0x23: case 0x63: {   // image, text, ntext
            I32(); if (type != 0x22) Bytes(5);
            int n = I32(); var data = n == -1 ? null : Bytes(n); str = type != 0x22;
            v = data == null ? null : type == 0x22 ? data : type == 0x63 ? Encoding.Unicode.GetString(data) : TdsConn.Ansi.GetString(data);
            break;
         }
         default: throw new NotSupportedException($"RPC parameter type 0x{type:X2} is not handled by the stand-in");
      }
      return (name, v, str, output);
   }
   byte[] Plp() {
      long total = I64(); if (total == -1) return null;
      var ms = new MemoryStream();
      for (int n = I32(); n != 0; n = I32()) ms.Write(Bytes(n));
      return ms.ToArray();
   }
   double Money(int n) => n == 4 ? I32() / 10000.0 : (double)(((long)I32() << 32 | (uint)I32()) / 10000m);
   string DateTimeVal(int n) {
      var day0 = new DateTime(1900, 1, 1);
      if (n == 4) { int d = U16(), m = U16(); return Conv.Canon(day0.AddDays(d).AddMinutes(m)); }
      int days = I32(); long ticks = (uint)I32();
      return Conv.Canon(day0.AddDays(days).AddTicks((long)(ticks * 10000000m / 300m)));
   }
}
