using System;
using System.Windows.Media.Imaging;

namespace PrintStation.DocumentLibrary.FileTypes
{
    /// <summary>
    /// Batch file type with sort order 3. Batches have no thumbnail, so their image is the default.
    /// </summary>
    public class FileTypeBtBatch : FileTypeBase
    {
        public FileTypeBtBatch()
        {
            this.Extension = "btbat";
            this.DefaultImage = PrintStation.Controls.LabelBrowser.Core.DefaultImage.GetInstance("PrintStation.Controls.LabelBrowser.Icons.BTDOC.ico");
        }

        public override int SortOrder
        {
            get { return 3; }
        }

        public override BitmapSource CreateImage(string fullPath, out bool usingDefaultImage, out Exception e)
        {
            usingDefaultImage = true;
            e = null;
            return this.DefaultImage;
        }
    }
}
