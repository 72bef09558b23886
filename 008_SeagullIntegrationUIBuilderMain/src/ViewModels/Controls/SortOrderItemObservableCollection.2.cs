/*
 * Keeps a caller's list of sort order items and an observable, selectable view of it in the same
 * order. The constructor wraps each list entry in an ObservableSortOrderItem. Delete, add at the
 * end, insert after the selection, and move up and down each submit a pair of do and undo
 * delegates to the undo system, and those delegates change the list and the collection together.
 * Before changing the collection, the code sets _sortOrderAction so that
 * DetectedFileSortOrdersCollectionChanged ignores its own events. A Remove followed by an Add with
 * no flag set is taken as a drag and drop from the view, mirrored into the list and recorded for
 * undo. A separate PropertyChanged event carries selection and command availability.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DevExpress.Xpf.Core;
using Caliburn.Micro;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using BarTender.Services.Integrations.Integrations;
using Seagull.Framework.Undo;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    public class SortOrderItemObservableCollection : ObservableCollection<ObservableSortOrderItem>, INotifyPropertyChanged
    {
        #region Private Fields
        /// <summary>
        /// The caller's list, changed in place so its order follows the collection.
        /// </summary>
        private List<SortOrderItem> _detectedFileSortOrderList;
        /// <summary>
        /// Backing field for the selection; the getter fills it lazily with the first item.
        /// </summary>
        private ObservableSortOrderItem _selectedObservableSortOrderItem;
        /// <summary>
        /// Tells the collection-changed handler which change the code itself is making;
        /// DragDropItem marks the gap between a drag's Remove and its Add.
        /// </summary>
        private SortOrderAction _sortOrderAction = SortOrderAction.None;
        /// <summary>
        /// Position the dragged item was removed from, kept until the matching Add arrives.
        /// </summary>
        private int _oldStartingIndex = -1;

        #endregion Private Fields
         #region Constructors

        public SortOrderItemObservableCollection(List<SortOrderItem> detectedFileSortOrderList)
        {
            _detectedFileSortOrderList = detectedFileSortOrderList;

            // Subscribed before the initial items are added; their Add events arrive with the flag
            // at None, and the first branch of the handler skips them.
            this.CollectionChanged += new NotifyCollectionChangedEventHandler(DetectedFileSortOrdersCollectionChanged);

            // Add the initial items from the underlying list
            foreach (SortOrderItem data in _detectedFileSortOrderList)
            {
                this.Add(new ObservableSortOrderItem(data));
            }
        }
        #endregion Constructors


        #region Properties

        protected UndoRedoOperation UndoRedoOperation
        {
            // Resolved from the container on every access rather than cached.
            get { return IoC.Get<UndoRedoOperation>(); }
        }
       #endregion Properties

        #region Private Methods

        /// <summary>
        /// Branches are tested in order, and the first match returns. Add with None, Remove with
        /// DeleteItem and Move with MoveItem are the code's own changes and only reset the flag.
        /// Add with InsertItem matches no branch, since InsertSortOrderItem clears the flag itself.
        /// A Remove with None starts a drag, and the next Add with DragDropItem ends it. Example:
        /// when C in A, B, C is dragged to the top, Remove at 2 stores 2, Add at 0 reorders the
        /// list to C, A, B, and undo runs MoveSortOrderItem(0, 2).
        /// </summary>
        private void DetectedFileSortOrdersCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add && _sortOrderAction == SortOrderAction.None)
            {
                _sortOrderAction = SortOrderAction.None;

                return;
            }

            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove && _sortOrderAction == SortOrderAction.DeleteItem)
            {
                _sortOrderAction = SortOrderAction.None;

                return;
            }

            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Move && _sortOrderAction == SortOrderAction.MoveItem)
            {
                _sortOrderAction = SortOrderAction.None;

                return;
            }

            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove && _sortOrderAction == SortOrderAction.None)
            {
                _sortOrderAction = SortOrderAction.DragDropItem;
                _oldStartingIndex = e.OldStartingIndex;

                return;
            }

            if (e.Action == NotifyCollectionChangedAction.Add && _sortOrderAction == SortOrderAction.DragDropItem)
            {

                _sortOrderAction = SortOrderAction.None;
                // The item just added by the view sits at NewStartingIndex, and its Data is the
                // list entry to move.
                var item = this[e.NewStartingIndex].Data;
                // The entry is removed by reference from its old position and reinserted at the
                // new index, so list and collection line up again.
                _detectedFileSortOrderList.Remove(item);
                _detectedFileSortOrderList.Insert(e.NewStartingIndex, item);

                // Copied to a local so the undo delegates keep this drag's index even after a
                // later drag overwrites the field.
                int oldStartingIndex = _oldStartingIndex;
                // Submit only records the command; the view has already moved the item, so nothing
                // is executed now.
                UndoRedoOperation.Submit(new UndoableCommand<ObservableSortOrderItem>(null, null,
                                                   (ObservableSortOrderItem _) => { MoveSortOrderItem(oldStartingIndex, e.NewStartingIndex); },
                                                   (ObservableSortOrderItem _) => { MoveSortOrderItem(e.NewStartingIndex, oldStartingIndex); }, false));
            }
        }

        /// <summary>
        /// Raised after every structural change, because the selection and all four availability
        /// properties depend on count and position.
        /// </summary>
        private void NotifyDetectedFileSortOrdersChanged()
        {
            NotifyOfPropertyChange(() => SelectedObservableSortOrderItem);
            NotifyOfPropertyChange(() => CanExecuteAddNewSortOrderInTail);
            NotifyOfPropertyChange(() => CanExecuteAddNewSortOrder);
            NotifyOfPropertyChange(() => CanExecuteMoveUpSortOrder);
            NotifyOfPropertyChange(() => CanExecuteMoveDownSortOrder);
        }

        #endregion Private Methods

        #region Public Properties

        /// <summary>
        /// Returns null while empty; otherwise an unset selection falls back to the first item,
        /// which is then stored.
        /// </summary>
        public ObservableSortOrderItem SelectedObservableSortOrderItem
        {
            get
            {
                if (this.Count <= 0)
                    return null;

                if (_selectedObservableSortOrderItem == null && this.Count > 0)
                {
                    _selectedObservableSortOrderItem = this[0];
                }

                return _selectedObservableSortOrderItem;
            }
            set
            {
                // The current and new values go to the undo system; the delegate ignores an item
                // that is not in the collection, so restoring a removed item leaves the selection
                // unchanged.
                UndoRedoOperation.SubmitAndExecute<ObservableSortOrderItem>(SelectedObservableSortOrderItem,
                                                                            value,
                                                                            delegate(ObservableSortOrderItem settingValue)
                                                                            {
                                                                                if (this.IndexOf(settingValue) == -1)
                                                                                    return;

                                                                                _selectedObservableSortOrderItem = settingValue;

                                                                                NotifyOfPropertyChange(() => SelectedObservableSortOrderItem);
                                                                                NotifyOfPropertyChange(() => CanExecuteMoveDownSortOrder);
                                                                                NotifyOfPropertyChange(() => CanExecuteMoveUpSortOrder);
                                                                            }, true, true);
            }
        }

        /// <summary>
        /// -1 when the collection is empty or the selection is not in it.
        /// </summary>
        private int SelectedObservableSortOrderIndex
        {
            get
            {
                if (SelectedObservableSortOrderItem == null)
                    return -1;

                return this.IndexOf(SelectedObservableSortOrderItem);
            }
        }

        #endregion Public Properties

        #region Private Methods

        /// <summary>
        /// Picks the first SortOrderField value, in Enum.GetValues order, that no item uses yet,
        /// with ascending direction, and returns null once every field is used. For example, if the
        /// items use the first and third enum values, the new item gets the second.
        /// </summary>
        private ObservableSortOrderItem GetNextNewSortOrderItem()
        {
            List<SortOrderField> existingFieldList = new List<SortOrderField>();

            foreach (ObservableSortOrderItem observableSortOrderItem in this)
            {
                existingFieldList.Add(observableSortOrderItem.Field);
            }

            foreach (SortOrderField field in Enum.GetValues(typeof(SortOrderField)))
            {
                if (existingFieldList.IndexOf(field) == -1)
                {
                    SortOrderItem data = new SortOrderItem()
                    {
                        Field = field,
                        Direction = SortOrderDirection.Asc
                    };
                    return new ObservableSortOrderItem(data);
                }
            }
            return null;
        }

        /// <summary>
        /// Sets MoveItem first so the Move event raised by this.Move is consumed by the handler
        /// rather than read as a drag. The list gets the same remove and insert by index, so A, B,
        /// C with oldIndex 2 and newIndex 1 becomes A, C, B in both.
        /// </summary>
        private void MoveSortOrderItem(int oldIndex, int newIndex)
        {
            _sortOrderAction = SortOrderAction.MoveItem;
            SortOrderItem item = this[oldIndex].Data;
            _detectedFileSortOrderList.Remove(item);
            _detectedFileSortOrderList.Insert(newIndex, item);

            this.Move(oldIndex, newIndex);

            NotifyDetectedFileSortOrdersChanged();
        }

        /// <summary>
        /// Does nothing for an item not in the collection. After removal, the selection goes to the
        /// item now at the deleted index, or to the new last item when the last one was deleted:
        /// deleting index 2 from A, B, C selects B. When the collection becomes empty, the field
        /// keeps the deleted item, but the getter returns null while the count is zero.
        /// </summary>
        private void DeleteSortOrderItem(ObservableSortOrderItem item)
        {
            int index = this.IndexOf(item);
            if (index == -1)
            {
                return;
            }

            _sortOrderAction = SortOrderAction.DeleteItem;

            _detectedFileSortOrderList.Remove(item.Data);

            this.Remove(item);

            if (this.Count > 0)
            {
                if (index < this.Count)
                {
                    _selectedObservableSortOrderItem = this[index];
                }
                else
                {
                    _selectedObservableSortOrderItem = this[this.Count-1];
                }
            }

            NotifyDetectedFileSortOrdersChanged();
        }

        private void InsertSortOrderItem(int index, ObservableSortOrderItem item)
        {
            if (item == null)
                return;

            // With InsertItem set, the Add event matches no branch of the handler; the flag goes
            // back to None once the insert is done.
            _sortOrderAction = SortOrderAction.InsertItem;
            // The list is changed first, so an index beyond its count throws
            // ArgumentOutOfRangeException before the collection changes; ExecuteDeleteSortOrder
            // catches that case.
            _detectedFileSortOrderList.Insert(index, item.Data);
            this.Insert(index, item);
            _sortOrderAction = SortOrderAction.None;
            // The inserted item becomes the selection.
            _selectedObservableSortOrderItem = this[index];

            NotifyDetectedFileSortOrdersChanged();
        }

        #endregion Private Methods

        #region Actions

        #region Delete
        /// <summary>
        /// The item and its index are captured before the delete runs, so undo puts back the same
        /// instance where it was.
        /// </summary>
        public void ExecuteDeleteSortOrder()
        {
            ObservableSortOrderItem selectedItem = SelectedObservableSortOrderItem;
            
            if (selectedItem == null)
                return;

            int selectedIndex = SelectedObservableSortOrderIndex;

            UndoRedoOperation.SubmitAndExecute(new UndoableCommand<ObservableSortOrderItem>(null, null,
                                                (ObservableSortOrderItem _) => { DeleteSortOrderItem(selectedItem); },
                                                (ObservableSortOrderItem _) => 
                                                { 
                                                    // If the old index is past the end of the list, the
                                                    // item is reinserted at position 0 instead.
                                                    try
                                                    {
                                                        InsertSortOrderItem(selectedIndex, selectedItem); 
                                                    }
                                                    catch(ArgumentOutOfRangeException)
                                                    {
                                                        InsertSortOrderItem(0, selectedItem);
                                                    }
                                                }, false));
        }
        #endregion

        #region Add In Tail
        public void ExecuteAddNewSortOrderInTail()
        {
            ObservableSortOrderItem newItem = GetNextNewSortOrderItem();

            // No new item when every field is already in use.
            if (newItem == null)
                return;

            // this.Count is read when the delegate runs, so each redo appends at the current end;
            // undo deletes the same instance.
            UndoRedoOperation.SubmitAndExecute(new UndoableCommand<ObservableSortOrderItem>(null, null,
                                                (ObservableSortOrderItem _) => { InsertSortOrderItem(this.Count, newItem); },
                                                (ObservableSortOrderItem _) => { DeleteSortOrderItem(newItem); }, false));
        }

        public bool CanExecuteAddNewSortOrderInTail
        {
            get
            {
                // True while there are fewer items than SortOrderField values.
                return (this.Count < Enum.GetValues(typeof(SortOrderField)).Length);
            }
        }
        #endregion

        #region Move Up
        public void ExecuteMoveUpSortOrder()
        {
            // Indices are captured once, so undo and redo move between these two fixed positions:
            // selected index 3 moves to 2, and undo moves index 2 back to 3.
            int selectedIndex = SelectedObservableSortOrderIndex;
            int upperIndex = selectedIndex - 1;

            // Nothing to do when the first item is selected or the collection is empty.
            if (upperIndex < 0)
                return;

            UndoRedoOperation.SubmitAndExecute(new UndoableCommand<ObservableSortOrderItem>(null, null,
                                                (ObservableSortOrderItem _) => { MoveSortOrderItem(selectedIndex, upperIndex); },
                                                (ObservableSortOrderItem _) => { MoveSortOrderItem(upperIndex, selectedIndex); }, false));
        }

        public bool CanExecuteMoveUpSortOrder
        {
            get
            {
                // Same bound as ExecuteMoveUpSortOrder: false for the first item or with no
                // selection.
                return (this.SelectedObservableSortOrderIndex - 1 >= 0);
            }
        }
        #endregion

        #region Move Down
        public void ExecuteMoveDownSortOrder()
        {
            int selectedIndex = SelectedObservableSortOrderIndex;
            int downIndex = selectedIndex + 1;

            // Stops at the last item; with an empty collection the index is -1, and downIndex 0
            // exceeds Count - 1, which is -1.
            if (downIndex > this.Count - 1)
                return;

            UndoRedoOperation.SubmitAndExecute(new UndoableCommand<ObservableSortOrderItem>(null, null,
                                                (ObservableSortOrderItem _) => { MoveSortOrderItem(selectedIndex, downIndex); },
                                                (ObservableSortOrderItem _) => { MoveSortOrderItem(downIndex, selectedIndex); }, false));
        }

        public bool CanExecuteMoveDownSortOrder
        {
            get
            {
                // Mirrors the check in ExecuteMoveDownSortOrder.
                return (this.SelectedObservableSortOrderIndex + 1 <= this.Count - 1);
            }
        }
        #endregion

        #region Insert
        public void ExecuteAddNewSortOrder()
        {
            ObservableSortOrderItem newItem = GetNextNewSortOrderItem();

            if (newItem == null)
                return;

            // The position after the selection is computed when the delegate runs; with an empty
            // collection, -1 + 1 gives 0.
            UndoRedoOperation.SubmitAndExecute(new UndoableCommand<ObservableSortOrderItem>(null, null,
                                                (ObservableSortOrderItem _) => { InsertSortOrderItem(SelectedObservableSortOrderIndex + 1, newItem); },
                                                (ObservableSortOrderItem _) => { DeleteSortOrderItem(newItem); }, false));

        }

        public bool CanExecuteAddNewSortOrder
        {
            get
            {
                // Same limit as CanExecuteAddNewSortOrderInTail.
                return (this.Count < Enum.GetValues(typeof(SortOrderField)).Length);
            }
        }
        #endregion

        #endregion Actions

        #region INotifyPropertyChanged implementation

        //The PropertyChange stuff is only necessary here because we happen
        //to subclass from an ObservableCollection, which already implements
        //INotifyPropertyChanged, and which also has the same PropertyChanged event.
        //By default, anything that sets up a handler for its INotifyPropertyChanged.PropertyChanged
        //event would register with the base implementation, which we don't want.  This 
        //version uses a new implentation of the propertychanged event (using the new keyword)
        //which all of the databinding should be using instead.
        public new event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises this class's own PropertyChanged with the name Utility.GetPropertyName takes from
        /// the lambda; the handler is copied to a local first, and nothing is raised without
        /// subscribers.
        /// </summary>
        public void NotifyOfPropertyChange<T>(Expression<Func<T>> propertyLambda)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                var name = Utility.GetPropertyName(propertyLambda);
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion
    }
}
