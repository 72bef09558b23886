using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using SBDataStorage;
using SBDropboxDataStorage;
using Seagull.Services.StorageSite.Accounts;

namespace Seagull.CloudStorage
{
    /// <summary>
    /// A Dropbox account of the storage site, used through the Dropbox web API. Paths are relative
    /// to the account root: "/Labels/a.btw".
    /// </summary>
    public class SeagullDropboxClient
    {
        private const string RpcUrl = "https://api.dropboxapi.com/2/files/";
        private const string ContentUrl = "https://content.dropboxapi.com/2/files/";

        public string AccountName { get; set; }

        /// <summary>
        /// Have the sign-in calls check Dropbox's certificates for revocation; the system checks by
        /// CRL or OCSP as the certificate offers, so either flag asks for the check.
        /// </summary>
        public bool CheckCRL { get; set; }

        public bool CheckOCSP { get; set; }

        /// <summary>
        /// The account owner's name as Dropbox shows it; set by <see cref="Authenticate"/>.
        /// </summary>
        public string DisplayName { get; private set; }

        /// <summary>
        /// Returns an access token for a Dropbox account: <paramref name="accessToken"/> when Dropbox
        /// still accepts it, else one from a new sign-in in the web browser, which Dropbox sends back
        /// to the loopback address of this program's Dropbox app (appSettings Dropbox.AppKey and
        /// Dropbox.RedirectUri, e.g. "http://127.0.0.1:53682/"). Empty when access was denied or the
        /// sign-in did not end within five minutes.
        /// </summary>
        public string Authenticate(string accessToken)
        {
            DisplayName = string.Empty;
            if (!string.IsNullOrWhiteSpace(accessToken))
            {
                try
                {
                    DisplayName = CurrentAccountName(accessToken);
                    return accessToken;
                }
                catch (IOException)
                {
                    // Expired or revoked: sign in again.
                }
            }

            string appKey = ConfigurationManager.AppSettings["Dropbox.AppKey"];
            string redirectUri = ConfigurationManager.AppSettings["Dropbox.RedirectUri"];
            if (string.IsNullOrEmpty(appKey) || string.IsNullOrEmpty(redirectUri))
            {
                throw new InvalidOperationException("No Dropbox app is configured for sign-in (appSettings Dropbox.AppKey and Dropbox.RedirectUri).");
            }

            // PKCE: the token request proves that it comes from the program that opened the page.
            string verifier = Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N");
            string challenge;
            using (var sha = SHA256.Create())
            {
                challenge = Convert.ToBase64String(sha.ComputeHash(Encoding.ASCII.GetBytes(verifier))).TrimEnd('=').Replace('+', '-').Replace('/', '_');
            }

            string code;
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(redirectUri);
                listener.Start();
                Process.Start(string.Format("https://www.dropbox.com/oauth2/authorize?client_id={0}&response_type=code&code_challenge={1}&code_challenge_method=S256&redirect_uri={2}",
                    Uri.EscapeDataString(appKey), challenge, Uri.EscapeDataString(redirectUri)));
                Task<HttpListenerContext> back = listener.GetContextAsync();
                if (!back.Wait(TimeSpan.FromMinutes(5)))
                {
                    return string.Empty;
                }

                // A denial comes back as error=access_denied, without a code.
                code = back.Result.Request.QueryString["code"];
                byte[] page = Encoding.UTF8.GetBytes(code == null ? "Access was not granted." : "Signed in. You may close this page.");
                back.Result.Response.OutputStream.Write(page, 0, page.Length);
                back.Result.Response.Close();
            }
            if (string.IsNullOrEmpty(code))
            {
                return string.Empty;
            }

            Dictionary<string, object> token = WebApi.PostForm("https://api.dropboxapi.com/oauth2/token", new Dictionary<string, string>
            {
                { "code", code }, { "grant_type", "authorization_code" }, { "client_id", appKey }, { "code_verifier", verifier }, { "redirect_uri", redirectUri }
            }, CheckCRL || CheckOCSP);
            accessToken = (string)token["access_token"];
            DisplayName = CurrentAccountName(accessToken);
            return accessToken;
        }

        private string CurrentAccountName(string accessToken)
        {
            Dictionary<string, object> account = WebApi.SendJson("POST", "https://api.dropboxapi.com/2/users/get_current_account", accessToken, null, CheckCRL || CheckOCSP);
            return (string)((Dictionary<string, object>)account["name"])["display_name"];
        }

        public static string GetAccountNameFromUriString(string uriString)
        {
            return CloudAccounts.GetAccountNameFromUriString(uriString);
        }

        /// <summary>
        /// True when the storage site has a Dropbox account of that name.
        /// </summary>
        public static bool AccountExists(string accountName)
        {
            var account = CloudAccounts.GetAccount(accountName) as CloudStorageAccount;
            return account != null && account.Type == CloudStorageAccountType.Dropbox;
        }

        /// <summary>
        /// Adds the files and folders of the folder at <paramref name="path"/> to <paramref name="items"/>.
        /// </summary>
        public void List(string path, TElDataStorageObjectList items)
        {
            Dictionary<string, object> reply = Rpc("list_folder", new Dictionary<string, object> { { "path", ApiPath(path) } });
            while (true)
            {
                foreach (Dictionary<string, object> entry in (ArrayList)reply["entries"])
                {
                    items.Add(ToStorageObject(entry));
                }

                if (!(bool)reply["has_more"])
                {
                    break;
                }
                reply = Rpc("list_folder/continue", new Dictionary<string, object> { { "cursor", reply["cursor"] } });
            }
        }

        /// <summary>
        /// The file or folder at the path; FileNotFoundException when there is none.
        /// </summary>
        public TElDropboxDataStorageObject GetObject(string path)
        {
            return ToStorageObject(Rpc("get_metadata", new Dictionary<string, object> { { "path", ApiPath(path) } }));
        }

        public void CreateFolder(string path)
        {
            Rpc("create_folder_v2", new Dictionary<string, object> { { "path", ApiPath(path) } });
        }

        public void Delete(string path)
        {
            Rpc("delete_v2", new Dictionary<string, object> { { "path", ApiPath(path) } });
        }

        public void Move(string fromPath, string toPath)
        {
            Rpc("move_v2", new Dictionary<string, object> { { "from_path", ApiPath(fromPath) }, { "to_path", ApiPath(toPath) } });
        }

        public void Copy(string fromPath, string toPath)
        {
            Rpc("copy_v2", new Dictionary<string, object> { { "from_path", ApiPath(fromPath) }, { "to_path", ApiPath(toPath) } });
        }

        public byte[] Download(string path)
        {
            return WebApi.Send("POST", ContentUrl + "download", AccessToken, null, null, ContentArg(new Dictionary<string, object> { { "path", ApiPath(path) } }));
        }

        /// <summary>
        /// Writes the file, replacing one already there.
        /// </summary>
        public void Upload(string path, byte[] data)
        {
            WebApi.Send("POST", ContentUrl + "upload", AccessToken, "application/octet-stream", data ?? new byte[0],
                ContentArg(new Dictionary<string, object> { { "path", ApiPath(path) }, { "mode", "overwrite" } }));
        }

        private string AccessToken
        {
            get { return CloudAccounts.GetAuthorizedCloudAccount(AccountName, CloudStorageAccountType.Dropbox).AccessToken; }
        }

        private Dictionary<string, object> Rpc(string endpoint, object args)
        {
            return WebApi.SendJson("POST", RpcUrl + endpoint, AccessToken, args);
        }

        /// <summary>
        /// The API names the root "" and every other path with a leading "/".
        /// </summary>
        private static string ApiPath(string path)
        {
            string trimmed = (path ?? string.Empty).Replace('\\', '/').TrimEnd('/');
            return trimmed.Length == 0 || trimmed.StartsWith("/") ? trimmed : "/" + trimmed;
        }

        private static Dictionary<string, string> ContentArg(object arg)
        {
            // Non-ASCII characters of the header are sent as \u escapes, as the API asks.
            var text = new StringBuilder();
            foreach (char c in WebApi.Json.Serialize(arg))
            {
                text.Append(c < 128 ? c.ToString() : string.Format("\\u{0:x4}", (int)c));
            }
            return new Dictionary<string, string> { { "Dropbox-API-Arg", text.ToString() } };
        }

        private static TElDropboxDataStorageObject ToStorageObject(Dictionary<string, object> entry)
        {
            string tag = (string)entry[".tag"];
            string name = (string)entry["name"];
            string pathDisplay = entry.ContainsKey("path_display") ? (string)entry["path_display"] : null;
            if (tag == "folder")
            {
                return new TElDropboxDataStorageFolder(name, pathDisplay, false);
            }

            long size = entry.ContainsKey("size") ? Convert.ToInt64(entry["size"]) : 0;
            DateTime modified = entry.ContainsKey("server_modified") ? DateTime.Parse((string)entry["server_modified"], null, System.Globalization.DateTimeStyles.AdjustToUniversal) : DateTime.MinValue;
            return new TElDropboxDataStorageFile(name, pathDisplay, tag == "deleted", size, modified);
        }
    }
}
