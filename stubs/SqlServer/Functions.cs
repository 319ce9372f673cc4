// Part of the SQL Server stand-in (SQL Server cannot run here): the T-SQL functions and the case-insensitive,
// trailing-blank-insensitive collation (like SQL_Latin1_General_CP1_CI_AS), registered on the SQLite connection.
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

/// <summary>
/// Registers T-SQL functions and a TSQL collation on a SQLite connection; most functions return
/// null when a main argument is null.
/// </summary>
static class Functions {
   static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
   static bool N(object v) => Conv.IsNull(v);
   static string S(object v) => Conv.ToStr(v);
   static int I(object v) => (int)Conv.ToLong(v);
   static DateTime D(object v, Database db) => v is string s && TSql.TryDate(s, db.DateFormat, out var d) ? d : Conv.ToDate(v);

   public static void Register(SqliteConnection cn, Database db) {
      cn.CreateCollation("TSQL", (a, b) => string.Compare(a.TrimEnd(' '), b.TrimEnd(' '), StringComparison.OrdinalIgnoreCase));
      cn.CreateFunction("like", (object p, object v) => N(p) || N(v) ? null : (object)(Like(S(p), null).IsMatch(S(v)) ? 1L : 0L));
      cn.CreateFunction("like", (object p, object v, object e) => N(p) || N(v) ? null : (object)(Like(S(p), S(e)).IsMatch(S(v)) ? 1L : 0L));
      cn.CreateFunction("t_len", (object v) => N(v) ? null : (object)(long)S(v).TrimEnd(' ').Length);
      cn.CreateFunction("t_getdate", () => Conv.Canon(DateTime.Now), false);
      // An empty search string gives the start position here, whereas SQL Server's CHARINDEX
      // returns 0.
      cn.CreateFunction("t_charindex", (object[] a) => N(a[0]) || N(a[1]) ? null
         : (object)(long)(S(a[1]).IndexOf(S(a[0]), Math.Clamp(a.Length > 2 ? I(a[2]) - 1 : 0, 0, S(a[1]).Length), StringComparison.OrdinalIgnoreCase) + 1));
      // A negative length gives an empty string here, in LEFT and in RIGHT on the next line,
      // whereas SQL Server raises an error.
      cn.CreateFunction("t_left", (object v, object n) => N(v) ? null : S(v)[..Math.Clamp(I(n), 0, S(v).Length)]);
      cn.CreateFunction("t_right", (object v, object n) => N(v) ? null : S(v)[(S(v).Length - Math.Clamp(I(n), 0, S(v).Length))..]);
      // A negative count gives an empty string here, whereas SQL Server's SPACE returns null.
      cn.CreateFunction("t_space", (object n) => N(n) ? null : new string(' ', Math.Max(0, I(n))));
      // A negative count gives an empty string here, whereas SQL Server's REPLICATE returns null.
      cn.CreateFunction("t_replicate", (object v, object n) => N(v) ? null : string.Concat(Enumerable.Repeat(S(v), Math.Max(0, I(n)))));
      cn.CreateFunction("t_round", (object[] a) => {
         if (N(a[0])) return null;
         int n = I(a[1]); bool trunc = a.Length > 2 && I(a[2]) != 0; decimal f = (decimal)Math.Pow(10, n), x = Conv.ToDecimal(a[0]) * f;
         x = trunc ? decimal.Truncate(x) : decimal.Round(x, MidpointRounding.AwayFromZero);
         return a[0] is long ? (object)(long)(x / f) : (double)(x / f);
      });
      cn.CreateFunction("t_sign", (object v) => N(v) ? null : v is long l ? Math.Sign(l) : (object)(double)Math.Sign(Conv.ToDouble(v)));
      cn.CreateFunction("t_floor", (object v) => N(v) ? null : v is long ? v : Math.Floor(Conv.ToDouble(v)));
      cn.CreateFunction("t_ceiling", (object v) => N(v) ? null : v is long ? v : Math.Ceiling(Conv.ToDouble(v)));
      cn.CreateFunction("t_power", (object v, object e) => N(v) || N(e) ? null : (object)Math.Pow(Conv.ToDouble(v), Conv.ToDouble(e)));
      // A width too small for the number leaves the text whole here, whereas SQL Server's STR
      // returns asterisks.
      cn.CreateFunction("t_str", (object[] a) => N(a[0]) ? null : Conv.ToDouble(a[0]).ToString("F" + (a.Length > 2 ? I(a[2]) : 0), Inv).PadLeft(a.Length > 1 ? I(a[1]) : 10));
      cn.CreateFunction("t_year", (object v) => N(v) ? null : (object)(long)D(v, db).Year);
      cn.CreateFunction("t_month", (object v) => N(v) ? null : (object)(long)D(v, db).Month);
      cn.CreateFunction("t_day", (object v) => N(v) ? null : (object)(long)D(v, db).Day);
      cn.CreateFunction("t_dateadd", (object p, object n, object v) => N(v) || N(n) ? null : Conv.Canon(DateAdd(S(p), I(n), D(v, db))));
      cn.CreateFunction("t_datediff", (object p, object a, object b) => N(a) || N(b) ? null : (object)DateDiff(S(p), D(a, db), D(b, db)));
      cn.CreateFunction("t_datepart", (object p, object v) => N(v) ? null : (object)DatePart(S(p), D(v, db)));
      cn.CreateFunction("t_datename", (object p, object v) => N(v) ? null : Part(S(p)) switch {
         "dw" => D(v, db).DayOfWeek.ToString(), "mm" => D(v, db).ToString("MMMM", Inv), var x => DatePart(x, D(v, db)).ToString(Inv) });
      cn.CreateFunction("t_cast", (object v, object type) => Convert(v, SqlType.Parse(S(type)), 0, db));
      cn.CreateFunction("t_convert", (object[] a) => Convert(a[1], SqlType.Parse(S(a[0])), a.Length > 2 && !N(a[2]) ? I(a[2]) : 0, db));
      cn.CreateFunction("t_serverproperty", (object p) => S(p)?.ToLowerInvariant() switch {
         "productversion" => "10.50.6000.34", "productlevel" => "SP3", "edition" => "Express Edition",
         "servername" or "machinename" => Environment.MachineName, "collation" => "SQL_Latin1_General_CP1_CI_AS", "engineedition" => (object)4L, _ => null });
      cn.CreateFunction("t_dbname", () => db.Name);
      cn.CreateFunction("t_newid", () => Guid.NewGuid().ToString().ToUpperInvariant(), false);
      cn.CreateFunction("t_ts", (object v) => Conv.ToBytes(Conv.ToLong(v)));
   }

   static readonly Dictionary<string, Regex> likeCache = new();
   /// <summary>A T-SQL LIKE pattern (%, _, [set], [^set]) as a case-insensitive regular expression.</summary>
   static Regex Like(string p, string esc) {
      string key = p + "\0" + esc;
      lock (likeCache) {
         if (likeCache.TryGetValue(key, out var rx)) return rx;
         var sb = new StringBuilder("^");
         for (int i = 0; i < p.Length; i++) {
            char c = p[i];
            if (esc != null && esc.Length == 1 && c == esc[0] && i + 1 < p.Length) sb.Append(Regex.Escape(p[++i].ToString()));
            else if (c == '%') sb.Append(".*");
            else if (c == '_') sb.Append('.');
            else if (c == '[' && p.IndexOf(']', i + 1) is int e && e > i) { string set = p[(i + 1)..e]; sb.Append('[').Append(set.StartsWith('^') ? "^" + Regex.Escape(set[1..]).Replace("\\-", "-") : Regex.Escape(set).Replace("\\-", "-")).Append(']'); i = e; }
            else sb.Append(Regex.Escape(c.ToString()));
         }
         sb.Append(@"\s*$");   // trailing blanks of the value do not matter, as in SQL Server
         return likeCache[key] = new Regex(sb.ToString(), RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant);
      }
   }

   static string Part(string p) => p.ToLowerInvariant() switch {
      "year" or "yy" or "yyyy" => "yy", "quarter" or "qq" or "q" => "qq", "month" or "mm" or "m" => "mm", "dayofyear" or "dy" or "y" => "dy",
      "day" or "dd" or "d" => "dd", "week" or "wk" or "ww" => "wk", "weekday" or "dw" or "w" => "dw", "hour" or "hh" => "hh",
      "minute" or "mi" or "n" => "mi", "second" or "ss" or "s" => "ss", "millisecond" or "ms" => "ms", var x => x };
   static DateTime DateAdd(string p, int n, DateTime d) => Part(p) switch {
      "yy" => d.AddYears(n), "qq" => d.AddMonths(3 * n), "mm" => d.AddMonths(n), "wk" => d.AddDays(7 * n), "hh" => d.AddHours(n),
      "mi" => d.AddMinutes(n), "ss" => d.AddSeconds(n), "ms" => d.AddMilliseconds(n), _ => d.AddDays(n) };
   static long DateDiff(string p, DateTime a, DateTime b) => Part(p) switch {
      "yy" => b.Year - a.Year, "qq" => (b.Year - a.Year) * 4 + (b.Month - 1) / 3 - (a.Month - 1) / 3, "mm" => (b.Year - a.Year) * 12 + b.Month - a.Month,
      "wk" => ((b.Date - b.Date.AddDays(-(int)b.DayOfWeek)) - (a.Date - a.Date.AddDays(-(int)a.DayOfWeek)) + (b.Date - a.Date)).Days / 7,
      "hh" => (long)(Trunc(b, 36000000000) - Trunc(a, 36000000000)).TotalHours, "mi" => (long)(Trunc(b, 600000000) - Trunc(a, 600000000)).TotalMinutes,
      "ss" => (long)(Trunc(b, 10000000) - Trunc(a, 10000000)).TotalSeconds, "ms" => (long)(b - a).TotalMilliseconds, _ => (b.Date - a.Date).Days };
   static DateTime Trunc(DateTime d, long ticks) => new(d.Ticks - d.Ticks % ticks);
   static long DatePart(string p, DateTime d) => Part(p) switch {
      "yy" => d.Year, "qq" => (d.Month - 1) / 3 + 1, "mm" => d.Month, "dy" => d.DayOfYear, "wk" => (d.DayOfYear + (int)new DateTime(d.Year, 1, 1).DayOfWeek - 1) / 7 + 1,
      "dw" => (int)d.DayOfWeek + 1, "hh" => d.Hour, "mi" => d.Minute, "ss" => d.Second, "ms" => d.Millisecond, _ => d.Day };

   /// <summary>CAST / CONVERT to a T-SQL type, with CONVERT's date styles.</summary>
   public static object Convert(object v, SqlType t, int style, Database db) {
      if (N(v)) return null;
      try {
         // A string with a decimal point, such as '1.5', is converted through double here, whereas
         // SQL Server rejects it for an integer type.
         if (t.IsInt) return t.Name == "bit" ? (Conv.ToDouble(v) != 0 ? 1L : 0L) : Conv.ToLong(v is string s0 && s0.Contains('.') ? (object)Conv.ToDouble(v) : v);
         if (t.Name is "float" or "real") return Conv.ToDouble(v);
         // The result is a double here, not an exact decimal as in SQL Server.
         if (t.Name is "money" or "smallmoney" or "decimal" or "numeric")
            return (double)decimal.Round(Conv.ToDecimal(v), t.Name.EndsWith("money") ? 4 : t.Scale, MidpointRounding.AwayFromZero);
         if (t.IsDate) {
            if (v is string s && style is 103 or 3 or 104 or 105 && TSql.TryDate(s, "dmy", out var dmy)) return Conv.Canon(dmy);
            if (v is string s2 && style is 101 or 1 && TSql.TryDate(s2, "mdy", out var mdy)) return Conv.Canon(mdy);
            var d = D(v, db); if (t.Name == "smalldatetime") d = d.AddSeconds(30);
            return Conv.Canon(t.Name == "smalldatetime" ? new DateTime(d.Ticks - d.Ticks % 600000000) : t.Name == "date" ? d.Date : d);
         }
         if (t.IsChar) {
            string r;
            // SQL Server's default style pads the day and hour with blanks ("Jan  1"), and it
            // turns a whole float such as 3 into "3"; here there is no padding, and that float
            // gives "3.0".
            if (v is string s && s.Length >= 19 && DateTime.TryParseExact(s[..Math.Min(23, s.Length)], "yyyy-MM-dd HH:mm:ss.fff", Inv, DateTimeStyles.None, out var d))
               r = style switch {
                  103 => d.ToString("dd/MM/yyyy", Inv), 3 => d.ToString("dd/MM/yy", Inv), 101 => d.ToString("MM/dd/yyyy", Inv), 1 => d.ToString("MM/dd/yy", Inv),
                  104 => d.ToString("dd.MM.yyyy", Inv), 105 => d.ToString("dd-MM-yyyy", Inv), 112 => d.ToString("yyyyMMdd", Inv), 108 => d.ToString("HH:mm:ss", Inv),
                  120 => d.ToString("yyyy-MM-dd HH:mm:ss", Inv), 121 => d.ToString("yyyy-MM-dd HH:mm:ss.fff", Inv), 23 => d.ToString("yyyy-MM-dd", Inv),
                  126 => d.ToString("yyyy-MM-ddTHH:mm:ss.fff", Inv), _ => d.ToString("MMM d yyyy h:mmtt", Inv) };
            else r = v is double x ? x.ToString(x == Math.Floor(x) && Math.Abs(x) < 1e15 ? "0.0#####" : "0.##########", Inv) : S(v);
            return t.Len > 0 && r.Length > t.Len ? r[..t.Len] : r;
         }
         return v;
      } catch (FormatException) {
         throw new SqliteException($"Conversion failed when converting the value '{S(v)}' to data type {t.Name}.", 1);
      }
   }
}
