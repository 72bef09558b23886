/*
 * Describes btw documents for the document browser: a fixed default icon, thumbnails produced
 * through the shared base helper, and comments read from the file by LabelFormatThumbnail.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using PrintStation.Controls.LabelBrowser.Core;
using Seagull.BarTender.Print;
using Seagull.Drawing.Imaging;

namespace PrintStation.DocumentLibrary.FileTypes
{
    public class FileTypeBtw : FileTypeBase
    {
        public FileTypeBtw()
        {
            this.Extension = "btw";
            this.DefaultImage = PrintStation.Controls.LabelBrowser.Core.DefaultImage.GetInstance("PrintStation.Controls.LabelBrowser.Icons.BTDOC.ico");
            // Thumbnails are rendered at 400 by 400 and then decoded down to 85 pixels square by
            // the base helper.
            this.ImageCreateSize = 400;
            this.ImageDecodeSize = 85;
        }
        
        public override int SortOrder
        {
            get
            {
                return 1;
            }
        }

        public override System.Windows.Media.Imaging.BitmapSource CreateImage(string fullPath, out bool usingDefaultImage, out Exception exception)
        {
            // Passes the zero value of Thumbnail.FileType. The base helper starts from
            // DefaultImage and keeps it, with usingDefaultImage true, if the thumbnail cannot be
            // made.
            return this.CreateImage(fullPath, default(Thumbnail.FileType), out usingDefaultImage, out exception);
        }

        private System.Windows.Media.Imaging.BitmapImage GetBitMapImage(Bitmap sourceBitmap, ImageFormat sourceImageFormat)
        {
            System.Windows.Media.Imaging.BitmapImage bitmapImage = new System.Windows.Media.Imaging.BitmapImage();
            using (MemoryStream imageStream = new MemoryStream())
            {
                sourceBitmap.Save(imageStream, sourceImageFormat);
                bitmapImage.BeginInit();
                // The bytes are copied into a second stream, so the image does not depend on
                // imageStream, which is disposed when the using block ends.
                bitmapImage.StreamSource = new MemoryStream(imageStream.ToArray());
                bitmapImage.EndInit();
            }

            return bitmapImage;
        }

        public override string CreateComment(string fullPath, out Exception exception)
        {
            exception = null;
            string pathName = this.ParseFullName(fullPath);

            try
            {
                // Null and empty comments both come back as "". Failures are reported through the
                // out parameter instead of being thrown, so callers must check it.
                string comment = LabelFormatThumbnail.GetComment(pathName);

                if(string.IsNullOrEmpty(comment))
                {
                    comment = "";
                }
                
                return comment;
            }
            catch (Exception ex)
            {
                exception = ex;
                return "";
            }
        }
    }
}
