/*
 * Sets up the generic file handler for UI configuration files under the localized application name
 * and a fixed subfolder.
 */
using Soldetia.Shared.Common.IO;
using Soldetia.Shared.WPF.Localization;

namespace Soldetia.Shared.UIConfiguration
{
    public class UIConfigurationFileHandler : FileHandler<UIConfigurationFile, UIConfiguration>
	{
        public UIConfigurationFileHandler()
        {
            ApplicationFolderName = string.Format("{0}\\{1}", Phrase2String.GetString("AppName"), "UIConfigurationPath");
        }
    }
}
