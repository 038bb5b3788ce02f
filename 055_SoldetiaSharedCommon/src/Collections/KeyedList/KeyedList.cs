using System.Collections;
using System.Collections.Generic;

namespace Soldetia.Shared.Common.Collections.KeyedList
{
    /// <summary>
    /// A list holding at most one item per key, in the order the keys were first added.
    /// </summary>
    public class KeyedList<TKey, TValue> : IEnumerable<TValue> where TValue : IKeyedItem<TKey>
    {
        private readonly List<TValue> _items = new List<TValue>();
        private readonly Dictionary<TKey, TValue> _index = new Dictionary<TKey, TValue>();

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
        }

        public bool Remove(TKey key)
        {
            if (!_index.Remove(key))
                return false;
            _items.RemoveAll(i => EqualityComparer<TKey>.Default.Equals(i.Key, key));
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
