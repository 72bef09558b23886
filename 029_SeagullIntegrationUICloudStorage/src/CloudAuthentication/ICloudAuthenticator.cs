/*
 * Defines what a cloud sign-in provider exposes: an authentication call with revocation-check
 * options, token and display name.
 */
namespace Seagull.IntegrationUI.CloudStorage.CloudAuthentication
{
    public interface ICloudAuthenticator
    {
        bool Authenticate(bool checkCRL, bool checkOCSP);
        string AccessToken { get; set; }
        string DisplayName { get; set; }

        bool UseBackgroundWorker { get; }
    }

}
