/*
 * Forwards the events of a System.IO FileSystemWatcher to the repository watcher's event methods
 * and wraps each path in a repository item. The properties pass straight through to the inner
 * watcher, except that an empty filter becomes "*". Items are built when an event arrives by
 * asking the disk whether the path is now a folder or a file.
 */
using System;
using System.IO;

namespace Seagull.Repository.Repositories.FileSystem
{
    /// <summary>
    /// Watches a local folder through a FileSystemWatcher. The items of Created, Changed and
    /// Renamed events are files or folders as the disk tells; a deleted item has none.
    /// </summary>
    internal class FileSystem_Watcher : RepositoryWatcher
    {
        /// <summary>
        /// Created with the object, so the constructor can attach the handlers before Path is set.
        /// </summary>
        private readonly FileSystemWatcher _watcher = new FileSystemWatcher();

        internal FileSystem_Watcher()
        {
            // Starts from the base class's notify filter; after that, the override below reads and
            // writes the inner watcher.
            _watcher.NotifyFilter = base.NotifyFilter;
            // ItemAt checks the disk when the event is handled, so a path that is gone again by
            // then gives a null item.
            _watcher.Created += (sender, e) => OnCreated(new RepositoryWatcherEventArgs(e.ChangeType, e.FullPath, e.Name, ItemAt(e.FullPath)));
            _watcher.Changed += (sender, e) => OnChanged(new RepositoryWatcherEventArgs(e.ChangeType, e.FullPath, e.Name, ItemAt(e.FullPath)));
            // A deleted path no longer exists, so no item is built.
            _watcher.Deleted += (sender, e) => OnDeleted(new RepositoryWatcherEventArgs(e.ChangeType, e.FullPath, e.Name, null));
            // The item is built for the new path; the old path and name are passed as strings
            // only.
            _watcher.Renamed += (sender, e) => OnRenamed(new RepositoryRenameEventArgs(e.ChangeType, e.FullPath, e.Name, e.OldFullPath, e.OldName, ItemAt(e.FullPath)));
            _watcher.Error += (sender, e) => OnError(new RepositoryWatcherErrorEventArgs(e.GetException()));
        }

        public override string Path
        {
            get { return _watcher.Path; }
            set { _watcher.Path = value; }
        }

        public override string Filter
        {
            get { return _watcher.Filter; }
            // A null or empty filter becomes "*", matching every name.
            set { _watcher.Filter = string.IsNullOrEmpty(value) ? "*" : value; }
        }

        public override bool EnableRaisingEvents
        {
            get { return _watcher.EnableRaisingEvents; }
            set { _watcher.EnableRaisingEvents = value; }
        }

        public override bool IncludeSubdirectories
        {
            get { return _watcher.IncludeSubdirectories; }
            set { _watcher.IncludeSubdirectories = value; }
        }

        public override NotifyFilters NotifyFilter
        {
            get { return _watcher.NotifyFilter; }
            set { _watcher.NotifyFilter = value; }
        }

        protected override void Dispose(bool disposing)
        {
            // Only an explicit dispose releases the inner watcher; the finalizer path leaves it
            // alone.
            if (disposing)
            {
                _watcher.Dispose();
            }
        }

        private RepositoryItem ItemAt(string fullPath)
        {
            // Folders are checked first; a path that is neither a folder nor a file gives null.
            if (Directory.Exists(fullPath))
            {
                return new FileSystem_Folder(fullPath, RepositorySettings);
            }
            return File.Exists(fullPath) ? new FileSystem_File(fullPath, RepositorySettings) : null;
        }
    }
}
