using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

using Microsoft.Win32;

namespace Seagull.Drawing.ClipArt
{
    [EditorBrowsable(EditorBrowsableState.Never)]
	/// <summary>
	/// This class represents one item in a history list, 
	/// containing the search term used to perform the search.
	/// </summary>
    public class SearchHistoryItem
    {
        public SearchHistoryItem(string searchTerm)
        {
            SearchTerm = searchTerm;
        }
        public String SearchTerm { get; set; }

    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    /// <summary>
    /// This class represents the persisted history list of search terms used to look up ClipArt.
    /// </summary>
    public class RecentSearchList : ObservableCollection<SearchHistoryItem>
    {
        /// <summary>
        /// The list is stored under HKEY_CURRENT_USER, so each Windows user keeps a separate
        /// history.
        /// </summary>
        private const String _regLocation = @"Software\Seagull Scientific\BarTender\Dialog Positions\ClipArtBrowser\RecentSearches";
        private int _listSize = 15;
        /// <summary>
        /// Shrinking the list trims from the end, which drops the oldest terms first.
        /// </summary>
        public int ListSize
        {
            get { return _listSize; }
            set
            {
                _listSize = value;
                // remove extra items
                while (Items.Count > _listSize)
                {
                    RemoveAt(Items.Count - 1);
                }
            }
        }

        /// <summary>
        /// Appends values in the order the registry returns their names and skips empty ones. It
        /// neither clears existing items nor applies ListSize. A missing key or any read error is
        /// swallowed and leaves the list as it was.
        /// </summary>
        public void LoadList()
        {
            try
            {
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(_regLocation);
                String[] entries = rk.GetValueNames();
                foreach (String entry in entries)
                {
                    String searchValue = rk.GetValue(entry) as String;
                    if (!String.IsNullOrEmpty(searchValue))
                    {
                        Add(new SearchHistoryItem(searchValue));
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes the items as SearchTerm0, SearchTerm1, and so on, in list order. Write errors are
        /// ignored.
        /// </summary>
        public void SaveList()
        {
            try
            {
                RegistryKey rk = Registry.CurrentUser.CreateSubKey(_regLocation);
                for (int i = 0; i < Items.Count; i++)
                {
                    SearchHistoryItem item = Items[i];
                    String name = String.Format("SearchTerm{0}", i);
                    rk.SetValue(name, item.SearchTerm);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Add an instance of the search term to our history list.
        /// </summary>
        /// <param name="term">the search term</param>
        public void AddSearchItem(String term)
        {
            // see if the term is already in the collection
            SearchHistoryItem foundItem = null;
            foreach (SearchHistoryItem item in Items)
            {
                // The comparison ignores case, so "Cat" matches "cat" and the spelling already
                // stored is kept.
                if (String.Compare(item.SearchTerm, term, true) == 0)
                {
                    foundItem = item;
                    break;
                }
            }
            // if the term is already in the collection but it's not at the top, 
            // move it to the top
            if (foundItem != null)
            {
                if (Items.IndexOf(foundItem) != 0)
                {
                    Remove(foundItem);
                    Insert(0, foundItem);
                }
            }
            // if the term was not already in the collection, add it at the top
            else
            {
                Insert(0, new SearchHistoryItem(term));
                // Only a new term can grow the list, so removing one item from the end keeps Count
                // within ListSize.
                if (Items.Count > _listSize)
                {
                    RemoveAt(Items.Count - 1);
                }
            }
        }
    }

}
