using System;
using System.Collections.Generic;
using System.IO;

namespace Seagull.CloudStorage.OneDrive
{
    /// <summary>
    /// A file or folder of a OneDrive account. One made by GetFile(path, true) for a missing file is
    /// written by its first Write.
    /// </summary>
    public class SeagullOneDriveFile
    {
        private readonly SeagullOneDriveClient _client;
        private string _id;

        internal SeagullOneDriveFile(SeagullOneDriveClient client, string path)
        {
            _client = client;
            Path = path;
            Name = path.Substring(path.LastIndexOf('/') + 1);
        }

        internal SeagullOneDriveFile(SeagullOneDriveClient client, Dictionary<string, object> item)
        {
            _client = client;
            Update(item);
        }

        public string Name { get; private set; }

        /// <summary>
        /// The path below the drive root, e.g. "/Labels/a.btw".
        /// </summary>
        public string Path { get; private set; }

        public long Size { get; private set; }

        public bool IsFolder { get; private set; }

        public DateTime LastModified { get; private set; }

        public DateTime Created { get; private set; }

        public void Read(Stream destination)
        {
            byte[] data = WebApi.Send("GET", SeagullOneDriveClient.ItemUrl(Path) + ":/content", _client.AccessToken, null, null);
            destination.Write(data, 0, data.Length);
        }

        /// <summary>
        /// Replaces the content with what is left of the stream.
        /// </summary>
        public void Write(Stream source)
        {
            var data = new MemoryStream();
            source.CopyTo(data);
            byte[] reply = WebApi.Send("PUT", SeagullOneDriveClient.ItemUrl(Path) + ":/content", _client.AccessToken, "application/octet-stream", data.ToArray());
            Update(WebApi.Json.Deserialize<Dictionary<string, object>>(System.Text.Encoding.UTF8.GetString(reply)));
        }

        /// <summary>
        /// Gives the file a new name in its folder.
        /// </summary>
        public void Rename(string newName)
        {
            Update(_client.Send("PATCH", SeagullOneDriveClient.IdUrl(_id), new Dictionary<string, object> { { "name", newName } }));
        }

        public void Delete()
        {
            _client.Send("DELETE", SeagullOneDriveClient.IdUrl(_id), null);
        }

        private void Update(Dictionary<string, object> item)
        {
            _id = (string)item["id"];
            Name = (string)item["name"];
            Size = item.ContainsKey("size") ? Convert.ToInt64(item["size"]) : 0;
            IsFolder = item.ContainsKey("folder");
            LastModified = item.ContainsKey("lastModifiedDateTime") ? DateTime.Parse((string)item["lastModifiedDateTime"]) : DateTime.MinValue;
            Created = item.ContainsKey("createdDateTime") ? DateTime.Parse((string)item["createdDateTime"]) : DateTime.MinValue;

            // The parent path reads "/drive/root:/Labels"; the part after "root:" is below the root.
            string parent = string.Empty;
            var parentReference = item.ContainsKey("parentReference") ? item["parentReference"] as Dictionary<string, object> : null;
            if (parentReference != null && parentReference.ContainsKey("path"))
            {
                string parentPath = (string)parentReference["path"];
                int root = parentPath.IndexOf("root:", StringComparison.Ordinal);
                parent = root < 0 ? string.Empty : Uri.UnescapeDataString(parentPath.Substring(root + 5)).TrimEnd('/');
            }
            Path = parent + "/" + Name;
        }
    }
}
