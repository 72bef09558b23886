/*
 * Adapts System.IO FileInfo and DirectoryInfo to the repository's detail types. A wrapped instance
 * serves its name, size and times from the System.IO object and points Local at itself. The
 * parameterless form holds nothing: Supported is false, reads fall back to the base values, and
 * setting a time throws NotSupportedException through the private Info guard. Values are whatever
 * the System.IO object last loaded, since nothing here reloads it.
 */
using System;
using System.IO;
using Seagull.Repository.Interfaces;

namespace Seagull.Repository.Repositories.FileSystem
{
    /// <summary>
    /// Local file details. One made without a file is empty and not supported.
    /// </summary>
    public class FileSystem_FileInfo : RepositoryFileInfo, ILocalFile_FileInfo
    {
        private readonly FileInfo _info;

        public FileSystem_FileInfo()
        {
        }

        public FileSystem_FileInfo(FileInfo info)
        {
            // The caller must pass a FileInfo; a null one throws at info.Name.
            _info = info;
            Name = info.Name;
            FullName = info.FullName;
            Local = this;
        }

        public bool Supported
        {
            // Tells only whether a FileInfo was given, not whether the file exists.
            get { return _info != null; }
        }

        public string DirectoryName
        {
            get { return _info == null ? null : _info.DirectoryName; }
        }

        public override long Length
        {
            // FileInfo.Length throws for a missing file, unlike the base fallback used without
            // one.
            get { return _info == null ? base.Length : _info.Length; }
        }

        public override DateTime LastWriteTime
        {
            get { return _info == null ? base.LastWriteTime : _info.LastWriteTime; }
            // Setting a time writes it to the file on disk through FileInfo; without a file, Info
            // throws.
            set { Info.LastWriteTime = value; }
        }

        public override DateTime CreationTime
        {
            get { return _info == null ? base.CreationTime : _info.CreationTime; }
            set { Info.CreationTime = value; }
        }

        public override DateTime LastAccessTime
        {
            get { return _info == null ? base.LastAccessTime : _info.LastAccessTime; }
            set { Info.LastAccessTime = value; }
        }

        private FileInfo Info
        {
            get
            {
                // Guard that makes every setter fail for the empty form while the getters fall
                // back.
                if (_info == null)
                    throw new NotSupportedException();
                return _info;
            }
        }
    }

    /// <summary>
    /// Local folder details. One made without a folder is empty and not supported.
    /// </summary>
    public class FileSystem_DirectoryInfo : RepositoryFolderInfo, ILocalFile_FolderInfo
    {
        private readonly DirectoryInfo _info;

        public FileSystem_DirectoryInfo()
        {
        }

        public FileSystem_DirectoryInfo(DirectoryInfo info)
        {
            // The caller must pass a DirectoryInfo; a null one throws at info.Name.
            _info = info;
            Name = info.Name;
            FullName = info.FullName;
            Local = this;
        }

        public bool Supported
        {
            get { return _info != null; }
        }

        public override DateTime LastWriteTime
        {
            get { return _info == null ? base.LastWriteTime : _info.LastWriteTime; }
            // Setting a time writes it to the folder on disk; without a folder, Info throws.
            set { Info.LastWriteTime = value; }
        }

        public override DateTime CreationTime
        {
            get { return _info == null ? base.CreationTime : _info.CreationTime; }
            set { Info.CreationTime = value; }
        }

        public override DateTime LastAccessTime
        {
            get { return _info == null ? base.LastAccessTime : _info.LastAccessTime; }
            set { Info.LastAccessTime = value; }
        }

        private DirectoryInfo Info
        {
            get
            {
                if (_info == null)
                    throw new NotSupportedException();
                return _info;
            }
        }
    }
}
