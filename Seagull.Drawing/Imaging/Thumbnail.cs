using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

namespace Seagull.Drawing.Imaging
{
    /// <summary>
    /// Makes thumbnail images of files.
    /// </summary>
    public static class Thumbnail
    {
        /// <summary>
        /// The kind of file a thumbnail is made of.
        /// </summary>
        public enum FileType
        {
            /// <summary>
            /// A document whose thumbnail is the picture stored in the file.
            /// </summary>
            Document
        }

        /// <summary>
        /// The file's picture drawn to fit the size, centered on the background color; null when
        /// the file holds no picture that can be read.
        /// </summary>
        public static Image Create(string fileName, FileType fileType, Color backgroundColor, Size size)
        {
            using (Stream stream = File.OpenRead(fileName))
            {
                Image picture;
                try
                {
                    picture = Image.FromStream(stream);
                }
                catch (Exception ex) when (ex is ArgumentException || ex is OutOfMemoryException)
                {
                    // GDI+ reports a file that is no picture either way.
                    return null;
                }

                using (picture)
                {
                    double scale = Math.Min((double)size.Width / picture.Width, (double)size.Height / picture.Height);
                    int width = Math.Max(1, (int)(picture.Width * scale));
                    int height = Math.Max(1, (int)(picture.Height * scale));
                    Bitmap thumbnail = new Bitmap(size.Width, size.Height);
                    using (Graphics graphics = Graphics.FromImage(thumbnail))
                    {
                        graphics.Clear(backgroundColor);
                        graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        graphics.DrawImage(picture, (size.Width - width) / 2, (size.Height - height) / 2, width, height);
                    }
                    return thumbnail;
                }
            }
        }
    }
}
