using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using BarTender.Services.Integrations.Actions;
using Seagull.Repository;
using RepositoryPath = Seagull.Repository.Path;

namespace BarTender.Services.Integrations
{
    /// <summary>
    /// The files and folders of file and folder targets as a run reaches them, through the repository of
    /// Seagull.Repository (local disks, the document library, FTP, SFTP and the cloud storage sites): the
    /// path with its variable references replaced, on the target's file system (a variable file system
    /// stands for the file system its variable holds).
    /// </summary>
    internal static class FileTargetAccess
    {
        /// <summary>
        /// The file system with its variables substituted; the local one when there is none.
        /// </summary>
        public static FileSystem Resolve(FileSystem fileSystem, ActionContext context)
        {
            return fileSystem == null ? new LocalFileSystem() : fileSystem.Substitute(context.Variables);
        }

        /// <summary>
        /// The file the target names.
        /// </summary>
        public static RepositoryFile GetFile(this FileTarget target, ActionContext context)
        {
            return RepositoryFile.FromPath(context.Resolve(target.Path), Resolve(target.FileSystem, context).Settings);
        }

        /// <summary>
        /// The folder the target names.
        /// </summary>
        public static RepositoryFolder GetFolder(this FolderTarget target, ActionContext context)
        {
            return RepositoryFolder.FromPath(context.Resolve(target.Path), Resolve(target.FileSystem, context).Settings);
        }

        /// <summary>
        /// Copies or moves the file to the destination: a file path, or a folder (a path that ends with a
        /// separator, or a folder that is there) that takes the file under its own name. When a file is
        /// there already, Replace overwrites it, Serialize and Timestamp give the new file a free name
        /// (<see cref="GetSerializedPath"/>, <see cref="GetTimestampedPath"/>), and any other operation
        /// fails. Between file systems the contents are written to the destination.
        /// </summary>
        /// <returns>The path of the new file.</returns>
        public static string Transfer(RepositoryFile source, FileSystem sourceFileSystem, string destination, FileSystem destinationFileSystem,
            OverwriteFileOperation operation, bool move, CancellationToken token)
        {
            RepositorySettings settings = destinationFileSystem.Settings;
            if (destination.EndsWith("/") || destination.EndsWith("\\") || IsFolder(destination, settings, token))
            {
                destination = RepositoryPath.Combine(destination, source.Name);
            }

            bool overwrite = operation == OverwriteFileOperation.Replace;
            destination = GetFreePath(destination, operation, path => RepositoryFile.FromPath(path, settings).Exists(token));
            if (sourceFileSystem.IsSameFileSystem(destinationFileSystem))
            {
                if (move)
                {
                    source.MoveTo(destination, overwrite, token);
                }
                else
                {
                    source.CopyTo(destination, overwrite, token);
                }

                return destination;
            }

            RepositoryFile target = RepositoryFile.FromPath(destination, settings);
            if (!overwrite && target.Exists(token))
            {
                throw new IOException(string.Format("The file {0} exists already.", destination));
            }

            target.WriteAllBytes(source.ReadAllBytes(token), token);
            if (move)
            {
                source.Delete(token);
            }

            return destination;
        }

        /// <summary>
        /// Renames the file at the path to the name (of the new name, which may be a path) in its folder;
        /// when another file has that name, the operation decides as for <see cref="Transfer"/>.
        /// </summary>
        /// <returns>The new path.</returns>
        public static string Rename(RepositoryFile file, string path, string newName, OverwriteFileOperation operation, RepositorySettings settings, CancellationToken token)
        {
            string target = RepositoryPath.Combine(RepositoryPath.GetDirectory(path), RepositoryPath.GetFileName(newName));
            if (string.Equals(target, path, StringComparison.Ordinal))
            {
                return path;
            }

            target = GetFreePath(target, operation, candidate => RepositoryFile.FromPath(candidate, settings).Exists(token));
            file.Rename(RepositoryPath.GetFileName(target), token, operation == OverwriteFileOperation.Replace);
            return target;
        }

        /// <summary>
        /// The path, or when a file is there already (<paramref name="exists"/>) and the operation makes a
        /// new name, a free one: Serialize adds a sequence number, Timestamp the time. Any other operation
        /// keeps the path.
        /// </summary>
        public static string GetFreePath(string path, OverwriteFileOperation operation, Func<string, bool> exists)
        {
            if ((operation != OverwriteFileOperation.Serialize && operation != OverwriteFileOperation.Timestamp) || !exists(path))
            {
                return path;
            }

            return operation == OverwriteFileOperation.Serialize ? GetSerializedPath(path, exists) : GetTimestampedPath(path);
        }

        /// <summary>
        /// The path with "(n)" before its extension, n the first of 1 to 100 that names no file.
        /// </summary>
        /// <exception cref="IOException">All hundred names are taken.</exception>
        public static string GetSerializedPath(string path, Func<string, bool> exists)
        {
            for (int number = 1; number <= 100; number++)
            {
                string serialized = InsertBeforeExtension(path, "(" + number + ")");
                if (!exists(serialized))
                {
                    return serialized;
                }
            }

            throw new IOException(string.Format("There are 100 copies of {0} already.", path));
        }

        /// <summary>
        /// The path with the time ("_MMddyyyy-HHmmssfff") before its extension.
        /// </summary>
        public static string GetTimestampedPath(string path)
        {
            return InsertBeforeExtension(path, DateTime.Now.ToString("_MMddyyyy-HHmmssfff"));
        }

        /// <summary>
        /// Runs the file access again while the file is locked by another (an I/O error other than a
        /// missing file), until the timeout in milliseconds has passed (-1: no limit).
        /// </summary>
        public static T WaitWhileLocked<T>(int timeout, CancellationToken token, Func<T> access)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (true)
            {
                try
                {
                    return access();
                }
                catch (IOException ex) when (!(ex is FileNotFoundException) && !(ex is DirectoryNotFoundException) && (timeout < 0 || watch.ElapsedMilliseconds < timeout))
                {
                    token.WaitHandle.WaitOne(100);
                    token.ThrowIfCancellationRequested();
                }
            }
        }

        /// <summary>
        /// Waits, up to the timeout in milliseconds (-1: no limit), until no one else has the file open (a
        /// writer still writing it); on a file system that cannot tell, or for a file that is not there,
        /// it goes on at once.
        /// </summary>
        /// <exception cref="IOException">The file is still in use after the timeout.</exception>
        public static void WaitUntilReleased(RepositoryFile file, int timeout, CancellationToken token)
        {
            WaitWhileLocked(timeout, token, () =>
            {
                try
                {
                    if (!file.Lock())
                    {
                        if (!file.Exists(token))
                        {
                            return false;
                        }

                        throw new IOException(string.Format("The file {0} is in use.", file.FullName));
                    }
                }
                catch (NotSupportedException)
                {
                    return false;
                }

                file.Unlock();
                return true;
            });
        }

        private static bool IsFolder(string path, RepositorySettings settings, CancellationToken token)
        {
            try
            {
                return RepositoryFolder.FromPath(path, settings).Exists(token);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static string InsertBeforeExtension(string path, string text)
        {
            string name = RepositoryPath.GetFileName(path);
            string extension = System.IO.Path.GetExtension(name);
            return path.Substring(0, path.Length - extension.Length) + text + extension;
        }
    }
}
