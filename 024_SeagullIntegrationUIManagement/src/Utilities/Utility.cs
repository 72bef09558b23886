/*
 * Static helpers for the integration management UI. The two permission checks ask SecurityManager
 * about the current Windows user. When a permission is denied, they build an IDS_ERR_SEC_003
 * description, show it through the INotification resolved from IoC, write it to the shared log and
 * return false. GetIntegrationFileXMLContent loads a repository file into deployment settings.
 * AdjustHelpIndex rewrites a help topic depending on which host started the dashboard.
 */
using Caliburn.Micro;
using Seagull.IntegrationUI.Management.Properties;
using Seagull.Repository;
using Seagull.Repository.Exceptions;
using Seagull.Repository.Interfaces;
using Seagull.Security;
using Seagull.Services.Deployment;
using Seagull.Wpf.Mvvm.Services;
using System.Security.Principal;
using Seagull.Framework.Logging;
using Seagull.IntegrationUI.Management.ViewModels;
using System.Text;
using IntegrationDeploymentSettings = BarTender.Services.Integrations.IntegrationDeploymentSettings;

namespace Seagull.IntegrationUI.Management.Utilities
{
    public class Utility
    {
        /// <summary>
        /// Shared by both permission checks; the file-not-found path in HasPermissionToDeploy also
        /// logs through it, while GetIntegrationFileXMLContent throws without logging.
        /// </summary>
        private static Log _log = new Log();

        /// <summary>
        /// Only IntegrationAdmin is checked here. The notification and log entry are already done
        /// on denial, so a false result carries no further detail for the caller.
        /// </summary>
        public static bool HasPermissionToAdministerIntegrations()
        {
            if (!SecurityManager.Instance.HasPermission(SecurityPermission.IntegrationAdmin))
            {
                var description = SecurityMessage.GetDescription(
                    SecurityMessage.MsgNum.IDS_ERR_SEC_003,
                    WindowsIdentity.GetCurrent().Name,
                    SecurityManager.SecurityPermissionText(SecurityPermission.IntegrationAdmin),
                    SecurityManager.SecurityApplicationText(SecurityPermission.IntegrationAdmin));
                var notification = IoC.Get<INotification>();
                notification.Notify(description, string.Empty, NotificationResultOption.Yes,
                    NotificationImage.Error, NotificationResult.Yes);
                _log.Error(description);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure. A blank path returns false
        /// with no message. A missing file throws RepositoryFileNotFoundException instead of
        /// returning false. After that, IntegrationAdmin is required, then a file permission that
        /// depends on where the file lives, so callers must handle both a false result and the
        /// exception.
        /// </summary>
        public static bool HasPermissionToDeploy(string sourcePath)
        {
            var description = string.Empty;
            var insufficientSecurity = false;
            var notification = IoC.Get<INotification>();

            if (string.IsNullOrWhiteSpace(sourcePath))
            {
                return false;
            }

            var integrationFile = RepositoryFile.FromPath(sourcePath,
                new RepositorySettings
                {
                    // Allow asking for unpublished files.  That way, we can give a better error message, below.
                    Librarian = new LibrarianSettings { AllowUnpublishedFiles = true }
                });
            // A null result and a file that doesn't exist end in the same logged exception, built
            // from the IntegrationFile_NotFound resource.
            if (integrationFile == null || !integrationFile.Exists())
            {
                var message = string.Format(Resources.IntegrationFile_NotFound, sourcePath);
                _log.Error(message);
                throw new RepositoryFileNotFoundException(message);
            }

            //
            // Check permissions
            //
            if (!SecurityManager.Instance.HasPermission(SecurityPermission.IntegrationAdmin))
            {
                description = SecurityMessage.GetDescription(
                    SecurityMessage.MsgNum.IDS_ERR_SEC_003,
                    WindowsIdentity.GetCurrent().Name,
                    SecurityManager.SecurityPermissionText(SecurityPermission.IntegrationAdmin),
                    SecurityManager.SecurityApplicationText(SecurityPermission.IntegrationAdmin));
                notification.Notify(description, string.Empty, NotificationResultOption.Yes,
                    NotificationImage.Error, NotificationResult.Yes);
                _log.Error(description);
                return false;
            }

            //
            // check publish/unpublish from library permissions
            //
            if (Path.HasLibPrefix(integrationFile.FullName))
            {
                ILibrarian_FileInfo librarianInfo = integrationFile.FileInfo.Librarian;

                if (null != librarianInfo)
                {
                    if (librarianInfo.IsPublished && !SecurityManager.Instance.HasPermission(SecurityPermission.Publish))
                    {
                        insufficientSecurity = true;
                        description = SecurityMessage.GetDescription(
                             SecurityMessage.MsgNum.IDS_ERR_SEC_003,
                            WindowsIdentity.GetCurrent().Name,
                            SecurityManager.SecurityPermissionText(SecurityPermission.Publish),
                            SecurityManager.SecurityApplicationText(SecurityPermission.Publish));
                    }
                    else if (!librarianInfo.IsPublished && !SecurityManager.Instance.HasPermission(SecurityPermission.Unpublish))
                    {
                        insufficientSecurity = true;
                        description = SecurityMessage.GetDescription(
                             SecurityMessage.MsgNum.IDS_ERR_SEC_003,
                            WindowsIdentity.GetCurrent().Name,
                            SecurityManager.SecurityPermissionText(SecurityPermission.Unpublish),
                            SecurityManager.SecurityApplicationText(SecurityPermission.Unpublish));
                    }
                }
            }
            //Check Development Permissions i.e. if the file is in D:/, C:/ etc.
            else if (!SecurityManager.Instance.HasPermission(SecurityPermission.Unpublish))
            {
                insufficientSecurity = true;
                description = SecurityMessage.GetDescription(
                     SecurityMessage.MsgNum.IDS_ERR_SEC_003,
                    WindowsIdentity.GetCurrent().Name,
                    SecurityManager.SecurityPermissionText(SecurityPermission.Unpublish),
                    SecurityManager.SecurityApplicationText(SecurityPermission.Unpublish));
            }

            // At most one branch above sets the description, so the user sees one notification for
            // the single failed permission.
            if (insufficientSecurity)
            {
                notification.Notify(description, string.Empty, NotificationResultOption.Yes,
                    NotificationImage.Error, NotificationResult.Yes);
                _log.Error(description);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Fills the caller's settings object in place instead of returning content. A blank path
        /// returns with the settings untouched, and a missing file throws
        /// RepositoryFileNotFoundException without logging.
        /// </summary>
        public static void GetIntegrationFileXMLContent(string sourcePath, IntegrationDeploymentSettings integrationDeploymentSettings)
        {
            if (string.IsNullOrWhiteSpace(sourcePath))
            {
                return;
            }

            var integrationFile = Seagull.Repository.RepositoryFile.FromPath(sourcePath,
                new RepositorySettings
                {
                    // Allow asking for unpublished files.  That way, we can give a better error message, below.
                    Librarian = new LibrarianSettings { AllowUnpublishedFiles = true }
                });
            if (integrationFile == null || !integrationFile.Exists())
            {
                var message = string.Format(Resources.IntegrationFile_NotFound, sourcePath);
                throw new RepositoryFileNotFoundException(message);
            }
            // The extension test is case-sensitive, so "a.tl" is read as raw bytes into
            // ContentBytes, while "a.TL" or a .btin file is read as text into ContentXML; only one
            // of the two properties is written.
            if (integrationFile.FullName.EndsWith(".tl"))
            {
                integrationDeploymentSettings.ContentBytes = integrationFile.ReadAllBytes();
            }
            else
            {
                integrationDeploymentSettings.ContentXML = integrationFile.ReadAllText(System.Text.Encoding.Default, null, true);
            }
        }

        /// <summary>
        /// The dashboard view model is resolved from IoC on each call, so it must be registered
        /// before help is requested. Under the AdminConsole source, topic "Deploy" becomes
        /// "Imported/Deploy"; any other source leaves it unchanged.
        /// </summary>
        public static string AdjustHelpIndex(string helpIndex)
        {
            if (IoC.Get<MainIntegrationDashboardViewModel>().AppSource == Seagull.IntegrationUI.Management.ViewModels.AppSource.AdminConsole)
            {
                return string.Format("Imported/{0}", helpIndex);
            }
            return helpIndex;
        }
    }
}
