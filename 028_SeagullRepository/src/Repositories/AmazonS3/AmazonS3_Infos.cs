/*
 * Builds the repository's file and folder details from Amazon S3 objects and buckets and from the
 * account itself. Each constructor fills the shared FullName and Name and points the AmazonS3
 * property at the instance itself. Size and times come from the S3 item through the overridden
 * properties. For a file made with the parameterless constructor, those properties fall back to
 * the base values.
 */
using System;
using System.IO;
using Seagull.CloudStorage.AmazonS3;
using Seagull.Repository.Interfaces;

namespace Seagull.Repository.Repositories.AmazonS3
{
    /// <summary>
    /// Amazon S3 object details.
    /// </summary>
    public class AmazonS3_FileInfo : RepositoryFileInfo, IAmazonS3_FileInfo
    {
        private readonly AmazonS3Object _object;

        public AmazonS3_FileInfo()
        {
        }

        /// <summary>
        /// A missing object (null) throws FileNotFoundException.
        /// </summary>
        public AmazonS3_FileInfo(AmazonS3Object s3Object, string prefix)
        {
            if (s3Object == null)
            {
                throw new FileNotFoundException();
            }
            _object = s3Object;
            FullName = prefix + s3Object.FullPath.Substring(s3Object.FullPath.IndexOf("://", StringComparison.Ordinal) + 3);
            Name = Path.GetFileName(FullName);
            AmazonS3 = this;
        }

        /// <summary>
        /// True only for instances built from an S3 object; the parameterless constructor leaves it
        /// false.
        /// </summary>
        public bool Supported
        {
            get { return _object != null; }
        }

        public override long Length
        {
            get { return _object == null ? base.Length : _object.Size; }
        }

        public override DateTime LastWriteTime
        {
            get { return _object == null ? base.LastWriteTime : _object.LastModified; }
            set { base.LastWriteTime = value; }
        }
    }

    /// <summary>
    /// Amazon S3 folder details: of the account root, of a bucket or of a folder marker object.
    /// </summary>
    public class AmazonS3_FolderInfo : RepositoryFolderInfo, IAmazonS3_FolderInfo
    {
        /// <summary>
        /// Both stay MinValue unless the bucket constructor sets the creation date or the
        /// folder-object constructor sets the modification date; the account root keeps both at
        /// MinValue.
        /// </summary>
        private readonly DateTime _created = DateTime.MinValue;
        private readonly DateTime _modified = DateTime.MinValue;

        public AmazonS3_FolderInfo()
        {
        }

        public AmazonS3_FolderInfo(string accountName, string region)
        {
            Supported = true;
            FullName = string.Format("amazon://{0}/", accountName);
            Name = accountName;
            Region = region;
            AmazonS3 = this;
        }

        public AmazonS3_FolderInfo(AmazonS3Bucket bucket, string prefix)
        {
            Supported = true;
            Name = bucket.Name;
            _created = bucket.CreationDate;
            AmazonS3 = this;
        }

        public AmazonS3_FolderInfo(AmazonS3Object folder, string prefix)
        {
            Supported = true;
            FullName = prefix + folder.FullPath.Substring(folder.FullPath.IndexOf("://", StringComparison.Ordinal) + 3);
            Name = Path.GetDirectoryName(FullName);
            _modified = folder.LastModified;
            AmazonS3 = this;
        }

        public bool Supported { get; private set; }

        /// <summary>
        /// The region of the account root's client; null for buckets and folders.
        /// </summary>
        public string Region { get; private set; }

        public override DateTime CreationTime
        {
            get { return _created; }
            set { base.CreationTime = value; }
        }

        public override DateTime LastWriteTime
        {
            get { return _modified; }
            set { base.LastWriteTime = value; }
        }
    }
}
