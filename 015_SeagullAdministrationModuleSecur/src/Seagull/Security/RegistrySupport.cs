namespace Seagull.Security
{
    /// <summary>
    /// Constant class that defines the locations of settings in the registry.
    /// </summary>
    public class RegistrySupport
    {
        /// <summary>
        /// A path relative to whichever hive the caller opens; the security page reads it under
        /// HKEY_CURRENT_USER.
        /// </summary>
        public const string KeySecurityCenter = @"SOFTWARE\Seagull Scientific\Security Center";

        /// <summary>
        /// Value name that holds the starting directory for the shared-file browse dialog.
        /// </summary>
        public const string SharedFileDir = "Shared File Directory";
    }
}
