using Seagull.Framework.Encryption;

namespace Seagull.Repository
{
    public class AuthorizationSettings
    {
        #region Public Properties

        /// <summary>
        /// Every property starts non-null: empty strings and an empty encrypted password.
        /// </summary>
        public AuthorizationSettings()
        {
            this.UserName = string.Empty;
            this.Password = new EncryptedString();
            this.PublicKeyFile = string.Empty;
        }

        /// <summary>
        /// The User Name
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// The encrypted Password
        /// </summary>
        public EncryptedString Password { get; set; }

        /// <summary>
        /// The File name for the repository Public key 
        /// </summary>           
        public string PublicKeyFile { get; set; }

        /// <summary>
        /// Clone all public settings. 
        /// </summary>
        public AuthorizationSettings Clone()
        {
            // Password gets a new EncryptedString, so changing the clone's password leaves the
            // original alone. A null Password throws here.
            return new AuthorizationSettings
            {
                UserName = this.UserName,
                PublicKeyFile = this.PublicKeyFile,
                Password = new EncryptedString { Value = this.Password.Value }
            };
        }
        #endregion
    }
}
