/*
 * Declares the WCF contract for working with storage accounts. Calls on one account take
 * CloudAccountRequest, which names it, or a dedicated request type, and reply with
 * CloudAccountResponse; the listing call filters with GetStorageAccountsRequest and replies with
 * CloudAccountCollectionResponse. Each operation takes exactly one request object.
 */
using System.ServiceModel;

namespace Seagull.Services.StorageSite.Contracts
{
    [ServiceContract]
    public interface ICloudAccountStorageService
    {
        [OperationContract]
        CloudAccountResponse GetCloudAccountAccessToken(CloudAccountRequest request);
        [OperationContract]
        CloudAccountResponse AddCloudAccount(AddCloudAccountRequest request);
        [OperationContract]
        CloudAccountResponse RemoveCloudAccount(CloudAccountRequest request);
        [OperationContract]
        CloudAccountResponse UnAuthorizeCloudAccount(CloudAccountRequest request);
        [OperationContract]
        CloudAccountResponse GetCloudAccount(CloudAccountRequest request);
        [OperationContract]
        CloudAccountCollectionResponse GetCloudAccounts(GetStorageAccountsRequest request);
        [OperationContract]
        CloudAccountResponse RenameCloudAccount(RenameCloudAccountRequest request);
    }
}
