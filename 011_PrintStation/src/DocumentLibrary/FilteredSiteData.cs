/*
 * Presents a filtered snapshot of another SiteData. The constructor copies the inner folders and
 * files that the filter matches and hands those copies to the base. The two events relay the inner
 * data's change notifications through the same matching test. The inner event is hooked when the
 * first handler arrives and unhooked when the last one leaves, so the inner data holds no
 * reference back to this object while nothing listens here.
 */
using System;
using System.Linq;
using PrintStation.DocumentLibrary.Events;
using Seagull.Repository;

namespace PrintStation.DocumentLibrary
{
    /// <summary>
    /// The items of a SiteData that a filter takes, as they were when it was made. Its events pass
    /// on the inner data's changes of items the filter takes (every removal passes); it listens to
    /// the inner data only while it has handlers itself.
    /// </summary>
    public class FilteredSiteData : SiteData
    {
        private readonly SiteData _inner;
        private readonly IRepositoryFilter _filter;
        private EventHandler<FilesChangedEventArgs> _filesChanged;
        private EventHandler<FoldersChangedEventArgs> _foldersChanged;

        public FilteredSiteData(SiteData inner, IRepositoryFilter filter)
            : base(inner, Take(inner, inner.Folders, filter), Take(inner, inner.Files, filter))
        {
            _inner = inner;
            _filter = filter;
        }

        public override event EventHandler<FilesChangedEventArgs> FilesChanged
        {
            add
            {
                // Only the first handler hooks the inner event. Later handlers join the local
                // delegate, so the inner data calls back once however many handlers listen here.
                if (_filesChanged == null)
                {
                    _inner.FilesChanged += Inner_FilesChanged;
                }
                _filesChanged += value;
            }
            remove
            {
                _filesChanged -= value;
                // Once the last handler is gone, the inner hook is removed. A new subscription
                // then starts over at the first-handler branch.
                if (_filesChanged == null)
                {
                    _inner.FilesChanged -= Inner_FilesChanged;
                }
            }
        }

        public override event EventHandler<FoldersChangedEventArgs> FoldersChanged
        {
            add
            {
                if (_foldersChanged == null)
                {
                    _inner.FoldersChanged += Inner_FoldersChanged;
                }
                _foldersChanged += value;
            }
            remove
            {
                _foldersChanged -= value;
                if (_foldersChanged == null)
                {
                    _inner.FoldersChanged -= Inner_FoldersChanged;
                }
            }
        }

        private static System.Collections.Generic.List<T> Take<T>(SiteData inner, System.Collections.Generic.List<T> items, IRepositoryFilter filter) where T : RepositoryItem
        {
            // Holds the inner data's lock while copying, so the copy never runs alongside other
            // code that locks the same object. ToList makes the result a separate list from the
            // inner one.
            lock (inner)
            {
                return items.Where(filter.IsMatch).ToList();
            }
        }

        private void Inner_FilesChanged(object sender, FilesChangedEventArgs e)
        {
            // Deletes always pass, even when there is no File to test. Other actions pass only for
            // a file the filter matches: an update of a non-matching file is dropped, but its
            // deletion is relayed.
            if (e.ActionType == LibraryChangeAction.Delete || (e.File != null && _filter.IsMatch(e.File)))
            {
                // Copying the delegate first means that a handler removed between the test and the
                // call cannot leave a null to invoke. The inner arguments are passed on unchanged,
                // with this object as the sender.
                EventHandler<FilesChangedEventArgs> handler = _filesChanged;
                if (handler != null)
                {
                    handler(this, e);
                }
            }
        }

        private void Inner_FoldersChanged(object sender, FoldersChangedEventArgs e)
        {
            // Same rule as for files, except that the folder inside FolderData is the one tested,
            // and a missing FolderData or Folder counts as no match.
            if (e.ActionType == LibraryChangeAction.Delete || (e.FolderData != null && e.FolderData.Folder != null && _filter.IsMatch(e.FolderData.Folder)))
            {
                EventHandler<FoldersChangedEventArgs> handler = _foldersChanged;
                if (handler != null)
                {
                    handler(this, e);
                }
            }
        }
    }
}
