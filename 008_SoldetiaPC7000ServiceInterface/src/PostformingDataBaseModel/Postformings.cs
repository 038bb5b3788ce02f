/*
 * Keeps an observable list of Postforming entries and turns any property change of a contained
 * entry into a Modified event that carries that entry.
 */
namespace Soldetia.PC7000.Service.Interface.PostformingDataBaseModel
{
    using System;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Xml.Serialization;

    using Shared.Common;
    using Shared.Common.Extensions;


    public class Postformings : ObservableCollection<Postforming>
    {
        public event EventHandler Modified;

        public void Sort()
        {
            // Orders entries by Description using ordinal comparison, through the collection Sort
            // extension.
            this.Sort((a, b) => a.CompareTo(b.Description));
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);

            // Handlers are attached only after the base has notified observers. Removed items are
            // detached so that they stop raising Modified here.
            if (e.NewItems != null)
                foreach (Postforming item in e.NewItems)
                    item.PropertyChanged += OnItemPropertyChanged;

            if (e.OldItems != null)
                foreach (Postforming item in e.OldItems)
                    item.PropertyChanged -= OnItemPropertyChanged;
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Modified.RaiseWith(this, new DataEventArgs<Postforming>(sender as Postforming));
        }
    }
}
