using System;
using System.Collections;
using System.Collections.Generic;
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

        public string AccountName { get; set; }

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
