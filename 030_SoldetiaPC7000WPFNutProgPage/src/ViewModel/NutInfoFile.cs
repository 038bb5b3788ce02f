using Soldetia.Shared.Common.IO;
using Soldetia.Shared.WPF.Lib.Configs;
using Soldetia.Shared.WPF.Lib.Properties;
using Soldetia.Shared.WPF.Localization;

namespace Soldetia.PC7000.WPF.NutProgPage.ViewModel
{
    /// <summary>
    /// The content of a rabbet list file: the rows and the board they were entered for.
    /// </summary>
    public class NutProgInfo : IFileBase
    {
        public NutInfoCollection NutInfoCollection { get; set; } = new NutInfoCollection();

        public double ElementLength { get; set; }

        public double ElementDepth { get; set; }

        /// <summary>
        /// There is nothing to reset: a new list is empty.
        /// </summary>
        public void SetDefault()
        {
        }
    }

    public class NutInfoFile : FileBase<NutProgInfo>
    {
        public NutInfoFile()
        {
            FileName = "Nutinfo.nut";
            FileType = "NutInfoFile";
        }
    }

    /// <summary>
    /// Rabbet list files are kept under the manufacturer folder, then the application name, then
    /// the rabbet program folder.
    /// </summary>
    public class NutInfoFileHandler : FileHandler<NutInfoFile, NutProgInfo>
    {
        public NutInfoFileHandler()
        {
            ApplicationFolderName = $@"{ConfigHelper.Instance.Manufacturer}\{Phrase2String.GetString("AppName")}\{Resource.RabbetProgPath}";
        }
    }
}
