using System.ComponentModel.Composition;
using System.IO;
using Soldetia.Shared.Interfaces.IO;

namespace PC7000.Services
{
    /// <summary>
    /// One file, set by <see cref="Init"/> (its folder is null until then); each import gets its own instance.
    /// </summary>
    [Export(typeof(IFileInfoProvider))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class FileInfoProvider : IFileInfoProvider
    {
        private FileInfo _fileInfo;

        public bool ValidFileInfo => _fileInfo != null;

        public bool Exists => FileExists()?.Exists == true;

        public FileInfo FileExists()
        {
            _fileInfo?.Refresh();
            return _fileInfo;
        }

        public void Init(string fileName)
        {
            _fileInfo = new FileInfo(fileName);
        }

        public bool IsReadOnly => _fileInfo.IsReadOnly;

        public string FullName => _fileInfo.FullName;

        public string Name => _fileInfo.Name;

        public string NameNoExt => Path.GetFileNameWithoutExtension(_fileInfo.Name);

        public string Extension => _fileInfo.Extension;

        public FileAttributes Attributes
        {
            get { return _fileInfo.Attributes; }
            set { _fileInfo.Attributes = value; }
        }

        public IDirectoryInfoProvider Directory
        {
            get
            {
                if (_fileInfo == null)
                {
                    return null;
                }
                var directory = new DirectoryInfoProvider();
                directory.Init(_fileInfo.DirectoryName);
                return directory;
            }
        }

        public TextReader OpenText()
        {
            return _fileInfo.OpenText();
        }

        public StreamWriter CreateText()
        {
            return _fileInfo.CreateText();
        }

        public void Delete()
        {
            _fileInfo.Delete();
        }

        public StreamWriter AppendText()
        {
            return _fileInfo.AppendText();
        }

        public void CopyTo(string fullTargetPath, bool p)
        {
            _fileInfo.CopyTo(fullTargetPath, p);
        }

        public void WriteText(string textContent)
        {
            File.WriteAllText(_fileInfo.FullName, textContent);
        }
    }
}
