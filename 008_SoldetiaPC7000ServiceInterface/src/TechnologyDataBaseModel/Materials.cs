/*
 * Keeps an observable list of Material objects and raises Modified with the changed Material
 * whenever a property of any contained item changes. Items are subscribed when added and
 * unsubscribed when removed. Edits inside a material's Datas rows change no Material property, so
 * they raise nothing here.
 */
namespace Soldetia.PC7000.Service.Interface.TechnologyDataBaseModel
{
    using System;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Xml.Serialization;

    using Shared.Common;

    public class Materials : ObservableCollection<Material>
    {
        public event EventHandler Modified;

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);

            if (e.NewItems != null)
                foreach (Material item in e.NewItems)
                    item.PropertyChanged += OnMaterialItemPropertyChanged;

            if (e.OldItems != null)
                foreach (Material item in e.OldItems)
                    item.PropertyChanged -= OnMaterialItemPropertyChanged;
        }

        private void OnMaterialItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Modified.RaiseWith(this, new DataEventArgs<Material>(sender as Material));
        }
    }
}
