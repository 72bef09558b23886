using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using BarTender.Services.Integrations.Integrations;
using Seagull.Repository;

namespace BarTender.Services.Integrations
{
    /// <summary>
    /// Finds the files that come into the scan folder of a file trigger or a wait-for-file action, on any
    /// file system of Seagull.Repository: those whose names the filter takes (wildcards, several separated
    /// by ';', or a regular expression; all for none), in the folder or also its subfolders, with the
    /// size and the age (milliseconds since the last change) asked for, in the sort order (by default the
    /// oldest first). The folder is scanned every polling interval; with notification on a folder that can
    /// be watched (local), a change in it scans it at once, and notification alone waits for changes.
    /// </summary>
    internal sealed class FileDetector : IDisposable
    {
        private readonly IFileFolderOptions _options;
        private readonly IList<SortOrderItem> _sortOrder;
        private readonly RepositorySettings _settings;
        private readonly string _folderPath;
        private readonly Regex _filter;
        private readonly AutoResetEvent _changed = new AutoResetEvent(false);
        private readonly RepositoryWatcher _watcher;
        private readonly HashSet<string> _handledFiles = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Starts to watch the folder the options name (its path and file system may name variables of the
        /// context).
        /// </summary>
        public FileDetector(IFileFolderOptions options, IList<SortOrderItem> sortOrder, ActionContext context)
        {
            _options = options;
            _sortOrder = sortOrder ?? new List<SortOrderItem>();
            _settings = FileTargetAccess.Resolve(options.ScanFolder.FileSystem, context).Settings;
            _folderPath = context.Resolve(options.ScanFolder.Path);
            _filter = CreateFilter(options.Filter, options.FilterType);

            if (options.DetectionMethod != DetectionMethod.Polling && options.CanUseNotificationDetectionMethod)
            {
                _watcher = RepositoryWatcher.CreateInstance(_folderPath, _settings);
                _watcher.IncludeSubdirectories = options.IncludeSubFolders;
                _watcher.Created += (sender, e) => _changed.Set();
                _watcher.Changed += (sender, e) => _changed.Set();
                _watcher.Renamed += (sender, e) => _changed.Set();
                _watcher.EnableRaisingEvents = true;
            }
        }

        /// <summary>
        /// Gets the path of the scanned folder.
        /// </summary>
        public string FolderPath
        {
            get { return _folderPath; }
        }

        /// <summary>
        /// Waits for the first file to take, up to the timeout in milliseconds (-1: no limit); null when
        /// none came in time. A file marked handled is not taken again until it changes.
        /// </summary>
        public RepositoryFile WaitForFile(int timeout, CancellationToken token)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (true)
            {
                bool waitingForAge;
                RepositoryFile file = FindFiles(token, out waitingForAge).FirstOrDefault();
                if (file != null)
                {
                    return file;
                }

                int wait = _watcher != null && _options.DetectionMethod == DetectionMethod.Notification && !waitingForAge
                    ? Timeout.Infinite
                    : Math.Max(1, _options.PollingInterval);
                if (timeout >= 0)
                {
                    long remaining = timeout - watch.ElapsedMilliseconds;
                    if (remaining <= 0)
                    {
                        return null;
                    }

                    wait = wait < 0 ? (int)remaining : (int)Math.Min(wait, remaining);
                }

                WaitHandle.WaitAny(new[] { _changed, token.WaitHandle }, wait);
                token.ThrowIfCancellationRequested();
            }
        }

        /// <summary>
        /// Marks the file (as it is now) handled.
        /// </summary>
        public void MarkHandled(RepositoryFile file)
        {
            _handledFiles.Add(GetKey(file));
        }

        public void Dispose()
        {
            if (_watcher != null)
            {
                _watcher.Dispose();
            }

            _changed.Dispose();
        }

        /// <summary>
        /// The files to take now, in the sort order; waitingForAge is true when a file is left out only
        /// because it is not old enough yet.
        /// </summary>
        private List<RepositoryFile> FindFiles(CancellationToken token, out bool waitingForAge)
        {
            var files = new List<RepositoryFile>();
            waitingForAge = false;
            DateTime now = DateTime.Now;
            foreach (RepositoryFile file in ListFiles(RepositoryFolder.FromPath(_folderPath, _settings), token))
            {
                RepositoryFileInfo info = file.FileInfo;
                if (!_filter.IsMatch(file.Name) || info.Length < _options.DetectedFileMinimumSize
                    || (_options.DetectedFileMaximumSize >= 0 && info.Length > _options.DetectedFileMaximumSize)
                    || _handledFiles.Contains(GetKey(file)))
                {
                    continue;
                }

                if ((now - info.LastWriteTime).TotalMilliseconds < _options.DetectedFileAge)
                {
                    waitingForAge = true;
                    continue;
                }

                files.Add(file);
            }

            IEnumerable<SortOrderItem> sortOrder = _sortOrder.Count > 0 ? _sortOrder : new[] { new SortOrderItem() };
            files.Sort((first, second) =>
            {
                foreach (SortOrderItem item in sortOrder)
                {
                    int comparison = CompareBy(item.Field, first, second);
                    if (comparison != 0)
                    {
                        return item.Direction == SortOrderDirection.Descending ? -comparison : comparison;
                    }
                }

                return string.CompareOrdinal(first.FullName, second.FullName);
            });
            return files;
        }

        private IEnumerable<RepositoryFile> ListFiles(RepositoryFolder folder, CancellationToken token)
        {
            foreach (RepositoryFile file in folder.GetFiles(token))
            {
                yield return file;
            }

            if (_options.IncludeSubFolders)
            {
                foreach (RepositoryFolder subfolder in folder.GetFolders(token))
                {
                    foreach (RepositoryFile file in ListFiles(subfolder, token))
                    {
                        yield return file;
                    }
                }
            }
        }

        private static int CompareBy(SortOrderField field, RepositoryFile first, RepositoryFile second)
        {
            switch (field)
            {
                case SortOrderField.LastModifiedTime:
                    return first.FileInfo.LastWriteTime.CompareTo(second.FileInfo.LastWriteTime);
                case SortOrderField.Name:
                    return string.Compare(first.Name, second.Name, StringComparison.CurrentCultureIgnoreCase);
                case SortOrderField.Size:
                    return first.FileInfo.Length.CompareTo(second.FileInfo.Length);
                default:
                    return first.FileInfo.CreationTime.CompareTo(second.FileInfo.CreationTime);
            }
        }

        private static string GetKey(RepositoryFile file)
        {
            return file.FullName + "|" + file.FileInfo.LastWriteTime.Ticks + "|" + file.FileInfo.Length;
        }

        private static Regex CreateFilter(string filter, FilterType filterType)
        {
            if (string.IsNullOrWhiteSpace(filter))
            {
                return new Regex(".*");
            }

            if (filterType == FilterType.RegularExpression)
            {
                return new Regex(filter, RegexOptions.IgnoreCase);
            }

            IEnumerable<string> patterns = filter.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(pattern => Regex.Escape(pattern.Trim()).Replace(@"\*", ".*").Replace(@"\?", "."));
            return new Regex("^(" + string.Join("|", patterns) + ")$", RegexOptions.IgnoreCase);
        }
    }
}
