using System.Linq;

namespace Seagull.Repository
{
    /// <summary>
    /// Specifies advanced settings used by connections with repositories.
    /// </summary>
    public class ConnectionSettings
    {

        /// <summary>
        /// TimeOut and Port start at -1 rather than 0, so an unset value can be told apart from an
        /// explicit zero.
        /// </summary>
        public ConnectionSettings()
        {
            TimeOut = -1;
            Port = -1;
        }

        /// <summary>
        /// Gets or Sets the server address.
        /// </summary>
        public string Server { get; set; }

        /// <summary>
        /// Gets or Sets the port.
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// Gets or Sets whether SSL/TLS will be used.
        /// </summary>
        public bool UseSecureConnectionIfPossible { get; set; }

        /// <summary>
        /// Gets or Sets whether Server certificates should be checked against Certificate Revocation Lists.
        /// </summary>
        public bool CheckCRL { get; set; }

        /// <summary>
        /// Gets or Sets whether Server certificates should be check using OCSP Protocol.
        /// </summary>
        public bool CheckOCSP { get; set; }

        /// <summary>
        /// Gets or Sets Operation timeout in seconds.
        /// </summary>
        public int TimeOut { get; set; }

        /// <summary>
        /// Gets or Sets whether data connections are established in passive mode.
        /// </summary>
        public bool PassiveMode { get; set; }

        #region Helpers

        /// <summary>
        /// Creates a new settings instance, with copied values from this instance.
        /// </summary>
        /// <returns></returns>
        public ConnectionSettings Clone()
        {
            // MemberwiseClone makes a shallow copy. Every field here is a string, int or bool, so
            // the copy shares no mutable state with this instance.
            return MemberwiseClone() as ConnectionSettings;
        }

        #endregion

    }
}
