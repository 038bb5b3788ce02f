/*
 * Backs a data-binding dialog with a list of selectable data fields, the chosen field and its
 * value and format string. Each setter raises a change notification on every assignment, even when
 * the value is the same. DataItemCollection turns raw field keys into entries whose display text
 * comes from Phrase2String, headed by a "-" entry that stands for no field, and can look entries
 * up by key.
 */
#region

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Soldetia.Shared.WPF.Lib.ViewModel;
using Soldetia.Shared.WPF.Localization;

#endregion

namespace Soldetia.Shared.WPF.Controls.UserControls
{
    public class DataBindingViewModel : BaseViewModel
    {
        private DataItemCollection _dataFieldItems;
        private DataItem _itemData;
        private string _itemDataFieldFormatString;
        private string _itemDataFieldValue;

        public DataItemCollection DataFieldItems
        {
            get => _dataFieldItems;
            set
            {
                _dataFieldItems = value;
                OnPropertyChanged(nameof(DataFieldItems));
            }
        }

        public DataItem ItemData
        {
            get => _itemData;
            set
            {
                _itemData = value;
                OnPropertyChanged(nameof(ItemData));
            }
        }

        public string ItemDataFieldValue
        {
            get => _itemDataFieldValue;
            set
            {
                _itemDataFieldValue = value;
                OnPropertyChanged(nameof(ItemDataFieldValue));
            }
        }

        public string ItemDataFieldFormatString
        {
            get => _itemDataFieldFormatString;
            set
            {
                _itemDataFieldFormatString = value;
                OnPropertyChanged(nameof(ItemDataFieldFormatString));
            }
        }
    }


    public class DataItem
    {
        public DataItem(string item, string dataField)
        {
            Item = item;
            DataField = dataField;
        }

        public string Item { get; set; }
        public string DataField { get; set; }
    }

    

    public class DataItemCollection : ObservableCollection<DataItem>
    {
        /// <summary>
        /// A null list leaves the collection empty, without even the "-" placeholder.
        /// </summary>
        public DataItemCollection(IEnumerable<string> items)
        {
            if (items == null) return;
            // The placeholder has a null DataField, so FindData(null) returns it.
            Add(new DataItem("-", null));
            // Item holds the text returned by Phrase2String.GetString for the key; DataField keeps
            // the raw key for lookups.
            foreach (var item in items) Add(new DataItem(Phrase2String.GetString(item, null, null), item));
        }

        public DataItem FindData(string dataField)
        {
            // Exact, case-sensitive match; with duplicate keys the first entry wins, and null if
            // none matches.
            return this.FirstOrDefault(item => string.Equals(item.DataField, dataField));
        }

        public int IndexOf(string dataField)
        {
            // When FindData finds nothing, null is passed on and the result is -1, unless a null
            // entry was added to the collection.
            return IndexOf(FindData(dataField));
        }
    }
}
