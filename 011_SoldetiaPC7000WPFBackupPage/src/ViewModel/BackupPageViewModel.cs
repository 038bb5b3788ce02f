/*
 * Drives the backup page. On initialization it lists every file under the application's Documents
 * folder as a backup candidate, takes the backup folder from a stored setting, and wires both
 * lists so ticking a row refreshes the delete-command state. A backup writes the ticked rows into
 * a time-stamped zip on a worker task and stores each file's drive root in the entry comment.
 * Choosing a zip loads its entries into the restore list, and a restore extracts every remaining
 * entry back under its root, then offers to shut down. Settings and shutdown go out as
 * notification messages, and the dialogs and directory access come from MEF imports.
 */
#region Using Directives

using Soldetia.Shared.Common;
using Soldetia.Shared.Common.Composition;
using Soldetia.Shared.Common.Extensions;
using Soldetia.Shared.Interfaces.IO;
using Soldetia.Shared.UIService.Interface;
using Soldetia.Shared.WPF.Lib.Configs;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Soldetia.Shared.WPF.Localization;
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Security;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using Ionic.Zip;

#endregion


namespace Soldetia.PC7000.WPF.BackupPage.ViewModel
{
    /// <summary>
    /// Represents the backup page view model.
    /// </summary>
    public class BackupPageViewModel : PageViewModel
    {
        #region Fields

        /// <summary>
        /// Candidate files for a new backup, filled from disk at initialization and by the add
        /// command.
        /// </summary>
        private BackupDataCollection _datas = new BackupDataCollection();

        /// <summary>
        /// Entries read from the chosen zip, each row holding its ZipEntry in ZipItem.
        /// </summary>
        private BackupDataCollection _restoreDatas = new BackupDataCollection();

        /// <summary>
        /// Percentage from 0 to 100 shown while writing. It is reset to 0 after WriteZipFile
        /// finishes.
        /// </summary>
        private int _backupProgressValue;

        private int _restoreProgressValue;

        /// <summary>
        /// Folder the new zip is written to. It starts as the application data folder and can be
        /// replaced by the stored setting or the folder dialog.
        /// </summary>
        private string _backupPath;

        /// <summary>
        /// Holds both the zip just written by a backup and the zip chosen for restore.
        /// </summary>
        private string _backupFilePath;

        private string _backupComment;

        private string _restoreComment;

        /// <summary>
        /// True while Datas has at least one unticked row. It is the can-execute state of
        /// CommandDeleteItems.
        /// </summary>
        private bool _executeCommandDeleteItems;

        private bool _executeCommandDeleteRestoreItems;

        private bool _executeCommandBackup;

        /// <summary>
        /// Header tick state. It starts true because every row starts ticked.
        /// </summary>
        private bool _isMainSelected = true;

        private bool _isMainRestoreSelected = true;

        #endregion

        #region Properties

        /// <summary>
        /// All imports stay null until ApplicationServices.ComposeParts runs in
        /// InitializeProperties.
        /// </summary>
        [Import]
        public IFileDialogService FileDialogService { get; set; }

        [Import]
        public IDirectoryInfoProvider DirectoryInfoProvider { get; set; }

        [Import]
        public IFileInfoProvider FileInfoProvider { get; set; }

        [Import]
        public IMessageBoxService MessageBoxService { get; set; }

        [Import]
        public IExceptionDialogService ExceptionDialogService { get; set; }

        public BackupDataCollection Datas
        {
            get { return this._datas; }
            set { this._datas = value; }
        }

        public BackupDataCollection RestoreDatas
        {
            get { return this._restoreDatas; }
            set { this._restoreDatas = value; }
        }

        public int BackupProgressValue
        {
            get { return this._backupProgressValue; }
            set { this.Set(() => this.BackupProgressValue, ref this._backupProgressValue, value); }
        }

        public int RestoreProgressValue
        {
            get { return this._restoreProgressValue; }
            set { this.Set(() => this.RestoreProgressValue, ref this._restoreProgressValue, value); }
        }

        public string BackupPath
        {
            get { return this._backupPath; }
            set { this.Set(() => this.BackupPath, ref this._backupPath, value); }
        }

        public string BackupFilePath
        {
            get { return this._backupFilePath; }
            set { this.Set(() => this.BackupFilePath, ref this._backupFilePath, value); }
        }

        public string BackupComment
        {
            get { return this._backupComment; }
            set { this.Set(() => this.BackupComment, ref this._backupComment, value); }
        }

        public string RestoreComment
        {
            get { return this._restoreComment; }
            set { this.Set(() => this.RestoreComment, ref this._restoreComment, value); }
        }

        public bool IsMainSelected
        {
            get { return this._isMainSelected; }
            set 
            {
                this.Set(() => this.IsMainSelected, ref this._isMainSelected, value);
                // Setting the header tick changes every row's Enable. Each row that actually
                // changes raises Modified, which refreshes the delete-command flag.
                this.Datas.EnableAll(value);
            }
        }

        public bool IsMainRestoreSelected
        {
            get { return this._isMainRestoreSelected; }
            set 
            { 
                this.Set(() => this.IsMainRestoreSelected, ref this._isMainRestoreSelected, value);
                // Same as IsMainSelected, applied to the restore list.
                this.RestoreDatas.EnableAll(value);
            }
        }

        public bool ExecuteCommandDeleteItems
        {
            get { return this._executeCommandDeleteItems; }
            set { this.Set(() => this.ExecuteCommandDeleteItems, ref this._executeCommandDeleteItems, value); }
        }

        public bool ExecuteCommandDeleteRestoreItems
        {
            get { return this._executeCommandDeleteRestoreItems; }
            set { this.Set(() => this.ExecuteCommandDeleteRestoreItems, ref this._executeCommandDeleteRestoreItems, value); }
        }

        public bool ExecuteCommandBackup
        {
            get { return this._executeCommandBackup; }
            set { this.Set(() => this.ExecuteCommandBackup, ref this._executeCommandBackup, value); }
        }

        #endregion

        #region PageViewModel members

        /// <summary>
        /// Initializes all properties.
        /// </summary>
        protected override void InitializeProperties()
        {
            // Base class.
            base.InitializeProperties();

            // Fills the [Import] properties. Every later use of the dialog, directory, file and
            // message services depends on this running first.
            ApplicationServices.ComposeParts(this);

            // Collect all files.
            string myDocuments = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // Builds Documents\<manufacturer>\<application name>. Every file in it and its
            // subfolders becomes an initial backup row.
            string dataFolder = string.Format("{0}\\{1}\\{2}", myDocuments, ConfigHelper.Instance.Manufacturer, Phrase2String.GetString("AppName"));
            // Rows are added before notifications are switched on, and all of them start ticked,
            // so the delete commands start disabled.
            AddFiles(dataFolder);
            this.BackupPath = dataFolder;

            // Listen to changes.
            this.Datas.EnableNotification = true;
            this.Datas.Modified += this.OnCollectionModifiedChanged;
            this.RestoreDatas.EnableNotification = true;
            this.RestoreDatas.Modified += this.OnCollectionModifiedChanged;

            // Get the configured backup path.
            string output = this.SendNotificationMessageAction<string>("GetBackupPath");
            if (!output.IsNullOrEmpty())
            {
                this.BackupPath = output;
            }

            // Points DirectoryInfoProvider at whichever path won. The dialogs then open in that
            // folder.
            this.DirectoryInfoProvider.Init(this.BackupPath);

            this.SendNotificationMessage<string>("SetPageHeaderDetail", Phrase2String.GetString("Backup"));
        }

        /// <summary>
        /// Called when Datas changes.
        /// </summary>
        private void OnCollectionModifiedChanged(object sender, EventArgs e)
        {
            // Both collections share this handler, so the sender decides which delete flag is
            // refreshed.
            if (sender == this.Datas)
            {
                this.ExecuteCommandDeleteItems = this.Datas.IsOnDeselected();
            }
            else if (sender == this.RestoreDatas)
            {
                this.ExecuteCommandDeleteRestoreItems = this.RestoreDatas.IsOnDeselected();
            }
        }

        /// <summary>
        /// Initializes all commands.
        /// </summary>
        protected override void InitializeCommands()
        {
            base.InitializeCommands();

            this.CommandSelectPath = new RelayCommand(this.OnCommandSelectPath, this.CanExecuteCommandSelectPath);
            this.CommandSelectBackupFile = new RelayCommand(this.OnCommandSelectBackupFile, this.CanExecuteCommandSelectBackupFile);
            this.CommandRestoreFromFile = new RelayCommand(this.OnCommandRestoreFromFile, this.CanExecuteCommandRestoreFromFile);
            this.CommandBackupToFile = new RelayCommand(this.OnCommandBackupToFile, this.CanExecuteCommandBackupToFile);
            this.CommandAddItems = new RelayCommand(this.OnCommandAddItems, this.CanExecuteCommandAddItems);
            // The delete commands read flags that OnCollectionModifiedChanged keeps current,
            // instead of scanning the list on every query.
            this.CommandDeleteItems = new RelayCommand(this.OnCommandDeleteItems, () => this.ExecuteCommandDeleteItems);
            this.CommandDeleteRestoreItems = new RelayCommand(this.OnCommandDeleteRestoreItems, () => this.ExecuteCommandDeleteRestoreItems);
        }

        #endregion

        #region Commands

        public ICommand CommandSelectPath { get; set; }

        public ICommand CommandSelectBackupFile { get; set; }

        public ICommand CommandRestoreFromFile { get; set; }

        public ICommand CommandBackupToFile { get; set; }

        public ICommand CommandAddItems { get; set; }

        public ICommand CommandDeleteItems { get; set; }

        public ICommand CommandDeleteRestoreItems { get; set; }

        private bool CanExecuteCommandSelectPath()
        {
            return true;
        }

        private void OnCommandSelectPath()
        {
            if (this.FileDialogService != null)
            {
                // The folder is created first so the dialog can start in it. If creation throws a
                // security or access error, the error is logged and shown, and the dialog still
                // opens.
                if (!this.DirectoryInfoProvider.Exists)
                {
                    try
                    {
                        this.DirectoryInfoProvider.Create();
                    }
                    catch (SecurityException e)
                    {
                        Loggers.GetLoggerFor(typeof(BackupPageViewModel)).Error.Write(e.Message, e);
                        this.ExceptionDialogService.ShowDialog(Phrase2String.GetString("TitleError"), Phrase2String.GetString("SecurityException"), e);
                    }
                    catch (UnauthorizedAccessException ua)
                    {
                        Loggers.GetLoggerFor(typeof(BackupPageViewModel)).Error.Write(ua.Message, ua);
                        this.ExceptionDialogService.ShowDialog(Phrase2String.GetString("TitleError"), Phrase2String.GetString("UnauthorizedAccessException"), ua);
                    }
                }

                string folderName = this.FileDialogService.OpenFolderBrowserDialog(Phrase2String.GetString("Backup"), this.DirectoryInfoProvider.FullName);
                // A cancelled dialog (empty result) or the same folder changes nothing. Otherwise
                // the new path is stored through SetBackupPath and then saved with SaveSettings.
                if (!string.IsNullOrEmpty(folderName) && !folderName.Equals(this.BackupPath))
                {
                    this.BackupPath = folderName;
                    this.DirectoryInfoProvider.Init(this.BackupPath);

                    this.SendNotificationMessage<string>("SetBackupPath", this.BackupPath);
                    this.SendNotificationMessage("SaveSettings");
                }
            }
        }

        private bool CanExecuteCommandSelectBackupFile()
        {
            return true;
        }

        private void OnCommandSelectBackupFile()
        {
            if (this.FileDialogService != null)
            {
                if (!this.DirectoryInfoProvider.Exists)
                {
                    try
                    {
                        this.DirectoryInfoProvider.Create();
                    }
                    catch (SecurityException e)
                    {
                        Loggers.GetLoggerFor(typeof(BackupPageViewModel)).Error.Write(e.Message, e);
                        this.ExceptionDialogService.ShowDialog(Phrase2String.GetString("TitleError"), Phrase2String.GetString("SecurityException"), e);
                    }
                    catch (UnauthorizedAccessException ua)
                    {
                        Loggers.GetLoggerFor(typeof(BackupPageViewModel)).Error.Write(ua.Message, ua);
                        this.ExceptionDialogService.ShowDialog(Phrase2String.GetString("TitleError"), Phrase2String.GetString("UnauthorizedAccessException"), ua);
                    }
                }

                // Picking a file loads its entries into RestoreDatas straight away.
                string fileName = this.FileDialogService.GetNameOfFileToOpen(Phrase2String.GetString("BackupFileFilter"), this.DirectoryInfoProvider.FullName);
                if (!string.IsNullOrEmpty(fileName))
                {
                    this.BackupFilePath = fileName;
                    this.ReadZipFile(this.BackupFilePath);
                }
            }
        }

        private bool CanExecuteCommandBackupToFile()
        {
            // A backup needs a folder, a non-empty comment (it becomes the zip comment) and at
            // least one row. Unticked rows also count toward that one row.
            return !this.BackupPath.IsNullOrEmpty() && !this.BackupComment.IsNullOrEmpty() && this.Datas.Count > 0;
        }

        private void OnCommandBackupToFile()
        {
            this.WriteZipFile();
        }

        private bool CanExecuteCommandRestoreFromFile()
        {
            // A restore needs a chosen file and at least one row. The row check keeps count above
            // zero when RestoreFromZipFile divides by it.
            return !this.BackupFilePath.IsNullOrEmpty() && this.RestoreDatas.Count > 0;
        }

        private void OnCommandRestoreFromFile()
        {
            this.RestoreFromZipFile(this.BackupFilePath);
        }

        private void OnCommandDeleteItems()
        {
            // Every remaining row is ticked after the removal, so the flag becomes false and the
            // command disables itself.
            this.Datas.RemoveUnselectedItems();
            this.ExecuteCommandDeleteItems = this.Datas.IsOnDeselected();
        }

        private void OnCommandDeleteRestoreItems()
        {
            this.RestoreDatas.RemoveUnselectedItems();
            this.ExecuteCommandDeleteRestoreItems = this.RestoreDatas.IsOnDeselected();
        }

        private bool CanExecuteCommandAddItems()
        {
            return true;
        }

        private void OnCommandAddItems()
        {
            if (this.FileDialogService != null)
            {
                if (!this.DirectoryInfoProvider.Exists)
                {
                    this.DirectoryInfoProvider.Create();
                }

                string[] fileNames = this.FileDialogService.GetNameOfFilesToOpen(Phrase2String.GetString("DefaultFileFilter"), this.DirectoryInfoProvider.FullName);
                if (fileNames != null)
                {
                    try
                    {
                        foreach (string fileName in fileNames)
                        {
                            var fileInfo = new System.IO.FileInfo(fileName);
                            // Skips names that end in zip or exe, using a plain suffix check, so
                            // "backupzip" is skipped too. Also skips any file whose name and
                            // folder already match a row, ignoring case.
                            if (!fileInfo.Name.EndsWith("zip") && !fileInfo.Name.EndsWith("exe")
                                && !this._datas.Any(d => string.Equals(d.Name, fileInfo.Name, StringComparison.OrdinalIgnoreCase) && string.Equals(d.Path, fileInfo.DirectoryName, StringComparison.OrdinalIgnoreCase)))
                            {
                                // New rows start ticked, and the time shown is the file's last
                                // access time.
                                var item = new BackupData(fileInfo.Name, fileInfo.Extension, fileInfo.DirectoryName, fileInfo.Length, fileInfo.LastAccessTime);
                                this._datas.Add(item);
                            }
                        }
                    }
                    catch (IOException e)
                    {
                        // A path that cannot be read ends the loop. Files added before it stay in
                        // the list.
                        Loggers.GetLoggerFor(typeof(BackupPageViewModel)).Info.Write("AddFiles error: " + e.Message);
                    }
                    catch (ArgumentException e)
                    {
                        Loggers.GetLoggerFor(typeof(BackupPageViewModel)).Info.Write("AddFiles error: " + e.Message);
                    }
                }
            }
        }

        #endregion

        #region Methods

        private void AddFiles(string applicationFolderName)
        {
            try
            {
                // Lists files recursively. A missing folder throws DirectoryNotFoundException,
                // which is an IOException, so the list stays empty and only a log entry is
                // written. Unlike the add command, this keeps exe files and skips only names
                // ending in zip.
                var files = Directory.GetFiles(applicationFolderName, "*.*", SearchOption.AllDirectories);
                
                foreach (var fileName in files)
                {
                    var fileInfo = new System.IO.FileInfo(fileName);
                    if (!fileInfo.Name.EndsWith("zip"))
                    {
                        var item = new BackupData(fileInfo.Name, fileInfo.Extension, fileInfo.DirectoryName, fileInfo.Length, fileInfo.LastAccessTime);
                        this._datas.Add(item);
                    }
                }
            }
            catch (IOException e)
            {
                Loggers.GetLoggerFor(typeof(BackupPageViewModel)).Info.Write("AddFiles error: " + e.Message);
            }
            catch (ArgumentException e)
            {
                Loggers.GetLoggerFor(typeof(BackupPageViewModel)).Info.Write("AddFiles error: " + e.Message);
            }
        }

        private async void WriteZipFile()
        {
            try
            {
                // The name is the backup folder plus a time-stamped file name made from the format
                // pattern, so it changes every second.
                this.BackupFilePath = "{0}\\{1}.zip".FormatWith(BackupPath, DateTime.Now.ToString("PC7000_yyyyMMdd_HHmmss"));
                this.FileInfoProvider.Init(this.BackupFilePath);

                // Zipping runs on a worker task. A failure inside the task comes back at the await
                // and is caught below.
                await Task.Run(() =>
                {
                    using (ZipFile zip = new ZipFile())
                    {
                        foreach (var item in this._datas)
                        {
                            if (item.Enable)
                            {
                                // Only ticked rows are packed. Each file's drive root name goes
                                // into the entry comment, and ReadZipFile and the restore put it
                                // back in front of the entry name to rebuild the full location.
                                string fileName = "{0}\\{1}".FormatWith(item.Path, item.Name);
                                var fileInfo = new System.IO.FileInfo(fileName);

                                ZipEntry entry = zip.AddFile(fileName);
                                if (fileInfo.Directory != null)
                                {
                                    entry.Comment = fileInfo.Directory.Root.Name;
                                }
                            }
                        }

                        zip.Comment = this.BackupComment;
                        zip.SaveProgress += (o, args) =>
                        {
                            if (args != null)
                            {
                                // Percentage from bytes: 500 of 2000 bytes gives 0.0005 × 500 ×
                                // 100 = 25.
                                double factor = 1.0 / args.TotalBytesToTransfer;
                                int value = (int)(factor * args.BytesTransferred * 100.0);
                                this.BackupProgressValue = value;
                            }
                        };

                        zip.Save(this.BackupFilePath);
                    }
                });

                this.MessageBoxService.ShowMessageDialog(new MessageDialogInfo
                {
                    Title = Phrase2String.GetString("Backup"),
                    Text = Phrase2String.GetString("BackupSuccess").FormatWith(this.BackupFilePath),
                    Icon = MessageBoxImage.Information,
                    AcceptButton = Phrase2String.GetString("ButtonYes"),
                    DefaultResult = MessageDialogResult.Accept
                });
            }
            catch (Exception e)
            {
                this.MessageBoxService.ShowMessageDialog(new MessageDialogInfo
                {
                    Title = Phrase2String.GetString("Backup"),
                    Text = e.Message,
                    Icon = MessageBoxImage.Exclamation,
                    AcceptButton = Phrase2String.GetString("ButtonYes"),
                    DefaultResult = MessageDialogResult.Accept
                });
            }

            // Reached after both success and failure, so the bar always returns to empty.
            this.BackupProgressValue = 0;
        }

        private void ReadZipFile(string fileName)
        {
            try
            {
                // ZipFile.Read throws before Clear if the file cannot be opened. The previous rows
                // then stay and the error is shown.
                using (ZipFile zip = ZipFile.Read(fileName))
                {
                    this._restoreDatas.Clear();
                    foreach (ZipEntry e in zip)
                    {
                        // The comment holds the drive root saved at backup, so "C:\" plus
                        // "Data/x.xml" gives the file's original full path for display.
                        string compoundFileName = "{0}{1}".FormatWith(e.Comment, e.FileName);
                        var fileInfo = new System.IO.FileInfo(compoundFileName);
                        // Size and time come from the entry, not from disk.
                        var item = new BackupData(fileInfo.Name, fileInfo.Extension, fileInfo.DirectoryName, e.UncompressedSize, e.AccessedTime) { ZipItem = e };
                        this._restoreDatas.Add(item);
                    }

                    this.RestoreComment = zip.Comment;
                }
            }
            catch (Exception e)
            {
                this.MessageBoxService.ShowMessageDialog(new MessageDialogInfo
                {
                    Title = Phrase2String.GetString("Restore"),
                    Text = e.Message,
                    Icon = MessageBoxImage.Exclamation,
                    AcceptButton = Phrase2String.GetString("ButtonYes"),
                    DefaultResult = MessageDialogResult.Accept
                });
            }
        }

        private async void RestoreFromZipFile(string fileName)
        {
            bool loadSettings = false;
            // Captured before the task starts. The loop covers the rows present at that moment,
            // and every row still in the list is restored whether it is ticked or not.
            var count = this.RestoreDatas.Count;
            try
            {
                await Task.Run(() =>
                {
                    for (var i = 0; i < count; i++)
                    {
                        if (this.RestoreDatas[i].ZipItem is ZipEntry)
                        {
                            var entry = (ZipEntry)this.RestoreDatas[i].ZipItem;
                            // Entries whose name would resolve outside the folder named in their
                            // comment are logged and skipped.
                            if (IsInsideBaseFolder(entry.Comment, entry.FileName))
                            {
                                // If any restored entry name contains Settings.xml, settings are
                                // loaded before the shutdown once the user accepts.
                                loadSettings = loadSettings || entry.FileName.Contains("Settings.xml");
                                // Extracts under the root taken from the comment and overwrites
                                // existing files without asking.
                                entry.Extract(entry.Comment, ExtractExistingFileAction.OverwriteSilently);
                            }
                            else
                            {
                                Loggers.GetLoggerFor(typeof(BackupPageViewModel)).Info.Write("Restore skipped entry: " + entry.FileName);
                            }
                        }

                        // Progress is counted per row. With 4 rows, after the second row it is 1/4
                        // × 2 × 100 = 50.
                        this.RestoreProgressValue = (int)(1.0 / count * (i + 1) * 100.0);
                    }
                });

                // Shutdown is requested only if the user accepts. Declining leaves the files
                // restored and the application running.
                if (this.MessageBoxService.ShowMessageDialog(new MessageDialogInfo
                {
                    Title = Phrase2String.GetString("Restore"),
                    Text = Phrase2String.GetString("RestoreShutDown"),
                    Icon = MessageBoxImage.Information,
                    AcceptButton = Phrase2String.GetString("ButtonYes"),
                    CancelButton = Phrase2String.GetString("ButtonNo"),
                    DefaultResult = MessageDialogResult.Accept
                }) == MessageDialogResult.Accept)
                {
                    if (loadSettings)
                    {
                        this.SendNotificationMessage("LoadSettings");
                    }

                    this.SendNotificationMessage("Shutdown");
                }
            }
            catch (Exception e)
            {
                this.MessageBoxService.ShowMessageDialog(new MessageDialogInfo
                {
                    Title = Phrase2String.GetString("Restore"),
                    Text = e.Message,
                    Icon = MessageBoxImage.Exclamation,
                    AcceptButton = Phrase2String.GetString("ButtonYes"),
                    DefaultResult = MessageDialogResult.Accept
                });
            }

            this.RestoreProgressValue = 0;
        }

        private static bool IsInsideBaseFolder(string baseFolder, string entryName)
        {
            // An empty base stands for the current directory. GetFullPath resolves ".." parts
            // before the comparison.
            string basePath = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                // The trailing separator stops a base such as C:\data from also matching C:\data2.
                basePath += Path.DirectorySeparatorChar;
            }

            string targetPath = Path.GetFullPath(Path.Combine(basePath, entryName));
            // Example: base C:\ and entry "a/../b.txt" resolve to C:\b.txt, which starts with C:\
            // and is accepted. The comparison ignores case.
            return targetPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        #endregion
    }
}
