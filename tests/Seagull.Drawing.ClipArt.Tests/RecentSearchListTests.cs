/*
 * Checks the recent-search list and how it is saved under the current user's registry. The
 * constructor copies the values under the list's key and deletes the key, so each test starts
 * empty. Dispose deletes what the test wrote and writes the copies back. Tests check order,
 * duplicates, the size limit and a save-and-load round trip.
 */
using System;
using System.Linq;
using Microsoft.Win32;
using Xunit;

namespace Seagull.Drawing.ClipArt.Tests
{
    /// <summary>
    /// The dialog's recent searches and their place in the user's registry (put aside for the
    /// test and put back afterwards).
    /// </summary>
    public class RecentSearchListTests : IDisposable
    {
        private const string Key = @"Software\Seagull Scientific\BarTender\Dialog Positions\ClipArtBrowser\RecentSearches";
        /// <summary>
        /// Null when the key did not exist, so Dispose leaves the key absent.
        /// </summary>
        private readonly Tuple<string, object>[] _stored;

        public RecentSearchListTests()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Key))
                _stored = key == null ? null : key.GetValueNames().Select(n => Tuple.Create(n, key.GetValue(n))).ToArray();
            Registry.CurrentUser.DeleteSubKeyTree(Key, false);
        }

        public void Dispose()
        {
            Registry.CurrentUser.DeleteSubKeyTree(Key, false);
            if (_stored != null)
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Key))
                    foreach (Tuple<string, object> value in _stored)
                        key.SetValue(value.Item1, value.Item2);
        }

        private static string[] Terms(RecentSearchList list)
        {
            return list.Select(i => i.SearchTerm).ToArray();
        }

        [Fact]
        public void LatestSearchComesFirst_OnceEach_AndTheOldestDropOut()
        {
            RecentSearchList list = new RecentSearchList();
            list.AddSearchItem("Cat");
            list.AddSearchItem("dog");
            list.AddSearchItem("cat");
            // After Cat and dog the list is dog, Cat. Adding cat moves the existing entry to the
            // front and keeps its first spelling.
            Assert.Equal(new[] { "Cat", "dog" }, Terms(list));

            for (int i = 0; i < 20; i++)
                list.AddSearchItem("term" + i);
            // Twenty new terms push out all the earlier ones; only 15 are kept, term19 down to
            // term5.
            Assert.Equal(15, list.Count);
            Assert.Equal("term19", list[0].SearchTerm);
            Assert.Equal("term5", list[14].SearchTerm);

            // Shrinking ListSize drops entries from the end and keeps the newest.
            list.ListSize = 3;
            Assert.Equal(new[] { "term19", "term18", "term17" }, Terms(list));
        }

        [Fact]
        public void SavedList_IsLoadedAgain()
        {
            RecentSearchList loaded = new RecentSearchList();
            loaded.LoadList();
            // Nothing has been saved yet, so loading gives an empty list.
            Assert.Empty(loaded);

            RecentSearchList list = new RecentSearchList();
            list.AddSearchItem("tree");
            list.AddSearchItem("house");
            list.AddSearchItem("car");
            list.SaveList();

            // In the order the registry gives the values (Windows: as written; Mono: its own).
            loaded.LoadList();
            Assert.Equal(new[] { "car", "house", "tree" }, Terms(loaded).OrderBy(t => t));
        }
    }
}
