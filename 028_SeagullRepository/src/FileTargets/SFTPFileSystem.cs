using Seagull.Framework;
using Seagull.Framework.Encryption;
using Seagull.Repository.Repositories.FileSystem;
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Seagull.Repository.FileTargets
{
    [Serializable]
    public class SFTPFileSystem : HostedFileSystem
    {
        #region [ Constants ]

        private const int DefaultSFTPPort = 22;

        #endregion

        #region [ Constructors ]

        public SFTPFileSystem() : base()
        {
            Port = DefaultSFTPPort;
            // Starting at the empty string matches the DefaultValue attribute, so XmlSerializer
            // leaves the attribute out when no key file is set.
            PublicKeyFile = string.Empty;
        }

        #endregion

        #region [ Properties ]

        /// <summary>
        /// Gets or sets the public key file associated to the access keys used for authorization
        /// </summary>
        [XmlAttribute]
        [DefaultValue("")]
        public string PublicKeyFile { get; set; }

        #endregion

        #region [ Overridden Methods ]

        public override string ToString()
        {
            return string.Format("sftp://{0}@{1}", UserName, Host);
        }

        public override FileSystem Clone()
        {
            var fs = MemberwiseClone() as SFTPFileSystem;
            if (fs.Password == null)
                fs.Password = new EncryptedString();

            fs.Password.Value = Password.Value;
            return fs;
        }

        [XmlIgnore]
        public override RepositorySettings Settings
        {
            get
            {
                // Built fresh on every read. Authorization is chosen in order: a non-blank key
                // file gives settings carrying user, password and key; otherwise a non-blank user
                // name gives user and password; otherwise Authorization stays unset. Connection
                // carries Port in every case.
                RepositorySettings settings = new RepositorySettings();

                if (!string.IsNullOrWhiteSpace(PublicKeyFile))
                {
                    settings.Authorization = new AuthorizationSettings()
                    {
                        UserName = UserName,
                        Password = Password,
                        PublicKeyFile = this.PublicKeyFile
                    };
                }
                else if (!string.IsNullOrWhiteSpace(UserName))
                {
                    settings.Authorization = new AuthorizationSettings()
                    {
                        UserName = UserName,
                        Password = Password
                    };
                }

                settings.Connection = new ConnectionSettings()
                {
                    Port = Port
                };

                return settings;
            }
        }

        public override bool IsCompatiblePath(string path)
        {
            return Path.HasSFTPPrefix(path);
        }

        [XmlIgnore]
        public override string RootPath
        {
            get
            {
                return string.Format("{0}{1}/", "sftp://", this.Host);
            }
        }

        public override bool IsSameFileSystem(FileSystem fileSystem)
        {
            // Any other FileSystem type, or null, never counts as the same.
            if (fileSystem is SFTPFileSystem)
            {
                SFTPFileSystem fs = fileSystem as SFTPFileSystem;

                // Account, host and user compare case-sensitively under the current culture, and
                // the key file path compares ordinally. Password is not compared, so targets that
                // differ only by password count as the same.
                if (!string.Equals(this.AccountName, fs.AccountName, StringComparison.CurrentCulture))
                    return false;

                if (!string.Equals(this.Host, fs.Host, StringComparison.CurrentCulture))
                    return false;

                if (this.Port != fs.Port)
                    return false;

                if (!string.Equals(this.UserName, fs.UserName, StringComparison.CurrentCulture))
                    return false;

                if (!string.Equals(this.PublicKeyFile, fs.PublicKeyFile))
                    return false;

                return true;
            }

            return false;
        }
        #endregion

    }
}
