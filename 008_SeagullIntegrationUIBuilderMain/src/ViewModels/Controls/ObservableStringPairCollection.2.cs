/*
 * Keeps an observable list of string-pair items in step with a key/value Dictionary that is shared
 * by reference with the caller, so list edits change the caller's dictionary. Key and value edits,
 * deletions and rows committed from a DevExpress grid are all recorded in an UndoRedoOperation,
 * which is looked up from IoC on every use. When a new grid row is added,
 * StringPairCollectionChanged pulls its source from the dictionary and sets CommittingNewItem.
 * That flag keeps the row's edits out of the undo history until ExecuteValidateRow records the
 * whole row as one insert/delete command. Each change also raises CollectionChangedEx.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Seagull.Framework.Undo;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using Caliburn.Micro;
using DevExpress.Xpf.Grid;


namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
    /// <summary>
    /// T is string pair scheme as ObservableStringPair 
    /// </summary>
    public class ObservableStringPairCollection<T> : ObservableCollection<T>, INotifyPropertyChanged, INotifyCollectionChangedEx where T : ObservableStringPair
    {
        #region private members

        /// <summary>
        /// The caller's dictionary instance, not a copy; every insert and delete below writes to it
        /// directly.
        /// </summary>
        private Dictionary<string, string> _stringPairSource;
        /// <summary>
        /// May be null; the getter then falls back to the first item.
        /// </summary>
        private T _selectedStringPair = default(T);
        private bool _deleteNewCommittedItem;

        #endregion


        #region constructor

        public ObservableStringPairCollection(Dictionary<string, string> stringPairSource)
        {
            _stringPairSource = stringPairSource;
            foreach (var kvp in stringPairSource)
            {
                // GetObject passes (dictionary, key) to T's constructor, so T needs a public
                // constructor with those parameter types or Activator throws.
                var obj = GetObject(stringPairSource, kvp.Key);
                // The CollectionChanged handler is attached only after this loop, so these initial
                // adds skip StringPairCollectionChanged. Their StringPairChanged event is
                // therefore hooked by hand on the next line.
                base.Add(obj);
                obj.StringPairChanged += new StringPairChangedHandler(ObservableStringPairChanged);
            }
            CommittingNewItem = false;
            this.CollectionChanged += new NotifyCollectionChangedEventHandler(StringPairCollectionChanged);
        }

        #endregion


        #region public properties

        /// <summary>
        /// whether current new item row is being committing
        /// </summary>
        public bool CommittingNewItem { get; set; }

        /// <summary>
        /// currently selected item
        /// </summary>
        public T SelectedStringPair
        {
            get
            {
                // Returns default when the list is empty; otherwise a missing selection is
                // replaced by the first item and kept.
                if (Count <= 0)
                    return default(T);

                // must have one that was just selected
                if (_selectedStringPair == null && Count > 0)
                {
                    _selectedStringPair = this[0];
                }

                return _selectedStringPair;
            }

            set
            {
                // A value that is not in the list, including null, is ignored without
                // notification.
                if (IndexOf(value) == -1)
                    return;

                _selectedStringPair = value;
                NotifyOfPropertyChange(() => SelectedStringPair);
            }
        }

        /// <summary>
        /// new added item validation is not immediate, so we need permenant delete new added item after validation
        /// </summary>
        public bool DeleteNewCommittedItem
        {
            get { return _deleteNewCommittedItem; }
            set { _deleteNewCommittedItem = value; }
        }

        #endregion


        #region private properties

        /// <summary>
        /// abstract undo-redo operation
        /// </summary>
        private UndoRedoOperation UndoRedoOperation
        {
            get { return IoC.Get<UndoRedoOperation>(null); }
        }

        #endregion


        #region public methods

        /// <summary>
        /// permenantly delete item
        /// </summary>
        public void ExecuteDeleteStringPair()
        {
            // Goes through the getter, so with no explicit selection the first item is deleted.
            var selectedStringPair = SelectedStringPair;
            if (selectedStringPair == null)
                return;

            // Captured before deletion so that undo can restore the item at its old position.
            var selectedIndex = IndexOf(selectedStringPair);
            UndoRedoOperation.SubmitAndExecute(new UndoableCommand<ObservableStringPair>(null, null
                , _ => { DeleteStringPair(selectedStringPair); }
                , _ => {
                    try {
                        // If the key is absent, InsertStringPair writes the dictionary entry
                        // before Insert can throw. This happens when the list has since shrunk
                        // below the saved index, for example index 4 with only 2 items left. The
                        // catch then removes that entry so the retry at index 0 can add it again.
                        InsertStringPair(selectedIndex, selectedStringPair);
                      }
                    catch (System.ArgumentOutOfRangeException)
                    {
                        _stringPairSource.Remove(selectedStringPair.DictionaryKey);
                        InsertStringPair(0, selectedStringPair);
                    }
                }
                , false));
        }


        /// <summary>
        /// When key and value changed, reset ObservableStringParirKeyDuplicated
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ObservableStringPairChanged(object sender, StringPairChangedEventArgs e)
        {
            // While a new grid row is being committed, its edits are not recorded, because the row
            // will be recorded as one insert at validation.
            if (!CommittingNewItem)
            {
                var observableStringPair = sender as ObservableStringPair;
                // Uses Submit rather than SubmitAndExecute because the item has already changed.
                // The lambda writes the key or the value depending on e.IsKey.
                UndoRedoOperation.Submit(e.OldString, e.NewString, (settingValue) =>
                {
                    if (e.IsKey)
                        observableStringPair.DictionaryKey = settingValue;
                    else
                        observableStringPair.DictionaryValue = settingValue;
                });
            }

            OnCollectionChangedEx();
        }

        #endregion


        #region private methods

        /// <summary>
        /// sync new added item with map dictionary
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StringPairCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // Add and Insert on ObservableCollection raise one item per event, so NewItems[0]
                // is the added item.
                var kvp = e.NewItems[0] as ObservableStringPair;
                kvp.StringPairChanged += new StringPairChangedHandler(ObservableStringPairChanged);

                if (kvp != null && kvp.IsAutoGenerated)
                {
                    kvp.RetrieveDictionarySourceIfAutoGenerate(_stringPairSource);
                    // must set this immediately, otherwise keys with empty string can be validated, which cause problems
                    CommittingNewItem = true;              
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                var kvp = e.OldItems[0] as ObservableStringPair;
                // Unhooked so a removed item no longer feeds edits into the undo history.
                kvp.StringPairChanged -= ObservableStringPairChanged;
            }

            OnCollectionChangedEx();
        }


        /// <summary>
        /// add undo-redo ability when really committed
        /// </summary>
        /// <param name="e"></param>
        public void ExecuteValidateRow(GridRowValidationEventArgs e)
        {
            if (!CommittingNewItem)
                return;

            CommittingNewItem = false;

            var newItem = e.Row as T;
            var justAddedInd = IndexOf(newItem);

            // Submitted without executing, since the row is already in the list. The first lambda
            // reinserts the row at its index, and the second deletes it.
            UndoRedoOperation.Submit(new UndoableCommand<T>(default(T), default(T),
                            _ => { InsertStringPair(justAddedInd, newItem); },
                            _ => { DeleteStringPair(newItem); }, false));

            if (DeleteNewCommittedItem)
            {
                DeleteNewCommittedItem = false;
                SelectedStringPair = newItem;
                // The deletion runs after the insert is recorded, through the undoable delete
                // path, so it becomes its own undo step.
                ExecuteDeleteStringPair();
            }
        }



        /// <summary>
        /// really delete an ObservableString
        /// </summary>
        /// <param name="item"></param>
        private void DeleteStringPair(T item)
        {
            string oldValue;
            // An item whose key is not in the dictionary is left in place untouched.
            if (_stringPairSource.TryGetValue(item.DictionaryKey, out oldValue))
            {
                var index = IndexOf(item);
                if (index == -1)
                    return;
                // The dictionary entry survives if another item shares the key. For example, with
                // two rows keyed "A", deleting one keeps "A" in the dictionary.
                if (!this.Any(p => !ReferenceEquals(p, item) && p.DictionaryKey == item.DictionaryKey))
                    _stringPairSource.Remove(item.DictionaryKey);
                Remove(item);
                // Selection moves to the item now at the same index, or to the last item. Deleting
                // index 2 of 3 leaves Count 2, so this[1] is selected.
                if (Count > 0)
                {
                    if (index < Count)
                        SelectedStringPair = this[index];
                    else
                        SelectedStringPair = this[Count - 1];
                }
            }
        }


        /// <summary>
        /// really insert into current collection
        /// </summary>
        /// <param name="item"></param>
        private void InsertStringPair(int index, T item)
        {
            // Blank keys are never inserted, and an existing key also blocks the insert, so one
            // call never overwrites a dictionary entry.
            if (string.IsNullOrWhiteSpace(item.DictionaryKey))
                return;

            string oldValue;
            if (!_stringPairSource.TryGetValue(item.DictionaryKey, out oldValue))
            {
                _stringPairSource[item.DictionaryKey] = item.DictionaryValue;
                Insert(index, item);
                SelectedStringPair = this[index];
            }
        }
 
        #endregion


        #region INotifyCollectionChangedEx

        /// <summary>
        /// Occurs when the collection changed
        /// </summary>
        public event NotifyCollectionChangedExEventHandler CollectionChangedEx;


        /// <summary>
        /// Raised property changed
        /// </summary>
        protected void OnCollectionChangedEx()
        {
            // Copied to a local so a handler removed between the check and the call cannot cause a
            // null invocation.
            NotifyCollectionChangedExEventHandler collectionEvent = CollectionChangedEx;
            if (collectionEvent != null)
                collectionEvent(this);
        }
        #endregion


        #region INotifyPropertyChanged

        /// <summary>
        /// Because the class lists INotifyPropertyChanged again, this public event is the one
        /// listeners reach through the interface, and it carries SelectedStringPair changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyOfPropertyChange<TProperty>(System.Linq.Expressions.Expression<Func<TProperty>> propertyLambda)
        {
            var handler = this.PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(Utility.GetPropertyName(propertyLambda)));
        }
        #endregion


        #region convenience get-set methods

        /// <summary>
        /// create new string pair model
        /// </summary>
        private T GetObject(params object[] args)
        {
            return (T)Activator.CreateInstance(typeof(T), args);
        }


        #endregion
    }
}
