using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using Soldetia.Shared.Interfaces.IO;

namespace PC7000.Services
{
    /// <summary>
    /// One folder, set by <see cref="Init"/> (the name is null until then); each import gets its own instance.
    /// </summary>
    [Export(typeof(IDirectoryInfoProvider))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class DirectoryInfoProvider : IDirectoryInfoProvider
    {
        private DirectoryInfo _directoryInfo;

        public bool Exists
        {
            get
            {
                _directoryInfo?.Refresh();
                return _directoryInfo?.Exists == true;
            }
        }

        public void Init(string directoryName)
        {
            _directoryInfo = new DirectoryInfo(directoryName);
        }

        public string FullName => _directoryInfo?.FullName;

        public IDirectoryInfoProvider Parent
        {
            get
            {
                if (_directoryInfo.Parent == null)
                {
                    return null;
                }
                var parent = new DirectoryInfoProvider();
                parent.Init(_directoryInfo.Parent.FullName);
                return parent;
            }
        }

        public void Create()
        {
            _directoryInfo.Create();
        }

        public IFileInfoProvider[] GetFiles(string pattern, SearchOption searchOption)
        {
            return _directoryInfo.GetFiles(pattern, searchOption).Select(file =>
            {
                var provider = new FileInfoProvider();
                provider.Init(file.FullName);
                return (IFileInfoProvider)provider;
            }).ToArray();
        }

        public void Delete()
        {
            _directoryInfo.Delete();
        }
    }
}
