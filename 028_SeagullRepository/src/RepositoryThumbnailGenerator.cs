using System.Drawing;
using Seagull.Drawing.Imaging;

namespace Seagull.Repository
{
    /// <summary>
    /// <see cref="RepositoryThumbnailGenerator"/> extends the Repository with the ability to generate thumbnails and previews
    /// of all the FileSystem the Repository supports previewing.
    /// </summary>
    public class RepositoryThumbnailGenerator : IThumbnailGenerator
    {
        /// <summary>
        /// Gets the thumbnail image for the file indiciated by the file path
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="backgroundColor"></param>
        /// <param name="thumbnailSize"></param>
        /// <returns>A Bitmap with the thumbnail image</returns>
        /// <remarks>Returns null if thumbnail preview is not available.</remarks>
        public Bitmap GetThumbnailImage(string filePath, Color backgroundColor, SizeF thumbnailSize)
        {
            // Any failure, including back ends that do not implement previews, returns null as the
            // remarks promise.
            try
            {
                var repositoryFile = RepositoryFile.FromPath(filePath, null);
                // SizeF.ToSize truncates, so 63.9 x 47.5 becomes 63 x 47. A preview that is not a
                // Bitmap also yields null.
                return repositoryFile.GetPreview(thumbnailSize.ToSize(), backgroundColor) as Bitmap;
            }
            catch
            {
                return null;
            }
        }
    }
}
