using System.Security.Cryptography;
using System.Xml;
using Soldetia.Shared.Crypto;
using Xunit;

namespace Soldetia.Tests.Crypto
{
    public class CryptoServiceTests
    {
        private const string Config = "<MachineConfigFile><FileContent><MachineNr>4711</MachineNr></FileContent></MachineConfigFile>";

        [Fact]
        public void ConfigurationElementDecryptsOnlyWithItsOwnKey()
        {
            var crypto = new CryptoService();
            var doc = new XmlDocument { PreserveWhitespace = true };
            doc.LoadXml(Config);
            using (var rsaKey = new RSACryptoServiceProvider(2048))
            using (var storedKey = new RSACryptoServiceProvider())
            using (var otherKey = new RSACryptoServiceProvider(2048))
            {
                crypto.Encrypt(doc, "FileContent", "xmlElement", rsaKey, "KeyName");
                Assert.DoesNotContain("4711", doc.OuterXml);
                var copy = new XmlDocument { PreserveWhitespace = true };
                copy.LoadXml(doc.OuterXml);

                // The key goes through its XML form, as the machine configuration stores it beside the file.
                storedKey.FromXmlString(rsaKey.ToXmlString(true));
                crypto.Decrypt(doc, storedKey, "KeyName");
                Assert.Equal(Config, doc.OuterXml);

                Assert.ThrowsAny<CryptographicException>(() => crypto.Decrypt(copy, otherKey, "KeyName"));
            }
        }
    }
}
