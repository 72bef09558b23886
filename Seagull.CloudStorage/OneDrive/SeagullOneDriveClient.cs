using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using Seagull.Services.StorageSite.Accounts;

namespace Seagull.CloudStorage.OneDrive
{
    /// <summary>
    /// A OneDrive account of the storage site, used through the Microsoft Graph web API. Paths are
    /// relative to the drive root: "/Labels/a.btw".
    /// </summary>
    public class SeagullOneDriveClient
    {
        private const string DriveUrl = "https://graph.microsoft.com/v1.0/me/drive/";
        private const string SignInUrl = "https://login.microsoftonline.com/common/oauth2/v2.0/";

        /// <summary>
        /// Where the sign-in page sends the browser with the code; the sign-in dialog watches for it.
        /// </summary>
        private const string RedirectUrl = "https://login.live.com/oauth20_desktop.srf";
        private const string Scopes = "Files.ReadWrite User.Read";

        public string AccountName { get; set; }

        /// <summary>
        /// Have the sign-in calls check Microsoft's certificates for revocation; the system checks by
        /// CRL or OCSP as the certificate offers, so either flag asks for the check.
        /// </summary>
        public bool CheckCRL { get; set; }

        public bool CheckOCSP { get; set; }

        /// <summary>
        /// The account owner's name; set by <see cref="StartAuthorization"/> when the token is still
        /// good, and by <see cref="CompleteAuthorization"/>.
        /// </summary>
        public string DisplayName { get; private set; }

        /// <summary>
        /// First step of a sign-in: an empty string when Microsoft still accepts
        /// <paramref name="accessToken"/>, else the address of the sign-in page for this program's
        /// app (appSettings OneDrive.ClientId), which ends at <see cref="RedirectUrl"/> with the code
        /// for <see cref="CompleteAuthorization"/>.
        /// </summary>
        public string StartAuthorization(string accessToken)
        {
            DisplayName = string.Empty;
            if (!string.IsNullOrWhiteSpace(accessToken))
            {
                try
                {
                    DisplayName = OwnerName(accessToken);
                    return string.Empty;
                }
                catch (IOException)
                {
                    // Expired or revoked: sign in again.
                }
            }

            return string.Format("{0}authorize?client_id={1}&response_type=code&scope={2}&redirect_uri={3}",
                SignInUrl, Uri.EscapeDataString(ClientId), Uri.EscapeDataString(Scopes), Uri.EscapeDataString(RedirectUrl));
        }

        /// <summary>
        /// Second step: exchanges the code the sign-in page gave for an access token.
        /// </summary>
        public string CompleteAuthorization(string authorizationCode)
        {
            Dictionary<string, object> token = WebApi.PostForm(SignInUrl + "token", new Dictionary<string, string>
            {
                { "client_id", ClientId }, { "code", authorizationCode }, { "grant_type", "authorization_code" }, { "redirect_uri", RedirectUrl }, { "scope", Scopes }
            }, CheckCRL || CheckOCSP);
            string accessToken = (string)token["access_token"];
            DisplayName = OwnerName(accessToken);
            return accessToken;
        }

        private static string ClientId
        {
            get
            {
                string clientId = ConfigurationManager.AppSettings["OneDrive.ClientId"];
                if (string.IsNullOrEmpty(clientId))
                {
                    throw new InvalidOperationException("No OneDrive app is configured for sign-in (appSettings OneDrive.ClientId).");
                }
                return clientId;
            }
        }

        private string OwnerName(string accessToken)
        {
            return (string)WebApi.SendJson("GET", "https://graph.microsoft.com/v1.0/me", accessToken, null, CheckCRL || CheckOCSP)["displayName"];
        }

        public static string GetAccountNameFromUriString(string uriString)
        {
            return CloudAccounts.GetAccountNameFromUriString(uriString);
        }

        /// <summary>
        /// The file at the path. A missing file throws FileNotFoundException, unless
        /// <paramref name="create"/> asks for a new file there, which is written by its first Write.
        /// </summary>
        public SeagullOneDriveFile GetFile(string path, bool create)
        {
            try
            {
                return new SeagullOneDriveFile(this, Send("GET", ItemUrl(path), null));
            }
            catch (FileNotFoundException)
            {
                if (!create)
                {
                    throw;
                }
                return new SeagullOneDriveFile(this, NormalizePath(path));
            }
        }

        /// <summary>
        /// The files and folders in the folder at the path.
        /// </summary>
        public List<SeagullOneDriveFile> GetChildren(string path)
        {
            var children = new List<SeagullOneDriveFile>();
            string url = NormalizePath(path) == "/" ? DriveUrl + "root/children" : ItemUrl(path) + ":/children";
            while (url != null)
            {
                Dictionary<string, object> reply = Send("GET", url, null);
                foreach (Dictionary<string, object> item in (ArrayList)reply["value"])
                {
                    children.Add(new SeagullOneDriveFile(this, item));
                }
                url = reply.ContainsKey("@odata.nextLink") ? (string)reply["@odata.nextLink"] : null;
            }
            return children;
        }

        public void CreateFolder(string path)
        {
            string normalized = NormalizePath(path);
            int slash = normalized.LastIndexOf('/');
            string parent = normalized.Substring(0, slash);
            string url = parent.Length == 0 ? DriveUrl + "root/children" : ItemUrl(parent) + ":/children";
            Send("POST", url, new Dictionary<string, object> { { "name", normalized.Substring(slash + 1) }, { "folder", new Dictionary<string, object>() } });
        }

        /// <summary>
        /// Copies the file to the destination path (replacing a file there) and returns the copy.
        /// </summary>
        public SeagullOneDriveFile CopyFileTo(SeagullOneDriveFile file, string destination)
        {
            using (var data = new MemoryStream())
            {
                file.Read(data);
                data.Position = 0;
                SeagullOneDriveFile copy = GetFile(destination, true);
                copy.Write(data);
                return copy;
            }
        }

        internal string AccessToken
        {
            get { return CloudAccounts.GetAuthorizedCloudAccount(AccountName, CloudStorageAccountType.OneDrive).AccessToken; }
        }

        internal Dictionary<string, object> Send(string method, string url, object body)
        {
            return WebApi.SendJson(method, url, AccessToken, body);
        }

        internal static string ItemUrl(string path)
        {
            return DriveUrl + "root:" + Uri.EscapeUriString(NormalizePath(path));
        }

        internal static string IdUrl(string id)
        {
            return DriveUrl + "items/" + id;
        }

        internal static string NormalizePath(string path)
        {
            string trimmed = (path ?? string.Empty).Replace('\\', '/').TrimEnd('/');
            return trimmed.StartsWith("/") ? (trimmed.Length == 0 ? "/" : trimmed) : "/" + trimmed;
        }
    }
}
