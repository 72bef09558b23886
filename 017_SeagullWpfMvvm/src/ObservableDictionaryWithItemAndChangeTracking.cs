/*
 * Keeps a dictionary of change-tracked values and mirrors every stored value into an
 * ObservableCollectionWithItemAndChangeTracking. That collection supplies the collection-changed
 * events, per-item change events and item-level IsChanged state. Write operations take a lock,
 * update _dictionary and _collection together, then raise property notifications for Keys, Values
 * and Count. IsChanged combines two flags: one set by any non-IsChanged notification this object
 * raises, one copied from the inner collection whenever it reports IsChanged. AcceptChanges resets
 * both. Reads and enumeration go straight to _dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using Caliburn.Micro;
using Seagull.Framework.Utility;

namespace Seagull.Wpf.Mvvm
{
    public class ObservableDictionaryWithItemAndChangeTracking<TKey, TValue> : PropertyChangedBase, IDictionary<TKey, TValue>, INotifyCollectionItemChanged, IChangeTracking
        where TValue : INotifyPropertyChanged, IChangeTracking
    {
        private readonly Dictionary<TKey, TValue> _dictionary = new Dictionary<TKey, TValue>();

        /// <summary>
        /// Holds the same values as _dictionary, without keys. Each write below removes a replaced
        /// value and adds the new one so the two stay aligned.
        /// </summary>
        private readonly ObservableCollectionWithItemAndChangeTracking<TValue> _collection = new ObservableCollectionWithItemAndChangeTracking<TValue>();

        private readonly object _lock = new object();

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public event EventHandler<PropertyChangedExEventArgs> ItemChanged;

        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (CollectionChanged != null)
            {
                CollectionChanged(this,
                                  e);
            }
        }

        protected virtual void OnItemChanged(PropertyChangedExEventArgs e)
        {
            if (ItemChanged != null)
            {
                ItemChanged(this,
                            e);
            }
        }

        /// <summary>
        /// Events from the inner collection are re-raised with this object as sender. The event
        /// arguments pass through unchanged, so CollectionChanged describes values, not key-value
        /// pairs.
        /// </summary>
        public ObservableDictionaryWithItemAndChangeTracking()
        {
            _collection.CollectionChanged += collection_CollectionChanged;
            _collection.ItemChanged += collection_ItemChanged;
            ((INotifyPropertyChanged)_collection).PropertyChanged += collection_PropertyChanged;
        }

        void collection_PropertyChanged(object sender,
                                        PropertyChangedEventArgs e)
        {
            // Only the inner collection's IsChanged notification is mirrored; its other property
            // notifications are ignored.
            if (e.PropertyName == PropertyUtility.GetPropertyName(() => IsChanged))
            {
                CollectionIsChanged = _collection.IsChanged;
            }
        }

        void collection_ItemChanged(object sender,
                                    PropertyChangedExEventArgs e)
        {
            OnItemChanged(e);
        }

        void collection_CollectionChanged(object sender,
                                          NotifyCollectionChangedEventArgs e)
        {
            OnCollectionChanged(e);
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            return _dictionary.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// An existing key is replaced instead of rejected. The old value leaves the tracked
        /// collection, the new one is added, and only Values is notified because Keys and Count
        /// stay the same.
        /// </summary>
        public void Add(KeyValuePair<TKey, TValue> item)
        {
            lock (_lock)
            {
                TValue oldItem;
                if (TryGetValue(item.Key,
                                out oldItem))
                {
                    _collection.Remove(oldItem);
                    _dictionary[item.Key] = item.Value;
                    _collection.Add(item.Value);
                    NotifyOfPropertyChange(() => Values);
                }
                else
                {
                    _dictionary.Add(item.Key,
                                    item.Value);
                    _collection.Add(item.Value);
                    NotifyOfPropertyChange(() => Keys);
                    NotifyOfPropertyChange(() => Values);
                    NotifyOfPropertyChange(() => Count);
                }
            }
        }

        public void Clear()
        {
            lock (_lock)
            {
                _dictionary.Clear();
                _collection.Clear();
                NotifyOfPropertyChange(() => Keys);
                NotifyOfPropertyChange(() => Values);
                NotifyOfPropertyChange(() => Count);
            }
        }

        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            return _dictionary.Contains(item);
        }

        public void CopyTo(KeyValuePair<TKey, TValue>[] array,
                            int arrayIndex)
        {
            // Takes a snapshot array first. The copy then throws ArgumentException, as
            // Array.CopyTo does, when the target is too short from arrayIndex; for example, 3
            // entries at arrayIndex 8 in a 10-element array.
            var kvpArray = _dictionary.ToArray();
            kvpArray.CopyTo(array,
                            arrayIndex);
        }

        public int Count
        {
            get
            {
                return _dictionary.Count;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public bool ContainsKey(TKey key)
        {
            return _dictionary.ContainsKey(key);
        }

        /// <summary>
        /// Unlike the KeyValuePair overload, a duplicate key makes Dictionary.Add throw before the
        /// collection is touched, so nothing changes and nothing is notified.
        /// </summary>
        public void Add(TKey key,
                        TValue value)
        {
            lock (_lock)
            {
                _dictionary.Add(key,
                                value);
                _collection.Add(value);
                NotifyOfPropertyChange(() => Keys);
                NotifyOfPropertyChange(() => Values);
                NotifyOfPropertyChange(() => Count);
            }
        }

        /// <summary>
        /// The value is looked up first so the same instance can be removed from the tracked
        /// collection. A missing key returns false with no notifications.
        /// </summary>
        public bool Remove(TKey key)
        {
            var removed = false;
            lock (_lock)
            {
                TValue oldItem;
                if (TryGetValue(key,
                                out oldItem))
                {
                    _dictionary.Remove(key);
                    _collection.Remove(oldItem);
                    NotifyOfPropertyChange(() => Keys);
                    NotifyOfPropertyChange(() => Values);
                    NotifyOfPropertyChange(() => Count);
                    removed = true;
                }
            }

            return removed;
        }

        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            // The key is removed only while it still holds an equal value.
            var removed = false;
            lock (_lock)
            {
                // The cast is needed because Dictionary exposes its value-matching Remove only
                // through ICollection of KeyValuePair.
                if (((ICollection<KeyValuePair<TKey, TValue>>)_dictionary).Remove(item))
                {
                    _collection.Remove(item.Value);
                    NotifyOfPropertyChange(() => Keys);
                    NotifyOfPropertyChange(() => Values);
                    NotifyOfPropertyChange(() => Count);
                    removed = true;
                }
            }

            return removed;
        }

        public bool TryGetValue(TKey key,
                                out TValue value)
        {
            return _dictionary.TryGetValue(key,
                                           out value);
        }

        public TValue this[TKey key]
        {
            get
            {
                return _dictionary[key];
            }
            // Setting an existing key swaps the value in the tracked collection and raises only
            // Values. A new key also raises Keys and Count before Values.
            set
            {
                lock (_lock)
                {
                    TValue oldItem;
                    var exists = TryGetValue(key,
                                    out oldItem);
                    if (exists)
                    {
                        _collection.Remove(oldItem);
                    }

                    _dictionary[key] = value;
                    _collection.Add(value);
                    if (!exists)
                    {
                        NotifyOfPropertyChange(() => Keys);
                        NotifyOfPropertyChange(() => Count);
                    }

                    NotifyOfPropertyChange(() => Values);
                }
            }
        }

        /// <summary>
        /// Keys and Values are views over _dictionary, not over _collection.
        /// </summary>
        public ICollection<TKey> Keys
        {
            get
            {
                return _dictionary.Keys;
            }
        }

        public ICollection<TValue> Values
        {
            get
            {
                return _dictionary.Values;
            }
        }

        #region IChangeTracking Members

        /// <summary>
        /// CollectionIsChanged is re-read instead of being set to false, so it holds whatever the
        /// inner collection reports after its own AcceptChanges.
        /// </summary>
        public void AcceptChanges()
        {
            _collection.AcceptChanges();
            LocalIsChanged = false;
            CollectionIsChanged = _collection.IsChanged;
        }

        /// <summary>
        /// True when either flag is set. Each flag's setter raises the IsChanged notification only
        /// when its own value flips.
        /// </summary>
        public bool IsChanged
        {
            get
            {
                return LocalIsChanged || CollectionIsChanged;
            }
        }

        private bool LocalIsChanged
        {
            get
            {
                return _localIsChanged;
            }
            set
            {
                if (value != _localIsChanged)
                {
                    _localIsChanged = value;
                    NotifyOfPropertyChange(() => IsChanged);
                }
            }
        }

        private bool CollectionIsChanged
        {
            get
            {
                return _collectionIsChanged;
            }
            set
            {
                if (value != _collectionIsChanged)
                {
                    _collectionIsChanged = value;
                    NotifyOfPropertyChange(() => IsChanged);
                }
            }
        }

        private bool _localIsChanged;
        private bool _collectionIsChanged;

        /// <summary>
        /// Every notification other than IsChanged marks this object changed, so Add, Remove, Clear
        /// and the indexer set LocalIsChanged through their Keys, Values and Count notifications.
        /// The name check prevents recursion: setting LocalIsChanged raises IsChanged, which passes
        /// through here again without touching the flag.
        /// </summary>
        public override void NotifyOfPropertyChange(string propertyName)
        {
            if (propertyName != PropertyUtility.GetPropertyName(() => IsChanged))
            {
                LocalIsChanged = true;
            }
            base.NotifyOfPropertyChange(propertyName);
        }
        #endregion
    }
}
