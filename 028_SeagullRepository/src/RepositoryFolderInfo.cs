using System.IO;
using Seagull.Repository.Interfaces;
using Seagull.Repository.Repositories.AmazonS3;
using Seagull.Repository.Repositories.Dropbox;
using Seagull.Repository.Repositories.Ftp;
using Seagull.Repository.Repositories.Librarian;
using Seagull.Repository.Repositories.OneDrive;
using Seagull.Repository.Repositories.WebDav;

namespace Seagull.Repository
{
    /// <summary>
    /// Each storage accessor returns the storage-specific view when this folder came from that
    /// storage. Otherwise it returns a fresh empty instance, so callers never get null. The empty
    /// Librarian and Dropbox instances report Supported as false.
    /// </summary>
    public class RepositoryFolderInfo : RepositoryItemInfo
    {
        ILocalFile_FolderInfo _localInfo;
        ILibrarian_FolderInfo _librarianInfo;
        IFtp_FolderInfo _ftpInfo;
        IDropbox_FolderInfo _dropboxInfo;
        IWebDav_FolderInfo _webDavInfo;
        IAmazonS3_FolderInfo _amazonS3Info;
        IOneDrive_FolderInfo _oneDriveInfo;
        
        /// <summary>
        /// Gets LocalFile information supported by Folder in this FileSystem
        /// </summary>
        public ILocalFile_FolderInfo Local
        {
            // When no view is set, every read builds a new object, so two reads do not return the
            // same instance. Storage classes fill these in by assigning themselves.
            get { if (_localInfo == null) return new Seagull.Repository.Repositories.FileSystem.FileSystem_DirectoryInfo(); return _localInfo; }
            internal set { _localInfo = value; }
        }

        /// <summary>
        /// Gets Librarian information supported by Folder in this FileSystem
        /// </summary>
        public ILibrarian_FolderInfo Librarian
        {
            get { if (_librarianInfo == null) return new Librarian_DirectoryInfo(); return _librarianInfo; }
            internal set { _librarianInfo = value; }
        }

        /// <summary>
        /// Gets Ftp information supported by Folder in this FileSystem
        /// </summary>
        public IFtp_FolderInfo Ftp
        {
            get { if (_ftpInfo == null) return new Ftp_FolderInfo(); return _ftpInfo; }
            internal set { _ftpInfo = value; }
        }

        /// <summary>
        /// Gets Dropbox information supported by Folder in this FileSystem
        /// </summary>
        public IDropbox_FolderInfo Dropbox
        {
            get { if (_dropboxInfo == null) return new Dropbox_FolderInfo(); return _dropboxInfo; }
            internal set { _dropboxInfo = value; }
        }

        /// <summary>
        /// Gets WebDav information supported by Folder in this FileSystem
        /// </summary>
        public IWebDav_FolderInfo WebDav
        {
            get { if (_webDavInfo == null) return new WebDav_FolderInfo(); return _webDavInfo; }
            internal set { _webDavInfo = value; }
        }

        /// <summary>
        /// Gets AmazonS3 information supported by File in this FileSystem
        /// </summary>
        public IAmazonS3_FolderInfo AmazonS3
        {
            get { if (_amazonS3Info == null) return new AmazonS3_FolderInfo(); return _amazonS3Info; }
            internal set { _amazonS3Info = value; }
        }

        /// <summary>
        /// Gets OneDrive information supported by File in this FileSystem
        /// </summary>
        public IOneDrive_FolderInfo OneDrive
        {
            get { if (_oneDriveInfo == null) return new OneDrive_FolderInfo(); return _oneDriveInfo; }
            internal set { _oneDriveInfo = value; }
        }
    }
}
