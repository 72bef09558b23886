namespace Seagull.Administration.Common.Messages
{
    using System.Collections.Generic;
    using Seagull.Security;

    /// <summary>
    /// Published when the permissions of the current user may have changed, with the permissions
    /// the user now holds.
    /// </summary>
    public class CurrentUserPermissionsChangedMessage
    {
        /// <summary>
        /// Initializes a new instance of the CurrentUserPermissionsChangedMessage class.
        /// </summary>
        /// <param name="currentUserPermissions">The permissions the current user holds.</param>
        public CurrentUserPermissionsChangedMessage(IEnumerable<SecurityPermission> currentUserPermissions)
        {
            CurrentUserPermissions = currentUserPermissions;
        }

        /// <summary>
        /// Gets the permissions the current user holds.
        /// </summary>
        public IEnumerable<SecurityPermission> CurrentUserPermissions { get; private set; }
    }
}
