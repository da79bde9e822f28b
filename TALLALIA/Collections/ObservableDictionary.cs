/*
 * Wraps a Dictionary so every read and write runs under one private lock, and raises MapChanged
 * after each successful change. Add, Remove, Clear, the indexer setter and the explicit
 * ICollection Add and Remove all change the inner dictionary inside the lock, then call
 * OnMapChanged outside it. Handlers therefore run on the thread that made the change, while other
 * threads can already use the dictionary again. Reads return snapshots, so callers can enumerate
 * them while other threads keep writing.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace TALLALIA.Collections
{
    /// <summary>
    /// A dictionary that raises MapChanged after each change. It is filled from worker threads
    /// (the script load, the file watcher), so every access takes a lock, and Keys, Values and the
    /// enumerator give copies.
    /// </summary>
    public class ObservableDictionary<TKey, TValue> : IObservableMap<TKey, TValue>
    {
        /// <summary>
        /// Only touched while holding _syncRoot.
        /// </summary>
        private readonly Dictionary<TKey, TValue> _dictionary = new Dictionary<TKey, TValue>();
        private readonly object _syncRoot = new object();

        /// <summary>
        /// Raised after the lock is released, on the caller's thread.
        /// </summary>
        public event MapChangedEventHandler<TKey, TValue> MapChanged;

        #region Changes
        public void Add(TKey key, TValue value)
        {
            lock (_syncRoot)
            {
                // A duplicate or null key throws here, so no event is raised for a failed Add.
                _dictionary.Add(key, value);
            }
            OnMapChanged(key, CollectionChange.ItemInserted);
        }

        public bool Remove(TKey key)
        {
            bool removed;
            lock (_syncRoot)
            {
                removed = _dictionary.Remove(key);
            }
            // Removing a missing key returns false and raises nothing.
            if (removed)
                OnMapChanged(key, CollectionChange.ItemRemoved);
            return removed;
        }

        public void Clear()
        {
            lock (_syncRoot)
            {
                _dictionary.Clear();
            }
            // Reset carries default(TKey) because no single key applies, and it is raised even
            // when the dictionary was already empty.
            OnMapChanged(default(TKey), CollectionChange.Reset);
        }

        public TValue this[TKey key]
        {
            get
            {
                lock (_syncRoot)
                {
                    return _dictionary[key];
                }
            }
            set
            {
                bool existed;
                lock (_syncRoot)
                {
                    // The existence check and the write share one lock, so two threads setting a
                    // new key cannot both report ItemInserted; setting "A" twice gives
                    // ItemInserted, then ItemChanged.
                    existed = _dictionary.ContainsKey(key);
                    _dictionary[key] = value;
                }
                OnMapChanged(key, existed ? CollectionChange.ItemChanged : CollectionChange.ItemInserted);
            }
        }

        private void OnMapChanged(TKey key, CollectionChange change)
        {
            // The handler is copied to a local so an unsubscribe on another thread between the
            // null check and the call cannot leave it null.
            var handler = MapChanged;
            if (handler != null)
                handler(this, new MapChangedEventArgs<TKey>(key, change));
        }
        #endregion

        #region Reading
        public bool ContainsKey(TKey key)
        {
            lock (_syncRoot)
            {
                return _dictionary.ContainsKey(key);
            }
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            lock (_syncRoot)
            {
                return _dictionary.TryGetValue(key, out value);
            }
        }

        public ICollection<TKey> Keys
        {
            // ToList copies under the lock, so later writes never change or invalidate the
            // returned collection.
            get { lock (_syncRoot) { return _dictionary.Keys.ToList(); } }
        }

        public ICollection<TValue> Values
        {
            get { lock (_syncRoot) { return _dictionary.Values.ToList(); } }
        }

        public int Count
        {
            get { lock (_syncRoot) { return _dictionary.Count; } }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            lock (_syncRoot)
            {
                // The enumerator walks a list copied under the lock, so enumerating outside the
                // lock cannot throw for concurrent changes.
                return _dictionary.ToList().GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion

        #region ICollection<KeyValuePair<TKey, TValue>>
        void ICollection<KeyValuePair<TKey, TValue>>.Add(KeyValuePair<TKey, TValue> item)
        {
            // Routed through the public Add so this path also raises ItemInserted.
            Add(item.Key, item.Value);
        }

        bool ICollection<KeyValuePair<TKey, TValue>>.Contains(KeyValuePair<TKey, TValue> item)
        {
            lock (_syncRoot)
            {
                // Matches only when the key is present with an equal value.
                return ((ICollection<KeyValuePair<TKey, TValue>>)_dictionary).Contains(item);
            }
        }

        void ICollection<KeyValuePair<TKey, TValue>>.CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            lock (_syncRoot)
            {
                ((ICollection<KeyValuePair<TKey, TValue>>)_dictionary).CopyTo(array, arrayIndex);
            }
        }

        bool ICollection<KeyValuePair<TKey, TValue>>.Remove(KeyValuePair<TKey, TValue> item)
        {
            bool removed;
            lock (_syncRoot)
            {
                // Removes only when both key and value match, so a pair with a stale value leaves
                // the entry and raises nothing.
                removed = ((ICollection<KeyValuePair<TKey, TValue>>)_dictionary).Remove(item);
            }
            if (removed)
                OnMapChanged(item.Key, CollectionChange.ItemRemoved);
            return removed;
        }
        #endregion
    }
}
