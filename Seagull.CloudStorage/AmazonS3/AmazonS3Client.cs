using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Amazon;
using Amazon.Runtime;
using Amazon.S3;
using Amazon.S3.Model;
using Seagull.Services.StorageSite.Accounts;
using AwsClient = Amazon.S3.AmazonS3Client;

namespace Seagull.CloudStorage.AmazonS3
{
    /// <summary>
    /// A bucket of an Amazon S3 account.
    /// </summary>
    public class AmazonS3Bucket
    {
        public string Name { get; internal set; }

        public DateTime CreationDate { get; internal set; }
    }

    /// <summary>
    /// An object (or, for a key ending in "/", a folder) of an S3 bucket.
    /// </summary>
    public class AmazonS3Object
    {
        public string BucketName { get; internal set; }

        public string Key { get; internal set; }

        /// <summary>
        /// The object's path: "amazon://account/bucket/key".
        /// </summary>
        public string FullPath { get; internal set; }

        public long Size { get; internal set; }

        public DateTime LastModified { get; internal set; }
    }

    /// <summary>
    /// The S3 account of the storage site of that name (its key ID and secret key). Paths read
    /// "amazon://account/bucket/folder/object", optionally ending in "?region=eu-west-1"; without a
    /// region the client uses us-east-1.
    /// </summary>
    public class AmazonS3Client
    {
        private readonly AmazonS3StorageAccount _account;
        private AwsClient _client;
        private string _region = string.Empty;

        public AmazonS3Client(string accountName)
        {
            // A missing account and an account of another kind both give null here, so both throw.
            _account = CloudAccounts.GetAccount(accountName) as AmazonS3StorageAccount;
            if (_account == null)
            {
                throw new InvalidOperationException(string.Format("There is no Amazon S3 account named \"{0}\".", accountName));
            }
            AccountName = accountName;
        }

        public string AccountName { get; private set; }

        /// <summary>
        /// The region the client talks to; empty for the default.
        /// </summary>
        public string Region
        {
            get { return _region; }
            set
            {
                // Null counts as empty, so setting null on a default client keeps it. A real
                // change drops the cached client, and the next Client access builds one for the
                // new endpoint.
                if (!string.Equals(_region, value ?? string.Empty))
                {
                    _region = value ?? string.Empty;
                    _client = null;
                }
            }
        }

        #region Path helpers

        public static string GetAccountNameFromPath(string path)
        {
            return CloudAccounts.GetAccountNameFromUriString(path);
        }

        public static string GetBucketNameFromPath(string path)
        {
            // An account-only path gives "/", which splits into no entries, hence the empty
            // result.
            string[] parts = CloudAccounts.GetPathFromUriString(path).Split(new[] { '/' }, 2, StringSplitOptions.RemoveEmptyEntries);
            return parts.Length == 0 ? string.Empty : parts[0];
        }

        /// <summary>
        /// The object key: the path after the bucket, without leading or trailing "/".
        /// </summary>
        public static string GetS3ObjectNameFromPath(string path)
        {
            string[] parts = CloudAccounts.GetPathFromUriString(path).TrimStart('/').Split(new[] { '/' }, 2);
            return parts.Length < 2 ? string.Empty : parts[1].TrimEnd('/');
        }

        public static string GetRegionFromPath(string path)
        {
            // 8 is the length of "?region=", so the rest of the string after it is the region,
            // unescaped.
            int query = path.IndexOf("?region=", StringComparison.OrdinalIgnoreCase);
            return query < 0 ? string.Empty : Uri.UnescapeDataString(path.Substring(query + 8));
        }

        #endregion

        #region Buckets

        public IEnumerable<AmazonS3Bucket> ListBuckets()
        {
            // ToList runs the request once, so the result can be enumerated again without more
            // calls; a missing creation date becomes DateTime.MinValue.
            return Client.ListBuckets().Buckets.Select(b => new AmazonS3Bucket { Name = b.BucketName, CreationDate = b.CreationDate ?? DateTime.MinValue }).ToList();
        }

        public bool BucketExists(string bucket)
        {
            // Fetches the whole bucket list and compares names case-sensitively.
            return ListBuckets().Any(b => b.Name == bucket);
        }

        public void CreateBucket(string bucket)
        {
            Client.PutBucket(new PutBucketRequest { BucketName = bucket });
        }

        /// <summary>
        /// Deletes the bucket; with <paramref name="recursive"/> its objects first. A bucket that
        /// still holds objects throws IOException.
        /// </summary>
        public void DeleteBucket(string bucket, bool recursive)
        {
            // An empty prefix lists every object in the bucket; without recursive any object
            // throws here, before the bucket delete is attempted.
            DeleteFolder(bucket, string.Empty, recursive);
            Client.DeleteBucket(new DeleteBucketRequest { BucketName = bucket });
        }

        #endregion

        #region Objects

        /// <summary>
        /// The objects directly in the folder (a key prefix ending in "/", or empty for the bucket
        /// root) and its subfolders, as keys ending in "/".
        /// </summary>
        public IEnumerable<AmazonS3Object> ListObjects(string bucket, string folderPath)
        {
            // The "/" delimiter makes S3 return deeper keys only as common prefixes, which List
            // turns into folder entries.
            return List(bucket, folderPath, "/");
        }

        public bool ObjectExists(string bucket, string key)
        {
            return GetObject(bucket, key) != null;
        }

        /// <summary>
        /// The object's description; null when there is no such object.
        /// </summary>
        public AmazonS3Object GetObject(string bucket, string key)
        {
            try
            {
                // Reads only the metadata, so the content is not transferred.
                GetObjectMetadataResponse metadata = Client.GetObjectMetadata(new GetObjectMetadataRequest { BucketName = bucket, Key = key });
                return NewObject(bucket, key, metadata.ContentLength, metadata.LastModified ?? DateTime.MinValue);
            }
            catch (AmazonS3Exception ex) when (ex.StatusCode == HttpStatusCode.NotFound)
            {
                return null;
            }
        }

        /// <summary>
        /// The object's content; FileNotFoundException when there is no such object.
        /// </summary>
        public byte[] DownloadObject(string bucket, string key)
        {
            try
            {
                using (GetObjectResponse response = Client.GetObject(new GetObjectRequest { BucketName = bucket, Key = key }))
                using (var buffer = new MemoryStream())
                {
                    // The whole content is buffered in memory before returning.
                    response.ResponseStream.CopyTo(buffer);
                    return buffer.ToArray();
                }
            }
            catch (AmazonS3Exception ex) when (ex.StatusCode == HttpStatusCode.NotFound)
            {
                throw new FileNotFoundException(ex.Message, key);
            }
        }

        public void UploadObject(string bucket, string key, byte[] data)
        {
            // Null data uploads an empty object.
            Client.PutObject(new PutObjectRequest { BucketName = bucket, Key = key, InputStream = new MemoryStream(data ?? new byte[0]) });
        }

        public void CopyObject(string sourceBucket, string sourceKey, string destinationBucket, string destinationKey)
        {
            Client.CopyObject(new CopyObjectRequest { SourceBucket = sourceBucket, SourceKey = sourceKey, DestinationBucket = destinationBucket, DestinationKey = destinationKey });
        }

        public void Delete(string bucket, string key)
        {
            Client.DeleteObject(new DeleteObjectRequest { BucketName = bucket, Key = key });
        }

        /// <summary>
        /// Deletes the folder's marker and, with <paramref name="recursive"/>, every object below it.
        /// A folder that holds other objects throws IOException unless recursive.
        /// </summary>
        public void DeleteFolder(string bucket, string folderPath, bool recursive)
        {
            // No delimiter, so keys at every depth below the prefix are returned; the folder's own
            // marker key is left out and handled last.
            List<AmazonS3Object> objects = List(bucket, folderPath, null).Where(o => o.Key != folderPath).ToList();
            if (objects.Count > 0 && !recursive)
            {
                throw new IOException(string.Format("{0}/{1} is not empty.", bucket, folderPath));
            }
            foreach (AmazonS3Object obj in objects)
            {
                Delete(bucket, obj.Key);
            }
            // The bucket root (empty path) has no marker to delete.
            if (folderPath.Length > 0 && ObjectExists(bucket, folderPath))
            {
                Delete(bucket, folderPath);
            }
        }

        #endregion

        private AwsClient Client
        {
            get
            {
                if (_client == null)
                {
                    // GetBySystemName takes a region name such as "eu-west-1"; an empty region
                    // falls back to us-east-1.
                    RegionEndpoint endpoint = string.IsNullOrEmpty(_region) ? RegionEndpoint.USEast1 : RegionEndpoint.GetBySystemName(_region);
                    // A missing secret is passed as an empty string.
                    string secret = _account.SecretKey == null ? string.Empty : _account.SecretKey.Value;
                    _client = new AwsClient(new BasicAWSCredentials(_account.IDKey, secret), new AmazonS3Config { RegionEndpoint = endpoint });
                }
                return _client;
            }
        }

        private List<AmazonS3Object> List(string bucket, string prefix, string delimiter)
        {
            var result = new List<AmazonS3Object>();
            var request = new ListObjectsV2Request { BucketName = bucket, Prefix = prefix, Delimiter = delimiter };
            ListObjectsV2Response response;
            do
            {
                // Each response holds one page; its continuation token is fed back into the same
                // request until S3 reports no more pages.
                response = Client.ListObjectsV2(request);
                foreach (S3Object obj in response.S3Objects ?? new List<S3Object>())
                {
                    result.Add(NewObject(bucket, obj.Key, obj.Size ?? 0, obj.LastModified ?? DateTime.MinValue));
                }
                foreach (string folder in response.CommonPrefixes ?? new List<string>())
                {
                    // Common prefixes have no size or date, so they get 0 and DateTime.MinValue.
                    result.Add(NewObject(bucket, folder, 0, DateTime.MinValue));
                }
                request.ContinuationToken = response.NextContinuationToken;
            }
            while (response.IsTruncated == true);
            return result;
        }

        private AmazonS3Object NewObject(string bucket, string key, long size, DateTime lastModified)
        {
            string region = string.IsNullOrEmpty(_region) ? string.Empty : "?region=" + Uri.EscapeDataString(_region);
            return new AmazonS3Object
            {
                BucketName = bucket,
                Key = key,
                FullPath = string.Format("amazon://{0}/{1}/{2}{3}", AccountName, bucket, key, region),
                Size = size,
                LastModified = lastModified
            };
        }
    }
}
