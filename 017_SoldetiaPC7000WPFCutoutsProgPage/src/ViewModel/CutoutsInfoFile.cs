using Soldetia.Shared.Common.IO;

namespace Soldetia.PC7000.WPF.CutoutsProgPage.ViewModel
{
    /// <summary>
    /// Class CutoutsInfoFile.
    /// Implements the <see cref="FileBase{CutoutsInfo}" />
    /// </summary>
    /// <seealso cref="FileBase{CutoutsInfo}" />
    public class CutoutsInfoFile : FileBase<CutoutsInfo>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CutoutsInfoFile"/> class.
        /// </summary>
        public CutoutsInfoFile()
        {
            // This is the default file name. Loading and saving go through FileHandler using this
            // name and type tag.
            FileName = "Cutoutsinfo.cto";
            FileType = "CutoutsInfoFile";
        }
    }
}
