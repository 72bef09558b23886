using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Seagull.Drawing.ClipArt.Collections
{
    /// <summary>
    /// Runs a search on every collection on the thread pool. When a parent control is given,
    /// results, cancels and finishes are passed to that control's thread through BeginInvoke;
    /// otherwise they are raised on the worker thread.
    /// </summary>
    public class ImageSearchController
    {
        #region Member Variables
        private List<IPictureCollection> _collections;
        private Control _parent; //If _parent is null, invoke instead of BeginInvoke on delegates
        private ImageSearchCanceler _currentCanceler;
        private int _resultLimit;
        private int _currentResultNumber;
        #endregion

        #region Events
        public event SearchResults OnSearchResultUpdate;
        public event EventHandler OnSearchCanceled;
        public event OnFinishEventHandler OnSearchFinished;
        #endregion

        #region Constructors
        /// <summary>
        /// The handlers read _parent only when an event fires, so setting it after
        /// InitializeCollections still applies to them.
        /// </summary>
        public ImageSearchController(Control parentControl)
        {
            _collections = new List<IPictureCollection>();
            InitializeCollections(_collections);
            _parent = parentControl;
            _currentCanceler = null;
        }

        private void InitializeCollections(List<IPictureCollection> collectionList)
        {
            IPictureCollection openClipArtCollection = new Collections.OpenClipArt.OpenClipArtCollection();
            PrepareIPictureCollection(openClipArtCollection);
            // add collection to list
            collectionList.Add(openClipArtCollection);
        }

        private void PrepareIPictureCollection(IPictureCollection collection)
        {
            if (collection != null)
            {
                collection.OnUpdateResults += new SearchResults(OnSearchResults);
                collection.OnCancel += new EventHandler(collection_OnCancel);
                collection.OnFinish += new OnFinishEventHandler(collection_OnFinish);
            }
        }

        /// <summary>
        /// This runs on a collection's worker thread.
        /// </summary>
        void collection_OnFinish(object sender, OnFinishEventArgs e)
        {
            if (_parent != null)
            {
                if (OnSearchFinished != null)
                    _parent.BeginInvoke(OnSearchFinished, this, e);
            }
            else
            {
                if (OnSearchFinished != null)
                    OnSearchFinished(this, e);
            }
        }

        /// <summary>
        /// This call be called if a collection is still updating after a subsequent search request
        /// came in. We respond by telling the window that we're done with one of our
        /// collections.
        /// </summary>
        void collection_OnCancel(object sender, EventArgs e)
        {
            if (_parent != null)
            {
                // Called with no arguments, Control.BeginInvoke passes the control as sender and
                // EventArgs.Empty. The direct path below passes this controller instead.
                if (OnSearchCanceled != null)
                    _parent.BeginInvoke(OnSearchCanceled);
            }
            else
            {
                if (OnSearchCanceled != null)
                    OnSearchCanceled(this, new EventArgs());
            }
        }

        /// <summary>
        /// A value of 0 means no limit.
        /// </summary>
        public int ResultLimit
        {
            get { return _resultLimit; }
            set { _resultLimit = value; }
        }

        public int NumberOfCurrentResults
        {
            get { return _currentResultNumber; }
        }

        #endregion
        #region Properties

        // default size
        private System.Drawing.Size _previewImageSize = System.Drawing.Size.Empty;
        public System.Drawing.Size PreviewImageSize
        {
            get { return _previewImageSize; }
            set { _previewImageSize = value; }
        }

        #endregion

        #region Methods
        public void AddNewCollection(IPictureCollection newCollection)
        {
            if (newCollection != null)
            {
                PrepareIPictureCollection(newCollection);

                lock (_collections)
                {
                    _collections.Add(newCollection);
                }
            }
        }

        /// <summary>
        /// The major function of this class. This function ques a search of all our 
        /// IPictureCollections. As IPictureCollections complete ther search, the 
        /// Search controller passes the results up to the Clip Art Browser.
        /// </summary>
        /// <param name="searchTerm">the search term passed to each picture collection</param>
        public void Search(string searchTerm, bool refresh)
        {
            // StopSearches runs before _currentCanceler is replaced, so it cancels the previous
            // search, not the new one.
            _currentResultNumber = 0;
            // first cancel any current searches
            StopSearches();
            // create a new cancel object to pass our new threaded searches
            ImageSearchCanceler currentCanceler = new ImageSearchCanceler();
            // start a new threaded search of each Image Collection
            lock (_collections)
            {
                foreach (IPictureCollection collection in _collections)
                {
                    // Every collection gets its own argument array, but all of them share one
                    // canceler, so a single Cancel stops the whole search.
                    object[] data = new object[3] { searchTerm, refresh, currentCanceler };
                    ThreadPool.QueueUserWorkItem(new WaitCallback(collection.StartSearch), data);
                }
            }
            // This is assigned only after every search is queued. A StopSearches call before this
            // line reaches the old canceler.
            _currentCanceler = currentCanceler;
        }

        /// <summary>
        /// This function responds to search requests from our IPictureCollections. 
        /// ImageSearchController passes this information up to the Clip Art browser
        /// window so it can be inserted into the PictureCollectionItem List.
        /// </summary>
        /// <param name="e">the Picture collection items returned by a collection search</param>
        private void OnSearchResults(object sender, OnSearchResultsEventArgs e)
        {
            // The count also includes batches that were never delivered. The batch that reaches
            // the limit is discarded. For example, with a limit of 100 and 90 results shown, a
            // batch of 10 makes 100, so the searches stop and those 10 never appear.
            _currentResultNumber += e.ResultSet.Count;
            if (ResultLimit != 0 && _currentResultNumber >= ResultLimit)
            {
                StopSearches();
                return;
            }
            
            if (OnSearchResultUpdate != null)
            {
                // The UI thread receives a fresh list rather than the list the collection filled.
                List<PictureCollectionItem> results = new List<PictureCollectionItem>();
                results.AddRange(e.ResultSet.ToArray());
                if (_parent != null)
                    _parent.BeginInvoke(OnSearchResultUpdate, this, new OnSearchResultsEventArgs(e.SearchTerm, e.Refreshed, results));
                else
                    OnSearchResultUpdate(this, new OnSearchResultsEventArgs(e.SearchTerm, e.Refreshed, results));
            }
        } 


        /// <summary>
        /// Retreives a preview image for a specific ipicture collection.
        /// </summary>
        /// <param name="data">A array of objects, these object should be in the form:
        /// (PictureCollectionItem)item, (Size)size, (bool)refresh.
        /// A OnImagePreview function should also be passed to return the generated image</param>
        private void GetImagePrewiewForIPictureCollectionItem(object data)
        {
            // The layout is fixed by GetImagePreviewForItem: item, size, refresh, callback. This
            // runs on a thread-pool thread, and GetPreviewImage blocks it. Each collection that
            // accepts the item calls the callback once, so the callback can fire more than once.
            object[] objArray = data as object[];
            PictureCollectionItem item = objArray[0] as PictureCollectionItem;
            Size size = (Size)objArray[1];
            bool refresh = (bool)objArray[2];
            OnImagePreview callback = objArray[3] as OnImagePreview;
            if (item != null && callback != null && size != Size.Empty)
            {
                foreach (IPictureCollection collection in _collections)
                {
                    if (collection.IsOfCollectionItemType(item))
                    {
                        Image preview = collection.GetPreviewImage(item, refresh, size);
                        if(_parent != null)
                            _parent.BeginInvoke(callback, preview);
                        else
                            callback(preview);
                        
                    }
                }
            }

        }

        /// <summary>
        /// An empty desiredSize falls back to PreviewImageSize. Empty sizes, or a null item or
        /// callback, throw on the calling thread before anything is queued.
        /// </summary>
        public void GetImagePreviewForItem(PictureCollectionItem item, Size desiredSize, bool refresh, OnImagePreview callback)
        {
            if (callback != null && item != null)
            {
                object[] data = new object[4];
                data[0] = item;
                if (desiredSize == System.Drawing.Size.Empty)
                {
                    if (_previewImageSize != System.Drawing.Size.Empty)
                        data[1] = _previewImageSize;
                    else
                        throw new System.ArgumentNullException("Both desiredSize and _previewImageSize are empty");
                }
                else
                    data[1] = desiredSize;
                data[2] = refresh;
                data[3] = callback;
                ThreadPool.QueueUserWorkItem(new WaitCallback(GetImagePrewiewForIPictureCollectionItem), data);
            }
            else
                throw new Exception("Null argument passed to GetImagePreviewForItem");
        }

        /// <summary>
        /// Cancel all current threaded searches
        /// </summary>
        public void StopSearches()
        {
            if (_currentCanceler != null)
            {
                _currentCanceler.Cancel();
            }
        }

        #endregion
    }
}
