using System.Collections.Generic;
using System.Security;
using Seagull.Security;
using static Seagull.Security.SecurityManager;

namespace Seagull.Librarian.Core
{
    /// <summary>
    /// This exists to allow us to "get more data out" of the call without messing with the signature.
    /// This is so we can put back detailed data to other parts of the program, in this case:
    /// User interface was displayed.
    /// A list of allowed permissions.
    /// A list of potential permissions.
    /// An input list (file) of file specific permissions allowed/requested.
    /// An input list of requested permissions.
    /// </summary>
    public class VaultSecurityExtraDetails
    {
        /// <summary>
        /// These are fields rather than properties so HasPermissions can pass them directly as out
        /// and ref arguments.
        /// </summary>
        public bool uiDisplayed = false;
        public List<SecurityPermission> allowed = new List<SecurityPermission>();
        public List<SecurityPermission> potential = new List<SecurityPermission>();
        /// <summary>
        /// HasPermissions fills this with the list it actually used, including one built from path
        /// and filePermission.
        /// </summary>
        public List<FileSecurityQuery> fileQuery;
        public List<SecurityPermission> requestedPermissions;
    }
}
