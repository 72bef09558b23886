using System.Drawing;

namespace Seagull.Drawing.Imaging
{
    /// <summary>
    /// Makes thumbnail images of the files of one kind of storage.
    /// </summary>
    public interface IThumbnailGenerator
    {
        /// <summary>
        /// The thumbnail of the file at <paramref name="filePath"/> on the background color, or null
        /// when none can be made.
        /// </summary>
        Bitmap GetThumbnailImage(string filePath, Color backgroundColor, SizeF thumbnailSize);
    }
}
