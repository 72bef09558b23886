using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Seagull.Repository.FileTargets
{
    /// <summary>
    /// A container class for file based destinations: a path plus the file system it belongs to.
    /// </summary>
    [Serializable()]
    public class FileTarget
    {
        /// <summary>
        /// Defaults to a local file system, so FileSystem is never null after construction.
        /// </summary>
        public FileTarget()
        {
            FileSystem = new LocalFileSystem();
            Path = String.Empty;
        }

        [XmlElement(Type = typeof(DropboxFileSystem), ElementName = "FileSystem.Dropbox")]
        [XmlElement(Type = typeof(OneDriveFileSystem), ElementName = "FileSystem.OneDrive")]
        [XmlElement(Type = typeof(LibrarianFileSystem), ElementName = "FileSystem.Librarian")]
        [XmlElement(Type = typeof(LocalFileSystem), ElementName = "FileSystem.System")]
        [XmlElement(Type = typeof(FTPFileSystem), ElementName = "FileSystem.FTP")]
        [XmlElement(Type = typeof(VariableFileSystem), ElementName = "FileSystem.Variable")]
        [XmlElement(Type = typeof(AmazonS3FileSystem), ElementName = "FileSystem.AmazonS3")]
        [XmlElement(Type = typeof(SFTPFileSystem), ElementName = "FileSystem.SFTP")]
        [XmlElement(Type = typeof(WebDavFileSystem), ElementName = "FileSystem.WebDav")]
        public FileSystem FileSystem { get; set; }

        [XmlAttribute()]
        [DefaultValue("")]
        public string Path { get; set; }

        /// <summary>
        /// The FileSystem element is always written, even for the default local file system.
        /// </summary>
        public bool ShouldSerializeFileSystem()
        {
            return true;
        }

        public static bool IsPathNullOrWhiteSpace(FileTarget fileTarget)
        {
            return fileTarget == null || string.IsNullOrWhiteSpace(fileTarget.Path);
        }
    }
}
