/*
 * Keeps an observable list of SelectionInfo entries and tracks which of them are enabled. It
 * subscribes to PropertyChanged on each added entry and unsubscribes removed ones. It forwards
 * those events unchanged as Modified, but only while EnableNotification is true. EnableAll and the
 * two counting helpers set or read IsEnable across the entries.
 */
namespace Soldetia.PC7000.Service.Interface
{
    using System;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Linq;
    using System.ComponentModel;

    using Shared.Common;

    public class SelectionCollection : ObservableCollection<SelectionInfo>
    {
        public event EventHandler<PropertyChangedEventArgs> Modified;

        /// <summary>
        /// Starts false, so entry changes are ignored until a caller switches it on; switching it
        /// on does not replay earlier changes.
        /// </summary>
        public bool EnableNotification { get; set; } = false;

        /// <summary>
        /// Each assignment goes through the IsEnable setter, so every entry reports its own change
        /// rather than one batch event.
        /// </summary>
        public void EnableAll(bool enable = true)
        {
            foreach (SelectionInfo item in this)
            {
                item.IsEnable = enable;
            }
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);

            if (e.NewItems != null)
                foreach (SelectionInfo item in e.NewItems)
                    item.PropertyChanged += OnItemPropertyChanged;

            if (e.OldItems != null)
                foreach (SelectionInfo item in e.OldItems)
                    item.PropertyChanged -= OnItemPropertyChanged;
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (EnableNotification)
                Modified.RaiseWith(this, e);
        }

        /// <summary>
        /// True if at least one entry is enabled; false for an empty list.
        /// </summary>
        public bool IsOnSelected()
        {
            return this.Any(item => item.IsEnable);
        }

        /// <summary>
        /// Counts the enabled entries; returns 0 for an empty list.
        /// </summary>
        public int NumberOfSelectedElements()
        {
            return this.Count(e => e.IsEnable);
        }
    }

}
