using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using Seagull.Services.StorageSite.Accounts;

namespace Seagull.CloudStorage
{
    /// <summary>
    /// A file or collection of a WebDAV server, as a PROPFIND reply describes it.
    /// </summary>
    public class WebDavObject
    {
        /// <summary>
        /// The object's absolute HTTP(S) address.
        /// </summary>
        public string FullUrl { get; internal set; }

        public string DisplayName { get; internal set; }

        public long Length { get; internal set; }

        public DateTime LastModified { get; internal set; }

        public DateTime CreationDate { get; internal set; }

        public bool IsCollection { get; internal set; }
    }

    /// <summary>
    /// The WebDAV account of a "webdav://server/path" string: its address, port, TLS choice and
    /// login come from the storage site's account of that server (or account name).
    /// </summary>
    public class WebDavClient
    {
        /// <summary>
        /// Element names in a PROPFIND reply are in the "DAV:" namespace, and every lookup below is
        /// qualified with it.
        /// </summary>
        private static readonly XNamespace Dav = "DAV:";
        private readonly WebDavStorageAccount _account;
        private readonly Uri _baseUri;

        public WebDavClient(string uriString)
        {
            _account = CloudAccounts.GetAccount(CloudAccounts.GetAccountNameFromUriString(uriString)) as WebDavStorageAccount;
            // A missing account, or an account of another kind, stops construction, so every
            // method can rely on _account.
            if (_account == null)
            {
                throw new InvalidOperationException(string.Format("There is no WebDAV account for \"{0}\".", uriString));
            }

            // Only the scheme and host come from the account, so callers pass paths from the
            // server root.
            var builder = new UriBuilder(_account.UseSecureConnection ? "https" : "http", _account.Host);
            // A port of zero or less keeps the scheme's default port, 443 or 80.
            if (_account.Port > 0)
            {
                builder.Port = _account.Port;
            }
            _baseUri = builder.Uri;
        }

        /// <summary>
        /// The HTTP(S) address of a path below the server root.
        /// </summary>
        public string GetHttpAddress(string path)
        {
            return new Uri(_baseUri, Uri.EscapeUriString("/" + (path ?? string.Empty).TrimStart('/'))).AbsoluteUri;
        }

        /// <summary>
        /// The object at the path (depth 0) or the objects in the collection at the path, without
        /// the collection itself (depth 1). A missing path throws FileNotFoundException.
        /// </summary>
        public List<WebDavObject> Find(string path, bool children)
        {
            string url = GetHttpAddress(path);
            // Depth 1 asks for the collection and its members, depth 0 for the object alone. The
            // reply is decoded as UTF-8 before parsing, whatever charset the server declares.
            XDocument reply = XDocument.Parse(System.Text.Encoding.UTF8.GetString(Send("PROPFIND", url, null, new Dictionary<string, string> { { "Depth", children ? "1" : "0" } })));
            // Each DAV:response element becomes one object, in the server's order.
            List<WebDavObject> objects = reply.Root.Elements(Dav + "response").Select(ToObject).ToList();
            if (children)
            {
                // The server also lists the collection itself. It is dropped by comparing
                // addresses with trailing slashes removed, so ".../docs" matches ".../docs/".
                objects.RemoveAll(o => o.FullUrl.TrimEnd('/') == url.TrimEnd('/'));
            }
            return objects;
        }

        public byte[] Get(string path)
        {
            return Send("GET", GetHttpAddress(path), null, null);
        }

        public void Put(string path, byte[] data)
        {
            // A null body is sent as an empty one, so the request always carries a body, possibly
            // of zero bytes.
            Send("PUT", GetHttpAddress(path), data ?? new byte[0], null);
        }

        public void Delete(string path)
        {
            Send("DELETE", GetHttpAddress(path), null, null);
        }

        public void MakeCollection(string path)
        {
            Send("MKCOL", GetHttpAddress(path), null, null);
        }

        public void Move(string path, string destinationPath, bool overwrite)
        {
            Send("MOVE", GetHttpAddress(path), null, Destination(destinationPath, overwrite));
        }

        public void Copy(string path, string destinationPath, bool overwrite)
        {
            Send("COPY", GetHttpAddress(path), null, Destination(destinationPath, overwrite));
        }

        private Dictionary<string, string> Destination(string destinationPath, bool overwrite)
        {
            // Destination must be an absolute address and is built the same way as the source;
            // Overwrite takes the WebDAV flags T and F.
            return new Dictionary<string, string> { { "Destination", GetHttpAddress(destinationPath) }, { "Overwrite", overwrite ? "T" : "F" } };
        }

        private WebDavObject ToObject(XElement response)
        {
            // Only the first propstat's prop is read. A response without one gets an empty prop,
            // so every property falls back to its default.
            XElement prop = response.Elements(Dav + "propstat").Elements(Dav + "prop").FirstOrDefault() ?? new XElement(Dav + "prop");
            // The href may be relative to the server, so it is resolved against the base address.
            string url = new Uri(_baseUri, (string)response.Element(Dav + "href")).AbsoluteUri;
            string displayName = (string)prop.Element(Dav + "displayname");
            DateTime date;
            // With no displayname, the last path segment is unescaped, so ".../docs/My%20File.txt"
            // gives "My File.txt" and ".../docs/" gives "docs". A missing length becomes 0, dates
            // are adjusted to UTC, and an unparsable date becomes DateTime.MinValue.
            return new WebDavObject
            {
                FullUrl = url,
                DisplayName = string.IsNullOrEmpty(displayName) ? Uri.UnescapeDataString(url.TrimEnd('/').Substring(url.TrimEnd('/').LastIndexOf('/') + 1)) : displayName,
                Length = (long?)prop.Element(Dav + "getcontentlength") ?? 0,
                LastModified = DateTime.TryParse((string)prop.Element(Dav + "getlastmodified"), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out date) ? date : DateTime.MinValue,
                CreationDate = DateTime.TryParse((string)prop.Element(Dav + "creationdate"), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out date) ? date : DateTime.MinValue,
                IsCollection = prop.Elements(Dav + "resourcetype").Elements(Dav + "collection").Any()
            };
        }

        private byte[] Send(string method, string url, byte[] body, IDictionary<string, string> headers)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = method;
            // Credentials are attached only for a named account; PreAuthenticate sends them with
            // later requests to the same address without waiting for a challenge.
            if (!string.IsNullOrEmpty(_account.UserName))
            {
                request.Credentials = new NetworkCredential(_account.UserName, _account.Password == null ? string.Empty : _account.Password.Value);
                request.PreAuthenticate = true;
            }
            if (_account.Timeout > 0)
            {
                // The account timeout is in seconds and request.Timeout is in milliseconds, so 30
                // becomes 30000.
                request.Timeout = _account.Timeout * 1000;
            }
            if (headers != null)
            {
                foreach (KeyValuePair<string, string> header in headers)
                {
                    request.Headers[header.Key] = header.Value;
                }
            }
            if (body != null)
            {
                // ContentLength has to be set before the request stream is opened.
                request.ContentLength = body.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(body, 0, body.Length);
                }
            }

            try
            {
                using (WebResponse response = request.GetResponse())
                using (Stream stream = response.GetResponseStream())
                using (var buffer = new MemoryStream())
                {
                    // The whole reply is buffered in memory before it is returned.
                    stream.CopyTo(buffer);
                    return buffer.ToArray();
                }
            }
            catch (WebException ex) when ((ex.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.NotFound)
            {
                // Only a 404 is translated, with the address as the file name; every other failure
                // propagates as WebException.
                throw new FileNotFoundException(ex.Message, url);
            }
        }
    }
}
