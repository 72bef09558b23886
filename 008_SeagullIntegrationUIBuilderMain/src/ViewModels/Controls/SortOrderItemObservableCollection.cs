using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Caliburn.Micro;
using Seagull.Framework.Undo;
using BarTender.Services.Integrations;
using BarTender.Services.Integrations.Integrations;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Seagull.IntegrationUI.Builder.Main.ViewModels.Integrations;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
  /// <summary>
  /// Action when the collection changed.
  /// </summary>
  enum SortOrderAction
  {
    /// <summary>
    /// No action operated.
    /// </summary>
    None,
    /// <summary>
    /// Change order by drag and drop.
    /// </summary>
    DragDropItem,
    /// <summary>
    /// Change order by clicking arrow button.
    /// </summary>
    MoveItem,
    /// <summary>
    /// Add new item.
    /// </summary>
    InsertItem,
    /// <summary>
    /// Delete item.
    /// </summary>
    DeleteItem,
  }

  /// <summary>
  /// Provides the collection to handle and observe ObservableSortOrderItem.
  /// </summary>
  public class SortOrderItemObservableCollection : ObservableCollection<ObservableSortOrderItem>, INotifyPropertyChanged
  {
    /// <summary>
    /// Caller-owned list. Every change made through this collection is mirrored into it, so the two
    /// stay in the same order.
    /// </summary>
    private List<SortOrderItem> _detectedFileSortOrderList;
    /// <summary>
    /// Set just before this class changes itself, so the CollectionChanged handler can tell its own
    /// changes apart. None means the change came from outside, such as a drag and drop in the grid.
    /// </summary>
    private SortOrderAction _sortOrderAction = SortOrderAction.None;
    private ObservableSortOrderItem _selectedObservableSortOrderItem;
    /// <summary>
    /// The index a dragged item was removed from. It stays -1 until the first drag.
    /// </summary>
    private int _oldStartingIndex = -1;

    /// <summary>
    /// Initializes a new instance of the SortOrderItemObservableCollection class.
    /// </summary>
    public SortOrderItemObservableCollection(List<SortOrderItem> detectedFileSortOrderList)
    {
      _detectedFileSortOrderList = detectedFileSortOrderList;
      // The handler is attached before filling. Adds made with the flag at None fall through, so
      // the initial fill does not touch the list.
      CollectionChanged += DetectedFileSortOrdersCollectionChanged;

      foreach (var sortOrderItem in _detectedFileSortOrderList)
      {
        Add(new ObservableSortOrderItem(sortOrderItem));
      }
    }

    /// <summary>
    /// Gets the undo/redo operation service.
    /// </summary>
    protected UndoRedoOperation UndoRedoOperation { get { return IoC.Get<UndoRedoOperation>(); } }

    /// <summary>
    /// Observe changes in collection and update contents of _detectedFileSortOrders.
    /// </summary>
    /// <param name="sender">sending object.</param>
    /// <param name="e">argument of the CollectionChanged.</param>
    private void DetectedFileSortOrdersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      // A drag and drop arrives as a Remove followed by an Add. A Remove with no flag set starts a
      // drag, and the next Add completes it.
      switch (e.Action)
      {
        case NotifyCollectionChangedAction.Add:
          if (_sortOrderAction == SortOrderAction.InsertItem)
          {
            _sortOrderAction = SortOrderAction.None;
            return;
          }
          if (_sortOrderAction == SortOrderAction.DragDropItem)
          {
            _sortOrderAction = SortOrderAction.None;
            // For example, dragging from 0 to 2 in [A,B,C] gives Remove at 0 and then Add at 2,
            // producing [B,C,A]. The backing list is reordered the same way.
            var tmpSortOrderItem = this[e.NewStartingIndex].Data;
            _detectedFileSortOrderList.Remove(tmpSortOrderItem);
            _detectedFileSortOrderList.Insert(e.NewStartingIndex, tmpSortOrderItem);
            // The drop has already happened, so the command is only submitted, not executed. Undo
            // and redo replay the move through MoveSortOrderItem.
            var oldStartingIndex = _oldStartingIndex;
            var doCommand = new UndoableCommand<ObservableSortOrderItem>(
              null,
              null,
              _ => MoveSortOrderItem(oldStartingIndex, e.NewStartingIndex),
              _ => MoveSortOrderItem(e.NewStartingIndex, oldStartingIndex),
              false);
            UndoRedoOperation.Submit(doCommand);
            // Listeners of CommandExecuted are told about the drag as if the service had run it.
            if (UndoRedoOperation.CommandExecuted != null)
            {
              UndoRedoOperation.CommandExecuted(doCommand);
            }
          }
          break;
        case NotifyCollectionChangedAction.Remove:
          if (_sortOrderAction == SortOrderAction.DeleteItem)
          {
            _sortOrderAction = SortOrderAction.None;
            return;
          }
          if (_sortOrderAction == SortOrderAction.None)
          {
            _sortOrderAction = SortOrderAction.DragDropItem;
            _oldStartingIndex = e.OldStartingIndex;
            return;
          }
          break;
        case NotifyCollectionChangedAction.Move:
          if (_sortOrderAction == SortOrderAction.MoveItem)
          {
            _sortOrderAction = SortOrderAction.None;
            return;
          }
          break;
      }
    }

    /// <summary>
    /// Call this after any structural change so the selection and every can-execute state refresh
    /// together.
    /// </summary>
    private void NotifyDetectedFileSortOrdersChanged()
    {
      NotifyOfPropertyChange(() => SelectedObservableSortOrderItem);
      NotifyOfPropertyChange(() => CanExecuteAddNewSortOrderInTail);
      NotifyOfPropertyChange(() => CanExecuteAddNewSortOrder);
      NotifyOfPropertyChange(() => CanExecuteMoveUpSortOrder);
      NotifyOfPropertyChange(() => CanExecuteMoveDownSortOrder);
    }

    #region SelectedObservableSortOrderItem

    /// <summary>
    /// Gets or sets the selected KeyValuePair that represents the selected SortOrderItem of the ObservableSortOrderItem that needs to be sorted.
    /// </summary>
    public ObservableSortOrderItem SelectedObservableSortOrderItem
    {
      get
      {
        // An empty collection always yields null. Otherwise a missing selection falls back to the
        // first item, and this fallback raises no notification.
        if (0 >= Count) return null;

        if (null == _selectedObservableSortOrderItem)
        {
          if (Count > 0)
          {
            _selectedObservableSortOrderItem = this[0];
          }
        }

        return _selectedObservableSortOrderItem;
      }
      set
      {
        UndoRedoOperation.SubmitAndExecute(SelectedObservableSortOrderItem, value, settingValue =>
        {
          // Values not in the collection are ignored, even when they come from undo or redo.
          if (-1 == IndexOf(settingValue)) return;

          _selectedObservableSortOrderItem = settingValue;
          NotifyOfPropertyChange(() => SelectedObservableSortOrderItem);
          NotifyOfPropertyChange(() => CanExecuteMoveDownSortOrder);
          NotifyOfPropertyChange(() => CanExecuteMoveUpSortOrder);
        }, true, true);
      }
    }

    /// <summary>
    /// Get the index of SelectedObservableSortOrderItem in the collection.
    /// </summary>
    private int SelectedObservableSortOrderIndex
    {
      get
      {
        if (null == SelectedObservableSortOrderItem)
        {
          return -1;
        }
        return IndexOf(SelectedObservableSortOrderItem);
      }
    }

    #endregion

    /// <summary>
    /// Build new ObservableSortOrderItem.
    /// </summary>
    /// <returns>Built new ObservableSortOrderItem.</returns>
    private ObservableSortOrderItem GetNextNewSortOrderItem()
    {
      var existValues = new List<SortOrderField>();
      foreach (var item in this)
      {
        existValues.Add(item.Field);
      }

      // Picks the first SortOrderField, in enum order, that is not already used. Returns null once
      // every field is used, so the collection never holds more items than there are fields.
      foreach (SortOrderField value in Enum.GetValues(typeof(SortOrderField)))
      {
        if (-1 == existValues.IndexOf(value))
        {
          var sortOrderItem = new SortOrderItem { Field = value, Direction = SortOrderDirection.Ascending };
          return new ObservableSortOrderItem(sortOrderItem);
        }
      }

      return null;
    }

    /// <summary>
    /// Move ObservableSortOrderItem.
    /// </summary>
    /// <param name="oldIndex">Move original Index.</param>
    /// <param name="newIndex">Moved after Index.</param>
    private void MoveSortOrderItem(int oldIndex, int newIndex)
    {
      // The flag is set before Move so the handler skips the resulting Move event. The backing
      // list is reordered first.
      _sortOrderAction = SortOrderAction.MoveItem;
      var tmpSortOrderItem = this[oldIndex].Data;
      _detectedFileSortOrderList.Remove(tmpSortOrderItem);
      _detectedFileSortOrderList.Insert(newIndex, tmpSortOrderItem);
      Move(oldIndex, newIndex);
      NotifyDetectedFileSortOrdersChanged();
    }

    /// <summary>
    /// Delete indicated ObservableSortOrderItem.
    /// </summary>
    /// <param name="item">Indicated ObservableSortOrderItem.</param>
    private void DeleteSortOrderItem(ObservableSortOrderItem item)
    {
      // Removing an item that is not present does nothing, so a stale undo or redo is harmless.
      int deletedIndex = IndexOf(item);
      if (-1 == deletedIndex)
      {
        return;
      }

      _sortOrderAction = SortOrderAction.DeleteItem;
      _detectedFileSortOrderList.Remove(item.Data);
      Remove(item);
      // Selection goes to the item that now sits at the deleted index, or to the last item if the
      // tail was deleted. For example, deleting index 2 of 3 selects index 1.
      if (0 < Count)
      {
        if (deletedIndex < Count)
        {
          _selectedObservableSortOrderItem = this[deletedIndex];
        }
        else
        {
          _selectedObservableSortOrderItem = this[Count - 1];
        }
      }
      NotifyDetectedFileSortOrdersChanged();
    }

    /// <summary>
    /// Insert ObservableSortOrderItem to indicated index.
    /// </summary>
    /// <param name="index">Indicated index.</param>
    /// <param name="item">Inserted ObservableSortOrderItem.</param>
    private void InsertSortOrderItem(int index, ObservableSortOrderItem item)
    {
      if (null == item)
      {
        return;
      }

      // The backing list is inserted into first. If the index is out of range, it throws there
      // before the collection changes.
      _sortOrderAction = SortOrderAction.InsertItem;
      _detectedFileSortOrderList.Insert(index, item.Data);
      Insert(index, item);
      _selectedObservableSortOrderItem = this[index];
      NotifyDetectedFileSortOrdersChanged();
    }

    #region IntegrationItemSortOrders.SortOrderItemDelete

    /// <summary>
    /// Delete sort order to collection.
    /// </summary>
    public void ExecuteDeleteSortOrder()
    {
      var selectedItem = SelectedObservableSortOrderItem;
      if (null == selectedItem)
      {
        return;
      }

      // The index is captured before deleting so undo can put the item back in place. If the list
      // has since shrunk below that index, the item goes to the top instead.
      var selectedIndex = SelectedObservableSortOrderIndex;
      UndoRedoOperation.SubmitAndExecute(
        new UndoableCommand<ObservableSortOrderItem>(
          null,
          null,
          _ => DeleteSortOrderItem(selectedItem),
          _ =>
          {
            try
            {
              InsertSortOrderItem(selectedIndex, selectedItem);
            }
            catch (ArgumentOutOfRangeException)
            {
              InsertSortOrderItem(0, selectedItem);
            }
          },
          false
      ));
    }

    #endregion

    #region IntegrationItemSortOrders.SortOrderItemAddInTail

    /// <summary>
    /// Add new sort order to the tail in the collection.
    /// </summary>
    public void ExecuteAddNewSortOrderInTail()
    {
      var newItem = GetNextNewSortOrderItem();
      if (null == newItem)
      {
        return;
      }

      UndoRedoOperation.SubmitAndExecute(
        new UndoableCommand<ObservableSortOrderItem>(
          null,
          null,
          _ => InsertSortOrderItem(Count, newItem),
          _ => DeleteSortOrderItem(newItem),
          false
      ));
    }

    /// <summary>
    /// Gets value indicating whether the ExecuteAddNewSortOrderInTail can currently be executed.
    /// </summary>
    public bool CanExecuteAddNewSortOrderInTail
    {
      get
      {
        // Once the count reaches the number of SortOrderField values, no unused field remains.
        return Count < Enum.GetValues(typeof(SortOrderField)).Length;
      }
    }

    #endregion

    #region IntegrationItemSortOrders.SortOrderItemMoveUp

    /// <summary>
    /// Move sort order on collection by 1 upper order.
    /// </summary>
    public void ExecuteMoveUpSortOrder()
    {
      var selectedIndex = SelectedObservableSortOrderIndex;
      var upperIndex = selectedIndex - 1;

      // This also covers no selection: -1 gives -2, and nothing happens.
      if (0 > upperIndex)
        return;

      UndoRedoOperation.SubmitAndExecute(
        new UndoableCommand<ObservableSortOrderItem>(
          null,
          null,
          _ => MoveSortOrderItem(selectedIndex, upperIndex),
          _ => MoveSortOrderItem(upperIndex, selectedIndex),
          false
      ));
    }

    /// <summary>
    /// Gets value indicating whether the ExecuteMoveUpSortOrder can currently be executed.
    /// </summary>
    public bool CanExecuteMoveUpSortOrder
    {
      get
      {
        // For example, selected index 0 gives -1, so the first item cannot move up.
        return 0 <= SelectedObservableSortOrderIndex - 1;
      }
    }

    #endregion

    #region IntegrationItemSortOrders.SortOrderItemMoveDown

    /// <summary>
    /// Move sort order on collection by 1 lower order.
    /// </summary>
    public void ExecuteMoveDownSortOrder()
    {
      var selectedIndex = SelectedObservableSortOrderIndex;
      var downIndex = selectedIndex + 1;

      // An empty list gives index -1 and 0 > -1, so nothing happens. The last item cannot move
      // down.
      if (downIndex > Count - 1)
        return;

      UndoRedoOperation.SubmitAndExecute(
        new UndoableCommand<ObservableSortOrderItem>(
          null,
          null,
          _ => MoveSortOrderItem(selectedIndex, downIndex),
          _ => MoveSortOrderItem(downIndex, selectedIndex),
          false
      ));
    }

    /// <summary>
    /// Gets value indicating whether the ExecuteMoveDownSortOrder can currently be executed.
    /// </summary>
    public bool CanExecuteMoveDownSortOrder
    {
      get
      {
        return SelectedObservableSortOrderIndex + 1 <= Count - 1;
      }
    }

    #endregion

    #region IntegrationItemSortOrders.SortOrderItemAdd

    /// <summary>
    /// Add new sort order to the back the selected.
    /// </summary>
    public void ExecuteAddNewSortOrder()
    {
      var newItem = GetNextNewSortOrderItem();
      if (null == newItem)
      {
        return;
      }

      UndoRedoOperation.SubmitAndExecute(
        new UndoableCommand<ObservableSortOrderItem>(
          null,
          null,
          _ => InsertSortOrderItem(SelectedObservableSortOrderIndex + 1, newItem),
          _ => DeleteSortOrderItem(newItem),
          false
      ));
    }

    /// <summary>
    /// Gets value indicating whether the ExecuteAddNewSortOrder can currently be executed.
    /// </summary>
    public bool CanExecuteAddNewSortOrder
    {
      get
      {
        return Count < Enum.GetValues(typeof(SortOrderField)).Length;
      }
    }

    #endregion

    #region INotifyPropertyChanged 実装
    /// <summary> プロパティ変更通知。 </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary> プロパティの変更を通知します。 </summary>
    /// <typeparam name="T"> プロパティの型。 </typeparam>
    /// <param name="propertyLambda"> プロパティのラムダ式。 => Name </param>
    public void NotifyOfPropertyChange<T>(System.Linq.Expressions.Expression<Func<T>> propertyLambda)
    {
      // A local copy is taken so that a handler removed between the check and the call cannot
      // cause a null call.
      var notify = PropertyChanged;
      if (notify != null)
        notify(this, new PropertyChangedEventArgs(Utility.GetPropertyName(propertyLambda)));
    }

    #endregion INotifyPropertyChanged 実装
  }
}
