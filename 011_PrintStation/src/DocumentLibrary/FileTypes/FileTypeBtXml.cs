using System;
using System.Windows.Media.Imaging;

namespace PrintStation.DocumentLibrary.FileTypes
{
    /// <summary>
    /// XML script type with sort order 2. Scripts have no thumbnail, so their image is the default.
    /// </summary>
    public class FileTypeBtXml : FileTypeBase
    {
        public FileTypeBtXml()
        {
            this.Extension = "btxml";
            this.DefaultImage = PrintStation.Controls.LabelBrowser.Core.DefaultImage.GetInstance("PrintStation.Controls.LabelBrowser.Icons.BTDOC.ico");
        }

        public override int SortOrder
        {
            get { return 2; }
        }

        public override BitmapSource CreateImage(string fullPath, out bool usingDefaultImage, out Exception e)
        {
            usingDefaultImage = true;
            e = null;
            return this.DefaultImage;
        }
    }
}
