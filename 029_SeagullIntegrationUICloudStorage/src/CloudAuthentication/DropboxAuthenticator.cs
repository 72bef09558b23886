/*
 * Wraps a Dropbox client to get an access token. Authenticate passes the certificate revocation
 * check flags (CRL and OCSP) to the client and hands it the current token. It then keeps whatever
 * token comes back and copies the client's display name. Success means the returned token is not
 * blank. UseBackgroundWorker is fixed to true at construction.
 */
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;

using Seagull.CloudStorage;

namespace Seagull.IntegrationUI.CloudStorage.CloudAuthentication
{
    public class DropboxAuthenticator : ICloudAuthenticator
    {
        #region Fields

        public SeagullDropboxClient _seagullDropBoxClient;
        string _accessToken = string.Empty;

        #endregion Fields

        #region Constructors

        public DropboxAuthenticator()
        {
            _seagullDropBoxClient = new SeagullDropboxClient();
            this.UseBackgroundWorker = true;
        }

        #endregion

        #region Properties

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

        #endregion

        #region Methods

        public bool Authenticate(bool checkCRL, bool checkOCSP)
        {
            _seagullDropBoxClient.CheckCRL = checkCRL;
            _seagullDropBoxClient.CheckOCSP = checkOCSP;
             // The previous token is passed in, so a repeat call starts from the last result. A
             // blank or null return makes Authenticate report false.
             _accessToken = _seagullDropBoxClient.Authenticate(_accessToken);
            this.DisplayName = _seagullDropBoxClient.DisplayName;
            return !string.IsNullOrWhiteSpace(_accessToken);
        }

        #endregion
    }
}
