/*
 * Same file and payload types as SettingsFileHandler, with a different folder.
 */
using Soldetia.Shared.Common.IO;
using Soldetia.Shared.WPF.Lib.Configs;
using Soldetia.Shared.WPF.Lib.Settings;
using Soldetia.Shared.WPF.Localization;

namespace Soldetia.Shared.WPF.Lib.FileHandler
{
    public class SettingsFileHandlerNew : FileHandler<SettingsFile, Settings.Settings>
    {
        public SettingsFileHandlerNew() 
        {
            // The last path segment is the literal "Settings" rather than Resource.SettingsPath.
            // The two handlers point to the same folder only when those strings are equal.
            ApplicationFolderName = string.Format("{0}\\{1}\\{2}", ConfigHelper.Instance.Manufacturer, Phrase2String.GetString("AppName"), "Settings");
        }
    }
}
