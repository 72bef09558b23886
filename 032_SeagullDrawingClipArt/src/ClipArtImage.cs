/*
 * Wraps one search result for data binding and fetches its preview and thumbnail pictures only
 * when they are first read. The first read of Preview or Thumbnail asks the search controller for
 * a picture of a fixed size. It returns a placeholder container in the Downloading state at once.
 * The controller later calls back with an image or null, and the placeholder is replaced by a
 * Valid or Invalid container and PropertyChanged is raised. For the preview, optional delegates
 * are also queued on the dispatcher so a consumer can act on the finished or failed download.
 */
using System.ComponentModel;
using System.Drawing;

using Seagull.Drawing.ClipArt.Browser;
using Seagull.Drawing.ClipArt.Collections;
using System.Windows.Threading;

namespace Seagull.Drawing.ClipArt
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ClipArtImage : INotifyPropertyChanged
    {
        #region Member Variables
        /// <summary>
        /// Fetches pictures on worker threads. It calls back either through its parent control or
        /// directly from the worker thread.
        /// </summary>
        private ImageSearchController _controller;
        private PictureCollectionItem _item;
        /// <summary>
        /// Passed only with the first request and then cleared, so a refresh bypasses the caches
        /// once.
        /// </summary>
        private bool _thumbnailRefresh;
        private bool _previewRefresh;
        private Dispatcher _dispatcher;
        private ClipArtImageContainer _preview;
        private ClipArtImageContainer _thumbnail;
        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
        #region Constructors
        private string _previewUri = string.Empty;
        private string _thumbnailUri = string.Empty;
        /// <summary>
        /// Instances come only from FromPictureCollectionItem, which sets the item and the
        /// controller that every property reads.
        /// </summary>
        private ClipArtImage(Dispatcher dispatcher) { _dispatcher = dispatcher; }

        /// <summary>
        /// Disposes the images held by the current containers when the object is collected.
        /// </summary>
        ~ClipArtImage()
        {
            if (_preview != null && _preview.Image != null)
                _preview.Image.Dispose();

            if (_thumbnail != null && _thumbnail.Image != null)
                _thumbnail.Image.Dispose();
        } 

        public static ClipArtImage FromPictureCollectionItem(Dispatcher dispatcher, PictureCollectionItem item, ImageSearchController controller)
        {
            return ClipArtImage.FromPictureCollectionItem(dispatcher, item, controller, false);
        }

        public static ClipArtImage FromPictureCollectionItem(Dispatcher dispatcher, PictureCollectionItem item, ImageSearchController controller, bool refresh)
        {
            ClipArtImage newPic = new ClipArtImage(dispatcher);
            newPic._item = item;
            newPic._controller = controller;
            newPic._thumbnailRefresh = refresh;
            newPic._previewRefresh = refresh;
            return newPic;
        }

        #endregion

        #region Properties

        #region Callbacks
        public delegate void DownloadImageCompleted(Image image);
        public delegate void DownloadImageFailed(Image image);

        public DownloadImageCompleted DownloadImageCompletedCallBack
        {
            get;
            set;
        }

        public DownloadImageFailed DownloadImageFailedCallBack
        {
            get;
            set;
        }
        #endregion

        public string Name
        {
            get { return _item.Name; }
        }
        #region Preview
        // store lock objects so we don't have to keep allocating
        private static object _previewLock = new object();
        /// <summary>
        /// These locks are static, so each one is shared by every instance: preview work on one
        /// image waits for preview work on any other image.
        /// </summary>
        private static object _thumbnailLock = new object();

        public string PreviewUri
        {
            get { return _item.PreviewUri; }
        }
        /// <returns>An Image object containing the image. Note the returned value can be null.</returns>
        public ClipArtImageContainer Preview
        {
            get
            {
                lock (_previewLock)
                {
                    if (_preview == null)
                    {
                        // If this is the first time asking for a preview, request from image controller
                        _controller.GetImagePreviewForItem(_item, new Size(1600, 1600), _previewRefresh, 
                            new OnImagePreview(PreviewImageCallback));
                        // The lock is still held here, so the callback, which takes the same lock,
                        // cannot store its result until after this placeholder is set.
                        _preview = new ClipArtImageContainer(null, ClipArtImageContainer.State.Downloading);
                        // Only the first read sends a request, because _preview is never set back
                        // to null.
                        _previewRefresh = false;
                    }
                    return _preview;
                }
            }
        }
        #endregion
        #region Thumbail
        public string ThumbnailUri
        {
            get { return _item.ThumbnailUri; }
        }
        /// <returns>A lower quality -- but smaller image -- containing the image. Note the returned value can be null.</returns>
        public ClipArtImageContainer Thumbnail
        {
            get
            {
                lock (_thumbnailLock)
                {
                    // Works like Preview, but at 200 by 200, which the Open Clip Art collection
                    // serves from its small rendering.
                    if (_thumbnail == null)
                    {
                        // If this is the first time asking for a thumbnail, request from image controller
                        _controller.GetImagePreviewForItem(_item, new Size(200, 200), _thumbnailRefresh,
                            new OnImagePreview(ThumbnailImageCallback));
                        _thumbnail = new ClipArtImageContainer(null, ClipArtImageContainer.State.Downloading);
                        _thumbnailRefresh = false;
                    }
                    return _thumbnail;
                }
            }
        }
        #endregion

        /// <summary>
        /// Runs on the UI thread when the controller has a parent control, and otherwise on a
        /// worker thread.
        /// </summary>
        private void PreviewImageCallback(Image preview)
        {
            Image toRaise = null;
            lock(_previewLock)
            {
                _preview = new ClipArtImageContainer(preview,
                    preview != null ? ClipArtImageContainer.State.Valid : ClipArtImageContainer.State.Invalid);
                // Raised inside the lock, so a handler that reads Preview gets the new container.
                OnPropertyChanged("Preview");
                if (preview == null)
                {
                    if (DownloadImageFailedCallBack != null)
                        _dispatcher.BeginInvoke(DispatcherPriority.Normal, DownloadImageFailedCallBack, null);
                }
                else
                    if (DownloadImageCompletedCallBack != null)
                    {
                        // The consumer gets a clone, so it can dispose its copy while the
                        // container keeps the original.
                        toRaise = preview.Clone() as Image;
                        _dispatcher.BeginInvoke(DispatcherPriority.Normal, DownloadImageCompletedCallBack, toRaise);
                    }
            }
        }

        private void ThumbnailImageCallback(Image preview)
        {
            lock (_thumbnailLock)
            {
                _thumbnail = new ClipArtImageContainer(preview,
                    preview != null ? ClipArtImageContainer.State.Valid : ClipArtImageContainer.State.Invalid);
                OnPropertyChanged("Thumbnail");
            }
        }

        /// <summary>
        /// Replays the result of a preview that has already arrived. Valid calls the completed
        /// delegate with the stored image itself, not a clone. Invalid calls the failed delegate
        /// with null. A missing or still-downloading preview does nothing here, and
        /// PreviewImageCallback raises the delegates when the picture arrives.
        /// </summary>
        public void DownloadImage()
        {
            if (_preview != null && _preview.ImageState == ClipArtImageContainer.State.Valid && DownloadImageCompletedCallBack != null)
                DownloadImageCompletedCallBack(_preview.Image);
            if (_preview != null && _preview.ImageState == ClipArtImageContainer.State.Invalid && DownloadImageFailedCallBack != null)
                DownloadImageFailedCallBack(null);
        }
        #region Additional Metadata
        /// <summary>
        /// Returns an empty string when the item has no metadata or no such key. A stored value
        /// that is not a string comes back as null. The keys read below are the ones
        /// OpenClipArtItem fills in.
        /// </summary>
        private string GetMetaData(string key)
        {
            if (_item.MetaData != null && _item.MetaData.ContainsKey(key))
                return _item.MetaData[key] as string;
            return string.Empty;
        }

        public string Author
        {
            get { return GetMetaData("creator"); }
        }

        public string Created
        {
            get { return GetMetaData("pubDate"); }
        }

        public string Description
        {
            get { return GetMetaData("description"); }
        }

        public string Link
        {
            get { return GetMetaData("link"); }
        }
        #endregion

        #endregion

        /// <summary>
        /// Copies the handler first, so an unsubscribe on another thread between the check and the
        /// call cannot leave it null.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
