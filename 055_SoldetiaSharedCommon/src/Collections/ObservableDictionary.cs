using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace Soldetia.Shared.Common.Collections
{
    /// <summary>
    /// Dictionary that tells bound views about every change, and that can be stored as one XML
    /// string (<see cref="ToXml"/>, <see cref="FromXml"/>).
    /// </summary>
    public class ObservableDictionary<TKey, TValue> : IDictionary<TKey, TValue>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(List<Entry>));

        private readonly Dictionary<TKey, TValue> _items = new Dictionary<TKey, TValue>();

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        public TValue this[TKey key]
        {
            get { return _items[key]; }
            set
            {
                _items[key] = value;
                OnChanged();
            }
        }

        /// <summary>
        /// A copy of the keys, so callers may remove entries while they walk it.
        /// </summary>
        public ICollection<TKey> Keys
        {
            get { return _items.Keys.ToList(); }
        }

        public ICollection<TValue> Values
        {
            get { return _items.Values; }
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public void Add(TKey key, TValue value)
        {
            _items.Add(key, value);
            OnChanged();
        }

        public void Add(KeyValuePair<TKey, TValue> item)
        {
            Add(item.Key, item.Value);
        }

        public void Clear()
        {
            _items.Clear();
            OnChanged();
        }

        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            return ((ICollection<KeyValuePair<TKey, TValue>>)_items).Contains(item);
        }

        public bool ContainsKey(TKey key)
        {
            return _items.ContainsKey(key);
        }

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            ((ICollection<KeyValuePair<TKey, TValue>>)_items).CopyTo(array, arrayIndex);
        }

        public bool Remove(TKey key)
        {
            if (!_items.Remove(key))
                return false;
            OnChanged();
            return true;
        }

        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            if (!((ICollection<KeyValuePair<TKey, TValue>>)_items).Remove(item))
                return false;
            OnChanged();
            return true;
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            return _items.TryGetValue(key, out value);
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// The entries as an XML list of key/value pairs.
        /// </summary>
        public string ToXml()
        {
            using (var writer = new StringWriter())
            {
                Serializer.Serialize(writer, _items.Select(p => new Entry { Key = p.Key, Value = p.Value }).ToList());
                return writer.ToString();
            }
        }

        /// <summary>
        /// Sets the entries read from <paramref name="xml"/> (written by <see cref="ToXml"/>);
        /// keys not in it keep their values. An empty string holds no entries.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">The text is no such XML.</exception>
        public void FromXml(string xml)
        {
            if (string.IsNullOrEmpty(xml))
                return;

            List<Entry> entries;
            using (var reader = new StringReader(xml))
            {
                entries = (List<Entry>)Serializer.Deserialize(reader);
            }

            foreach (var entry in entries)
                _items[entry.Key] = entry.Value;
            OnChanged();
        }

        private void OnChanged()
        {
            var propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs("Count"));
                propertyChanged(this, new PropertyChangedEventArgs("Item[]"));
                propertyChanged(this, new PropertyChangedEventArgs("Keys"));
                propertyChanged(this, new PropertyChangedEventArgs("Values"));
            }

            var collectionChanged = CollectionChanged;
            if (collectionChanged != null)
                collectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// One stored key/value pair.
        /// </summary>
        public class Entry
        {
            public TKey Key { get; set; }

            public TValue Value { get; set; }
        }
    }
}
