/*
 * Wraps one file on an FTP server and turns each operation into one or more requests through
 * FtpUtilities. SetPath normalizes the path and is used by the constructors and both move paths.
 * Details come from parsing the folder's listing and stay cached until Refresh, a write, an append
 * or SetPath clears them. Moves within one server use the FTP rename command; moves to another
 * server or to local storage copy the bytes and then delete the source. Lock, Unlock and setting
 * Hidden are not supported.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Seagull.Repository.Exceptions;
using Seagull.Repository.Interfaces;
using Seagull.Repository.Properties;

namespace Seagull.Repository.Repositories.Ftp
{
    /// <summary>
    /// A file of an FTP server ("ftp://host/in/a.btw").
    /// </summary>
    internal class Ftp_File : RepositoryFile
    {
        /// <summary>
        /// Cached listing entry; null means the next FileInfo read lists the folder again.
        /// </summary>
        private Ftp_FileInfo _fileInfo;

        public Ftp_File(string path, RepositorySettings settings)
            : base(path, settings)
        {
            SetPath(path);
        }

        /// <summary>
        /// Takes an entry already parsed, which FileInfo then returns without listing the folder.
        /// </summary>
        internal Ftp_File(string path, RepositorySettings settings, Ftp_FileInfo info)
            : this(path, settings)
        {
            // Assigned after the chained constructor, whose SetPath clears the field.
            _fileInfo = info;
        }

        /// <summary>
        /// The details of the file's line in its folder's listing.
        /// </summary>
        public override RepositoryFileInfo FileInfo
        {
            get
            {
                if (_fileInfo == null)
                {
                    // Lists the whole parent folder and takes the first line whose Supported is
                    // true and whose name equals Name exactly, case included.
                    _fileInfo = FtpUtilities.List(Path.GetDirectory(FullName), Settings).Select(line => new Ftp_FileInfo(line))
                        .FirstOrDefault(info => ((IFtp_FileInfo)info).Supported && info.Name == Name);
                    if (_fileInfo == null)
                    {
                        // A file missing from the listing throws; nothing is cached then, so the
                        // next read lists again.
                        throw new RepositoryFileNotFoundException(Resources.Msg_FileSystem_FileNotFound, FullName);
                    }
                }
                return _fileInfo;
            }
            // The cast throws InvalidCastException for details of any other type.
            internal set { _fileInfo = (Ftp_FileInfo)value; }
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
            // Only drops the cached details; nothing is sent to the server.
            _fileInfo = null;
        }

        public override byte[] ReadAllBytes(CancellationToken? cancelToken)
        {
            // No existence check: a missing file surfaces as the 550 translation in
            // FtpUtilities.Call.
            return FtpUtilities.Download(FullName, Settings);
        }

        public override string ReadAllText(Encoding encoding, CancellationToken? cancelToken, bool shareRead = true)
        {
            // StreamReader looks for a byte-order mark by default, which then wins over the given
            // encoding.
            using (var reader = new StreamReader(new MemoryStream(ReadAllBytes(cancelToken)), encoding ?? Encoding.Default))
            {
                return reader.ReadToEnd();
            }
        }

        public override void WriteAllText(string data, Encoding encoding, CancellationToken? cancelToken)
        {
            // The preamble goes first, as File.WriteAllText writes it locally, so text read back
            // decodes the same way.
            WriteAllBytes(encoding.GetPreamble().Concat(encoding.GetBytes(data)).ToArray(), cancelToken);
        }

        public override void WriteAllBytes(byte[] data, CancellationToken? cancelToken)
        {
            // UploadFile replaces any existing content; null data uploads an empty file.
            FtpUtilities.Upload(FullName, WebRequestMethods.Ftp.UploadFile, data ?? new byte[0], Settings);
            _fileInfo = null;
        }

        public override void AppendText(string data, Encoding encoding, CancellationToken? cancelToken)
        {
            // No preamble here, since the text goes after the existing content.
            AppendBytes(encoding.GetBytes(data), cancelToken);
        }

        public override void AppendBytes(byte[] data, CancellationToken? cancelToken)
        {
            // AppendFile adds to the end of the file on the server.
            FtpUtilities.Upload(FullName, WebRequestMethods.Ftp.AppendFile, data, Settings);
            _fileInfo = null;
        }

        /// <summary>
        /// A bare name stays in the file's folder.
        /// </summary>
        public override string Rename(string newFileName, CancellationToken? cancelToken, bool overwrite)
        {
            string destination = Path.HasFTPPrefix(newFileName) ? newFileName : Path.Combine(Path.GetDirectory(FullName), newFileName);
            MoveTo(destination, overwrite, cancelToken);
            return FullName;
        }

        /// <summary>
        /// Copies the file to a path of any storage.
        /// </summary>
        public override RepositoryFile CopyTo(string destination, bool overwrite, CancellationToken? cancelToken)
        {
            // Only an FTP destination receives this file's settings; any other destination gets
            // null.
            RepositoryFile target = FromPath(destination, Path.HasFTPPrefix(destination) ? Settings : null);
            // One existence check, then the whole file passes through memory in a single write.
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
            // Same authority here means host and port compared exactly; only then can the server
            // rename the file in place.
            if (Path.HasFTPPrefix(destination) && new Uri(destination).Authority == new Uri(FullName).Authority)
            {
                var target = new Ftp_File(destination, Settings);
                // When overwrite allows it, the existing target is deleted first so the rename
                // goes to a free name.
                if (target.Exists(cancelToken))
                {
                    if (!overwrite)
                    {
                        throw new RepositoryFileAlreadyExistsException(Resources.Msg_FileSystem_FileExists, destination);
                    }
                    target.Delete(cancelToken);
                }
                // RenameTo takes the server-side path; ServerPath also rejects a different server.
                FtpUtilities.Run(FullName, WebRequestMethods.Ftp.Rename, Settings, request => request.RenameTo = FtpUtilities.ServerPath(FullName, destination));
                SetPath(destination);
                return;
            }

            // Across storages: copy, then delete the source, then point this instance at the
            // destination; a failed copy throws before anything is deleted.
            CopyTo(destination, overwrite, cancelToken);
            Delete(cancelToken);
            SetPath(destination);
        }

        public override void Delete(CancellationToken? cancelToken)
        {
            // A missing file surfaces as RepositoryFileNotFoundException through Call.
            FtpUtilities.Run(FullName, WebRequestMethods.Ftp.DeleteFile, Settings);
        }

        public override bool Lock()
        {
            throw new NotSupportedException(string.Format(Resources.Msg_Repository_NotSupported, "Lock", "FTP"));
        }

        public override void Unlock()
        {
            throw new NotSupportedException(string.Format(Resources.Msg_Repository_NotSupported, "Unlock", "FTP"));
        }

        public override bool Exists(CancellationToken? cancelToken)
        {
            try
            {
                // Asking for the size serves as a probe: success means the file exists, a 550
                // reply means it does not, and any other failure propagates as
                // RepositoryException.
                FtpUtilities.Run(FullName, WebRequestMethods.Ftp.GetFileSize, Settings);
                return true;
            }
            catch (RepositoryFileNotFoundException)
            {
                return false;
            }
        }

        public override RepositoryItemPermissions GetPermissions(CancellationToken? cancelToken)
        {
            // Permissions are not read from the server: any existing file reports Read and Write.
            return Exists(cancelToken) ? RepositoryItemPermissions.Read | RepositoryItemPermissions.Write : RepositoryItemPermissions.None;
        }

        /// <summary>
        /// FTP files are not cached, so there is nothing to release.
        /// </summary>
        public override void CleanUp()
        {
        }

        /// <summary>
        /// FTP files have no preview.
        /// </summary>
        public override Image GetPreview(Size thumbnailSize, Color backgroundColor)
        {
            return null;
        }

        private void SetPath(string path)
        {
            // The normalized form keeps FullName, Name and Uri in agreement and equal for paths
            // that differ only in escapes or a trailing slash.
            FullName = FtpUtilities.NormalizePath(path);
            Name = Path.GetFileName(FullName);
            Uri = new Uri(FullName);
            // Dropped so that details are read again for the new path.
            _fileInfo = null;
        }
    }
}
