using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Seagull.CloudStorage;
using Seagull.Repository.Exceptions;
using Seagull.Repository.Properties;

namespace Seagull.Repository.Repositories.WebDav
{
    /// <summary>
    /// A file of a WebDAV server of the storage site ("webdav://server/labels/a.btw").
    /// </summary>
    internal class WebDav_File : RepositoryFile
    {
        private readonly WebDavClient _client;
        private string _path;

        public WebDav_File(string path, RepositorySettings settings)
            : base(path, settings)
        {
            // Wrapped in Call so a failure to set up the client for this path surfaces as a
            // repository exception.
            _client = Call(() => new WebDavClient(path));
            SetPath(path);
        }

        /// <summary>
        /// The repository path of an HTTP(S) address: "https://server/labels/a%20b.btw" gives
        /// "webdav://server/labels/a b.btw".
        /// </summary>
        public static string GetWebDavUriFromHttpAddress(string httpAddress)
        {
            var uri = new Uri(httpAddress);
            // Uses Host and AbsolutePath, so a port or query string in the address is not carried
            // into the result.
            return string.Format("webdav://{0}{1}", uri.Host, Uri.UnescapeDataString(uri.AbsolutePath));
        }

        public override RepositoryFileInfo FileInfo
        {
            // Each read queries the server again and wraps the first object returned. Nothing is
            // cached, which is why Refresh has nothing to do.
            get { return new WebDav_FileInfo(Call(() => _client.Find(_path, false)).First()); }
            internal set { throw new NotSupportedException(); }
        }

        public override string Comment
        {
            get { return string.Empty; }
        }

        public override bool Hidden
        {
            get { return false; }
            internal set { throw new NotSupportedException(); }
        }

        public override string TargetName
        {
            get { return FullName; }
        }

        public override void Refresh(CancellationToken? cancelToken)
        {
        }

        public override byte[] ReadAllBytes(CancellationToken? cancelToken)
        {
            return Call(() => _client.Get(_path));
        }

        public override string ReadAllText(Encoding encoding, CancellationToken? cancelToken, bool shareRead = true)
        {
            // With a null encoding, Encoding.Default is used. StreamReader also honours a byte
            // order mark at the start, so the preamble that WriteAllText adds is not returned as
            // text.
            using (var reader = new StreamReader(new MemoryStream(ReadAllBytes(cancelToken)), encoding ?? Encoding.Default))
            {
                return reader.ReadToEnd();
            }
        }

        public override void WriteAllText(string data, Encoding encoding, CancellationToken? cancelToken)
        {
            // Prepends the encoding's preamble, for example the byte order mark of a UTF-8
            // encoding that emits one. Encodings with an empty preamble write the plain bytes.
            WriteAllBytes(encoding.GetPreamble().Concat(encoding.GetBytes(data)).ToArray(), cancelToken);
        }

        public override void WriteAllBytes(byte[] data, CancellationToken? cancelToken)
        {
            Call(() => _client.Put(_path, data));
        }

        public override void AppendText(string data, Encoding encoding, CancellationToken? cancelToken)
        {
            // No preamble is added here, since the text lands after existing content.
            AppendBytes(encoding.GetBytes(data), cancelToken);
        }

        public override void AppendBytes(byte[] data, CancellationToken? cancelToken)
        {
            // Appending is a full download followed by a full upload of the old content plus the
            // new bytes.
            WriteAllBytes(ReadAllBytes(cancelToken).Concat(data).ToArray(), cancelToken);
        }

        /// <summary>
        /// A bare name stays in the file's folder.
        /// </summary>
        public override string Rename(string newFileName, CancellationToken? cancelToken, bool overwrite)
        {
            // A name containing "://" is taken as a complete destination. Otherwise it is combined
            // with this file's folder, and MoveTo updates FullName before it is returned.
            string destination = newFileName.Contains("://") ? newFileName : Path.Combine(Path.GetDirectory(FullName), newFileName);
            MoveTo(destination, overwrite, cancelToken);
            return FullName;
        }

        /// <summary>
        /// Copies the file on its server, or to a path of any other storage.
        /// </summary>
        public override RepositoryFile CopyTo(string destination, bool overwrite, CancellationToken? cancelToken)
        {
            // On the same account the copy is server-side, and overwrite is passed to the client.
            // Any other destination is filled by reading this file and writing to the object
            // FromPath picks.
            if (SameServer(destination))
            {
                Call(() => _client.Copy(_path, CloudAccounts.GetPathFromUriString(destination), overwrite));
                return new WebDav_File(destination, Settings);
            }
            RepositoryFile target = FromPath(destination, null);
            // On the cross-storage path, the overwrite rule is checked here before anything is
            // written.
            if (!overwrite && target.Exists(cancelToken))
            {
                throw new RepositoryFileAlreadyExistsException(Resources.Msg_FileSystem_FileExists, destination);
            }
            target.WriteAllBytes(ReadAllBytes(cancelToken), cancelToken);
            return target;
        }

        public override void MoveTo(string destination, bool overwrite, CancellationToken? cancelToken)
        {
            if (SameServer(destination))
            {
                Call(() => _client.Move(_path, CloudAccounts.GetPathFromUriString(destination), overwrite));
            }
            else
            {
                // The source is deleted only after CopyTo returns, so a failed copy leaves it in
                // place.
                CopyTo(destination, overwrite, cancelToken);
                Delete(cancelToken);
            }
            SetPath(destination);
        }

        public override void Delete(CancellationToken? cancelToken)
        {
            Call(() => _client.Delete(_path));
        }

        public override bool Lock()
        {
            throw new NotSupportedException(string.Format(Resources.Msg_Repository_NotSupported, "Lock", "WebDAV"));
        }

        public override void Unlock()
        {
            throw new NotSupportedException(string.Format(Resources.Msg_Repository_NotSupported, "Unlock", "WebDAV"));
        }

        public override bool Exists(CancellationToken? cancelToken)
        {
            try
            {
                // Not wrapped in Call: a FileNotFoundException means false, and other errors
                // propagate as thrown. A collection at the path also gives false.
                return _client.Find(_path, false).Any(o => !o.IsCollection);
            }
            catch (FileNotFoundException)
            {
                return false;
            }
        }

        public override RepositoryItemPermissions GetPermissions(CancellationToken? cancelToken)
        {
            return Exists(cancelToken) ? RepositoryItemPermissions.Read | RepositoryItemPermissions.Write : RepositoryItemPermissions.None;
        }

        /// <summary>
        /// WebDAV files are not cached, so there is nothing to release.
        /// </summary>
        public override void CleanUp()
        {
        }

        /// <summary>
        /// WebDAV files have no preview.
        /// </summary>
        public override Image GetPreview(Size thumbnailSize, Color backgroundColor)
        {
            return null;
        }

        private bool SameServer(string destination)
        {
            // True only for a webdav destination on the same account name, compared
            // case-insensitively. Other accounts and schemes take the copy-and-write route.
            return Path.HasWebDavPrefix(destination)
                && string.Equals(CloudAccounts.GetAccountNameFromUriString(destination), CloudAccounts.GetAccountNameFromUriString(FullName), StringComparison.OrdinalIgnoreCase);
        }

        private void SetPath(string path)
        {
            _path = CloudAccounts.GetPathFromUriString(path);
            FullName = string.Format("webdav://{0}{1}", CloudAccounts.GetAccountNameFromUriString(path), _path);
            Name = Path.GetFileName(FullName);
        }

        /// <summary>
        /// A missing path throws RepositoryFileNotFoundException; other failures of the account or
        /// the server throw RepositoryException.
        /// </summary>
        internal static T Call<T>(Func<T> func)
        {
            // FileNotFoundException is itself an IOException, so its handler must stay ahead of
            // the filtered one; otherwise missing files would surface as plain
            // RepositoryException. Exceptions of other types pass through unwrapped.
            try
            {
                return func();
            }
            catch (FileNotFoundException ex)
            {
                throw new RepositoryFileNotFoundException(ex.Message, ex);
            }
            catch (Exception ex) when (ex is IOException || ex is System.Net.WebException || ex is InvalidOperationException)
            {
                throw new RepositoryException(ex.Message, ex);
            }
        }

        internal static void Call(Action action)
        {
            // Adapts an action to the generic form by returning null, so the exception mapping
            // lives in one place.
            Call<object>(() =>
            {
                action();
                return null;
            });
        }
    }
}
