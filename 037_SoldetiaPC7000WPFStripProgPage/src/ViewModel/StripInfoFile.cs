using Soldetia.Shared.Common.IO;
using Soldetia.Shared.WPF.Lib.Configs;
using Soldetia.Shared.WPF.Lib.Properties;
using Soldetia.Shared.WPF.Localization;

namespace Soldetia.PC7000.WPF.StripProgPage.ViewModel
{
    /// <summary>
    /// The content of a strip list file: the rows and the machine values they were calculated
    /// with.
    /// </summary>
    public class StripProgInfo : IFileBase
    {
        public StripInfoCollection StripInfoCollection { get; set; } = new StripInfoCollection();

        public double TrimMeasureValue { get; set; }

        public double TrimMeasureBackValue { get; set; }

        /// <summary>
        /// The saw kerf.
        /// </summary>
        public double Distance { get; set; }

        /// <summary>
        /// There is nothing to reset: a new list is empty.
        /// </summary>
        public void SetDefault()
        {
        }
    }

    public class StripInfoFile : FileBase<StripProgInfo>
    {
        public StripInfoFile()
        {
            FileName = "Stripinfo.lst";
            FileType = "StripInfoFile";
        }
    }

    /// <summary>
    /// Strip list files are kept under the manufacturer folder, then the application name, then
    /// the strip program folder.
    /// </summary>
    public class StripInfoFileHandler : FileHandler<StripInfoFile, StripProgInfo>
    {
        public StripInfoFileHandler()
        {
            ApplicationFolderName = $@"{ConfigHelper.Instance.Manufacturer}\{Phrase2String.GetString("AppName")}\{Resource.StripProgPath}";
        }
    }
}
