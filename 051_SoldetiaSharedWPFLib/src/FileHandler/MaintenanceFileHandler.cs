/*
 * Ties the generic FileHandler to MaintenanceFile and Maintenance. The constructor sets only the
 * folder name.
 */
using Soldetia.Shared.Common.IO;
using Soldetia.Shared.WPF.Lib.Configs;
using Soldetia.Shared.WPF.Lib.Properties;
using Soldetia.Shared.WPF.Localization;

namespace Soldetia.Shared.WPF.Lib.FileHandler
{
    public class MaintenanceFileHandler : FileHandler<MaintenanceFile, Maintenance>
    {
        public MaintenanceFileHandler()
        {
           // Builds Manufacturer\AppName\SettingsPath, where AppName is looked up through
           // Phrase2String. This is the same folder SettingsFileHandler builds.
           ApplicationFolderName = string.Format("{0}\\{1}\\{2}", ConfigHelper.Instance.Manufacturer, Phrase2String.GetString("AppName"), Resource.SettingsPath);
        }
    }
}
