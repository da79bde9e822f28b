/*
 * Carries the key and kind of change for a map change notification. Both values are set once in a
 * constructor and then exposed read-only.
 */
using System;

namespace TALLALIA.Collections
{
    public class MapChangedEventArgs<K> : EventArgs
    {
        private readonly CollectionChange _collectionChange;
        private readonly K _key;

        /// <summary>
        /// Gives the type's default key with Reset, for a change that concerns the whole map rather
        /// than one key.
        /// </summary>
        public MapChangedEventArgs()
            : this(default(K), CollectionChange.Reset)
        {
        }

        public MapChangedEventArgs(K key, CollectionChange change) : base()
        {
            this._key = key;
            this._collectionChange = change;
        }

        public CollectionChange CollectionChange
        {
            get { return _collectionChange; }
        }

        public K Key
        {
            get { return _key; }
        }
    }
}
