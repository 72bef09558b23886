using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using Caliburn.Micro;
using DevExpress.Xpf.Grid;
using Seagull.Framework.Undo;
using Seagull.IntegrationUI.Builder.Main.Utilities;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    /// <summary>
    /// Use <paramref name="T"/> to customize the Seagull.IntegrationUI.Builder.Main.ViewModels.Controls.ObservableStringPairCollection[T]
    /// IMPORTANT: Make sure you create constructor for the user defined T type
    /// </summary>
    public class ObservableStringPairCollection<T> : ObservableCollection<T>, System.ComponentModel.INotifyPropertyChanged, INotifyCollectionChangedEx
        where T : ObservableStringPair
    {
        #region Private fields

        /// <summary>
        /// The backing dictionary; inserts and deletes update it together with the collection.
        /// </summary>
        private Dictionary<string, string> _stringPairSource;

        /// <summary>
        /// Null until first read; the getter then falls back to the first item.
        /// </summary>
        private T _selectedStringPair = default(T);

        /// <summary>
        /// When set, ExecuteValidateRow deletes the row it has just committed, and that delete can
        /// be undone.
        /// </summary>
        private bool _deleteNewCommittedItem = false;

        #endregion

        #region Public properties

        public bool CommittingNewItem { get; set; }

        public T SelectedStringPair
        {
            get
            {
                // An empty collection always reports no selection, whatever was selected before.
                if (this.Count <= 0)
                    return default(T);

                // The first item is chosen lazily, without raising a change notification.
                if (_selectedStringPair == null && this.Count > 0)
                    _selectedStringPair = this[0];

                return _selectedStringPair;
            }
            set
            {
                // Values not in the collection, including null, are ignored.
                if (this.IndexOf(value) == -1)
                    return;

                _selectedStringPair = value;
                NotifyOfPropertyChange(() => SelectedStringPair);
            }
        }

        public bool DeleteNewCommittedItem
        {
            get { return _deleteNewCommittedItem; }
            set { _deleteNewCommittedItem = value; }
        }

        private UndoRedoOperation UndoRedoOperation
        {
            // Looked up from the IoC container on every access, not cached.
            get { return IoC.Get<UndoRedoOperation>(); }
        }
        #endregion

        #region CTOR

        public ObservableStringPairCollection(Dictionary<string, string> stringPairSource)
        {
            _stringPairSource = stringPairSource;

            // T must have a public constructor taking (Dictionary<string, string>, string),
            // because GetObject passes exactly those arguments.
            foreach (var keyValuePair in stringPairSource)
            {
                var item = GetObject(stringPairSource, keyValuePair.Key);
                Add(item);
                item.StringPairChanged += ObservableStringPairChanged;
            }

            CommittingNewItem = false;
            // The handler is attached only after the loop, so the initial Adds do not subscribe
            // each item a second time.
            CollectionChanged += StringPairCollectionChanged;
        }

        #endregion

        #region Public Methods
        public void ExecuteDeleteStringPair()
        {
            var selectedItem = SelectedStringPair;

            if (selectedItem == null)
                return;

            // The index is captured before the delete, so undo tries to restore the row to its old
            // place.
            var selectedIndex = IndexOf(selectedItem);

            UndoableCommand<ObservableStringPair> deleteStringPairUndoable = new UndoableCommand<ObservableStringPair>(null, null, _ => this.DeleteStringPair(selectedItem), _ =>
            {
                try
                {
                    this.InsertStringPair(selectedIndex, selectedItem);
                }
                catch (ArgumentOutOfRangeException)
                {
                    // The failed Insert has already written the key into the dictionary. It is
                    // removed so the retry at index 0 passes the duplicate check. Example: delete
                    // row 3 of 4, then delete rows until one is left; undo inserting at 3 throws
                    // and the row comes back at 0.
                    _stringPairSource.Remove(selectedItem.DictionaryKey);
                    this.InsertStringPair(0, selectedItem);
                }
            }, false);
            UndoRedoOperation.SubmitAndExecute(deleteStringPairUndoable);
        }

        public void ObservableStringPairChanged(object sender, StringPairChangedEventArgs e)
        {
            // While a new row is being committed, individual field edits are not recorded; the
            // commit command covers the row.
            if (!CommittingNewItem)
            {
                var osp = sender as ObservableStringPair;
                UndoableCommand<string> undoableStringPairChanged = new UndoableCommand<string>(e.OldString, e.NewString,
                    (settingValue) =>
                    {
                        if (e.IsKey)
                            osp.DictionaryKey = settingValue;
                        else
                            osp.DictionaryValue = settingValue;
                    }, null, false);
                // Submit is used instead of SubmitAndExecute because the edit has already been
                // applied. CommandExecuted is then raised by hand.
                UndoRedoOperation.Submit(undoableStringPairChanged);
                if (UndoRedoOperation.CommandExecuted != null)
                    UndoRedoOperation.CommandExecuted(undoableStringPairChanged);
            }
            // Raised whether or not the edit was recorded.
            OnCollectionChangedEx();
        }

        private void StringPairCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                // Only the first changed item is handled, so this expects one item per Add or
                // Remove.
                var obj = e.NewItems[0] as ObservableStringPair;
                obj.StringPairChanged += ObservableStringPairChanged;
                // A row created by the grid is tied to the backing dictionary, and commit mode
                // starts.
                if (obj != null && obj.IsAutoGenerated)
                {
                    obj.RetrieveDictionarySourceIfAutoGenerate(this._stringPairSource);
                    CommittingNewItem = true;
                }
            }
            else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
            {
                // Unsubscribes from removed items so that later edits to them are no longer
                // recorded.
                var obj = e.OldItems[0] as ObservableStringPair;
                obj.StringPairChanged -= ObservableStringPairChanged;
            }
            OnCollectionChangedEx();
        }

        public void ExecuteValidateRow(GridRowValidationEventArgs e)
        {
            // Only rows added while in commit mode are recorded here; edits to existing rows have
            // already been recorded.
            if (!CommittingNewItem)
                return;

            CommittingNewItem = false;
            var newItem = e.Row as T;
            var justAddedInd = IndexOf(newItem);
            // Submitted without executing, since the row is already present. Redo reinserts the
            // row at its captured index, and undo deletes it.
            var undoableCommitItem = new UndoableCommand<T>(null, null, _ => this.InsertStringPair(justAddedInd, newItem), _ => this.DeleteStringPair(newItem), false);
            UndoRedoOperation.Submit(undoableCommitItem);
            if (UndoRedoOperation.CommandExecuted != null)
                UndoRedoOperation.CommandExecuted(undoableCommitItem);

            // Deletes the new row through the undoable path, which adds a second undo entry after
            // the commit.
            if (DeleteNewCommittedItem)
            {
                DeleteNewCommittedItem = false;
                SelectedStringPair = newItem;
                ExecuteDeleteStringPair();
            }
        }
        #endregion

        #region Private Methods
        private void DeleteStringPair(T item)
        {
            string temp;
            // Does nothing unless the key is in the dictionary and the item is in the collection.
            if (_stringPairSource.TryGetValue(item.DictionaryKey, out temp))
            {
                var oldIndex = IndexOf(item);
                if (oldIndex == -1)
                    return;

                _stringPairSource.Remove(item.DictionaryKey);
                Remove(item);

                // Selection moves to the row that now holds the old index, or to the last row.
                // Example: removing index 2 of 3 selects index 1.
                if (this.Count > 0)
                {
                    if (oldIndex < this.Count)
                        SelectedStringPair = this[oldIndex];
                    else
                        SelectedStringPair = this[this.Count - 1];
                }
            }
        }

        private void InsertStringPair(int index, T item)
        {
            // Blank keys are never stored.
            if (string.IsNullOrWhiteSpace(item.DictionaryKey))
                return;
            string temp;
            // A key already in the dictionary blocks the insert, so duplicates are silently
            // skipped.
            if (!_stringPairSource.TryGetValue(item.DictionaryKey, out temp))
            {
                _stringPairSource[item.DictionaryKey] = item.DictionaryValue;
                Insert(index, item);
                SelectedStringPair = this[index];
            }
        }

        private T GetObject(params object[] args)
        {
            // The `as` cast gives null if the created object is not a T.
            return Activator.CreateInstance(typeof(T), args) as T;
        }
        #endregion

        #region INotifyCollectionChangedEx Members

        public event NotifyCollectionChangedExEventHandler CollectionChangedEx;
        protected void OnCollectionChangedEx()
        {
            // Lets listeners react to both item edits and collection changes through one event.
            if (CollectionChangedEx != null)
                CollectionChangedEx(this);
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void NotifyOfPropertyChange<TProperty>(Expression<Func<TProperty>> propertyLambda)
        {
            // The property name is taken from the lambda, so callers pass () => Property instead
            // of a string.
            if (this.PropertyChanged != null)
                this.PropertyChanged(this,
                    new System.ComponentModel.PropertyChangedEventArgs(Utility.GetPropertyName<TProperty>(propertyLambda)));
        }
        #endregion
    }
}
