using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using Seagull.CloudStorage.AmazonS3;
using Seagull.Repository.Exceptions;
using Seagull.Repository.Helpers;
using Seagull.Repository.Properties;

namespace Seagull.Repository.Repositories.AmazonS3
{
    /// <summary>
    /// Amazon S3 object implementation of <see cref="RepositoryFile"/>
    /// </summary>
    public class AmazonS3_File : RepositoryFile
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AmazonS3_File"/> class.
        /// </summary>
        /// <param name="path">The path to this file.</param>
        /// <param name="settings">The optional settings for the repository.</param>
        public AmazonS3_File(string path, RepositorySettings settings)
            : base(path, settings)
        {
            // The account name comes from the path; without it no client can be built.
            var accountName = AmazonS3Client.GetAccountNameFromPath(path);
            
            if (string.IsNullOrWhiteSpace(accountName))
            {
                throw new ArgumentException(Resources.Msg_DropboxAccount_NoAccountName);
            }

            _client = new AmazonS3Client(accountName);
            // UpdateName sets FullName, bucket, region and object key from the path. It runs after
            // _client is assigned because it writes the region onto the client.
            UpdateName(path);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AmazonS3_File"/> class.
        /// </summary>
        /// <param name="path">The path to this file.</param>
        /// <param name="settings">The optional settings for the repository.</param>
        /// <para>Tip: Use Client.CreateFile to create instances of this repostiory</para>
        public AmazonS3_File(string path, RepositorySettings settings, AmazonS3Client client)
            : base(path, settings)
        {
            // A supplied client is reused only when its account and region match the path. A
            // mismatch is rejected rather than silently talking to another account or region.
            if (AmazonS3Client.GetAccountNameFromPath(path) == client.AccountName && AmazonS3Client.GetRegionFromPath(path) == client.Region)
            {
                _client = client;
            }
            else
            {
                throw new ArgumentException("Provided client doesn't match the path given.");
            }

            UpdateName(path);
        }

        #endregion
         
        #region Overridden RepositoryFile Members

        /// <summary>
        /// Gets the comment currently associated with the file.
        /// </summary>
        public override string Comment
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Get the RepositoryInfo for the file. 
        /// </summary>
        /// <remarks>
        /// Tip: Use <see cref="RepositoryItemHelper.GetLocalFileInfo"/> 
        /// to create a RepositoryFileInfo object from a <see cref="FileInfo"/>
        /// </remarks>
        public override RepositoryFileInfo FileInfo
        {
            get 
            {
                if (_fileInfo == null)
                {
                    // Metadata loads lazily, so the first read makes a GetObject call and can
                    // throw a wrapped repository exception.
                    Refresh();
                }

                return _fileInfo;
            }
            internal set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Get a value that indiciates whether this file is hidden.
        /// </summary>
        public override bool Hidden
        {
            get { throw new NotImplementedException(); }
            internal set { throw new NotImplementedException(); }
        }


        /// <summary>
        /// Gets a value indicating the path name of the target this file resolves to.
        /// </summary>
        public override string TargetName
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Updates file metadata properties such as file length, size, whether it is locked, who currently has it locked, the revision of the file, etc..
        /// </summary>
        public override void Refresh(CancellationToken? cancelToken)
        {
            // An empty path keeps the current name and only reloads metadata.
            Refresh("", cancelToken);
        }

        /// <summary>
        /// Reads all the bytes in this <see cref="RepositoryFile"/>.
        /// </summary>
        /// <param name="cancelToken">A <see cref="CancellationToken"/> that can cancel the operation. </param>
        public override byte[] ReadAllBytes(CancellationToken? cancelToken)
        {
            var result = AsyncTaskHelper.RunFuncAsync(() =>
            {
                // Metadata loads first, so a missing object fails in Refresh before any download
                // starts.
                if (_fileInfo == null)
                {
                    Refresh(cancelToken);
                }

                if (cancelToken != null)
                {
                    // Cancellation is checked only here; the download call itself does not receive
                    // the token.
                    cancelToken.Value.ThrowIfCancellationRequested();
                }

                try
                {
                    return _client.DownloadObject(_bucket, _s3ObjectName);
                }
                catch (Exception ex)
                {
                    // Failures are mapped to repository exceptions so callers see the same types
                    // as for other back ends.
                    throw WrapException(ex);
                }
            }, cancelToken);

            return result;
        }

        /// <summary>
        /// Reads all the text in this <see cref="RepositoryFile"/>.
        /// </summary>
        /// <param name="encoding">The text encoding that is applied to the contents of the <see cref="RepositoryFile"/>.</param>
        /// <param name="cancelToken">A <see cref="CancellationToken"/> that can cancel the operation.</param>
        /// <param name="shareRead">Indicates whether or not the target data stream allows sharing the read lock.</param>
        public override string ReadAllText(Encoding encoding, CancellationToken? cancelToken, bool shareRead = true)
        {
            var result = AsyncTaskHelper.RunFuncAsync(()=>
            {
                if (_fileInfo == null)
                {
                    Refresh(cancelToken);
                }

                if (cancelToken != null)
                {
                    cancelToken.Value.ThrowIfCancellationRequested();
                }

                try
                {
                    var bytes = _client.DownloadObject(_bucket, _s3ObjectName);
                    return encoding.GetString(bytes);
                }
                catch (Exception ex)
                {
                    throw WrapException(ex);
                }
            }, cancelToken);

            return result;
        }

        /// <summary>
        /// Writes text to a file with the specified encoding.
        /// </summary>
        /// <param name="data">The string text content to write to the file.</param>
        /// <param name="encoding">The text encoding to use.</param>
        /// <param name="cancelToken">A <see cref="CancellationToken"/> that can cancel the operation.</param>
        public override void WriteAllText(string data, Encoding encoding, CancellationToken? cancelToken)
        {
            // Encoding.GetBytes adds no preamble, so the stored object has no byte-order mark.
            var bytes = encoding.GetBytes(data);
            WriteAllBytes(bytes, cancelToken);
        }

        /// <summary>
        /// Writes bytes to the file.
        /// </summary>
        /// <param name="data">The byte content to write to the file.</param>
        /// <param name="cancelToken">A <see cref="CancellationToken"/> that can cancel the operation. </param>
        public override void WriteAllBytes(byte[] data, CancellationToken? cancelToken)
        {
            AsyncTaskHelper.RunActionAsync(() =>
            {
                if (cancelToken != null)
                {
                    cancelToken.Value.ThrowIfCancellationRequested();
                }

                try
                {
                    // The upload replaces any object at this key without an existence check.
                    // Cached metadata in _fileInfo is left as it was until the next Refresh.
                    _client.UploadObject(_bucket, _s3ObjectName, data);
                }
                catch (Exception ex)
                {
                    throw WrapException(ex);
                }

            }, cancelToken);
        }

        /// <summary>
        /// Appends text the file with the specified encoding.
        /// </summary>
        /// <param name="data">The string text content to write to the file</param>
        /// <param name="encoding">The text encoding to use.</param>
        /// <param name="cancelToken">A <see cref="CancellationToken"/> that can cancel the operation. </param>
        public override void AppendText(string data, Encoding encoding, CancellationToken? cancelToken)
        {
            // S3 objects can only be replaced whole, so appending is refused.
            throw new NotSupportedException("Amazon S3 doesn't support appending content to files");
        }


        /// <summary>
        /// Appends text the file with the specified encoding.
        /// </summary>
        /// <param name="data">The text contents to write to the file.</param>
        /// <param name="encoding">The text encoding to use.</param>
        /// <param name="cancelToken">A <see cref="CancellationToken"/> that can cancel the operation. </param>
        public override void AppendBytes(byte[] data, CancellationToken? cancelToken)
        {
            throw new NotSupportedException("Amazon S3 doesn't support appending content to files");
        }

        /// <summary>
        /// Moves this <see cref="RepositoryFile"/> to a new path name and file name.
        /// </summary>
        /// <param name="newFileName">The new path name and file name for this <see cref="RepositoryFile"/>.</param>
        /// <param name="cancelToken">A <see cref="CancellationToken"/> that can cancel the operation.</param>
        /// <param name="overwrite">Indicates whether to overwrite file if it already exists.</param>
        /// <returns>The resulting path of the destination file.</returns>
        public override string Rename(string newFileName, CancellationToken? cancelToken, bool overwrite = false)
        {
            var destinationUriString = ResolveFilePath(newFileName);
            var destinationAccountName = AmazonS3Client.GetAccountNameFromPath(destinationUriString);

            // The account and region checks run before the async work, so they fail without any
            // service call.
            if (destinationAccountName != _client.AccountName)
            {
                throw new RepositoryException(Resources.Msg_AmazonS3_DestinationBelongsToDifferentAccount);
            }

            if (!string.Equals(AmazonS3Client.GetRegionFromPath(destinationUriString), _region))
            {
                throw new RepositoryException(Resources.Msg_AmazonS3_CannotCopyToDifferentRegion);
            }

            AsyncTaskHelper.RunActionAsync(() =>
            {
                try
                {
                    if (_fileInfo == null)
                    {
                        Refresh(cancelToken);
                    }

                    if (cancelToken != null)
                    {
                        cancelToken.Value.ThrowIfCancellationRequested();
                    }

                    var destinationBucketName = AmazonS3Client.GetBucketNameFromPath(destinationUriString);
                    var destinationObjectName = AmazonS3Client.GetS3ObjectNameFromPath(destinationUriString);
                    // With overwrite false, an existing destination object is an error. That check
                    // comes before the bucket check.
                    var exists = _client.ObjectExists(destinationBucketName, destinationObjectName);

                    if (exists && !overwrite)
                    {
                        throw new RepositoryException(string.Format(Resources.Msg_FileSystem_FileExists, destinationUriString));
                    }

                    if (!_client.BucketExists(destinationBucketName))
                    {
                        throw new RepositoryFolderNotFoundException(Resources.Msg_Repository_FolderNotFound, destinationBucketName);
                    }

                    // Amazon S3 does not have a rename method so we'll simply copy the object to
                    // the immediate bucket that it should resolve to (by using the same bucket name
                    // but passing in a key that resolves to the new file name in the call to AmazonS3Client.CopyObject()
                    // and then delete the original object afterwards
                    _client.CopyObject(_bucket, _s3ObjectName, destinationBucketName, destinationObjectName);
                    // The delete runs only after the copy returns, so a failed copy leaves the
                    // source in place. If the delete fails, both objects remain and the exception
                    // is still raised.
                    _client.Delete(_bucket, _s3ObjectName);
                }
                catch (Exception ex)
                {
                    throw WrapException(ex);
                }

            }, cancelToken);

            // This instance is retargeted to the destination and its metadata reloaded, so the
            // returned FullName is the new path.
            Refresh(destinationUriString, cancelToken);

            return FullName;
        }

        /// <summary>
        /// Copies this <see cref="RepositoryFile"/> to a new path name and file name.
        /// </summary>
        /// <param name="destination">The new path and name for the <see cref="RepositoryFile"/>.</param>
        /// <param name="overwrite">Indicates whether to overwrite file if it already exists.</param>
        /// <param name="cancelToken">A <see cref="CancellationToken"/> that can cancel the operation. </param>
        /// <returns>A RepositoryFile that represents the copied <see cref="RepositoryFile"/></returns>
        public override RepositoryFile CopyTo(string destination, bool overwrite, CancellationToken? cancelToken)
        {
            destination = ResolveFilePath(destination);
            
            if (AmazonS3Client.GetAccountNameFromPath(destination) != _client.AccountName)
            {
                throw new RepositoryException(Resources.Msg_AmazonS3_DestinationBelongsToDifferentAccount);
            }

            var destinationBucket = AmazonS3Client.GetBucketNameFromPath(destination);

            // The bucket existence check is a service call made before the async helper starts.
            if (!_client.BucketExists(destinationBucket))
            {
                throw new RepositoryFolderNotFoundException(Resources.Msg_Repository_FolderNotFound, destinationBucket);
            }

            var destinationClientRegion = AmazonS3Client.GetRegionFromPath(destination);

            if (!string.Equals(destinationClientRegion, _region))
            {
                throw new RepositoryException(Resources.Msg_AmazonS3_CannotCopyToDifferentRegion);
            }

            var destinationName = AmazonS3Client.GetS3ObjectNameFromPath(destination);

            var result = AsyncTaskHelper.RunFuncAsync(() =>
            {
                if (_fileInfo == null)
                {
                    Refresh(cancelToken);
                }

                if (cancelToken != null)
                {
                    cancelToken.Value.ThrowIfCancellationRequested();
                }

                try
                {
                    // With overwrite false, an existing destination object is an error.
                    if (!overwrite && _client.ObjectExists(destinationBucket, destinationName))
                    {
                        throw new RepositoryException(string.Format(Resources.Msg_FileSystem_FileExists, destination));
                    }

                    _client.CopyObject(_bucket, _s3ObjectName, destinationBucket, destinationName);
                }
                catch (Exception ex)
                {
                    throw WrapException(ex);
                }

                // A new file object is returned for the destination; this instance keeps pointing
                // at the source.
                return FromPath(destination, Settings);
            }, cancelToken);

            return result;
        }

        /// <summary>
        /// Moves this <see cref="RepositoryFile"/> to a new path name and file name.
        /// </summary>
        /// <param name="destination">The new path name for this <see cref="RepositoryFile"/>.</param>
        /// <param name="cancelToken">A <see cref="CancellationToken"/> that can cancel the operation.</param>
        /// <param name="overwrite">Indicates whether to overwrite file if it already exists.</param>
        public override void MoveTo(string destination, bool overwrite, CancellationToken? cancelToken)
        {
            // Same steps as Rename, but here the bucket and region checks run inside the async
            // work, and the bucket is checked before the object.
            destination = ResolveFilePath(destination);
            if (AmazonS3Client.GetAccountNameFromPath(destination) != _client.AccountName)
            {
                throw new RepositoryException(Resources.Msg_AmazonS3_DestinationBelongsToDifferentAccount);
            }

            AsyncTaskHelper.RunActionAsync(() =>
            {
                if (_fileInfo == null)
                {
                    Refresh(cancelToken);
                }

                if (cancelToken != null)
                {
                    cancelToken.Value.ThrowIfCancellationRequested();
                }

                var destinationBucket = AmazonS3Client.GetBucketNameFromPath(destination);

                if (!_client.BucketExists(destinationBucket))
                {
                    throw new RepositoryFolderNotFoundException(Resources.Msg_Repository_FolderNotFound, destinationBucket);
                }

                var destinationClientRegion = AmazonS3Client.GetRegionFromPath(destination);

                if (!string.Equals(destinationClientRegion, _region))
                {
                    throw new RepositoryException(Resources.Msg_AmazonS3_CannotCopyToDifferentRegion);
                }

                var destinationName = AmazonS3Client.GetS3ObjectNameFromPath(destination);
                var exists = _client.ObjectExists(destinationBucket, destinationName);

                if (exists && !overwrite)
                {
                    throw new RepositoryException(string.Format(Resources.Msg_FileSystem_FileExists, destination));
                }

                try
                {
                    _client.CopyObject(_bucket, _s3ObjectName, destinationBucket, destinationName);
                    // As in Rename, the copy must complete before the source is deleted.
                    _client.Delete(_bucket, _s3ObjectName);
                }
                catch (Exception ex)
                {
                    throw WrapException(ex);
                }

            }, cancelToken);

            // After the move, this instance tracks the destination path.
            Refresh(destination, cancelToken);
        }

        /// <summary>
        /// Deletes the file.
        /// </summary>
        /// <param name="cancelToken">A <see cref="CancellationToken"/> that can cancel the operation. </param>
        public override void Delete(CancellationToken? cancelToken)
        {
            AsyncTaskHelper.RunActionAsync(() =>
            {
                try
                {
                    // Checked explicitly so that deleting a missing object reports not-found
                    // instead of succeeding quietly.
                    if (!_client.ObjectExists(_bucket, _s3ObjectName))
                    {
                        throw new RepositoryFileNotFoundException(Resources.Msg_FileSystem_FileNotFound, FullName);
                    }

                    _client.Delete(_bucket, _s3ObjectName);
                }
                catch (Exception ex)
                {
                    throw WrapException(ex);
                }

            }, cancelToken);
        }

        /// <summary>
        /// Locks the file.
        /// </summary>
        /// <returns>True if the file was locked; otherwise, false.</returns>
        public override bool Lock()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Unlocks the file.
        /// </summary>
        public override void Unlock()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Determines whether the file exists.
        /// </summary>
        /// <returns>true if the caller has the required permissions and path contains the name of an existing file; otherwise, false.</returns>
        /// <param name="cancelToken">A <see cref="CancellationToken"/> that can cancel the operation. </param>
        public override bool Exists(CancellationToken? cancelToken)
        {
            // Exceptions from this call are not passed through WrapException.
            return AsyncTaskHelper.RunFuncAsync(() => _client.ObjectExists(_bucket, _s3ObjectName), cancelToken);
        }

        /// <summary>
        /// Gets the user rights for this file.
        /// </summary>
        /// <param name="cancelToken">A <see cref="CancellationToken"/> that can cancel the operation. </param>
        /// <returns>The user rights for this file.</returns>
        public override RepositoryItemPermissions GetPermissions(CancellationToken? cancelToken)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Performs various clean-up operations on the file.
        /// </summary>
        public override void CleanUp()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gets a thumbnail preview of this <see cref="RepositoryFile"/>.
        /// </summary>
        /// <param name="thumbnailSize">The desired size of the thumbnail preview.</param>
        /// <param name="backgroundColor">The background color of the thumbnail.</param>
        /// <returns>A thumbnail preview of this <see cref="RepositoryFile"/>.</returns>
        public override Image GetPreview(Size thumbnailSize, Color backgroundColor)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Optionally retargets to a new path, then replaces _fileInfo with fresh metadata carrying
        /// the current prefix.
        /// </summary>
        private void Refresh(string path = "", CancellationToken? cancelToken = null)
        {
            AsyncTaskHelper.RunActionAsync(() =>
            {
                if (!string.IsNullOrWhiteSpace(path))
                {
                    UpdateName(path);
                }

                if (cancelToken != null)
                {
                    cancelToken.Value.ThrowIfCancellationRequested();
                }

                try
                {

                    var s3Object = _client.GetObject(_bucket, _s3ObjectName);
                    _fileInfo =new AmazonS3_FileInfo(s3Object, _prefix);
                }
                catch (Exception ex)
                {
                    throw WrapException(ex);
                }
            }, cancelToken);
        }

        private void UpdateName(string path)
        {
            if (Path.HasCloudPrefix(path))
            {
                _prefix = "cloud://";
            }
            else
            {
                _prefix = "amazon://";
            }

            _uri = new Uri(path);

            var accountName = _client == null
                ? AmazonS3Client.GetAccountNameFromPath(path)
                : _client.AccountName;

            FullName = string.Format("{0}{1}{2}", _prefix, accountName, _uri.LocalPath);
            Name = Path.GetFileName(_uri.LocalPath);
            _bucket = AmazonS3Client.GetBucketNameFromPath(path);
            // The client's Region is written too; a shared client already has the path's region.
            _region = _client.Region = AmazonS3Client.GetRegionFromPath(path);
            _s3ObjectName = AmazonS3Client.GetS3ObjectNameFromPath(path);
        }

        private string ResolveFilePath(string newFileName)
        {
            if (Path.HasAmazonS3Prefix(newFileName) || Path.HasCloudPrefix(newFileName))
            {
                return newFileName;
            }

            var uri = new Uri(FullName);
            var combinedUri = new Uri(uri, newFileName);

            return string.Format("{0}{1}{2}", _prefix, _client.AccountName, combinedUri.LocalPath);
        }

        private Exception WrapException(Exception ex)
        {
            // A FileNotFoundException becomes a repository not-found for this file, and repository
            // exceptions pass through. Anything else keeps only its message, and the original type
            // and stack trace are lost.
            if (ex is FileNotFoundException)
            {
                return new RepositoryFileNotFoundException(Resources.Msg_FileSystem_FileNotFound, FullName);
            }

            if (ex is RepositoryException)
            {
                return ex;
            }

            return new RepositoryException(ex.Message);
        }

        #endregion

        #region Private member members

        private AmazonS3Client _client;
        private Uri _uri;
        private AmazonS3_FileInfo _fileInfo;
        /// <summary>
        /// These stay empty until UpdateName runs in a constructor.
        /// </summary>
        private string _bucket = string.Empty;
        private string _region = string.Empty;
        private string _s3ObjectName = string.Empty;
        private string _prefix = string.Empty;

        #endregion
    }
}
