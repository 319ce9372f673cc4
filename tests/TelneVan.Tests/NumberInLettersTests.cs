/*
 * Checks the amount in words built by CreateNumberInLetters from a decimal amount, a flag to
 * include the coin name, and the coin text. For the Bolívar coin it writes Spanish words with
 * cents as NN/100, and for US$ it writes English words with cents as NN cts. The cases cover zero,
 * the singular for one, joined and separated tens, hundreds, millions, tens of billions and
 * fractions below one.
 */
using System.Text.RegularExpressions;
using TelneVan.Base;
using Xunit;

namespace TelneVan.Tests
{
    // Amounts in words (LibNumberInLetters, behind the report scripts' ToNumberInLetters): Spanish with Bolívares,
    // English when the coin is a dollar.
    public class NumberInLettersTests
    {
        [Fact]
        public void AmountIsWrittenInSpanishWithItsCents()
        {
            Assert.Equal("Dos mil quinientos Bolívares con 75/100", LibNumberInLetters.CreateNumberInLetters(2500.75m, true, "Bolívares"));
        }

        [Theory]
        [InlineData(0, "Cero Bolívares con 00/100")]
        [InlineData(1, "Un Bolívar con 00/100")]                   // one takes the singular
        [InlineData(15, "Quince Bolívares con 00/100")]
        [InlineData(21, "Veintiuno Bolívares con 00/100")]         // veinti- joins its unit
        [InlineData(31, "Treinta y uno Bolívares con 00/100")]     // from thirty on, "y"
        [InlineData(100, "Cien Bolívares con 00/100")]
        [InlineData(101, "Ciento uno Bolívares con 00/100")]
        [InlineData(1000000, "Un millón Bolívares con 00/100")]
        [InlineData(2000000, "Dos millones Bolívares con 00/100")]
        public void SpanishWordsFollowTheirRules(int amount, string expected)
        {
            // The coin is passed as BOLIVARES yet written as Bolívares, or Bolívar for one, so the
            // output does not copy the coin text as given.
            Assert.Equal(expected, LibNumberInLetters.CreateNumberInLetters(amount, true, "BOLIVARES"));
        }

        [Theory]
        [InlineData(0.5, "BOLIVARES", "Cero Bolívares con 50/100")]
        [InlineData(0.5, "US$", "Zero dollars and 50 cts.")]
        [InlineData(20000000000, "BOLIVARES", "Veinte mil millones Bolívares con 00/100")]
        [InlineData(100000000000, "BOLIVARES", "Cien mil millones Bolívares con 00/100")]
        public void AmountsBelowOneAndOfTensOfBillionsAreWritten(double amount, string coin, string expected)
        {
            // Attribute arguments cannot be decimal, so the amounts come in as double and are
            // cast. 0.5 and these whole billions convert exactly.
            Assert.Equal(expected, LibNumberInLetters.CreateNumberInLetters((decimal)amount, true, coin));
        }

        /// <summary>
        /// With the flag false the coin name is left out. The regex turns every run of spaces into
        /// a single one, so only the words and the cents are compared.
        /// </summary>
        [Fact]
        public void CoinNameCanBeLeftOut()
        {
            // (the words come out with two spaces where the coin name was)
            Assert.Equal("Dos mil quinientos con 75/100",
                Regex.Replace(LibNumberInLetters.CreateNumberInLetters(2500.75m, false, "Bolívares"), " +", " "));
        }

        [Theory]
        [InlineData(1.5, "One dollar and 50 cts.")]
        [InlineData(15, "Fifteen dollars and 00 cts.")]
        [InlineData(2500.75, "Two thousand five hundred dollars and 75 cts.")]
        public void DollarAmountIsWrittenInEnglish(double amount, string expected)
        {
            // 1.5 gives the singular dollar, while 15 and 2500.75 take dollars. Whole amounts
            // still show 00 cts.
            Assert.Equal(expected, LibNumberInLetters.CreateNumberInLetters((decimal)amount, true, "US$"));
        }
    }
}
