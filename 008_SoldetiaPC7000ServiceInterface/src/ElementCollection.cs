namespace Soldetia.PC7000.Service.Interface
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;

    using Shared.Common;

    /// <summary>
    /// Collection of components that reports item property changes through Modified, but only
    /// while EnableNotification is true (as SelectionCollection does for list entries).
    /// </summary>
    public class ElementCollection : ObservableCollection<ComponentInfo>
    {
        public event EventHandler<PropertyChangedEventArgs> Modified;

        public bool EnableNotification { get; set; } = false;

        public void EnableAll(bool enable = true)
        {
            foreach (ComponentInfo item in this)
            {
                item.IsEnable = enable;
            }
        }

        /// <summary>
        /// Replaces the contents by copies of the source's components, with their selection.
        /// </summary>
        public void CopyFrom(IEnumerable<ComponentInfo> source)
        {
            Clear();
            if (source == null)
                return;
            foreach (ComponentInfo item in source)
            {
                ComponentInfo copy = new ComponentInfo();
                copy.CopyFrom(item);
                copy.IsEnable = item.IsEnable;
                Add(copy);
            }
        }

        /// <summary>
        /// Fills the values still unset in each component from the component at the same
        /// position in the source.
        /// </summary>
        public void MergeFrom(ElementCollection source)
        {
            if (source == null)
                return;
            for (int i = 0; i < Count && i < source.Count; i++)
            {
                this[i].MergedFrom(source[i]);
            }
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);

            if (e.NewItems != null)
                foreach (ComponentInfo item in e.NewItems)
                    item.PropertyChanged += OnItemPropertyChanged;

            if (e.OldItems != null)
                foreach (ComponentInfo item in e.OldItems)
                    item.PropertyChanged -= OnItemPropertyChanged;
        }

        /// <summary>
        /// Clear raises Reset without OldItems, so the items are unsubscribed here first.
        /// </summary>
        protected override void ClearItems()
        {
            foreach (ComponentInfo item in this)
                item.PropertyChanged -= OnItemPropertyChanged;
            base.ClearItems();
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (EnableNotification)
                Modified.RaiseWith(this, e);
        }
    }
}
