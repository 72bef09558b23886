// Stand-in for Caliburn.Micro 1.x: conductors, screens that activate, deactivate and close child items.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace Caliburn.Micro
{
    /// <summary>
    /// This stub's IConductor only activates and deactivates items. Caliburn.Micro's IConductor
    /// also exposes the children and an ActivationProcessed event.
    /// </summary>
    public interface IConductor
    {
        void ActivateItem(object item);

        void DeactivateItem(object item, bool close);
    }

    /// <summary>
    /// Common part of the conductors: items become children of the conductor, and a close asks
    /// each item that guards its closing.
    /// </summary>
    public abstract class ConductorBase<T> : Screen, IConductor where T : class
    {
        public abstract void ActivateItem(T item);

        public abstract void DeactivateItem(T item, bool close);

        void IConductor.ActivateItem(object item)
        {
            ActivateItem((T)item);
        }

        void IConductor.DeactivateItem(object item, bool close)
        {
            DeactivateItem((T)item, close);
        }

        protected virtual T EnsureItem(T newItem)
        {
            var child = newItem as IChild;
            if (child != null && child.Parent != this)
            {
                child.Parent = this;
            }

            return newItem;
        }

        /// <summary>
        /// Asks each item in turn; calls <paramref name="callback"/> with whether all may close
        /// and the items that may.
        /// </summary>
        protected static void AskToClose(IEnumerable<T> items, System.Action<bool, IEnumerable<T>> callback)
        {
            // In this stub, closing is decided by this fixed helper. Caliburn.Micro's
            // ConductorBase instead uses the ICloseStrategy set in its CloseStrategy property.
            var pending = items.Where(i => i != null).ToList();
            var closable = new List<T>();
            bool all = true;
            System.Action next = null;
            next = () =>
            {
                if (pending.Count == 0)
                {
                    callback(all, closable);
                    return;
                }

                var item = pending[0];
                pending.RemoveAt(0);
                var guard = item as IGuardClose;
                if (guard == null)
                {
                    closable.Add(item);
                    next();
                    return;
                }

                guard.CanClose(canClose =>
                {
                    if (canClose)
                    {
                        closable.Add(item);
                    }
                    else
                    {
                        all = false;
                    }

                    next();
                });
            };
            next();
        }
    }

    /// <summary>
    /// A conductor with one active item at a time.
    /// </summary>
    public abstract class ConductorBaseWithActiveItem<T> : ConductorBase<T> where T : class
    {
        private T _activeItem;

        public T ActiveItem
        {
            get { return _activeItem; }
            set { ActivateItem(value); }
        }

        /// <summary>
        /// Deactivates (closing it when <paramref name="closePrevious"/>) the current item and
        /// makes <paramref name="newItem"/> active, activating it if this conductor is active.
        /// </summary>
        protected virtual void ChangeActiveItem(T newItem, bool closePrevious)
        {
            ScreenExtensions.TryDeactivate(_activeItem, closePrevious);

            newItem = EnsureItem(newItem);
            if (IsActive)
            {
                ScreenExtensions.TryActivate(newItem);
            }

            _activeItem = newItem;
            // This stub only notifies ActiveItem. Caliburn.Micro also raises ActivationProcessed
            // after the change, and raises it with false when a close guard refuses.
            NotifyOfPropertyChange("ActiveItem");
        }
    }

    /// <summary>
    /// Conducts a single item: activating another item closes the current one.
    /// </summary>
    public class Conductor<T> : ConductorBaseWithActiveItem<T> where T : class
    {
        public override void ActivateItem(T item)
        {
            if (item != null && item.Equals(ActiveItem))
            {
                if (IsActive)
                {
                    ScreenExtensions.TryActivate(item);
                }

                return;
            }

            AskToClose(new[] { ActiveItem }, (canClose, items) =>
            {
                if (canClose)
                {
                    ChangeActiveItem(item, true);
                }
            });
        }

        public override void DeactivateItem(T item, bool close)
        {
            if (item == null || !item.Equals(ActiveItem))
            {
                return;
            }

            AskToClose(new[] { ActiveItem }, (canClose, items) =>
            {
                if (canClose)
                {
                    ChangeActiveItem(default(T), close);
                }
            });
        }

        public override void CanClose(System.Action<bool> callback)
        {
            AskToClose(new[] { ActiveItem }, (canClose, items) => callback(canClose));
        }

        protected override void OnActivate()
        {
            ScreenExtensions.TryActivate(ActiveItem);
        }

        protected override void OnDeactivate(bool close)
        {
            ScreenExtensions.TryDeactivate(ActiveItem, close);
        }

        public class Collection
        {
            /// <summary>
            /// Conducts a list of items of which one is active. Activating an item deactivates the
            /// previous one without closing it; closing the active item activates a neighbour.
            /// </summary>
            public class OneActive : ConductorBaseWithActiveItem<T>
            {
                private readonly BindableCollection<T> _items = new BindableCollection<T>();

                public OneActive()
                {
                    _items.CollectionChanged += (s, e) =>
                    {
                        if (e.Action == NotifyCollectionChangedAction.Reset)
                        {
                            foreach (var child in _items.OfType<IChild>())
                            {
                                child.Parent = this;
                            }

                            return;
                        }

                        if (e.NewItems != null)
                        {
                            foreach (var child in e.NewItems.OfType<IChild>())
                            {
                                child.Parent = this;
                            }
                        }

                        if (e.OldItems != null)
                        {
                            foreach (var child in e.OldItems.OfType<IChild>())
                            {
                                if (child.Parent == this)
                                {
                                    child.Parent = null;
                                }
                            }
                        }
                    };
                }

                public BindableCollection<T> Items
                {
                    get { return _items; }
                }

                public override void ActivateItem(T item)
                {
                    if (item != null && item.Equals(ActiveItem))
                    {
                        if (IsActive)
                        {
                            ScreenExtensions.TryActivate(item);
                        }

                        return;
                    }

                    ChangeActiveItem(item, false);
                }

                public override void DeactivateItem(T item, bool close)
                {
                    if (item == null)
                    {
                        return;
                    }

                    if (!close)
                    {
                        ScreenExtensions.TryDeactivate(item, false);
                        return;
                    }

                    AskToClose(new[] { item }, (canClose, closable) =>
                    {
                        if (canClose)
                        {
                            CloseItemCore(item);
                        }
                    });
                }

                private void CloseItemCore(T item)
                {
                    if (item.Equals(ActiveItem))
                    {
                        var index = _items.IndexOf(item);
                        ChangeActiveItem(DetermineNextItemToActivate(_items, index), true);
                    }
                    else
                    {
                        ScreenExtensions.TryDeactivate(item, true);
                    }

                    _items.Remove(item);
                }

                /// <summary>
                /// The item to activate after the item at <paramref name="lastIndex"/> closes:
                /// the one before it, else the one after it, else none.
                /// </summary>
                protected virtual T DetermineNextItemToActivate(IList<T> list, int lastIndex)
                {
                    var before = lastIndex - 1;
                    if (before >= 0 && before < list.Count)
                    {
                        return list[before];
                    }

                    if (lastIndex + 1 < list.Count)
                    {
                        return list[lastIndex + 1];
                    }

                    return default(T);
                }

                /// <summary>
                /// Closes the items that may close; the conductor may close only when all may.
                /// </summary>
                public override void CanClose(System.Action<bool> callback)
                {
                    AskToClose(_items.ToList(), (canClose, closable) =>
                    {
                        if (!canClose)
                        {
                            foreach (var item in closable.ToList())
                            {
                                CloseItemCore(item);
                            }
                        }

                        callback(canClose);
                    });
                }

                protected override void OnActivate()
                {
                    ScreenExtensions.TryActivate(ActiveItem);
                }

                protected override void OnDeactivate(bool close)
                {
                    if (close)
                    {
                        foreach (var item in _items.ToList())
                        {
                            ScreenExtensions.TryDeactivate(item, true);
                        }

                        _items.Clear();
                    }
                    else
                    {
                        ScreenExtensions.TryDeactivate(ActiveItem, false);
                    }
                }

                protected override T EnsureItem(T newItem)
                {
                    if (newItem == null)
                    {
                        // In this stub a null item stays null, so activating null leaves no item
                        // active, and an item equal to a listed one is used as passed.
                        // Caliburn.Micro's OneActive instead picks a neighbour of the current
                        // active item for null, and returns the listed instance for an equal item.
                        return null;
                    }

                    if (!_items.Contains(newItem))
                    {
                        _items.Add(newItem);
                    }

                    return base.EnsureItem(newItem);
                }
            }
        }
    }
}
