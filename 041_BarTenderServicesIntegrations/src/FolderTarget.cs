namespace BarTender.Services.Integrations
{
    using System.ComponentModel;
    using System.Xml.Serialization;

    /// <summary>
    /// Defines properties about a folder to be created.
    /// </summary>
    public class FolderTarget
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FolderTarget" /> class.
        /// </summary>
        public FolderTarget()
        {
            // Local by default. ShouldSerializeFileSystem leaves this connector out of the XML,
            // and XML without a FileSystem element keeps it on reading.
            this.FileSystem = new LocalFileSystem();
            this.Path = string.Empty;
        }

        /// <summary>
        /// Gets the folder file system connector.
        /// </summary>
        [XmlElement(typeof(WebDavFileSystem), ElementName = "FileSystem.WebDav")]
        [XmlElement(typeof(VariableFileSystem), ElementName = "FileSystem.Variable")]
        [XmlElement(typeof(DropboxFileSystem), ElementName = "FileSystem.Dropbox")]
        [XmlElement(typeof(OneDriveFileSystem), ElementName = "FileSystem.OneDrive")]
        [XmlElement(typeof(LocalFileSystem), ElementName = "FileSystem.System")]
        [XmlElement(typeof(FTPFileSystem), ElementName = "FileSystem.FTP")]
        [XmlElement(typeof(LibrarianFileSystem), ElementName = "FileSystem.Librarian")]
        [XmlElement(typeof(SFTPFileSystem), ElementName = "FileSystem.SFTP")]
        [XmlElement(typeof(AmazonS3FileSystem), ElementName = "FileSystem.AmazonS3")]
        public FileSystem FileSystem { get; set; }

        /// <summary>
        /// Gets or sets the path of the folder.
        /// </summary>
        [DefaultValue("")]
        [XmlAttribute]
        public string Path { get; set; }

        /// <summary>
        /// Determines whether the UI should serialize <see cref="FileSystem" />.
        /// </summary>
        /// <returns><c>true</c> if it has a file system connector, <c>false</c> otherwise.</returns>
        public bool ShouldSerializeFileSystem()
        {
            // Only a non-local connector is written, under the element name that matches its type,
            // for example FileSystem.FTP for FTPFileSystem.
            return !(this.FileSystem is LocalFileSystem);
        }
    }
}
