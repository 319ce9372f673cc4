/*
 * Checks LibDate's rules: completing typed dates, the range the database accepts, month
 * arithmetic, comparisons and date text. Tests that read typed text run inside InProgramCulture,
 * which switches the thread to the program's culture and restores the previous one afterwards. The
 * other tests call LibDate directly.
 */
using System;
using System.Globalization;
using System.Threading;
using TelneVan.Base;
using Xunit;

namespace TelneVan.Tests
{
    // Date rules of LibDate. Typed dates are read in the culture the program gives its thread at start (LibApp: dd/MM/yyyy).
    public class DateTests
    {
        /// <summary>
        /// The saved culture is restored in finally, so a failing check cannot leave the program
        /// culture on the test thread. Only CurrentCulture is saved and restored.
        /// </summary>
        private static T InProgramCulture<T>(Func<T> check)
        {
            CultureInfo saved = Thread.CurrentThread.CurrentCulture;
            LibApp.AssignCyretraCultureToTheCurrentThread();
            try
            {
                return check();
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = saved;
            }
        }

        /// <summary>
        /// A two-digit year up to 29 gets 20 in front, and from 30 it gets 19. Years outside the
        /// database range move to the nearest limit: lower years become 1900 and higher ones 2079.
        /// </summary>
        [Theory]
        [InlineData("31/12/29", "31/12/2029")]   // up to 29 is this century
        [InlineData("1-1-30", "1/1/1930")]       // from 30 the last one; dashes become slashes
        [InlineData("5/3/1850", "5/3/1900")]     // years are kept within what the database holds
        [InlineData("5/3/2100", "5/3/2079")]
        public void TypedDateIsCompletedWithAFourDigitYear(string typed, string expected)
        {
            string value = typed;
            // The value is passed by ref and replaced with the completed text, which the next
            // assert reads.
            Assert.True(InProgramCulture(() => LibDate.CheckIfIsDateAndAutocomplete(ref value)));
            Assert.Equal(expected, value);
        }

        [Theory]
        [InlineData("abc")]
        [InlineData("31/2/2008")]
        public void TextThatIsNoDateIsRefused(string typed)
        {
            string value = typed;
            // Both cases return false: one has no date parts at all, and the other names a day
            // that February does not have.
            Assert.False(InProgramCulture(() => LibDate.CheckIfIsDateAndAutocomplete(ref value)));
        }

        [Fact]
        public void DateWithDotsIsNotTakenForATypedDate()
        {
            string value = "1.5.29";   // only space, '-' and '/' separate a typed date
            Assert.False(InProgramCulture(() => LibDate.CheckIfIsDateAndAutocomplete(ref value)));
        }

        /// <summary>
        /// The first case is the last day accepted, and the day after it is refused, as is text
        /// that is not a date.
        /// </summary>
        [Theory]
        [InlineData("06/06/2079", true)]
        [InlineData("07/06/2079", false)]
        [InlineData("xx", false)]
        public void DateTextMustFitTheDatabaseLimits(string text, bool valid)
        {
            Assert.Equal(valid, InProgramCulture(() => LibDate.IsValidTextForDate(text, false)));
        }

        [Theory]
        [InlineData(true, 1)]
        [InlineData(false, 29)]
        public void MonthAndYearGiveItsFirstOrLastDay(bool firstDay, int day)
        {
            // 2008 is a leap year, so the last day of February is 29.
            Assert.Equal(new DateTime(2008, 2, day), InProgramCulture(() => LibDate.DateFromMonthAndYear(2, 2008, firstDay)));
        }

        [Fact]
        public void InvalidMonthGivesTheEmptyDateOf1980()
        {
            // Month 13 gives EmptyDate instead of an exception. IsEmptyDate matches only that
            // exact day, not the day after.
            Assert.Equal(LibDate.EmptyDate(), InProgramCulture(() => LibDate.DateFromMonthAndYear(13, 2008, true)));
            Assert.True(LibDate.IsEmptyDate(new DateTime(1980, 1, 1)));
            Assert.False(LibDate.IsEmptyDate(new DateTime(1980, 1, 2)));
        }

        /// <summary>
        /// Starting from the 15th and adding one month gives the 15th of the next month, or that
        /// month's 29th when lastDay asks for the month's end.
        /// </summary>
        [Theory]
        [InlineData(2008, 1, 15, 1, true, 2008, 2, 29)]    // the last day of the month reached
        [InlineData(2008, 1, 15, 1, false, 2008, 2, 15)]   // or the same day
        public void AddingMonthsKeepsOrEndsTheMonth(int y, int m, int d, int months, bool lastDay, int ey, int em, int ed)
        {
            Assert.Equal(new DateTime(ey, em, ed), LibDate.AddsNMonths(new DateTime(y, m, d), months, lastDay));
        }

        [Fact]
        public void DaysBetweenDatesIgnoreHoursAndOrder()
        {
            // The first date is later and carries an hour, yet the result is the whole day count
            // 2. Hours are dropped and the order of the arguments does not matter.
            Assert.Equal(2, LibDate.DaysBetween2Dates(new DateTime(2008, 3, 1, 23, 0, 0), new DateTime(2008, 2, 28)));
        }

        [Theory]
        [InlineData(true, true)]
        [InlineData(false, false)]
        public void IntervalTakesItsEndsOnlyWhenClosed(bool closed, bool endIsInside)
        {
            DateTime first = new DateTime(2008, 1, 1);
            // The tested date equals the first end of the interval, so it counts as inside only
            // when closed is true.
            Assert.Equal(endIsInside, LibDate.DateIsBetweenF1AndF2(first, first, new DateTime(2008, 2, 1), closed));
        }

        [Fact]
        public void OnlyADayAfterTodayIsAFutureDate()
        {
            // Tomorrow counts as a future date, but today itself does not.
            Assert.True(LibDate.DateIsGreaterThanToday(DateTime.Today.AddDays(1), false, "Fecha"));
            Assert.False(LibDate.DateIsGreaterThanToday(DateTime.Today, false, "Fecha"));
        }

        /// <summary>
        /// An unknown part code gives a fixed text instead of throwing. AAAA stands for a
        /// four-digit year, and MMM gives the Spanish month name.
        /// </summary>
        [Theory]
        [InlineData("DD", "09")]
        [InlineData("MM", "05")]
        [InlineData("M", "5")]
        [InlineData("MMM", "Mayo")]
        [InlineData("YY", "08")]
        [InlineData("AAAA", "2008")]
        [InlineData("Q", "DATE PART NO RECONOCIDA")]
        public void DatePartIsWrittenAsAsked(string part, string expected)
        {
            Assert.Equal(expected, LibDate.DatePartToStr(new DateTime(2008, 5, 9), part));
        }

        [Fact]
        public void LongDateIsWrittenInSpanish()
        {
            // The day is padded to two digits and the month name starts with a capital letter.
            Assert.Equal("09 de Mayo de 2008", LibDate.ToLongDate(new DateTime(2008, 5, 9), false));
        }
    }
}
