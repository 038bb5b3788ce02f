using Soldetia.Shared.Interfaces.IO;

namespace Soldetia.Shared.Common.Collections
{
    /// <summary>
    /// <see cref="IDirectory"/> on the file system. It stands in this namespace rather than in
    /// Common.IO because files importing Common.IO and System.IO call System.IO.Directory by its
    /// simple name.
    /// </summary>
    public class Directory : IDirectory
    {
        public bool Exists(string path)
        {
            return System.IO.Directory.Exists(path);
        }

        public void CreateDirectory(string path)
        {
            System.IO.Directory.CreateDirectory(path);
        }

        public void Delete(string path)
        {
            System.IO.Directory.Delete(path);
        }
    }
}
