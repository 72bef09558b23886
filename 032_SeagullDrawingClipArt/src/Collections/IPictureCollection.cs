using System;
using System.Collections.Generic;
using System.Drawing;

namespace Seagull.Drawing.ClipArt.Collections
{
    /// <summary>
    /// Raised with a batch of results of a search.
    /// </summary>
    public delegate void SearchResults(object sender, OnSearchResultsEventArgs e);

    /// <summary>
    /// Raised when a search has ended without being canceled.
    /// </summary>
    public delegate void OnFinishEventHandler(object sender, OnFinishEventArgs e);

    /// <summary>
    /// Receives a requested preview image; null when none could be had.
    /// </summary>
    public delegate void OnImagePreview(Image image);

    /// <summary>
    /// A source of pictures that can be searched. ImageSearchController runs StartSearch on the
    /// thread pool and GetPreviewImage on a pool thread, so both may block.
    /// </summary>
    public interface IPictureCollection
    {
        /// <summary>
        /// Raised with each batch of results found.
        /// </summary>
        event SearchResults OnUpdateResults;

        /// <summary>
        /// Raised instead of OnFinish when the search's canceler was canceled.
        /// </summary>
        event EventHandler OnCancel;

        event OnFinishEventHandler OnFinish;

        /// <summary>
        /// Searches; data is an object array: (string)search term, (bool)refresh (bypass what
        /// was kept from earlier searches), (ImageSearchCanceler)canceler.
        /// </summary>
        void StartSearch(object data);

        /// <summary>
        /// The item's picture fitted into the size; null when it cannot be had.
        /// </summary>
        Image GetPreviewImage(PictureCollectionItem item, bool refresh, Size size);

        /// <summary>
        /// Whether the item was found by this collection.
        /// </summary>
        bool IsOfCollectionItemType(PictureCollectionItem item);
    }

    public class OnSearchResultsEventArgs : EventArgs
    {
        public OnSearchResultsEventArgs(string searchTerm, bool refreshed, List<PictureCollectionItem> resultSet)
        {
            SearchTerm = searchTerm;
            Refreshed = refreshed;
            ResultSet = resultSet;
        }

        public string SearchTerm { get; private set; }

        /// <summary>
        /// Whether the search was a refresh; the pictures of its results are then fetched anew.
        /// </summary>
        public bool Refreshed { get; private set; }

        public List<PictureCollectionItem> ResultSet { get; private set; }
    }

    public class OnFinishEventArgs : EventArgs
    {
        public OnFinishEventArgs(string searchTerm, Exception error)
        {
            SearchTerm = searchTerm;
            Error = error;
        }

        public string SearchTerm { get; private set; }

        /// <summary>
        /// Why the search stopped early (no connection, an answer that could not be read); null
        /// when it went through.
        /// </summary>
        public Exception Error { get; private set; }
    }

    /// <summary>
    /// Shared by the collections of one search; a new search cancels the one before.
    /// </summary>
    public class ImageSearchCanceler
    {
        private volatile bool _isCanceled;

        public bool IsCanceled
        {
            get { return _isCanceled; }
        }

        public void Cancel()
        {
            _isCanceled = true;
        }
    }

    /// <summary>
    /// One picture found by a collection. MetaData holds "creator", "pubDate", "description" and
    /// "link" (its web page) when the collection knows them.
    /// </summary>
    public class PictureCollectionItem
    {
        public PictureCollectionItem()
        {
            MetaData = new Dictionary<string, object>();
        }

        public string Name { get; set; }

        /// <summary>
        /// Where the picture itself (SVG) is.
        /// </summary>
        public string PreviewUri { get; set; }

        public string ThumbnailUri { get; set; }

        public Dictionary<string, object> MetaData { get; private set; }
    }
}
