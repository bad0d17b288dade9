/*
 * Checks that Globals.Encrypt gives text unlike its input which Globals.Decrypt turns back, for a
 * connection string, one character and sixteen characters, and that an empty text and null pass
 * through.
 */
using BeldeRen.Utils;
using Xunit;

namespace BeldeRen.Tests
{
    public class GlobalsCryptTests
    {
        [Theory]
        [InlineData("Data Source=db;Initial Catalog=elreNo;User ID=sa;Password=x")]
        [InlineData("a")]
        [InlineData("sixteen chars!!!")]
        public void EncryptThenDecryptGivesTheText(string text)
        {
            string encrypted = Globals.Encrypt(text);
            Assert.NotEqual(text, encrypted);
            Assert.Equal(text, Globals.Decrypt(encrypted));
        }

        [Fact]
        public void EmptyAndNullPassThrough()
        {
            Assert.Equal("", Globals.Encrypt(""));
            Assert.Null(Globals.Decrypt(null));
        }
    }
}
