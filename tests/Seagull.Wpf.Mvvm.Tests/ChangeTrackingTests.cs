/*
 * Exercises the change-tracking base types: a single object, a collection and a dictionary that
 * follow their items, and a tracked property value. Each test changes state, checks IsChanged and
 * the raised notifications, then calls AcceptChanges and checks that the flags clear again.
 * TrackedItem is the shared subject. Its Name setter reports through the base, and Suspended
 * exposes the base's suspension flag so the tests can switch tracking off.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Seagull.Wpf.Mvvm;
using Xunit;

namespace Seagull.Wpf.Mvvm.Tests
{
    /// <summary>
    /// An item as the security pages hold them: any property change marks it changed.
    /// </summary>
    public class TrackedItem : PropertyChangedBaseWithChangeTracking
    {
        private string _name;

        public string Name
        {
            get { return _name; }
            // Name notifies on every set, whether or not the value differs; whether that marks the
            // item changed is left to the base.
            set { _name = value; NotifyOfPropertyChange(() => Name); }
        }

        /// <summary>
        /// Passes straight through to ChangeTrackingSuspended so the test can turn tracking off
        /// from outside the class.
        /// </summary>
        public bool Suspended
        {
            get { return ChangeTrackingSuspended; }
            set { ChangeTrackingSuspended = value; }
        }
    }

    public class ChangeTrackingTests
    {
        [Fact]
        public void APropertyChangeMarksTheObjectUntilAccepted_NotWhileSuspended()
        {
            var item = new TrackedItem();
            var raised = new List<string>();
            item.PropertyChanged += (s, e) => raised.Add(e.PropertyName);

            item.Name = "a";
            Assert.True(item.IsChanged);
            // The order is checked: IsChanged is expected to be announced before Name itself.
            Assert.Equal(new[] { "IsChanged", "Name" }, raised);

            item.AcceptChanges();
            Assert.False(item.IsChanged);

            // While suspended, a set still raises Name but must not set the changed mark.
            item.Suspended = true;
            item.Name = "b";
            Assert.False(item.IsChanged);
            Assert.Contains("Name", raised);
        }

        [Fact]
        public void CollectionTracksItsOwnChangesAndThoseOfItsItems()
        {
            var collection = new ObservableCollectionWithItemAndChangeTracking<TrackedItem>();
            var first = new TrackedItem();

            // SafeAdd returns true for a new instance and false for one already held, so the
            // collection keeps a single copy.
            Assert.True(collection.SafeAdd(first));
            Assert.False(collection.SafeAdd(first));
            Assert.Single(collection);
            Assert.True(collection.IsChanged);

            // Accepting clears the collection's own flag; the second accept below shows it also
            // clears the flags of its items.
            collection.AcceptChanges();
            Assert.False(collection.IsChanged);

            PropertyChangedExEventArgs itemChange = null;
            // ItemChanged forwards an item's property change, carrying both the item instance and
            // the property name.
            collection.ItemChanged += (s, e) => itemChange = e;
            first.Name = "x";
            Assert.Same(first, itemChange.ChangedInstance);
            Assert.Equal("Name", itemChange.PropertyName);
            Assert.True(collection.IsChanged);

            collection.AcceptChanges();
            Assert.False(first.IsChanged);
            Assert.False(collection.IsChanged);

            // Removing an item is itself a change. After accepting it, the removed item's later
            // changes must no longer reach the collection.
            collection.Remove(first);
            Assert.True(collection.IsChanged);
            collection.AcceptChanges();
            first.Name = "removed items are no longer followed";
            Assert.False(collection.IsChanged);
        }

        [Fact]
        public void DictionaryMirrorsItsValuesAndTracksChanges()
        {
            var dictionary = new ObservableDictionaryWithItemAndChangeTracking<int, TrackedItem>();
            var one = new TrackedItem();
            var other = new TrackedItem();
            var raised = new List<string>();
            ((INotifyPropertyChanged)dictionary).PropertyChanged += (s, e) => raised.Add(e.PropertyName);

            dictionary.Add(1, one);
            Assert.True(dictionary.IsChanged);
            Assert.Contains("Count", raised);

            dictionary.AcceptChanges();
            Assert.False(dictionary.IsChanged);

            // Adding a pair under a key that exists replaces its value.
            ICollection<KeyValuePair<int, TrackedItem>> pairs = dictionary;
            pairs.Add(new KeyValuePair<int, TrackedItem>(1, other));
            Assert.Same(other, dictionary[1]);
            Assert.Single(dictionary);

            // A pair is removed only while its key still holds that value.
            Assert.False(pairs.Remove(new KeyValuePair<int, TrackedItem>(1, one)));
            Assert.True(pairs.Remove(new KeyValuePair<int, TrackedItem>(1, other)));
            Assert.Empty(dictionary);

            // Setting the indexer adds key 2. Accepting before subscribing means only the item's
            // own change is seen below.
            dictionary[2] = one;
            dictionary.AcceptChanges();
            PropertyChangedExEventArgs itemChange = null;
            dictionary.ItemChanged += (s, e) => itemChange = e;
            one.Name = "changed";
            Assert.Same(one, itemChange.ChangedInstance);
            Assert.True(dictionary.IsChanged);

            // As with the collection, accepting the dictionary also clears the flag on the value
            // that changed.
            dictionary.AcceptChanges();
            Assert.False(one.IsChanged);
            Assert.False(dictionary.IsChanged);
        }

        [Fact]
        public void TrackedPropertyIsChangedOnlyWhileItDiffersFromTheAcceptedValue()
        {
            var notified = new List<string>();
            // The expression names the property, so notifications carry "CacheSize". notified.Add
            // receives each name.
            var property = new AutoNotifyPropertyWithChangeTracking<int>(() => CacheSize, notified.Add, false);

            property.Value = 5;
            Assert.True(property.IsChanged);
            Assert.Equal(new[] { "CacheSize" }, notified);

            // Setting an equal value raises nothing, so the list still holds one name.
            property.Value = 5;
            Assert.Single(notified);

            property.AcceptChanges();
            // After 5 is accepted, moving to 7 and back to 5 leaves it unchanged: IsChanged
            // compares against the accepted value, not against whether a set happened.
            property.Value = 7;
            property.Value = 5;
            Assert.False(property.IsChanged);

            property.Value = 9;
            // RejectChanges restores the last accepted value, 5, and clears the flag.
            property.RejectChanges();
            Assert.Equal(5, property.Value);
            Assert.False(property.IsChanged);
        }

        /// <summary>
        /// CacheSize exists only so the expression above has a member to name.
        /// </summary>
        private int CacheSize { get; set; }
    }
}
