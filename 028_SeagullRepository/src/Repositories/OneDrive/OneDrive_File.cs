/*
 * Represents one OneDrive file as a repository file. It keeps the full prefixed path in _path and
 * that URI's local path in _referencePath, which is what the OneDrive client is called with. The
 * client's file handle in _fileObject and the details in _fileInfo are loaded lazily by Refresh,
 * which most operations call first when no handle is held. Reads and writes move the whole file
 * through a MemoryStream: appending reads the old content and writes everything back, and moving
 * is a copy followed by deleting the source. Not-found and "File Exists" errors from the client
 * are turned into repository exceptions.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Drawing;
using System.IO;
using Seagull.Repository.Exceptions;
using Seagull.CloudStorage.OneDrive;
using Seagull.Repository.Properties;

namespace Seagull.Repository.Repositories.OneDrive
{
    class OneDrive_File : RepositoryFile
    {
        SeagullOneDriveClient _oneDriveClient = null;
        /// <summary>
        /// Client handle, null until Refresh or a write fetches it, and null again after Delete.
        /// </summary>
        SeagullOneDriveFile _fileObject = null;
        string _path;
        string _referencePath;
        OneDrive_FileInfo _fileInfo = null;
        string _prefix = string.Empty;

        /// <summary>
        /// Each instance made from a path gets its own client for the account named in that path; a
        /// path without an account throws.
        /// </summary>
        public OneDrive_File(string path, RepositorySettings settings)
            : base(path, settings)
        {
            _oneDriveClient = new SeagullOneDriveClient();
            _oneDriveClient.AccountName = SeagullOneDriveClient.GetAccountNameFromUriString(path);
            if (string.IsNullOrWhiteSpace(_oneDriveClient.AccountName))
            {
                throw new RepositoryException(Resources.Msg_FilePath_Invalid, path);
            }
            _path = path;
            UpdateName();
        }

        /// <summary>
        /// Wraps a file the client has already returned and shares that client. A path that already
        /// carries a OneDrive or cloud prefix is kept as it is; otherwise the prefix and account
        /// are put in front of the client path.
        /// </summary>
        internal OneDrive_File(SeagullOneDriveFile file, string prefix, SeagullOneDriveClient client, RepositorySettings settings)
            :base(file.Name, settings)
        {
            _oneDriveClient = client;
            if(Path.HasOneDrivePrefix(file.Path) || Path.HasCloudPrefix(file.Path))
            {
                _path = file.Path;
            }
            else
            {
                _path = string.Format("{0}{1}{2}", prefix, client.AccountName, file.Path);
            }
            UpdateName();

        }

        public override RepositoryFileInfo FileInfo
        {
            get { 
                // Loaded on first read by Refresh, which throws when the file is missing.
                if(_fileInfo == null)
                {
                    Refresh(_path, null);
                }
                return _fileInfo;
            }
            internal set
            {
                // Only OneDrive_FileInfo is accepted; null or any other type throws
                // ArgumentException.
                if (value is OneDrive_FileInfo)
                {
                    _fileInfo = value as OneDrive_FileInfo;
                }
                else
                {
                    throw new ArgumentException();
                }
            }
        }


        #region Properties

        /// <summary>
        /// Not implemented.
        /// </summary>
        public override string Comment
        {
            get { throw new NotImplementedException(); }
        }
        
        /// <summary>
        /// Not implemented.
        /// </summary>
        public override bool Hidden
        {
            get{ return false; }
            internal set { throw new NotImplementedException(); }
        }

        public override string TargetName
        {
            get { return _path; }
        }
        #endregion

        #region Methods

        public override void Refresh(CancellationToken? cancelToken)
        {
            Refresh(_path, cancelToken);
        }

        public override byte[] ReadAllBytes(CancellationToken? cancelToken)
        {
            // Fetches the handle first so that its Size is known.
            if(_fileObject == null)
            {
                Refresh(cancelToken);
            }
            return Helpers.AsyncTaskHelper.RunFuncAsync<byte[]>(() =>
                {
                    // The buffer is sized from the handle's Size and wrapped by a MemoryStream,
                    // which fills it in place and cannot grow past that length.
                    byte[] ret = new byte[_fileObject.Size];
                    using (MemoryStream str = new MemoryStream(ret))
                    {
                        _fileObject.Read(str);
                    }
                    return ret;
                }, cancelToken);
        }

        public override string ReadAllText(Encoding encoding, CancellationToken? cancelToken, bool shareRead = true)
        {
            // Decodes the whole file at once with the given encoding.
            return encoding.GetString(ReadAllBytes(cancelToken));
        }

        public override void WriteAllText(string data, Encoding encoding, CancellationToken? cancelToken)
        {
            WriteAllBytes(encoding.GetBytes(data));
        }

        public override void WriteAllBytes(byte[] data, CancellationToken? cancelToken)
        {
                Helpers.AsyncTaskHelper.RunActionAsync(() => 
                {
                    
                    try
                    {
                        if (_fileObject == null)
                        {
                            // A missing handle is fetched here with the flag set to true, while
                            // lookups elsewhere pass false; this is the one path that does not go
                            // through Refresh.
                            _fileObject = _oneDriveClient.GetFile(_referencePath, true);
                        }
                        // Null data is written as empty content.
                        using (MemoryStream sourceFile = new MemoryStream(data == null ? new byte[0] : data))
                        {
                            _fileObject.Write(sourceFile);
                        }
                        // Info is rebuilt from the handle after the write so the cached details
                        // follow the written object.
                        _fileInfo = new OneDrive_FileInfo(_fileObject, SeagullOneDriveClient.GetAccountNameFromUriString(_path), _prefix);

                    }
                    catch(Exception ex)
                    {
                        // Any failure is reported as a RepositoryException that carries the
                        // original exception as its inner exception.
                        throw new RepositoryException(string.Format("Could not write the data to the target file. Details: {0}", ex.Message), ex);
                    }
                }, cancelToken);
        }

        public override void AppendText(string data, Encoding encoding, CancellationToken? cancelToken)
        {
            AppendBytes(encoding.GetBytes(data));
        }

        public override void AppendBytes(byte[] data, CancellationToken? cancelToken)
        {
            if (_fileObject == null)
            {
                Refresh(cancelToken);
            }
            // Appending rewrites the file: the old bytes are read, joined with the new ones and
            // written back in one piece. With 3 old bytes and 2 new ones the result holds 5 bytes,
            // with the new bytes starting at offset 3.
            var originalData = ReadAllBytes(cancelToken);
            Helpers.AsyncTaskHelper.RunActionAsync(() =>
            {
                byte[] completeData = new byte[originalData.LongLength + data.LongLength];
                originalData.CopyTo(completeData, 0);
                data.CopyTo(completeData, originalData.Length);
                using (MemoryStream sourceFile = new MemoryStream(completeData))
                {
                    _fileObject.Write(sourceFile);
                }
            },cancelToken);
        }

        public override string Rename(string newFileName, CancellationToken? cancelToken, bool overwrite)
        {
            if (_fileObject == null)
            {
                this.Refresh(cancelToken);
            }

            string newPath = Helpers.AsyncTaskHelper.RunFuncAsync<string>(() =>
                {
                    // The new name is placed in the directory of _path, and the target's local
                    // path is checked before renaming.
                    string directory = Path.GetDirectory(_path);
                    string destination = Path.Combine(directory, newFileName);

                    string localDestination = new Uri(destination).LocalPath;

                    if (this.Exists(localDestination))
                    {
                        // An existing target is deleted when overwrite is set; otherwise the
                        // rename is refused.
                        if (overwrite)
                        {
                            SeagullOneDriveFile fileToDelete = _oneDriveClient.GetFile(localDestination, false);
                            fileToDelete.Delete();
                        }
                        else
                        {
                            throw new RepositoryException(string.Format(Resources.Msg_FileSystem_FileExists, destination));
                        }
                    }
                    _fileObject.Rename(newFileName);
                    // The new full path is built from the prefix, the account and the path the
                    // handle reports after renaming.
                    return string.Format("{0}{1}{2}", _prefix, _oneDriveClient.AccountName, _fileObject.Path);

                }, cancelToken);

            // Refresh repoints _path, FullName, Name and _referencePath at the new path, and keeps
            // the renamed handle because it is not null.
            this.Refresh(newPath, cancelToken);
            return newPath;
        }

        public override RepositoryFile CopyTo(string destination, bool overwrite, CancellationToken? cancelToken)
        {
            if (_fileObject == null)
            {
                this.Refresh(cancelToken);
            }

            return Helpers.AsyncTaskHelper.RunFuncAsync(() =>
            {
                string localDestination = new Uri(destination).LocalPath;


                // The destination is compared and looked up by its local path, and copying onto
                // the file's own path is refused.
                if (this._referencePath.Equals(localDestination))
                {
                    throw new RepositoryException("Source file and destination file are the same object");
                }

                try
                {
                    if (!overwrite && this.Exists(localDestination))
                    {
                        throw new RepositoryException(string.Format(Resources.Msg_Repository_FolderExists, destination));
                    }
                    // The copy shares this client and prefix, while this instance still refers to
                    // the source.
                    SeagullOneDriveFile copiedFile = _oneDriveClient.CopyFileTo(this._fileObject, localDestination);
                    return new OneDrive_File(copiedFile, _prefix, _oneDriveClient, this.Settings);
                }
                catch (IOException ex)
                {
                    // The client's "File Exists" IOException becomes
                    // RepositoryFileAlreadyExistsException; any other IOException is rethrown as
                    // RepositoryException.
                    if (ex.Message == "File Exists")
                    {
                        throw new RepositoryFileAlreadyExistsException(Resources.Msg_FileSystem_FileExists, destination);
                    }
                    throw new RepositoryException(ex.Message, ex);
                }
            }
                , cancelToken);
        }

        public override void MoveTo(string destination, bool overwrite, CancellationToken? cancelToken)
        {
            if (_fileObject == null)
            {
                this.Refresh(cancelToken);
            }

            Helpers.AsyncTaskHelper.RunActionAsync(() =>
            {
                string localDestination = new Uri(destination).LocalPath;

                if (this._referencePath.Equals(localDestination))
                {
                    throw new RepositoryException("Source file and destination file are the same object");
                }

                try
                {
                    if (!overwrite && this.Exists(localDestination))
                    {
                        throw new RepositoryException(string.Format(Resources.Msg_FileSystem_FileExists, destination));
                    }
                    // A move is a copy followed by deleting the source; this instance then takes
                    // over the copied handle and its path.
                    SeagullOneDriveFile copiedFile = _oneDriveClient.CopyFileTo(this._fileObject, localDestination);
                    this._fileObject.Delete();
                    this._fileObject = copiedFile;
                    this._path = string.Format("{0}{1}{2}", _prefix, _oneDriveClient.AccountName, this._fileObject.Path);
                    // Refresh rebuilds the names and info for the new path and keeps the copied
                    // handle.
                    this.Refresh(cancelToken);
                }
                catch (IOException ex)
                {
                    if (ex.Message == "File Exists")
                    {
                        throw new RepositoryFileAlreadyExistsException(Resources.Msg_FileSystem_FileExists, destination);
                    }
                    throw new RepositoryException(ex.Message, ex);
                }
            }
            , cancelToken);
        }

        public override void Delete(CancellationToken? cancelToken)
        {
            if (_fileObject == null)
            {
                Refresh(cancelToken);
            }
            Helpers.AsyncTaskHelper.RunActionAsync(() =>
            {
                // Clearing the handle and info makes the next access fetch again, which fails as
                // not found once the file is gone.
                _fileObject.Delete();
                _fileObject = null;
                _fileInfo = null;
            },cancelToken);

        }

        /// <summary>
        /// Locking an OneDrive file is not implemented
        /// </summary>
        /// <returns></returns>
        public override bool Lock()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Unlocking an OneDrive file is not implemented
        /// </summary>
        public override void Unlock()
        {
            throw new NotImplementedException();
        }

        public override bool Exists(CancellationToken? cancelToken)
        {
            return this.Exists(this._referencePath);
        }

        /// <summary>
        /// Existence is probed by fetching the file. Only FileNotFoundException means absent; any
        /// other error propagates.
        /// </summary>
        private bool Exists(string path)
        {
            try
            {
                _oneDriveClient.GetFile(path, false);
                return true;
            }
            catch (FileNotFoundException)
            {
                return false;
            }
        }

        public override RepositoryItemPermissions GetPermissions(CancellationToken? cancelToken)
        {
            // A fixed answer, with no call to the service.
            return RepositoryItemPermissions.Read | RepositoryItemPermissions.Write;
        }

        /// <summary>
        /// OneDrive repository is not ment for CleanUp task
        /// </summary>
        public override void CleanUp()
        {
            throw new NotImplementedException();
        }

         /// <summary>
        /// This functionality isn't supported for OneDrive.
        /// </summary>
        public override Image GetPreview(Size thumbnailSize, Color backgroundColor)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region Helpers

        private void UpdateName()
        {
            // The prefix follows the path's scheme, so paths built later keep the same form.
            if (Path.HasCloudPrefix(_path))
            {
                _prefix = "cloud://";
            }
            else
            {
                _prefix = "onedrive://";
            }
            this.FullName = _path;
            this.Name = Path.GetFileName(_path);
            // Parsing _path as a Uri throws UriFormatException for a string that is not an
            // absolute URI.
            _referencePath = new Uri(_path).LocalPath;
        }

        void Refresh(string path, CancellationToken? token)
        {
            // Names are updated before the async part, so they change even if the lookup then
            // fails.
            _path = path;
            UpdateName();
            Helpers.AsyncTaskHelper.RunActionAsync(() =>
            {
                // An existing handle is reused even when the path differs from before; only a
                // missing handle is fetched.
                if (_fileObject == null)
                {
                    try
                    {
                        _fileObject = _oneDriveClient.GetFile(_referencePath, false);
                    }
                    catch (FileNotFoundException ex)
                    {
                        // A missing file maps to RepositoryFileNotFoundException, and a missing
                        // directory maps to RepositoryFolderNotFoundException.
                        throw new RepositoryFileNotFoundException(string.Format(Resources.Msg_FileSystem_FileNotFound, path), ex);
                    }
                    catch (DirectoryNotFoundException ex)
                    {
                        throw new RepositoryFolderNotFoundException(string.Format(Resources.Msg_FileSystem_FileNotFound, path), ex);
                    }
                }

                // Info is rebuilt on every refresh, with the account taken from the given path.
                _fileInfo = new OneDrive_FileInfo(_fileObject, SeagullOneDriveClient.GetAccountNameFromUriString(path), _prefix);

            }, token);
        }

        #endregion
    }
}
