using System;
using System.Linq;
using IOPath = System.IO.Path;

namespace Seagull.Repository
{
    /// <summary>
    /// Paths of every storage: local paths ("C:\Labels\a.btw", "\\server\share\a.btw",
    /// "file://..."), vault paths ("lib://Labels/a.btw") and the URI-like paths of the other
    /// storages ("ftp://host/a.btw", "cloud://account/a.btw"). URI-like and vault paths use "/".
    /// An instance compares paths ignoring case, separators and a trailing separator.
    /// </summary>
    public class Path
    {
        private const string FilePrefix = "file://";
        private static readonly string[] _uriPrefixes = { "lib:", "ftp://", "sftp://", "dropbox://", "onedrive://", "webdav://", "amazon://", "cloud://" };

        private readonly string _path;

        public Path(string path)
        {
            _path = path ?? string.Empty;
        }

        #region Prefixes

        public static bool HasFilePrefix(string path)
        {
            return HasPrefix(path, FilePrefix);
        }

        public static bool HasLibPrefix(string path)
        {
            return HasPrefix(path, "lib:");
        }

        public static bool HasFTPPrefix(string path)
        {
            return HasPrefix(path, "ftp://");
        }

        public static bool HasSFTPPrefix(string path)
        {
            return HasPrefix(path, "sftp://");
        }

        public static bool HasDropboxPrefix(string path)
        {
            return HasPrefix(path, "dropbox://");
        }

        public static bool HasOneDrivePrefix(string path)
        {
            return HasPrefix(path, "onedrive://");
        }

        public static bool HasWebDavPrefix(string path)
        {
            return HasPrefix(path, "webdav://");
        }

        public static bool HasAmazonS3Prefix(string path)
        {
            return HasPrefix(path, "amazon://");
        }

        /// <summary>
        /// "cloud://account/..." names a storage-site account of any kind.
        /// </summary>
        public static bool HasCloudPrefix(string path)
        {
            return HasPrefix(path, "cloud://");
        }

        #endregion

        #region Path parts

        /// <summary>
        /// True for a path on this machine's disks: a rooted local path (or "file://" one) that is
        /// not a network (UNC) path.
        /// </summary>
        public static bool IsLocalFilePath(string path)
        {
            if (string.IsNullOrWhiteSpace(path) || IsUriPath(path))
            {
                return false;
            }

            string local = ToLocal(path);
            return IOPath.IsPathRooted(local) && !local.StartsWith(@"\\") && !local.StartsWith("//");
        }

        /// <summary>
        /// The folder that holds the path: "lib://a/b.btw" gives "lib://a", "ftp://host/a" gives
        /// "ftp://host/", "C:\a\b.btw" gives "C:\a". Null or empty for a root.
        /// </summary>
        public static string GetDirectory(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return path;
            }

            if (!IsUriPath(path))
            {
                return IOPath.GetDirectoryName(ToLocal(path));
            }

            string root = GetPathRoot(path);
            string trimmed = path.TrimEnd('/');
            if (trimmed.Length <= root.TrimEnd('/').Length)
            {
                return null;
            }

            string parent = trimmed.Substring(0, trimmed.LastIndexOf('/'));
            return parent.Length < root.Length ? root : parent;
        }

        /// <summary>
        /// The name of the folder a folder path names: "amazon://acc/bucket/" gives "bucket".
        /// </summary>
        public static string GetDirectoryName(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return path;
            }

            return GetFileName(path.TrimEnd('/', '\\'));
        }

        /// <summary>
        /// The part after the last separator: "lib://a/b.btw" gives "b.btw".
        /// </summary>
        public static string GetFileName(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return path;
            }

            if (!IsUriPath(path))
            {
                return IOPath.GetFileName(ToLocal(path));
            }

            string withoutQuery = path.Split('?')[0];
            return withoutQuery.Length <= GetPathRoot(path).Length ? string.Empty : withoutQuery.Substring(withoutQuery.LastIndexOf('/') + 1);
        }

        /// <summary>
        /// The root of the path: "lib://", "ftp://host/", "C:\", "\\server\share".
        /// </summary>
        public static string GetPathRoot(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return path;
            }

            if (!IsUriPath(path))
            {
                return IOPath.GetPathRoot(ToLocal(path));
            }

            if (HasLibPrefix(path))
            {
                return path.Substring(0, Math.Min(path.Length, 6));
            }

            int start = path.IndexOf("://", StringComparison.Ordinal) + 3;
            int slash = path.IndexOf('/', start);
            return slash < 0 ? path + "/" : path.Substring(0, slash + 1);
        }

        /// <summary>
        /// The path with a trailing separator ("/" for URI-like and vault paths).
        /// </summary>
        public static string AppendDirectorySeparator(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return path;
            }

            string separator = IsUriPath(path) || path.Contains('/') && !path.Contains('\\') ? "/" : IOPath.DirectorySeparatorChar.ToString();
            return path.EndsWith("/") || path.EndsWith("\\") ? path : path + separator;
        }

        public static string Combine(string path1, string path2)
        {
            if (string.IsNullOrEmpty(path1))
            {
                return path2;
            }

            if (!IsUriPath(path1))
            {
                return IOPath.Combine(path1, path2);
            }

            return path1.TrimEnd('/') + "/" + (path2 ?? string.Empty).TrimStart('/');
        }

        #endregion

        #region Comparison

        public override bool Equals(object obj)
        {
            var other = obj as Path;
            return other != null && string.Equals(Normalized, other.Normalized, StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// Whether the path names the same place as the text, ignoring case and separators.
        /// </summary>
        public bool Equals(string path)
        {
            return Equals(path, StringComparison.CurrentCultureIgnoreCase);
        }

        public bool Equals(string path, StringComparison comparison)
        {
            return path != null && string.Equals(Normalized, new Path(path).Normalized, comparison);
        }

        /// <summary>
        /// True when the path is the other path or lies below it, ignoring case: "C:\Labels\A"
        /// contains "C:\Labels".
        /// </summary>
        public bool Contains(Path other)
        {
            return Equals(other) || Normalized.StartsWith(other.Normalized + "/", StringComparison.CurrentCultureIgnoreCase);
        }

        public override int GetHashCode()
        {
            return Normalized.ToUpperInvariant().GetHashCode();
        }

        public override string ToString()
        {
            return _path;
        }

        private string Normalized
        {
            get
            {
                string path = IsUriPath(_path) ? _path : ToLocal(_path);
                return path.Replace('\\', '/').TrimEnd('/');
            }
        }

        #endregion

        private static bool HasPrefix(string path, string prefix)
        {
            return path != null && path.StartsWith(prefix, StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsUriPath(string path)
        {
            return _uriPrefixes.Any(prefix => HasPrefix(path, prefix));
        }

        /// <summary>
        /// A local path without its "file://" prefix ("file:///C:/a" gives "C:\a").
        /// </summary>
        private static string ToLocal(string path)
        {
            if (!HasFilePrefix(path))
            {
                return path;
            }

            Uri uri;
            return Uri.TryCreate(path, UriKind.Absolute, out uri) ? uri.LocalPath : path.Substring(FilePrefix.Length);
        }
    }
}
