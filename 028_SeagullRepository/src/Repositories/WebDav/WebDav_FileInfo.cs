/*
 * Exposes a WebDAV object as repository file info, reading its times, length and name from that
 * object on every get. The parameterless instance has no object and reports Supported as false;
 * RepositoryFileInfo.WebDav returns one whenever no WebDav info has been assigned.
 */
using System;
using Seagull.Repository.Interfaces;
using Seagull.Repository.Exceptions;
using Seagull.CloudStorage;

namespace Seagull.Repository.Repositories.WebDav
{
    internal class WebDav_FileInfo : RepositoryFileInfo, IWebDav_FileInfo
    {
        WebDavObject _object;
        
        public WebDav_FileInfo() { }
        
        public WebDav_FileInfo(WebDavObject davObject)
        {
            _object = davObject;
            Supported = true;

            //update the WebDav property
            this.WebDav = this;
        }

        public override DateTime LastWriteTime
        {
            get
            {
                return _object.LastModified;
            }
            // The value goes to the base setter, which throws NotSupportedException, so the times
            // here can be read but not assigned.
            set
            {
                base.LastWriteTime = value;
            }
        }

        public override DateTime CreationTime
        {
            get
            {
                return _object.CreationDate;
            }
            set
            {
                base.CreationTime = value;
            }
        }

        public override string FullName
        {
            get
            {
                // The getter converts the object's HTTP address each time and ignores any value
                // stored through the setter.
                return WebDav_File.GetWebDavUriFromHttpAddress(_object.FullUrl);
            }
            protected set
            {
                base.FullName = value;
            }
        }

        public override long Length
        {
            get
            {
                return _object.Length;
            }
        }

        /// <summary>
        /// The name comes from the object's display name, not from FullName.
        /// </summary>
        public override string Name
        {
            get
            {
                return _object.DisplayName;
            }
            protected set
            {
                base.Name = value;
            }
        }

        public bool Supported { get; private set; }
    }
}
