/*
 * Adapts a Librarian vault watcher to the RepositoryWatcher contract by turning vault events into
 * repository Created, Changed, Deleted and Renamed events that carry a Librarian_File or
 * Librarian_Folder. The vault watcher exists only after Path is set to a non-empty value. Filter,
 * IncludeSubdirectories and EnableRaisingEvents act on that watcher, so their setters have no
 * lasting effect before Path is set. NotifyFilter decides which vault events are subscribed, and
 * its value plus the enabled flag are kept so that a later Path change rebuilds the same setup.
 * Dispose(true) unsubscribes and releases the vault watcher.
 */
using System;
using System.IO;
using Seagull.Repository.Exceptions;

namespace Seagull.Repository.Repositories.Librarian
{
    internal class Librarian_Watcher : RepositoryWatcher
    {
        private Seagull.Librarian.Core.VaultWatcher _watcher;
        private string _watchedPath = string.Empty;
        private bool _isDisposed;
        /// <summary>
        /// The default of FileName plus LastWrite subscribes the file add, delete, undelete and
        /// rename events and CheckedIn, as traced in SubscribeBasedOnFilter.
        /// </summary>
        private System.IO.NotifyFilters _filters = NotifyFilters.FileName | NotifyFilters.LastWrite;
        /// <summary>
        /// Records the requested state separately from the vault watcher, so that the Path setter
        /// can restart watching on a replacement watcher.
        /// </summary>
        private bool _isEnabled;

        private EventHandler<Seagull.Librarian.Core.VaultWatcherArgs> checkedInEventHandler;
        private EventHandler<Seagull.Librarian.Core.VaultWatcherArgs> checkedOutEventHandler;
        private EventHandler<Seagull.Librarian.Core.VaultWatcherArgs> checkoutUndoneEventHandler;
        private EventHandler<Seagull.Librarian.Core.VaultWatcherArgs> commentAddedEventHandler;
        private EventHandler<Seagull.Librarian.Core.VaultWatcherArgs> fileAddedEventHandler;
        private EventHandler<Seagull.Librarian.Core.VaultWatcherArgs> fileDeletedEventHandler;
        private EventHandler<Seagull.Librarian.Core.VaultWatcherRenameArgs> fileRenamedEventHandler;
        private EventHandler<Seagull.Librarian.Core.VaultWatcherArgs> fileUndeletedEventHandler;
        private EventHandler<Seagull.Librarian.Core.VaultWatcherArgs> folderAddedEventHandler;
        private EventHandler<Seagull.Librarian.Core.VaultWatcherArgs> folderDeletedEventHandler;
        private EventHandler<Seagull.Librarian.Core.VaultWatcherArgs> rolledBackEventHandler;
        private EventHandler<Seagull.Librarian.Core.VaultWatcherArgs> workflowStateChangedEventHandler;
        private EventHandler<Seagull.Librarian.Core.VaultWatcherArgs> watcherErrorOccurredEventHandler;



        internal Librarian_Watcher()
        {
            checkedInEventHandler = new EventHandler<Seagull.Librarian.Core.VaultWatcherArgs>(Watcher_CheckedIn);
            checkedOutEventHandler = new EventHandler<Seagull.Librarian.Core.VaultWatcherArgs>(Watcher_CheckedOut);
            checkoutUndoneEventHandler = new EventHandler<Seagull.Librarian.Core.VaultWatcherArgs>(Watcher_CheckoutUndone);
            commentAddedEventHandler = new EventHandler<Seagull.Librarian.Core.VaultWatcherArgs>(Watcher_CommentAdded);
            fileAddedEventHandler = new EventHandler<Seagull.Librarian.Core.VaultWatcherArgs>(Watcher_FileAdded);
            fileDeletedEventHandler = new EventHandler<Seagull.Librarian.Core.VaultWatcherArgs>(Watcher_FileDeleted);
            fileRenamedEventHandler = new EventHandler<Seagull.Librarian.Core.VaultWatcherRenameArgs>(Watcher_FileRenamed);
            fileUndeletedEventHandler = new EventHandler<Seagull.Librarian.Core.VaultWatcherArgs>(Watcher_FileUndeleted);
            folderAddedEventHandler = new EventHandler<Seagull.Librarian.Core.VaultWatcherArgs>(Watcher_FolderAdded);
            folderDeletedEventHandler = new EventHandler<Seagull.Librarian.Core.VaultWatcherArgs>(Watcher_FolderDeleted);
            rolledBackEventHandler = new EventHandler<Seagull.Librarian.Core.VaultWatcherArgs>(Watcher_RolledBack);
            workflowStateChangedEventHandler = new EventHandler<Seagull.Librarian.Core.VaultWatcherArgs>(Watcher_WorkflowStateChanged);
            watcherErrorOccurredEventHandler = new EventHandler<Seagull.Librarian.Core.VaultWatcherArgs>(Watcher_WatcherErrorOccured);
        }
        /// <summary>
        /// The finalizer passes false, which only marks the object disposed; unsubscribing and
        /// disposing the vault watcher happen only through an explicit Dispose.
        /// </summary>
        ~Librarian_Watcher()
        {
            Dispose(false);
        }

        #region Event Handlers

        /// <summary>
        /// Each Changed-type handler wraps the vault item with the current RepositorySettings and
        /// raises it with the item's path and name. An event whose Item is null is dropped.
        /// </summary>
        private void Watcher_CheckedIn(object sender, Seagull.Librarian.Core.VaultWatcherArgs e)
        {
            RepositoryFile item = null;
            if (e.Item != null)
            {
                item = new Librarian_File(e.Item, this.RepositorySettings);
                OnChanged(new RepositoryWatcherEventArgs(System.IO.WatcherChangeTypes.Changed, e.Item.Path, e.Item.Name, item));
            }
        }

        /// <summary>
        /// The vault arguments are not passed on; listeners receive an empty error argument.
        /// </summary>
        private void Watcher_WatcherErrorOccured(object sender, Seagull.Librarian.Core.VaultWatcherArgs e)
        {
            OnError(new RepositoryWatcherErrorEventArgs());
        }

        private void Watcher_WorkflowStateChanged(object sender, Seagull.Librarian.Core.VaultWatcherArgs e)
        {
            RepositoryFile item = null;
            if (e.Item != null)
            {
                item = new Librarian_File(e.Item, this.RepositorySettings);
                OnChanged(new RepositoryWatcherEventArgs(System.IO.WatcherChangeTypes.Changed, e.Item.Path, e.Item.Name, item));
            }
        }

        private void Watcher_RolledBack(object sender, Seagull.Librarian.Core.VaultWatcherArgs e)
        {
            RepositoryFile item = null;
            if (e.Item != null)
            {
                item = new Librarian_File(e.Item, this.RepositorySettings);
                OnChanged(new RepositoryWatcherEventArgs(System.IO.WatcherChangeTypes.Changed, e.Item.Path, e.Item.Name, item));
            }
        }

        /// <summary>
        /// Folder events build a Librarian_Folder rather than a Librarian_File, so listeners
        /// receive a RepositoryFolder as the item.
        /// </summary>
        private void Watcher_FolderDeleted(object sender, Seagull.Librarian.Core.VaultWatcherArgs e)
        {
            RepositoryFolder item = null;
            if (e.Item != null)
            {
                item = new Librarian_Folder(e.Item, this.RepositorySettings);
                OnDeleted(new RepositoryWatcherEventArgs(System.IO.WatcherChangeTypes.Deleted, e.Item.Path, e.Item.Name, item));
            }
        }

        private void Watcher_FolderAdded(object sender, Seagull.Librarian.Core.VaultWatcherArgs e)
        {
            RepositoryFolder item = null;
            if (e.Item != null) 
            {
                item = new Librarian_Folder(e.Item, this.RepositorySettings);
                OnCreated(new RepositoryWatcherEventArgs(System.IO.WatcherChangeTypes.Created, e.Item.Path, e.Item.Name, item));
            }
        }

        /// <summary>
        /// An undelete is reported exactly like an add, as a Created event.
        /// </summary>
        private void Watcher_FileUndeleted(object sender, Seagull.Librarian.Core.VaultWatcherArgs e)
        {
            Watcher_FileAdded(sender, e);
        }

        private void Watcher_FileRenamed(object sender, Seagull.Librarian.Core.VaultWatcherRenameArgs e)
        {
            RepositoryFile item = null;
            if (e.Item != null) 
            {
                item = new Librarian_File(e.Item, this.RepositorySettings);
                // The vault supplies only the old path, so the old name is cut from it, for
                // example "docs/old.txt" gives "old.txt".
                string oldName = GetVaultItemName(e.OldPath);
                OnRenamed(new RepositoryRenameEventArgs(System.IO.WatcherChangeTypes.Renamed, e.Item.Path, e.Item.Name, e.OldPath, oldName, item));
            }
        }

        private void Watcher_FileDeleted(object sender, Seagull.Librarian.Core.VaultWatcherArgs e)
        {
            RepositoryFile item = null;
            if (e.Item != null)
            {
                item = new Librarian_File(e.Item, this.RepositorySettings);
                OnDeleted(new RepositoryWatcherEventArgs(System.IO.WatcherChangeTypes.Deleted, e.Item.Path, e.Item.Name, item));
            }
        }

        private void Watcher_FileAdded(object sender, Seagull.Librarian.Core.VaultWatcherArgs e)
        {
            RepositoryFile item = null;
            if (e.Item != null)
            {
                item = new Librarian_File(e.Item, this.RepositorySettings);
                OnCreated(new RepositoryWatcherEventArgs(System.IO.WatcherChangeTypes.Created, e.Item.Path, e.Item.Name, item));
            }
        }



        private void Watcher_CommentAdded(object sender, Seagull.Librarian.Core.VaultWatcherArgs e)
        {
            RepositoryFile item = null;
            if (e.Item != null)
            {
                item = new Librarian_File(e.Item, this.RepositorySettings);
                OnChanged(new RepositoryWatcherEventArgs(System.IO.WatcherChangeTypes.Changed, e.Item.Path, e.Item.Name, item));
            }
        }

        private void Watcher_CheckoutUndone(object sender, Seagull.Librarian.Core.VaultWatcherArgs e)
        {
            RepositoryFile item = null;
            if (e.Item != null)
            {
                item = new Librarian_File(e.Item, this.RepositorySettings);
                OnChanged(new RepositoryWatcherEventArgs(System.IO.WatcherChangeTypes.Changed, e.Item.Path, e.Item.Name, item));
            }
        }

        private void Watcher_CheckedOut(object sender, Seagull.Librarian.Core.VaultWatcherArgs e)
        {
            RepositoryFile item = null;
            if (e.Item != null)
            {
                item = new Librarian_File(e.Item, this.RepositorySettings);
                OnChanged(new RepositoryWatcherEventArgs(System.IO.WatcherChangeTypes.Changed, e.Item.Path, e.Item.Name, item));
            }
        }
        #endregion

        #region RepositortyWatcher Properties

        /// <summary>
        /// A null or empty value is ignored and the current watcher is kept. Otherwise the old
        /// watcher is stopped before the new one is built. Handlers are then rebuilt from the
        /// current NotifyFilter, and watching starts only if EnableRaisingEvents was already on. If
        /// building the new watcher throws, it is thrown on as a RepositoryException: the old watcher
        /// is already dropped and Path keeps its previous value.
        /// </summary>
        public override string Path
        {
            get { return _watchedPath; }
            set
            {
                try
                {
                    if (!string.IsNullOrEmpty(value))
                    {
                        if (_watcher != null)
                        {
                            _watcher.StopWatching();
                            _watcher = null;
                        }
                        _watcher = new Seagull.Librarian.Core.VaultWatcher(value);
                        _watchedPath = value;
                        SubscribeBasedOnFilter(NotifyFilter);
                        if (_isEnabled) _watcher.StartWatching();
                    }
                }
                catch (System.Exception ex)
                {
                    throw new RepositoryException(ex.Message, ex);
                }
            }
        }

        public override string Filter
        {
            get
            {
                if (_watcher != null)
                    return _watcher.SearchFilterString;
                return string.Empty;
            }
            set
            {
                // Without a vault watcher the value is dropped rather than stored, so Filter must
                // be set after Path. A null or empty value leaves the current filter unchanged.
                if (!string.IsNullOrEmpty(value) && _watcher != null) { _watcher.SearchFilterString = value; }
            }
        }

        public override bool EnableRaisingEvents
        {
            get { return _isEnabled; }
            set
            {
                try
                {
                    // With no vault watcher the flag is forced to false, so turning events on
                    // before Path is set does not carry over, and Path will not start watching
                    // later.
                    if (_watcher != null)
                    {
                        if (value)
                        {
                            _watcher.StartWatching();
                        }
                        else
                        {
                            _watcher.StopWatching();
                        }
                        // The flag is updated only after Start or Stop succeeds; on failure the
                        // catch below leaves it false.
                        _isEnabled = value;
                    }
                    else
                    {
                        _isEnabled = false;
                    }
                }
                catch (Exception)
                {
                    // If we had an error on the start or stop, it must mean we are disabled; reset the flag
                    _isEnabled = false;
                }
            }
        }

        public override bool IncludeSubdirectories
        {
            get
            {
                // Reads false while no vault watcher exists, and the setter drops the value in
                // that case, so this must also be set after Path.
                return (_watcher != null) && _watcher.WatchSubfolders;
            }
            set
            {
                if (_watcher != null) { _watcher.WatchSubfolders = value; }
            }
        }

        /// <summary>
        /// Subscriptions are rebuilt immediately. The value is also kept so that a later Path
        /// change rebuilds with the same filters.
        /// </summary>
        public override System.IO.NotifyFilters NotifyFilter
        {
            get { return _filters; }
            set
            {
                _filters = value;
                if (_watcher != null) SubscribeBasedOnFilter(value);
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // The _isDisposed guard makes repeated calls harmless, and the vault watcher is set to
            // null so the other members see it as gone.
            if (!_isDisposed)
            {
                if(disposing)
                {
                    if(_watcher != null)
                    {
                        ClearEventSubscriptions();
                        _watcher.Dispose();
                        _watcher = null;
                    }
                }
                _isDisposed = true;
            }
        }

        #region private helpers

        /// <summary>
        /// Returns the text after the last "/". "a/b/c.txt" gives "c.txt", a path with no slash is
        /// returned whole because LastIndexOf yields -1, and "a/b/" gives an empty string. A null
        /// or empty input is returned unchanged.
        /// </summary>
        private string GetVaultItemName(string vaultItemPath)
        {
            if (string.IsNullOrEmpty(vaultItemPath))
            {
                return vaultItemPath;
            }
            int separatorPos = vaultItemPath.LastIndexOf("/");
            if (separatorPos < vaultItemPath.Length)
            {
                return vaultItemPath.Substring(separatorPos + 1);
            }
            return string.Empty;
        }

        /// <summary>
        /// Removes every handler this class can attach. SubscribeBasedOnFilter calls it first, so
        /// rebuilding after a Path or NotifyFilter change does not stack duplicate subscriptions.
        /// </summary>
        private void ClearEventSubscriptions()
        {
            if (_watcher != null)
            {
                _watcher.FileAdded -= Watcher_FileAdded;
                _watcher.FileDeleted -= Watcher_FileDeleted;
                _watcher.FileUndeleted -= Watcher_FileUndeleted;
                _watcher.FileRenamed -= Watcher_FileRenamed;
                _watcher.FolderAdded -= Watcher_FolderAdded;
                _watcher.FolderDeleted -= Watcher_FolderDeleted;
                _watcher.CheckedIn -= Watcher_CheckedIn;
                _watcher.CheckedOut -= Watcher_CheckedOut;
                _watcher.CheckoutUndone -= Watcher_CheckoutUndone;
                _watcher.CommentAdded -= Watcher_CommentAdded;
                _watcher.RolledBack -= Watcher_RolledBack;
                _watcher.WatcherErrorOccurred -= Watcher_WatcherErrorOccured;
                _watcher.WorkflowStateChanged -= Watcher_WorkflowStateChanged;
            }
        }
        /// <summary>
        /// DirectoryName attaches the folder events, and FileName attaches the file events. The
        /// remaining flags are examined only inside the FileName branch, so without FileName they
        /// attach nothing.
        /// </summary>
        private void SubscribeBasedOnFilter(System.IO.NotifyFilters filters)
        {
            ClearEventSubscriptions();

            if ((filters & System.IO.NotifyFilters.DirectoryName) == System.IO.NotifyFilters.DirectoryName)
            {
                _watcher.FolderAdded += new EventHandler<Seagull.Librarian.Core.VaultWatcherArgs>(Watcher_FolderAdded);
                _watcher.FolderDeleted += new EventHandler<Seagull.Librarian.Core.VaultWatcherArgs>(Watcher_FolderDeleted);
            }
            if ((filters & System.IO.NotifyFilters.FileName) == System.IO.NotifyFilters.FileName)
            {
                _watcher.FileAdded += new EventHandler<Seagull.Librarian.Core.VaultWatcherArgs>(Watcher_FileAdded);
                _watcher.FileDeleted += new EventHandler<Seagull.Librarian.Core.VaultWatcherArgs>(Watcher_FileDeleted);
                _watcher.FileUndeleted += new EventHandler<Seagull.Librarian.Core.VaultWatcherArgs>(Watcher_FileUndeleted);
                _watcher.FileRenamed += new EventHandler<Seagull.Librarian.Core.VaultWatcherRenameArgs>(Watcher_FileRenamed);

                // Attributes attaches CheckedIn and CheckedOut; CreationTime then removes
                // CheckedIn and LastAccess removes CheckedOut. For example,
                // FileName|Attributes|CreationTime ends with CheckedOut alone.
                if ((filters & System.IO.NotifyFilters.Attributes) == System.IO.NotifyFilters.Attributes)
                {
                    _watcher.CheckedIn += new EventHandler<Seagull.Librarian.Core.VaultWatcherArgs>(Watcher_CheckedIn);
                    _watcher.CheckedOut += new EventHandler<Seagull.Librarian.Core.VaultWatcherArgs>(Watcher_CheckedOut);
                }
                if ((filters & System.IO.NotifyFilters.CreationTime) == System.IO.NotifyFilters.CreationTime)
                {
                    _watcher.CheckedIn -= Watcher_CheckedIn;
                }
                if ((filters & System.IO.NotifyFilters.LastAccess) == System.IO.NotifyFilters.LastAccess)
                {
                    _watcher.CheckedOut -= Watcher_CheckedOut;
                }
                // Removing before adding leaves exactly one CheckedIn subscription, whether or not
                // Attributes added one already. So FileName|LastWrite and
                // FileName|Attributes|CreationTime|LastWrite both end with CheckedIn attached
                // once.
                if ((filters & System.IO.NotifyFilters.LastWrite) == System.IO.NotifyFilters.LastWrite)
                {
                    _watcher.CheckedIn -= Watcher_CheckedIn;
                    _watcher.CheckedIn += new EventHandler<Seagull.Librarian.Core.VaultWatcherArgs>(Watcher_CheckedIn);
                    _watcher.RolledBack -= Watcher_RolledBack;
                    _watcher.WorkflowStateChanged -= Watcher_WorkflowStateChanged;
                }
            }
        }

        #endregion
    }
}
