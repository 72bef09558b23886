using System;

namespace Seagull.Repository
{
    /// <summary>
    /// The settings a storage item is opened with. Each group is null until set; items of storages
    /// that need one fill it in from their path.
    /// </summary>
    public class RepositorySettings
    {
        /// <summary>
        /// The login.
        /// </summary>
        public AuthorizationSettings Authorization { get; set; }

        /// <summary>
        /// The server connection.
        /// </summary>
        public ConnectionSettings Connection { get; set; }

        /// <summary>
        /// What the vault may hand out.
        /// </summary>
        public LibrarianSettings Librarian { get; set; }

        /// <summary>
        /// Settings taken from a server address: "sftp://user:secret@host:2222/in" gives server
        /// "host", port 2222, user "user" and password "secret".
        /// </summary>
        public static RepositorySettings FromUri(Uri uri)
        {
            var settings = new RepositorySettings();
            settings.MergeUriSettings(uri);
            return settings;
        }

        /// <summary>
        /// Fills what is not set yet (server, port, user, password) from the address; set values
        /// are kept.
        /// </summary>
        public void MergeUriSettings(Uri uri)
        {
            if (Connection == null)
            {
                Connection = new ConnectionSettings();
            }
            if (string.IsNullOrEmpty(Connection.Server))
            {
                Connection.Server = uri.Host;
            }
            if (Connection.Port == -1 && !uri.IsDefaultPort)
            {
                Connection.Port = uri.Port;
            }

            if (Authorization == null)
            {
                Authorization = new AuthorizationSettings();
            }
            if (!string.IsNullOrEmpty(uri.UserInfo) && string.IsNullOrEmpty(Authorization.UserName))
            {
                string[] login = uri.UserInfo.Split(new[] { ':' }, 2);
                Authorization.UserName = Uri.UnescapeDataString(login[0]);
                if (login.Length > 1 && string.IsNullOrEmpty(Authorization.Password.Value))
                {
                    Authorization.Password.Value = Uri.UnescapeDataString(login[1]);
                }
            }
        }
    }

    /// <summary>
    /// What the vault may hand out and how it treats what is written.
    /// </summary>
    public class LibrarianSettings
    {
        /// <summary>
        /// Files whose revision is not published may be read; otherwise the latest published
        /// revision is read.
        /// </summary>
        public bool AllowUnpublishedFiles { get; set; }

        public bool FilterOpenAndListPermissions { get; set; }

        public bool FilterByPrintPermission { get; set; }

        public bool AllowRevisionNumberIncrement { get; set; }

        /// <summary>
        /// A path may name a revision ("lib://a.btw?r3"); otherwise the revision part is ignored.
        /// </summary>
        public bool AllowRevisionRead { get; set; }

        public bool AutoPurgeAfterDelete { get; set; }
    }
}
