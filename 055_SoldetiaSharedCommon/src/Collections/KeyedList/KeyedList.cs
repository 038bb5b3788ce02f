using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Soldetia.Shared.Common.Collections.KeyedList
{
    /// <summary>
    /// A list holding at most one item per key, in the order the keys were first added; each
    /// change is reported as a reset.
    /// </summary>
    public class KeyedList<TKey, TValue> : IEnumerable<TValue>, INotifyCollectionChanged where TValue : IKeyedItem<TKey>
    {
        private readonly List<TValue> _items = new List<TValue>();
        private readonly Dictionary<TKey, TValue> _index = new Dictionary<TKey, TValue>();

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public int Count
        {
            get { return _items.Count; }
        }

        /// <summary>
        /// Adds <paramref name="item"/>; an item already held under the same key is replaced in
        /// its place.
        /// </summary>
        public void Add(TValue item)
        {
            var key = item.Key;
            if (_index.ContainsKey(key))
                _items[_items.FindIndex(i => EqualityComparer<TKey>.Default.Equals(i.Key, key))] = item;
            else
                _items.Add(item);
            _index[key] = item;
            OnChanged();
        }

        public bool Remove(TKey key)
        {
            if (!_index.Remove(key))
                return false;
            _items.RemoveAll(i => EqualityComparer<TKey>.Default.Equals(i.Key, key));
            OnChanged();
            return true;
        }

        public bool Contains(TKey key)
        {
            return _index.ContainsKey(key);
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            return _index.TryGetValue(key, out value);
        }

        public void Clear()
        {
            _items.Clear();
            _index.Clear();
            OnChanged();
        }

        private void OnChanged()
        {
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public IEnumerator<TValue> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
