using System.Security.Cryptography;
using System.Xml;

namespace Soldetia.Shared.Crypto.Interface
{
    /// <summary>
    /// Encrypts one element of an XML document in place (XML Encryption) and decrypts it again,
    /// with a session key that is itself encrypted by an RSA key known under a key name.
    /// </summary>
    public interface ICryptoService
    {
        /// <summary>
        /// Replaces the first element named <paramref name="elementName"/> by its EncryptedData with
        /// the id <paramref name="encryptionElementId"/>.
        /// </summary>
        void Encrypt(XmlDocument doc, string elementName, string encryptionElementId, RSA rsaKey, string keyName);

        /// <summary>
        /// Replaces every EncryptedData of the document by its plain element. Throws a
        /// <see cref="CryptographicException"/> when the key does not fit.
        /// </summary>
        void Decrypt(XmlDocument doc, RSA rsaKey, string keyName);
    }
}
