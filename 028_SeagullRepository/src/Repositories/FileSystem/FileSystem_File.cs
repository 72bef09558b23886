/*
 * Wraps one file on a local disk or share for the repository layer, handing each operation to
 * System.IO's File, FileStream and FileInfo. SetPath is the one place that sets FullName, Name and
 * Uri and drops the cached details; the constructor and MoveTo both go through it, so after a move
 * the instance names the new place. The details behind FileInfo are built lazily and dropped by
 * Refresh, which every write, append and delete calls, so the next read of details sees the disk
 * again. Operations first check the optional cancel token and, for reads, copies, moves and
 * deletes, that the file exists. Lock keeps an exclusive stream open until Unlock or CleanUp.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Text;
using System.Threading;
using Seagull.Repository.Exceptions;
using Seagull.Repository.Properties;

namespace Seagull.Repository.Repositories.FileSystem
{
    /// <summary>
    /// A file of a local disk or a network share.
    /// </summary>
    public class FileSystem_File : RepositoryFile
    {
        /// <summary>
        /// System.IO view of the current path; only SetPath replaces it, while Refresh and
        /// GetPermissions reload it in place.
        /// </summary>
        private FileInfo _info;
        /// <summary>
        /// Cached details; null means the next FileInfo read builds them again from _info.
        /// </summary>
        private RepositoryFileInfo _fileInfo;
        /// <summary>
        /// Exclusive stream held while locked; null when unlocked, so it also serves as the lock
        /// flag.
        /// </summary>
        private FileStream _lock;

        public FileSystem_File(string path, RepositorySettings settings)
            : base(path, settings)
        {
            // FileInfo makes the path absolute, so FullName can differ from the argument, e.g. a
            // relative "a.txt" is resolved against the current directory.
            SetPath(path);
        }

        #region Properties

        public override RepositoryFileInfo FileInfo
        {
            // Built on first read and kept until Refresh, SetPath or the internal setter replaces
            // it.
            get { return _fileInfo ?? (_fileInfo = new FileSystem_FileInfo(_info)); }
            internal set { _fileInfo = value; }
        }

        /// <summary>
        /// Local files carry no comment.
        /// </summary>
        public override string Comment
        {
            get { return string.Empty; }
        }

        public override bool Hidden
        {
            // Asks the disk on every call and does not use the cached details.
            get { return (File.GetAttributes(FullName) & FileAttributes.Hidden) != 0; }
            internal set
            {
                // The current attributes are read first so that only the Hidden bit changes and
                // every other bit is kept.
                FileAttributes attributes = File.GetAttributes(FullName);
                File.SetAttributes(FullName, value ? attributes | FileAttributes.Hidden : attributes & ~FileAttributes.Hidden);
            }
        }

        public override string TargetName
        {
            // A local file has no separate target, so its own full path is returned.
            get { return FullName; }
        }

        #endregion

        #region Reading and writing

        public override void Refresh(CancellationToken? cancelToken)
        {
            // Reloads _info and drops the cached details; nothing else is reset, so a held lock
            // stays.
            _info.Refresh();
            _fileInfo = null;
        }

        public override byte[] ReadAllBytes(CancellationToken? cancelToken)
        {
            // The token is checked once before the read; the read itself is not interrupted.
            FileSystem_Folder.ThrowIfCancelled(cancelToken);
            // Gives the repository's not-found exception instead of the one from System.IO.
            CheckExists();
            return File.ReadAllBytes(FullName);
        }

        /// <summary>
        /// Reads the text; with <paramref name="shareRead"/> others may read and write the file
        /// meanwhile, otherwise it is opened for this reader alone.
        /// </summary>
        public override string ReadAllText(Encoding encoding, CancellationToken? cancelToken, bool shareRead = true)
        {
            FileSystem_Folder.ThrowIfCancelled(cancelToken);
            CheckExists();
            // FileShare.ReadWrite lets other processes keep the file open for reading or writing;
            // FileShare.None makes the open fail while anyone else has it open.
            using (var stream = new FileStream(FullName, FileMode.Open, FileAccess.Read, shareRead ? FileShare.ReadWrite : FileShare.None))
            using (var reader = new StreamReader(stream, encoding ?? Encoding.Default))
            {
                return reader.ReadToEnd();
            }
        }

        public override void WriteAllText(string data, Encoding encoding, CancellationToken? cancelToken)
        {
            FileSystem_Folder.ThrowIfCancelled(cancelToken);
            // No existence check: File.WriteAllText creates the file or replaces all of its
            // content.
            File.WriteAllText(FullName, data, encoding);
            // Refreshing after the write keeps the cached size and times from describing the old
            // content.
            Refresh(cancelToken);
        }

        public override void WriteAllBytes(byte[] data, CancellationToken? cancelToken)
        {
            FileSystem_Folder.ThrowIfCancelled(cancelToken);
            // A null array writes an empty file instead of failing.
            File.WriteAllBytes(FullName, data ?? new byte[0]);
            Refresh(cancelToken);
        }

        public override void AppendText(string data, Encoding encoding, CancellationToken? cancelToken)
        {
            FileSystem_Folder.ThrowIfCancelled(cancelToken);
            // File.AppendAllText creates the file when it is missing.
            File.AppendAllText(FullName, data, encoding);
            Refresh(cancelToken);
        }

        public override void AppendBytes(byte[] data, CancellationToken? cancelToken)
        {
            FileSystem_Folder.ThrowIfCancelled(cancelToken);
            // FileMode.Append creates a missing file and writes at its end; FileAccess.Write is
            // the only access that mode allows.
            using (var stream = new FileStream(FullName, FileMode.Append, FileAccess.Write))
            {
                stream.Write(data, 0, data.Length);
            }
            Refresh(cancelToken);
        }

        #endregion

        #region Moving and deleting

        /// <summary>
        /// A bare name stays in the file's folder.
        /// </summary>
        public override string Rename(string newFileName, CancellationToken? cancelToken, bool overwrite)
        {
            // A rooted name is the whole destination; a bare one joins the current folder, e.g.
            // "b.txt" for C:\in\a.txt gives C:\in\b.txt. MoveTo then applies the folder and
            // overwrite rules.
            string destination = System.IO.Path.IsPathRooted(newFileName) ? newFileName : System.IO.Path.Combine(_info.DirectoryName, newFileName);
            MoveTo(destination, overwrite, cancelToken);
            // FullName already names the moved file because MoveTo called SetPath.
            return FullName;
        }

        public override RepositoryFile CopyTo(string destination, bool overwrite, CancellationToken? cancelToken)
        {
            FileSystem_Folder.ThrowIfCancelled(cancelToken);
            CheckExists();
            // Target turns a file URI into a local path and appends this file's name when the
            // destination is an existing folder.
            string target = Target(destination);
            // Checked here so the caller gets the repository exception rather than the IOException
            // of File.Copy.
            if (File.Exists(target) && !overwrite)
            {
                throw new RepositoryFileAlreadyExistsException(Resources.Msg_FileSystem_FileExists, target);
            }
            File.Copy(FullName, target, overwrite);
            // A new instance is returned for the copy; this instance still names the source.
            return new FileSystem_File(target, Settings);
        }

        /// <summary>
        /// Moves the file to the destination path, or into the destination when that is a folder.
        /// Afterwards this instance names the new place.
        /// </summary>
        public override void MoveTo(string destination, bool overwrite, CancellationToken? cancelToken)
        {
            FileSystem_Folder.ThrowIfCancelled(cancelToken);
            CheckExists();
            string target = Target(destination);
            // A target equal to FullName is not deleted, since that would remove the very file
            // being moved.
            if (File.Exists(target) && !string.Equals(target, FullName, StringComparison.Ordinal))
            {
                if (!overwrite)
                {
                    throw new RepositoryFileAlreadyExistsException(Resources.Msg_FileSystem_FileExists, target);
                }
                // File.Move is called without an overwrite option, so an existing target has to be
                // gone first.
                File.Delete(target);
            }
            File.Move(FullName, target);
            // The instance switches to the new path only after File.Move returns; if the move
            // throws, it keeps the old one.
            SetPath(target);
        }

        public override void Delete(CancellationToken? cancelToken)
        {
            FileSystem_Folder.ThrowIfCancelled(cancelToken);
            CheckExists();
            // Afterwards the instance still names the now missing path, so Exists reports false.
            File.Delete(FullName);
            Refresh(cancelToken);
        }

        /// <summary>
        /// Opens the file for this process alone until Unlock; false when it is in use.
        /// </summary>
        public override bool Lock()
        {
            // A second Lock returns true without opening another stream.
            if (_lock != null)
            {
                return true;
            }
            try
            {
                // FileShare.None keeps other handles out for as long as this stream stays open.
                _lock = new FileStream(FullName, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
                return true;
            }
            catch (IOException)
            {
                // FileNotFoundException derives from IOException, so a missing file also gives
                // false; UnauthorizedAccessException is not caught and propagates.
                return false;
            }
        }

        public override void Unlock()
        {
            if (_lock != null)
            {
                // Closing the stream gives up the exclusive hold; clearing the field lets Lock
                // take it again.
                _lock.Dispose();
                _lock = null;
            }
        }

        #endregion

        public override bool Exists(CancellationToken? cancelToken)
        {
            // Asks the disk each time; the cached details and the token play no part.
            return File.Exists(FullName);
        }

        /// <summary>
        /// Read for an existing file; Write when, besides, it is not read-only.
        /// </summary>
        public override RepositoryItemPermissions GetPermissions(CancellationToken? cancelToken)
        {
            // FileInfo keeps its state from its last load, so it is reloaded before Exists and
            // IsReadOnly are read.
            _info.Refresh();
            if (!_info.Exists)
            {
                return RepositoryItemPermissions.None;
            }
            // Only the read-only attribute is consulted, e.g. a file with ReadOnly set gives Read
            // alone.
            return _info.IsReadOnly ? RepositoryItemPermissions.Read : RepositoryItemPermissions.Read | RepositoryItemPermissions.Write;
        }

        /// <summary>
        /// Releases a lock this instance holds.
        /// </summary>
        public override void CleanUp()
        {
            // Unlock does nothing without a held lock, so CleanUp can be called at any time.
            Unlock();
        }

        /// <summary>
        /// An image file drawn to fit the size, centered on the background color; null for a file
        /// that is not an image.
        /// </summary>
        public override Image GetPreview(Size thumbnailSize, Color backgroundColor)
        {
            Image image;
            try
            {
                // Image.FromFile keeps the file open until the image is disposed, which the using
                // block below does.
                image = Image.FromFile(FullName);
            }
            catch (Exception ex) when (ex is OutOfMemoryException || ex is IOException || ex is ArgumentException)
            {
                // Image.FromFile raises OutOfMemoryException for a file GDI+ cannot decode, so
                // files that are not images end here, as do missing or unreadable ones.
                return null;
            }

            using (image)
            {
                // The smaller ratio keeps the aspect and fits both sides, e.g. 400x200 into
                // 100x100 gives min(0.25, 0.5) = 0.25, so 100x50; small images are scaled up the
                // same way.
                double scale = Math.Min((double)thumbnailSize.Width / image.Width, (double)thumbnailSize.Height / image.Height);
                // Truncation can reach zero for very thin images, so each side keeps at least one
                // pixel.
                int width = Math.Max(1, (int)(image.Width * scale));
                int height = Math.Max(1, (int)(image.Height * scale));
                // The bitmap always has the full thumbnail size; the caller gets it and must
                // dispose it.
                var preview = new Bitmap(thumbnailSize.Width, thumbnailSize.Height);
                using (Graphics graphics = Graphics.FromImage(preview))
                {
                    graphics.Clear(backgroundColor);
                    graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    // Centers the scaled image: for 100x50 in 100x100 the offsets are 0 and (100 -
                    // 50) / 2 = 25.
                    graphics.DrawImage(image, (thumbnailSize.Width - width) / 2, (thumbnailSize.Height - height) / 2, width, height);
                }
                return preview;
            }
        }

        /// <summary>
        /// Every field that depends on the path is reset together here, so FullName, Name, Uri and
        /// _info always describe the same file.
        /// </summary>
        private void SetPath(string path)
        {
            _info = new FileInfo(path);
            _fileInfo = null;
            FullName = _info.FullName;
            Name = _info.Name;
            // An absolute local path yields a file URI.
            Uri = new Uri(FullName);
        }

        private string Target(string destination)
        {
            // A file URI is reduced to its local path; any other string is used as given.
            string target = Path.HasFilePrefix(destination) ? new Uri(destination).LocalPath : destination;
            // An existing folder means "into that folder", e.g. C:\out with this file a.txt gives
            // C:\out\a.txt; any other path is the new file path itself.
            return Directory.Exists(target) ? System.IO.Path.Combine(target, Name) : target;
        }

        private void CheckExists()
        {
            if (!File.Exists(FullName))
            {
                throw new RepositoryFileNotFoundException(Resources.Msg_FileSystem_FileNotFound, FullName);
            }
        }
    }
}
