/*
 * Runs a two-step OAuth sign-in against OneDrive. StartAuthorization, given the current token,
 * yields an authorization URI. A modal login dialog turns that URI into an authorization code, and
 * CompleteAuthorization exchanges the code for the access token. If the URI comes back blank, no
 * dialog is shown and the existing token stands. UseBackgroundWorker is fixed to false at
 * construction.
 */
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;


using Seagull.CloudStorage.OneDrive;
using Seagull.IntegrationUI.CloudStorage.ViewModels;

namespace Seagull.IntegrationUI.CloudStorage.CloudAuthentication
{
    public class OneDriveAuthenticator : ICloudAuthenticator
    {
        #region Fields

        public SeagullOneDriveClient _seagullOneDriveClient;
        string _accessToken = string.Empty;

        #endregion Fields

        public OneDriveAuthenticator()
        {
            _seagullOneDriveClient = new SeagullOneDriveClient();
            this.UseBackgroundWorker = false;
        }

        public string AccessToken
        {
            get
            {
                return _accessToken;
            }
            set
            {
                _accessToken = value;
            }
        }

        public string DisplayName
        {
            get;
            set;
        }

        public bool UseBackgroundWorker
        {
            get;
            private set;
        }

        #region Authentication

        public bool Authenticate(bool checkCRL, bool checkOCSP)
        {
            _seagullOneDriveClient.CheckCRL = checkCRL;
            _seagullOneDriveClient.CheckOCSP = checkOCSP;
            var authorizationURI = _seagullOneDriveClient.StartAuthorization(_accessToken);

            if (string.IsNullOrWhiteSpace(authorizationURI) == false)
            {
                var oAuthForm = new OAuthLoginFormViewModel();

                var authorizationCode = oAuthForm.Execute(authorizationURI);

                // Set after the dialog closes, so the wait cursor covers the token exchange below.
                // This method does not clear it again.
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

                //Get the final Access Token
                if (string.IsNullOrWhiteSpace(authorizationCode) == false)
                {
                    // A blank code, from a cancelled or denied dialog, leaves _accessToken
                    // unchanged. A token held from an earlier call still counts as success.
                    _accessToken = _seagullOneDriveClient.CompleteAuthorization(authorizationCode);
                }

            }

            // Copied even when no authorization ran, so it reflects whatever the client last held.
            this.DisplayName = _seagullOneDriveClient.DisplayName;
            return !string.IsNullOrWhiteSpace(_accessToken);
        }

        #endregion

    }
}
