/*
 * Exposes the details of a OneDrive item as repository file and folder details, reading size and
 * times from the wrapped drive item. An info built without an item reports Supported false and
 * falls back to the base class values; the folder form of this serves the drive root. The full
 * name is rebuilt from prefix, account and the item's drive path, matching how OneDrive_Folder
 * forms its paths.
 */
using System;
using Seagull.CloudStorage.OneDrive;
using Seagull.Repository.Interfaces;

namespace Seagull.Repository.Repositories.OneDrive
{
    /// <summary>
    /// OneDrive file details.
    /// </summary>
    internal class OneDrive_FileInfo : RepositoryFileInfo, IOneDrive_FileInfo
    {
        private readonly SeagullOneDriveFile _file;

        public OneDrive_FileInfo()
        {
        }

        public OneDrive_FileInfo(SeagullOneDriveFile file, string accountName, string prefix)
        {
            _file = file;
            FullName = prefix + accountName + file.Path;
            Name = file.Name;
            // OneDrive is set to this instance, so the OneDrive-specific view is the object
            // itself.
            OneDrive = this;
        }

        public bool Supported
        {
            get { return _file != null; }
        }

        public override long Length
        {
            // The item's size is used whenever an item is wrapped; otherwise the base value is
            // returned.
            get { return _file == null ? base.Length : _file.Size; }
        }

        public override DateTime LastWriteTime
        {
            get { return _file == null ? base.LastWriteTime : _file.LastModified; }
            // A set value is stored in the base class and is returned only while no item is
            // wrapped.
            set { base.LastWriteTime = value; }
        }

        public override DateTime CreationTime
        {
            get { return _file == null ? base.CreationTime : _file.Created; }
            set { base.CreationTime = value; }
        }
    }

    /// <summary>
    /// OneDrive folder details; the drive root has no item of its own.
    /// </summary>
    internal class OneDrive_FolderInfo : RepositoryFolderInfo, IOneDrive_FolderInfo
    {
        private readonly SeagullOneDriveFile _folder;

        public OneDrive_FolderInfo()
        {
        }

        public OneDrive_FolderInfo(SeagullOneDriveFile folder, string accountName, string prefix)
        {
            _folder = folder;
            FullName = prefix + accountName + folder.Path;
            Name = folder.Name;
            OneDrive = this;
        }

        public bool Supported
        {
            // False for the root form, which wraps no item.
            get { return _folder != null; }
        }

        public override DateTime LastWriteTime
        {
            get { return _folder == null ? base.LastWriteTime : _folder.LastModified; }
            set { base.LastWriteTime = value; }
        }

        public override DateTime CreationTime
        {
            get { return _folder == null ? base.CreationTime : _folder.Created; }
            set { base.CreationTime = value; }
        }
    }
}
