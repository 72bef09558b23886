/*
 * Builds a WebDAV repository whose root folder is a WebDav_Folder made from the path and settings;
 * the Uri overload passes the Uri's original string.
 */
using System;

namespace Seagull.Repository.Repositories.WebDav
{
    class WebDav_Repository : Repository
    {
        internal WebDav_Repository(string path, RepositorySettings settings)
            : base(path)
        {
            _rootFolder = new WebDav_Folder(path, settings);

        }

        internal WebDav_Repository(Uri path, RepositorySettings settings)
            : base(path.OriginalString)
        {
            _rootFolder = new WebDav_Folder(path.OriginalString, settings);
        }
    }
}
