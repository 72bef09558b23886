using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Media.Imaging;
using PrintStation.Controls.FolderNavigator.Support;
using PrintStation.DocumentLibrary;
using PrintStation.DocumentLibrary.FileTypes;
using PrintStation.Library.Graphics;
using Seagull.Repository;

namespace PrintStation.UI.Controls
{
    /// <summary>
    /// Loads the preview image, comment and information of browser items and folder tree nodes on
    /// a worker thread and hands them to the item's thread.
    /// </summary>
    public static class DocumentItemWorker
    {
        /// <summary>
        /// A document item gets the image and comment of its file type and its information text; a
        /// folder item or folder node gets the folder's preview when the repository has one. Other
        /// items are left as they are. Failures are traced and leave the item unchanged.
        /// </summary>
        public static void GetPreviewAndComment(object item)
        {
            try
            {
                DocumentBrowserItem browserItem = item as DocumentBrowserItem;
                FolderNode node = item as FolderNode;
                if (browserItem != null)
                {
                    LoadBrowserItem(browserItem);
                }
                else if (node != null)
                {
                    LocationData location = node.Data as LocationData;
                    BitmapSource preview = location == null ? null : FolderPreview(location.Folder);
                    if (preview != null)
                    {
                        node.Dispatcher.BeginInvoke(new Action(() => node.Image = preview));
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("DocumentItemWorker exception: " + ex.Message);
            }
        }

        private static void LoadBrowserItem(DocumentBrowserItem item)
        {
            RepositoryItem repositoryItem = item.Data as RepositoryItem;
            if (repositoryItem == null)
            {
                return;
            }

            string information = new DocumentInfomationFormatter().GenerateDocumentInformation(repositoryItem);
            RepositoryFile file = repositoryItem as RepositoryFile;
            if (file != null)
            {
                if (file.FileInfo == null || !file.FileInfo.Custom.ContainsKey("FileType"))
                {
                    return;
                }

                FileTypeBase fileType = file.FileInfo.Custom.GetPropertyValue<FileTypeBase>("FileType");
                bool usingDefaultImage;
                Exception exception;
                BitmapSource image = Freeze(fileType.CreateImage(file.FullName, out usingDefaultImage, out exception));
                string comment = fileType.CreateComment(file.FullName, out exception);
                item.Dispatcher.BeginInvoke(new Action(() =>
                {
                    item.Image = image;
                    item.Comment = comment;
                    item.DocumentInformation = information;
                }));
            }
            else
            {
                BitmapSource preview = FolderPreview(repositoryItem as RepositoryFolder);
                item.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (preview != null)
                    {
                        item.Image = preview;
                    }
                    item.DocumentInformation = information;
                }));
            }
        }

        private static BitmapSource FolderPreview(RepositoryFolder folder)
        {
            Image preview = folder == null ? null : folder.GetPreview();
            if (preview == null)
            {
                return null;
            }

            using (preview)
            using (Bitmap bitmap = new Bitmap(preview))
            {
                return Freeze(ImageHelper.GetBitmapImage(bitmap, ImageFormat.Png));
            }
        }

        /// <summary>
        /// Images made here go to another thread, which needs them frozen.
        /// </summary>
        private static BitmapSource Freeze(BitmapSource image)
        {
            if (image != null && !image.IsFrozen && image.CanFreeze)
            {
                image.Freeze();
            }
            return image;
        }
    }
}
