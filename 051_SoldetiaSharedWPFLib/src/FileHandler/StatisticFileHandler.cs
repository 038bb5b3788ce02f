/*
 * Points statistic storage at the settings folder, whose path joins the manufacturer, the
 * localized application name and the settings path as the other handlers do; loading and saving
 * come from FileHandler.
 */
using System.Text;
using Soldetia.Shared.Common.IO;
using Soldetia.Shared.WPF.Lib.Configs;
using Soldetia.Shared.WPF.Localization;
using Soldetia.Shared.WPF.Lib.Properties;

namespace Soldetia.Shared.WPF.Lib.FileHandler
{
    public class StatisticFileHandler : FileHandler<StatisticFile, Statistic>
    {
        public StatisticFileHandler()
        {
            ApplicationFolderName = string.Format("{0}\\{1}\\{2}", ConfigHelper.Instance.Manufacturer, Phrase2String.GetString("AppName"), Resource.SettingsPath);
        }
    }
}
