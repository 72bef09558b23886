using System.Security;
using System.Security.Principal;
using Seagull.Security;
using SecurityManager = Seagull.Security.SecurityManager;
using Seagull.Librarian.Core.Properties;

namespace Seagull.Librarian.Core
{
    /// <summary>
    /// Wrapper class on VaultException that is used to log security exceptions
    /// </summary>
    public class VaultSecurityException : VaultException
    {
        /// <summary>
        /// Set only by the constructor, so a caught exception can report which application and
        /// permission were denied.
        /// </summary>
        private SecurityApplication _application;
        private SecurityPermission _permission;

        /// <summary>
        /// Handle to a permissioned app, such as Seagull Client Admin
        /// </summary>
        public SecurityApplication Application
        {
            get { return _application; }
        }

        /// <summary>
        /// Handle to a permission rights provider that is used to determine if a permission is granted.
        /// </summary>
        public SecurityPermission Permission
        {
            get { return _permission; }
        }

        /// <summary>
        /// Overloaded Contstructor used in security exception handling outside of IVaultSecurity derived classes.
        /// </summary>
        public VaultSecurityException(SecurityApplication application, SecurityPermission permission)
            : base(GetExceptionMessage(application, permission), VaultException.Code.PermissionDenied)
        {
            _application = application;
            _permission = permission;
        }

        private static string GetExceptionMessage(SecurityApplication application, SecurityPermission permission)
        {
            // The arguments fill the resource's placeholders in this order: Windows account name,
            // permission text, application text.
            string msg = string.Format(Resources.ErrorPermissionDenied,
                                        WindowsIdentity.GetCurrent().Name,
                                        SecurityManager.SecurityPermissionText(permission),
                                        SecurityManager.SecurityApplicationText(application));

            return msg;
        }
    }
}
