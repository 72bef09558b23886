/*
 * Gives the repository a Dropbox file's full name, name, size and server change time, taken from
 * the client's file object. The parameterless constructor leaves no object, so Supported is false
 * and the base values are returned.
 */
using System;
using SBDropboxDataStorage;
using Seagull.Repository.Interfaces;

namespace Seagull.Repository.Repositories.Dropbox
{
    /// <summary>
    /// Dropbox file view over a SecureBlackbox file object.
    /// </summary>
    internal class Dropbox_FileInfo : RepositoryFileInfo, IDropbox_FileInfo
    {
        private readonly TElDropboxDataStorageFile _obj;

        public Dropbox_FileInfo()
        {
        }

        public Dropbox_FileInfo(TElDropboxDataStorageFile obj, string accountName, string prefix)
        {
            _obj = obj;
            FullName = prefix + accountName + obj.PathDisplay;
            Name = obj.Name;
            Dropbox = this;
        }

        public bool Supported
        {
            get { return _obj != null; }
        }

        public override long Length
        {
            get { return _obj == null ? base.Length : _obj.Size; }
        }

        /// <summary>
        /// The server's time of the last change (UTC).
        /// </summary>
        public override DateTime LastWriteTime
        {
            // A MinValue server time counts as unknown and falls back to the base value.
            get { return _obj == null || _obj.ServerModified == DateTime.MinValue ? base.LastWriteTime : _obj.ServerModified; }
            set { base.LastWriteTime = value; }
        }
    }
}
