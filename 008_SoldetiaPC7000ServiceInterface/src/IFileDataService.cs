namespace Soldetia.PC7000.Service.Interface
{
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// Reads and writes the component (MA010) records of a plan file.
    /// </summary>
    public interface IFileDataService
    {
        object[] ReadData(string fileName, bool showErrorDialog = true);
        IEnumerable<ComponentInfo> ReadComponentData(string fileName);
        void WriteComponentData(string fileName, IEnumerable<ComponentInfo> data);
        StringBuilder GetErrors();
        bool HasErrors();
        void SetFileSeparator(string separator);
    }
}
