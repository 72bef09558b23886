/*
 * Presents an Amazon S3 account, bucket or key prefix as a repository folder. It splits the path
 * into a bucket name and a key prefix that ends in "/", and treats objects whose keys end in "/"
 * as folder markers. Listing, creating, moving and deleting all go through one AmazonS3Client, and
 * GetFolders hands that same client to the child folders it builds through the second constructor.
 * Folder details are cached in _folderInfo and loaded lazily by Refresh, which the listing methods
 * call first when nothing is cached. Most public operations run their body through AsyncTaskHelper
 * with the caller's token, and client failures inside listings are rethrown as
 * RepositoryException.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Linq;
using System.Drawing;
using Seagull.Repository.Exceptions;
using Seagull.CloudStorage.AmazonS3;
using Seagull.Repository.Properties;
using System.Text.RegularExpressions;
using System.IO;

namespace Seagull.Repository.Repositories.AmazonS3 
{
    class AmazonS3_Folder : RepositoryFolder 
    {
        /// <summary>
        /// Shared with every child folder built by GetFolders, so the Region that UpdateName writes
        /// into it affects all of them.
        /// </summary>
        AmazonS3Client _client = null;
        Uri _uri;
        /// <summary>
        /// Empty when the path names only the account; operations then work on the list of buckets
        /// or refuse to run.
        /// </summary>
        string _bucket = string.Empty;
        string _region = string.Empty;
        string _prefix = string.Empty;
        /// <summary>
        /// Key prefix inside the bucket, empty for the bucket root and otherwise ending in "/", so
        /// it serves both as the listing prefix and as this folder's marker key.
        /// </summary>
        string _folderPath = string.Empty;
        /// <summary>
        /// Cached details, null until Refresh finds the account, bucket or marker object.
        /// </summary>
        AmazonS3_FolderInfo _folderInfo = null;

        /// <summary>
        /// The account name from the path is checked against Settings.Authorization: it fills in a
        /// missing user name, and a different user name throws. The client must be assigned before
        /// UpdateName, which writes the path's region into it.
        /// </summary>
        public AmazonS3_Folder(string path, RepositorySettings settings)
            :base(path, settings)
        {
            string accountName= AmazonS3Client.GetAccountNameFromPath(path);
            if (string.IsNullOrWhiteSpace(accountName))
            {
                throw new System.ArgumentException(Resources.Msg_DropboxAccount_NoAccountName);
            }

            if (settings == null)
            {
                this.Settings = new RepositorySettings();
            }
            if (object.ReferenceEquals(this.Settings.Authorization, null))
            {
                this.Settings.Authorization = new AuthorizationSettings() { UserName = accountName };
            }
            else if (string.IsNullOrWhiteSpace(this.Settings.Authorization.UserName))
            {
                this.Settings.Authorization.UserName = accountName;
            }
            else if (!string.Equals(this.Settings.Authorization.UserName, accountName))
            {
                throw new RepositoryException("Provided account name in settings differs from the URI account name");
            }
            _client = new AmazonS3Client(accountName);
            UpdateName(path);
        }

        /// <summary>
        /// Reuses an existing client, as GetFolders does for children. A path for another account
        /// or region throws, so the region UpdateName writes back equals the one the client already
        /// has.
        /// </summary>
        public AmazonS3_Folder(string path, RepositorySettings settings, AmazonS3Client client)
            :base(path, settings)
        {
            if (!string.Equals(AmazonS3Client.GetAccountNameFromPath(path), client.AccountName))
            {
                throw new System.ArgumentException("Provided client doesn't match the path given.");
            }

            if (!string.Equals(AmazonS3Client.GetRegionFromPath(path), client.Region))
            {
                throw new System.ArgumentException("Provided client doesn't match the path given.");
            }

            _client = client;
            UpdateName(path);
        }

        public override RepositoryFolderCollection GetFolders(CancellationToken? cancelToken)
        {

            return Helpers.AsyncTaskHelper.RunFuncAsync<RepositoryFolderCollection>(() => 
            {
                if (_folderInfo == null)
                {
                    Refresh(cancelToken);
                }
                // Cancellation is checked after the lazy Refresh and outside the try block, so it
                // surfaces as OperationCanceledException instead of being wrapped.
                if (cancelToken.HasValue)
                {
                    cancelToken.Value.ThrowIfCancellationRequested();
                }
                RepositoryFolderCollection retVal = new RepositoryFolderCollection();
                try
                {
                    // At the account level each bucket becomes a child folder whose path is
                    // FullName followed by the bucket name.
                    if (string.IsNullOrEmpty(_bucket))
                    {
                        IEnumerable<AmazonS3Bucket> buckets = _client.ListBuckets();
                        foreach (AmazonS3Bucket bucket in buckets)
                        {
                            AmazonS3_Folder folder = new AmazonS3_Folder(FullName+bucket.Name, this.Settings, _client);
                            retVal.Add(folder);
                        }
                    }
                    else
                    {
                        int folderLength = _folderPath.Length;
                        IEnumerable<AmazonS3Object> objects = _client.ListObjects(_bucket, _folderPath);
                        foreach (AmazonS3Object obj in objects)
                        {
                            // Keeps only direct subfolder markers. With _folderPath "docs/", the
                            // key "docs/2020/" leaves "2020/", which has one slash and is kept.
                            // "docs/2020/jan/" has two slashes and is skipped, and the marker
                            // "docs/" itself leaves an empty name and is skipped.
                            string oName = obj.Key.Substring(folderLength);
                            if (oName.EndsWith("/"))
                            {
                                string cleanOName = oName.TrimStart('/');
                                if (cleanOName.Count(c => c == '/') == 1)
                                {
                                    AmazonS3_Folder folder = new AmazonS3_Folder(obj.FullPath, this.Settings, _client);
                                    retVal.Add(folder);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Client errors are rethrown with the same message and kept as the inner
                    // exception.
                    throw new RepositoryException(ex.Message, ex);
                }
                return retVal;
            }, cancelToken);
        }

        public override RepositoryFileCollection GetFiles(CancellationToken? cancelToken)
        {
            // An empty pattern turns the regex off, so every direct file is returned.
            return GetFiles(string.Empty, cancelToken);
        }

        public override RepositoryFileCollection GetFiles(IRepositoryFilter filter, CancellationToken? cancelToken)
        {
            return Helpers.AsyncTaskHelper.RunFuncAsync<RepositoryFileCollection>(() => {
                if (_folderInfo == null)
                {
                    Refresh(cancelToken);
                }
                if (cancelToken.HasValue)
                {
                    cancelToken.Value.ThrowIfCancellationRequested();
                }

                RepositoryFileCollection retVal = new RepositoryFileCollection();
                try
                {
                    // Account-level folders hold no files, so the result stays empty when no
                    // bucket is set.
                    if (!string.IsNullOrEmpty(_bucket))
                    {
                        IEnumerable<AmazonS3Object> objects = _client.ListObjects(_bucket, _folderPath);
                        foreach (AmazonS3Object obj in objects)
                        {
                            // Direct files only: the key must not be a marker and must have no "/"
                            // past the prefix. With prefix "docs/", "docs/a.txt" passes and
                            // "docs/sub/b.txt" does not. A null filter accepts every file.
                            if (!obj.Key.EndsWith("/") && obj.Key.IndexOf('/', _folderPath.Length) < 0)
                            {
                                AmazonS3_File file = new AmazonS3_File(obj.FullPath, this.Settings, _client);
                                if (object.ReferenceEquals(filter, null) || filter.IsMatch(file))
                                {
                                    retVal.Add(file);
                                }
                            }
                        }

                    }
                }
                catch (Exception ex)
                {
                    throw new RepositoryException(ex.Message, ex);
                }
                return retVal;
            }, cancelToken);
        }
        public override RepositoryFileCollection GetFiles(string searchPattern, CancellationToken? cancelToken)
        {
            return Helpers.AsyncTaskHelper.RunFuncAsync<RepositoryFileCollection>(() => {
                if (_folderInfo == null)
                {
                    Refresh(cancelToken);
                }
                if (cancelToken.HasValue)
                {
                    cancelToken.Value.ThrowIfCancellationRequested();
                }
                bool usePattern = false;
                Regex regExp = null;

                if (!string.IsNullOrEmpty(searchPattern))
                {
                    // Glob to regex, e.g. "*.txt" becomes ".*\.txt" and "?" matches one character.
                    // The regex is anchored and is tested against the name after the folder
                    // prefix.
                    string regExPattern = Regex.Escape(searchPattern).Replace("\\*", ".*").Replace("\\?", ".");
                    regExp = new Regex("^" + regExPattern + "$", RegexOptions.IgnoreCase);
                    usePattern = true;
                }

                RepositoryFileCollection retVal = new RepositoryFileCollection();
                try
                {
                    if (!string.IsNullOrEmpty(_bucket))
                    {
                        IEnumerable<AmazonS3Object> objects = _client.ListObjects(_bucket, _folderPath);
                        foreach (AmazonS3Object obj in objects)
                        {
                            // The pattern is tested first, against the key remainder, so "*" can
                            // also match names in deeper levels; the next check then drops those.
                            if (!usePattern || regExp.IsMatch(obj.Key.Substring(_folderPath.Length)))
                            {
                                if (!obj.Key.EndsWith("/") && obj.Key.IndexOf('/', _folderPath.Length) < 0)
                                {
                                    retVal.Add(new AmazonS3_File(obj.FullPath, this.Settings, _client));
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw new RepositoryException(ex.Message, ex);
                }
                return retVal;
            }, cancelToken);
        }



        public override RepositoryFolderInfo DirectoryInfo
        {
            get
            {
                // Loaded on first read; Refresh throws RepositoryFolderNotFoundException when the
                // folder is missing.
                if (_folderInfo == null)
                {
                    Refresh();
                }
                return _folderInfo;
            }
            internal set { throw new NotImplementedException(); }
        }

        public override void Create()
        {
            Seagull.Repository.Helpers.AsyncTaskHelper.RunActionAsync(() =>
            {
                // Creating needs a bucket. The bucket is made first if absent, then one one-byte
                // marker is written for each level of the key prefix that lacks one: for "a/b/"
                // these are "a/" and "a/b/".
                if (string.IsNullOrEmpty(_bucket))
                {
                    throw new Exception(Resources.Msg_AmazonS3_NoBucketDefined);
                }
                if (!_client.BucketExists(_bucket))
                {
                    _client.CreateBucket(_bucket);
                }

                StringBuilder b = new StringBuilder();
                foreach (string folder in _folderPath.Split(new char[]{'/'}, StringSplitOptions.RemoveEmptyEntries))
                {
                    b.Append(folder).Append("/");
                    if (!_client.ObjectExists(_bucket, b.ToString()))
                    {
                        _client.UploadObject(_bucket, b.ToString(), new byte[1]);
                    }
                }
                // Reloads the cached info now that the marker exists.
                this.Refresh();
            }, null);
        }

        public override void MoveTo(string destination, bool overwrite, CancellationToken? cancelToken)
        {
            Helpers.AsyncTaskHelper.RunActionAsync(() => 
            {
                // Relative destinations are resolved against this folder's FullName, and only
                // moves within the same account are allowed.
                destination = this.ResolveFolderPath(destination);

                if (!string.Equals(AmazonS3Client.GetAccountNameFromPath(destination), _client.AccountName))
                {
                    throw new RepositoryException(string.Format(Resources.Msg_FTP_DifferentAuthority, this.FullName, destination));
                }

                string destBucket = AmazonS3Client.GetBucketNameFromPath(destination);
                string destObjectName = AmazonS3Client.GetS3ObjectNameFromPath(destination);

                // The destination folder's marker is written before any contents are moved into
                // it.
                if (!this._client.ObjectExists(destBucket, destObjectName + "/"))
                {
                    this._client.UploadObject(destBucket, destObjectName + "/", new byte[1]);
                }

                bool empty = true;
                // Files are moved one by one to destination/name, and each subfolder then moves
                // itself recursively.
                foreach (AmazonS3_File f in this.GetFiles())
                {
                    try
                    {
                        f.MoveTo(destination + "/" + f.Name, overwrite, cancelToken);
                    }
                    catch (RepositoryFileAlreadyExistsException)
                    {
                        // A file refused as already existing keeps the source folder from being
                        // deleted. Errors from subfolders are ignored, and any contents left
                        // behind keep the source folder as well.
                        empty = false;
                    }
                }

                foreach (AmazonS3_Folder f in this.GetFolders())
                {
                    try
                    {
                        f.MoveTo(destination + "/" + f.Name, overwrite, cancelToken);
                    }
                    catch (Exception)
                    {
                    }
                }

                // The source counts as empty only if no file was refused and every remaining key
                // is the folder's own marker.
                empty = empty && _client.ListObjects(_bucket, _folderPath).All(obj => string.Equals(obj.Key, _folderPath));
                if (empty)
                {
                    // Only the marker is left here, so the delete is recursive.
                    this.Delete(empty);
                }

                // Whether or not the source was deleted, this instance is repointed at the
                // destination and reloaded.
                this.UpdateName(destination);
                this.Refresh(cancelToken);

            }, cancelToken);
        }

        public override void Delete(bool recursive)
        {

            Helpers.AsyncTaskHelper.RunActionAsync(() => {
                // Loading info first makes a missing folder fail with
                // RepositoryFolderNotFoundException before anything is deleted.
                if (_folderInfo == null)
                {
                    this.Refresh();
                }
                if (string.IsNullOrEmpty(_bucket))
                {
                    throw new RepositoryException(Resources.Msg_AmazonS3_CannotDeleteRootFolder);
                }
                try
                {
                    // A key prefix deletes that folder, and an empty prefix deletes the whole
                    // bucket, both with the caller's recursive flag.
                    if (!string.IsNullOrEmpty(_folderPath))
                    {
                        _client.DeleteFolder(_bucket, _folderPath, recursive);
                    }
                    else
                    {
                        _client.DeleteBucket(_bucket, recursive);
                    }
                }
                catch (IOException)
                {
                    // An IOException from the client is reported as the folder still holding
                    // objects.
                    throw new RepositoryException(string.Format(Resources.Msg_Repository_FolderContainsObjects, FullName));
                }
            }, null);
        }

        public override bool Exists(CancellationToken? cancelToken)
        {
            return Helpers.AsyncTaskHelper.RunFuncAsync<bool>(() => {
                // The account root counts as nonexistent, a bucket root exists when its bucket
                // does, and a folder exists when its marker key is present.
                if (string.IsNullOrEmpty(_bucket))
                {
                    return false;
                }
                if (!_client.BucketExists(_bucket))
                {
                    return false;
                }
                if (string.IsNullOrEmpty(_folderPath))
                {
                    return true;
                }
                return _client.ObjectExists(_bucket, _folderPath);
            }, cancelToken);

        }

        public override RepositoryItemPermissions GetPermissions(CancellationToken? cancelToken)
        {
            // A fixed answer, with no call to the service.
            return RepositoryItemPermissions.Read | RepositoryItemPermissions.Write;
        }

        public override void CleanUp()
        {
            throw new NotImplementedException();
        }

         /// <summary>
        /// This functionality isn't supported for Amazon S3.
        /// </summary>
        public override Image GetPreview(Size thumbnailSize, Color backgroundColor)
        {
            throw new NotImplementedException();
        }
       
        #region Helpers

        void UpdateName(string path)
        {
            // The prefix follows the scheme of the given path.
            if (Path.HasCloudPrefix(path))
            {
                _prefix = "cloud://";
            }
            else
            {
                _prefix = "amazon://";
            }
            _uri = new Uri(path);
            string accountName = object.ReferenceEquals(this._client, null) ? AmazonS3Client.GetAccountNameFromPath(path) : _client.AccountName;
            FullName = string.Format("{0}{1}{2}", _prefix, accountName, _uri.LocalPath);
            _bucket = AmazonS3Client.GetBucketNameFromPath(path);
            // Writes the path's region into the client, which child folders share.
            this._region = this._client.Region = AmazonS3Client.GetRegionFromPath(path);
            if (!string.IsNullOrWhiteSpace(_bucket))
            {
                // The object name gets a trailing "/" so it is both the listing prefix and the
                // marker key: "docs" becomes "docs/".
                _folderPath = AmazonS3Client.GetS3ObjectNameFromPath(path);
                if (!string.IsNullOrWhiteSpace(_folderPath))
                {
                    _folderPath += "/";
                }
            }
            this.Name = Path.GetDirectoryName(path);
        }

        public override void Refresh(CancellationToken? cancelToken)
        {
            Helpers.AsyncTaskHelper.RunActionAsync(() =>
            {
                Refresh();
            }, cancelToken);
        }

        private void Refresh()
        {
            // Three cases: the account root builds its info from the client's account and region,
            // a bucket root looks for its bucket in the bucket list, and a folder loads its marker
            // object.
            if (string.IsNullOrEmpty(_folderPath))
            {
                if (string.IsNullOrWhiteSpace(_bucket))
                {
                    _folderInfo = new AmazonS3_FolderInfo(_client.AccountName, _client.Region);
                }
                else
                {
                    IEnumerable<AmazonS3Bucket> buckets = _client.ListBuckets();
                    foreach (AmazonS3Bucket bucket in buckets)
                    {
                        if (string.Equals(bucket.Name, _bucket))
                        {
                            _folderInfo = new AmazonS3_FolderInfo(bucket, _prefix);
                        }
                    }
                }
            }
            else
            {
                AmazonS3Object folder = _client.GetObject(_bucket, _folderPath);
                if (!object.ReferenceEquals(folder, null))
                {
                    _folderInfo = new AmazonS3_FolderInfo(folder, _prefix);
                }
            }

            // No case produced info, so the folder is reported as not found.
            if (_folderInfo == null)
            {
                throw new RepositoryFolderNotFoundException(Resources.Msg_Repository_FolderNotFound, FullName);
            }
        }


        /// <summary>
        /// Normalizes a path to any AmazonS3 resource.
        /// </summary>
        private string ResolveFolderPath(string newFolderName)
        {
            if (Path.HasAmazonS3Prefix(newFolderName) || Path.HasCloudPrefix(newFolderName))
            {
                return newFolderName;
            }
            Uri baseUri = new Uri(FullName);
            Uri combinedUri = new Uri(baseUri, newFolderName);
            return string.Format("{0}{1}{2}", _prefix, _client.AccountName, combinedUri.LocalPath);
        }
        #endregion
    }
}
