/*
 * Builds SQL text for either a Microsoft Access or a SQL Server database: column types, function
 * calls, quoted literals and filter conditions. The database type is fixed when an instance is
 * built. Most operations come in pairs: a protected method that takes the database type explicitly
 * and switches on it, and a public wrapper that passes CurrentDbType. Filter builders such as the
 * WithAnd, WithOperators and Between families grow a condition string step by step. Each call
 * takes the text built so far and returns it with one more condition, joined by a logical
 * operator. A switch with no branch for the type calls ProgrammerSintaxMissing, and most such
 * methods then return an empty string.
 */
using System;
using System.Text;
using System.Globalization;
using TelneVan.Base;
using System.Diagnostics;

namespace TelneVan.DbAdo {
   /// <summary>
   /// Holds only a database type and a server date format. Both fields are assigned only in the
   /// constructors, so one instance always produces SQL for the same dialect and date format.
   /// </summary>
   public class QAdvSql {
      /// <summary>
      /// Read through CurrentDbType by every public wrapper to pick the dialect branch. IIF also
      /// reads it directly.
      /// </summary>
      private eDataBaseType mCurrentDbType;
      /// <summary>
      /// Used in two ways. SetDateFormat() maps it to a SET DATEFORMAT order, and the DateTime
      /// overloads without a format use it as the .NET pattern for date literals, so the two
      /// readings must describe the same day, month and year order.
      /// </summary>
      private string mCurrentDateFormat;
      /// <summary>
      /// Private, so an instance cannot be created without a database type and a date format.
      /// </summary>
      private QAdvSql() {
      }
      /// <summary>
      /// Neither argument is checked here. A database type with no written syntax only shows up
      /// later, when a method reports missing syntax for it.
      /// </summary>
      public QAdvSql(eDataBaseType valDbType,string valDateFormatInServer) {
         mCurrentDbType = valDbType;
         mCurrentDateFormat = valDateFormatInServer;
      }
      // Para la conexión de la clave de configuración dada: toma el tipo de base de datos y el
      // formato de fecha de la conexión actual (LibDb.Db); sin ella, SQL Server.
      public QAdvSql(string valConfigKey) {
         mCurrentDbType = eDataBaseType.DbSqlServer;
         mCurrentDateFormat = "";
         if (LibDb.Db != null) {
            mCurrentDbType = LibDb.Db.CurrentDataBaseType();
            mCurrentDateFormat = LibDb.Db.DateFormatInSqlServer;
         }
      }

      public eDataBaseType CurrentDbType {
         get { return mCurrentDbType; }
      }
      public string CurrentDateFormat {
         get { return mCurrentDateFormat; }
      }

      /// <summary>
      /// Reports a switch that has no branch for the given database type. It takes the stack frame
      /// one level up, which is the method whose switch fell through. It then appends a Spanish
      /// message and the type's name from LibEDataBaseType, and passes the whole text to
      /// LibMsg.Programmer.
      /// </summary>
      private void ProgrammerSintaxMissing(eDataBaseType valDbType) {
         StringBuilder vStb = new StringBuilder();
         // StackFrame(1) skips this method itself, so the trace names the caller.
         vStb.Append(new StackTrace(new StackFrame(1)));
         vStb.Append("La sintaxis sql aún  no ha sido escrita para el tipo de base de datos: ");
         vStb.Append(new LibEDataBaseType().ToString((int)valDbType));
         LibMsg.Programmer(vStb.ToString());
      }

      /// <summary>
      /// Concatenation operator with a space on each side: an ampersand on Access, a plus on SQL
      /// Server. SqlValue, Right, Left, the justify helpers and the weekday format in
      /// SqlServerDfFormat use it to join literals and expressions.
      /// </summary>
      protected string CharConcat(eDataBaseType valDbType) {
         switch ((int)valDbType) {
            case (int)eDataBaseType.DbAccess: return " & ";
            case (int)eDataBaseType.DbSqlServer: return " + ";
            default: ProgrammerSintaxMissing(valDbType); return "";
         }
      }
      public string CharConcat() { return CharConcat(CurrentDbType); }

      /// <summary>
      /// Starts a CREATE TABLE statement and leaves the column list to the caller. On SQL Server
      /// the name is qualified with the dbo schema; on Access it is written as given.
      /// </summary>
      protected string CreateTable(eDataBaseType valDbType,string valTableName) {
         switch ((int)valDbType) {
            case (int)eDataBaseType.DbAccess: return " CREATE TABLE " + valTableName;
            case (int)eDataBaseType.DbSqlServer: return " CREATE TABLE dbo." + valTableName;
            default: ProgrammerSintaxMissing(valDbType); return "";
         }
      }
      public string CreateTable(string valTableName) { return CreateTable(CurrentDbType, valTableName); }

      /// <summary>
      /// Auto-increment column type: counter on Access, int IDENTITY on SQL Server with its default
      /// seed and step.
      /// </summary>
      protected string AutoNumericTypeForDb(eDataBaseType valDbType) {
         switch ((int)valDbType) {
            case (int)eDataBaseType.DbAccess: return " counter ";
            case (int)eDataBaseType.DbSqlServer: return " int IDENTITY ";
            default: ProgrammerSintaxMissing(valDbType); return "";
         }
      }
      public string AutoNumericTypeForDb() { return AutoNumericTypeForDb(CurrentDbType); }

      /// <summary>
      /// Fixed-length character type. A length of zero or below becomes 1. Access also caps the
      /// length at 255, while SQL Server takes it as is, so 300 gives char (255) on Access and char
      /// (300) on SQL Server.
      /// </summary>
      protected string CharTypeForDb(eDataBaseType valDbType,short valLength) {
         int vL;
         if (valLength <= 0) vL = 1; else vL = valLength;
         switch ((int)valDbType) {
            case (int)eDataBaseType.DbAccess: {
                  if (vL > 255)
                     vL = 255;
                  return " char (" + vL + ") ";
               }
            case (int)eDataBaseType.DbSqlServer: return " char (" + vL + ") ";
            default: ProgrammerSintaxMissing(valDbType); return "";
         }
      }
      public string CharTypeForDb(short valLength) { return CharTypeForDb(CurrentDbType, valLength); }

      /// <summary>
      /// Same length rules as CharTypeForDb, for variable-length columns. A length of 0 gives
      /// varchar (1) in both dialects. A length of 1000 gives varchar (255) on Access and varchar
      /// (1000) on SQL Server.
      /// </summary>
      protected string VarCharTypeForDb(eDataBaseType valDbType, int valLength) {
         int vL;
         if (valLength <= 0) vL = 1; else vL = valLength;
         switch ((int)valDbType) {
            case (int)eDataBaseType.DbAccess: {
                  if (vL > 255)
                     vL = 255;
                  return " varchar (" + vL + ") ";
               }
            case (int)eDataBaseType.DbSqlServer: return " varchar (" + vL + ") ";
            default: ProgrammerSintaxMissing(valDbType); return "";
         }
      }
      public string VarCharTypeForDb(int valLength) { return VarCharTypeForDb(CurrentDbType, valLength); }

      /// <summary>
      /// Date column type. On SQL Server this is smalldatetime, which stores minutes but not
      /// seconds and covers a narrower range than datetime.
      /// </summary>
      protected string DateTypeForDb(eDataBaseType valDbType) {
         switch ((int)valDbType) {
            case (int)eDataBaseType.DbAccess: return " date ";
            case (int)eDataBaseType.DbSqlServer: return " smalldatetime ";
            default: ProgrammerSintaxMissing(valDbType); return "";
         }
      }
      public string DateTypeForDb() { return DateTypeForDb(CurrentDbType); }

      /// <summary>
      /// Only SQL Server has a branch. On Access this reports missing syntax and yields an empty
      /// string.
      /// </summary>
      protected string HourTypeForDb(eDataBaseType valDbType) {
         switch ((int)valDbType) {
            case (int)eDataBaseType.DbSqlServer: return " datetime ";
            default: ProgrammerSintaxMissing(valDbType); return "";
         }
      }
      public string HourTypeForDb() { return HourTypeForDb(CurrentDbType); }

      /// <summary>
      /// Private. It is reached only through NumericTypeForDb, when no decimal places are asked
      /// for.
      /// </summary>
      private string IntTypeForDb(eDataBaseType valDbType) {
         switch ((int)valDbType) {
            case (int)eDataBaseType.DbAccess: return " int ";
            case (int)eDataBaseType.DbSqlServer: return " int ";
            default: ProgrammerSintaxMissing(valDbType); return "";
         }
      }

      /// <summary>
      /// Money column type: currency on Access, money on SQL Server, both with four fixed decimal
      /// places. NumericTypeForDb reaches it for one to four decimals, and for more decimals when
      /// no length is given.
      /// </summary>
      private string MoneyTypeForDb(eDataBaseType valDbType,int valLength,int valDecimalPlaces) {
         switch ((int)valDbType) {
            case (int)eDataBaseType.DbAccess: return " currency ";
            case (int)eDataBaseType.DbSqlServer: return " money ";
            default: ProgrammerSintaxMissing(valDbType); return "";
         }
      }

      /// <summary>
      /// SQL Server only. With zero decimal places it writes plain decimal, so SQL Server's default
      /// precision and scale apply. Otherwise the scale is one more than the requested decimals,
      /// and the precision adds the integer length on top. For 10 integer digits and 2 decimals,
      /// the scale is 3 and the precision 13, giving decimal(13, 3).
      /// </summary>
      private string DecimalTypeForDb(eDataBaseType valDbType,int valLenOfIntPart,int valDecimalPlaces) {
         int vPrecision;
         int vScale;
         switch ((int)valDbType) {
            case (int)eDataBaseType.DbSqlServer: {
                  if (valDecimalPlaces == 0)
                     return " decimal ";
                  vScale = valDecimalPlaces + 1;
                  vPrecision = vScale + valLenOfIntPart;
                  return " decimal(" + vPrecision.ToString() + ", " + vScale.ToString() + ") ";
               }
            default: ProgrammerSintaxMissing(valDbType); return "";
         }
      }
      public string DecimalTypeForDb(short valLenOfIntPart,short valDecimalPlaces) { return DecimalTypeForDb(CurrentDbType, valLenOfIntPart, valDecimalPlaces); }

      /// <summary>
      /// Chooses the column type from the number of decimals. Zero or fewer gives an integer type;
      /// more than four with a positive length gives decimal; anything else gives the money type.
      /// On SQL Server, (10, 6) gives decimal(17, 7), (10, 2) gives money, and (0, 6) also gives
      /// money because the length is zero. On Access the decimal case reports missing syntax, since
      /// DecimalTypeForDb has no Access branch.
      /// </summary>
      protected string NumericTypeForDb(eDataBaseType valDbType,int valLength,int valDecimalDigits) {
         if (valDecimalDigits <= 0)
            return IntTypeForDb(valDbType);
         if (valDecimalDigits > 4 && valLength > 0) //Para el caso de cantidades que requieren muchos decimales pero no necesitan muchos enteros
            return DecimalTypeForDb(valDbType, valLength, valDecimalDigits);
         return MoneyTypeForDb(valDbType, valLength, valDecimalDigits);
      }
      public string NumericTypeForDb(int valLength,int valDecimalPlaces) { return NumericTypeForDb(CurrentDbType, valLength, valDecimalPlaces); }

      /// <summary>
      /// Boolean column type: yesNo on Access, bit on SQL Server.
      /// </summary>
      protected string BoolTypeForDb(eDataBaseType valDbType) {
         switch ((int)valDbType) {
            case (int)eDataBaseType.DbAccess: return " yesNo ";
            case (int)eDataBaseType.DbSqlServer: return " bit ";
            default: ProgrammerSintaxMissing(valDbType); return "";
         }
      }
      public string BoolTypeForDb() { return BoolTypeForDb(CurrentDbType); }

      /// <summary>
      /// Both dialects use the same keyword. The switch still reports a database type that has no
      /// branch.
      /// </summary>
      protected string TimeStampTypeForDb(eDataBaseType valDbType) {
         switch ((int)valDbType) {
            case (int)eDataBaseType.DbAccess: return " timestamp ";
            case (int)eDataBaseType.DbSqlServer: return " timestamp ";
            default: ProgrammerSintaxMissing(valDbType); return "";
         }
      }
      public string TimeStampTypeForDb() { return TimeStampTypeForDb(CurrentDbType); }

      /// <summary>
      /// Opening word of a conditional expression. IIF adds the rest of the syntax for each
      /// dialect.
      /// </summary>
      protected string ConditionalPrefix(eDataBaseType valDbType) {
         switch ((int)valDbType) {
            case (int)eDataBaseType.DbAccess: return " IIF ";
            case (int)eDataBaseType.DbSqlServer: return " CASE WHEN ";
            default: ProgrammerSintaxMissing(valDbType); return "";
         }
      }
      public string ConditionalPrefix() { return ConditionalPrefix(CurrentDbType); }

      /// <summary>
      /// Maps the stored format text, upper-cased first, onto one of three SQL Server date orders.
      /// MM/DD/YYYY gives mdy, YYYY/MM/DD gives ymd, and every other text gives dmy, an empty one
      /// included. Only exact matches pick mdy or ymd: "mm/dd/yyyy" matches after upper-casing, but
      /// "MM-DD-YYYY" falls through to dmy.
      /// </summary>
      private string SqlServerSetDateFormat(string valServerDateFormat) {
         string vValidE;
         valServerDateFormat = LibString.UCase(valServerDateFormat);
         if (valServerDateFormat == "MM/DD/YYYY")
            vValidE = "mdy";
         else if (valServerDateFormat == "YYYY/MM/DD")
            vValidE = "ymd";
         else
            vValidE = "dmy";
         return "SET DATEFORMAT " + vValidE + " ";
      }
      /// <summary>
      /// Access gets an empty string; its literals from SqlDateValue are #MM/dd/yyyy# text built
      /// with the invariant culture. SQL Server gets a SET DATEFORMAT statement to send before
      /// statements that carry quoted dates.
      /// </summary>
      protected string SetDateFormat(eDataBaseType valDbType, string valServerDateFormat) {
         switch ((int)valDbType) {
            case (int)eDataBaseType.DbAccess: return "";
            case (int)eDataBaseType.DbSqlServer: return SqlServerSetDateFormat(valServerDateFormat);
            default: ProgrammerSintaxMissing(valDbType); return "";
         }
      }
      public string SetDateFormat(string valServerDateFormat) { return SetDateFormat(CurrentDbType, valServerDateFormat); }
      /// <summary>
      /// Uses the format stored at construction, the same one ToSqlValue(DateTime) uses, so the
      /// order set on the server matches the text of the literals.
      /// </summary>
      public string SetDateFormat() { return SetDateFormat(CurrentDbType, CurrentDateFormat); }

      /// <summary>
      /// Character from its numeric code: CHR on Access, CHAR on SQL Server. The byte parameter
      /// keeps the code within 0 to 255.
      /// </summary>
      protected string Char(eDataBaseType valDbType,byte valOrdinal) {
         switch ((int)valDbType) {
            case (int)eDataBaseType.DbAccess: return " CHR(" + valOrdinal + ") ";
            case (int)eDataBaseType.DbSqlServer: return " CHAR(" + valOrdinal + ") ";
            default: ProgrammerSintaxMissing(valDbType); return "";
         }
      }
      public string Char(byte valOrdinal) { return Char(CurrentDbType,valOrdinal); }

      /// <summary>
      /// Quotes a string as an SQL literal. Each apostrophe inside the value is split out: the
      /// literal is closed, joined with the concatenation operator to a Char(39) call, and
      /// reopened. On SQL Server, O'Neil becomes 'O' +  CHAR(39)  + 'Neil'. A value with no
      /// apostrophe is only wrapped, so abc becomes 'abc'.
      /// </summary>
      protected string SqlValue(eDataBaseType valDbType,string valValue) {
         string vValue;
         if (LibString.InStr(valValue, "'", 0) >= 0)
            valValue = LibString.Replace(valValue, "'", "'" + CharConcat(valDbType) + Char((byte)39) + CharConcat(valDbType) + "'");
         vValue = "'" + valValue + "'";
         return vValue;
      }

      /// <summary>
      /// The int is written without quotes through int.ToString. The dialect does not change the
      /// text.
      /// </summary>
      protected string SqlIntValue(eDataBaseType valDbType,int valValue) {
         string vValue;
         vValue = valValue.ToString();
         return vValue;
      }
      /// <summary>
      /// Passes the date through LibConvert.DateToDbValue first, then formats it per dialect.
      /// Access gets month, day and four-digit year between # signs. SQL Server gets the value
      /// formatted with valDateFormatInServer, between single quotes. Any other type reports
      /// missing syntax and returns an empty string.
      /// </summary>
      protected string SqlDateValue(eDataBaseType valDbType,DateTime valValue, string valDateFormatInServer) {
         string vDateValue = "";
         string vDate;
         DateTime vValue;
         vValue = LibConvert.DateToDbValue(valValue);
         if (valDbType == eDataBaseType.DbAccess) {
            // The invariant culture keeps the separators as slashes whatever the machine's
            // regional settings are.
            vDate = vValue.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
            vDateValue = "#" + vDate + "#";
         }
         else if (valDbType == eDataBaseType.DbSqlServer) {
            // The server format is read here as a .NET pattern, where MM means month and mm means
            // minutes. SqlServerSetDateFormat upper-cases the same text before comparing it, so
            // its letter case matters here but not there.
            vDate = vValue.ToString(valDateFormatInServer);
            vDateValue = "'" + vDate + "'";
         }
         else {
            ProgrammerSintaxMissing(valDbType);
         }
         return vDateValue;
      }
      /// <summary>
      /// Writes a bool as the quoted text that LibConvert.BoolToSN returns, so the value is
      /// compared as a string literal rather than as 0 or 1.
      /// </summary>
      protected string SqlDefaultBoolValue(eDataBaseType valDbType,bool valValue) {
         string vValue;
         vValue = SqlValue(valDbType, LibConvert.BoolToSN(valValue));
         return vValue;
      }
      /// <summary>
      /// Each public ToSqlValue overload uses the instance dialect. The DateTime overload without a
      /// format takes the format stored at construction.
      /// </summary>
      public string ToSqlValue(string valValue) { return SqlValue(CurrentDbType, valValue); }
      public string ToSqlValue(int valValue) { return SqlIntValue(CurrentDbType, valValue); }
      /// <summary>
      /// Protected form that lets the filter helpers pass an explicit dialect and date format.
      /// </summary>
      protected string ToSqlValue(eDataBaseType valDbType, DateTime valValue, string valDateFormatInServer) { return SqlDateValue(valDbType, valValue, valDateFormatInServer); }
      public string ToSqlValue(DateTime valValue, string valDateFormatInServer) { return SqlDateValue(CurrentDbType, valValue, valDateFormatInServer); }
      public string ToSqlValue(DateTime valValue) { return SqlDateValue(CurrentDbType, valValue, CurrentDateFormat); }
      public string ToSqlValue(bool valValue) { return SqlDefaultBoolValue(CurrentDbType, valValue); }

      /// <summary>
      /// Upper-case function: UCASE on Access, UPPER on SQL Server.
      /// </summary>
      protected string Ucase(eDataBaseType valDbType,string valExpression) {
         switch ((int)valDbType) {
            case (int)eDataBaseType.DbAccess: return " UCASE (" + valExpression + ") ";
            case (int)eDataBaseType.DbSqlServer: return " UPPER (" + valExpression + ") ";
            default: ProgrammerSintaxMissing(valDbType); return "";
         }
      }
      public string Ucase(string valExpression) { return Ucase(CurrentDbType,valExpression); }

      /// <summary>
      /// The SQL Server form applies RTRIM inside LTRIM, so both ends are trimmed in one
      /// expression.
      /// </summary>
      protected string Trim(eDataBaseType valDbType,string valExpression) {
         switch ((int)valDbType) {
            case (int)eDataBaseType.DbAccess: return " TRIM(" + valExpression + ") ";
            case (int)eDataBaseType.DbSqlServer: return " LTRIM(RTRIM(" + valExpression + ")) ";
            default: ProgrammerSintaxMissing(valDbType); return "";
         }
      }
      public string Trim(string valExpression) { return Trim(CurrentDbType,valExpression); }

      /// <summary>
      /// Substring from a 1-based start. On Access, a length of zero or below drops the length
      /// argument, so MID runs to the end. SUBSTRING on SQL Server needs a length, so 10000 is
      /// written, which reaches the end of any value up to that long. Mid("Code", 3, 0) gives
      /// SUBSTRING(Code, 3, 10000) on SQL Server and MID(Code, 3) on Access.
      /// </summary>
      protected string Mid(eDataBaseType valDbType,string valExpression,int valStart,int valLength) {
         string vValue = "";
         int vL;
         switch ((int)valDbType) {
            case (int)eDataBaseType.DbAccess: {
                  if (valLength <= 0)
                     vValue = " MID(" + valExpression + ", " + valStart + ") ";
                  else
                     vValue = " MID(" + valExpression + ", " + valStart + ", " + valLength + ") ";
                  break;
               }
            case (int)eDataBaseType.DbSqlServer: {
                  if (valLength <= 0)
                     vL = 10000;
                  else
                     vL = valLength;
                  vValue = "SUBSTRING(" + valExpression + ", " + valStart + ", " + vL + ") ";
                  break;
               }
            default: ProgrammerSintaxMissing(valDbType); break;
         }
         return vValue;
      }
      public string Mid(string valExpression,int valStart,int valLength) { return Mid(CurrentDbType, valExpression, valStart, valLength); }

      /// <summary>
      /// Here the start and length are SQL expressions, and only SQL Server is handled. The length
      /// goes through IIF as a parenthesised CASE WHEN length &gt;0 THEN length ELSE 10000 END, so
      /// a length that is zero or negative at run time reads to the end.
      /// </summary>
      protected string Mid(eDataBaseType valDbType,string valExpression, string valStartExpression, string valLengthExpression) {
         string vValue = "";
         switch ((int)valDbType) {
            case (int)eDataBaseType.DbSqlServer:
               vValue = "SUBSTRING(" + valExpression + ", " + valStartExpression + ", " +IIF(valLengthExpression + " >0 ", valLengthExpression, "10000",true) + ") ";
               break;
            default: ProgrammerSintaxMissing(valDbType); break;
         }
         return vValue;
      }
      public string Mid(string valExpression, string valStartExpression, string valLengthExpression) { return Mid(CurrentDbType, valExpression, valStartExpression, valLengthExpression); }

      /// <summary>
      /// Rightmost valLength characters. With an added string, that text is put in quotes in front
      /// of the expression before cutting, which pads on the left. Right("Num", 5, "00000") gives
      /// RIGHT('00000' + Num, 5), so a Num of '42' reads '00042'. The added string is quoted as
      /// given, not through SqlValue, so it must hold no apostrophe. Both branches differ only in
      /// the operator from CharConcat.
      /// </summary>
      protected string Right(eDataBaseType valDbType,string valExpression,int valLength,string valAddedString) {
         switch ((int)valDbType) {
            case (int)eDataBaseType.DbAccess: {
                  if (LibString.Len(valAddedString) == 0)
                     return " RIGHT(" + valExpression + ", " + valLength + ") ";
                  return " RIGHT('" + valAddedString + "'" + CharConcat(valDbType) + valExpression + ", " + valLength + ") ";
               }
            case (int)eDataBaseType.DbSqlServer: {
                  if (LibString.Len(valAddedString) == 0)
                     return " RIGHT(" + valExpression + ", " + valLength + ") ";
                  return " RIGHT('" + valAddedString + "'" + CharConcat(valDbType) + valExpression + ", " + valLength + ") ";
               }
            default: ProgrammerSintaxMissing(valDbType); return "";
         }
      }
      public string Right(string valExpression,int valLength,string valAddedString) { return Right(CurrentDbType,valExpression,valLength,valAddedString); }
      public string Right(string valExpression,int valLength) { return Right(CurrentDbType,valExpression,valLength,""); }

      /// <summary>
      /// Leftmost valLength characters. An added string is appended after the expression, which
      /// pads on the right. Left("Code", 4, "    ") gives LEFT (Code + '    ', 4). As in Right, the
      /// added text must hold no apostrophe.
      /// </summary>
      protected string Left(eDataBaseType valDbType,string valExpression,int valLength,string valAddedString) {
         switch ((int)valDbType) {
            case (int)eDataBaseType.DbAccess: {
                  if (LibString.Len(valAddedString) == 0)
                     return " LEFT (" + valExpression + ", " + valLength + ") ";
                  return " LEFT (" + valExpression + CharConcat(valDbType) + "'" + valAddedString + "', " + valLength + ") ";
               }
            case (int)eDataBaseType.DbSqlServer: {
                  if (LibString.Len(valAddedString) == 0)
                     return " LEFT (" + valExpression + ", " + valLength + ") ";
                  return " LEFT (" + valExpression + CharConcat(valDbType) + "'" + valAddedString + "', " + valLength + ") ";
               }
            default: ProgrammerSintaxMissing(valDbType); return "";
         }
      }
      public string Left(string valExpression,int valLength,string valAddedString) { return Left(CurrentDbType,valExpression,valLength,valAddedString); }
      public string Left(string valExpression,int valLength) { return Left(CurrentDbType,valExpression,valLength,""); }

      /// <summary>
      /// Integer conversion: CINT on Access, CAST AS int on SQL Server. Mod and Div wrap their
      /// results with it.
      /// </summary>
      protected string ToInt(eDataBaseType valDbType,string valExpression) {
         switch ((int)valDbType) {
            case (int)eDataBaseType.DbAccess: return " CINT(" + valExpression + ") ";
            case (int)eDataBaseType.DbSqlServer: return " CAST(" + valExpression + " AS int) ";
            default: ProgrammerSintaxMissing(valDbType); return "";
         }
      }
      public string ToInt(string valExpression) { return ToInt(CurrentDbType,valExpression); }
      /// <summary>
      /// Floating-point conversion: CDBL on Access, CAST AS float on SQL Server.
      /// </summary>
      protected string ToDbl(eDataBaseType valDbType,string valExpression) {
         switch ((int)valDbType) {
            case (int)eDataBaseType.DbAccess: return " CDBL(" + valExpression + ") ";
            case (int)eDataBaseType.DbSqlServer: return " CAST(" + valExpression + " AS float) ";
            default: ProgrammerSintaxMissing(valDbType); return "";
         }
      }
      public string ToDbl(string valExpression) { return ToDbl(CurrentDbType,valExpression); }

      /// <summary>
      /// Money conversion: CCUR on Access, CAST AS money on SQL Server.
      /// </summary>
      protected string ToCur(eDataBaseType valDbType,string valExpression) {
         switch ((int)valDbType) {
            case (int)eDataBaseType.DbAccess: return " CCUR(" + valExpression + ") ";
            case (int)eDataBaseType.DbSqlServer: return " CAST(" + valExpression + " AS money) ";
            default: ProgrammerSintaxMissing(valDbType); return "";
         }
      }
      public string ToCur(string valExpression) { return ToCur(CurrentDbType,valExpression); }          

      /// <summary>
      /// On SQL Server, CONVERT style 103 reads text as day/month/four-digit year, regardless of
      /// the session's SET DATEFORMAT.
      /// </summary>
      protected string ToDate(eDataBaseType valDbType,string valExpression) {
         switch ((int)valDbType) {
            case (int)eDataBaseType.DbAccess: return " CDATE(" + valExpression + ") ";
            case (int)eDataBaseType.DbSqlServer: return " CONVERT(smalldatetime, " + valExpression + ", 103) ";
            default: ProgrammerSintaxMissing(valDbType); return "";
         }
      }
      public string ToDate(string valExpression) { return ToDate(CurrentDbType,valExpression); }

      /// <summary>
      /// On SQL Server, CAST to varchar with no length uses a length of 30, so longer text is cut
      /// at 30 characters.
      /// </summary>
      protected string ToStr(eDataBaseType valDbType,string valExpression) {
         switch ((int)valDbType) {
            case (int)eDataBaseType.DbAccess: return " CSTR(" + valExpression + ") ";
            case (int)eDataBaseType.DbSqlServer: return " CAST(" + valExpression + " AS varchar) ";
            default: ProgrammerSintaxMissing(valDbType); return "";
         }
      }
      public string ToStr(string valExpression) { return ToStr(CurrentDbType,valExpression); }

      /// <summary>
      /// Position of a text within an expression, 1-based, and 0 when the text is not found in
      /// either dialect. The argument order differs: Access writes INSTR(start, source, text) and
      /// SQL Server writes CHARINDEX(text, source, start). Unless valTextToSearchIsFieldName is
      /// true, the searched text is wrapped in quotes as given, so it must hold no apostrophe.
      /// </summary>
      protected string InStr(eDataBaseType valDbType,string valSourceExpression,string valTextToSearch,int valStartIndex,bool valTextToSearchIsFieldName) {
         string vValue = "";
         string vTxt;
         if (!valTextToSearchIsFieldName)
            vTxt = "'" + valTextToSearch + "'";
         else
            vTxt = valTextToSearch;
         switch ((int)valDbType) {
            case (int)eDataBaseType.DbAccess: vValue = " INSTR (" + valStartIndex + ", " + valSourceExpression + ", " + vTxt + ") "; break;
            case (int)eDataBaseType.DbSqlServer: vValue = " CHARINDEX(" + vTxt + ", " + valSourceExpression + ", " + valStartIndex + ") "; break;
            default: ProgrammerSintaxMissing(valDbType); break;
         }
         return vValue;
      }

      public string InStr(string valSourceExpression,string valTextToSearch,int valStartIndex,bool valTextToSearchIsFieldName) {
         return InStr(CurrentDbType,valSourceExpression,valTextToSearch,valStartIndex,valTextToSearchIsFieldName);
      }
      public string InStr(string valSourceExpression,string valTextToSearch,int valStartIndex) {
         return InStr(CurrentDbType,valSourceExpression,valTextToSearch,valStartIndex,false);
      }
      /// <summary>
      /// Starts the search at the first character.
      /// </summary>
      public string InStr(string valSourceExpression,string valTextToSearch) {
         return InStr(CurrentDbType,valSourceExpression,valTextToSearch,1,false);
      }

      /// <summary>
      /// Static alias clause that does not depend on the dialect. The alias is trimmed first. An
      /// empty alias, or NONE in any letter case, gives an empty string; an alias containing a
      /// space is put in brackets. "Total" gives " AS Total" and "Total Amount" gives " AS [Total
      /// Amount] ". The DateAdd overloads without an alias pass NONE to get no clause.
      /// </summary>
      public static string Alias(string valAlias) {
         string vSql = "";
         valAlias = LibString.Trim(valAlias);
         if (LibString.Len(valAlias) > 0 && LibString.UCase(valAlias) != "NONE") {
            vSql = " AS " + valAlias;
            if (LibString.InStr(valAlias, " ") >= 0)
               vSql = " AS [" + valAlias + "] ";
         }
         return vSql;
      }

      /// <summary>
      /// Both dialects use the same YEAR call; the switch only reports unknown types. The alias
      /// clause from Alias follows the call. Month and Day below work the same way.
      /// </summary>
      protected string Year(eDataBaseType valDbType,string valDateExpression,string valAlias) {
         string vValue = "";
         valAlias = Alias(valAlias);
         switch ((int)valDbType) {
            case (int)eDataBaseType.DbAccess: vValue = " YEAR(" + valDateExpression + ") " + valAlias; break;
            case (int)eDataBaseType.DbSqlServer: vValue = " YEAR(" + valDateExpression + ") " + valAlias; break;
            default: ProgrammerSintaxMissing(valDbType); break;
         }
         return vValue;
      }
      public string Year(string valDateExpression,string valAlias) { return Year(CurrentDbType,valDateExpression,valAlias); }

      protected string Month(eDataBaseType valDbType,string valDateExpression,string valAlias) {
         valAlias = Alias(valAlias);
         string vValue = "";
         switch ((int)valDbType) {
            case (int)eDataBaseType.DbAccess: vValue = " MONTH(" + valDateExpression + ") " + valAlias; break;
            case (int)eDataBaseType.DbSqlServer: vValue = " MONTH(" + valDateExpression + ") " + valAlias; break;
            default: ProgrammerSintaxMissing(valDbType); break;
         }
         return vValue;
      }
      public string Month(string valDateExpression,string valAlias) { return Month(CurrentDbType,valDateExpression,valAlias); }

      protected string Day(eDataBaseType valDbType,string valDateExpression,string valAlias) {
         valAlias = Alias(valAlias);
         string vValue = "";
         switch ((int)valDbType) {
            case (int)eDataBaseType.DbAccess: vValue = " DAY(" + valDateExpression + ") " + valAlias; break;
            case (int)eDataBaseType.DbSqlServer: vValue = " DAY(" + valDateExpression + ") " + valAlias; break;
            default: ProgrammerSintaxMissing(valDbType); break;
         }
         return vValue;
      }
      public string Day(string valDateExpression,string valAlias) { return Day(CurrentDbType,valDateExpression,valAlias); }

      /// <summary>
      /// Translates a .NET-style format into a SQL Server CONVERT or CAST by searching the format
      /// text for known patterns. The format arrives already quoted by Format; the quotes do not
      /// affect the substring search. Order matters because patterns overlap: "dd/MM/yy-dddd" and
      /// "dd/MM/yyyy" both contain "dd/MM/yy", and "#,##0.00" contains "#0.00", so each longer
      /// pattern is tested first. An unknown format gives an empty string and a message through
      /// LibMsg.Programmer.
      /// </summary>
      private string SqlServerDfFormat(string valExpression,string valFormat,string valAlias) {
         string vFrm;
         if (LibString.InStr(valFormat, "dd/MM/yy-dddd") >= 0)
				 vFrm = " ( CONVERT(VARCHAR," + valExpression + ", 3) " + CharConcat() + "'-'" + CharConcat() + " DATENAME(dw, " + valExpression + ") ) " + valAlias;
			else if (LibString.InStr(valFormat, "dd/MM/yyyy") >= 0)
            vFrm = "CONVERT(VARCHAR(10)," + valExpression + ", 103) " + valAlias;
         else if (LibString.InStr(valFormat, "dd/MM/yy") >= 0)
            vFrm = "CONVERT(VARCHAR(8)," + valExpression + ", 3) " + valAlias;
         else if (LibString.InStr(valFormat, "#,##0.00") >= 0)
            vFrm = "CONVERT(VARCHAR, CAST(" + valExpression + " AS money), 1) " + valAlias;
         else if (LibString.InStr(valFormat, "#0.00") >= 0)
            vFrm = "CAST(" + valExpression + " AS VARCHAR(30)) " + valAlias;
         else if (LibString.InStr(valFormat, "yyyyMMdd") >= 0)
            vFrm = "CONVERT(VARCHAR(8)," + valExpression + ", 112) " + valAlias;
         else if (LibString.InStr(valFormat, "yyyy-mm-dd") >= 0)
            vFrm = "CONVERT(VARCHAR(10)," + valExpression + ", 120) " + valAlias;
         else {
            vFrm = "";
            LibMsg.Programmer("No está programado FORMAT para SQL Server 2000 en el caso: " + valFormat + ".");
         }
         return vFrm;
      }
      /// <summary>
      /// On Access the format goes unchanged into FORMAT as a quoted literal; on SQL Server,
      /// SqlServerDfFormat translates it. The alias is resolved first, so an empty alias or NONE
      /// adds nothing.
      /// </summary>
      protected string Format(eDataBaseType valDbType,string valExpression,string valFormat,string valAlias) {
         string vFrm = "";
         string vFormat;
         string vAlias;
         vFormat = "'" + valFormat + "'";
         vAlias = Alias(valAlias);
         switch ((int)valDbType) {
            case (int)eDataBaseType.DbAccess: vFrm = " FORMAT(" + valExpression + ", " + vFormat + ") " + vAlias; break;
            case (int)eDataBaseType.DbSqlServer: vFrm = SqlServerDfFormat(valExpression, vFormat, vAlias); break;
            default: ProgrammerSintaxMissing(valDbType); break;
         }
         return vFrm;
      }
      public string Format(string valExpression,string valFormat,string valAlias) { return Format(CurrentDbType,valExpression,valFormat,valAlias); }

      /// <summary>
      /// Wildcard for LIKE patterns. SqlFieldValue turns every * in a value into this symbol.
      /// </summary>
      public string ComodinSymbol() { return "%"; }

      /// <summary>
      /// Builds one condition for a string value. Asterisks become %, and any % in the value, typed
      /// or converted, switches the comparison to LIKE and ignores valComparisonOperator. "AB*"
      /// gives Field LIKE 'AB%' and "AB" gives Field = 'AB'. An empty value gives an empty string,
      /// unless valSearchEvenIfEmpty is set; then it gives Field = '' with the given operator.
      /// </summary>
      protected string SqlFieldValue(eDataBaseType valDbType,string valFieldName,string valValue,bool valSearchEvenIfEmpty,string valComparisonOperator) {
         string vValue;
         string vWhere = "";
         if (LibString.Len(valValue) > 0) {
            vValue = LibString.Replace(valValue, "*", ComodinSymbol());
            if (LibString.InStr(vValue, ComodinSymbol(), 0) >= 0)
               vWhere = valFieldName + " LIKE " + SqlValue(valDbType, vValue);
            else
               vWhere = valFieldName + ComparisonOp(valComparisonOperator) + SqlValue(valDbType, vValue);
         }
         else if (valSearchEvenIfEmpty)
            vWhere = valFieldName + ComparisonOp(valComparisonOperator) + "''";
         return vWhere;
      }
      protected string SqlFieldValue(eDataBaseType valDbType,string valFieldName,string valValue,bool valSearchEvenIfEmpty) {
         return SqlFieldValue(valDbType,valFieldName,valValue,valSearchEvenIfEmpty,"=");
      }
      /// <summary>
      /// Integer condition with the value appended unquoted. Zero is not skipped here; that rule
      /// belongs to SqlIntValueWithOperators.
      /// </summary>
      protected string SqlFieldValue(eDataBaseType valDbType,string valFieldName,int valValue,string valComparisonOperator) {
			string vWhere = valFieldName + ComparisonOp(valComparisonOperator) + valValue;
         return vWhere;
      }
      protected string SqlFieldValue(eDataBaseType valDbType,string valFieldName,int valValue) {
         return SqlFieldValue(valDbType,valFieldName,valValue,"=");
      }
      /// <summary>
      /// Date condition with the literal built by SqlDateValue. Every DateTime gives a condition,
      /// because there is no empty check.
      /// </summary>
      protected string SqlFieldValue(eDataBaseType valDbType,string valFieldName,DateTime valValue,string valDateFormatInServer,string valComparisonOperator) {
         string vWhere;
			string vDate = ToSqlValue(valDbType, valValue, valDateFormatInServer);
			vWhere = valFieldName + ComparisonOp(valComparisonOperator) + vDate;
         return vWhere;
      }
      protected string SqlFieldValue(eDataBaseType valDbType,string valFieldName,DateTime valValue, string valDateFormatInServer)
		{
         return SqlFieldValue(valDbType,valFieldName,valValue,valDateFormatInServer, "=");
      }
      /// <summary>
      /// Adds a string condition with the given logical operator and a fixed = comparison, which
      /// becomes LIKE when the value holds wildcards.
      /// </summary>
      private string SqlValueWithLogicOperator(eDataBaseType valDbType,string valSql,string valFieldName,string valValue,bool valSearchEvenIfEmpty,string valOperator) {
         string vSQL = SqlValueWithOperators(valDbType, valSql, valFieldName, valValue, valSearchEvenIfEmpty, valOperator, "=");
         return vSQL;
      }
      protected string SqlValueWithAnd(eDataBaseType valDbType,string valSql,string valFieldName,string valValue,bool valSearchEvenIfEmpty) {
         return SqlValueWithLogicOperator(valDbType,valSql,valFieldName,valValue,valSearchEvenIfEmpty,"AND");
      }
      public string SqlValueWithAnd(string valSql,string valFieldName,string valValue,bool valSearchEvenIfEmpty) {
         return SqlValueWithLogicOperator(CurrentDbType,valSql,valFieldName,valValue,valSearchEvenIfEmpty,"AND");
      }
      public string SqlValueWithAnd(string valSql,string valFieldName,string valValue) {
         return SqlValueWithLogicOperator(CurrentDbType,valSql,valFieldName,valValue,false,"AND");
      }
      /// <summary>
      /// Integers take the same path with valSearchEvenIfEmpty fixed at false, so 0 adds nothing.
      /// SqlIntValueWithAnd("A = 1", "B", 0) returns "A = 1" unchanged.
      /// </summary>
      private string SqlIntValueWithLogicOperator(eDataBaseType valDbType,string valSql,string valFieldName,int valValue,string valOperator) {
         string vSQL = SqlIntValueWithOperators(valDbType, valSql, valFieldName, valValue, false, valOperator, "=");
         return vSQL;
      }
      protected string SqlIntValueWithAnd(eDataBaseType valDbType,string valSql,string valFieldName,int valValue) {
         return SqlIntValueWithLogicOperator(valDbType,valSql,valFieldName,valValue,"AND");
      }
      public string SqlIntValueWithAnd(string valSql, string valFieldName, int valValue) {
         return SqlIntValueWithLogicOperator(CurrentDbType,valSql,valFieldName,valValue,"AND");
      }
      /// <summary>
      /// Dates always add their condition, with = as the comparison.
      /// </summary>
      private string SqlDateValueWithLogicOperator(eDataBaseType valDbType,string valSql,string valFieldName,DateTime valValue,string valDateFormatInServer,string valOperator) {
         string vSQL = SqlDateValueWithOperators(valDbType, valSql, valFieldName, valValue, valDateFormatInServer, valOperator, "=");
         return vSQL;
      }
      protected string SqlDateValueWithAnd(eDataBaseType valDbType,string valSql,string valFieldName,DateTime valValue,string valDateFormatInServer) {
         return SqlDateValueWithLogicOperator(valDbType,valSql,valFieldName,valValue,valDateFormatInServer,"AND");
      }
      public string SqlDateValueWithAnd(string valSql,string valFieldName,DateTime valValue,string valDateFormatInServer) {
         return SqlDateValueWithLogicOperator(CurrentDbType,valSql,valFieldName, valValue,valDateFormatInServer,"AND");
      }
      public string SqlDateValueWithAnd(string valSql,string valFieldName,DateTime valValue) {
         return SqlDateValueWithLogicOperator(CurrentDbType, valSql, valFieldName, valValue, CurrentDateFormat, "AND");
      }
      /// <summary>
      /// Converts the object with LibConvert.ToDate first, then uses the stored server date format.
      /// </summary>
      public string SqlDateValueWithAnd(string valSql,string valFieldName,object valValue) {
         return SqlDateValueWithLogicOperator(CurrentDbType,valSql,valFieldName, LibConvert.ToDate(valValue),CurrentDateFormat,"AND");
      }
      /// <summary>
      /// Contains search. Asterisks are stripped from both ends of the value and new ones are
      /// added, so "abc", "*abc" and "*abc*" all become Field LIKE '%abc%'. An empty value stays
      /// empty and, with valSearchEvenIfEmpty false, returns valSql unchanged.
      /// </summary>
      private string SqlValueWithWildCardWithLogicOperator(eDataBaseType valDbType,string valSql,string valFieldName,string valValue,string valOperator) {
         string vSQL = "";
         if (LibString.Len(valValue) > 0) {
            valValue = LibString.CleanFromCharsInBothSides(valValue, "*");
            valValue = "*" + valValue + "*";
         }
         vSQL = SqlValueWithLogicOperator(valDbType, valSql, valFieldName, valValue, false, valOperator);
         return vSQL;
      }
      protected string SqlValueWildCardWithAnd(eDataBaseType valDbType,string valSql,string valFieldName,string valValue) {
         return SqlValueWithWildCardWithLogicOperator(valDbType, valSql, valFieldName, valValue, "AND");
      }
      public string SqlValueWildCardWithAnd(string valSql,string valFieldName,string valValue) {
         return SqlValueWithWildCardWithLogicOperator(CurrentDbType, valSql, valFieldName, valValue, "AND");
      }
      public string SqlValueWithWildCardWithLogicOperator(string valSql,string valFieldName,string valValue,string valOperator) {
         return SqlValueWithWildCardWithLogicOperator(CurrentDbType, valSql, valFieldName, valValue, valOperator);
      }
      /// <summary>
      /// Adds WHERE in front of non-blank text that does not yet contain " WHERE ", with spaces on
      /// both sides.
      /// </summary>
      public string WhereSql(string valSql) {
         string vValue = valSql;
         if (LibString.Len(vValue, true) > 0 && LibString.InStr(vValue, " WHERE ") == -1)
            vValue = " WHERE " + vValue;
         return vValue;
      }
      /// <summary>
      /// Left-pads an expression to valLen characters. A fill string from LibText.FillWithChar,
      /// made from the pad character and length, becomes the added string of Right. Right puts it
      /// in front of the expression and keeps the rightmost valLen characters.
      /// </summary>
      public string PadLeft(string valExpression,char valCaracter,byte valLen) {
         string vSql;
         string vRight;
         vRight = TelneVan.Base.LibText.FillWithChar(eAlignmentType.Right, "", valCaracter, valLen);
         vSql = Right(valExpression, (int)valLen, vRight);
         return vSql;
      }

      /// <summary>
      /// Character-code function written the same way for every dialect. DbValueToEnum builds on
      /// it.
      /// </summary>
      public string Asc(string valExpression) {
         return " ASCII(" + valExpression + ") ";
      }
      /// <summary>
      /// Conditional expression per dialect, opened by ConditionalPrefix: CASE WHEN expr THEN a
      /// ELSE b END on SQL Server, IIF(expr, a, b) otherwise. It reads CurrentDbType itself, so the
      /// instance's dialect decides the form even inside methods given an explicit type. When
      /// valLockUpInstructionBetweenParenthesis is set, the whole result is wrapped in parentheses.
      /// That keeps it as one operand inside a larger arithmetic or concatenation.
      /// </summary>
      public string IIF(string valExpression, string valTrueValue, string valFalseValue, bool valLockUpInstructionBetweenParenthesis) {
			string vIniPar = " ";
			string vEndPar = " ";
			if (valLockUpInstructionBetweenParenthesis) {
				vIniPar = " (";
				vEndPar = ") ";
			}
         if (CurrentDbType == eDataBaseType.DbSqlServer)
            return vIniPar + ConditionalPrefix() + " " + valExpression + " THEN " + valTrueValue + " ELSE " + valFalseValue + " END " + vEndPar;

         return vIniPar + ConditionalPrefix() + "(" + valExpression + ", " + valTrueValue + ", " + valFalseValue + ") " + vEndPar;
      }

      /// <summary>
      /// Turns a one-character code into a number through its ASCII value. Values of 48 and above
      /// have 48 subtracted, and lower values are returned unchanged. A code of 51 gives 3; a code
      /// of 40 gives 40.
      /// </summary>
      public string DbValueToEnum(string valExpression) {
         return IIF(Asc(valExpression) + " > = 48 ", Asc(valExpression) + " - 48 ", Asc(valExpression), true);
      }
      /// <summary>
      /// Converts the enum number with LibConvert.EnumToDbValue and quotes the resulting text
      /// through the string overload of ToSqlValue.
      /// </summary>
      public string EnumToSqlValue(int valEnum) {
         return ToSqlValue(LibConvert.EnumToDbValue(valEnum));
      }
      /// <summary>
      /// The given LibEnum instance converts the text to its database value before it is quoted.
      /// </summary>
      public string EnumToSqlValue(string valText, LibEnum valInsEnumClass) {
         return ToSqlValue(valInsEnumClass.ToDBValue(valText));
      }

      /// <summary>
      /// CASE expression built from parallel arrays. Every comparative value except the last gives
      /// WHEN expr op value THEN result. The last entry gives ELSE result, and its comparative
      /// value is never read. Values {1, 2, 9}, results {'A', 'B', 'C'} and operator = give, apart
      /// from spacing, (CASE WHEN e = 1 THEN 'A' WHEN e = 2 THEN 'B' ELSE 'C' END), then the alias.
      /// The results array must be at least as long as the comparative one. A single entry gives a
      /// CASE with only an ELSE, and empty arrays give only the alias.
      /// </summary>
      public string CaseIf(string valExpression, string[] valArrComparativeValues, string[] valArrResultValues, string valPaseCualquierValorNoSeUsaInternamente, string valOperator, string valAlias) {
         string vCaseClause;
         string vCaseClauseBegin = " CASE ";
         string vCaseClauseEnd = " END ";
         string vWhenClause = " WHEN ";
         string vThenClause = " THEN ";
         string vElseClause = " ELSE ";
         string vToAdd = "";
         vCaseClause = "";
         string vResultValue;
         string vComparativeValue;
         for (int vCiclo = 0; vCiclo < valArrComparativeValues.Length; vCiclo++) {
            vComparativeValue = valArrComparativeValues[vCiclo];
            vResultValue = valArrResultValues[vCiclo];
            if (vCiclo == valArrComparativeValues.Length - 1)
               vCaseClause = vCaseClause + vElseClause + vResultValue;
            else
               vCaseClause = vCaseClause + vWhenClause + valExpression + " " + valOperator + " " + vComparativeValue + vThenClause + vResultValue + vToAdd;
         }
         if (LibString.Len(vCaseClause) > 0)
            vCaseClause = "(" + vCaseClauseBegin + vCaseClause + vCaseClauseEnd + ")";
         vCaseClause = vCaseClause + Alias(valAlias);
         return vCaseClause;
      }
      public string CaseIf(string valExpression, string[] valArrComparativeValues, string[] valArrResultValues, string valOperator, string valAlias) {
         return CaseIf(valExpression, valArrComparativeValues, valArrResultValues, "", valOperator, valAlias);
      }
      /// <summary>
      /// With no expression and no operator, each comparative value follows WHEN on its own, so it
      /// must be a whole condition such as Qty &gt; 10.
      /// </summary>
      public string CaseIf(string[] valArrComparativeValues, string[] valArrResultValues, string valAlias) {
         return CaseIf("", valArrComparativeValues, valArrResultValues, "", "", valAlias);
      }
      /// <summary>
      /// Feeds CaseIf from the collection. Each item's database value, quoted, is compared with =,
      /// and its display value, quoted, is the result. CaseIf turns the last entry into ELSE, so
      /// any value that matches no earlier item shows the last item's display text. An empty
      /// collection gives an empty string, without an alias.
      /// </summary>
      public string CaseForEnum(string valExpression, LibCollRelatedStrings valEnumItemsArray, string valAlias) {
         string vSql = "";
         if (valEnumItemsArray.Count > 0) {
            string[] vArrResult = new string[valEnumItemsArray.Count];
            string[] vArrComparative = new string[valEnumItemsArray.Count];
            for (int vCiclo = 0; vCiclo < valEnumItemsArray.Count; vCiclo++) {
               vArrResult[vCiclo] = ToSqlValue(valEnumItemsArray[vCiclo].DisplayValue);
               vArrComparative[vCiclo] = ToSqlValue(valEnumItemsArray[vCiclo].DbValue);
            }
            vSql = CaseIf(valExpression, vArrComparative, vArrResult, "=", valAlias);
         }
         return vSql;
      }
      /// <summary>
      /// Decimal literal with a dot separator: the current-culture text has its commas replaced by
      /// dots. With valFillDecimalsWithZero, trailing zeros are trimmed and a decimal part shorter
      /// than five digits is padded to five. So 12.50 gives 12.50000, 12.000 trims to "12." and
      /// gives 12.00000, 12 gives 12.00000, and 3.1234567 keeps all seven digits. Without the flag
      /// the text is kept, except that zero becomes 0 even when written as 0.00.
      /// </summary>
      protected string SqlDecValue(eDataBaseType valDbType, decimal valValue, bool valFillDecimalsWithZero) {
         string vValue = valValue.ToString();
         vValue = LibString.Replace(vValue, ",", ".");
         if (valFillDecimalsWithZero) {
            int vPos = LibString.InStr(vValue, ".");
            if (vPos >= 0) {
               vValue = vValue.TrimEnd('0');
               string vDecPart = LibString.Mid(vValue, vPos + 1);
               if (LibString.Len(vDecPart) < 5) {
                  vValue = LibString.Mid(vValue, 0, vPos) + "." + LibText.FillWithCharToRight(vDecPart, "0", 5);
               }
            }
            else {
               vValue = vValue + "." + LibString.NCar("0", (byte)5);
            }
         }
         else if (valValue.Equals(0m)) {
            vValue = "0";
         }
         
         return vValue;
      }
      /// <summary>
      /// The public form never pads decimals.
      /// </summary>
      public string ToSqlValue(decimal valValue) {
         return SqlDecValue(CurrentDbType, valValue, false);
      }
      /// <summary>
      /// Internal form with padding; JustifyNumberToRight(decimal) uses it.
      /// </summary>
      internal string ToSqlValue(decimal valValue, bool valFillDecimalsWithZero) {
         return SqlDecValue(CurrentDbType, valValue, valFillDecimalsWithZero);
      }

      /// <summary>
      /// Picks the word for the next condition. It returns AND when " WHERE " appears anywhere in
      /// the text, inside a subquery included, and WHERE otherwise.
      /// </summary>
      public string WhereOrAnd(string valSQL) {
         if (LibString.InStr(valSQL, " WHERE ") >= 0)
            return " AND ";
         return " WHERE ";
      }
      /// <summary>
      /// UPDATE across joined tables. Access puts the from clause, holding the joined tables, right
      /// after UPDATE, then the set clause. SQL Server writes the target table, the set clause,
      /// FROM and the from clause. The set and where clauses are pasted as given, so they must
      /// carry their own SET and WHERE keywords. An unknown dialect gets UPDATE followed only by
      /// the where clause.
      /// </summary>
      private string SQLUpdateWithNJoin(eDataBaseType valDbType,string valTableToUpdate,string valSetClause,string valFromClause,string valWhereClause) {
         string vSQLUpdate = "";
         switch ((int)valDbType) {
            case (int)eDataBaseType.DbAccess: vSQLUpdate = valFromClause + valSetClause; break;
            case (int)eDataBaseType.DbSqlServer: vSQLUpdate = valTableToUpdate + valSetClause + " FROM " + valFromClause; break;
            default: ProgrammerSintaxMissing(valDbType); break;
         }
         vSQLUpdate = " UPDATE " + vSQLUpdate + valWhereClause;
         return vSQLUpdate;
      }

      public string UpdateWithNJoin(string valTableToUpdate,string valSetClause,string valFromClause,string valWhereClause) {
         return SQLUpdateWithNJoin(CurrentDbType,valTableToUpdate,valSetClause,valFromClause,valWhereClause);
      }
      /// <summary>
      /// Run of valCount spaces for the instance dialect.
      /// </summary>
      public string Space(short valCount) {
         return Space(CurrentDbType, valCount);
      }
      public string Space(string valIntegerExpression) {
         return Space(CurrentDbType,valIntegerExpression);
      }
      /// <summary>
      /// SPACE on Access, REPLICATE of a single space on SQL Server.
      /// </summary>
      protected string Space(eDataBaseType valDbType, short valCount) {
         switch ((int)valDbType) {
            case (int)eDataBaseType.DbAccess: return " SPACE (" + valCount.ToString() + ") ";
            case (int)eDataBaseType.DbSqlServer: return " REPLICATE (' ', " + valCount.ToString() + ") ";
            default: ProgrammerSintaxMissing(valDbType); return "";
         }
      }
      /// <summary>
      /// Expression form, SQL Server only, using SPACE with the integer expression.
      /// </summary>
      protected string Space(eDataBaseType valDbType,string valIntegerExpression) {
         switch ((int)valDbType) {
            case (int)eDataBaseType.DbSqlServer: return " SPACE (" + valIntegerExpression + ") ";
            default: ProgrammerSintaxMissing(valDbType); return "";
         }
      }
      /// <summary>
      /// Right-justifies by putting valWidth spaces in front of the expression and keeping the
      /// rightmost valWidth characters. Width 6 and Code give RIGHT(REPLICATE (' ', 6) + Code, 6),
      /// apart from spacing. Values longer than the width lose their leading characters.
      /// </summary>
      protected string JustifyToRight(eDataBaseType valDbType,string valExpression,short valWidth) {
         string vValue;
         vValue = Right(valDbType, Space(valDbType, valWidth) + CharConcat() + valExpression, valWidth, "");
         return vValue;
      }
      public string JustifyToRight(string valExpression,short valWidth) {
         return JustifyToRight(CurrentDbType,valExpression,valWidth);
      }
      /// <summary>
      /// Left-justifies by appending valWidth spaces and keeping the leftmost valWidth characters.
      /// Longer values lose their trailing characters.
      /// </summary>
      protected string JustifyToLeft(eDataBaseType valDbType,string valExpression,short valWidth) {
         string vValue;
         vValue = Left(valDbType, valExpression + CharConcat() + Space(valDbType, valWidth), valWidth, "");
         return vValue;
      }
      public string JustifyToLeft(string valExpression,short valWidth) {
         return JustifyToLeft(CurrentDbType,valExpression,valWidth);
      }
      /// <summary>
      /// Row limit written the same way for both dialects. The caller places it right after SELECT.
      /// </summary>
      public string Top(short valQuantity) {
         return " TOP " + valQuantity + " ";
      }
      /// <summary>
      /// Single-argument form: a parenthesised IS NULL test for use as a condition, SQL Server
      /// only.
      /// </summary>
      protected string IsNull(eDataBaseType valDbType,string valExpression) {
         switch ((int)valDbType) {
            case (int)eDataBaseType.DbSqlServer: return " (" + valExpression + " IS NULL ) ";
            default: ProgrammerSintaxMissing(valDbType); return "";
         }
      }
      public string IsNull(string valExpression) { return IsNull(CurrentDbType,valExpression); }

      public string IsNull(string valExpression,string valDefaultValue) {
         return IsNull(CurrentDbType, valExpression, valDefaultValue);
      }

      /// <summary>
      /// Two-argument form: ISNULL, which replaces a null with the default expression. A blank
      /// expression is reported and gives an empty string.
      /// </summary>
      protected string IsNull(eDataBaseType valDbType,string valExpression,string valExpressionDefaultValue) {
         if (LibString.Len(valExpression, true) <= 0) {
            LibMsg.Programmer("Sintaxis incorrecta para LibDb.Sql.IsNull");
            return "";
         }
         switch ((int)valDbType) {
            case (int)eDataBaseType.DbSqlServer: return " ISNULL ( " + valExpression + " , " + valExpressionDefaultValue + " ) ";
            default: ProgrammerSintaxMissing(valDbType); return "";
         }
      }
      /// <summary>
      /// DATEDIFF with the date part written unquoted, such as day or month. SQL Server counts the
      /// date-part boundaries crossed from the initial date to the end date.
      /// </summary>
      protected string DateDiff(eDataBaseType valDbType,string valDatePart,string valFieldNameInitialDate,string valFieldNameEndDate) {
         switch ((int)valDbType) {
            case (int)eDataBaseType.DbSqlServer: return " DATEDIFF(" + valDatePart + ", " + valFieldNameInitialDate + ", " + valFieldNameEndDate + ") ";
            default: ProgrammerSintaxMissing(valDbType); return "";
         }
      }
      public string DateDiff(string valDatePart, string valFieldNameInitialDate, string valFieldNameEndDate) {
         return DateDiff(CurrentDbType,valDatePart,valFieldNameInitialDate,valFieldNameEndDate);
      }

      /// <summary>
      /// Public although it takes the dialect. The date part is trimmed: SQL Server gets it as a
      /// bare keyword, Access as a quoted string. For an unknown dialect the date part stays empty,
      /// so the result is an empty string. A real alias wraps the call in parentheses and follows
      /// it.
      /// </summary>
      public string DateAdd(eDataBaseType valDbType,string valDatePart,string valNumber,string valFieldNameFecha,string valAlias) {
         string vDatePart = "";
         string vAlias;
         string vDateAdd = "";
         valDatePart = LibString.Trim(valDatePart);
         switch ((int)valDbType) {
            case (int)eDataBaseType.DbSqlServer: vDatePart = valDatePart; break;
            case (int)eDataBaseType.DbAccess: vDatePart = "'" + valDatePart + "'"; break;
            default: ProgrammerSintaxMissing(valDbType); break;
         }
         if (vDatePart.Length > 0) {
            vAlias = Alias(valAlias);
            vDateAdd = " DATEADD(" + vDatePart + ", " + valNumber + ", " + valFieldNameFecha + ") ";
            if (vAlias.Length > 0)
               vDateAdd = " (" + vDateAdd + ") " + vAlias;
         }
         return vDateAdd;
      }
      /// <summary>
      /// The int overloads convert the number with LibConvert.ToStr; the three-argument ones pass
      /// NONE, so no alias is added.
      /// </summary>
      public string DateAdd(string valDatePart,int valNumber,string valFieldNameFecha,string valAlias) {
         return DateAdd(CurrentDbType,valDatePart,LibConvert.ToStr(valNumber),valFieldNameFecha,valAlias);
      }
      public string DateAdd(string valDatePart,int valNumber,string valFieldNameFecha) {
         return DateAdd(CurrentDbType,valDatePart,LibConvert.ToStr(valNumber),valFieldNameFecha,"NONE");
      }
      public string DateAdd(string valDatePart,string valNumberExpression,string valFieldNameFecha,string valAlias) {
         return DateAdd(CurrentDbType, valDatePart, valNumberExpression, valFieldNameFecha, valAlias);
      }
      public string DateAdd(string valDatePart,string valNumberExpression,string valFieldNameFecha) {
         return DateAdd(CurrentDbType,valDatePart,valNumberExpression,valFieldNameFecha,"NONE");
      }
      /// <summary>
      /// Trims the operator and pads it with spaces, using = when it is blank. So "", "  " and "="
      /// all give " = ".
      /// </summary>
      public string ComparisonOp(string valOperator) {
         valOperator = LibString.Trim(valOperator);
         if (LibString.Len(valOperator) == 0)
            valOperator = "=";
         return " " + valOperator + " ";
      }
      /// <summary>
      /// Upper-cases and trims the operator, using AND when it is blank. So "or" gives " OR ".
      /// </summary>
      public string LogicalOp(string valOperator) {
         valOperator = LibString.Trim(valOperator);
         valOperator = LibString.UCase(valOperator);
         if (LibString.Len(valOperator) == 0)
            valOperator = "AND";
         return " " + valOperator + " ";
      }
      /// <summary>
      /// Core builder for string conditions. An empty value with valSearchEvenIfEmpty false returns
      /// valSql unchanged. Otherwise the logical operator goes in only when valSql already has
      /// text, so the first condition has no leading AND. ("", "A", "x") gives A = 'x'; then ("A =
      /// 'x'", "B", "y*") gives A = 'x' AND B LIKE 'y%'.
      /// </summary>
      protected string SqlValueWithOperators(eDataBaseType valDbType, string valSql, string valFieldName, string valValue, bool valSearchEvenIfEmpty, string valLogicalOperator, string valComparisonOperator) {
         string vSql = "";
         if (!valSearchEvenIfEmpty && LibString.Len(valValue) == 0) {
            vSql = valSql;
         }
         else {
            if (LibString.Len(valSql) > 0)
               vSql = valSql + LogicalOp(valLogicalOperator);
            vSql = vSql + SqlFieldValue(valDbType, valFieldName, valValue, valSearchEvenIfEmpty, valComparisonOperator);
         }
         return vSql;
      }
      public string SqlValueWithOperators(string valSql, string valFieldName, string valValue, bool valSearchEvenIfEmpty, string valLogicalOperator, string valComparisonOperator) {
         return SqlValueWithOperators(CurrentDbType,valSql,valFieldName,valValue,valSearchEvenIfEmpty,valLogicalOperator,valComparisonOperator);
      }

      /// <summary>
      /// Same joining rules for integers, with 0 as the empty value.
      /// </summary>
      protected string SqlIntValueWithOperators(eDataBaseType valDbType,string valSql, string valFieldName, int valValue, bool valSearchEvenIfEmpty, string valLogicalOperator, string valComparisonOperator) {
         string vSql = "";
         if (!valSearchEvenIfEmpty && valValue == 0) {
            vSql = valSql;
         }
         else {
            if (LibString.Len(valSql) > 0)
               vSql = valSql + LogicalOp(valLogicalOperator);
            vSql = vSql + SqlFieldValue(valDbType, valFieldName, valValue, valComparisonOperator);
         }
         return vSql;
      }
      public string SqlIntValueWithOperators(string valSql,string valFieldName,int valValue,string valLogicalOperator,string valComparisonOperator) {
         return SqlIntValueWithOperators(CurrentDbType,valSql,valFieldName,valValue,false,valLogicalOperator,valComparisonOperator);
      }

      public string SqlIntValueWithOperators(string valSql,string valFieldName,int valValue,bool valSearchEvenIfEmpty,string valLogicalOperator,string valComparisonOperator) {
         return SqlIntValueWithOperators(CurrentDbType,valSql,valFieldName,valValue,valSearchEvenIfEmpty,valLogicalOperator,valComparisonOperator);
      }

      /// <summary>
      /// Dates have no empty value, so the condition is always added.
      /// </summary>
      protected string SqlDateValueWithOperators(eDataBaseType valDbType,string valSql,string valFieldName,DateTime valValue,string valDateFormatInServer,string valLogicalOperator,string valComparisonOperator) {
         string vWhere = "";
         if (LibString.Len(valSql) > 0)
            vWhere = valSql + LogicalOp(valLogicalOperator);
         vWhere = vWhere + SqlFieldValue(valDbType, valFieldName, valValue, valDateFormatInServer, valComparisonOperator);
         return vWhere;
      }
      public string SqlDateValueWithOperators(string valSql,string valFieldName,DateTime valValue,string valDateFormatInServer,string valLogicalOperator,string valComparisonOperator) {
         return SqlDateValueWithOperators(CurrentDbType,valSql,valFieldName,valValue,valDateFormatInServer,valLogicalOperator,valComparisonOperator);
      }
      /// <summary>
      /// Range on strings. With both values it writes Field BETWEEN 'v1' AND 'v2' as given, without
      /// reordering. With one value it writes a single comparison with valComparisonOperator, which
      /// becomes LIKE when the value holds wildcards. When both values are empty, the result is an
      /// empty string.
      /// </summary>
      protected string SqlValueBetween(eDataBaseType valDbType,string valSql,string valFieldName,string valValue1,string valValue2,string valLogicalOperator,string valComparisonOperator) {
         string vBetween = "";
         if (LibString.Len(valValue1) > 0 && LibString.Len(valValue2) > 0)
            vBetween = valFieldName + " BETWEEN " + SqlValue(valDbType, valValue1) + " AND " + SqlValue(valDbType, valValue2);
         else if (LibString.Len(valValue1) > 0)
            vBetween = SqlFieldValue(valDbType, valFieldName, valValue1, false, valComparisonOperator);
         else if (LibString.Len(valValue2) > 0)
            vBetween = SqlFieldValue(valDbType, valFieldName, valValue2, false, valComparisonOperator);
         if (LibString.Len(vBetween) > 0 && LibString.Len(valSql) > 0)
            vBetween = valSql + LogicalOp(valLogicalOperator) + vBetween;
         return vBetween;
      }
      public string SqlValueBetween(string valSql,string valFieldName,string valValue1,string valValue2,string valLogicalOperator) {
         return SqlValueBetween(CurrentDbType,valSql,valFieldName,valValue1,valValue2,valLogicalOperator,"=");
      }
      /// <summary>
      /// Orders the bounds with Min and Max, so (10, 3) gives Field BETWEEN 3 AND 10, and (3, 3)
      /// gives Field = 3. Zero bounds are not skipped.
      /// </summary>
      protected string SqlIntValueBetween(eDataBaseType valDbType,string valSql,string valFieldName,int valValue1,int valValue2,string valLogicalOperator,string valComparisonOperator) {
         int vValue1;
         int vValue2;
         string vBetween = "";
         vValue1 = Math.Min(valValue1, valValue2);
         vValue2 = Math.Max(valValue1, valValue2);
         if (vValue1 == vValue2) {
            vBetween = SqlFieldValue(valDbType, valFieldName, valValue1, valComparisonOperator);
         }
         else {
            vBetween = valFieldName + " BETWEEN " + SqlIntValue(valDbType, vValue1) + " AND " + SqlIntValue(valDbType, vValue2);
         }
         if (LibString.Len(valSql) > 0)
            vBetween = valSql + LogicalOp(valLogicalOperator) + vBetween;
         return vBetween;
      }
      public string SqlIntValueBetween(string valSql,string valFieldName,int valValue1,int valValue2,string valLogicalOperator) {
         return SqlIntValueBetween(CurrentDbType,valSql,valFieldName,valValue1,valValue2,valLogicalOperator,"=");
      }
      /// <summary>
      /// Swaps the dates when the first one is later. Equal dates, by LibDate.F1IsEqualToF2, give a
      /// single comparison instead of a BETWEEN.
      /// </summary>
      protected string SqlDateValueBetween(eDataBaseType valDbType,string valSql,string valFieldName,DateTime valValue1,DateTime valValue2,string valDateFormatInServer,string valLogicalOperator,string valComparisonOperator) {
         DateTime vValue1;
         DateTime vValue2;
         string vBetween = "";
         vValue1 = valValue1;
         vValue2 = valValue2;
         if (LibDate.F1IsGreaterThanF2(valValue1, valValue2)) {
            vValue1 = valValue2;
            vValue2 = valValue1;
         }
         if (LibDate.F1IsEqualToF2(vValue1, vValue2)) {
            vBetween = SqlFieldValue(valDbType, valFieldName, vValue1, valDateFormatInServer, valComparisonOperator);
         }
         else
            vBetween = valFieldName + " BETWEEN " + SqlDateValue(valDbType, vValue1, valDateFormatInServer) + " AND " + SqlDateValue(valDbType, vValue2, valDateFormatInServer);
         if (LibString.Len(valSql) > 0)
            vBetween = valSql + LogicalOp(valLogicalOperator) + vBetween;
         return vBetween;
      }
      public string SqlDateValueBetween(string valSql,string valFieldName,DateTime valValue1,DateTime valValue2,string valDateFormatInServer,string valLogicalOperator) {
         return SqlDateValueBetween(CurrentDbType,valSql,valFieldName,valValue1,valValue2,valDateFormatInServer,valLogicalOperator,"=");
      }
      public string SqlDateValueBetween(string valSql, string valFieldName, DateTime valValue1, DateTime valValue2, string valLogicalOperator) {
         return SqlDateValueBetween(CurrentDbType, valSql, valFieldName, valValue1, valValue2, CurrentDateFormat, valLogicalOperator, "=");
      }
      /// <summary>
      /// Uses the stored server date format and joins with AND.
      /// </summary>
      public string SqlDateValueBetween(string valSql, string valFieldName, DateTime valValue1, DateTime valValue2) {
         return SqlDateValueBetween(CurrentDbType, valSql, valFieldName, valValue1, valValue2,CurrentDateFormat, "AND", "=");
      }
      /// <summary>
      /// Converts both objects with LibConvert.ToDate before building the range.
      /// </summary>
      public string SqlDateValueBetween(string valSql, string valFieldName, object valValue1, object valValue2) {
         return SqlDateValueBetween(CurrentDbType, valSql, valFieldName, LibConvert.ToDate(valValue1), LibConvert.ToDate(valValue2),CurrentDateFormat,"AND", "=");
      }
      /// <summary>
      /// Right-justifies a number with its sign in front. A CASE on SIGN gives '-' or an empty
      /// literal. The absolute value, cast to varchar, is right-justified in valWidth, and the sign
      /// is concatenated before that block. With width 6, -42 reads "-    42" and 42 reads "
      /// 42", so a negative result is one character longer.
      /// </summary>
      protected string JustifyNumberToRight(eDataBaseType valDbType,string valNumericExpression,short valWidth) {
         string vValue;
         string vLeftCharacter;
         string vRightCharacter;
         vLeftCharacter = IIF("SIGN(" + valNumericExpression + ") = -1",ToSqlValue("-"),ToSqlValue(""),true);
         vRightCharacter = ToStr(Abs(valNumericExpression));
         vValue = vLeftCharacter + CharConcat() + Right(valDbType, Space(valDbType, valWidth) + CharConcat() + vRightCharacter, valWidth, "");
         return vValue;
      }
      public string JustifyNumberToRight(string valNumericExpression,short valWidth) {
         return JustifyNumberToRight(CurrentDbType,valNumericExpression, valWidth);
      }
      /// <summary>
      /// The decimal is written with five padded decimals, so 12.5 shows as 12.50000.
      /// </summary>
      public string JustifyNumberToRight(decimal valExpression,short valWidth) {
         string vNumeric = ToSqlValue(valExpression,true);
         return JustifyNumberToRight(CurrentDbType,vNumeric,valWidth);
      }
      public string JustifyNumberToRight(int valExpression,short valWidth) {
         string vNumeric = ToSqlValue(valExpression);
         return JustifyNumberToRight(CurrentDbType,vNumeric,valWidth);
      }
      /// <summary>
      /// Absolute-value function, written the same way for every dialect.
      /// </summary>
      public string Abs(string valExpression) {
         return " ABS(" + valExpression + ") ";
      }
      /// <summary>
      /// Appends a condition with WHERE or AND as chosen by WhereOrAnd. A blank clause leaves the
      /// SQL unchanged.
      /// </summary>
      internal string AddWhereClause(string valSQL, string valSqlWhereClause) {
         string vOp;
         string vSQL = valSQL;
         if (LibString.Len(valSqlWhereClause, true) > 0) {
            vOp = WhereOrAnd(valSQL);
            vSQL = vSQL + vOp + valSqlWhereClause;
         }
         return vSQL;
      }
      /// <summary>
      /// Compares the enum as the text from LibConvert.EnumToDbValue. If that text is empty, no
      /// condition is added.
      /// </summary>
      protected string SqlEnumValueWithAnd(eDataBaseType valDbType, string valSql, string valFieldName, int valEnumValue, string valLogicOperator) {
         return SqlValueWithLogicOperator(valDbType, valSql, valFieldName, LibConvert.EnumToDbValue(valEnumValue), false, valLogicOperator);
      }
      public string SqlEnumValueWithAnd(string valSql, string valFieldName, int valEnumValue) {
         return SqlEnumValueWithAnd(CurrentDbType,valSql,valFieldName,valEnumValue,"AND");
      }
      public string SqlEnumValueWithOperators(string valSql, string valFieldName, int valEnumValue, string valLogicalOperator, string valComparisonOperator) {
         return SqlEnumValueWithOperators(CurrentDbType,valSql,valFieldName,valEnumValue,valLogicalOperator,valComparisonOperator);
      }
      /// <summary>
      /// Passes valSearchEvenIfEmpty as true, so the condition is always added, even when the
      /// converted text is empty.
      /// </summary>
      protected string SqlEnumValueWithOperators(eDataBaseType valDbType,string valSql,string valFieldName,int valEnumValue,string valLogicalOperator,string valComparisonOperator) {
         return SqlValueWithOperators(valDbType,valSql,valFieldName,LibConvert.EnumToDbValue(valEnumValue),true,valLogicalOperator,valComparisonOperator);
      }
      /// <summary>
      /// Cast to decimal, SQL Server only. Negative digit counts become 25 and 4. With precision,
      /// the scale is the decimals plus one and the precision adds the numeric digits, so the
      /// defaults give decimal(30, 5). A precision above 30 is replaced by decimal(25, 5) with a
      /// message through LibMsg.PM, so (28, 4) gives decimal(25, 5). Without precision, plain
      /// decimal is written.
      /// </summary>
      protected string ToDec(eDataBaseType valDbType, string valExpression, int valNumericDigits, int valDecimalDigits, bool valIncludePrecision) {
         if (valNumericDigits < 0)
            valNumericDigits = 25; // Sql2000 no acepta menos de 25 dígitos
         if (valDecimalDigits < 0)
            valDecimalDigits = 4;
         switch ((int)valDbType) {
            case (int)eDataBaseType.DbSqlServer: {
                  if (valIncludePrecision) {
                     int vPrecision;
                     int vScale = valDecimalDigits + 1;
                     vPrecision = vScale + valNumericDigits;
                     if (vPrecision > 30) {
                        vScale = 5;
                        vPrecision = 25;
                        LibMsg.PM("Especificó valores para la función ToDec que sobrepasan los 30 digitos de precisión. Se configurará como decimal(" + vPrecision + "," + vScale + ")");
                     }
                     else if (vPrecision < vScale) {
                        // la precisión debe ser mayor o igual al scale
                        vPrecision = vScale;
                        LibMsg.PM("Especificó valores para la función ToDec cuya precisión da menor que la cantidad de decimales. Se configurará como decimal(" + vPrecision.ToString() + "," + vScale.ToString() + ")");
                     }
                     return " CAST(" + valExpression + " AS decimal(" + vPrecision.ToString() + ", " + vScale.ToString() + ")) ";
                  }
                  else
                     return " CAST(" + valExpression + " AS decimal) ";
               }
            default: ProgrammerSintaxMissing(valDbType); return "";
         }
      }
      public string ToDec(string valExpression, int valNumericDigits, int valDecimalDigits) {
         return ToDec(CurrentDbType, valExpression, valNumericDigits, valDecimalDigits, true);
      }
      public string ToDec(string valExpression, bool valIncludePrecision) {
         return ToDec(CurrentDbType, valExpression, 25, 4, valIncludePrecision);
      }
      public string ToDec(string valExpression) {
         return ToDec(CurrentDbType, valExpression, 25, 4, true);
      }
      /// <summary>
      /// Public although it takes the dialect. Negative decimals become 0, so ROUND never rounds to
      /// the left of the point. The alias clause follows the call.
      /// </summary>
      public string RoundToNDecimals(eDataBaseType valDbType, string valExpression, int valDecimalDigits, string valAlias) {
         if (valDecimalDigits < 0)
            valDecimalDigits = 0;
         switch ((int)valDbType) {
            case (int)eDataBaseType.DbSqlServer: return " ROUND(" + valExpression + ", " + valDecimalDigits.ToString() + ") " + Alias(valAlias);
            default: ProgrammerSintaxMissing(valDbType); return "";
         }
      }
      public string RoundToNDecimals(string valExpression, int valDecimalDigits, string valAlias) {
         return RoundToNDecimals(CurrentDbType, valExpression, valDecimalDigits, valAlias);
      }
      public string RoundToNDecimals(string valExpression, int valDecimalDigits) {
         return RoundToNDecimals(CurrentDbType, valExpression, valDecimalDigits, "");
      }
      /// <summary>
      /// LEN on SQL Server, which does not count trailing spaces. A blank expression is reported
      /// through LibMsg.PM and gives the literal 0, which still reads as a number in the SQL.
      /// </summary>
      public string Len(eDataBaseType valDbType, string valExpression) {
         if (LibString.Len(valExpression) <= 0) {
            LibMsg.PM("La expresión sql está en blanco");
            return "0";
         }
         switch ((int)valDbType) {
            case (int)eDataBaseType.DbSqlServer: return " LEN(" + valExpression + ") ";
            default: ProgrammerSintaxMissing(valDbType); return "";
         }
      }
      public string Len(string valExpression) {
         return Len(CurrentDbType, valExpression);
      }
      /// <summary>
      /// Always adds the condition. The bool is turned into text by LibConvert.BoolToSN and
      /// compared as a quoted string, joined through LogicalOp.
      /// </summary>
      protected string SqlBoolValueWithOperators(eDataBaseType valDbType, string valSql, string valFieldName, bool valValue, string valLogicalOperator, string valComparisonOperator) {
         string vSql = "";
         if (LibString.Len(valSql) > 0)
            vSql = valSql + LogicalOp(valLogicalOperator);
         vSql = vSql + SqlFieldValue(valDbType, valFieldName, LibConvert.BoolToSN(valValue), false, valComparisonOperator);
         return vSql;
      }
      protected string SqlBoolValueWithAnd(eDataBaseType valDbType, string valSql, string valFieldName, bool valValue) {
         return SqlBoolValueWithOperators(valDbType, valSql, valFieldName, valValue, "AND", "=");
      }
      public string SqlBoolValueWithAnd(string valSql, string valFieldName, bool valValue) {
         return SqlBoolValueWithOperators(CurrentDbType, valSql, valFieldName, valValue, "AND", "=");
      }
      public string SqlBoolValueWithOperators(string valSql, string valFieldName, bool valValue, string valLogicalOperator, string valComparisonOperator) {
         return SqlBoolValueWithOperators(CurrentDbType, valSql, valFieldName, valValue, valLogicalOperator, valComparisonOperator);
      }
      public string SqlBoolValueWithLogicOperator(string valSql, string valFieldName, bool valValue, string valOperator) {
         return SqlBoolValueWithOperators(CurrentDbType, valSql, valFieldName, valValue, valOperator, "=");
      }
      /// <summary>
      /// Current date and time, SQL Server only; other dialects report missing syntax.
      /// </summary>
      public string GetToday() {
         return GetToday(CurrentDbType);
      }
      protected string GetToday(eDataBaseType valDbType) {
         switch ((int)valDbType) {
            case (int)eDataBaseType.DbSqlServer: return " GETDATE() ";
            default: ProgrammerSintaxMissing(valDbType); return "";
         }
      }
      public string SqlDecValueWithAnd(string valSql, string valFieldName, decimal valValue) {
         return SqlDecValueWithOperators(CurrentDbType, valSql, valFieldName, valValue, " AND ", " = ", false);
      }
      public string SqlDecValueWithAnd(string valSql, string valFieldName, decimal valValue, bool valSearchEvenIfEmpty) {
         return SqlDecValueWithOperators(CurrentDbType, valSql, valFieldName, valValue, " AND ", " = ", valSearchEvenIfEmpty);
      }
      public string SqlDecValueWithOperators(string valSql, string valFieldName, decimal valValue, string valLogicalOperator, string valComparisonOperator, bool valSearchEvenIfEmpty) {
         return SqlDecValueWithOperators(CurrentDbType, valSql, valFieldName, valValue, valLogicalOperator, valComparisonOperator, valSearchEvenIfEmpty);
      }
      /// <summary>
      /// Accepts only =, &gt;, &gt;=, &lt;, &lt;= and &lt;&gt;, after trimming. Any other operator
      /// is reported through LibMsg.CodeMissingFor, and valSql is returned. Zero is skipped unless
      /// valSearchEvenIfEmpty is set. The logical operator is inserted with spaces around it, but
      /// not through LogicalOp, so it is neither defaulted nor upper-cased. The literal comes from
      /// the ToSqlValue of LibDb.Sql, not of this instance.
      /// </summary>
      protected string SqlDecValueWithOperators(eDataBaseType valDbType, string valSql, string valFieldName, decimal valValue, string valLogicalOperator, string valComparisonOperator, bool valSearchEvenIfEmpty) {
         bool vValidOp;
         string vSql = "";
         vValidOp  = LibString.Trim(valComparisonOperator).Equals("=");
         vValidOp = vValidOp || LibString.Trim(valComparisonOperator).Equals(">");
         vValidOp = vValidOp || LibString.Trim(valComparisonOperator).Equals(">=");
         vValidOp = vValidOp || LibString.Trim(valComparisonOperator).Equals("<");
         vValidOp = vValidOp || LibString.Trim(valComparisonOperator).Equals("<=");
         vValidOp = vValidOp || LibString.Trim(valComparisonOperator).Equals("<>");
         if (!vValidOp) {
            LibMsg.CodeMissingFor("SqlDecValueWithOperators con el operador " + valComparisonOperator);
            return valSql;
         }
         if (valValue == 0 && !valSearchEvenIfEmpty) {
            vSql = valSql;
         }
         else {
            if (LibString.Len(valSql) > 0)
               vSql = valSql + " " + valLogicalOperator + " ";
            vSql = vSql + " " + valFieldName + " " + valComparisonOperator + " " + LibDb.Sql.ToSqlValue(valValue);
         }
         return vSql;
      }

      public string SqlExpressionValueWithAnd(string valSql, string valExpression, string valComparisonExpression) {
         return SqlExpressionValueWithAnd(CurrentDbType, valSql, valExpression, valComparisonExpression, "AND", "=");
      }
      public string SqlExpressionValueWithAnd(string valSql, string valExpression, String valComparisonExpression, string valLogicalOp, string valComparisonOP) {
         return SqlExpressionValueWithAnd(CurrentDbType,valSql,valExpression,valComparisonExpression,valLogicalOp,valComparisonOP);
      }
      /// <summary>
      /// Compares two SQL expressions, both of which must be non-empty. They are joined through
      /// LogicalOp and ComparisonOp. If either one is empty, a message goes to LibMsg.PM and the
      /// return is an empty string rather than valSql, so callers must keep their own copy.
      /// </summary>
      protected string SqlExpressionValueWithAnd(eDataBaseType valDbType, string valSql, string valExpression, String valComparisonExpression, string valLogicalOp, string valComparisonOP) {
         if (LibString.Len(valComparisonExpression) > 0 && LibString.Len(valExpression) > 0) {
            if (LibString.Len(valSql) > 0)
               valSql += LogicalOp(valLogicalOp);
            valSql += valExpression + ComparisonOp(valComparisonOP) + valComparisonExpression;
            return valSql;
         }
         else {
            LibMsg.PM("No pasó información válida para armar esta cláusula.");
         }
         return "";
      }
      public string Mod(string valIntExpressionDividend, string valIntExpressionDivisor) {
         return Mod(CurrentDbType,valIntExpressionDividend, valIntExpressionDivisor);
      }
      /// <summary>
      /// Remainder, cast to int, SQL Server only. A blank dividend or divisor is reported and gives
      /// an empty string.
      /// </summary>
      protected string Mod(eDataBaseType valDbType, string valIntExpressionDividend, string valIntExpressionDivisor) {
         if (LibString.Len(valIntExpressionDividend, true) <= 0 || LibString.Len(valIntExpressionDivisor, true) <= 0) {
            LibMsg.Programmer("Sintaxis inscorrecta para LibDb.Sql.SqlMod");
            return "";
         }
         switch ((int)valDbType) {
            case (int)eDataBaseType.DbSqlServer: {
                  return ToInt(valDbType, valIntExpressionDividend + " % " + valIntExpressionDivisor);
               }
            default: ProgrammerSintaxMissing(valDbType); return "";
         }
      }
      public string Div(string valIntExpressionDividend, string valIntExpressionDivisor) {
         return Div(CurrentDbType, valIntExpressionDividend, valIntExpressionDivisor);
      }
      /// <summary>
      /// Division cast to int, SQL Server only. A fractional quotient is truncated by the cast, and
      /// a blank operand is reported and gives an empty string.
      /// </summary>
      protected string Div(eDataBaseType valDbType, string valIntExpressionDividend, string valIntExpressionDivisor) {
         if (LibString.Len(valIntExpressionDividend, true) <= 0 || LibString.Len(valIntExpressionDivisor, true) <= 0) {
            LibMsg.Programmer("Sintaxis inscorrecta para LibDb.Sql.SqlDiv");
            return "";
         }
         switch ((int)valDbType) {
            case (int)eDataBaseType.DbSqlServer: {
                  return ToInt(valDbType, valIntExpressionDividend + " / " + valIntExpressionDivisor);
               }
            default: ProgrammerSintaxMissing(valDbType); return "";
         }
      }
      /// <summary>
      /// Rounds to valDecimals by adding an offset and then truncating. It adds 0.5 / 10^d to the
      /// absolute value, or 0.9 / 10^d when valPowUp is set, and truncates with
      /// SqlTruncToNDecimals. With 2 decimals, 1.234 + 0.005 = 1.239 truncates to 1.23, and 1.236 +
      /// 0.005 = 1.241 gives 1.24. With valPowUp the offset is 0.009, so 1.231 gives 1.24. When
      /// valReturnWithCaseClauseForNegativeValue is set, a CASE multiplies the result by -1 for
      /// negative inputs, so negatives mirror positives.
      /// </summary>
      public string SqlPowNDecAndTruncValue(string valValueExpression, int valDecimals, bool valReturnWithCaseClauseForNegativeValue, bool valPowUp) {
         string vSqlExpr;
         string vToAdd;
         decimal vValGpeo;

         if (valPowUp)
            vValGpeo = LibConvert.ToDec(0.9 / Math.Pow(10, (double)valDecimals));
         else
            vValGpeo = LibConvert.ToDec(0.5 / Math.Pow(10, valDecimals));
         // The offset is written by ToSqlValue(decimal), so it always has a dot separator.
         vToAdd = ToSqlValue(vValGpeo);
         vSqlExpr = SqlTruncToNDecimals(Abs(valValueExpression) + " + " + vToAdd, valDecimals);
         if (valReturnWithCaseClauseForNegativeValue) {
            vSqlExpr = IIF(valValueExpression + " < 0 ", "(" + vSqlExpr + " * -1)", vSqlExpr, true);
         }
         return vSqlExpr;
      }
      public string SqlPowNDecAndTruncValue(string valValueExpression, int valDecimals) {
         return SqlPowNDecAndTruncValue(valValueExpression, valDecimals, true, false);
      }
      public string SqlPowNDecAndTruncValue(string valValueExpression, int valDecimals, bool valPowUp) {
         return SqlPowNDecAndTruncValue(valValueExpression, valDecimals, true, valPowUp);
      }
      /// <summary>
      /// ROUND with a third argument of 1 truncates instead of rounding, so ROUND(1.239, 2, 1)
      /// gives 1.23. The decimal count is written through ToSqlValue(int).
      /// </summary>
      public string SqlTruncToNDecimals(string valExpression, int valDecimals) {
         string vSqlExpr;
         vSqlExpr = " ROUND(" + valExpression + ", " + ToSqlValue(valDecimals) + ", 1)";
         return vSqlExpr;
      }
      /// <summary>
      /// True when the trimmed expression both starts and ends with an apostrophe, as a quoted
      /// literal from ToSqlValue(DateTime) on SQL Server does. GETDATE(), a column name and an
      /// Access #...# literal give false; a lone apostrophe gives true. A blank expression gives
      /// false.
      /// </summary>
      public bool SqlExpressionItsAFixedValueDate(string valSqlExpression) {
         bool vResult = false;
         string vApostropheSimple = "'";
         if (LibString.Len(vApostropheSimple) > 0 && LibString.Len(valSqlExpression, true) > 0) {
            valSqlExpression = valSqlExpression.Trim();
            if (valSqlExpression.StartsWith(vApostropheSimple) && valSqlExpression.EndsWith(vApostropheSimple)) {
               vResult = true;
            }
         }
         return vResult;
      }
      /// <summary>
      /// Same dot and five-decimal handling as SqlDecValue, but zero gets no special case.
      /// double.ToString may write very small or very large values in exponent form, such as 1E-05,
      /// and that text passes through unchanged.
      /// </summary>
      protected string SqlDoubleValue(eDataBaseType valDbType, double valValue, bool valFillDecimalsWithZero) {
         string vValue = valValue.ToString();
         vValue = LibString.Replace(vValue, ",", ".");
         if (valFillDecimalsWithZero) {
            int vPos = LibString.InStr(vValue, ".");
            if (vPos >= 0) {
               vValue = vValue.TrimEnd('0');
               string vDecPart = LibString.Mid(vValue, vPos + 1);
               if (LibString.Len(vDecPart) < 5) {
                  vValue = LibString.Mid(vValue, 0, vPos) + "." + LibText.FillWithCharToRight(vDecPart, "0", 5);
               }
            }
            else {
               vValue = vValue + "." + LibString.NCar("0", (byte)5);
            }
         }
         return vValue;
      }
      public string ToSqlValue(double valValue) {
         return SqlDoubleValue(CurrentDbType, valValue, false);
      }

      /// <summary>
      /// GETDATE with no dialect switch, unlike GetToday, which reports missing syntax outside SQL
      /// Server.
      /// </summary>
      public string GetDate() {
         return " GETDATE() ";
      }
      /// <summary>
      /// REPLACE call whose three arguments are SQL expressions, so literal text must come already
      /// quoted, for example from ToSqlValue. A null or empty expression gives an empty string. An
      /// empty search or replacement becomes the empty literal ''. When the search and replacement
      /// texts are equal, ignoring case, no REPLACE is written and the expression comes back with a
      /// trailing space. Replace("Name", "'x'", "'x'") returns "Name ".
      /// </summary>
      public string Replace(string valSqlExpression, string valSqlExpressionToSearch, string valSqlExpressionForReplace) {
         string vAns = "";
         if (valSqlExpression != null && valSqlExpression.Length > 0) {
            if (valSqlExpressionToSearch == null || valSqlExpressionToSearch.Length == 0) {
               valSqlExpressionToSearch = "''";
            }
            if (valSqlExpressionForReplace == null || valSqlExpressionForReplace.Length == 0) {
               valSqlExpressionForReplace = "''";
            }
            if (valSqlExpressionToSearch.Equals(valSqlExpressionForReplace, StringComparison.CurrentCultureIgnoreCase)) {
               vAns = valSqlExpression + " ";
            } else {
               vAns = " REPLACE(" + valSqlExpression + ", " + valSqlExpressionToSearch + ", " + valSqlExpressionForReplace + ") ";
            }
         }
         return vAns;
      }
   } // public class QAdvSql 
} /* namespace TelneVan.DbAdo */
