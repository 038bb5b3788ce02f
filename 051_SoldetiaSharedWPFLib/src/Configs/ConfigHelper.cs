using Soldetia.Shared.WPF.Lib.Properties;

namespace Soldetia.Shared.WPF.Lib.Configs
{
    /// <summary>
    /// Values shared by every storage folder (Manufacturer\AppName\...).
    /// </summary>
    public class ConfigHelper
    {
        private static readonly ConfigHelper _instance = new ConfigHelper();

        private ConfigHelper()
        {
            Manufacturer = Resource.Manufacturer;
        }

        public static ConfigHelper Instance => _instance;

        /// <summary>
        /// First segment of the storage folders, the one the setup writes the settings under.
        /// </summary>
        public string Manufacturer { get; }
    }
}
