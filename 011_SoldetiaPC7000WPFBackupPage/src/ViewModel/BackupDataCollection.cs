/*
 * Keeps a list of BackupData rows and turns a property change on any row into one Modified event,
 * so owners can react to a tick without watching each row. Items are hooked to PropertyChanged
 * when they are added and unhooked when they are removed or replaced. Modified fires only while
 * EnableNotification is true. The class also ticks or unticks every row at once, removes unticked
 * rows, moves a row by swapping it with its neighbour, and reports whether any row is ticked or
 * unticked.
 */
#region Using Directives

using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Soldetia.Shared.Common;

#endregion


namespace Soldetia.PC7000.WPF.BackupPage.ViewModel
{
    /// <summary>
    /// ObservableCollection for <see cref="BackupData"/>
    /// </summary>
    public class BackupDataCollection : ObservableCollection<BackupData>
    {
        #region Events

        public event EventHandler Modified;

        #endregion

        #region Properties

        public bool EnableNotification { get; set; }

        #endregion

        #region Methods

        public void EnableAll(bool enable = true)
        {
            foreach (var backupData in this)
            {
                backupData.Enable = enable;
            }
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);

            // A Replace carries both NewItems and OldItems. In Up, the first assignment hooks
            // tmpItem again and unhooks item, and the second hooks item and unhooks tmpItem, so
            // each ends with exactly one handler.
            if (e.NewItems != null)
            {
                foreach (BackupData item in e.NewItems)
                {
                    item.PropertyChanged += this.OnBackupDataPropertyChanged;
                }
            }

            if (e.OldItems != null)
            {
                foreach (BackupData item in e.OldItems)
                {
                    item.PropertyChanged -= this.OnBackupDataPropertyChanged;
                }
            }
        }

        private void OnBackupDataPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (this.EnableNotification && e != null)
            {
                // The collection is passed as sender, and the view model uses it to tell its two
                // lists apart.
                this.Modified.RaiseWith(this, e);
            }
        }

        public void RemoveUnselectedItems()
        {
            // Enumerable.Reverse buffers the items first, so removing from the collection during
            // the loop does not break enumeration.
            foreach (var i in this.Reverse())
            {
                if (!i.Enable)
                {
                    this.Remove(i);
                }
            }
        }

        public void Up(BackupData item)
        {
            int currentIndex = this.IndexOf(item);
            // Index 0 and a missing item (-1) are left alone. Example: moving up the item at index
            // 2 puts the old item from index 1 at 2 and the moved item at 1.
            if (currentIndex > 0)
            {
                var tmpItem = this[currentIndex - 1];
                this[currentIndex] = tmpItem;
                this[currentIndex - 1] = item;
            }
        }

        public void Down(BackupData item)
        {
            int currentIndex = this.IndexOf(item);
            // A missing item (-1) and the last item are left alone.
            if (currentIndex >= 0 && currentIndex < this.Count - 1)
            {
                var tmpItem = this[currentIndex + 1];
                this[currentIndex] = tmpItem;
                this[currentIndex + 1] = item;
            }
        }

        public bool IsOnSelected()
        {
            return this.Any(item => item.Enable);
        }

        public bool IsOnDeselected()
        {
            return this.Any(item => !item.Enable);
        }

        #endregion
    }
}
