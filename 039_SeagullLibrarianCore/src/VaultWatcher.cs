using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Seagull.Librarian.Core;
using Seagull.Librarian.Core.DataAccess;


namespace Seagull.Librarian.Core
{
   ///<summary>
   ///  Provides the ability to watch changes to a Librarian vault in real time
   ///</summary>
   /// @ingroup LibrarianSDK
   public class VaultWatcher: IDisposable
   {
      #region Fields

      /// <summary>
      /// These properties are fetched with the root folder and with every item passed to the
      /// events.
      /// </summary>
      internal static readonly VaultItem.Property[] CachedProperties = new VaultItem.Property[]
      {
         VaultItem.Property.Comment,
         VaultItem.Property.CreatedTime,
         VaultItem.Property.HeadRevision,
         VaultItem.Property.IsDeleted,
         VaultItem.Property.IsDirectory,
         VaultItem.Property.IsInDraft,
         VaultItem.Property.IsPublished,
         VaultItem.Property.ItemID,
         VaultItem.Property.Locked,
         VaultItem.Property.LockedByUser,
         VaultItem.Property.ModifiedTime,
         VaultItem.Property.Name,
         VaultItem.Property.Path,
         VaultItem.Property.Revision,
         VaultItem.Property.RevisionTransaction,
         VaultItem.Property.Size,
         VaultItem.Property.State,
         VaultItem.Property.Transaction,
         VaultItem.Property.TransactionPath,
         VaultItem.Property.TransactionID
      };
      #region Variables and Properties
      /// <summary>
      /// The folder that we will be watching
      /// </summary>
      private VaultItem m_rootFolder;
      /// <summary>
      /// ID of last transaction encountered
      /// </summary>
      private long? m_lastTransactionID = null;
      /// <summary>
      /// A connection to the BarTender database
      /// </summary>
      private DbConnection m_dbConnection;
      /// <summary>
      /// The thread that polls the vault for changes
      /// </summary>
      private System.Threading.Thread m_watchThread;
      /// <summary>
      /// Indictates if the watcher object is currently watching
      /// </summary>
      private bool m_isWatching;
      /// <summary>
      /// The Search Filter as given in wildcard format
      /// </summary>
      private string m_searchFilterWildcard;
      /// <summary>
      /// The Search Filter as given in regular expression format
      /// </summary>
      private string m_searchFilterRegex;
      /// <summary>
      /// A switch to identify whether the search filter has
      /// been specified by the user (true) or whether it is
      /// the default setting (false)
      /// </summary>
      private bool m_searchFilterSet;
      /// <summary>
      /// The Filter converted to a regular expression
      /// </summary>
      private Regex m_regex;
      /// <summary>
      /// The type of the search filter
      /// </summary>
      private SearchFilter m_searchFilterType;
      /// <summary>
      /// The minimum time elapsed between polling of vault for change notifications
      /// </summary>
      private TimeSpan m_pollInterval = new TimeSpan(0, 0, 0, 1);
      /// <summary>
      /// The filter to be applied when searching for changed files
      /// </summary>
      private string m_searchFilter = String.Empty;

      /// <summary>
      /// Raised when a file has been checked in to the Vault.
      /// </summary>
      /// <remarks>
      /// Unlike <see cref="VaultWatcher.FileAdded"/>, <see
      /// cref="VaultWatcher.CheckedIn"/> is raised when a new revision of an
      /// existing file is checked into the Vault. Also unlike <see
      /// cref="VaultWatcher.FileAdded"/>, the <see
      /// cref="VaultWatcherArgs.Comment"/> property of the event arguments
      /// indicates the check-in comment.
      /// </remarks>
      public event EventHandler<VaultWatcherArgs> CheckedIn;
      /// <summary>
      /// Raised when a file has been checked out of the Vault.
      /// </summary>
      /// <remarks>
      /// Unlike <see cref="VaultWatcher.FileAdded"/>, <see
      /// cref="VaultWatcher.CheckedOut"/> is raised when an existing file is
      /// checked out, un-deleted, or recovered from the recycle bin. Also
      /// unlike <see cref="VaultWatcher.FileAdded"/>, the <see
      /// cref="VaultWatcherArgs.Comment"/> property of the event arguments
      /// indicates the check-out comment.
      /// </remarks>
      public event EventHandler<VaultWatcherArgs> CheckedOut;
      /// <summary>
      /// Raised when a checked-out file has been reverted.
      /// </summary>
      /// <remarks>
      /// Unlike <see cref="VaultWatcher.FileDeleted"/>, <see
      /// cref="VaultWatcher.CheckoutUndone"/> is raised when a check-out of an
      /// existing file is undone. Also unlike <see
      /// cref="VaultWatcher.FileDeleted"/>, the <see
      /// cref="VaultWatcherArgs.Comment"/> property of the event arguments
      /// indicates the revert comment.
      /// </remarks>
      public event EventHandler<VaultWatcherArgs> CheckoutUndone;
      /// <summary>
      /// Raised when a comment has been added to an item in the Vault.
      /// </summary>
      public event EventHandler<VaultWatcherArgs> CommentAdded;
      /// <summary>
      /// Raised when a file has been added to the Vault.
      /// </summary>
      /// <remarks>
      /// A closer look at the transaction log shows that a file that is
      /// physically deleted from the recycle bin creates New and Delete
      /// transactions. Therefore, a physical delete will trigger both
      /// FileAdded and FileDeleted events.
      /// </remarks>
      public event EventHandler<VaultWatcherArgs> FileAdded;
      /// <summary>
      /// Raised when a file has been deleted from the Vault.
      /// </summary>
      public event EventHandler<VaultWatcherArgs> FileDeleted;
      /// <summary>
      /// Raised when a file in the Vault has been renamed.
      /// </summary>
      public event EventHandler<VaultWatcherRenameArgs> FileRenamed;
      /// <summary>
      /// Raised when a file has been recovered from the Vault's Recycle Bin.
      /// </summary>
      public event EventHandler<VaultWatcherArgs> FileUndeleted;
      /// <summary>
      /// Raised when a folder has been added to the Vault.
      /// </summary>
      /// <remarks>
      /// Note that this event is only raised if <see
      /// cref="VaultWatcher.WatchSubfolders"/> is True.
      /// </remarks>
      public event EventHandler<VaultWatcherArgs> FolderAdded;
      /// <summary>
      /// Raised when a folder has been deleted from the Vault.
      /// </summary>
      /// <remarks>
      /// Note that this event is only raised if <see
      /// cref="VaultWatcher.WatchSubfolders"/> is True.
      /// </remarks>
      public event EventHandler<VaultWatcherArgs> FolderDeleted;
      /// <summary>
      /// Raised when a file in the Vault has been rolled back to a previous revision.
      /// </summary>
      public event EventHandler<VaultWatcherArgs> RolledBack;
      /// <summary>
      /// Raised when the workflow state has been changed for one or more vault
      /// items.
      /// </summary>
      public event EventHandler<VaultWatcherArgs> WorkflowStateChanged;
      /// <summary>
      /// Raised when an error has occurred during vault polling (next file, etc).
      /// </summary>
      public event EventHandler<VaultWatcherArgs> WatcherErrorOccurred;
      #endregion

      #endregion
      #region Event Raisers

      /// <summary>
      /// Called when the CheckedIn event needs to be raised
      /// </summary>
      /// <param name="e"></param>
      protected virtual void OnCheckedIn(VaultWatcherArgs e)
      {
         // All event handlers run on the watch thread, not on the thread that called
         // StartWatching.
         if (CheckedIn != null) CheckedIn(this, e);
      }

      /// <summary>
      /// Called when the CheckedOut event needs to be raised
      /// </summary>
      /// <param name="e"></param>
      protected virtual void OnCheckedOut(VaultWatcherArgs e)
      {
         if (CheckedOut != null) CheckedOut(this, e);
      }

      /// <summary>
      /// Called when the CheckoutUndone event needs to be raised
      /// </summary>
      /// <param name="e"></param>
      protected virtual void OnCheckoutUndone(VaultWatcherArgs e)
      {
         if (CheckoutUndone != null) CheckoutUndone(this, e);
      }

      /// <summary>
      /// Called when the CommentAdded event needs to be raised
      /// </summary>
      /// <param name="e"></param>
      protected virtual void OnCommentAdded(VaultWatcherArgs e)
      {
         if (CommentAdded != null) CommentAdded(this, e);
      }

      /// <summary>
      /// Called when the FileAdded event needs to be raised
      /// </summary>
      /// <param name="e"></param>
      protected virtual void OnFileAdded(VaultWatcherArgs e)
      {
         if (FileAdded != null) FileAdded(this, e);
      }

      /// <summary>
      /// Called when the FileDeleted event needs to be raised
      /// </summary>
      /// <param name="e"></param>
      protected virtual void OnFileDeleted(VaultWatcherArgs e)
      {
         if (FileDeleted != null) FileDeleted(this, e);
      }

      /// <summary>
      /// Called when the FileRenamed event needs to be raised
      /// </summary>
      /// <param name="e"></param>
      protected virtual void OnFileRenamed(VaultWatcherRenameArgs e)
      {
         if (FileRenamed != null) FileRenamed(this, e);
      }

      /// <summary>
      /// Called when the FileUndeleted event needs to be raised
      /// </summary>
      /// <param name="e"></param>
      protected virtual void OnFileUndeleted(VaultWatcherArgs e)
      {
         if (FileUndeleted != null) FileUndeleted(this, e);
      }

      /// <summary>
      /// Called when the FolderAdded event needs to be raised
      /// </summary>
      /// <param name="e"></param>
      protected virtual void OnFolderAdded(VaultWatcherArgs e)
      {
         if (FolderAdded != null) FolderAdded(this, e);
      }

      /// <summary>
      /// Called when the FolderDeleted event needs to be raised
      /// </summary>
      /// <param name="e"></param>
      protected virtual void OnFolderDeleted(VaultWatcherArgs e)
      {
         if (FolderDeleted != null) FolderDeleted(this, e);
      }

      /// <summary>
      /// Called when the RolledBack event needs to be raised
      /// </summary>
      /// <param name="e"></param>
      protected virtual void OnRolledBack(VaultWatcherArgs e)
      {
         if (RolledBack != null) RolledBack(this, e);
      }

      /// <summary>
      /// Called when the WorkflowStateChanged event needs to be raised
      /// </summary>
      /// <param name="e"></param>
      protected virtual void OnWorkflowStateChanged(VaultWatcherArgs e)
      {
         if (WorkflowStateChanged != null) WorkflowStateChanged(this, e);
      }

      /// <summary>
      /// Called when the WatcherErrorOccurred event needs to be raised
      /// </summary>
      /// <param name="e"></param>
      protected virtual void OnWatcherError(VaultWatcherArgs e)
      {
         if (WatcherErrorOccurred != null) WatcherErrorOccurred(this, e);
      }
      #endregion
      #region Properties
      /// <summary>
      /// Indicates whether the watcher object is also watching subfolders of
      /// RootFolder, and raising events for them
      /// </summary>
      public bool WatchSubfolders
      {
         get { return m_searchSubfolders; }
         set { m_searchSubfolders = value; }
      }
      bool m_searchSubfolders;
      /// <summary>
      /// Gets or sets the type of Search Filter used when simulating the real time vault watch; default is SearchFilter.WildCard
      /// </summary>
      public SearchFilter SearchFilterType
      {
         get { return m_searchFilterType; }
         set
         {
            // Changing the type restarts the watch thread so the regex is rebuilt. A restart also
            // drops the transaction marker, so changes made while stopped are not reported.
            bool wasWatching = m_isWatching;
            if (wasWatching)
               StopWatching();

            m_searchFilterType = value;
            if (wasWatching)
               StartWatching();
         }
      }
      /// <summary>
      /// Gets or sets the filter to apply to a search;
      /// can be a regular expression or a wildCard
      /// </summary>
      public string SearchFilterString
      {
         get
         {
            // Returns the text as the caller gave it, not the converted pattern. When no filter is
            // set this is an empty string.
            if(!m_searchFilterSet)
               return m_searchFilter;
            switch(m_searchFilterType)
            {
               case SearchFilter.RegularExpression:
                  return m_searchFilterRegex;
               case SearchFilter.WildCard:
                  return m_searchFilterWildcard;
               default:
                  return m_searchFilter;
            }

         }
         set
         {
            // Stops first so the watch thread never reads a half-updated filter, then restarts it
            // if it was running.
            bool wasWatching = m_isWatching;
            if (wasWatching)
               StopWatching();
            // A null or empty value clears the filter, and every path in a watched folder is then
            // reported.
            if (string.IsNullOrEmpty(value))
            {
               m_searchFilter = "";
               m_searchFilterSet = false;
            }
            else
            {
               // The conversion uses the filter type in effect at the moment of assignment. Set
               // SearchFilterType before SearchFilterString.
               switch (m_searchFilterType)
               {
                  case SearchFilter.RegularExpression:
                     m_searchFilterRegex = value;
                     m_searchFilter = value;
                     break;
                  case SearchFilter.WildCard:
                     m_searchFilterWildcard = value;
                     // Wildcards become an anchored pattern. "*.txt" is escaped to "\*\.txt" and
                     // becomes "^.*\.txt$"; "a?c" becomes "^a.c$".
                     m_searchFilter = "^" + Regex.Escape(value).Replace("\\*", ".*").Replace("\\?", ".") + "$";
                     break;
               }
               m_searchFilterSet = true;
            }
            if (wasWatching)
               StartWatching();
         }
      }

      /// <summary>
      /// Gets or sets the minimum time elapsed between polling of vault for change notifications
      /// </summary>
      public TimeSpan PollInterval
      {
         get
         {
            return m_pollInterval;
         }
         set
         {
            // Zero is accepted. The loop then sleeps only the fixed 10 ms between frames.
            if (value.TotalMilliseconds < 0) // Do not allow negative poll intervals
               throw new ArgumentException("PollInterval must be positive", "PollInterval");
            m_pollInterval = value;
         }
      }
      #endregion

      /// <summary>
      /// Specifies what type of search filter to use when polling Vaults for changes
      /// </summary>
      public enum SearchFilter
      {
         /// <summary>
         ///  Use wildcard search filters
         /// </summary>
         WildCard,
         /// <summary>
         ///  Use regular expression search filters
         /// </summary>
         RegularExpression
      }
      #region Constructors
      /// <summary>
      /// Creates a VaultWatcher object that watches the folder with name folderName
      /// </summary>
      /// <param name="folderName"></param>
      public VaultWatcher(string folderName)
      {
         // An empty name is rejected with the same ArgumentNullException as null.
         if (string.IsNullOrEmpty(folderName))
         {
            throw new ArgumentNullException("folderName");
         }

         using (ScopedSecurityContext impersonatedContext = new ScopedSecurityContext())
         {
            // The root folder is resolved once here. Later moves or renames of that folder are not
            // picked up.
            m_rootFolder = Vault.Get(folderName, CachedProperties);
         }

         m_dbConnection = Seagull.Librarian.Core.DataAccess.VaultProvider.CreateConnection();
      }
      /// <summary>
      /// Creates a VaultWatcher object with the folder represented by folder as its root folder
      /// </summary>
      /// <param name="folder"></param>
      public VaultWatcher(VaultItem folder)
         : this(folder.Path)
      {
      }

      #endregion

      #region Core Business

      /// <summary>
      /// Builds a dictionary, mapping vault paths to their corresponding VaultItem objects
      /// </summary>
      /// <param name="startingFolder">Folder in the vault to start from; if null, folder enumeration begins with vault root.</param>
      /// <returns></returns>
      internal Dictionary<string, VaultItem> BuildVaultFolderDictionary(VaultItem startingFolder)
      {
         Dictionary<string, VaultItem> folderArray = new Dictionary<string, VaultItem>();

         using (new ScopedSecurityContext())
         {
            if (startingFolder == null)
            {
               // Add the vault root item as the first item in the dictionary with a null value
               folderArray.Add(Constants.VaultRootString, null);
            }
            else
            {
               // If the starting folder is not in the container, don't bother going any further
               if (!Vault.Exists(startingFolder.Path, null))
                  return folderArray;
               // Add the starting folder as the first item in the dictionary
               folderArray.Add(startingFolder.Path, startingFolder);
            }

            // Set the search flags for the directory listing based on our subfolder search settings
            ListingFlags flags = ListingFlags.HideFiles | ListingFlags.HideDeleted;
            // HideFiles limits the listing to folders. Without subfolders, only the direct child
            // folders are listed, along with the starting folder.
            ReadOnlyCollection<VaultItem> vaultItems;
            if (m_searchSubfolders)
            {
               if (startingFolder != null)
                  vaultItems = Vault.GetDirectoryListing(startingFolder.Path, flags | ListingFlags.Recursive, null);
               else
                  vaultItems = Vault.GetDirectoryListing(Constants.VaultRootString, flags | ListingFlags.Recursive, null);
            }
            else
            {
               if (startingFolder != null)
                  vaultItems = Vault.GetDirectoryListing(startingFolder.Path, flags, null);
               else
                  vaultItems = Vault.GetDirectoryListing(Constants.VaultRootString, flags, null);
            }
            // Map the paths to the folders
            foreach (VaultItem vaultItem in vaultItems)
            {
               // Paths are the keys, so a duplicate path would make Add throw.
               folderArray.Add(vaultItem.Path, vaultItem);
            }
         }
         return folderArray;
      }

      /// <summary>
      /// Returns the name of the folder that contains this file in the Vault.
      /// </summary>
      /// <param name="path"></param>
      /// <returns></returns>
      string GetFolderNameOfFile(string path)
      {
         // This makes sure that for a vault-rooted item, the method returns
         // the vault root and not some incorrect index.
         int i = path.LastIndexOf('/');
         if (i == 5)
         {
            i += 1;
         }
         // The folder name is everything before the last '/'. For example, "a/b/c.txt" gives
         // "a/b". A path with no '/' or with '/' only at index 0 is returned unchanged.
         if (i > 0)
         {
            return path.Substring(0, i);
         }
         return path;
      }
      #region Threading Code
      /// <summary>
      /// Does all the watching required for one vault monitored by the VaultWatcher object
      /// </summary>
      /// <param name="watchStartTime">When to start vault watch</param>
      internal void Watch(object watchStartTime)
      {
         // m_isWatching is set by StartWatching before this thread is started.
         DateTime startingTime = (DateTime)watchStartTime;
         // prepare first reference dictionary
         Dictionary<string, VaultItem> lastFolderDictionary = null;
         using (new ScopedSecurityContext(ScopedSecurityContext.UISuppression.on))
         {
            lastFolderDictionary = BuildVaultFolderDictionary(m_rootFolder);
         }
         // The regex is built once per watch thread. A filter change takes effect only through the
         // stop and restart done by the property setters.
         switch (m_searchFilterType)
         {
            case SearchFilter.WildCard:
               // Wildcard filters match regardless of case. Regular expression filters are
               // case-sensitive unless the pattern sets its own options.
               m_regex = new Regex(m_searchFilter, RegexOptions.IgnoreCase);
               break;
            case SearchFilter.RegularExpression:
            default:
               m_regex = new Regex(m_searchFilter);
               break;
         }

         // The loop has no exit of its own. It ends only when StopWatching or Dispose aborts the
         // thread.
         while (true)
         {
            DateTime beginTime = DateTime.Now;               // Start of operation
            Dictionary<string, VaultItem> newDictionary = null;
            try
            {
               newDictionary = ProcessFrame(startingTime, lastFolderDictionary);
            }
            catch (ThreadAbortException)
            {
               throw;
            }
            catch (Exception ex)
            {
               OnWatcherError(new VaultWatcherArgs("Unable to poll vault: " + ex.Message));
            }
            DateTime endTime = DateTime.Now;                 // End of operation

            // Update reference to the latest folder dictionary
            if (newDictionary != null)
            {
               lastFolderDictionary = newDictionary;
            }

            // Some magic to ensure the poll interval is respected
            TimeSpan elapsedTime = endTime.Subtract(beginTime);
            // Sleeps for the remainder of the interval. With a 1 s interval, a 300 ms frame sleeps
            // 700 ms, and a 1.5 s frame sleeps only 10 ms.
            if (m_pollInterval.TotalMilliseconds > elapsedTime.TotalMilliseconds)
            {
               // Did it in under the poll interval, so sleep for a bit until
               // the next time we have to poll
               Thread.Sleep(m_pollInterval.Subtract(elapsedTime));
            }
            else
            {
               // This poll took a while (more than the intended poll interval), so just sleep a bit
               // and get back to it
               System.Threading.Thread.Sleep(10);
            }
         }
      }

      /// <summary>
      /// Does all the actual poll among the vault and dictionaries in it.
      /// </summary>
      /// <param name="watchStartTime"></param>
      /// <param name="lastFolderDictionary"></param>
      /// <returns></returns>
      internal Dictionary<string, VaultItem> ProcessFrame(DateTime watchStartTime, Dictionary<string, VaultItem> lastFolderDictionary)
      {
         // **************************** Crawl all folders of this Vault Watcher
         // (the subfolders of the root folder) and see if any were added or deleted
         Dictionary<string, VaultItem> curFolderDictionary = null;
         using (new ScopedSecurityContext(ScopedSecurityContext.UISuppression.on))
         {
            // If the root folder itself has gone, this snapshot is empty and every folder in the
            // previous snapshot, the root included, is reported as deleted.
            curFolderDictionary = BuildVaultFolderDictionary(m_rootFolder);
         }
         // Run through our current folders and check against the last folder dictionary, raising FolderAdded events as needed
         foreach (string folderPath in curFolderDictionary.Keys)
         {
            VaultItem item = curFolderDictionary[folderPath];
            if (!lastFolderDictionary.ContainsKey(folderPath))
            {
               OnFolderAdded(new VaultWatcherArgs(item, item.Path, TransactionType.Add));
            }
         }

         // Run through our last folders and check against the current folders
         foreach (string lastPath in lastFolderDictionary.Keys)
         {
            // A deleted folder can no longer be fetched, so the item from the previous snapshot is
            // reported.
            if (!curFolderDictionary.ContainsKey(lastPath))
            {
               VaultItem vaultItem = lastFolderDictionary[lastPath];
               OnFolderDeleted(new VaultWatcherArgs(vaultItem, vaultItem.Path, TransactionType.Delete));
            }
         }

         // *************************** Process Transactions to know which files have been affected
         // Get transactions after the beginning time we arranged
         VaultTransactionCollection vaultTransactions = null;
         // Unless this is the first iteration of this method call
         // (meaning m_lastTransactionID is null), and we are querying from the time watching was initiated
         // Then use the transaction IDs
         if (m_lastTransactionID == null)
         {
            // Only the first frame after StartWatching queries by time, from the moment watching
            // began up to now. Every later frame queries by the last transaction ID seen.
            vaultTransactions = GetTransactions(null, watchStartTime, DateTime.Now);
         }
         else
         {
            // m_lastTransactionID is reset to null by StopWatching, so a restart goes back to a
            // time window beginning at the new start time.
            vaultTransactions = GetTransactions(m_lastTransactionID, null, null);
         }
         #region Process Each Transaction
         // Go through the transactions and check to see if they are added, changed, deleted, or moved
         foreach (VaultTransaction trans in vaultTransactions)
         {
            // As we cycle through the loop, update our ID marker for the latest transaction
            if (m_lastTransactionID == null || (m_lastTransactionID != null && (m_lastTransactionID < trans.TransactionID)))
               m_lastTransactionID = trans.TransactionID;
            // ********  Filter by the Search Filter
            string path = trans.Path;
            if (m_searchFilterSet && !m_regex.IsMatch(path))
            {
               continue;
            }
            else
            {
               // ********  Filter by the Subfolders property
               // Ascertain whether the folder name of the vault item in this transaction is part
               // of the watched folders in the root folder; if not, then it is out of filter bounds and can be skipped
               string folderName = GetFolderNameOfFile(path);
               // Renames are always processed, as ProcessRenameTransaction checks both the old and new folders.
               // Otherwise:
               // We are searching subfolders, but the new parent folder of this file is somewhere
               // in a place where we are not watching, then by all means, we should not be notifying the user
               // of its changes;
               // OR
               // We are NOT searching subfolders, but the new parent folder of this file is not in
               // the root folder, so none of these transactions should be notified of either
               if ((trans.TypeOfTransaction != TransactionType.Rename) && ((m_searchSubfolders && !(curFolderDictionary.ContainsKey(folderName) || lastFolderDictionary.ContainsKey(folderName))) || (!m_searchSubfolders && (folderName != m_rootFolder.Path))))
                  continue;
            }
            VaultItem item = null;
            // Fetch the vault item that this transaction is talking about
            try
            {
               using (new ScopedSecurityContext(ScopedSecurityContext.UISuppression.on))
               {
                  item = Vault.Get(path, CachedProperties);
               }
            }
            catch (VaultException ex)
            {
               OnWatcherError(new VaultWatcherArgs("Unable to get file " + path + ": " + ex.Message));
               // Ends the frame early: later transactions in this batch are not processed now. The
               // current folder snapshot is still returned, so the folder events already raised
               // are not raised again next frame.
               return curFolderDictionary;
            }

            string comment = trans.Comment;

            // ***************************************
            // Check all the possibilities for the transaction type and process it
            // Then create a new watcher action for it and add it to the changes data structure
            using (new ScopedSecurityContext(ScopedSecurityContext.UISuppression.on))
            {
               switch (trans.TypeOfTransaction)
               {
                  case TransactionType.CheckIn:
                     OnCheckedIn(new VaultWatcherArgs(item, item.Path, TransactionType.CheckIn, comment));
                     break;
                  case TransactionType.CheckOut:
                     OnCheckedOut(new VaultWatcherArgs(item, item.Path, TransactionType.CheckOut, comment));
                     break;
                  case TransactionType.Revert:
                     OnCheckoutUndone(new VaultWatcherArgs(item, item.Path, TransactionType.Revert, comment));
                     break;
                  case TransactionType.AddComment:
                     OnCommentAdded(new VaultWatcherArgs(item, item.Path, TransactionType.AddComment, comment));
                     break;
                  case TransactionType.Add:
                     OnFileAdded(new VaultWatcherArgs(item, item.Path, TransactionType.Add, comment));
                     break;
                  case TransactionType.Delete:
                     OnFileDeleted(new VaultWatcherArgs(item, item.Path, TransactionType.Delete, comment));
                     break;
                  case TransactionType.Rename:
                     ProcessRenameTransaction(item, curFolderDictionary, comment);
                     break;
                  case TransactionType.Undelete:
                     OnFileUndeleted(new VaultWatcherArgs(item, item.Path, TransactionType.Undelete, comment));
                     break;
                  case TransactionType.Rollback:
                     OnRolledBack(new VaultWatcherArgs(item, item.Path, TransactionType.Rollback, comment));
                     break;
                  case TransactionType.ChangeState:
                     OnWorkflowStateChanged(new VaultWatcherArgs(item, item.Path, TransactionType.ChangeState, comment));
                     break;
                  default:
                     // Unknown transaction types are reported as errors, but the remaining
                     // transactions in the batch are still processed.
                     OnWatcherError(new VaultWatcherArgs("Unrecognized action " + trans.TypeOfTransaction.ToString() + " for file " + trans.Path));
                     break;
               }
            }
         }

         #endregion

         return curFolderDictionary;
      }
      /// <summary>
      /// Processes file renaming transactions
      /// Looks at the item's full history and goes through the history dictionary to check result of renaming
      /// @note: This method is needed because while watching a folder, VaultWatcher may well need to not only
      /// notify of a rename, but also of the addition, and/or deletion of a file in that folder.
      /// </summary>
      /// <param name="item"></param>
      /// <param name="folderDictionary"></param>
      /// <param name="transactionComment"></param>
      void ProcessRenameTransaction(VaultItem item, Dictionary<string, VaultItem> folderDictionary, string transactionComment)
      {
         // Only the current folder snapshot is passed in. A move out of a folder deleted during
         // this frame therefore raises no Deleted event.
         string newFolderName = GetFolderNameOfFile(item.Path);
         List<VaultItem.Property> props = new List<VaultItem.Property>();
         props.Add(VaultItem.Property.TransactionPath);
         // Get file history
         ReadOnlyCollection<VaultItem> itemHistory = Vault.GetFileHistory(item.Path, props);
         // If there is only one revision, then the file has not been renamed;
         // Even if it has been added, the transaction type that is sent in as a parameter
         // will be Add and not Rename;
         // Deletion and physical deletion usually imply that the file is in the recycle bin or has already been destroyed.
         // Therefore, we can ignore asking for those at this point.
         if (itemHistory.Count < 2)
         {
            // With a single history entry no old path can be found, so the rename is reported with
            // an empty old path.
            OnFileRenamed(new VaultWatcherRenameArgs(item, item.Path, String.Empty, TransactionType.Rename, transactionComment));
            return;
         }
         // Since we can trust that rename transactions only occur on the existing revision of the file (as opposed to
         // assigning a new revision), we can check the second-last revision to get the previous path of that file
         string oldPath = itemHistory[(itemHistory.Count - 2)].TransactionPath;
         string oldFolderName = GetFolderNameOfFile(oldPath);
         // Outcomes with subfolders on: same watched folder gives Renamed; moved into a watched
         // folder gives Added; moved out of one gives Deleted; moved between two watched folders
         // gives both Added and Deleted; neither folder watched gives nothing.
         if (m_searchSubfolders)
         {
            // If it's moved TO an existing folder, we add it there
            if (folderDictionary.ContainsKey(newFolderName))
            {
               if (newFolderName == oldFolderName)
                  OnFileRenamed(new VaultWatcherRenameArgs(item, item.Path, oldPath, TransactionType.Rename, transactionComment));
               else
                  OnFileAdded(new VaultWatcherArgs(item, item.Path, TransactionType.Add, transactionComment));

            }
            // If it's moved FROM an existing folder, we delete it there
            if (folderDictionary.ContainsKey(oldFolderName) && newFolderName != oldFolderName) // Make sure add wasn't raised above already
            {
               // The item no longer exists at its old path, so a stand-alone VaultItem is built
               // from the old path and the current name for the Deleted event.
               VaultItem oldItem = new VaultItem();
               oldItem.IsDirectory = false;
               oldItem.Path = oldPath;
               oldItem.Name = item.Name;
               OnFileDeleted(new VaultWatcherArgs(oldItem, oldPath, TransactionType.Delete, transactionComment));
            }
         }
         // if we are not searching subfolders
         else
         {
            // the file was renamed from and to the vault root folder;
            if (newFolderName == m_rootFolder.Path)
            {
               if (oldFolderName == m_rootFolder.Path)
                  OnFileRenamed(new VaultWatcherRenameArgs(item, item.Path, oldPath, TransactionType.Rename, transactionComment));
               else
                  OnFileAdded(new VaultWatcherArgs(item, item.Path, TransactionType.Add, transactionComment));
            }
            // Rename was moved FROM the vault root folder
            else if (oldFolderName == m_rootFolder.Path)
            {

               VaultItem oldItem = new VaultItem();
               oldItem.IsDirectory = false;
               oldItem.Path = oldPath;
               oldItem.Name = item.Name;
               OnFileDeleted(new VaultWatcherArgs(oldItem, oldPath, TransactionType.Delete, transactionComment));
            }
         }
      }
      /// <summary>
      /// Starts Watch() on a background thread
      /// </summary>
      public void StartWatching()
      {
         DateTime watchStartTime = DateTime.Now; // record the time we start watching
         if (!m_isWatching)
         {
            // Create a separate thread to watch
            m_watchThread = new System.Threading.Thread(new ParameterizedThreadStart(Watch));
            // A background thread does not keep the process alive when the application exits.
            m_watchThread.IsBackground = true;
            m_isWatching = true;
            m_watchThread.Start(watchStartTime);
         }
      }

      /// <summary>
      /// Stop watching and kill threads
      /// </summary>
      public void StopWatching()
      {
         if (m_isWatching)
         {
            m_watchThread.Abort();
            m_isWatching = false;
            // The next StartWatching queries by time again, from its own start time. Transactions
            // made while stopped are not reported.
            m_lastTransactionID = null; // Start fresh with loading the latest transaction ID
         }
      }
      #endregion Threading Code

      #endregion
      #region Database Calls
      /// <summary>
      /// Fetches a subset of the transaction log based on given parameters
      /// </summary>
      /// <remarks>
      /// Calls stored procedure SPGetLibTransactions that is defined in LibDB.sql to get transactions formatted the same as LibDB.sql/GetTransactions()
      /// </remarks>
      /// <param name="transactionID">ID of transaction to begin from; if null then startTime/endTime are used to compute this</param>
      /// <param name="startTime">the beginning time from which to get transactions</param>
      /// <param name="endTime">optional parameter, defaults to the current system time</param>
      /// <returns></returns>
      internal VaultTransactionCollection GetTransactions(long? transactionID, DateTime? startTime, DateTime? endTime)
      {
         string commandString = "EXEC SPGetLibTransactions";
         Dictionary<string, object> parameters = new Dictionary<string, object>();

         if (transactionID != null)
         {
            // With an ID only, the command reads "EXEC SPGetLibTransactions
            // @BeginningTransactionID=@BeginningTransactionID".
            commandString += " @BeginningTransactionID=@BeginningTransactionID";
            parameters.Add("@BeginningTransactionID", transactionID.Value);
         }

         if (startTime != null && endTime != null)
         {
            // The comma is needed only when the ID parameter is already on the command.
            if (transactionID != null)
               commandString += ",";

            // Append the appropriate flag based on UTC or Local Time
            if (startTime.Value.Kind == DateTimeKind.Local)
               commandString += " @UseLocalDateTimeFilter=1";
            else
               commandString += " @UseUTCDateTimeFilter=1";

            commandString = commandString
               +
               ", @StartTime=@StartTime, @EndTime=@EndTime";
            // Times are sent as tick counts (long), not as DateTime values.
            parameters.Add("@StartTime", startTime.Value.Ticks);
            parameters.Add("@EndTime", endTime.Value.Ticks);
         }

         // Execute the string and return the collection returned by the database
         // First create a new data table using our connection
         DataTable dt = new DataTable();
         using (DbCommand dbCommand = Seagull.Librarian.Core.DataAccess.VaultProvider.CreateCommand())
         {
            if (m_dbConnection.State == ConnectionState.Closed)
            {
               m_dbConnection = VaultProvider.CreateConnection();
            }
            dbCommand.Connection = m_dbConnection;
            dbCommand.CommandText = commandString;
            foreach (KeyValuePair<string, object> parameter in parameters)
            {
               DbParameter dbParameter = dbCommand.CreateParameter();
               dbParameter.ParameterName = parameter.Key;
               dbParameter.Value = parameter.Value;
               dbCommand.Parameters.Add(dbParameter);
            }
            DbDataAdapter dba = Seagull.Librarian.Core.DataAccess.VaultProvider.CreateDataAdapter();
            dba.SelectCommand = dbCommand;
            // DbDataAdapter.Fill opens a closed connection for the call and closes it again
            // afterwards.
            dba.Fill(dt);
         }

         return VaultTransactionCollection.Bind(dt);
      }
      #endregion

      #region IDisposable Members

      /// <summary>
      ///  Handles freeing the resources from the component properly
      /// </summary>
      protected virtual void Dispose(bool disposing)
      {
         if (disposing)
         {
            // Stop watching
            if (m_isWatching)
            {
               // Join waits until the aborted thread has actually ended, so the connection it uses
               // is not disposed while a query is still running.
               m_watchThread.Abort();
               m_watchThread.Join();
               m_isWatching = false;
               m_lastTransactionID = null; // Start fresh with loading the latest transaction ID
            }

            // Kill the database connection
            if (m_dbConnection != null)
            {
               // Set to null after disposal so a second Dispose call skips this step.
               m_dbConnection.Dispose();
               m_dbConnection = null;
            }

         }
      }
      /// <summary>
      /// Should call Dispose() to handle cleanup of threads; will happen eventually anyway, but this should speed it up
      /// </summary>
      public void Dispose()
      {
         Dispose(true);
         GC.SuppressFinalize(this);
      }

      #endregion
   }
}
