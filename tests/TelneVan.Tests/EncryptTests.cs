/*
 * Round-trips a short text through the numeric ini encoding and a password through DES.
 */
using TelneVan.Encrypt;
using Xunit;

namespace TelneVan.Tests
{
    // Credentials kept in the ini file (numeric encoding) and user passwords (DES) must come back intact.
    public class EncryptTests
    {
        [Fact]
        public void OnlyNumericEncodingRoundTripsAndHoldsDigitsOnly()
        {
            var encrypt = new LibEncrypt();
            string encoded = encrypt.EncryptOnlyNumeric("sa_Admin", "3");
            // The expected output is digits only, starting with three zeros, and it decodes back
            // only with the same key "3".
            Assert.Matches("^[0-9]+$", encoded);
            Assert.StartsWith("000", encoded);
            Assert.Equal("sa_Admin", encrypt.DecryptOnlyNumeric(encoded, "3"));
        }

        [Fact]
        public void DesRoundTripsAndHidesTheText()
        {
            // No key is passed, so encryption and decryption share whatever key LibCryptography
            // holds.
            string encoded = LibCryptography.SymEncryptDES("JEFE");
            Assert.NotEqual("JEFE", encoded);
            Assert.Equal("JEFE", LibCryptography.SymDecryptDES(encoded));
        }
    }
}
