using System;
using Seagull.IntegrationUI.Builder.Main.Properties;
using Seagull.Repository.FileTargets;

namespace Seagull.IntegrationUI.Builder.Main.Models.FileSystem
{
    using FileSystem = Seagull.Repository.FileTargets.FileSystem;
    /// <summary>
    /// A file source item
    /// </summary>
    public class FileSystemItem
    {
        /// <summary>
        /// Only read when FileSystem is null; see FileSystemTypeName.
        /// </summary>
        private string _fileSystemTypeName = string.Empty;

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="fileSystem">Mandatory file System</param>
        public FileSystemItem(FileSystem fileSystem)
        {
            //-- Check Parameters..

            if (fileSystem == null)
            {
                // Rejected here because GetFileSystemDisplayName calls GetType on the file system.
                throw new ArgumentNullException();
            }

            //-- Set Properties...

            FileSystem = fileSystem;
            // Types not listed in GetFileSystemDisplayName give an empty item name.
            ItemName = GetFileSystemDisplayName(FileSystem);
        }

        /// <summary>
        /// Builds an item with no FileSystem; the type is given only as text.
        /// </summary>
        public FileSystemItem(string itemName, string fileSystemTypeName)
        {
            ItemName = itemName;
            _fileSystemTypeName = fileSystemTypeName;
        }

        /// <summary>
        /// Gets or sets the name of the item.
        /// </summary>
        public string ItemName { get; set; }

        /// <summary>
        /// Gets or sets the name of the site.
        /// </summary>
        public string SiteName { get; set; }

        /// <summary>
        /// Gets or sets the file storage.
        /// </summary>
        /// <value>
        /// The file storage.
        /// </value>
        public FileSystem FileSystem { get; set; }

        /// <summary>
        /// Gets the display name.
        /// </summary>
        /// <value>
        /// The display name.
        /// </value>
        public string DisplayName
        {
            get
            {
                // Example: "Printer Drop (GDrive)..."
                if (!String.IsNullOrEmpty(SiteName))
                {
                    // For example, ItemName "Printer Drop" and SiteName "GDrive" give "Printer
                    // Drop (GDrive)".
                    return string.Format("{0} ({1})", ItemName, SiteName);
                }
                return ItemName;
            }
        }

        public string FileSystemTypeName
        {
            get
            {
                // A set FileSystem takes precedence over the stored name and returns its short
                // type name, such as "FTPFileSystem".
                if (FileSystem != null)
                {
                    return FileSystem.GetType().Name;
                }
                return _fileSystemTypeName;
            }
        }

        /// <summary>
        /// Check whether <see cref="ItemName"/> and <see cref="ItemName"/> are the same. If either item name value is unpopulated, then
        /// compares Type and <see cref="SiteName"/>
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        public bool AreEqual(FileSystemItem b)
        {
            // Check if other FileSystemItem isn't null
            if (ReferenceEquals(b, null)) return false;

            // If either side has a name, the names alone decide, compared ordinally and
            // case-sensitively, so "Drop" and "" are not equal.
            if (!string.IsNullOrWhiteSpace(ItemName) || !string.IsNullOrWhiteSpace(b.ItemName))
            {
                return string.Equals(ItemName, b.ItemName);
            }

            // Reached only when both item names are null or whitespace.
            return FileSystem.GetType() == b.FileSystem.GetType() &&
                   string.Equals(SiteName, b.SiteName);
        }

        /// <summary>
        /// Gets the file system display name based on file system type..
        /// </summary>
        /// <param name="fs">The FS.</param>
        /// <returns></returns>
        internal static string GetFileSystemDisplayName(FileSystem fs)
        {
            // Exact type checks, so a subclass of any of these types falls through to the empty
            // string.
            if (fs.GetType() == typeof(LocalFileSystem))
                return Resources.FileSystem_ComputerNetwork;
            if (fs.GetType() == typeof(LibrarianFileSystem))
                return Resources.FileSystem_Librarian;
            if (fs.GetType() == typeof(FTPFileSystem))
                return Resources.FileSystem_FTP;
            if (fs.GetType() == typeof(SFTPFileSystem))
                return Resources.FileSystem_SecureFTP;
            if (fs.GetType() == typeof(DropboxFileSystem))
                return Resources.FileSystem_Dropbox;
            if (fs.GetType() == typeof(WebDavFileSystem))
                return Resources.FileSystem_WebDav;
            if (fs.GetType() == typeof(AmazonS3FileSystem))
                return Resources.FileSystem_AmazonS3;
            if (fs.GetType() == typeof(OneDriveFileSystem))
                return Resources.FileSystem_OneDrive;
            return string.Empty;
        }

        /// <summary>
        /// return default directory in case None is selected for the applicable file picker. Used by LabelEditor and TemplateEditor
        /// </summary>
        /// <returns></returns>
        public string DefaultFilePath()
        {
            // Requires FileSystem to be set.
            return FileSystem.RootPath;
        }
    }
}
