/*
 * Checks the SQL Server text that QAdvSql builds: conditions joined with AND, WHERE and TOP
 * clauses, literals of each type, date ranges and CASE expressions. Every test only compares
 * strings, so no database is needed. Most tests share one instance set up with the pattern
 * "dd/MM/yyyy", and they pass the output through Squeeze so that the layout of spaces does not
 * matter.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading;
using TelneVan.CommonModules;
using TelneVan.DbAdo;
using Xunit;

namespace TelneVan.Tests
{
    // SQL Server statements built by QAdvSql. The server's date format is kept as a .NET pattern: LibFrmSQLLogin stores
    // "dd/MM/yyyy", "MM/dd/yyyy" or "yyyy/MM/dd" (a bare "dmy" would be read as day-minute-year and give '1908').
    public class QAdvSqlTests
    {
        /// <summary>
        /// Shared by the tests that do not vary the date pattern; with "dd/MM/yyyy", 19 May 2008 is
        /// written '19/05/2008'.
        /// </summary>
        private static readonly QAdvSql Sql = new QAdvSql(eDataBaseType.DbSqlServer, "dd/MM/yyyy");

        // Spaces are not significant in SQL; the expected texts below are written with single spaces.
        private static string Squeeze(string sql)
        {
            // Collapses each run of whitespace to a single space and trims the ends; for example "
            // WHERE\n  X = 1 " becomes "WHERE X = 1".
            return Regex.Replace(sql.Trim(), @"\s+", " ");
        }

        [Fact]
        public void SearchStatementIsBuiltFromItsValues()
        {
            // Each WithAnd call takes the conditions built so far and returns them with its own
            // condition appended; starting from "" the first condition gets no AND.
            string where = Sql.SqlValueWithAnd("", "Nombre", "PEPE");
            where = Sql.SqlIntValueWithAnd(where, "Consecutivo", 7);
            where = Sql.SqlDateValueWithAnd(where, "Fecha", new DateTime(2008, 5, 19));
            where = Sql.SqlEnumValueWithAnd(where, "Status", (int)eUserStatus.UsrInactivo);
            // An enum value is written as a quoted digit ('1'), and Top and WhereSql supply their
            // own spaces, which Squeeze reduces to single spaces.
            Assert.Equal("SELECT TOP 1 Nombre FROM Lote WHERE Nombre = 'PEPE' AND Consecutivo = 7 AND Fecha = '19/05/2008' AND Status = '1'",
                Squeeze("SELECT" + Sql.Top(1) + "Nombre FROM Lote" + Sql.WhereSql(where)));
        }

        [Theory]
        [InlineData("", false, "X = 1")]                              // a blank search value adds nothing
        [InlineData("", true, "X = 1 AND Nombre = ''")]               // unless the blank itself is searched
        [InlineData("PE*", false, "X = 1 AND Nombre LIKE 'PE%'")]     // * is the user's wildcard
        public void TextValueAddsItsConditionByItsRules(string value, bool searchEvenIfEmpty, string expected)
        {
            // The expected text shows that the user's * is turned into SQL's % and the = into
            // LIKE.
            Assert.Equal(expected, Squeeze(Sql.SqlValueWithAnd("X = 1", "Nombre", value, searchEvenIfEmpty)));
        }

        [Fact]
        public void ZeroNumberAddsNoCondition()
        {
            // A zero number leaves the conditions exactly as they were, since this comparison is
            // made without Squeeze.
            Assert.Equal("X = 1", Sql.SqlIntValueWithAnd("X = 1", "Consecutivo", 0));
            Assert.Equal("X = 1", Sql.SqlDecValueWithAnd("X = 1", "Monto", 0m));
        }

        [Theory]
        [InlineData("X = 1", "WHERE X = 1")]
        [InlineData(" WHERE X = 1", "WHERE X = 1")]   // never twice
        [InlineData("", "")]                          // no conditions, no WHERE
        public void WhereIsAddedOnce(string conditions, string expected)
        {
            // A text that already begins with WHERE is returned without a second WHERE, and an
            // empty text gives "".
            Assert.Equal(expected, Squeeze(Sql.WhereSql(conditions)));
        }

        [Fact]
        public void QuoteInTextIsWrittenAsChar39()
        {
            // A quote inside a text is never left in the literal: the text is split and joined
            // with + CHAR(39) +.
            Assert.Equal("'O' + CHAR(39) + 'Brien'", Squeeze(Sql.ToSqlValue("O'Brien")));
        }

        [Fact]
        public void DecimalsAndBooleansAreWrittenTheServersWay()
        {
            // The culture is switched to one that writes a decimal comma and is put back in
            // finally, so that a failed assertion cannot leave es-VE on the thread for later
            // tests.
            CultureInfo saved = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("es-VE");   // decimal comma on the user's machine
            try
            {
                // Decimals are always written with a point and no grouping, and 0.00m comes out as
                // "0".
                Assert.Equal("1234.5", Sql.ToSqlValue(1234.5m));
                Assert.Equal("0", Sql.ToSqlValue(0.00m));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = saved;
            }
            // Booleans are written as 'S' or 'N'; these checks run after the culture has been
            // restored.
            Assert.Equal("'S'", Sql.ToSqlValue(true));
            Assert.Equal("'N'", Sql.ToSqlValue(false));
        }

        [Theory]
        [InlineData("dd/MM/yyyy", "SET DATEFORMAT dmy")]
        [InlineData("MM/dd/yyyy", "SET DATEFORMAT mdy")]
        [InlineData("yyyy/MM/dd", "SET DATEFORMAT ymd")]
        public void ServerDateFormatBecomesSetDateFormat(string dateFormat, string expected)
        {
            // A new instance is made for each pattern, since the pattern is fixed when the
            // instance is built.
            Assert.Equal(expected, Squeeze(new QAdvSql(eDataBaseType.DbSqlServer, dateFormat).SetDateFormat()));
        }

        [Theory]
        [InlineData(2008, 6, 1, "F BETWEEN '01/05/2008' AND '01/06/2008'")]   // dates given in reverse are put in order
        [InlineData(2008, 5, 1, "F = '01/05/2008'")]                          // one day is an equality
        public void DateRangeIsOrdered(int year, int month, int day, string expected)
        {
            // The second date is always 1 May 2008, so the first row passes a later first date and
            // still gets the earlier date first; equal dates give an equality.
            Assert.Equal(expected, Squeeze(Sql.SqlDateValueBetween("", "F", new DateTime(year, month, day), new DateTime(2008, 5, 1))));
        }

        [Theory]
        [InlineData(true, "( CASE WHEN A > 0 THEN 1 ELSE 2 END )")]
        [InlineData(false, "CASE WHEN A > 0 THEN 1 ELSE 2 END")]
        public void IifBecomesCaseWhen(bool inParentheses, string expected)
        {
            // The flag only decides whether the CASE expression is wrapped in parentheses.
            Assert.Equal(expected, Squeeze(Sql.IIF("A > 0", "1", "2", inParentheses)));
        }

        [Fact]
        public void CaseIfMakesTheLastValueTheElseAndBracketsAnAliasWithSpaces()
        {
            // The last test value, "", makes its result the ELSE branch; an alias that contains a
            // space is wrapped in brackets.
            Assert.Equal("( CASE WHEN Tipo = 'A' THEN 1 WHEN Tipo = 'B' THEN 2 ELSE 0 END ) AS [Valor Tipo]",
                Squeeze(Sql.CaseIf("Tipo", new[] { "'A'", "'B'", "" }, new[] { "1", "2", "0" }, "=", "Valor Tipo")));
        }

        [Fact]
        public void CaseForEnumShowsTheStoredCharAsItsName()
        {
            // The items of LibEUserStatus turn the stored '0' into 'Activo' and any other value
            // into 'Inactivo'.
            Assert.Equal("( CASE WHEN Status = '0' THEN 'Activo' ELSE 'Inactivo' END ) AS Estado",
                Squeeze(Sql.CaseForEnum("Status", new LibEUserStatus().EnumItemsArray(false), "Estado")));
        }
    }
}
