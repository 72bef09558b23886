/*
 * Base for every repository object, holding its name, full name, URI and settings and declaring
 * the existence, permission, clean-up and preview calls that subclasses implement. The short
 * overloads pass a null cancellation token, or the default preview size and background, to the
 * full abstract versions. Assigning Settings calls the OnSettingsChange hook.
 */
using System.Drawing;
using System;
using Seagull.Repository.Repositories.Ftp;
using Seagull.Repository.Repositories.SFTP;
using Seagull.Repository.Repositories.Librarian;
using Seagull.Repository.Repositories.Dropbox;
using Seagull.Repository.Repositories.FileSystem;
using Seagull.Repository.Exceptions;
using Seagull.Services.StorageSite.Accounts;
using Seagull.Repository.Repositories.WebDav;
using Seagull.Repository.Repositories.AmazonS3;
using Seagull.Repository.Repositories.OneDrive;
using System.Threading;

namespace Seagull.Repository
{
    public abstract class RepositoryItem
    {
        private RepositorySettings _settings;

        protected static readonly Size _defaultPreviewSize = new Size(400, 400);
        protected static readonly Color _defaultBackgroundColor = Color.FromArgb(0x70, 0x70, 0x70);
       
        #region [ Constructors ]

        public RepositoryItem(string name, RepositorySettings settings)
        {
            // Both names start as the string passed in, which may be a bare name or a URI string.
            // Subclasses may reset them through the protected setters, and Uri is not set here.
            Name = name;
            FullName = name;
            _settings = settings;
        }

        #endregion

        #region [ Properties ]

        public string Name { get; protected set; }

        public string FullName { get; protected set; }

        public Uri Uri { get; protected set; }

        public bool Exists()
        {
            return Exists(null);
        }

        public abstract bool Exists(CancellationToken? cancelToken);

        public RepositoryItemPermissions GetPermissions()
        {
            return GetPermissions(null);
        }

        public abstract RepositoryItemPermissions GetPermissions(CancellationToken? cancelToken);

        public RepositorySettings Settings
        {
            get
            {
                return _settings;
            }
            // Every assignment, even of the same value, calls OnSettingsChange so that a subclass
            // can react; the base hook does nothing.
            set
            {
                _settings = value;
                OnSettingsChange();
            }
        }

        internal virtual void OnSettingsChange()
        {
        }

        #endregion

        #region [ Abstract Methods ]

        /// <summary>
        /// Releases the locally cached repository
        /// </summary>
        public abstract void CleanUp();

        /// <summary>
        /// If this object represents an image file or document, create a thumbnail preview of it
        /// </summary>
        public virtual Image GetPreview()
        {
            // Uses the shared 400 by 400 size and the default background colour.
            return GetPreview(_defaultPreviewSize, _defaultBackgroundColor);
        }
        public virtual Image GetPreview(Color backgroundColor)
        {
            return GetPreview(_defaultPreviewSize, backgroundColor);
        }

        public abstract Image GetPreview(Size thumbnailSize, Color backgroundColor);

        #endregion
    }
}
