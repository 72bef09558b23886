/*
 * Supplies clip art from the Open Clip Art Library to the search controller. StartSearch runs on a
 * thread-pool thread and downloads the JSON result pages one after another. It turns each entry
 * that has an svg block into an item, raises OnUpdateResults once per page, and ends with either
 * OnCancel or OnFinish. GetPreviewImage picks the small or the large PNG rendering by the
 * requested size and scales it to fit. It caches the scaled bitmap under a key built from name, id
 * and size, and hands out clones. Downloads use a cache policy that follows the refresh flag.
 */
using System;

using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Cache;

using Seagull.Drawing.ClipArt.Collections.Cache;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace Seagull.Drawing.ClipArt.Collections.OpenClipArt
{
    /// <summary>
    /// Cache item whose key includes the numeric id, so two pictures with the same title get
    /// separate entries.
    /// </summary>
    public class OpenClipArtImageCacheItem : ImageCacheItem
    {
        private int _id;
        public OpenClipArtImageCacheItem(string name, Image previewImage, int id) : base(name, previewImage)   
        {
            _id = id;
        }

        public OpenClipArtImageCacheItem(string name, Size desiredSize, int id) :base(name, desiredSize)
        {
            _id = id;
        }

        /// <summary>
        /// With an image, the key uses the image's larger side twice; otherwise it uses the desired
        /// width and height. Example: a 400 by 300 picture fitted into 200 by 200 becomes 200 by
        /// 150 and gives name_7_200x200. A later 200 by 200 lookup for id 7 builds the same key, so
        /// stored and looked-up keys agree for square sizes.
        /// </summary>
        public override string GetKey()
        {
            if (_image != null)
            {
                int maxDimension = Math.Max(_image.Size.Width, _image.Size.Height);
                return _name + "_" + _id + "_" + maxDimension.ToString() + "x" + maxDimension.ToString();
            }
            else if (_desiredSize != Size.Empty)
                return _name + "_" + _id + "_" + _desiredSize.Width.ToString() + "x" + _desiredSize.Height.ToString();
            else
                throw new System.Exception("ImageCacheItem: Could not generate key because both image and desiredSize are not valid");
        }
    }

    /// <summary>
    /// The clip art of the public Open Clip Art Library, searched through its JSON search service
    /// one page of results at a time. Pictures are its PNG renderings of each SVG, fitted to the
    /// size asked for and kept in memory unless a refresh is asked for.
    /// </summary>
    public class OpenClipArtCollection : IPictureCollection
    {
        /// <summary>
        /// Placeholders are the escaped search term, the page number starting at 1, and the page
        /// size.
        /// </summary>
        private const string SearchAddress = "https://openclipart.org/search/json/?query={0}&page={1}&amount={2}";
        private const int PageSize = 50;
        // Sizes up to this use the small rendering.
        private const int ThumbnailSize = 200;

        /// <summary>
        /// Keyed by GetKey and guarded by locking the dictionary itself. It holds the scaled
        /// originals, which are never handed out directly.
        /// </summary>
        private readonly Dictionary<string, Image> _cache = new Dictionary<string, Image>();

        public event SearchResults OnUpdateResults;
        public event EventHandler OnCancel;
        public event OnFinishEventHandler OnFinish;

        /// <summary>
        /// Reports each page of results until the last page, a cancel or an error.
        /// </summary>
        public void StartSearch(object data)
        {
            object[] args = (object[])data;
            string term = (string)args[0];
            bool refresh = (bool)args[1];
            ImageSearchCanceler canceler = (ImageSearchCanceler)args[2];
            Exception error = null;
            try
            {
                // pages starts at 1, so the first page is fetched unless the search is already
                // cancelled; each reply then sets the real page count. Example: a reply reporting
                // 3 pages leads to fetching pages 1, 2 and 3. A cancel stops the loop before the
                // next page.
                for (int page = 1, pages = 1; page <= pages && !canceler.IsCanceled; page++)
                {
                    OpenClipArtCollectionData result;
                    using (MemoryStream json = new MemoryStream(Download(string.Format(SearchAddress, Uri.EscapeDataString(term), page, PageSize), refresh)))
                    {
                        result = (OpenClipArtCollectionData)new DataContractJsonSerializer(typeof(OpenClipArtCollectionData)).ReadObject(json);
                    }
                    // A reply without info sets pages to 0, which ends the loop after this page.
                    pages = result.information == null ? 0 : result.information.Pages;
                    // Entries without an svg block are skipped, because OpenClipArtItem reads its
                    // addresses from that block. A missing payload gives an empty page, which is
                    // still reported.
                    List<PictureCollectionItem> items = (result.payload ?? new Payload[0]).Where(p => p.svg != null)
                        .Select(p => (PictureCollectionItem)new OpenClipArtItem(p)).ToList();
                    SearchResults results = OnUpdateResults;
                    // A page that arrives after a cancel is dropped.
                    if (!canceler.IsCanceled && results != null)
                        results(this, new OnSearchResultsEventArgs(term, refresh, items));
                }
            }
            catch (Exception e) when (e is WebException || e is SerializationException)
            {
                // Only network and JSON errors are caught here. The error is passed on with
                // OnFinish.
                error = e;
            }

            // Exactly one closing event is raised. OnCancel is raised when the search was
            // cancelled. Otherwise OnFinish is raised with the term and the error, which is null
            // on success.
            if (canceler.IsCanceled)
            {
                EventHandler cancel = OnCancel;
                if (cancel != null)
                    cancel(this, EventArgs.Empty);
            }
            else
            {
                OnFinishEventHandler finish = OnFinish;
                if (finish != null)
                    finish(this, new OnFinishEventArgs(term, error));
            }
        }

        /// <summary>
        /// Each caller gets its own copy, as the result images dispose theirs.
        /// </summary>
        public Image GetPreviewImage(PictureCollectionItem item, bool refresh, Size size)
        {
            OpenClipArtItem clipArt = item as OpenClipArtItem;
            if (clipArt == null)
                return null;

            Image image;
            lock (_cache)
            {
                // A cache hit is returned as a clone without any download. Refresh skips the
                // lookup, so the picture is downloaded again and its entry replaced.
                if (!refresh && _cache.TryGetValue(new OpenClipArtImageCacheItem(item.Name, size, clipArt.Id).GetKey(), out image))
                    return (Image)image.Clone();
            }
            try
            {
                // Sizes up to 200 in both directions use the thumbnail rendering and larger sizes
                // use the full PNG, so 200 by 200 thumbnails and 1600 by 1600 previews come from
                // different files.
                string address = size.Width <= ThumbnailSize && size.Height <= ThumbnailSize ? item.ThumbnailUri : clipArt.PngUri;
                // Image.FromStream throws ArgumentException for data that is not an image. That
                // exception, like a WebException, makes this method return null, which
                // ClipArtImage turns into an Invalid container.
                using (Image downloaded = Image.FromStream(new MemoryStream(Download(address, refresh))))
                {
                    image = Fit(downloaded, size);
                }
            }
            catch (Exception e) when (e is WebException || e is ArgumentException)
            {
                return null;
            }
            // No lock is held during the download, so two callers that miss the same key can both
            // download; the later store replaces the earlier one.
            lock (_cache)
            {
                _cache[new OpenClipArtImageCacheItem(item.Name, image, clipArt.Id).GetKey()] = image;
            }
            return (Image)image.Clone();
        }

        public bool IsOfCollectionItemType(PictureCollectionItem item)
        {
            return item is OpenClipArtItem;
        }

        private static byte[] Download(string address, bool refresh)
        {
            using (WebClient client = new WebClient())
            {
                // When refresh is asked for, Reload fetches from the server instead of from any
                // cached copy. Otherwise Default lets the system cache answer.
                client.CachePolicy = new RequestCachePolicy(refresh ? RequestCacheLevel.Reload : RequestCacheLevel.Default);
                return client.DownloadData(address);
            }
        }

        /// <summary>
        /// The image scaled, keeping its proportions, so that it just fits into the size.
        /// </summary>
        private static Image Fit(Image image, Size size)
        {
            // The smaller ratio makes the whole picture fit. Example: 2400 by 1200 into 1600 by
            // 1600 gives min(0.667, 1.333), so the result is 1600 by 800.
            double scale = Math.Min((double)size.Width / image.Width, (double)size.Height / image.Height);
            // Math.Max(1, ...) keeps a very thin picture from having a side that rounds to zero,
            // which Bitmap rejects.
            Bitmap fitted = new Bitmap(Math.Max(1, (int)Math.Round(image.Width * scale)), Math.Max(1, (int)Math.Round(image.Height * scale)));
            using (Graphics graphics = Graphics.FromImage(fitted))
            {
                graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                graphics.DrawImage(image, 0, 0, fitted.Width, fitted.Height);
            }
            return fitted;
        }

        /// <summary>
        /// A result: the SVG as its picture, the PNG renderings for the previews.
        /// </summary>
        private class OpenClipArtItem : PictureCollectionItem
        {
            public OpenClipArtItem(Payload payload)
            {
                int id;
                // An id that does not parse leaves Id at 0.
                int.TryParse(payload.ID, out id);
                Id = id;
                Name = payload.Title;
                PreviewUri = payload.svg.ImageUri;
                ThumbnailUri = payload.svg.ThumbnailUri;
                // The lossy full-size PNG is preferred, and the 2400 pixel rendering is the
                // fallback.
                PngUri = payload.svg.PngFullLossy ?? payload.svg.Png2400px;
                MetaData["creator"] = payload.DrawnBy ?? payload.Uploader;
                MetaData["pubDate"] = payload.Created;
                MetaData["description"] = payload.Description;
                MetaData["link"] = payload.DetailLink;
            }

            public int Id { get; private set; }

            public string PngUri { get; private set; }
        }
    }

    #region JSON classes
    /// <summary>
    /// Shapes of the JSON reply for DataContractJsonSerializer. Members map by their DataMember
    /// names, and fields missing from a reply stay null or 0.
    /// </summary>
    [DataContract]
    public class OpenClipArtCollectionData
    {
        [DataMember(Name = "msg")]
        public string msg { get; set; }

        [DataMember(Name = "info")]
        public Information information {get;set;}

        [DataMember(Name = "payload")]
        public Payload[] payload;
    }

    [DataContract]
    public class Information
    {
        [DataMember(Name = "results")]
        public int Results { get; set; }

        [DataMember(Name = "pages")]
        public int Pages { get; set; }

        [DataMember(Name = "current_page")]
        public int CurrentPage { get; set; }
    }
    
    [DataContract]
    public class Comments
    {
        [DataMember(Name = "author")]
        public String Author { get; set; }

        [DataMember(Name = "text")]
        public String Text { get; set; }

        [DataMember(Name = "date")]
        public String Date { get; set; }

        [DataMember(Name = "last_edit")]
        public String Last_edit { get; set; }
    }

    [DataContract]
    public class SVG
    {
        [DataMember(Name = "url")]
        public String ImageUri { get; set; }

        [DataMember(Name = "png_thumb")]
        public String ThumbnailUri { get; set; }

        [DataMember(Name = "png_full_lossy")]
        public String PngFullLossy { get; set; }

        [DataMember(Name = "png_2400px")]
        public String Png2400px { get; set; }
    }

    [DataContract]
    public class Payload
    {
        [DataMember(Name = "id")]
        public string ID { get; set; }

        [DataMember(Name = "created")]
        public string Created { get; set; }

        [DataMember(Name = "title")]
        public string Title { get; set; }

        [DataMember(Name = "uploader")]
        public string Uploader { get; set; }

        [DataMember(Name = "drawn_by")]
        public string DrawnBy { get; set; }

        [DataMember(Name = "total_favorites")]
        public int TotalFavorites { get; set; }

        [DataMember(Name = "description")]
        public string Description { get; set; }

        [DataMember(Name = "tags")]
        public string Tags { get; set; }

        [DataMember(Name = "downloaded_by")]
        public int DownloadedBy { get; set; }

        [DataMember(Name = "detail_link")]
        public string DetailLink { get; set; }

        [DataMember(Name = "comments")]
        public Comments[] comments;
        
        [DataMember(Name = "svg")]
        public SVG svg;
    }
    #endregion

}
