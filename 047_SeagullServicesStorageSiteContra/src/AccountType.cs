/*
 * Names the storage backends an account can use; EnumMember serializes each by its name.
 */
using System.Runtime.Serialization;

namespace Seagull.Services.StorageSite.Contracts
{
    [DataContract]
    public enum AccountType
    {
        /// <summary>
        /// Listed first, so it is the default value.
        /// </summary>
        [EnumMember]
        Unknown,
        [EnumMember]
        Dropbox,
        [EnumMember]
        FTP,
        [EnumMember]
        SFTP,
        [EnumMember]
        OneDrive,
        [EnumMember] 
        AmazonS3,
        [EnumMember] 
        WebDav

    }
}
