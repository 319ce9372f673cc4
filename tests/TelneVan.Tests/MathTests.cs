using TelneVan.Base;
using Xunit;

namespace TelneVan.Tests
{
    // Amount rules of LibMath.
    public class MathTests
    {
        [Fact]
        public void TruncToNDecimalsDropsTheRest()
        {
            Assert.Equal(1234.56m, LibMath.TruncToNDecimals(1234.567m, 2));
            Assert.Equal(1.99m, LibMath.TruncToNDecimals(1.9999m, 2));   // digits that would round up are cut too
        }

        [Theory]
        [InlineData("1234.52", "1234.50")]   // 0-3 cents go to 0
        [InlineData("1234.567", "1234.55")]  // 4-6 cents go to 5
        [InlineData("1234.59", "1234.60")]   // 7-9 cents round the tenth up
        [InlineData("1234.99", "1235.00")]   // and carry into the unit
        [InlineData("-1.23", "-1.20")]       // a negative amount keeps its sign in the cents
        public void TruncTo2DecAndRoundCentsRoundsToFiveCents(string value, string expected)
        {
            Assert.Equal(decimal.Parse(expected, System.Globalization.CultureInfo.InvariantCulture),
                LibMath.TruncTo2DecAndRoudCents(decimal.Parse(value, System.Globalization.CultureInfo.InvariantCulture)));
        }
    }
}
