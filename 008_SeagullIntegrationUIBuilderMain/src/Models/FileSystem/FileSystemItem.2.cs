namespace Seagull.IntegrationUI.Builder.Main.Models.FileSystem
{
    using System;

    using Seagull.IntegrationUI.Builder.Main.Properties;
    using Seagull.Repository.FileTargets;
    using Seagull.Framework.Extensions;

    /// <summary>
    /// Information about a file system location
    /// </summary>
    public class FileSystemItem
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FileSystemItem"/> class.
        /// </summary>
        /// <param name="fileSystem">The file system.</param>
        public FileSystemItem(FileSystem fileSystem) 
        {
            if (fileSystem == null)
            {
                throw new ArgumentNullException();
            }

            this.FileSystem = fileSystem;
            this.ItemName = GetFileSystemDisplayName(this.FileSystem);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Builder.Main.Models.FileSystem.FileSystemItem"/> class.
        /// </summary>
        /// <param name="itemName">Name of the item.</param>
        public FileSystemItem(string itemName)
        {
            // This item has no FileSystem, so its FileSystemTypeName is "AddNewFileSystem".
            // DefaultFilePath would throw on it.
            this.ItemName = itemName;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the name of the item.
        /// </summary>
        /// <value>
        /// The name of the item.
        /// </value>
        public string ItemName { get; set; }

        /// <summary>
        /// Gets or sets the name of the site.
        /// </summary>
        /// <value>
        /// The name of the site.
        /// </value>
        public string SiteName { get; set; }

        /// <summary>
        /// Gets or sets the file system.
        /// </summary>
        /// <value>
        /// The file system.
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
                if (!string.IsNullOrEmpty(this.SiteName))
                {
                    // A site name, when present, is shown in parentheses, as in "FTP (Main)".
                    return string.Format("{0} ({1})", this.ItemName, this.SiteName);
                }
                
                return this.ItemName;
            }
        }

        /// <summary>
        /// Gets the name of the file system type.
        /// </summary>
        /// <value>
        /// The name of the file system type.
        /// </value>
        /// <remarks>
        /// This is the the name for the image to display in the menu item, and will be the xkey in XAML.
        /// </remarks>
        public string FileSystemTypeName
        {
            get 
            {
                // Only this constructor leaves FileSystem set; items created from a name alone
                // leave it null.
                if (this.FileSystem != null)
                {
                    // The runtime type name serves as the image resource key, so renaming a file
                    // system class changes the key used in XAML.
                    return this.FileSystem.GetType().Name;
                }

                return "AddNewFileSystem";                    
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Determines whether the two <see cref="FileSystemItem"/> instances are the same.
        /// </summary>
        /// <param name="b">What to compare to.</param>
        /// <returns>
        ///   <c>true</c> if the two are the same, otherwise <c>false</c>.
        /// </returns>
        public bool AreEqual(FileSystemItem b)
        {
            if (object.ReferenceEquals(b, null))
            {
                return false;
            }

            // If either item has a non-blank name, only the names are compared, so items that
            // share a name are equal regardless of type or site.
            if (!string.IsNullOrWhiteSpace(this.ItemName) || !string.IsNullOrWhiteSpace(b.ItemName))
            {
                return string.Equals(this.ItemName, b.ItemName);
            }
            else
            {
                // This branch is reached only when both names are blank. It expects both items to
                // have a FileSystem.
                return (this.FileSystem.GetType() == b.FileSystem.GetType()) &&
                    string.Equals(this.SiteName, b.SiteName);
            }
        }

        /// <summary>
        /// Gets the display name.
        /// </summary>
        /// <param name="fs">The file system.</param>
        /// <returns>The display name.</returns>
        private string GetFileSystemDisplayName(FileSystem fs)
        {
            // Exact type matches are used, so a subclass of any of these types gets no display
            // name.
            if (fs.GetType() == typeof(LocalFileSystem))
            {
                return Properties.Resources.FileSystem_ComputerNetwork;
            }
            else if (fs.GetType() == typeof(LibrarianFileSystem))
            {
                return Properties.Resources.FileSystem_Librarian;
            }
            else if (fs.GetType() == typeof(FTPFileSystem))
            {
                return Properties.Resources.FileSystem_FTP;
            }
            else if (fs.GetType() == typeof(SFTPFileSystem))
            {
                return Properties.Resources.FileSystem_SecureFTP;
            }
            else if (fs.GetType() == typeof(DropboxFileSystem))
            {
                return Properties.Resources.FileSystem_Dropbox;
            }
            else if (fs.GetType() == typeof(WebDavFileSystem))
            {
                return Properties.Resources.FileSystem_WebDav;
            }

            // Unrecognized file system types get an empty name.
            return string.Empty;
        }

        /// <summary>
        /// Provides the default file system path for the file system of an item
        /// </summary>
        /// <returns>the default file system path for the file system of an item</returns>
        public string DefaultFilePath()
        {
            return this.FileSystem.RootPath;
        }

        #endregion
    }
}
