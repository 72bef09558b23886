using System;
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
    /// Same pattern as RepositoryFolderInfo. Length throws NotSupportedException unless a storage
    /// type overrides it. Accessors for storages the file did not come from return fresh empty
    /// objects rather than null.
    /// </summary>
    public class RepositoryFileInfo : RepositoryItemInfo
    {
        ILocalFile_FileInfo _local;
        ILibrarian_FileInfo _librarian;
        IFtp_FileInfo _ftp;
        IDropbox_FileInfo _dropbox;
        IWebDav_FileInfo _webDav;
        IAmazonS3_FileInfo _amazonS3;
        IOneDrive_FileInfo _oneDrive;
       
        /// <summary>
        /// Gets File size of the current file.
        /// </summary>
        public virtual long Length
        {
            get { throw new NotSupportedException(); }
        }
        
        /// <summary>
        /// Gets LocalFile information supported by file in this FileSystem
        /// </summary>
        public ILocalFile_FileInfo Local
        {
            // When no view is set, every read builds a new default object.
            get { if (_local == null) return new Seagull.Repository.Repositories.FileSystem.FileSystem_FileInfo(); return _local; }
            internal set { _local = value; }
        }

        /// <summary>
        /// Gets Librarian information supported by file in this FileSystem
        /// </summary>
        public ILibrarian_FileInfo Librarian
        {
            get { if (_librarian == null)  return new Librarian_FileInfo(); return _librarian; }
            internal set { _librarian = value; }
        }

        /// <summary>
        /// Gets Ftp information supported by File in this FileSystem
        /// </summary>
        public IFtp_FileInfo Ftp
        {
            get { if (_ftp == null) return new Ftp_FileInfo(); return _ftp; }
            internal set { _ftp = value; }
        }

        /// <summary>
        /// Gets Dropbox information supported by File in this FileSystem
        /// </summary>
        public IDropbox_FileInfo Dropbox
        {
            get { if (_dropbox == null) return new Dropbox_FileInfo(); return _dropbox; }
            internal set { _dropbox = value; }
        }

        /// <summary>
        /// Gets WebDav information supported by File in this FileSystem
        /// </summary>
        public IWebDav_FileInfo WebDav
        {
            get { if (_webDav == null) return new WebDav_FileInfo(); return _webDav; }
            internal set { _webDav = value; }
        }

        /// <summary>
        /// Gets AmazonS3 information supported by File in this FileSystem
        /// </summary>
        public IAmazonS3_FileInfo AmazonS3
        {
            get { if (_amazonS3 == null) return new AmazonS3_FileInfo(); return _amazonS3; }
            internal set { _amazonS3 = value; }
        }

        /// <summary>
        /// Gets OneDrive information supported by File in this FileSystem
        /// </summary>
        public IOneDrive_FileInfo OneDrive
        {
            get { if (_oneDrive == null) return new OneDrive_FileInfo(); return _oneDrive; }
            internal set { _oneDrive = value; }
        }
    }
}
