/*
 * Builds an SFTP repository whose root folder is an SFTP_Folder made from the path and settings;
 * the Uri overload passes the Uri's original string.
 */
using System;

namespace Seagull.Repository.Repositories.SFTP
{
    class SFTP_Repository : Repository
    {

        internal SFTP_Repository(string path, RepositorySettings settings)
            : base(path)
        {
            _rootFolder = new SFTP_Folder(path, settings);
        }

        internal SFTP_Repository(Uri path, RepositorySettings settings)
            : base(path.OriginalString)
        {
            _rootFolder = new SFTP_Folder(path.OriginalString, settings);
        }
    }
}
