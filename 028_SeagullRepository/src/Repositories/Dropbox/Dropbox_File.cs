/*
 * Reads, writes, copies, moves and deletes one file of a Dropbox account through a
 * SeagullDropboxClient. Every remote call except the existence check goes through
 * Dropbox_Folder.Call, so client failures arrive as repository exceptions. SetPath splits the path
 * into the scheme prefix it was given and the account-relative path the client uses, then rebuilds
 * FullName and Name from them. It runs at construction and again after a move, so the object then
 * names the new location. Files made for the same account reuse this instance's client, while
 * other destinations are reached through FromPath and plain byte copies.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using SBDropboxDataStorage;
using Seagull.CloudStorage;
using Seagull.Repository.Exceptions;
using Seagull.Repository.Properties;

namespace Seagull.Repository.Repositories.Dropbox
{
    /// <summary>
    /// A file of a Dropbox account of the storage site ("dropbox://account/Labels/a.btw").
    /// </summary>
    internal class Dropbox_File : RepositoryFile
    {
        /// <summary>
        /// Given by the caller or made from the path's account name; passed on to the target file
        /// when copying or moving within the account.
        /// </summary>
        private readonly SeagullDropboxClient _client;
        private string _prefix;
        private string _path;

        public Dropbox_File(string path, RepositorySettings settings)
            : this(path, settings, null)
        {
        }

        public Dropbox_File(string path, RepositorySettings settings, SeagullDropboxClient client)
            : base(path, settings)
        {
            _client = client ?? Dropbox_Folder.NewClient(path);
            SetPath(path);
        }

        public override RepositoryFileInfo FileInfo
        {
            get
            {
                // Fetched from the service on each read, so every read costs one call; a folder at
                // the path fails the cast to a file and gives the not-found exception.
                var file = Dropbox_Folder.Call(() => _client.GetObject(_path)) as TElDropboxDataStorageFile;
                if (file == null)
                {
                    throw new RepositoryFileNotFoundException(Resources.Msg_FileSystem_FileNotFound, FullName);
                }
                return new Dropbox_FileInfo(file, _client.AccountName, _prefix);
            }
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
            return Dropbox_Folder.Call(() => _client.Download(_path));
        }

        public override string ReadAllText(Encoding encoding, CancellationToken? cancelToken, bool shareRead = true)
        {
            // A null encoding means Encoding.Default; this StreamReader overload also looks for a
            // byte order mark, which then overrides the given encoding.
            using (var reader = new StreamReader(new MemoryStream(ReadAllBytes(cancelToken)), encoding ?? Encoding.Default))
            {
                return reader.ReadToEnd();
            }
        }

        public override void WriteAllText(string data, Encoding encoding, CancellationToken? cancelToken)
        {
            // The encoding's preamble, such as a UTF-8 byte order mark, is written before the
            // text; the encoding must not be null.
            WriteAllBytes(encoding.GetPreamble().Concat(encoding.GetBytes(data)).ToArray(), cancelToken);
        }

        public override void WriteAllBytes(byte[] data, CancellationToken? cancelToken)
        {
            Dropbox_Folder.Call(() => _client.Upload(_path, data));
        }

        public override void AppendText(string data, Encoding encoding, CancellationToken? cancelToken)
        {
            // No preamble here, so appending does not put a byte order mark in the middle of the
            // file.
            AppendBytes(encoding.GetBytes(data), cancelToken);
        }

        public override void AppendBytes(byte[] data, CancellationToken? cancelToken)
        {
            // Appending downloads the whole file, joins the new bytes and uploads the result in
            // full, so it costs two transfers of the whole content.
            WriteAllBytes(ReadAllBytes(cancelToken).Concat(data).ToArray(), cancelToken);
        }

        /// <summary>
        /// A bare name stays in the file's folder.
        /// </summary>
        public override string Rename(string newFileName, CancellationToken? cancelToken, bool overwrite)
        {
            // A value containing "://" is used as the full destination, anything else is joined to
            // the folder of the current full name; MoveTo then resets the path, so the returned
            // FullName is the new one.
            string destination = newFileName.Contains("://") ? newFileName : Path.Combine(Path.GetDirectory(FullName), newFileName);
            MoveTo(destination, overwrite, cancelToken);
            return FullName;
        }

        /// <summary>
        /// Copies the file within its account, or to a path of any other storage.
        /// </summary>
        public override RepositoryFile CopyTo(string destination, bool overwrite, CancellationToken? cancelToken)
        {
            // Within the same account the copy is made on the server with the shared client; any
            // other destination gets a file object from FromPath and later receives the downloaded
            // bytes.
            RepositoryFile target = SameAccount(destination) ? new Dropbox_File(destination, Settings, _client) : FromPath(destination, null);
            if (target.Exists(cancelToken))
            {
                if (!overwrite)
                {
                    throw new RepositoryFileAlreadyExistsException(Resources.Msg_FileSystem_FileExists, destination);
                }
                // Only a Dropbox target is deleted before overwriting; other targets are replaced
                // by their own WriteAllBytes.
                if (target is Dropbox_File)
                {
                    target.Delete(cancelToken);
                }
            }
            if (target is Dropbox_File)
            {
                Dropbox_Folder.Call(() => _client.Copy(_path, CloudAccounts.GetPathFromUriString(destination)));
            }
            else
            {
                target.WriteAllBytes(ReadAllBytes(cancelToken), cancelToken);
            }
            return target;
        }

        public override void MoveTo(string destination, bool overwrite, CancellationToken? cancelToken)
        {
            if (SameAccount(destination))
            {
                var target = new Dropbox_File(destination, Settings, _client);
                if (target.Exists(cancelToken))
                {
                    if (!overwrite)
                    {
                        throw new RepositoryFileAlreadyExistsException(Resources.Msg_FileSystem_FileExists, destination);
                    }
                    target.Delete(cancelToken);
                }
                Dropbox_Folder.Call(() => _client.Move(_path, CloudAccounts.GetPathFromUriString(destination)));
            }
            else
            {
                // Across accounts or storages the move is a copy followed by deleting this file,
                // so a failing delete leaves both copies in place.
                CopyTo(destination, overwrite, cancelToken);
                Delete(cancelToken);
            }
            SetPath(destination);
        }

        public override void Delete(CancellationToken? cancelToken)
        {
            Dropbox_Folder.Call(() => _client.Delete(_path));
        }

        public override bool Lock()
        {
            throw new NotSupportedException(string.Format(Resources.Msg_Repository_NotSupported, "Lock", "Dropbox"));
        }

        public override void Unlock()
        {
            throw new NotSupportedException(string.Format(Resources.Msg_Repository_NotSupported, "Unlock", "Dropbox"));
        }

        public override bool Exists(CancellationToken? cancelToken)
        {
            try
            {
                // Calls the client directly rather than through Call so that a missing path
                // answers false; a folder at the path also answers false, and other client errors
                // pass through unwrapped.
                return _client.GetObject(_path) is TElDropboxDataStorageFile;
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
        /// Dropbox files are not cached, so there is nothing to release.
        /// </summary>
        public override void CleanUp()
        {
        }

        /// <summary>
        /// Dropbox files have no preview.
        /// </summary>
        public override Image GetPreview(Size thumbnailSize, Color backgroundColor)
        {
            return null;
        }

        private bool SameAccount(string destination)
        {
            // Both the dropbox and cloud schemes count, and account names are compared ignoring
            // case.
            return (Path.HasDropboxPrefix(destination) || Path.HasCloudPrefix(destination))
                && string.Equals(CloudAccounts.GetAccountNameFromUriString(destination), _client.AccountName, StringComparison.OrdinalIgnoreCase);
        }

        private void SetPath(string path)
        {
            // Keeps whichever scheme the caller used, so FullName and the file info built from
            // this file show the same scheme.
            _prefix = Path.HasCloudPrefix(path) ? "cloud://" : "dropbox://";
            _path = CloudAccounts.GetPathFromUriString(path);
            FullName = _prefix + _client.AccountName + _path;
            Name = Path.GetFileName(FullName);
        }
    }
}
