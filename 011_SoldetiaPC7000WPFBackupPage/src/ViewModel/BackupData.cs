/*
 * Holds one file row shown in the backup and restore lists: its name, extension, folder, size,
 * time stamp, an Enable tick and, for rows read from an archive, the archive entry itself. Every
 * setter goes through MvvmLight's Set, which raises PropertyChanged only when the value actually
 * changes. BackupDataCollection relies on those events to notice when a row is ticked or unticked.
 */
#region Using Directives

using GalaSoft.MvvmLight;
using System;

#endregion


namespace Soldetia.PC7000.WPF.BackupPage.ViewModel
{
    /// <summary>
    /// Represents one backup file.
    /// </summary>
    public class BackupData : ObservableObject
    {
        #region Fields

        private bool _enable;

        private string _name;

        private string _type;

        private long _size;

        private string _path;

        /// <summary>
        /// Typed as object. The view model stores a DotNetZip ZipEntry here for restore rows and
        /// leaves it null for rows built from files on disk.
        /// </summary>
        private object _zipItem;

        private DateTime _dateTime;

        #endregion

        #region Properties


        /// <summary>
        /// True when the row is ticked. Unticked rows are dropped by RemoveUnselectedItems and are
        /// left out of a backup.
        /// </summary>
        public bool Enable
        {
            get { return this._enable; }
            set { this.Set(() => this.Enable, ref this._enable, value); }
        }

        public string Name 
        {
            get { return this._name; }
            set { this.Set(() => this.Name, ref this._name, value); }
        }

        public string Type
        {
            get { return this._type; }
            set { this.Set(() => this.Type, ref this._type, value); }
        }

        public long Size
        {
            get { return this._size; }
            set { this.Set(() => this.Size, ref this._size, value); }
        }

        public string Path
        {
            get { return this._path; }
            set { this.Set(() => this.Path, ref this._path, value); }
        }

        public object ZipItem
        {
            get { return this._zipItem; }
            set { this.Set(() => this.ZipItem, ref this._zipItem, value); }
        }

        public DateTime DateTime
        {
            get { return this._dateTime; }
            set { this.Set(() => this.DateTime, ref this._dateTime, value); }
        }

        #endregion

        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="BackupData"/> class.
        /// </summary>
        public BackupData(string name, string type, string path, long size, DateTime dateTime, bool enable = true)
        {
            // These assignments raise PropertyChanged, but the object is still new, so no
            // collection has subscribed yet and the events reach no one.
            this.Name = name;
            this.Type = type;
            this.Path = path;
            this.Size = size;
            this.DateTime = dateTime;
            this.Enable = enable;
        }

        #endregion
    }
}
