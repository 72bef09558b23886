using System;
using System.Windows.Media.Imaging;
using PrintStation.Controls.FolderNavigator.Support;

namespace PrintStation.DocumentLibrary.FileTypes
{
    /// <summary>
    /// The type of every folder, sorted before all documents. It has no execute command: clicking a
    /// folder opens it.
    /// </summary>
    public class FileTypeFolder : FileTypeBase
    {
        public FileTypeFolder()
        {
            this.Extension = string.Empty;
            this.IsDirectory = true;
            this.DefaultImage = ImageWorker.GetImage("PrintStation.Controls.FolderNavigator.Icons.Folder.png");
        }

        public override int SortOrder
        {
            get { return 0; }
        }

        public override BitmapSource CreateImage(string fullPath, out bool usingDefaultImage, out Exception e)
        {
            usingDefaultImage = true;
            e = null;
            return this.DefaultImage;
        }
    }
}
