/*
 * Stores statistic data in Statistic.xml: StatisticFile names the file, and Statistic wraps a
 * StatisticDataCollection, created with the object, whose Init call supplies the default values.
 */
using Soldetia.Shared.Common.IO;

namespace Soldetia.Shared.WPF.Lib.FileHandler
{
    public class StatisticFile : FileBase<Statistic>
    {
        public StatisticFile()
        {
            FileName = "Statistic.xml";
            FileType = "StatisticFile";
        }
    }

    public class Statistic : IFileBase
    {
        ViewModel.StatisticDataCollection _data = new ViewModel.StatisticDataCollection();
        public ViewModel.StatisticDataCollection Data
        {
            get { return _data; }
            set{ _data = value;}
        }
        public void SetDefault()
        {
            this.Data.Init();
        }
    }


}
