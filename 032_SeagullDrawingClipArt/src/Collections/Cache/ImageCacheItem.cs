using System.Drawing;

namespace Seagull.Drawing.ClipArt.Collections.Cache
{
    /// <summary>
    /// Names a picture kept by a collection: a loaded image, or the size one is asked for. An
    /// image and a request get the same key when the image fits that size.
    /// </summary>
    public abstract class ImageCacheItem
    {
        protected string _name;
        protected Image _image;
        protected Size _desiredSize = Size.Empty;

        protected ImageCacheItem(string name, Image image)
        {
            _name = name;
            _image = image;
        }

        protected ImageCacheItem(string name, Size desiredSize)
        {
            _name = name;
            _desiredSize = desiredSize;
        }

        public abstract string GetKey();
    }
}
