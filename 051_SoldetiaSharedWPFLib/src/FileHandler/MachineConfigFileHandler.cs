/*
 * Persists a machine configuration as encrypted XML on disk and, separately, in the registry. The
 * constructor composes imports, fixes the folder name and opens an RSA provider on a named key
 * container. InitializeFile then places a companion key file beside the configuration file.
 * Loading reads the key pair from that companion file before decrypting, and saving writes the
 * encrypted configuration first and the key pair after, so the two files must stay in one folder.
 * The registry methods keep the same pairing through two subkeys, one for the configuration and
 * one for the key.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Security.Cryptography;
using System.Xml;
using Soldetia.Shared.Common.Composition;
using Soldetia.Shared.Common.IO;
using Soldetia.Shared.Common.Registry;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.Interfaces;
using Soldetia.Shared.Interfaces.Logging;
using Soldetia.Shared.Common;
using Soldetia.Shared.Crypto.Interface;
using Soldetia.Shared.WPF.Lib.Configs;
using Soldetia.Shared.WPF.Lib.Properties;
using Soldetia.Shared.WPF.Localization;

namespace Soldetia.Shared.WPF.Lib.FileHandler
{
    public class MachineConfigFileHandler : FileHandler<MachineConfigFile, MachineConfig>, IDisposable
    {
        /// <summary>
        /// Key file name; CheckValidNumFile keeps it in the configuration file's folder.
        /// </summary>
        private const string numFileName = "Num.xml";

        /// <summary>
        /// Set by composition in the constructor; every encrypt and decrypt step below is skipped
        /// when it is null.
        /// </summary>
        [Import]
        private ICryptoService CryptoService { get; set; }


        private const string _subKey = @"Software\Mellavio\PC7000";
        private const string _subKeyProxy = @"Software\{141F0557-F406-41B7-8057-E137D9131DC8}";

        private FileInfo _numFile;
        /// <summary>
        /// One RSA instance shared by every load and save; each load replaces its key, so later
        /// saves use the last key loaded.
        /// </summary>
        private readonly RSACryptoServiceProvider _rsaKey;
        private readonly ModifyRegistry _registry;

        public MachineConfigFileHandler()
        {
            // Must run first so CryptoService is available before any load or save.
            ApplicationServices.ComposeParts(this);

            ApplicationFolderName = string.Format("{0}\\{1}\\{2}", Resource.Manufacturer, Phrase2String.GetString("AppName"), Resource.SettingsPath);

            var cspParams = new CspParameters
            {
                KeyContainerName = "XML_ENC_RSA_KEY"
            };
            // A named container makes the provider open the key pair persisted under that name, or
            // generate and keep one.
            _rsaKey = new RSACryptoServiceProvider(cspParams);

            _registry = new ModifyRegistry
            {
                LogError = true,
                SubKey = _subKey
            };
        }


        protected override void InitializeFile()
        {
            // The machine-wide folder means every user on the machine resolves to the same files.
            ApplicationDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

            base.InitializeFile();

            // The key file path is set only once; later folder changes are followed by
            // CheckValidNumFile.
            if (_numFile == null)
            {
                var path = Path.Combine(ApplicationDataPath, ApplicationFolderName);
                _numFile = new FileInfo(Path.Combine(path, numFileName));
            }
        }

        protected override MachineConfigFile LoadInner()
        {
            // The key file must be looked up in the configuration's folder, since the key that
            // decrypts the configuration is stored there.
            CheckValidNumFile();

            using (var stream = File.Open(_numFile.FullName, FileMode.Open, System.IO.FileAccess.Read))
            {
                var xmlDoc = new XmlDocument();
                xmlDoc.Load(stream);
                // Replaces the container's key with the full key pair read from the key file.
                _rsaKey.FromXmlString(xmlDoc.InnerXml);
            }

            using (var stream = File.Open(FileInfo.FullName, FileMode.Open, System.IO.FileAccess.Read))
            {

                var decryptedStream = new MemoryStream();

                var xmlDoc = new XmlDocument { PreserveWhitespace = true };
                xmlDoc.Load(stream);

                try
                {
                    if (CryptoService != null)
                    {
                        // The key name must match the one passed to Encrypt in SaveInner and
                        // SaveConfigToRegistry.
                        CryptoService.Decrypt(xmlDoc, _rsaKey, "KeyName");

                        xmlDoc.Save(decryptedStream);
                        decryptedStream.Flush();
                        // Rewinding lets LoadFromXml read the decrypted XML from the start.
                        decryptedStream.Position = 0;
                    }
                }
                catch (Exception ex)
                {
                    Loggers.GetLoggerFor(typeof(MachineConfigFileHandler)).Error.Write("CryptError" + ex);
                    // Logged and then rethrown so the caller still sees the failure.
                    throw;
                }

                return decryptedStream.LoadFromXml<MachineConfigFile>();
            }
        }

        protected override void SaveInner(MachineConfigFile file)
        {
            try
            {
                var xmlDoc = new XmlDocument { PreserveWhitespace = true };
                using (var decryptedStream = new MemoryStream())
                {
                    // Serialising to memory and reloading as an XmlDocument gives the crypto
                    // service a document to encrypt in place.
                    decryptedStream.SaveToXml(file);
                    decryptedStream.Flush();
                    decryptedStream.Position = 0;

                    xmlDoc.Load(decryptedStream);
                }

                if (CryptoService != null)
                {
                    CryptoService.Encrypt(xmlDoc, "FileContent", "xmlElement", _rsaKey, "KeyName");

                    // The configuration file is written only when the crypto service is present.
                    xmlDoc.Save(FileInfo.FullName);
                }
            }
            catch (Exception ex)
            {
                Loggers.GetLoggerFor(typeof(MachineConfigFileHandler)).Error.Write("CryptError" + ex);
                throw;
            }

            // ToXmlString(true) includes the private parameters, which the next load needs to
            // decrypt.
            var xmlDocKey = new XmlDocument
            {
                InnerXml = _rsaKey.ToXmlString(true)
            };

            // Runs after the configuration write so the key lands in the folder of the file just
            // saved.
            CheckValidNumFile();
            if (_numFile != null)
            {
                xmlDocKey.Save(_numFile.FullName);
            }
        }

        private void CheckValidNumFile()
        {
            // Re-points the key file only when both paths are known and the folders differ, for
            // example after the configuration file moves to another folder.
            if (_numFile != null && FileInfo != null && FileInfo.DirectoryName != null && _numFile.DirectoryName != FileInfo.DirectoryName)
            {
                _numFile = new FileInfo(Path.Combine(FileInfo.DirectoryName, numFileName));
            }
        }

        /// <summary>
        /// Returns the number of failed steps: 0 on success, up to 2, one for a failed or throwing
        /// configuration write and one for a failed key write.
        /// </summary>
        public int SaveConfigToRegistry(MachineConfigFile file)
        {
            var fails = 0;

            try
            {
                var xmlDoc = new XmlDocument { PreserveWhitespace = true };
                using (var decryptedStream = new MemoryStream())
                {
                    decryptedStream.SaveToXml(file);
                    decryptedStream.Flush();
                    decryptedStream.Position = 0;

                    xmlDoc.Load(decryptedStream);
                }

                if (CryptoService != null)
                {
                    CryptoService.Encrypt(xmlDoc, "FileContent", "xmlElement", _rsaKey, "KeyName");

                    // SubKey is shared state on _registry, so it is set immediately before each
                    // write.
                    _registry.SubKey = _subKey;
                    if (!_registry.Write("Configuration", xmlDoc.InnerXml))
                    {
                        fails++;
                    }
                }
            }
            catch (Exception ex)
            {
                Loggers.GetLoggerFor(typeof(MachineConfigFileHandler)).Error.Write("CryptError" + ex);

                fails++;
            }
            finally
            {
                // Being in finally, the key is written even when the configuration step failed or
                // threw.
                var xmlDocKey = _rsaKey.ToXmlString(true);

                _registry.SubKey = _subKeyProxy;
                if (!_registry.Write("ProxyKey", xmlDocKey))
                {
                    fails++;
                }
            }

            return fails;
        }

        /// <summary>
        /// Returns null when either value is missing or the key cannot be parsed, as handled in
        /// LoadConfigFromString.
        /// </summary>
        public MachineConfigFile LoadConfigFromRegistry()
        {
            _registry.SubKey = _subKeyProxy;
            var key = _registry.Read("ProxyKey");

            _registry.SubKey = _subKey;
            var config = _registry.Read("Configuration");

            return LoadConfigFromString(key, config);
        }


        public MachineConfigFile LoadConfigFromString(string xmlKey, string xmlConfig)
        {
            MachineConfigFile mainConfig = null;

            if(xmlKey.IsNullOrEmpty())
            {
                return null;
            }

            try
            {
                // Replaces the shared key, so a later save also uses this key.
                _rsaKey.FromXmlString(xmlKey);
            }
            catch (Exception ex)
            {
                Loggers.GetLoggerFor(typeof(MachineConfigFileHandler)).Error.Write("RSA Key From XML Error: " + ex);
                return null;
            }

            if (xmlConfig.IsNullOrEmpty())
            {
                return null;
            }

            var decryptedStream = new MemoryStream();

            // Setting InnerXml parses the string; malformed XML throws to the caller from here,
            // outside the try.
            var xmlDoc = new XmlDocument
            {
                PreserveWhitespace = true,
                InnerXml = xmlConfig
            };

            try
            {
                if (CryptoService != null)
                {
                    CryptoService.Decrypt(xmlDoc, _rsaKey, "KeyName");

                    xmlDoc.Save(decryptedStream);
                    decryptedStream.Flush();
                    decryptedStream.Position = 0;

                    mainConfig = decryptedStream.LoadFromXml<MachineConfigFile>();
                }
            }
            catch (Exception ex)
            {
                // Decryption or deserialisation errors are logged and null is returned instead of
                // an exception.
                Loggers.GetLoggerFor(typeof(MachineConfigFileHandler)).Error.Write("CryptError" + ex);
            }

            return mainConfig;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Clear releases the RSA provider held by this handler.
                _rsaKey.Clear();
            }
        }
    }
}
