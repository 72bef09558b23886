using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;

namespace PrintStation.Library.Graphics
{
    public static class ImageHelper
    {
        /// <summary>
        /// The bitmap as a WPF image, encoded in the given format and read in full at once.
        /// </summary>
        public static BitmapImage GetBitmapImage(Bitmap bitmap, ImageFormat format)
        {
            BitmapImage image = new BitmapImage();
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Save(stream, format);
                stream.Position = 0;
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = stream;
                image.EndInit();
            }
            return image;
        }
    }
}
