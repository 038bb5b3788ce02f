/*
 * Ties the generic FileHandler to SettingsFile and Settings.Settings. The constructor sets only
 * the folder name.
 */
using Soldetia.Shared.Common.IO;
using Soldetia.Shared.WPF.Lib.Configs;
using Soldetia.Shared.WPF.Lib.Settings;
using Soldetia.Shared.WPF.Localization;
using Soldetia.Shared.WPF.Lib.Properties;

namespace Soldetia.Shared.WPF.Lib.FileHandler
{
    public class SettingsFileHandler : FileHandler<SettingsFile, Settings.Settings>
    {
        public SettingsFileHandler() 
        {
            // Joins Manufacturer, the AppName text from Phrase2String and Resource.SettingsPath
            // with backslashes.
            ApplicationFolderName = string.Format("{0}\\{1}\\{2}", ConfigHelper.Instance.Manufacturer, Phrase2String.GetString("AppName"), Resource.SettingsPath);
        }
    }
}
