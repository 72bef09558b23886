/*
 * Defines the WCF data contracts that carry storage account requests and replies. Requests name an
 * account by string, carry a whole StorageAccount, or filter by account type; replies return one
 * account or a list beside an Error flag and ErrorMessage. Classes holding a StorageAccount list
 * five subclasses as known types so those can cross the wire.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Seagull.Services.StorageSite.Accounts;

namespace Seagull.Services.StorageSite.Contracts
{
    /// <summary>
    /// DataContractSerializer deserializes a StorageAccount subclass sent through a base-typed
    /// member only if that subtype is listed here; an unlisted subclass makes serialization fail.
    /// </summary>
    [KnownType(typeof(WebDavStorageAccount))]
    [KnownType(typeof(AmazonS3StorageAccount))]
    [KnownType(typeof(CloudStorageAccount))]
    [KnownType(typeof(SFtpStorageAccount))]
    [KnownType(typeof(FtpStorageAccount))]
    [DataContract]
    public class CloudAccountCollectionResponse
    {
        [DataMember]
        public List<StorageAccount> Accounts { get; set; }
        [DataMember]
        public string ErrorMessage { get; set; }
        [DataMember]
        public bool Error { get; set; }
    }
    [KnownType(typeof(AmazonS3StorageAccount))]
    [KnownType(typeof(CloudStorageAccount))]
    [KnownType(typeof(WebDavStorageAccount))]
    [KnownType(typeof(SFtpStorageAccount))]
    [KnownType(typeof(FtpStorageAccount))]
    [DataContract]
    public class AddCloudAccountRequest
    {
        /// <summary>
        /// IsRequired makes deserialization throw when the message lacks this member, instead of
        /// leaving it null.
        /// </summary>
        [DataMember(IsRequired = true)]
        public StorageAccount CloudAccount { get; set; }
    }
    [DataContract]
    public class GetStorageAccountsRequest
    {
        [DataMember]
        public List<AccountType> AccountTypes { get; set; }
        /// <summary>
        /// Nullable, so an absent value is told apart from false.
        /// </summary>
        [DataMember]
        public bool? IsAuthenticated { get; set; }
    }

    [DataContract]
    public class RenameCloudAccountRequest
    {
        [DataMember]
        public string OldAccountName { get; set; }
        [DataMember]
        public string NewAccountName { get; set; }
    }
    [KnownType(typeof(WebDavStorageAccount))]
    [KnownType(typeof(CloudStorageAccount))]
    [KnownType(typeof(AmazonS3StorageAccount))]
    [KnownType(typeof(FtpStorageAccount))]
    [KnownType(typeof(SFtpStorageAccount))]
    [DataContract]
    
    public class CloudAccountResponse
    {
        [DataMember]
        public string ErrorMessage { get; set; }
        [DataMember]
        public bool Error { get; set; }
        [DataMember]
        public StorageAccount CloudAccount {
            get;
            set;
        }
    }
    [DataContract]
    public class CloudAccountRequest
    {
        [DataMember(IsRequired = true)]
        public string AccountName { get; set; }
    }
}
