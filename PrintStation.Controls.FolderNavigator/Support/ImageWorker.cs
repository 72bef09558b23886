using System.Collections.Generic;
using System.IO;
using System.Windows.Media.Imaging;

namespace PrintStation.Controls.FolderNavigator.Support
{
    /// <summary>
    /// Images embedded in this library, e.g. "PrintStation.Controls.FolderNavigator.Icons.Folder.png".
    /// </summary>
    public static class ImageWorker
    {
        private static readonly Dictionary<string, BitmapSource> _images = new Dictionary<string, BitmapSource>();

        /// <summary>
        /// The image of that resource name, loaded once and frozen so that any thread can use it;
        /// null when there is no such resource.
        /// </summary>
        public static BitmapSource GetImage(string resourceName)
        {
            lock (_images)
            {
                BitmapSource image;
                if (!_images.TryGetValue(resourceName, out image))
                {
                    using (Stream stream = typeof(ImageWorker).Assembly.GetManifestResourceStream(resourceName))
                    {
                        if (stream != null)
                        {
                            image = BitmapFrame.Create(stream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
                            image.Freeze();
                        }
                    }
                    _images[resourceName] = image;
                }
                return image;
            }
        }
    }
}
