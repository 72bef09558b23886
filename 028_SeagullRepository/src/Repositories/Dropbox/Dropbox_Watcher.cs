/*
 * Watches a Dropbox or cloud path by polling. A one-shot timer runs TimerCallback, which lists the
 * folder through the Dropbox client and compares the listing by name with the snapshot kept in
 * folderObjects. It then raises Created, Deleted, Renamed and Changed events before rearming the
 * timer. Setting EnableRaisingEvents starts or stops the timer, and _watcherLock guards the
 * running flag that the callback rereads on each pass. NotifyFilter decides which kinds of change
 * are reported, Filter narrows which names are listed, and IncludeSubdirectories makes each poll
 * recurse into subfolders, each keeping its own snapshot.
 */
using SBDataStorage;
using SBDropboxDataStorage;
using Seagull.CloudStorage;
using Seagull.Repository.Exceptions;
using Seagull.Repository.Properties;
using SystemIO = System.IO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

namespace Seagull.Repository.Repositories.Dropbox
{
    internal class Dropbox_Watcher : RepositoryWatcher
    {
        #region Variables

        /// <summary>
        /// Guards _watcherRunning and the running check in the Path setter.
        /// </summary>
        private object _watcherLock = new object();
        private const int DefaultPollingInterval = 3000;
        /// <summary>
        /// Only these four flags are honoured; NotifyFilter drops any other bits.
        /// </summary>
        private SystemIO.NotifyFilters _validNotifyFilters = SystemIO.NotifyFilters.FileName | SystemIO.NotifyFilters.DirectoryName | SystemIO.NotifyFilters.Size | SystemIO.NotifyFilters.LastWrite;
        private bool _watcherRunning = false;
        /// <summary>
        /// Last listing seen for each polled folder, keyed by full URI path. A folder's first poll
        /// only records its listing here.
        /// </summary>
        private Dictionary<string, List<TElDropboxDataStorageObject>> folderObjects = new Dictionary<string, List<TElDropboxDataStorageObject>>();
        private SystemIO.NotifyFilters _notifyFilter;
        /// <summary>
        /// Created lazily in GetDirectoryObjects and replaced when a polled path names a different
        /// account.
        /// </summary>
        private SeagullDropboxClient _client;
        private System.Threading.Timer _timer;
        private int _pollingInterval = DefaultPollingInterval;
        private bool _isDisposed;
        /// <summary>
        /// Set from the scheme of the last listed path and used by GetFullUriPath to build event
        /// paths.
        /// </summary>
        private string _prefix = string.Empty;
        private string _path = string.Empty;

        /// <summary>A regular expression representing the filter of '*' and '?' in searchPattern.</summary>
        private Regex regexSearchPattern = null;
        
        #endregion

        #region Properties

        public override string Path
        {
            get => _path;
            
            set
            {
                // Validation runs outside the lock and throws RepositoryException for an empty
                // value, a prefix other than Dropbox or cloud, or an account the client does not
                // know.
                if (string.IsNullOrEmpty(value))
                    throw new RepositoryException(Resources.Msg_Repository_Watcher_PathNullOrEmpty);

                if (!Seagull.Repository.Path.HasDropboxPrefix(value) && !Seagull.Repository.Path.HasCloudPrefix(value))
                    throw new RepositoryException(string.Format(Resources.Msg_FilePath_Invalid, value));

                var accountName = SeagullDropboxClient.GetAccountNameFromUriString(value);
                if (!SeagullDropboxClient.AccountExists(accountName))
                    throw new RepositoryException(string.Format(Resources.Msg_DropboxAccount_NotFound, accountName));

                lock (_watcherLock)
                {
                    // A running watcher's path cannot be changed; it must be stopped first.
                    if (_watcherRunning)
                        throw new RepositoryException(Resources.MSG_Repository_Watcher_CannotChangePath);
                    else
                        _path = value;
                }
            }
        }

        public override bool EnableRaisingEvents
        {
            get
            {
                lock (_watcherLock)
                {
                    return _watcherRunning;
                }
            }
            
            set
            {
                lock (_watcherLock)
                {
                    // Assigning the current value does nothing, so a second true does not restart
                    // the timer.
                    if (_watcherRunning != value)
                    {
                        if (value)
                        {
                            // The lock is still held when _watcherRunning becomes true below. The
                            // first callback, which is due at once, therefore waits on the lock
                            // and then reads true instead of exiting.
                            StartPolling();
                        }
                        else
                        {
                            StopPolling();
                        }

                        _watcherRunning = value;
                    }
                }
            }
        }

        public override SystemIO.NotifyFilters NotifyFilter
        {
            get => _notifyFilter;
            
            set
            {
                // For example, FileName | Attributes is stored as FileName.
                _notifyFilter = value & _validNotifyFilters;
            }
        }

        public override string Filter
        {
            get => base.Filter;
            
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    // Other characters are escaped, so "*.txt" becomes ".*\.txt". The pattern is
                    // not anchored, so IsMatch succeeds when it is found anywhere within a name.
                    var pattern = Regex.Escape(value).Replace("\\*", ".*").Replace("\\?", ".");
                    regexSearchPattern = new Regex(pattern, RegexOptions.IgnoreCase);
                }
                else
                {
                    // A null or empty filter lists every object.
                    regexSearchPattern = null;
                }

                base.Filter = value;
            }
        }

        #endregion

        /// <summary>
        /// Any old timer is disposed first. The new timer fires once at dueTime (0 means at once),
        /// and TimerCallback rearms it only after a poll finishes.
        /// </summary>
        private void StartPolling(int dueTime = 0, int interval = DefaultPollingInterval)
        {
            if (_timer != null)
                _timer.Dispose();

            _pollingInterval = interval;
            _timer = new System.Threading.Timer(TimerCallback);
            _timer.Change(dueTime, Timeout.Infinite);
        }

        private void TimerCallback(object state)
        {
            var sw = new System.Diagnostics.Stopwatch();

            int delta = 0;
            bool enableRaisingEvents;

            // A cancellation through the inherited CancelToken stops the watcher instead of
            // polling.
            if (CancelToken.IsCancellationRequested)
            {
                EnableRaisingEvents = false;
                return;
            }

            try
            {
                do
                {
                    lock (_watcherLock)
                    {
                        enableRaisingEvents = _watcherRunning;
                    }

                    if (!enableRaisingEvents)
                        break;

                    sw.Restart();
                    PollingFolderStatus();
                    sw.Stop();

                    // The wait left is the interval minus the poll time. For example, with a 3000
                    // ms interval a 1200 ms poll gives 1800, while a 3500 ms poll gives -500, and
                    // the loop polls again at once instead of rearming.
                    delta = Math.Min(_pollingInterval - (int) sw.Elapsed.TotalMilliseconds, _pollingInterval);

                    if (CancelToken.IsCancellationRequested)
                    {
                        EnableRaisingEvents = false;
                        return;
                    }

                } while (delta <= 0);
                
                // Rearming is skipped when the watcher was stopped while the poll ran.
                lock (_watcherLock)
                {
                    enableRaisingEvents = _watcherRunning;
                }

                if (enableRaisingEvents)
                    _timer.Change(delta, Timeout.Infinite);
            }
            catch (Exception e)
            {
                // A failed poll stops the watcher without restarting it, and the exception reaches
                // subscribers through OnError.
                EnableRaisingEvents = false;
                OnError(new RepositoryWatcherErrorEventArgs(e));
            }
        }

        /// <summary>
        /// The flag is cleared before the timer is disposed, so a callback that is mid-poll sees
        /// the stop and does not rearm.
        /// </summary>
        private void StopPolling()
        {
            lock (_watcherLock)
            {
                _watcherRunning = false;
            }

            if (_timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Repeated calls do nothing; polling is stopped only when disposing is true.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    StopPolling();
                }

                _isDisposed = true;
            }
        }

        #region Dropbox operations

        private void PollingFolderStatus()
        {
            // With no supported flag set, nothing is listed and the snapshots stay as they were.
            if (_notifyFilter == 0)
                return;

            PollFolder(_path);
        }

        private void PollFolder(string uriPath)
        {
            var currentList = GetDirectoryObjects(uriPath);
            List<TElDropboxDataStorageObject> oldList = null;
            // A folder seen for the first time gets its listing stored as the baseline while
            // oldList stays null. Both differences below then come out empty, so no events are
            // raised.
            if (!folderObjects.Keys.Contains(uriPath))
            {
                folderObjects.Add(uriPath, currentList);
            }
            else
            {
                oldList = folderObjects[uriPath];
            }

            // Items are matched by name only, so a name present in both lists is neither deleted
            // nor added; content changes to it are left to DetectFileChanges.
            var deletedItems = SetDifference(oldList, currentList, IsNameEqual);
            var addedItems = SetDifference(currentList, oldList, IsNameEqual);

            // Check subdirectories
            if (IncludeSubdirectories)
            {
                // Subfolders are polled before this folder's events are raised. Because the name
                // filter also applies to folders, a folder whose name fails Filter is never
                // entered.
                foreach (var item in currentList)
                {
                    if (IsDirectory(item))
                    {
                        PollFolder(GetFullUriPath(item));
                    }
                }
            }

            // Runs before the Created loop because it removes the items it pairs as renames from
            // addedItems.
            DetectDeletedOrRenamedItems(deletedItems, addedItems, uriPath);

            RepositoryItem repItem;
            foreach (var addedItem in addedItems)
            {
                repItem = null;
                // A directory is reported only with DirectoryName set, and a file only with
                // FileName set.
                if (IsDirectory(addedItem) && NotifingFor(SystemIO.NotifyFilters.DirectoryName))
                    repItem = new Dropbox_Folder(GetFullUriPath(addedItem), RepositorySettings, _client);
                else if (!IsDirectory(addedItem) && NotifingFor(SystemIO.NotifyFilters.FileName))
                    repItem = new Dropbox_File(GetFullUriPath(addedItem), RepositorySettings, _client);

                if (repItem != null)
                    OnCreated(new RepositoryWatcherEventArgs(SystemIO.WatcherChangeTypes.Created, repItem.FullName, repItem.Name, repItem));
            }

            // Either flag enables both the size comparison and the modified-time comparison.
            if (NotifingFor(SystemIO.NotifyFilters.Size) || NotifingFor(SystemIO.NotifyFilters.LastWrite))
                DetectFileChanges(oldList, currentList, uriPath);

            // Update the list
            folderObjects[uriPath] = currentList;
        }

        /// <summary>
        /// Returns the items of x with no equal in y, in x's order; for example, x {a, b} and y {b,
        /// c} give {a}. A null list on either side gives an empty result.
        /// </summary>
        private static List<T> SetDifference<T>(List<T> x, List<T> y, Func<T, T, bool> IsEqual)
        {
            var result = new List<T>();
            if (object.ReferenceEquals(x, null) || object.ReferenceEquals(y, null))
                return result;

            foreach (var xItem in x)
            {
                bool found = false;

                foreach (var yItem in y)
                {
                    if (IsEqual(xItem, yItem))
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                    result.Add(xItem);
            }

            return result;
        }

        private static bool IsNameEqual(TElDropboxDataStorageObject x, TElDropboxDataStorageObject y)
        {
            if (object.ReferenceEquals(x, y))
                return true;

            if (object.ReferenceEquals(x, null) || object.ReferenceEquals(y, null))
                return false;

            // Names compare case-insensitively under the current culture, so "A.txt" and "a.txt"
            // count as the same item.
            if (!x.Name.Equals(y.Name, StringComparison.CurrentCultureIgnoreCase))
                return false;

            return true;
        }

        /// <summary>
        /// The client is created for the account of the path polled, and again when Path names
        /// another account; subfolders reuse that account.
        /// </summary>
        private List<TElDropboxDataStorageObject> GetDirectoryObjects(string uriPath)
        {
            if (_client == null || _client.AccountName != SeagullDropboxClient.GetAccountNameFromUriString(uriPath))
            {
                _client = new SeagullDropboxClient();
                _client.AccountName = SeagullDropboxClient.GetAccountNameFromUriString(uriPath);
            }
            
            if (Seagull.Repository.Path.HasCloudPrefix(uriPath))
                _prefix = "cloud://";
            else
                _prefix = "dropbox://";

            var uri = new Uri(uriPath);

            var items = new TElDataStorageObjectList();
            // Only the local path part of the URI is listed; the account comes from _client.
            _client.List(uri.LocalPath, items);

            var returnDTOs = new List<TElDropboxDataStorageObject>();
            for (int i = 0; i < items.Count; ++i)
            {
                var dsObj = items.Objects[i] as TElDropboxDataStorageObject;

                // Objects of other types, and those whose Exists() returns false, are skipped
                // before the name filter is applied.
                if (dsObj == null)
                    continue;
                else if (!dsObj.Exists())
                    continue;
                
                if (this.regexSearchPattern == null || this.regexSearchPattern.IsMatch(dsObj.Name))
                    returnDTOs.Add(dsObj);
            }

            return returnDTOs;
        }

        private void DetectDeletedOrRenamedItems(List<TElDropboxDataStorageObject> deletedItems, List<TElDropboxDataStorageObject> addedItems, string uriPath)
        {
            // Verify the deleted and added lists first
            foreach (var deletedItem in deletedItems)
            {
                // Only files can pair as a rename: an added file must have the same Size and the
                // same ServerModified. A DateTime.MinValue on either side prevents a match.
                var fileItem = deletedItem as TElDropboxDataStorageFile;
             
                                
                var matchingFiles = addedItems.FindAll(it =>
                {
                    var itemAsFile = it as TElDropboxDataStorageFile;
                    if (itemAsFile == null || fileItem == null)
                        return false;

                    bool sizeMatched = itemAsFile.Size == fileItem.Size;
                    bool modMatched = false;
                    if (fileItem.ServerModified != DateTime.MinValue && itemAsFile.ServerModified != DateTime.MinValue)
                    {
                        modMatched = fileItem.ServerModified == itemAsFile.ServerModified;
                    }
                    return (sizeMatched && modMatched);
                });

                // Exactly one candidate is required. With none or several, the item is reported as
                // deleted and the candidates stay in addedItems to be reported as created.
                if (matchingFiles.Count == 1) // Rename
                {
                    var newItem = matchingFiles[0];

                    // Removed even when the matching notify flag is off, so a pair that raises no
                    // Renamed event raises no Created event either.
                    addedItems.Remove(newItem);

                    if (IsDirectory(newItem) && NotifingFor(SystemIO.NotifyFilters.DirectoryName))
                    {
                        // Udpdate the Registry's key
                        var key = GetFullUriPath(deletedItem);
                        // The stored listing moves from the old folder path to the new one.
                        var value = folderObjects[key];
                        folderObjects.Remove(key);
                        folderObjects.Add(GetFullUriPath(newItem), value);

                        var newRenItem = new Dropbox_Folder(GetFullUriPath(newItem), RepositorySettings);
                        OnRenamed(new RepositoryRenameEventArgs(SystemIO.WatcherChangeTypes.Renamed, newRenItem.FullName, newRenItem.Name, key, deletedItem.Name, newRenItem));
                    }
                    else if (NotifingFor(SystemIO.NotifyFilters.FileName))
                    {
                        var oldFullName = GetFullUriPath(deletedItem);
                        var newRenItem = new Dropbox_File(GetFullUriPath(newItem), RepositorySettings);
                        OnRenamed(new RepositoryRenameEventArgs(SystemIO.WatcherChangeTypes.Renamed, newRenItem.FullName, newRenItem.Name, oldFullName, deletedItem.Name, newRenItem));
                    }
                }
                else // Delete
                {

                    RepositoryItem repItem = null;
                    if (IsDirectory(deletedItem) && NotifingFor(SystemIO.NotifyFilters.DirectoryName))
                    {
                        // Events for the folder's recorded contents are raised before the Deleted
                        // event for the folder itself.
                        RemoveDirectory(GetFullUriPath(deletedItem));

                        repItem = new Dropbox_Folder(GetFullUriPath(deletedItem), RepositorySettings);
                    }
                    else if (NotifingFor(SystemIO.NotifyFilters.FileName))
                    {
                        repItem = new Dropbox_File(GetFullUriPath(deletedItem), RepositorySettings);
                    }

                    if (repItem != null)
                        OnDeleted(new RepositoryWatcherEventArgs(SystemIO.WatcherChangeTypes.Deleted, repItem.FullName, repItem.Name, repItem));
                }
            }
        }

        /// <summary>
        /// Raises Deleted for every item in the folder's stored listing, descending into subfolders
        /// first, then drops the snapshot. Paths are built as the folder path plus "/" plus the
        /// name, and these events carry no item object. A folder that was never polled raises
        /// nothing.
        /// </summary>
        private void RemoveDirectory(string directoryUriPath)
        {
            if (folderObjects.Keys.Contains(directoryUriPath))
            {
                var items = folderObjects[directoryUriPath];

                foreach (var item in items)
                {
                    if (IsDirectory(item))
                    {
                        RemoveDirectory(GetFullUriPath(item));
                        if (NotifingFor(SystemIO.NotifyFilters.DirectoryName))
                            OnDeleted(new RepositoryWatcherEventArgs(SystemIO.WatcherChangeTypes.Deleted, directoryUriPath + "/" + item.Name, item.Name, null));
                    }
                    else
                    {
                        if (NotifingFor(SystemIO.NotifyFilters.FileName))
                            OnDeleted(new RepositoryWatcherEventArgs(SystemIO.WatcherChangeTypes.Deleted, directoryUriPath + "/" + item.Name, item.Name, null));
                    }
                }

                folderObjects.Remove(directoryUriPath);
            }
        }

        private void DetectFileChanges(List<TElDropboxDataStorageObject> oldList, List<TElDropboxDataStorageObject> newList, string uriPath)
        {
            // Both listings are needed, so a folder's first poll reports no changes.
            if (object.ReferenceEquals(oldList, null) || object.ReferenceEquals(newList, null))
                return;

            foreach (var oldItem in oldList)
            {
                var oldFile = oldItem as TElDropboxDataStorageFile;
                foreach (var newItem in newList)
                {
                    if (oldItem.Name.Equals(newItem.Name, StringComparison.CurrentCultureIgnoreCase))
                    {
                        var newFile = newItem as TElDropboxDataStorageFile;
                        
                        bool sizeChanged = false;
                        bool modChanged = false;

                        // Only file pairs are compared; for a folder pair both flags stay false.
                        if (newFile != null && oldFile != null)
                        {
                            sizeChanged = newFile.Size != oldFile.Size;
                            // A ServerModified of DateTime.MinValue on either side skips the time
                            // test, leaving size as the only check.
                            if (oldFile.ServerModified != DateTime.MinValue && newFile.ServerModified != DateTime.MinValue)
                            {
                                modChanged = oldFile.ServerModified != newFile.ServerModified;
                            }
                        }

                        if (sizeChanged || modChanged)
                        {
                            RepositoryItem repItem = null;
                            if (IsDirectory(newItem) && NotifingFor(SystemIO.NotifyFilters.DirectoryName))
                            {
                                repItem = new Dropbox_Folder(GetFullUriPath(newFile), RepositorySettings);
                            }
                            else if (NotifingFor(SystemIO.NotifyFilters.FileName))
                            {
                                repItem = new Dropbox_File(GetFullUriPath(newFile), RepositorySettings);
                            }

                            if (repItem != null)
                                OnChanged(new RepositoryWatcherEventArgs(SystemIO.WatcherChangeTypes.Changed, repItem.FullName, repItem.Name, repItem));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True only when every bit of filter is set; for example, with FileName | Size, FileName
        /// gives true and DirectoryName gives false.
        /// </summary>
        private bool NotifingFor(SystemIO.NotifyFilters filter)
        {
            return ((_notifyFilter & filter) == filter);
        }

        private string GetFullUriPath(TElDropboxDataStorageObject item)
        {
            string displayPath = string.Empty;

            if (item is TElDropboxDataStorageFolder)
                displayPath = (item as TElDropboxDataStorageFolder).PathDisplay;
            else if (item is TElDropboxDataStorageFile)
                displayPath = (item as TElDropboxDataStorageFile).PathDisplay;
            
            return string.Format("{0}{1}{2}", _prefix, _client.AccountName, displayPath);
        }

        private static bool IsDirectory(TElDropboxDataStorageObject storageObj)
        {
            return (storageObj is TElDropboxDataStorageFolder);
        }

        #endregion

    }
}
