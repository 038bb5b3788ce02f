namespace Soldetia.PC7000.Service.Interface
{
    using System.Collections.Generic;

    /// <summary>
    /// Reads and writes the warehouse transfer file.
    /// </summary>
    public interface IFileWarehouseService
    {
        ICollection<WarehouseBase> ReadComponentData(string fileName);
        void WriteData(string fileName, ICollection<WarehouseBase> data, bool showErrorDialog = true);
    }
}
