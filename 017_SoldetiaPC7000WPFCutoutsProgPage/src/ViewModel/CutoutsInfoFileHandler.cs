using Soldetia.Shared.WPF.Lib;
using Soldetia.Shared.WPF.Lib.Configs;
using Soldetia.Shared.WPF.Lib.Properties;
using Soldetia.Shared.Common.IO;
using Soldetia.Shared.WPF.Localization;

namespace Soldetia.PC7000.WPF.CutoutsProgPage.ViewModel
{
    /// <summary>
    /// Class CutoutsInfoFileHandler
    /// </summary>
    public class CutoutsInfoFileHandler : FileHandler<CutoutsInfoFile, CutoutsInfo>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CutoutsInfoFileHandler"/> class.
        /// </summary>
        public CutoutsInfoFileHandler()
        {
            // The folder is built from the manufacturer, the localized app name and the cutouts
            // subfolder, so it changes with the UI language.
            ApplicationFolderName = $@"{ConfigHelper.Instance.Manufacturer}\{Phrase2String.GetString("AppName")}\{Resource.CutoutsProgPath}";
        }
    }
}
