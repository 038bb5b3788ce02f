using Soldetia.PC7000.Model.Interface.PlanProcessModel;

namespace Soldetia.PC7000.Model.PlanProcessModel
{
    /// <summary>
    /// File header (MA000): date, optimizer, unit, currency, description, version.
    /// </summary>
    public class MA000 : IDateiInfo
    {
        public MA000()
        {
        }

        public MA000(IDateiInfo info)
        {
            FileDate = info.FileDate;
            OptimizedFrom = info.OptimizedFrom;
            ChangedFrom = info.ChangedFrom;
            FileName = info.FileName;
            Unit = info.Unit;
            Currency = info.Currency;
            Description = info.Description;
            FilePath = info.FilePath;
            OpenSydevanPath = info.OpenSydevanPath;
            FileVersion = info.FileVersion;
        }

        public string FileDate { get; set; }
        public string OptimizedFrom { get; set; }
        public string ChangedFrom { get; set; }
        public string FileName { get; set; }
        public string Unit { get; set; }
        public string Currency { get; set; }
        public string Description { get; set; }
        public string FilePath { get; set; }
        public string OpenSydevanPath { get; set; }
        public string FileVersion { get; set; }

        /// <summary>
        /// Columns as the header is read; FilePath is where the file lies and is not written.
        /// </summary>
        public string ToString(string d) =>
            $"MA000{d}{FileDate}{d}{OptimizedFrom}{d}{ChangedFrom}{d}{FileName}{d}{Unit}{d}{Currency}{d}{Description}{d}{OpenSydevanPath}{d}{FileVersion}";
    }
}
