using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Seagull.Framework.Collections;
using Seagull.Framework.Encryption;

namespace Seagull.Repository.FileTargets
{
    /// <summary>
    /// Root type for every file system kind: where a target path lives and the settings its items
    /// are opened with. FolderTarget and FileTarget list each concrete subclass with its own element
    /// name so the serializer can tell which type to create.
    /// </summary>
    [Serializable()]
    public abstract class FileSystem
    {
        /// <summary>
        /// Makes a copy of this file system.
        /// </summary>
        public abstract FileSystem Clone();

        /// <summary>
        /// The settings items of this file system are opened with.
        /// </summary>
        [XmlIgnore()]
        public virtual RepositorySettings Settings
        {
            get { return new RepositorySettings(); }
        }

        /// <summary>
        /// Whether the path lies in this file system.
        /// </summary>
        public abstract bool IsCompatiblePath(string path);

        /// <summary>
        /// The path of the root folder of this file system.
        /// </summary>
        [XmlIgnore()]
        public abstract string RootPath { get; }

        /// <summary>
        /// Whether both are the same kind of file system; subclasses also compare their settings.
        /// </summary>
        public virtual bool IsSameFileSystem(FileSystem fileSystem)
        {
            return fileSystem != null && fileSystem.GetType() == GetType();
        }

        /// <summary>
        /// Whether this file system still names a variable that Substitute must replace.
        /// </summary>
        [XmlIgnore()]
        public virtual bool IsUnresolvedFileSystem
        {
            get { return false; }
        }

        /// <summary>
        /// The file system with its variables substituted; this one when it has none.
        /// </summary>
        public virtual FileSystem Substitute(DynamicConcurrentDictionary variableDictionary)
        {
            return this;
        }
    }

    /// <summary>
    /// An account qualified file system
    /// </summary>
    [Serializable()]
    public abstract class AccountNamedFileSystem : FileSystem
    {
        public AccountNamedFileSystem()
        {
            AccountName = String.Empty;
        }

        [XmlAttribute()]
        public string AccountName { get; set; }

        /// <summary>
        /// The account's name as paths write it.
        /// </summary>
        [XmlAttribute()]
        public string UrlAccountName { get; set; }

        public override FileSystem Clone()
        {
            return (FileSystem)MemberwiseClone();
        }

        public override bool IsSameFileSystem(FileSystem fileSystem)
        {
            return base.IsSameFileSystem(fileSystem) && string.Equals(AccountName, ((AccountNamedFileSystem)fileSystem).AccountName);
        }
    }

    /// <summary>
    /// Abstract base class for host based file systems
    /// </summary>
    [Serializable()]
    public abstract class HostedFileSystem : AccountNamedFileSystem
    {
        private const int DefaultPort = -1;

        public HostedFileSystem()
        {
            UserName = String.Empty;
            Password = new EncryptedString();
            Timeout = 10;
            Port = DefaultPort;
        }

        [XmlAttribute()]
        [DefaultValue("")]
        public string Host { get; set; }

        [XmlAttribute()]
        [DefaultValue("")]
        public string UserName { get; set; }

        [XmlElement()]
        public EncryptedString Password { get; set; }

        /// <summary>
        /// Operation timeout in seconds.
        /// </summary>
        [XmlAttribute()]
        [DefaultValue(10)]
        public int Timeout { get; set; }

        [XmlAttribute()]
        [DefaultValue(DefaultPort)]
        public int Port { get; set; }

        /// <summary>
        /// The Password element is written only when it is not empty.
        /// </summary>
        public bool ShouldSerializePassword()
        {
            return Password.SecureValue.Length != 0;
        }

        /// <summary>
        /// A copy with its own password.
        /// </summary>
        public override FileSystem Clone()
        {
            var clone = (HostedFileSystem)MemberwiseClone();
            clone.Password = new EncryptedString { Value = Password == null ? string.Empty : Password.Value };
            return clone;
        }

        /// <summary>
        /// The login (when a user is named) and the server connection.
        /// </summary>
        [XmlIgnore()]
        public override RepositorySettings Settings
        {
            get
            {
                var settings = new RepositorySettings
                {
                    Connection = new ConnectionSettings { Server = Host, Port = Port, TimeOut = Timeout }
                };
                if (!string.IsNullOrWhiteSpace(UserName))
                {
                    settings.Authorization = new AuthorizationSettings { UserName = UserName, Password = Password };
                }
                return settings;
            }
        }

        public override bool IsSameFileSystem(FileSystem fileSystem)
        {
            var other = fileSystem as HostedFileSystem;
            return base.IsSameFileSystem(fileSystem) && string.Equals(Host, other.Host) && Port == other.Port && string.Equals(UserName, other.UserName);
        }
    }

    /// <summary>
    /// Configuration object for obtaining a file reference over FTP
    /// </summary>
    [Serializable()]
    public class FTPFileSystem : HostedFileSystem
    {
        private const int DefaultFTPPort = 21;

        public FTPFileSystem()
        {
            AnonymousEnabled = false;
            UseSecuredFTP = false;
            Port = DefaultFTPPort;
            UsePassiveMode = true;
        }

        [XmlAttribute()]
        [DefaultValue(false)]
        public bool AnonymousEnabled { get; set; }

        [XmlAttribute()]
        [DefaultValue(false)]
        public bool UseSecuredFTP { get; set; }

        [XmlAttribute()]
        [DefaultValue(true)]
        public bool UsePassiveMode { get; set; }

        /// <summary>
        /// Anonymous logins carry no user.
        /// </summary>
        [XmlIgnore()]
        public override RepositorySettings Settings
        {
            get
            {
                RepositorySettings settings = base.Settings;
                settings.Connection.UseSecureConnectionIfPossible = UseSecuredFTP;
                settings.Connection.PassiveMode = UsePassiveMode;
                if (AnonymousEnabled)
                {
                    settings.Authorization = null;
                }
                return settings;
            }
        }

        public override bool IsCompatiblePath(string path)
        {
            return Path.HasFTPPrefix(path);
        }

        [XmlIgnore()]
        public override string RootPath
        {
            get { return string.Format("ftp://{0}/", Host); }
        }

        public override string ToString()
        {
            return String.Format("ftp://{0}@{1}", UserName, Host);
        }
    }

    /// <summary>
    /// This file system connector refers to the default file system that is local to the host
    /// environment.
    /// </summary>
    [Serializable]
    public class LocalFileSystem : FileSystem
    {
        public override FileSystem Clone()
        {
            return new LocalFileSystem();
        }

        /// <summary>
        /// Local paths: those with a "file://" prefix or none.
        /// </summary>
        public override bool IsCompatiblePath(string path)
        {
            return Path.HasFilePrefix(path) || path != null && !path.Contains("://") && !Path.HasLibPrefix(path);
        }

        [XmlIgnore]
        public override string RootPath
        {
            get { return string.Empty; }
        }

        public override string ToString()
        {
            return "file:";
        }
    }

    /// <summary>
    /// Convenient class for handling Dropbox connections
    /// </summary>
    [Serializable]
    public class DropboxFileSystem : AccountNamedFileSystem
    {
        public override bool IsCompatiblePath(string path)
        {
            return Path.HasDropboxPrefix(path) || Path.HasCloudPrefix(path);
        }

        [XmlIgnore]
        public override string RootPath
        {
            get { return string.Format("dropbox://{0}/", UrlAccountName); }
        }

        public override string ToString()
        {
            return string.Format("Dropbox://{0}", AccountName);
        }
    }

    [Serializable]
    public class OneDriveFileSystem : AccountNamedFileSystem
    {
        public override bool IsCompatiblePath(string path)
        {
            return Path.HasOneDrivePrefix(path) || Path.HasCloudPrefix(path);
        }

        [XmlIgnore]
        public override string RootPath
        {
            get { return string.Format("onedrive://{0}/", UrlAccountName); }
        }

        public override string ToString()
        {
            return String.Format("onedrive://{0}/", AccountName);
        }
    }

    [Serializable]
    public class WebDavFileSystem : HostedFileSystem
    {
        private const int DefaultWebDavPort = 80;

        public WebDavFileSystem()
        {
            UseSecureConnection = false;
            Port = DefaultWebDavPort;
            CheckCRL = true;
            CheckOCSP = true;
        }

        [XmlAttribute, DefaultValue(typeof(bool), "false")]
        public bool UseSecureConnection { get; set; }

        [XmlAttribute, DefaultValue(typeof(bool), "true")]
        public bool CheckOCSP { get; set; }

        [XmlAttribute, DefaultValue(typeof(bool), "true")]
        public bool CheckCRL { get; set; }

        [XmlIgnore()]
        public override RepositorySettings Settings
        {
            get
            {
                RepositorySettings settings = base.Settings;
                settings.Connection.UseSecureConnectionIfPossible = UseSecureConnection;
                settings.Connection.CheckCRL = CheckCRL;
                settings.Connection.CheckOCSP = CheckOCSP;
                return settings;
            }
        }

        public override bool IsCompatiblePath(string path)
        {
            return Path.HasWebDavPrefix(path) || Path.HasCloudPrefix(path);
        }

        [XmlIgnore]
        public override string RootPath
        {
            get { return string.Format("webdav://{0}/", Host); }
        }

        public override string ToString()
        {
            return string.Format("webdav://{0}/", Host);
        }
    }
}
