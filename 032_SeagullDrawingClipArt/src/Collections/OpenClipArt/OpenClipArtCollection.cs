using System;

using System.Drawing;

using Seagull.Drawing.ClipArt.Collections.Cache;
using System.Runtime.Serialization;

namespace Seagull.Drawing.ClipArt.Collections.OpenClipArt
{
    /// <summary>
    /// The id is part of the key, so two pictures with the same name do not share a cache entry.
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
        /// A key built from a loaded image repeats its larger side. For example, a 200x150 image
        /// named "cat" with id 7 gives "cat_7_200x200". A key built from a desired 1600x1600 size
        /// gives "cat_7_1600x1600". With neither an image nor a size, this throws.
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

    #region JSON classes
    /// <summary>
    /// The DataMember names must match the JSON field names of the search response. The C# member
    /// names are free to differ.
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
        /// <summary>
        /// Paging details of the response: the total result count, the number of pages, and the
        /// page this response holds.
        /// </summary>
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

    /// <summary>
    /// Links to the source SVG and to its rendered PNG variants.
    /// </summary>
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
