/*
 * Holds a WebDAV collection's details: the constructor that takes a WebDavObject copies its name
 * and full name and sets WebDav to itself. The dates are read from that object on each get. With
 * no object, Supported is false and the dates fall back to the base values. A date setter writes
 * to the base, yet while an object is wrapped the getter still returns the object's date.
 */
using System;
using Seagull.CloudStorage;
using Seagull.Repository.Interfaces;

namespace Seagull.Repository.Repositories.WebDav
{
    /// <summary>
    /// WebDAV collection details, read from the wrapped WebDavObject.
    /// </summary>
    internal class WebDav_FolderInfo : RepositoryFolderInfo, IWebDav_FolderInfo
    {
        private readonly WebDavObject _object;

        public WebDav_FolderInfo()
        {
        }

        public WebDav_FolderInfo(WebDavObject davObject)
        {
            _object = davObject;
            FullName = WebDav_File.GetWebDavUriFromHttpAddress(davObject.FullUrl);
            Name = davObject.DisplayName;
            WebDav = this;
        }

        public bool Supported
        {
            get { return _object != null; }
        }

        public override DateTime LastWriteTime
        {
            get { return _object == null ? base.LastWriteTime : _object.LastModified; }
            set { base.LastWriteTime = value; }
        }

        public override DateTime CreationTime
        {
            get { return _object == null ? base.CreationTime : _object.CreationDate; }
            set { base.CreationTime = value; }
        }
    }
}
