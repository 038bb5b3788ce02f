/*
 * Sets up the generic file handler for hardware configuration files under the localized
 * application name and a fixed subfolder.
 */
using Soldetia.Shared.Common.IO;
using Soldetia.Shared.WPF.Localization;

namespace Soldetia.Shared.UIConfiguration
{
    public class HWConfigurationFileHandler : FileHandler<HWConfigurationFile, HWConfiguration>
    {
        public HWConfigurationFileHandler()
        {
            ApplicationFolderName = string.Format("{0}\\{1}", Phrase2String.GetString("AppName"), "HWConfigurationPath");
        }
    }
}
