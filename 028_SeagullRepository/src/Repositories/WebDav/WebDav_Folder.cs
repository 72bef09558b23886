/*
 * Maps a repository folder onto a WebDAV collection, reusing WebDav_File.Call for error mapping
 * and GetWebDavUriFromHttpAddress to turn listed URLs into repository paths. _path is kept without
 * a trailing slash; requests that act on the collection (listing, move, delete, create) add one,
 * while the folder's own details and Exists use the bare path. Children fetches the listing on
 * each call, and GetFolders and GetFiles split it by IsCollection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Seagull.CloudStorage;
using Seagull.Repository.Exceptions;
using Seagull.Repository.Properties;

namespace Seagull.Repository.Repositories.WebDav
{
    /// <summary>
    /// A collection of a WebDAV server of the storage site ("webdav://server/labels").
    /// </summary>
    internal class WebDav_Folder : RepositoryFolder
    {
        private readonly WebDavClient _client;
        /// <summary>
        /// Never ends in "/" after SetPath; the root is stored as an empty string.
        /// </summary>
        private string _path;

        public WebDav_Folder(string path, RepositorySettings settings)
            : base(path, settings)
        {
            _client = WebDav_File.Call(() => new WebDavClient(path));
            SetPath(path);
        }

        public override RepositoryFolderInfo DirectoryInfo
        {
            get { return new WebDav_FolderInfo(WebDav_File.Call(() => _client.Find(_path, false)).First()); }
            internal set { throw new NotSupportedException(); }
        }

        public override void Refresh(CancellationToken? cancelToken)
        {
        }

        public override RepositoryFolderCollection GetFolders(CancellationToken? cancelToken)
        {
            var folders = new RepositoryFolderCollection();
            foreach (WebDavObject folder in Children().Where(c => c.IsCollection))
            {
                folders.Add(new WebDav_Folder(WebDav_File.GetWebDavUriFromHttpAddress(folder.FullUrl), Settings));
            }
            return folders;
        }

        public override RepositoryFileCollection GetFiles(CancellationToken? cancelToken)
        {
            return GetFiles((IRepositoryFilter)null, cancelToken);
        }

        public override RepositoryFileCollection GetFiles(IRepositoryFilter filter, CancellationToken? cancelToken)
        {
            var files = new RepositoryFileCollection();
            foreach (WebDavObject child in Children().Where(c => !c.IsCollection))
            {
                // The file is built before the filter runs because IsMatch takes the file object.
                var file = new WebDav_File(WebDav_File.GetWebDavUriFromHttpAddress(child.FullUrl), Settings);
                if (filter == null || filter.IsMatch(file))
                {
                    files.Add(file);
                }
            }
            return files;
        }

        /// <summary>
        /// The files whose names match the pattern ('*' and '?', case ignored); all for an empty one.
        /// </summary>
        public override RepositoryFileCollection GetFiles(string searchPattern, CancellationToken? cancelToken)
        {
            Regex pattern = string.IsNullOrEmpty(searchPattern) ? null
                : new Regex("^" + Regex.Escape(searchPattern).Replace("\\*", ".*").Replace("\\?", ".") + "$", RegexOptions.IgnoreCase);
            var files = new RepositoryFileCollection();
            foreach (RepositoryFile file in GetFiles((IRepositoryFilter)null, cancelToken).Where(f => pattern == null || pattern.IsMatch(f.Name)))
            {
                files.Add(file);
            }
            return files;
        }

        public override void MoveTo(string destination, bool overwrite, CancellationToken? cancelToken)
        {
            // Both sides are sent with exactly one trailing slash: a destination of "x/" or "x"
            // becomes "x/". There is no existence check here; overwrite goes to the client.
            WebDav_File.Call(() => _client.Move(_path + "/", CloudAccounts.GetPathFromUriString(destination).TrimEnd('/') + "/", overwrite));
            SetPath(destination);
        }

        /// <summary>
        /// Deletes the collection; one that holds items only with <paramref name="recursive"/>.
        /// </summary>
        public override void Delete(bool recursive)
        {
            // Without recursive, any listed child stops the delete. With it, a single Delete of
            // the collection is sent rather than walking the contents.
            if (!recursive && Children().Count > 0)
            {
                throw new RepositoryException(string.Format(Resources.Msg_Repository_FolderContainsObjects, FullName));
            }
            WebDav_File.Call(() => _client.Delete(_path + "/"));
        }

        public override void Create()
        {
            WebDav_File.Call(() => _client.MakeCollection(_path + "/"));
        }

        public override bool Exists(CancellationToken? cancelToken)
        {
            try
            {
                // Not wrapped in Call: a FileNotFoundException means false, and a plain file at
                // the path also gives false.
                return _client.Find(_path, false).Any(o => o.IsCollection);
            }
            catch (FileNotFoundException)
            {
                return false;
            }
        }

        public override RepositoryItemPermissions GetPermissions(CancellationToken? cancelToken)
        {
            return Exists(cancelToken) ? RepositoryItemPermissions.Read | RepositoryItemPermissions.Write : RepositoryItemPermissions.None;
        }

        /// <summary>
        /// WebDAV collections are not cached, so there is nothing to release.
        /// </summary>
        public override void CleanUp()
        {
        }

        /// <summary>
        /// Folders have no preview.
        /// </summary>
        public override Image GetPreview(Size thumbnailSize, Color backgroundColor)
        {
            return null;
        }

        private List<WebDavObject> Children()
        {
            // Fetched from the server on every call, so Delete and each listing each make their
            // own request.
            return WebDav_File.Call(() => _client.Find(_path + "/", true));
        }

        private void SetPath(string path)
        {
            // Trailing slashes are trimmed, so "…/labels/" and "…/labels" give the same _path; an
            // empty result makes FullName end in "/".
            _path = CloudAccounts.GetPathFromUriString(path).TrimEnd('/');
            FullName = string.Format("webdav://{0}{1}", CloudAccounts.GetAccountNameFromUriString(path), _path.Length == 0 ? "/" : _path);
            Name = Path.GetDirectoryName(FullName);
        }
    }
}
