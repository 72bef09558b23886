using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace Seagull.Wpf.Mvvm
{
    /// <summary>
    /// Observable collection that passes on the property changes of its items (ItemChanged) and
    /// tracks changes: it is changed after an item was added, removed, replaced or moved, or while
    /// a change-tracking item is changed, until AcceptChanges.
    /// </summary>
    public class ObservableCollectionWithItemAndChangeTracking<T> : ObservableCollection<T>, INotifyCollectionItemChanged, IChangeTracking
        where T : INotifyPropertyChanged
    {
        private const string IsChangedPropertyName = "IsChanged";

        private bool _collectionIsChanged;

        private bool _isChanged;

        public event EventHandler<PropertyChangedExEventArgs> ItemChanged;

        /// <summary>
        /// Adds the item unless the collection already holds an equal one.
        /// </summary>
        /// <returns>True if the item was added.</returns>
        public bool SafeAdd(T item)
        {
            if (Contains(item))
            {
                return false;
            }

            Add(item);
            return true;
        }

        public bool IsChanged
        {
            get
            {
                return _isChanged;
            }
        }

        /// <summary>
        /// Accepts the changes of every change-tracking item and of the collection itself.
        /// </summary>
        public void AcceptChanges()
        {
            foreach (var item in Items.OfType<IChangeTracking>())
            {
                item.AcceptChanges();
            }

            _collectionIsChanged = false;
            UpdateIsChanged();
        }

        protected override void InsertItem(int index,
                                           T item)
        {
            Attach(item);
            base.InsertItem(index,
                            item);
        }

        protected override void SetItem(int index,
                                        T item)
        {
            Detach(this[index]);
            Attach(item);
            base.SetItem(index,
                         item);
        }

        protected override void RemoveItem(int index)
        {
            Detach(this[index]);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (var item in Items)
            {
                Detach(item);
            }

            base.ClearItems();
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            _collectionIsChanged = true;
            base.OnCollectionChanged(e);
            UpdateIsChanged();
        }

        protected virtual void OnItemChanged(PropertyChangedExEventArgs e)
        {
            var handler = ItemChanged;
            if (handler != null)
            {
                handler(this,
                        e);
            }
        }

        private void Attach(T item)
        {
            if (item != null)
            {
                item.PropertyChanged += Item_PropertyChanged;
            }
        }

        private void Detach(T item)
        {
            if (item != null)
            {
                item.PropertyChanged -= Item_PropertyChanged;
            }
        }

        private void Item_PropertyChanged(object sender,
                                          PropertyChangedEventArgs e)
        {
            // An item without change tracking counts as changed on any property change.
            if (!(sender is IChangeTracking))
            {
                _collectionIsChanged = true;
            }

            OnItemChanged(new PropertyChangedExEventArgs(sender,
                                                         e.PropertyName));
            UpdateIsChanged();
        }

        private void UpdateIsChanged()
        {
            var isChanged = _collectionIsChanged || Items.OfType<IChangeTracking>().Any(item => item.IsChanged);
            if (isChanged != _isChanged)
            {
                _isChanged = isChanged;
                OnPropertyChanged(new PropertyChangedEventArgs(IsChangedPropertyName));
            }
        }
    }
}
