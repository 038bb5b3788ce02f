/*
 * Encrypts one element of an XML document in place with the XML Encryption classes and decrypts
 * every EncryptedData element back. Encrypt makes a fresh 256-bit session key, wraps it with the
 * RSA key and tags it with keyName. Decrypt finds each element's wrapped key by that name, unwraps
 * it with the RSA key and restores the plain element. Both sides need the same RSA key pair and
 * key name.
 */
using System.ComponentModel.Composition;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Xml;
using Soldetia.Shared.Crypto.Interface;

namespace Soldetia.Shared.Crypto
{
    /// <summary>
    /// XML Encryption of one element: AES-256 for the element, RSA-OAEP for the AES key.
    /// </summary>
    [Export(typeof(ICryptoService))]
    public class CryptoService : ICryptoService
    {
        public void Encrypt(XmlDocument doc, string elementName, string encryptionElementId, RSA rsaKey, string keyName)
        {
            // Only the first element with this name is encrypted; any others with the same name
            // stay in plain text.
            if (!(doc.GetElementsByTagName(elementName)[0] is XmlElement element))
            {
                throw new XmlException($"Element {elementName} not found.");
            }

            using (var sessionKey = new RijndaelManaged { KeySize = 256 })
            {
                var encryptedKey = new EncryptedKey
                {
                    CipherData = new CipherData(EncryptedXml.EncryptKey(sessionKey.Key, rsaKey, true)),
                    EncryptionMethod = new EncryptionMethod(EncryptedXml.XmlEncRSAOAEPUrl)
                };
                encryptedKey.KeyInfo.AddClause(new KeyInfoName(keyName));
                // The reference points by Id at the EncryptedData built below.
                encryptedKey.AddReference(new DataReference("#" + encryptionElementId));

                var encryptedData = new EncryptedData
                {
                    Id = encryptionElementId,
                    Type = EncryptedXml.XmlEncElementUrl,
                    EncryptionMethod = new EncryptionMethod(EncryptedXml.XmlEncAES256Url),
                    CipherData = new CipherData(new EncryptedXml().EncryptData(element, sessionKey, false))
                };
                encryptedData.KeyInfo.AddClause(new KeyInfoEncryptedKey(encryptedKey));

                // false replaces the whole element, not just its content, which matches the
                // XmlEncElementUrl type.
                EncryptedXml.ReplaceElement(element, encryptedData, false);
            }
        }

        public void Decrypt(XmlDocument doc, RSA rsaKey, string keyName)
        {
            var encryptedXml = new EncryptedXml(doc);
            // ToList copies the matches first, because ReplaceData changes the document that the
            // live node list reads.
            foreach (var element in doc.GetElementsByTagName("EncryptedData", EncryptedXml.XmlEncNamespaceUrl).OfType<XmlElement>().ToList())
            {
                var encryptedData = new EncryptedData();
                encryptedData.LoadXml(element);
                var encryptedKey = encryptedData.KeyInfo.OfType<KeyInfoEncryptedKey>().Select(clause => clause.EncryptedKey)
                    .FirstOrDefault(key => key.KeyInfo.OfType<KeyInfoName>().Any(name => name.Value == keyName))
                    ?? throw new CryptographicException($"No key named {keyName}.");

                // true selects OAEP padding, as EncryptKey used in Encrypt. DecryptData takes the
                // IV from the start of the cipher value.
                using (var sessionKey = new RijndaelManaged { Key = EncryptedXml.DecryptKey(encryptedKey.CipherData.CipherValue, rsaKey, true) })
                {
                    encryptedXml.ReplaceData(element, encryptedXml.DecryptData(encryptedData, sessionKey));
                }
            }
        }
    }
}
