/*
 * Serializable settings that describe how a file is reached: an abstract root type, an
 * account-named layer, a host-based layer with user name, encrypted password, timeout and port,
 * and concrete SFTP and FTP settings. Each constructor runs after its base's, so a subclass
 * default such as the port replaces the value the base set. XmlSerializer reads and writes these
 * settings through their attributes and the ShouldSerialize method; the types open no connections
 * themselves.
 */
using System;
using System.Xml.Serialization;
using Seagull.Framework.Encryption;
using Seagull.Framework.Utility;
using System.ComponentModel;

namespace BarTender.Services.Integrations
{
    [Serializable()]
    public abstract class FileSystem
    {
        #region constructor
        public FileSystem()
        {
        }
        #endregion
    }

    /// <summary>
    /// An account qualified file system
    /// </summary>
    [Serializable()]
    public abstract class AccountNamedFileSystem : FileSystem
    {
        #region constructor

        public AccountNamedFileSystem()
        {
            AccountName = String.Empty;
        }
        
        #endregion

        #region properties

        [XmlAttribute()]
        public string AccountName { get; set; }

        [XmlAttribute()]
        public string UrlAccountName { get; set; }

        #endregion
    }

    /// <summary>
    /// Abstract base class for host based file systems
    /// </summary>
    [Serializable()]
    public abstract class HostedFileSystem : AccountNamedFileSystem
    {
        #region constructors

        /// <summary>
        /// -1 is the port a hosted file system holds until a subclass sets its own. The
        /// DefaultValue on Port uses it too, so the XML leaves Port out only when it is -1.
        /// </summary>
        private const int DefaultPort = -1;

        public HostedFileSystem()
        {
            UserName = String.Empty;
            Password = new EncryptedString();
            Timeout = 10;
            Port = DefaultPort; 
        }

        #endregion

        #region properties

        [XmlAttribute()]
        [DefaultValue("")]
        public string Host { get; set; }              

        [XmlAttribute()]
        [DefaultValue("")]
        public string UserName { get; set; }
        
        [XmlElement()]
        public EncryptedString Password { get; set; }

        [XmlAttribute()]
        [DefaultValue(10)]
        public int Timeout { get; set; }

        [XmlAttribute()]
        [DefaultValue(DefaultPort)]
        public int Port { get; set; }

        #endregion

        /// <summary>
        /// XmlSerializer finds this method by its name, so the Password element is written only
        /// when the encrypted value is not empty.
        /// </summary>
        public bool ShouldSerializePassword()
        {
            return Password.SecureValue.Length != 0;
        }
    }

    /// <summary>
    /// Configuration object for obtaining a file reference
    /// over SFTP
    /// </summary>
    [Serializable()]
    public class SFTPFileSystem : HostedFileSystem
    {
        #region Constructor

        private const int DefaultSFTPPort = 22;

        public SFTPFileSystem():base()
        {            
            // Replaces the -1 that the base constructor set, because the base constructor runs
            // first.
            Port = DefaultSFTPPort;
            PublicKeyFile = String.Empty;
        }

        #endregion

        #region Properties

        [XmlAttribute()]
        [DefaultValue("")]
        public string PublicKeyFile { get; set; }

        #endregion

        public override string ToString()
        {
            return String.Format("sftp://{0}@{1}",UserName, Host);
        }
    }

    /// <summary>
    /// Configuration object for obtaining a file reference
    /// over FTP
    /// </summary>
    [Serializable()]
    public class FTPFileSystem : HostedFileSystem
    {
        #region Constructor
        private const int DefaultFTPPort = 21;

        public FTPFileSystem() : base()
        {
            AnonymousEnabled = false;
            UseSecuredFTP = false;
            // Replaces the base constructor's -1, as the SFTP settings do with 22.
            Port = DefaultFTPPort;
            UsePassiveMode = true;
        }

        #endregion
        #region Properties

        [XmlAttribute()]
        [DefaultValue(false)]
        public bool AnonymousEnabled { get; set; }

        [XmlAttribute()]
        [DefaultValue(false)]
        public bool UseSecuredFTP { get; set; }

        [XmlAttribute()]
        [DefaultValue(true)]
        public bool UsePassiveMode { get; set; }
        #endregion

        public override string ToString()
        {
            // Uses the same user-at-host form as the SFTP settings, with the "ftp" scheme.
            return String.Format("ftp://{0}@{1}", UserName, Host);
        }
    }
}
