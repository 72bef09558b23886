/*
 * Describes a folder location as a path plus the file system that serves it, and can be stored as
 * XML. Folder lazily turns the path into a RepositoryFolder using the file system's settings, and
 * keeps it until Path or CancelToken changes value. Delete, Exists and HasReadWritePermissions all
 * go through that cached folder, and they catch every exception, so a failure shows up as a silent
 * no-op or as false. The static helpers compare two targets, first by file system type and then by
 * path.
 */
using System;
using System.Threading;
using System.Xml.Serialization;
using Seagull.Repository.Exceptions;
using Seagull.Repository.Properties;

namespace Seagull.Repository.FileTargets
{
    public class FolderTarget
    {
        /// <summary>
        /// Filled in by the Folder getter and cleared whenever Path or CancelToken takes a
        /// different value, which forces the next access to rebuild it.
        /// </summary>
        private RepositoryFolder _repositoryFolder;
        private string _path;
        private CancellationToken _cancelToken = CancellationToken.None;

        [XmlAttribute]
        public string Path
        {
            get
            {
                return _path;
            }
            set
            {
                // Only a real change drops the cached folder; assigning the same string again
                // keeps it.
                if(_path != value)
                {
                    _path = value;
                    _repositoryFolder = null;
                }
            }
        }

        /// <summary>
        /// XmlSerializer writes the element name that matches the runtime type and uses it to
        /// recreate that subclass on read, so a FileSystem subclass not listed here cannot
        /// round-trip.
        /// </summary>
        [XmlElement(Type = typeof(LibrarianFileSystem), ElementName = "FileSystem.Librarian")]
        [XmlElement(Type = typeof(DropboxFileSystem), ElementName = "FileSystem.Dropbox")]
        [XmlElement(Type = typeof(LocalFileSystem), ElementName = "FileSystem.System")]
        [XmlElement(Type = typeof(FTPFileSystem), ElementName = "FileSystem.FTP")]
        [XmlElement(Type = typeof(SFTPFileSystem), ElementName = "FileSystem.SFTP")]
        [XmlElement(Type = typeof(VariableFileSystem), ElementName = "FileSystem.Variable")]
        [XmlElement(Type = typeof(AmazonS3FileSystem), ElementName = "FileSystem.AmazonS3")]
        [XmlElement(Type = typeof(WebDavFileSystem), ElementName = "FileSystem.WebDav")]
        [XmlElement(Type = typeof(OneDriveFileSystem), ElementName = "FileSystem.OneDrive")]
        public FileSystem FileSystem { get; set; }

        [XmlIgnore]
        public RepositoryFolder Folder
        {
            get
            {
                // Nothing is cached when the compatibility check fails, so an incompatible path
                // throws RepositoryException again on every access until Path is changed.
                if(_repositoryFolder == null)
                {
                    if(!FileSystem.IsCompatiblePath(_path))
                    {
                        throw new RepositoryException(String.Format(Resources.Msg_TargetFS_Mismatch,_path));
                    }
                    _repositoryFolder = RepositoryFolder.FromPath(_path, FileSystem.Settings);
                }
                return _repositoryFolder;

            }
        }

        [XmlIgnore]
        public CancellationToken CancelToken
        {
            get
            {
                return _cancelToken;
            }
            set
            {
                // Replacing the token also discards the cached folder, so the next Folder access
                // builds a new one.
                if(_cancelToken != value)
                {
                    _cancelToken = value;
                    _repositoryFolder = null;
                }
            }
        }


        /// <summary>
        /// Because ShouldSerializeFileSystem leaves a local file system out of the XML, these
        /// defaults are what a document without a FileSystem element reads back as.
        /// </summary>
        public FolderTarget()
        {
            FileSystem = new LocalFileSystem();
            Path = string.Empty;
        }

        /// <summary>
        /// Prefixes are tested in order: Librarian, then FTP, then file. A path with no known
        /// prefix falls back to LocalFileSystem, and a null or empty path leaves FileSystem as it
        /// was.
        /// </summary>
        public void SetFileSystemByPath()
        {
            if(string.IsNullOrEmpty(Path)) return;
            
            if (Seagull.Repository.Path.HasLibPrefix(Path))
            {
                FileSystem = new LibrarianFileSystem();
            }
            else if (Seagull.Repository.Path.HasFTPPrefix(Path))
            {
                FileSystem = new FTPFileSystem();
            }
            else if (Seagull.Repository.Path.HasFilePrefix(Path))
            {
                FileSystem = new LocalFileSystem();
            }
            else
            {
                FileSystem = new LocalFileSystem();
            }
        }

        public bool ShouldSerializeFileSystem()
        {
            // don't serialize the FileSystem if it's the default (local)
            return !(FileSystem is LocalFileSystem);
        }

        /// <summary>
        /// Every exception is swallowed, including the RepositoryException from an incompatible
        /// path, so the caller gets no sign that the delete failed.
        /// </summary>
        public void Delete(bool recursive)
        {
            try
            {
                this.Folder.Delete(recursive);
            }
            catch { }
        }

        /// <summary>
        /// A false result can mean the folder is missing or that the check itself threw, for
        /// example on an incompatible path or a cancelled token.
        /// </summary>
        public bool Exists()
        {
            try
            {
                return Folder.Exists(_cancelToken);
            }
            catch { }

            return false;
        }

        /// <summary>
        /// Both flags must be present: a folder with only Read, or any error while reading
        /// permissions, gives false.
        /// </summary>
        public bool HasReadWritePermissions()
        {
            try
            {
                RepositoryItemPermissions perms = Folder.GetPermissions();
                return perms.HasFlag(RepositoryItemPermissions.Read) && perms.HasFlag(RepositoryItemPermissions.Write);
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Only the exact runtime types are compared, so two FTPFileSystem targets with different
        /// settings count as the same, while a subclass and its base type do not. A null target
        /// throws ArgumentNullException, and a null FileSystem throws ArgumentException.
        /// </summary>
        public static bool IsSameFileSystem(FolderTarget source, FolderTarget destination)
        {
            if (source == null || destination == null) throw new ArgumentNullException();
            if ((source.FileSystem == null) || (destination.FileSystem == null)) throw new ArgumentException();
            
            if (source.FileSystem.GetType() != destination.FileSystem.GetType())
            {
                return false;
            }
            return true;
        }

        public static bool IsSamePath(FolderTarget source, FolderTarget destination)
        {
            // The paths are compared only when the file system types match, and Path.Equals
            // decides what counts as equal.
            if (!IsSameFileSystem(source, destination)) return false;
            Path s = new Path(source.Path);
            Path d = new Path(destination.Path);
            return s.Equals(d);
        }

        public static bool IsPathNullOrWhiteSpace(FolderTarget fileTarget)
        {
            return fileTarget == null || string.IsNullOrWhiteSpace(fileTarget.Path);
        }
        /// <summary>
        /// The copy carries over only Path and the substituted FileSystem, so its CancelToken
        /// starts as None and its Folder is built anew on first access.
        /// </summary>
        public virtual FolderTarget ResolveFileSystem(Framework.Collections.DynamicConcurrentDictionary variableDictionary)
        {
            return new FolderTarget
            {
                Path = this.Path,
                FileSystem = this.FileSystem.Substitute(variableDictionary)
            };
        }
    }
}
