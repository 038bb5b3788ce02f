/*
 * Wraps a MaintenanceDataCollection as an IFileBase payload. SetDefault resets it by calling Init
 * on the current collection.
 */
using Soldetia.Shared.Common.IO;
using Soldetia.Shared.WPF.Lib.ViewModel;

namespace Soldetia.Shared.WPF.Lib.FileHandler
{
    public class Maintenance : IFileBase
    {
        /// <summary>
        /// Starts out non-null, so SetDefault works on a new instance.
        /// </summary>
        private MaintenanceDataCollection _data = new MaintenanceDataCollection();

        public MaintenanceDataCollection Data
        {
            get { return _data; }
            set { _data = value; }
        }

        #region Defaults
        public void SetDefault()
        {
            Data.Init();
        }
        #endregion
    }
}
