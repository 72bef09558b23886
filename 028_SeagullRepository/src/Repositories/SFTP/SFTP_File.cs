/*
 * Represents a file on an SFTP server and runs each operation in its own session through
 * SFTP_Client.Run. The server is addressed by RemotePath, the unescaped path part of FullName.
 * Text methods encode and decode around the byte methods, and appending reads the whole file and
 * writes it back. Copying goes through FromPath, so the destination may be any storage. Moving
 * renames on the server when the destination has the same authority, and otherwise copies and
 * deletes. The only state is the normalized path and a details object that starts empty.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Seagull.Repository.Exceptions;
using Seagull.Repository.Properties;

namespace Seagull.Repository.Repositories.SFTP
{
    /// <summary>
    /// A file of an SFTP server ("sftp://host/in/a.btw").
    /// </summary>
    internal class SFTP_File : RepositoryFile
    {
        /// <summary>
        /// Details object. This class never fills it from the server, so it is created empty on
        /// first read and cleared by Refresh.
        /// </summary>
        private RepositoryFileInfo _fileInfo;

        public SFTP_File(string path, RepositorySettings settings)
            : base(path, settings)
        {
            SetPath(path);
        }

        public override RepositoryFileInfo FileInfo
        {
            get { return _fileInfo ?? (_fileInfo = new RepositoryFileInfo()); }
            internal set { _fileInfo = value; }
        }

        public override string Comment
        {
            get { return string.Empty; }
        }

        public override bool Hidden
        {
            // Names starting with '.' count as hidden.
            get { return Name.StartsWith("."); }
            internal set { throw new NotSupportedException(); }
        }

        public override string TargetName
        {
            get { return FullName; }
        }

        public override void Refresh(CancellationToken? cancelToken)
        {
            _fileInfo = null;
        }

        public override byte[] ReadAllBytes(CancellationToken? cancelToken)
        {
            return SFTP_Client.Run(FullName, Settings, client =>
            {
                // Existence is checked in the same session as the download, so a missing file
                // throws RepositoryFileNotFoundException.
                if (!client.FileExists(RemotePath))
                {
                    throw new RepositoryFileNotFoundException(Resources.Msg_FileSystem_FileNotFound, FullName);
                }
                using (var data = new MemoryStream())
                {
                    // The whole file is buffered in memory before the bytes are returned.
                    client.DownloadStream(RemotePath, data);
                    return data.ToArray();
                }
            });
        }

        public override string ReadAllText(Encoding encoding, CancellationToken? cancelToken, bool shareRead = true)
        {
            // A null encoding falls back to Encoding.Default. StreamReader also detects a byte
            // order mark at the start and prefers it.
            using (var reader = new StreamReader(new MemoryStream(ReadAllBytes(cancelToken)), encoding ?? Encoding.Default))
            {
                return reader.ReadToEnd();
            }
        }

        public override void WriteAllText(string data, Encoding encoding, CancellationToken? cancelToken)
        {
            // The encoding's preamble goes first, so UTF-8 with a BOM writes EF BB BF before the
            // text. The encoding must not be null here.
            WriteAllBytes(encoding.GetPreamble().Concat(encoding.GetBytes(data)).ToArray(), cancelToken);
        }

        public override void WriteAllBytes(byte[] data, CancellationToken? cancelToken)
        {
            // A null array uploads an empty file.
            SFTP_Client.Run(FullName, Settings, client => client.UploadStream(new MemoryStream(data ?? new byte[0]), RemotePath));
        }

        public override void AppendText(string data, Encoding encoding, CancellationToken? cancelToken)
        {
            // No preamble is added here, so the appended text puts no byte order mark in the
            // middle of the file.
            AppendBytes(encoding.GetBytes(data), cancelToken);
        }

        public override void AppendBytes(byte[] data, CancellationToken? cancelToken)
        {
            // Reads the whole file, joins the new bytes and writes everything back in a second
            // session. A missing file fails at the read.
            WriteAllBytes(ReadAllBytes(cancelToken).Concat(data).ToArray(), cancelToken);
        }

        /// <summary>
        /// A bare name stays in the file's folder.
        /// </summary>
        public override string Rename(string newFileName, CancellationToken? cancelToken, bool overwrite)
        {
            string destination = Path.HasSFTPPrefix(newFileName) ? newFileName : Path.Combine(Path.GetDirectory(FullName), newFileName);
            MoveTo(destination, overwrite, cancelToken);
            // MoveTo has already updated FullName, so the new path is returned.
            return FullName;
        }

        /// <summary>
        /// Copies the file to a path of any storage.
        /// </summary>
        public override RepositoryFile CopyTo(string destination, bool overwrite, CancellationToken? cancelToken)
        {
            // This file's settings go only to SFTP destinations; other storages are built with
            // null settings.
            RepositoryFile target = FromPath(destination, Path.HasSFTPPrefix(destination) ? Settings : null);
            // The existence check is skipped when overwriting, and the write then replaces any
            // existing file.
            if (!overwrite && target.Exists(cancelToken))
            {
                throw new RepositoryFileAlreadyExistsException(Resources.Msg_FileSystem_FileExists, destination);
            }
            target.WriteAllBytes(ReadAllBytes(cancelToken), cancelToken);
            return target;
        }

        /// <summary>
        /// Renames the file on its server, or copies it to another storage and deletes it here.
        /// </summary>
        public override void MoveTo(string destination, bool overwrite, CancellationToken? cancelToken)
        {
            // Authority compares host and port, ignoring case. Only on a match can the server
            // rename the file in place.
            if (Path.HasSFTPPrefix(destination) && string.Equals(new Uri(destination).Authority, Uri.Authority, StringComparison.OrdinalIgnoreCase))
            {
                string target = Uri.UnescapeDataString(SFTPUtilities.GetFilePath(destination));
                SFTP_Client.Run(FullName, Settings, client =>
                {
                    // The check, the removal and the rename all run in one session.
                    if (client.FileExists(target))
                    {
                        if (!overwrite)
                        {
                            throw new RepositoryFileAlreadyExistsException(Resources.Msg_FileSystem_FileExists, destination);
                        }
                        client.RemoveFile(target);
                    }
                    client.RenameFile(RemotePath, target);
                });
            }
            else
            {
                // For another host or storage, the file is copied first and deleted only after the
                // copy succeeded.
                CopyTo(destination, overwrite, cancelToken);
                Delete(cancelToken);
            }
            // Both branches end with the object on the destination path.
            SetPath(destination);
        }

        public override void Delete(CancellationToken? cancelToken)
        {
            SFTP_Client.Run(FullName, Settings, client => client.RemoveFile(RemotePath));
        }

        public override bool Lock()
        {
            throw new NotSupportedException(string.Format(Resources.Msg_Repository_NotSupported, "Lock", "SFTP"));
        }

        public override void Unlock()
        {
            throw new NotSupportedException(string.Format(Resources.Msg_Repository_NotSupported, "Unlock", "SFTP"));
        }

        public override bool Exists(CancellationToken? cancelToken)
        {
            return SFTP_Client.Run(FullName, Settings, client => client.FileExists(RemotePath));
        }

        public override RepositoryItemPermissions GetPermissions(CancellationToken? cancelToken)
        {
            // Read and Write are reported for any existing file, without asking the server for
            // rights.
            return Exists(cancelToken) ? RepositoryItemPermissions.Read | RepositoryItemPermissions.Write : RepositoryItemPermissions.None;
        }

        /// <summary>
        /// SFTP files are not cached, so there is nothing to release.
        /// </summary>
        public override void CleanUp()
        {
        }

        /// <summary>
        /// SFTP files have no preview.
        /// </summary>
        public override Image GetPreview(Size thumbnailSize, Color backgroundColor)
        {
            return null;
        }

        private string RemotePath
        {
            // Percent escapes are decoded before the path is sent to the server, so '%20' becomes
            // a space.
            get { return Uri.UnescapeDataString(SFTPUtilities.GetFilePath(FullName)); }
        }

        private void SetPath(string path)
        {
            // RemotePath, Name and Uri are all derived from this normalized path; new Uri throws
            // for one that is not a valid URI.
            FullName = SFTPUtilities.NormalizePath(path, null);
            Name = Path.GetFileName(FullName);
            Uri = new Uri(FullName);
        }
    }
}
