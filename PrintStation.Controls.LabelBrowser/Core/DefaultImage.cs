using System.Collections.Generic;
using System.IO;
using System.Windows.Media.Imaging;

namespace PrintStation.Controls.LabelBrowser.Core
{
    /// <summary>
    /// The images embedded in this library that stand for items without a preview, e.g.
    /// "PrintStation.Controls.LabelBrowser.Icons.BTDOC.ico".
    /// </summary>
    public static class DefaultImage
    {
        private static readonly Dictionary<string, BitmapSource> _images = new Dictionary<string, BitmapSource>();

        /// <summary>
        /// The image of that resource name, loaded once and frozen so that any thread can use it;
        /// null when there is no such resource.
        /// </summary>
        public static BitmapSource GetInstance(string resourceName)
        {
            lock (_images)
            {
                BitmapSource image;
                if (!_images.TryGetValue(resourceName, out image))
                {
                    using (Stream stream = typeof(DefaultImage).Assembly.GetManifestResourceStream(resourceName))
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
