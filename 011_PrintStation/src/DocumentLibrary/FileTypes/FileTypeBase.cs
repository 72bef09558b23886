using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using PrintStation.Commands;
using PrintStation.Controls.LabelBrowser.Core;
using PrintStation.Library.Graphics;
using Seagull.Drawing.Imaging;

namespace PrintStation.DocumentLibrary.FileTypes
{
    /// <summary>
    /// FileTypeBase is the abstract base class for all file types within the document browser. You create a subclass
    /// off of this to define how a particular type of file should appear within the document browser. You'll specifically
    /// be defining how this type of file creates its comment and what image it returns.
    /// </summary>
    public abstract class FileTypeBase
    {
        protected FileTypeBase()
        {
        }

        /// <summary>
        /// The sort order for the file type
        /// </summary>
        public abstract int SortOrder
        {
            get;
        }

        public string Extension
        {
            get;
            // Only this assembly can set it. Subclasses set it in their constructors without a
            // leading dot, e.g. "btw".
            internal set;
        }

        /// <summary>
        /// Provide an opportunity to create a different image for a given extension.
        /// </summary>
        /// <param name="fullPath">The full path.</param>
        /// <param name="usingDefaultImage">if set to <c>true</c> [using default image].</param>
        /// <returns>the created image</returns>
        public abstract System.Windows.Media.Imaging.BitmapSource CreateImage(string fullPath, out bool usingDefaultImage, out Exception e);


        /// <summary>
        /// Provide an opportunity to create a different image for a given extension.
        /// </summary>
        /// <param name="fullPath">The full path.</param>
        /// <param name="typeOfThumbnail">The type of thumbnail.</param>
        /// <param name="usingDefaultImage">if set to <c>true</c> [using default image].</param>
        /// <returns>the created image</returns>
        internal System.Windows.Media.Imaging.BitmapSource CreateImage(string fullPath, Thumbnail.FileType typeOfThumbnail, out bool usingDefaultImage, out Exception exception)
        {
            // Start from DefaultImage with usingDefaultImage true so that every failure path
            // returns the default. Only a successful conversion changes both.
            exception = null;
            System.Windows.Media.Imaging.BitmapSource createdImage = this.DefaultImage;
            usingDefaultImage = true;

            try
            {
                // The thumbnail is rendered as an ImageCreateSize square on a grey background,
                // then decoded at ImageDecodeSize. For FileTypeBtw that means rendering at 400 and
                // decoding at 85.
                using (Image img = Thumbnail.Create(fullPath, typeOfThumbnail, System.Drawing.Color.FromArgb(115, 115, 115),
                new System.Drawing.Size(this.ImageCreateSize, this.ImageCreateSize)))
                {
                    if (img == null)
                    {
                        // A null thumbnail is reported through exception, not thrown. The caller
                        // still receives DefaultImage.
                        exception = new NullReferenceException();
                    }
                    else
                    {
                        using (Bitmap bitmap = new Bitmap(img))
                        {
                            // Conversion errors here are swallowed without setting exception, so
                            // the caller sees a null exception while usingDefaultImage is true.
                            try
                            {
                                if (bitmap != null)
                                {
                                    System.Windows.Media.Imaging.BitmapImage image = ImageHelper.GetBitmapImage(bitmap, ImageFormat.Png);
                                    image.DecodePixelWidth = this.ImageDecodeSize;
                                    image.DecodePixelHeight = this.ImageDecodeSize;
                                    createdImage = image;
                                    usingDefaultImage = false;
                                }
                            }
                            catch
                            {
                                createdImage = this.DefaultImage;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Thumbnail failures are traced and handed back through exception, never rethrown.
                exception = ex;
                Trace.WriteLine("FileTypeBase exception: " + ex.Message);
            }

            return createdImage;
        }

        public PrintStation.Commands.ICommand OpenCommand { get; set; }

        public PrintStation.Commands.ICommand ExecuteCommand { get; set; }

        /// <summary>
        /// The base version ignores fullPath. Overrides can choose a command per file.
        /// </summary>
        public virtual PrintStation.Commands.ICommand GetExecuteCommand(string fullPath)
        {
            return this.ExecuteCommand;
        }

        public System.Windows.Media.Imaging.BitmapSource DefaultImage { get; set; }

        public virtual System.Windows.Media.Imaging.BitmapSource GetDefaultImage(string fullPath)
        {
            return this.DefaultImage;
        }

        /// <summary>
        /// Printable and openable depend only on whether the commands have been assigned.
        /// </summary>
        public bool IsPrintable
        {
            get
            {
                return !(this.ExecuteCommand == null);
            }
        }

        public bool IsOpenable
        {
            get
            {
                return !(this.OpenCommand == null);
            }
        }

        public string StringDescription { get; set; }

        public virtual string GetStringDescription(string fullPath)
        {
            return this.StringDescription;
        }

        public string StringDateModified { get; set; }

        public string StringFileSize { get; set; }

        public int ImageCreateSize { get; set; }

        public int ImageDecodeSize { get; set; }

        public bool IsDirectory { get; set; }

        /// <summary>
        /// The base type has no comment. Overrides report failures through e instead of throwing.
        /// </summary>
        public virtual string CreateComment(string fullPath, out Exception e)
        {
            e = null;
            return "";
        }

        /// <summary>
        /// Returns the path unchanged. FileTypeBtw passes every path through this before reading
        /// the comment.
        /// </summary>
        public virtual string ParseFullName(string fullPath)
        {
            return fullPath;
        }
    }
}
