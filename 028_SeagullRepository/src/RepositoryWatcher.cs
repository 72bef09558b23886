/*
 * Gives an abstract base for watching stored folders, the factory that picks a concrete watcher
 * for a path, and the argument types its events carry. CreateInstance tests the path's prefix in a
 * fixed order (library, SFTP, Dropbox or a Dropbox cloud account, then a file URI or a rooted
 * local path) and throws for anything else, so a path that matches two tests gets the first. The
 * factory sets RepositorySettings and Path only after the subclass is built, so subclass
 * constructors see neither. Subclasses report changes through the protected On methods, and both
 * Dispose and the finalizer end in Dispose(bool), which does nothing here.
 */
using System;
using System.IO;
using System.Threading;
using Seagull.Repository.Repositories.Dropbox;
using Seagull.Repository.Repositories.FileSystem;
using Seagull.Repository.Repositories.Librarian;
using Seagull.Repository.Repositories.SFTP;
using Seagull.Services.StorageSite.Accounts;

namespace Seagull.Repository
{
    public delegate void RepositoryWatcherEventHandler(object sender, RepositoryWatcherEventArgs e);

    public delegate void RepositoryWatcherRenamedEventHandler(object sender, RepositoryRenameEventArgs e);

    public delegate void RepositoryWatcherErrorEventHandler(object sender, RepositoryWatcherErrorEventArgs e);

    /// <summary>
    /// Tells of files and folders created, changed, renamed and deleted under a stored folder, in
    /// the manner of FileSystemWatcher. Events come only while EnableRaisingEvents is on.
    /// </summary>
    public abstract class RepositoryWatcher : IDisposable
    {
        private string _path = string.Empty;
        private string _filter = string.Empty;
        /// <summary>
        /// Starts as file name, folder name and last write changes, the same default
        /// FileSystemWatcher uses, so a caller who sets nothing still hears of creates, deletes,
        /// renames and edits.
        /// </summary>
        private NotifyFilters _notifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.LastWrite;

        public event RepositoryWatcherEventHandler Created;

        public event RepositoryWatcherEventHandler Deleted;

        public event RepositoryWatcherEventHandler Changed;

        public event RepositoryWatcherRenamedEventHandler Renamed;

        public event RepositoryWatcherErrorEventHandler Error;

        /// <summary>
        /// Runs only when Dispose was never called, since Dispose suppresses finalization; false
        /// tells overrides that managed objects may already be gone.
        /// </summary>
        ~RepositoryWatcher()
        {
            Dispose(false);
        }

        #region Properties

        /// <summary>
        /// The folder watched.
        /// </summary>
        public virtual string Path
        {
            get { return _path; }
            set { _path = value; }
        }

        /// <summary>
        /// The names watched ('*' and '?' wildcards); empty for all.
        /// </summary>
        public virtual string Filter
        {
            get { return _filter; }
            set { _filter = value; }
        }

        public virtual bool EnableRaisingEvents { get; set; }

        public virtual bool IncludeSubdirectories { get; set; }

        public virtual NotifyFilters NotifyFilter
        {
            get { return _notifyFilter; }
            set { _notifyFilter = value; }
        }

        /// <summary>
        /// The settings the items of the events are opened with.
        /// </summary>
        public RepositorySettings RepositorySettings { get; set; }

        /// <summary>
        /// Polling watchers stop when it is cancelled.
        /// </summary>
        public CancellationToken CancelToken { get; set; }

        #endregion

        /// <summary>
        /// A watcher of the folder at the path, chosen by its prefix: local folders, the vault,
        /// SFTP servers and Dropbox accounts can be watched.
        /// </summary>
        public static RepositoryWatcher CreateInstance(string path)
        {
            return CreateInstance(path, null);
        }

        public static RepositoryWatcher CreateInstance(string path, RepositorySettings settings)
        {
            // An empty path is refused with the same exception as a null one.
            if (string.IsNullOrEmpty(path))
                throw new ArgumentNullException("path");

            RepositoryWatcher watcher;
            if (Seagull.Repository.Path.HasLibPrefix(path))
            {
                watcher = new Librarian_Watcher();
            }
            else if (Seagull.Repository.Path.HasSFTPPrefix(path))
            {
                watcher = new SFTP_Watcher();
            }
            else if (Seagull.Repository.Path.HasDropboxPrefix(path)
                || Seagull.Repository.Path.HasCloudPrefix(path) && Repository.GetCloudAccountType(path) == StorageAccountType.Dropbox)
            {
                watcher = new Dropbox_Watcher();
            }
            else if (Seagull.Repository.Path.HasFilePrefix(path) || Seagull.Repository.Path.GetPathRoot(path) != null && !path.Contains("://"))
            {
                watcher = new FileSystem_Watcher();
                path = Seagull.Repository.Path.HasFilePrefix(path) ? new Uri(path).LocalPath : path;
            }
            else
            {
                throw new NotSupportedException(string.Format("Folders of {0} cannot be watched.", path));
            }

            // Null when the one-argument overload was used.
            watcher.RepositorySettings = settings;
            watcher.Path = path;
            return watcher;
        }

        #region Event raising

        protected virtual void OnCreated(RepositoryWatcherEventArgs e)
        {
            // The delegate is copied before the null test so a handler removed from another thread
            // between test and call cannot leave a null to invoke; the same holds in the On
            // methods below.
            RepositoryWatcherEventHandler handler = Created;
            if (handler != null)
                handler(this, e);
        }

        protected virtual void OnDeleted(RepositoryWatcherEventArgs e)
        {
            RepositoryWatcherEventHandler handler = Deleted;
            if (handler != null)
                handler(this, e);
        }

        protected virtual void OnChanged(RepositoryWatcherEventArgs e)
        {
            RepositoryWatcherEventHandler handler = Changed;
            if (handler != null)
                handler(this, e);
        }

        protected virtual void OnRenamed(RepositoryRenameEventArgs e)
        {
            RepositoryWatcherRenamedEventHandler handler = Renamed;
            if (handler != null)
                handler(this, e);
        }

        protected virtual void OnError(RepositoryWatcherErrorEventArgs e)
        {
            RepositoryWatcherErrorEventHandler handler = Error;
            if (handler != null)
                handler(this, e);
        }

        #endregion

        public void Dispose()
        {
            Dispose(true);
            // Dispose(true) has already released everything, so the finalizer must not run a
            // second, unmanaged-only pass.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    /// <summary>
    /// A file or folder created, changed or deleted. RepositoryItem is null when the item is gone
    /// and its kind cannot be told.
    /// </summary>
    public class RepositoryWatcherEventArgs : EventArgs
    {
        public RepositoryWatcherEventArgs(WatcherChangeTypes changeType, string fullPath, string name, RepositoryItem item)
        {
            ChangeType = changeType;
            FullPath = fullPath;
            Name = name;
            RepositoryItem = item;
        }

        public WatcherChangeTypes ChangeType { get; private set; }

        public string FullPath { get; private set; }

        public string Name { get; private set; }

        public RepositoryItem RepositoryItem { get; private set; }
    }

    public class RepositoryRenameEventArgs : RepositoryWatcherEventArgs
    {
        /// <summary>
        /// The change type is passed on as given; it is not forced to Renamed here.
        /// </summary>
        public RepositoryRenameEventArgs(WatcherChangeTypes changeType, string fullPath, string name, string oldFullPath, string oldName, RepositoryItem item)
            : base(changeType, fullPath, name, item)
        {
            OldFullPath = oldFullPath;
            OldName = oldName;
        }

        public string OldFullPath { get; private set; }

        public string OldName { get; private set; }
    }

    /// <summary>
    /// The watcher failed; the exception is null when the storage told no reason.
    /// </summary>
    public class RepositoryWatcherErrorEventArgs : EventArgs
    {
        private readonly Exception _exception;

        /// <summary>
        /// Leaves the exception null, which GetException then returns.
        /// </summary>
        public RepositoryWatcherErrorEventArgs()
        {
        }

        public RepositoryWatcherErrorEventArgs(Exception exception)
        {
            _exception = exception;
        }

        public Exception GetException()
        {
            return _exception;
        }
    }
}
