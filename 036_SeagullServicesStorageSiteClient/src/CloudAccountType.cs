/*
 * Lists the account kinds a storage client can name.
 */
namespace Seagull.Services.StorageSite.Client
{
    public enum CloudAccountType
    {
        /// <summary>
        /// Unknown comes first, so it is the enum's default value, zero.
        /// </summary>
        Unknown, Dropbox, FTP, SFTP
    }
}
