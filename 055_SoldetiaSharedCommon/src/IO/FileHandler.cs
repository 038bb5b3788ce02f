using System;
using System.IO;
using Soldetia.Shared.Common.Extensions;

namespace Soldetia.Shared.Common.IO
{
    /// <summary>
    /// Loads and saves one file. Unless a caller sets <see cref="FileInfo"/>, the file is
    /// ApplicationDataPath\ApplicationFolderName\FileName, where ApplicationDataPath is the user's
    /// Documents folder unless set and FileName is the one a new <typeparamref name="TFile"/>
    /// carries. By default the file is the XML form of <typeparamref name="TFile"/>; handlers with
    /// another format override LoadInner and SaveInner.
    /// </summary>
    public class FileHandler<TFile, TContent>
        where TFile : FileBase<TContent>, new()
        where TContent : IFileBase, new()
    {
        private string _applicationDataPath;
        private string _applicationFolderName;
        private FileInfo _fileInfo;
        private bool _fileInfoBuilt;

        public FileHandler()
        {
            _applicationDataPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            _applicationFolderName = string.Empty;
        }

        /// <summary>
        /// Base folder of the file.
        /// </summary>
        public string ApplicationDataPath
        {
            get => _applicationDataPath;
            set
            {
                _applicationDataPath = value;
                DropBuiltFileInfo();
            }
        }

        /// <summary>
        /// Folder below <see cref="ApplicationDataPath"/>; may be empty.
        /// </summary>
        public string ApplicationFolderName
        {
            get => _applicationFolderName;
            set
            {
                _applicationFolderName = value;
                DropBuiltFileInfo();
            }
        }

        /// <summary>
        /// The file that is loaded and saved. A file set here is kept; without one, it is built
        /// from the path parts.
        /// </summary>
        public FileInfo FileInfo
        {
            get
            {
                if (_fileInfo == null)
                {
                    InitializeFile();
                }
                return _fileInfo;
            }
            set
            {
                _fileInfo = value;
                _fileInfoBuilt = false;
            }
        }

        public bool FileExists()
        {
            InitializeFile();
            FileInfo.Refresh();
            return FileInfo.Exists;
        }

        /// <summary>
        /// The file's content; when the file does not exist, a new file set to its defaults by
        /// <see cref="IFileBase.SetDefault"/>, marked <see cref="FileBase{T}.IsDefault"/>.
        /// </summary>
        public TFile Load()
        {
            if (FileExists())
            {
                return LoadInner();
            }
            var file = new TFile { IsDefault = true };
            file.FileContent.SetDefault();
            return file;
        }

        /// <summary>
        /// As <see cref="Load"/>, but a missing file is also reported by
        /// <see cref="FileBase{T}.NewFileNotFound"/>, so the caller can fall back to another file.
        /// </summary>
        public TFile LoadNew()
        {
            return FileExists() ? LoadInner() : new TFile { IsDefault = true, NewFileNotFound = true };
        }

        /// <summary>
        /// Writes the file, creating its folder when needed.
        /// </summary>
        public void Save(TFile file)
        {
            InitializeFile();
            FileInfo.Directory?.Create();
            SaveInner(file);
            FileInfo.Refresh();
        }

        /// <summary>
        /// Saves the file that <see cref="LoadNew"/> reads.
        /// </summary>
        public void SaveNew(TFile file)
        {
            Save(file);
        }

        /// <summary>
        /// Runs before every load and save. Builds <see cref="FileInfo"/> from the path parts when
        /// no file was set; overrides may change the parts first and then call this.
        /// </summary>
        protected virtual void InitializeFile()
        {
            if (_fileInfo == null)
            {
                _fileInfo = new FileInfo(Path.Combine(ApplicationDataPath, ApplicationFolderName, new TFile().FileName));
                _fileInfoBuilt = true;
            }
        }

        protected virtual TFile LoadInner()
        {
            using (var stream = File.OpenRead(FileInfo.FullName))
            {
                return stream.LoadFromXml<TFile>();
            }
        }

        protected virtual void SaveInner(TFile file)
        {
            using (var stream = File.Create(FileInfo.FullName))
            {
                stream.SaveToXml(file);
            }
        }

        private void DropBuiltFileInfo()
        {
            if (_fileInfoBuilt)
            {
                _fileInfo = null;
                _fileInfoBuilt = false;
            }
        }
    }
}
