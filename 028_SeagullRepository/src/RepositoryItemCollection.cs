/*
 * Observable collections of repository items with lookup and removal by name;
 * RepositoryFileCollection fixes the item type to RepositoryFile.
 */
using System;
using System.Collections.ObjectModel;

namespace Seagull.Repository
{
    public class RepositoryItemCollection<T> : ObservableCollection<T> where T:RepositoryItem
    {
        public RepositoryItemCollection()
        {
        }

        /// <summary>
        /// Matches on FullName, ignoring case under the current culture, so items that differ only
        /// in letter case count as present.
        /// </summary>
        public bool ContainsItem(T searchItem)
        {
            foreach (T templateItem in this.Items)
            {
                if (templateItem.FullName.Equals(searchItem.FullName, StringComparison.CurrentCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Matches on Name with a case-sensitive ordinal compare, unlike ContainsItem, and removes
        /// only the first match. Removing through the base method raises the collection's change
        /// notifications.
        /// </summary>
        public bool RemoveItem(T removeItem)
        {
            bool ret = false;
            int index = -1;
            for (int i = 0; i < this.Items.Count; i++)
            {
                T item = this.Items[i];
                if (item.Name.Equals(removeItem.Name))
                {
                    index = i;
                    break;
                }
            }
            if (index != -1)
            {
                base.RemoveItem(index);
                ret = true;
            }
            return ret;
        }

        public bool RemoveItemByName(string name)
        {
            // A null or empty name returns false without searching.
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }
            bool ret = false;
            int index = -1;
            for (int i = 0; i < this.Items.Count; i++)
            {
                T item = this.Items[i];
                if (item.Name.Equals(name))
                {
                    index = i;
                    break;
                }
            }
            if (index != -1)
            {
                base.RemoveItem(index);
                ret = true;
            }
            return ret;
        }
    }

    public class RepositoryFileCollection : RepositoryItemCollection<RepositoryFile>
    {
        public RepositoryFileCollection()
        {
        }
    }
}
